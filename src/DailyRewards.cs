/*
 * Runs the daily rewards panel of 28 claimable slots. Start clears the shared notification list,
 * counts the unused entries in the item and jewel bags, and then shows or hides each slot's claim
 * button and received marker from its state in GameManager.BonusDailyRewards. It ends by scaling
 * the board in. A click goes to GetBonus, which picks the reward by the slot index. Coin and gem
 * rewards are added to the GameManager totals at once. Item and jewel rewards first check bag
 * capacity and build new entries in DataController's bags. Every successful claim ends in
 * CheckButton, which marks the slot as received.
 */
using DG.Tweening;
using UnityEngine;

public class DailyRewards : MonoBehaviour
{
    /// <summary>
    /// Item template fetched by AddItemToList; it is overwritten on each call and then edited
    /// before being copied into a new Info.
    /// </summary>
    private ItemController itemGet;
    /// <summary>
    /// Jewel template for the type being added; only its priceSell and nameJewel are read.
    /// </summary>
    private InfoJewel Jewels;


    /// <summary>
    /// Number of ItemBags entries with isUse == 0. TinhItem recomputes it at Start and after each
    /// item reward, and item rewards need it to be below 40.
    /// </summary>
    private int countItem;
    /// <summary>
    /// Number of JewelBags entries with isUse == 0. It is computed in Start, and the jewel reward
    /// needs it to be below 26.
    /// </summary>
    private int countJewels;

    /// <summary>
    /// Special percent rolled in AddItemToList; its range depends on the rolled special number.
    /// </summary>
    private int randomPercent;

    public int _time;

    /// <summary>
    /// Per-jewel increase value rolled in AddJewelsToList.
    /// </summary>
    private int randomIncrease;
    /// <summary>
    /// Prefab spawned by ShowNotifice when a bag is too full to take a reward.
    /// </summary>
    public GameObject Notifice;
    /// <summary>
    /// Claim buttons indexed by slot number; there must be at least 28 of them, as Start and
    /// CheckButton index them directly.
    /// </summary>
    public GameObject[] btnGet;

    public GameObject[] received;
    public GameObject Board;

    private void Start()
    {
        // Emptying the list restarts the stacking offsets that ShowNotifice computes from the
        // list's count.
        GameManager.ListNoti.Clear();
        TinhItem();
        TinhJewel();

        // The slot count of 28 is fixed here, so BonusDailyRewards, btnGet and received must each
        // hold at least 28 entries.
        for (int i = 0; i < 28; i++)
        {
            // State 0 means the slot can still be claimed.
            if (GameManager.BonusDailyRewards[i] == 0)
            {
                btnGet[i].SetActive(true);

                received[i].SetActive(false);
            }
            else if (GameManager.BonusDailyRewards[i] == 1)
            {
                // State 1 means the slot was claimed, since CheckButton moves it from 0 to 1.
                btnGet[i].SetActive(false);

                received[i].SetActive(true);
            }
            else
            {
                // Any other value, such as 2 or a negative number, hides both the button and the
                // marker.
                btnGet[i].SetActive(false);

                received[i].SetActive(false);
            }
        }

        // Tweens to full scale over one second; OutBack overshoots slightly before settling.
        Board.transform.DOScale(1f, 1f).SetEase(Ease.OutBack);
    }

    private void OnclickClose()
    {
        // Plays the button sound, then destroys the whole panel object, which ends its tweens'
        // targets as well.
        AudioController.Instance.SoundbuttonAll();
        Destroy(gameObject);
    }

