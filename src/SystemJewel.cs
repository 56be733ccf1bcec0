/*
 * Rebuilds the jewel grid from DataController.JewelBags. Each bag entry whose isUse is 0 is
 * instantiated into the next free BoxRight slot and tracked in GameManager.ListJewels, then SapXep
 * sorts that list and re-seats the jewels from the first slot. Instance shows all entries,
 * restoring any marked 2. InstanceJoin marks the jewels chosen in GameManager.IdjewelJoin with 2,
 * so Instance1 leaves them out of that build only. Box and price refreshes are passed to
 * SystemUpgradeController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using tk2dUIDemos;
using System;
using MEC;

public class SystemJewel : MonoBehaviour {
    /// <summary>
    /// Slots in display order, each holding at most one jewel as its first child; shown entries
    /// must not outnumber them, or BoxRight[count] goes out of range.
    /// </summary>
    public GameObject[] BoxRight;
    private int count;
    public GameObject Jewel;
    public GameObject[] boxJewels;
    public SystemUpgradeController sysUP;

    public void SapXep()
    {
        GameManager.ListJewels.Sort(new Sort());
        count = 0;
        for (int i = 0; i < GameManager.ListJewels.Count; i++)
        {
            // Jewel i of the sorted list lands in slot i, whatever its position in the bag.
            GameManager.ListJewels[i].transform.parent = BoxRight[count].transform;
            GameManager.ListJewels[i].transform.position = BoxRight[count].transform.position;
            count++;
        }
    }

    public void Instance()
    {
        GameManager.ListJewels.Clear();
        count = 0;
        for (int i = 0; i < BoxRight.Length; i++)
        {
            if (BoxRight[i].transform.childCount > 0)
            {
                // Destroy takes effect at the end of the frame, so the old jewel is still a child
                // while the new ones are added.
                Destroy(BoxRight[i].transform.GetChild(0).gameObject);
            }
        }
        //sap xep lai isUse
        for (int i = 0; i < DataController.JewelBags.Count; i++)
        {
            // Clearing 2 first lets this full rebuild show the jewels hidden by InstanceJoin
            // again.
            if (DataController.JewelBags[i].isUse == 2)
            {
                DataController.JewelBags[i].isUse = 0;
            }
        }

        for (int i = 0; i < DataController.JewelBags.Count; i++)
        {
            if (DataController.JewelBags[i].isUse == 0)
            {
                GameObject item = Instantiate(Jewel, BoxRight[count].transform.position, Quaternion.identity);
                item.transform.parent = BoxRight[count].transform;
                item.GetComponent<JewelController>().SetData(DataController.JewelBags[i].ItemID);
                // Parenting keeps world scale by changing localScale, so it is reset to take on
                // the slot's scale.
                item.transform.localScale = new Vector3(1, 1, 1);
                GameManager.ListJewels.Add(item);
                count++;
            }
        }
        SapXep();
    }
    public void InstanceAnDelete()
    {
        SortPos();
        sysUP.SetBoxJewel();
    }
    public void SortPos()
    {
        for (int i = 0; i < DataController.JewelBags.Count; i++)
        {
            DataController.JewelBags[i].posInList = i;
        }
    }
    private class Sort : IComparer<GameObject>
    {
        int IComparer<GameObject>.Compare(GameObject a, GameObject b)
        {
            int typeA = a.GetComponent<JewelController>().typeOfItem;
            int typeB = b.GetComponent<JewelController>().typeOfItem;
            if (typeA == typeB)
            {
                int levelA = a.GetComponent<JewelController>().level;
                int levelB = b.GetComponent<JewelController>().level;
                // Types match here, so typeB.CompareTo(typeA) is 0 and the result is the sign of
                // levelB.CompareTo(levelA), which puts the higher level first. Across types the
                // higher typeOfItem comes first: types 3 and 1 give 1.CompareTo(3) = -1, so the
                // type-3 jewel leads.
                return levelB.CompareTo(levelA).CompareTo(typeB.CompareTo(typeA));
            }
            return typeB.CompareTo(typeA);

        }
    }
    public void InstanceJoin()
    {
        for (int i = 0; i < 2; i++)
        {
            // -1 marks an empty join pick; any other value is an index into JewelBags.
            if (GameManager.IdjewelJoin[i] != -1)
            {
                DataController.JewelBags[GameManager.IdjewelJoin[i]].isUse = 2;
            }
        }
        Instance1();
    }
    public void Instance1()
    {
        GameManager.ListJewels.Clear();
        count = 0;
        for (int i = 0; i < BoxRight.Length; i++)
        {
            if (BoxRight[i].transform.childCount > 0)
            {
                Destroy(BoxRight[i].transform.GetChild(0).gameObject);
            }
        }

        for (int i = 0; i < DataController.JewelBags.Count; i++)
        {
            if (DataController.JewelBags[i].isUse == 0)
            {
                GameObject item = Instantiate(Jewel, BoxRight[count].transform.position, Quaternion.identity);
                item.transform.parent = BoxRight[count].transform;
                item.GetComponent<JewelController>().SetData(DataController.JewelBags[i].ItemID);
                item.transform.localScale = new Vector3(1, 1, 1);
                GameManager.ListJewels.Add(item);
                count++;
            }
        }
        SapXep();
        //sap xep lai isUse
        for (int i = 0; i < DataController.JewelBags.Count; i++)
        {
            if (DataController.JewelBags[i].isUse == 2)
            {
                DataController.JewelBags[i].isUse = 0;
            }
        }
    }
    public void GEM()
    {
        sysUP.SetPrice();
    }
}
