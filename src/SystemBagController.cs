using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bag window: one icon per unworn item in BoxItem, in posList order, and the worn items in
/// BoxInUse, one slot per item type 0 to 5. It keeps GameManager's worn slots (indexItem,
/// IndexType, wear) and the weapon fields in step with the bag; idWeapon is the worn weapon's
/// levelID + 1, and 0 without a weapon, as the opponent's weapon is kept in wearEnemyPVP[0].
/// </summary>
public class SystemBagController : MonoBehaviour
{
    /// <summary>
    /// Set by ShopController when the four worn armour pieces are of one set.
    /// </summary>
    public static bool _isFull;

    public GameObject[] BoxItem;

    public GameObject[] BoxInUse;

    public GameObject Item;

    public GameObject ItemUse;

    /// <summary>
    /// The hero shown beside the bag: after each change it takes the model of the worn weapon
    /// (idWeapon) and the worn wings (wear[5]) again.
    /// </summary>
    public InfoPlayerController infoPlayer;

    private void OnEnable()
    {
        Instance();
    }

    public void Instance()
    {
        GameManager.ListAllItem.Clear();
        for (int i = 0; i < BoxItem.Length; i++)
        {
            if (BoxItem[i].transform.childCount > 0)
            {
                Destroy(BoxItem[i].transform.GetChild(0).gameObject);
            }
        }
        SortLayer();
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == 1)
            {
                InstanceInUse(DataController.ItemBags[i]);
            }
            else
            {
                InstanceInBag(DataController.ItemBags[i]);
            }
        }
        SapXep();
    }

    /// <summary>
    /// Wears the item: its slot, set and weapon fields take its values and its icon goes to the
    /// slot of its type.
    /// </summary>
    public void InstanceItem(int itemID)
    {
        ItemController item = DataController.GetListItemByID(itemID);
        int type = item.typeOfItem;
        item.isUse = 1;
        GameManager.indexItem[type] = itemID;
        GameManager.IndexType[type] = type;
        GameManager.wear[type] = item.levelID;
        if (type == 0)
        {
            GameManager.idWeapon = item.levelID + 1;
            GameManager.colorWeapon = item.Information.color;
            GameManager.typeWeapon = item.typesOfWeapon;
        }
        InstanceInUse(item);
        SapXep();
        ShowPlayer();
    }

    /// <summary>
    /// Sends a worn item back to the bag. Mode 0 empties its slot; mode 1 leaves the slot to the
    /// item worn next. With flag set, the slot's icon is removed here.
    /// </summary>
    public void InstanceItemClose(int itemID, int type, int mode, bool flag)
    {
        ItemController item = DataController.GetListItemByID(itemID);
        item.isUse = 0;
        if (flag && BoxInUse[type].transform.childCount > 0)
        {
            Destroy(BoxInUse[type].transform.GetChild(0).gameObject);
        }
        if (mode == 0)
        {
            GameManager.indexItem[type] = -1;
            GameManager.IndexType[type] = -1;
            GameManager.wear[type] = -1;
            if (type == 0)
            {
                GameManager.idWeapon = 0;
            }
        }
        InstanceInBag(item);
        SapXep();
        ShowPlayer();
    }

    /// <summary>
    /// Numbers the bag entries by their place in ItemBags again, after one has been removed.
    /// </summary>
    public void SortLayer()
    {
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            DataController.ItemBags[i].posList = i;
        }
    }

    /// <summary>
    /// Lays the bag icons out in posList order, dropping those whose item is no longer in the bag.
    /// </summary>
    public void SapXep()
    {
        GameManager.ListAllItem.RemoveAll(icon => icon == null || DataController.GetListItemByID(icon.GetComponent<InfoItemController>().ItemID) == null);
        for (int i = 0; i < GameManager.ListAllItem.Count; i++)
        {
            GameManager.ListAllItem[i].GetComponent<InfoItemController>().PosInList = DataController.GetListItemByID(GameManager.ListAllItem[i].GetComponent<InfoItemController>().ItemID).posList;
        }
        GameManager.ListAllItem.Sort(new Sort());
        for (int i = 0; i < GameManager.ListAllItem.Count; i++)
        {
            GameManager.ListAllItem[i].transform.parent = BoxItem[i].transform;
            GameManager.ListAllItem[i].transform.position = BoxItem[i].transform.position;
        }
    }

    private void ShowPlayer()
    {
        if (infoPlayer != null)
        {
            infoPlayer.ChangePlayer();
            infoPlayer.ChangeWings();
        }
    }

    private void InstanceInBag(ItemController item)
    {
        GameObject icon = Instantiate(Item, transform.position, Quaternion.identity);
        icon.GetComponent<InfoItemController>().SetData(item.ItemID);
        icon.transform.localScale = new Vector3(1, 1, 1);
        GameManager.ListAllItem.Add(icon);
    }

    private void InstanceInUse(ItemController item)
    {
        Transform box = BoxInUse[item.typeOfItem].transform;
        if (box.childCount > 0)
        {
            Destroy(box.GetChild(0).gameObject);
        }
        GameObject icon = Instantiate(ItemUse, box.position, Quaternion.identity);
        icon.transform.parent = box;
        icon.transform.localScale = new Vector3(1, 1, 1);
        icon.GetComponent<ItemInUse>().SetInfo(item.ItemID);
    }

    private class Sort : IComparer<GameObject>
    {
        int IComparer<GameObject>.Compare(GameObject a, GameObject b)
        {
            return a.GetComponent<InfoItemController>().PosInList.CompareTo(b.GetComponent<InfoItemController>().PosInList);
        }
    }
}
