/*
 * Runs the VIP purchase panel. When the panel is enabled for a player without VIP, it counts the
 * unused items and jewels in the bags. A click on buy then either starts the in-app purchase or,
 * if the bags hold too many, plays an error sound and shows a stacked notice. After a successful
 * purchase, BuySuccessVip sets the VIP key, appends four jewels and one item to the shared bag
 * lists in DataController, adds coins and gems, and switches the panel to its owned layout, which
 * OnEnable also shows on later openings.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SystemVIP : MonoBehaviour
{
    private InfoJewel Jewels;
    private ItemController itemGet;
    private int countItem;
    private int countJewels;
    public GameObject btnBuy;
    public GameObject Bonus;
    public GameObject ImageVip;
    public GameObject textMeshVIP;
    private int randomIncrease;
    private int randomPercent;
    public GameObject Notifice;

    /// <summary>
    /// The counts are refreshed only here and only while VIP is not owned, so OnclickBuyVIP works
    /// from the values taken at the latest enable.
    /// </summary>
    private void OnEnable()
    {
        if (GameManager.key_VIP == 0)
        {
            TinhItem();
            TinhJewel();
        }
        else
        {
            btnBuy.SetActive(false);
            Bonus.SetActive(false);
            ImageVip.transform.localPosition = new Vector3(0, 0, 0);
            textMeshVIP.SetActive(true);
        }  
    }

    /// <summary>
    /// This method does not check key_VIP, so every call adds the full set of jewels, item, coins
    /// and gems.
    /// </summary>
    public void BuySuccessVip()
    {
        GameManager.key_VIP = 1;
        AddJewelsToList();
        AddItemToList(5, 1, 4);
        btnBuy.SetActive(false);
        Bonus.SetActive(false);
        ImageVip.transform.localPosition = new Vector3(0, 0, 0);
        GameManager.totalCoin += 50000;
        GameManager.totalGem += 100;
        textMeshVIP.SetActive(true);
    }


    /// <summary>
    /// Buying goes ahead with at most 39 unused items and at most 26 unused jewels. For example, 40
    /// unused items, or 20 items with 27 jewels, shows the error notice instead.
    /// </summary>
    private void OnclickBuyVIP()
    {
        AudioController.Instance.SoundbuttonAll();
        if (GameManager.key_VIP == 0)
        {
            if (countItem <= 39 && countJewels <= 26)
            {
                InappController.BuyProductID(InappController._vip);
               
            }
            else if (countItem >= 40)
            {
                shownotifice();
            }
            else if (countJewels > 26)
            {
                shownotifice();
            }
        }
    }
    /// <summary>
    /// Adds one jewel of each type from 0 to 3. The integer Random.Range excludes its upper bound,
    /// so types 0 and 2 get an increase of 5 to 7, type 1 gets 3 to 6, and type 3 gets 1 or 2.
    /// </summary>
    private void AddJewelsToList()
    {
        for(int i=0;i<4;i++)
        {
            if(i==0)
            {
                randomIncrease = Random.Range(5, 8);
            }else if(i==1)
            {
                randomIncrease = Random.Range(3, 7);
            }else if(i==2)
            {
                randomIncrease = Random.Range(5, 8);
            }
            else if (i == 3)
            {
                randomIncrease = Random.Range(1, 3);
            }
            // The shared counter is incremented before it is passed to Create, so each new jewel
            // receives the value after the increment.
            GameManager.CountListJewels++;
            Jewels = DataController.GetInfoJewelBytype(i);
            InfoJewel newJewel = InfoJewel.Create(GameManager.CountListJewels, i, 0, randomIncrease, Jewels.priceSell, Jewels.nameJewel, DataController.JewelBags.Count,1);
            DataController.JewelBags.Add(newJewel);
        }    
    }
    /// <summary>
    /// Builds one item for the given type, level and color and rolls numberSpecial from 0 to 6.
    /// percentSpecial is drawn from a range picked by that number: 4 gives 20 to 25, while 1 or 3
    /// gives 5 to 10.
    /// </summary>
    private void AddItemToList(int type, int levelItem, int color)
    {
        
        GameManager.CountList++;
        itemGet = DataController.GetInfoItemBytype(type, levelItem, color);
        int rand = UnityEngine.Random.Range(0, 7);
        // The rolled values are written into the returned object's Information before all its
        // fields are copied into the new Info below.
        itemGet.Information.numberSpecial = rand;
        switch (rand)
        {
            case 0:
                randomPercent = UnityEngine.Random.Range(3, 9);
                break;

            case 1:
                randomPercent = UnityEngine.Random.Range(5, 11);
                break;

            case 2:
                randomPercent = UnityEngine.Random.Range(2, 7);

                break;

            case 3:
                randomPercent = UnityEngine.Random.Range(5, 11);
                break;

            case 4:
                randomPercent = UnityEngine.Random.Range(20, 26);
                break;

            case 5:
                randomPercent = UnityEngine.Random.Range(10, 21);
                break;
            case 6:
                randomPercent = UnityEngine.Random.Range(10, 21);
                break;
            case 7:
                randomPercent = UnityEngine.Random.Range(1, 5);
                break;
        }
        itemGet.Information.percentSpecial = randomPercent;
        Info info = Info.Create(itemGet.Information.color, itemGet.Information.levelUpgrade, itemGet.Information.hp, itemGet.Information.attack, itemGet.Information.armor,
            itemGet.Information.crit, itemGet.Information.coinCost, itemGet.Information.priceSell, itemGet.Information.levelWear, itemGet.Information.priceUpgrade,
            itemGet.Information.priceBuy, itemGet.Information.name, itemGet.Information.jewel1, itemGet.Information.jewel2,
            itemGet.Information.jewel3, itemGet.Information.typejewel1, itemGet.Information.typejewel2, itemGet.Information.typejewel3,
            itemGet.Information.numberSpecial, itemGet.Information.percentSpecial, itemGet.Information.Increase1, itemGet.Information.Increase2,
            itemGet.Information.Increase3
            );
        ItemController newitem = ItemController.Create(GameManager.CountList, levelItem, type, info, 0, DataController.ItemBags.Count, 0, 0, itemGet.Information.hp, itemGet.Information.attack, itemGet.Information.armor);
        DataController.ItemBags.Add(newitem);
    }
    /// <summary>
    /// Counts bag items whose isUse is 0; an empty bag gives 0.
    /// </summary>
    private void TinhItem()
    {
        countItem = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == 0)
            {
                countItem++;
            }
        }
    }
    private void TinhJewel()
    {
        countJewels = 0;
        for (int i = 0; i < DataController.JewelBags.Count; i++)
        {
            if (DataController.JewelBags[i].isUse == 0)
            {
                countJewels++;
            }
        }
    }
    /// <summary>
    /// Spawns a notice at height 1.8, then moves every listed notice so the newest sits at 1.8 and
    /// each older one 0.4 higher. With three notices, indexes 0, 1 and 2 tween to 2.6, 2.2 and 1.8
    /// over 0.1 seconds.
    /// </summary>
    private void shownotifice()
    {
        AudioController.Instance.SoundError();
        GameObject obj = Instantiate(Notifice, new Vector3(0, 1.8f, -2), Quaternion.identity);
        GameManager.ListNoti.Add(obj);
        for (int i = 0; i < GameManager.ListNoti.Count; i++)
        {
            GameManager.ListNoti[i].transform.DOMoveY(1.8f + 0.4f * (GameManager.ListNoti.Count - (1 + i)), 0.1f)
                 .SetEase(Ease.Linear);

        }
    }
}