    /// <summary>
    /// The slot is identified by the IndexController index on the clicked tk2d item, and each case
    /// number equals the slot's index in the arrays. The slot's state is not checked here, so a
    /// repeat claim is blocked only by CheckButton hiding the button. A failed capacity check shows
    /// a notification and leaves the slot claimable.
    /// </summary>
    private void GetBonus(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundbuttonAll();
        var idBtn = uiitem.gameObject.GetComponent<IndexController>().index;
        switch (idBtn)
        {
            case 0:
                GameManager.totalCoin += 10000;
                CheckButton(idBtn);
                break;
            case 1:
                GameManager.totalGem += 100;
                CheckButton(idBtn);
                break;
            case 2:
                GameManager.totalCoin += 20000;
                CheckButton(idBtn);
                break;
            case 3:
                GameManager.totalGem += 200;
                CheckButton(idBtn);
                break;
            case 4:
                // The check uses the count taken in Start. One claim adds four jewels.
                if (countJewels < 26)
                {
                    AddJewelsToList();
                    CheckButton(idBtn);
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 5:
                if (countItem < 40)
                {
                    // The arguments are item type 0, level 5 and color 4. The later item slots
                    // raise the level, and every item reward uses color 4.
                    AddItemToList(0, 5, 4);
                    CheckButton(idBtn);
                    // Recounting after the add means the next claim sees the larger bag. For
                    // example, a count of 39 allows this claim, and the recount gives 40, which
                    // blocks the next item claim.
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 6:
                if (countItem < 40)
                {
                    AddItemToList(5, 2, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 7:
                GameManager.totalCoin += 50000;
                CheckButton(idBtn);
                break;
            case 8:
                GameManager.totalGem += 400;
                CheckButton(idBtn);
                break;
            case 9:
                GameManager.totalCoin += 100000;
                CheckButton(idBtn);
                break;
            case 10:
                GameManager.totalGem += 600;
                CheckButton(idBtn);
                break;
            case 11:
                if (countItem < 40)
                {
                    AddItemToList(1, 12, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 12:
                if (countItem < 40)
                {
                    AddItemToList(0, 7, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 13:
                if (countItem < 40)
                {
                    AddItemToList(5, 3, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;

            case 14:
                GameManager.totalCoin += 200000;
                CheckButton(idBtn);
                break;
            case 15:
                GameManager.totalGem += 800;
                CheckButton(idBtn);
                break;
            case 16:
                GameManager.totalCoin += 300000;
                CheckButton(idBtn);
                break;
            case 17:
                GameManager.totalGem += 1000;
                CheckButton(idBtn);
                break;
            case 18:
                if (countItem < 40)
                {
                    AddItemToList(2, 13, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 19:
                if (countItem < 40)
                {
                    AddItemToList(0, 8, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 20:
                if (countItem < 40)
                {
                    AddItemToList(5, 4, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;

            case 21:
                GameManager.totalCoin += 500000;
                CheckButton(idBtn);
                break;
            case 22:
                GameManager.totalGem += 1200;
                CheckButton(idBtn);
                break;
            case 23:
                GameManager.totalCoin += 800000;
                CheckButton(idBtn);
                break;
            case 24:
                GameManager.totalGem += 1500;
                CheckButton(idBtn);
                break;
            case 25:
                if (countItem < 40)
                {
                    AddItemToList(3, 16, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 26:
                if (countItem < 40)
                {
                    AddItemToList(0, 9, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
            case 27:
                if (countItem < 40)
                {
                    AddItemToList(5, 5, 4);
                    CheckButton(idBtn);
                    TinhItem();
                }
                else
                {
                    ShowNotifice();
                }

                break;
        }
    }

    /// <summary>
    /// Builds one item from the template for the given type, level and color. It rolls a special
    /// number and percent and three jewel socket types. It then copies every template field into a
    /// new Info and appends an ItemController to ItemBags. GameManager.CountList is incremented
    /// first, so the new item's id is the incremented value.
    /// </summary>
    public void AddItemToList(int type, int levelItem, int color)
    {
        GameManager.CountList++;
        // Each roll is 0 or 1 (the upper bound is exclusive) and picks between the two socket
        // types allowed for the item type.
        var randomJewel1 = Random.Range(0, 2);
        var randomJewel2 = Random.Range(0, 2);
        var randomJewel3 = Random.Range(0, 2);
        itemGet = DataController.GetInfoItemBytype(type, levelItem, color);

        int rannumber;
        // Only type 0 can roll 7, so the 1 to 4 percent branch is reached only by that type.
        if (type == 0)
            rannumber = Random.Range(0, 8);
        else rannumber = Random.Range(0, 7);
        itemGet.Information.numberSpecial = rannumber;
        // Random.Range with ints excludes its upper bound, so case 4, for example, gives a percent
        // from 20 to 25.
        switch (rannumber)
        {
            case 0:
                randomPercent = Random.Range(3, 9);
                break;
            case 1:
                randomPercent = Random.Range(5, 11);
                break;
            case 2:
                randomPercent = Random.Range(2, 7);
                break;
            case 3:
                randomPercent = Random.Range(5, 11);
                break;
            case 4:
                randomPercent = Random.Range(20, 26);
                break;
            case 5:
                randomPercent = Random.Range(10, 16);
                break;
            case 6:
                randomPercent = Random.Range(10, 21);
                break;
            case 7:
                randomPercent = Random.Range(1, 5);
                break;
        }

        itemGet.Information.percentSpecial = randomPercent;
        // Types 0 and 3 get socket type 1 or 3. Types 1, 2 and 4 get socket type 0 or 2. Any other
        // type keeps the template's socket types.
        switch (type)
        {
            case 0:
                if (randomJewel1 == 0)
                    itemGet.Information.typejewel1 = 1;
                else
                    itemGet.Information.typejewel1 = 3;
                if (randomJewel2 == 0)
                    itemGet.Information.typejewel2 = 1;
                else
                    itemGet.Information.typejewel2 = 3;
                if (randomJewel3 == 0)
                    itemGet.Information.typejewel3 = 1;
                else
                    itemGet.Information.typejewel3 = 3;
                break;
            case 1:
                if (randomJewel1 == 0)
                    itemGet.Information.typejewel1 = 0;
                else
                    itemGet.Information.typejewel1 = 2;
                if (randomJewel2 == 0)
                    itemGet.Information.typejewel2 = 0;
                else
                    itemGet.Information.typejewel2 = 2;
                if (randomJewel3 == 0)
                    itemGet.Information.typejewel3 = 0;
                else
                    itemGet.Information.typejewel3 = 2;
                break;
            case 2:
                if (randomJewel1 == 0)
                    itemGet.Information.typejewel1 = 0;
                else
                    itemGet.Information.typejewel1 = 2;
                if (randomJewel2 == 0)
                    itemGet.Information.typejewel2 = 0;
                else
                    itemGet.Information.typejewel2 = 2;
                if (randomJewel3 == 0)
                    itemGet.Information.typejewel3 = 0;
                else
                    itemGet.Information.typejewel3 = 2;
                break;
            case 3:
                if (randomJewel1 == 0)
                    itemGet.Information.typejewel1 = 1;
                else
                    itemGet.Information.typejewel1 = 3;
                if (randomJewel2 == 0)
                    itemGet.Information.typejewel2 = 1;
                else
                    itemGet.Information.typejewel2 = 3;
                if (randomJewel3 == 0)
                    itemGet.Information.typejewel3 = 1;
                else
                    itemGet.Information.typejewel3 = 3;
                break;
            case 4:
                if (randomJewel1 == 0)
                    itemGet.Information.typejewel1 = 0;
                else
                    itemGet.Information.typejewel1 = 2;
                if (randomJewel2 == 0)
                    itemGet.Information.typejewel2 = 0;
                else
                    itemGet.Information.typejewel2 = 2;
                if (randomJewel3 == 0)
                    itemGet.Information.typejewel3 = 0;
                else
                    itemGet.Information.typejewel3 = 2;
                break;
        }

        // Positional arguments must stay in the order of Info.Create's parameters, so the rolled
        // special and socket values land in the matching fields.
        var info = Info.Create(itemGet.Information.color, itemGet.Information.levelUpgrade,
            itemGet.Information.hp, itemGet.Information.attack,
            itemGet.Information.armor, itemGet.Information.crit,
            itemGet.Information.coinCost, itemGet.Information.priceSell,
            itemGet.Information.levelWear, itemGet.Information.priceUpgrade,
            itemGet.Information.priceBuy, itemGet.Information.name,
            itemGet.Information.jewel1,
            itemGet.Information.jewel2, itemGet.Information.jewel3,
            itemGet.Information.typejewel1
            , itemGet.Information.typejewel2, itemGet.Information.typejewel3, itemGet.Information.numberSpecial,
            itemGet.Information.percentSpecial
            , itemGet.Information.Increase1, itemGet.Information.Increase2, itemGet.Information.Increase3);

        // Passing ItemBags.Count before the Add gives the item the index it will occupy in the
        // list. The template's hp, attack and armor are passed again after the Info.
        var item = ItemController.Create(GameManager.CountList, levelItem, type, info, 0,
            DataController.ItemBags.Count, 0, 0, itemGet.Information.hp, itemGet.Information.attack,
            itemGet.Information.armor);
        DataController.ItemBags.Add(item);
    }

    /// <summary>
    /// Counts only entries with isUse == 0. For example, 45 items with 5 marked in use give 40,
    /// which blocks item rewards.
    /// </summary>
    private void TinhItem()
    {
        countItem = 0;
        for (var i = 0; i < DataController.ItemBags.Count; i++)
            if (DataController.ItemBags[i].isUse == 0)
                countItem++;
    }

    /// <summary>
    /// Same count for the jewel bag; it is compared with the limit of 26 in GetBonus.
    /// </summary>
    private void TinhJewel()
    {
        countJewels = 0;
        for (var i = 0; i < DataController.JewelBags.Count; i++)
            if (DataController.JewelBags[i].isUse == 0)
                countJewels++;
    }

    /// <summary>
    /// Spawns the notice at y 1.8 and z -2, then re-tweens every listed notice over 0.1 seconds.
    /// The newest sits at 1.8, and each older one is 0.4 higher. With three notices, index 0 goes
    /// to 2.6, index 1 to 2.2 and index 2 to 1.8.
    /// </summary>
    private void ShowNotifice()
    {
        GameManager.ListNoti.Add(Instantiate(Notifice, new Vector3(0f, 1.8f, -2), Quaternion.identity));

        for (var i = 0; i < GameManager.ListNoti.Count; i++)
            GameManager.ListNoti[i].transform
                .DOMoveY(1.8f + 0.4f * (GameManager.ListNoti.Count - (i + 1)), 0.1f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Hides the button, shows the received marker and raises the stored state from 0 to 1, which
    /// Start shows as received the next time the panel opens.
    /// </summary>
    private void CheckButton(int id)
    {
        btnGet[id].SetActive(false);

        received[id].SetActive(true);
        GameManager.BonusDailyRewards[id]++;
    }

    /// <summary>
    /// Adds one jewel of each type 0 to 3. Each jewel gets a new CountListJewels id and the bag's
    /// current count as its position, so the four positions are consecutive.
    /// </summary>
    private void AddJewelsToList()
    {
        for (var i = 0; i < 4; i++)
        {
            // The increase ranges exclude the upper bound: type 0 gives 5 to 7, type 1 gives 3 to
            // 6, type 2 gives 5 to 7 and type 3 gives 1 to 2.
            if (i == 0)
                randomIncrease = Random.Range(5, 8);
            else if (i == 1)
                randomIncrease = Random.Range(3, 7);
            else if (i == 2)
                randomIncrease = Random.Range(5, 8);
            else if (i == 3)
                randomIncrease = Random.Range(1, 3);
            GameManager.CountListJewels++;
            Jewels = DataController.GetInfoJewelBytype(i);
            DataController.JewelBags.Add(InfoJewel.Create(GameManager.CountListJewels, i, 0, randomIncrease, Jewels.priceSell,
                Jewels.nameJewel, DataController.JewelBags.Count,
                1));
        }
    }
}
