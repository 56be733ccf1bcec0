/*
 * Lays out a row of drop icons centred on this transform: items from
 * DataController.ItemDropsInGamePlay, then jewels, then a coin when coinDropfollowStage is above
 * zero. Two coroutines run side by side, each adding one icon every 0.1 seconds, and the jewel
 * coroutine places the coin when it ends. Slot i sits at x = -0.375 * (countAll - 1) + 0.75 * i.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstanceItemDrop : MonoBehaviour
{
  ItemController items;
  InfoJewel jw;
  public GameObject ItemDropShow;
  GameObject itemDr;
  public GameObject JewelDropShow;
  GameObject jewelDr;

  int countAll;
  int jewelIndex;
  int addCounAll;
  // Use this for initialization
  void Start()
  {
    // Either branch ends the jewel loop at items + jewels; countAll differs only by reserving a
    // slot for the coin. Example: 2 items, 1 jewel and a coin give countAll 4 and slots at -1.125,
    // -0.375, 0.375, 1.125.
    if (GameManager.coinDropfollowStage > 0)
    {
      countAll = DataController.ItemDropsInGamePlay.Count + DataController.JewelDropsInGamePlay.Count + 1;
      addCounAll = 0;
    }
    else
    {
      countAll = DataController.ItemDropsInGamePlay.Count + DataController.JewelDropsInGamePlay.Count;
      addCounAll = 1;
    }
    StartCoroutine(StartInstanceItem());
    StartCoroutine(StartInstanceJewel());
  }

  IEnumerator StartInstanceItem()
  {
    for (int i = 0; i < DataController.ItemDropsInGamePlay.Count; i++)
    {
      yield return new WaitForSeconds(0.1f);
      itemDr = Instantiate(ItemDropShow);
      // Set while unparented, so it is a world position, which reparenting keeps.
      itemDr.transform.localPosition = transform.position + new Vector3(-0.375f * (countAll - 1) + 0.75f * i, 0, 0);
      itemDr.transform.parent = transform;
      items = DataController.GetInfoItemBytype(DataController.ItemDropsInGamePlay[i].typeOfItem, DataController.ItemDropsInGamePlay[i].levelID, DataController.ItemDropsInGamePlay[i].Information.color);
      itemDr.GetComponent<ItemDropShow>().SetData(items);
    }
  }
  IEnumerator StartInstanceJewel()
  {
    // Jewel slots continue from the item count, while jewelIndex indexes JewelDropsInGamePlay from 0.
    for (int i = DataController.ItemDropsInGamePlay.Count; i < countAll - 1 + addCounAll; i++)
    {
      yield return new WaitForSeconds(0.1f);
      jewelDr = Instantiate(JewelDropShow);
      jewelDr.transform.localPosition = transform.position + new Vector3(-0.375f * (countAll - 1) + 0.75f * i, 0, 0);

      jewelDr.transform.parent = transform;
      jewelDr.GetComponent<JewelDropShow>().typeOfItem = DataController.JewelDropsInGamePlay[jewelIndex].typeOfItem;
      jewelIndex++;
    }
    InstanceCoinDrop();
  }

  public GameObject coinDrop;
  void InstanceCoinDrop()
  {
    if (GameManager.coinDropfollowStage > 0)
    {
      GameObject coin = Instantiate(coinDrop);
      if (countAll > 1)
      {
        // This reduces to 0.375 * (countAll - 1), the last slot; with countAll 1 the coin alone
        // sits at the centre.
        coin.transform.localPosition = transform.position + new Vector3(-0.375f * (countAll - 1) + 0.75f * (countAll - 1), 0, 0);
      }
      else
      {
        coin.transform.localPosition = transform.position;
      }
      coin.transform.parent = transform;
    }
  }
}
