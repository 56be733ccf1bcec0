/*
 * Rolls and spawns the rewards shown inside an opened chest. A single-item chest rolls one reward
 * at once; any other count places one fixed-colour item in the top-left slot and a coroutine then
 * adds nine more, one every 0.2 seconds, filling a five-by-two grid before the OK button appears.
 * Each item roll must call getType, checkIdChest, getColorRandom and getLevelId in that order,
 * because they pass results through the shared randomType, arraynumberRandom, randomColor and
 * randomLevelID fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BonusChest : MonoBehaviour
{
    /// <summary>
    /// One gives a single reward; every other value gives the ten-reward layout.
    /// </summary>
    public int numberItem;
    /// <summary>
    /// Chest tier 0 to 5, selecting the level table in checkIdChest; other values leave the table
    /// as it was.
    /// </summary>
    public int idChest;
    public GameObject Btn;
    public GameObject ItemBonus;
    public GameObject JewelBonus;
    private int randomType;
    private int randomLevelID;
    private int randomColor;
    private int randomJewel;
    private GameObject syschest, itemBN;
    private int[] arraynumberRandom = new int[3];

    void Start()
    {
        syschest = GameObject.FindGameObjectWithTag("Chest");
        if (numberItem == 1)
        {
            Btn.SetActive(true);
            getType();
            // Types 0 to 4 become items; getType otherwise only yields 6, which becomes a jewel.
            if (randomType < 5)
            {
                checkIdChest();
                getColorRandom();
                getLevelId();
                itemBN = Instantiate(ItemBonus);
                itemBN.transform.parent = transform;
                itemBN.GetComponent<ItemBonus>().typesItemDrop = randomType;
                itemBN.GetComponent<ItemBonus>().levelItem = randomLevelID;
                itemBN.GetComponent<ItemBonus>().numbercolor = randomColor;
                itemBN.transform.localPosition = Vector3.zero;
            }
            else
            {
                getRandomTypeJewels();
                itemBN = Instantiate(JewelBonus);
                itemBN.transform.parent = transform;
                itemBN.transform.localPosition = Vector3.zero;
                itemBN.GetComponent<JewelBonus>().typeOfItem = randomJewel;
            }       
        }
        else
        {

            // The first slot is always an item of type 0 to 4 with colour fixed at 4, skipping
            // getType and getColorRandom.
            randomType = Random.Range(0, 5);
            checkIdChest();
            getLevelId();
            GameObject item = Instantiate(ItemBonus);
            item.transform.parent = transform;
            item.GetComponent<ItemBonus>().typesItemDrop = randomType;
            item.GetComponent<ItemBonus>().levelItem = randomLevelID;
            item.GetComponent<ItemBonus>().numbercolor = 4;
            item.transform.localPosition = new Vector3(-2.8f, 0.7f, 0); 
            // Adds the other nine rewards over about 1.8 seconds; in this branch Btn is only
            // activated at the end of that coroutine.
            StartCoroutine(InstanceItemBonusSLL());
        }

    }

    IEnumerator InstanceItemBonusSLL()
    {
        // Each of the nine passes waits 0.2 seconds, then rolls a reward the same way as the
        // single-item branch.
        for (int i = 0; i < 9; i++)
        {
            yield return new WaitForSeconds(0.2f);
            getType();
            if (randomType < 5)
            {
                checkIdChest();
                getColorRandom();
                getLevelId();
                itemBN = Instantiate(ItemBonus);
                itemBN.transform.parent = transform;
                itemBN.GetComponent<ItemBonus>().typesItemDrop = randomType;
                itemBN.GetComponent<ItemBonus>().levelItem = randomLevelID;
                itemBN.GetComponent<ItemBonus>().numbercolor = randomColor;
            }
            else
            {
                getRandomTypeJewels();
                itemBN = Instantiate(JewelBonus);
                itemBN.transform.parent = transform;
                itemBN.GetComponent<JewelBonus>().typeOfItem = randomJewel;
            }
            // Passes 0 to 3 fill the rest of the top row at x -1.4, 0, 1.4 and 2.8, right of the
            // first item at -2.8.
            if (i < 4)
            {
                itemBN.transform.localPosition = new Vector3(-2.8f + 1.4f * (i + 1), 0.7f, 0);
            }
            else
            {
                // Passes 4 to 8 fill the bottom row from x -2.8 to 2.8 in steps of 1.4, giving ten
                // slots in all.
                itemBN.transform.localPosition = new Vector3(-2.8f + 1.4f * (i - 4), -0.8f, 0);
            }
        }
        Btn.SetActive(true);
    }

    void OnclickOK()
    {
        AudioController.Instance.SoundbuttonAll();
        // Calls TinhItem on the object tagged Chest, found in Start, before this panel is
        // destroyed.
        syschest.GetComponent<SystemChestController>().TinhItem();
        Destroy(gameObject);
    }
    void getType()
    {
        // Values 0 to 2 give type 0 (15%), 19 gives type 6 (5%), and 3 to 18 give a type from 1 to
        // 4 (80%, 20% each), since the integer upper bound is exclusive.
        int randomNumber1 = Random.Range(0, 20);
        if (randomNumber1 < 3)
        {
            randomType = 0;
        }
        else if (randomNumber1 == 19)
        {
            randomType = 6;
        }
        else
        {
            randomType = Random.Range(1, 5);
        }
    }
    void getRandomTypeJewels()
    {
        randomJewel = Random.Range(0, 4);
    }
    void getColorRandom()
    {
        // 0-39 gives colour 1 (40%), 40-73 colour 2 (34%), 74-93 colour 3 (20%) and 94-99 colour 4
        // (6%).
        int randomNumber = Random.Range(0, 100);
        if (randomNumber < 40)
        {
            randomColor = 1;
        }
        else if (randomNumber >= 40 && randomNumber < 74)
        {
            randomColor = 2;
        }
        else if (randomNumber >= 74 && randomNumber < 94)
        {
            randomColor = 3;
        }
        else if (randomNumber >= 94 && randomNumber < 100)
        {
            randomColor = 4;
        }
    }
    void getLevelId()
    {
        // Picks arraynumberRandom[0] for 0-4 (50%), [1] for 5-8 (40%) and [2] for 9 (10%), so
        // checkIdChest must fill the table first.
        int randomNumber = Random.Range(0, 10);
        if (randomNumber < 5)
        {
            randomLevelID = arraynumberRandom[0];
        }
        else if (randomNumber >= 5 && randomNumber < 9)
        {
            randomLevelID = arraynumberRandom[1];
        }
        else
        {
            randomLevelID = arraynumberRandom[2];
        }
    }
    void checkIdChest()
    {
        // Type 0 uses its own lower table; e.g. idChest 2 gives level 4, 5 or 6 for other types
        // but 3, 3 or 4 for type 0.
        if (randomType != 0)
        {
            switch (idChest)
            {
                case 0:
                    arraynumberRandom[0] = 1;
                    // Repeated entries raise a level's chance: here level 2 comes up half the
                    // time.
                    arraynumberRandom[1] = 2;
                    arraynumberRandom[2] = 2;
                    break;
                case 1:
                    arraynumberRandom[0] = 2;
                    arraynumberRandom[1] = 3;
                    arraynumberRandom[2] = 4;
                    break;
                case 2:
                    arraynumberRandom[0] = 4;
                    arraynumberRandom[1] = 5;
                    arraynumberRandom[2] = 6;
                    break;
                case 3:
                    arraynumberRandom[0] = 7;
                    arraynumberRandom[1] = 8;
                    arraynumberRandom[2] = 9;
                    break;
                case 4:
                    arraynumberRandom[0] = 10;
                    arraynumberRandom[1] = 11;
                    arraynumberRandom[2] = 12;
                    break;
                case 5:
                    arraynumberRandom[0] = 12;
                    arraynumberRandom[1] = 13;
                    arraynumberRandom[2] = 14;
                    break;
            }
        }
        else
        {
            switch (idChest)
            {
                case 0:
                    arraynumberRandom[0] = 0;
                    arraynumberRandom[1] = 1;
                    arraynumberRandom[2] = 2;
                    break;
                case 1:
                    arraynumberRandom[0] = 2;
                    arraynumberRandom[1] = 2;
                    arraynumberRandom[2] = 3;
                    break;
                case 2:
                    arraynumberRandom[0] = 3;
                    arraynumberRandom[1] = 3;
                    arraynumberRandom[2] = 4;
                    break;
                case 3:
                    arraynumberRandom[0] = 4;
                    arraynumberRandom[1] = 4;
                    arraynumberRandom[2] = 5;
                    break;
                case 4:
                    arraynumberRandom[0] = 5;
                    arraynumberRandom[1] = 6;
                    arraynumberRandom[2] = 7;
                    break;
                case 5:
                    arraynumberRandom[0] = 7;
                    arraynumberRandom[1] = 8;
                    arraynumberRandom[2] = 9;
                    break;
            }
        }
    }
}
