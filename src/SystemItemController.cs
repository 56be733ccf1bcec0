/*
 * Runs a row of five randomly rolled shop items that can be rerolled for 20 gems, or for free once
 * four hours pass or the day changes. InstanceItemBonusSLL rolls each slot's type, color and level
 * and stores the entry in DataController.ItemRefresh at the slot's index; Start either rolls a
 * first set or rebuilds the row from that list. Buying charges gems for color 4 and coins
 * otherwise, marks the entry sold out and appends a new item with a rolled special stat and
 * sockets to DataController.ItemBags. A DOTween countdown from the saved refresh time decides when
 * the free refresh returns.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;

public class SystemItemController : MonoBehaviour
{
    public GameObject ItemRf;
    private int randomType;
    private int randomLevelID;
    private int randomColor;
    private GameObject itemBN;
    public GameObject[] PosItemRefresh;
    private ItemController itemGet;
    /// <summary>
    /// Three candidate level IDs for the current type and player level, filled by checkIdChest and
    /// picked from by getLevelId.
    /// </summary>
    private int[] arraynumberRandom = new int[3];
    /// <summary>
    /// 14400 seconds is four hours between free refreshes.
    /// </summary>
    private int _freeRefreshSeconds = 14400;
    private void Start()
    {
        GameManager.ListNoti.Clear();
        // GameManager.checkItemRefresh is zero only until the first roll; incrementing it makes
        // later Starts rebuild the saved row instead of rolling new items.
        if (GameManager.checkItemRefresh == 0)
        {
            InstanceItemBonusSLL();
            GameManager.checkItemRefresh++;
        }
        else
        {
            // Rebuilding assumes DataController.ItemRefresh holds at least five entries and every
            // slot array has at least five elements.
            for (int i = 0; i < 5; i++)
            {
                itemBN = Instantiate(ItemRf, PosItemRefresh[i].transform.position, Quaternion.identity);
                itemBN.transform.parent = PosItemRefresh[i].transform;
                itemBN.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
                itemBN.GetComponent<ItemRefresh>().typesItem = DataController.ItemRefresh[i].typeOfItem;
                itemBN.GetComponent<ItemRefresh>().levelItem = DataController.ItemRefresh[i].levelID;
                itemBN.GetComponent<ItemRefresh>().numbercolor = DataController.ItemRefresh[i].Information.color;
                // Color 4 items are paid in gems and the rest in coins, matching the currency
                // checked in OnclickBuyItem.
                if (DataController.ItemRefresh[i].Information.color == 4)
                {
                    Imageresource[i].SetSprite("gem2");
                }
                else
                {
                    Imageresource[i].SetSprite("Coin");

                }
                // The price comes from a fresh lookup by type, level and color rather than from
                // the stored entry.
                itemGet = DataController.GetInfoItemBytype(DataController.ItemRefresh[i].typeOfItem, DataController.ItemRefresh[i].levelID, DataController.ItemRefresh[i].Information.color);
                TexhmeshPirce[i].text = itemGet.Information.priceBuy.ToString();
                TexhmeshPirce[i].Commit();
                // Restores the sold-out look of items bought before this rebuild: overlay on,
                // button collider off, sprite at 55% alpha.
                if(DataController.ItemRefresh[i].soldOut == 1)
                {
                    soldOut[i].SetActive(true);
                    btnBuy[i].GetComponent<Collider>().enabled = false;
                    btnBuy[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.55f);
                }
            }
        }
    }

    private void InstanceItemBonusSLL()
    {
        // Clearing first keeps list index equal to slot index, which OnclickBuyItem relies on
        // through idBuy.
        DataController.ItemRefresh.Clear();
        for (int i = 0; i < 5; i++)
        {
            if(PosItemRefresh[i].transform.childCount > 0)
            {
                // Only the first child is removed; Unity's Destroy takes effect at the end of the
                // frame, so the old display still exists while the new one is parented.
                Destroy(PosItemRefresh[i].transform.GetChild(0).gameObject);
            }
            soldOut[i].SetActive(false);
            btnBuy[i].GetComponent<Collider>().enabled = true;
            btnBuy[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
        }
        for (int i = 0;i < 5; i++)
        {
            // Order matters: checkIdChest reads the randomType set by getType, and getLevelId
            // reads the candidates checkIdChest just wrote. The color roll does not depend on the
            // others.
            getType();
            checkIdChest();
            getColorRandom();
            getLevelId();
            itemBN = Instantiate(ItemRf, PosItemRefresh[i].transform.position, Quaternion.identity);
            itemBN.transform.parent = PosItemRefresh[i].transform;
            itemBN.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            itemBN.GetComponent<ItemRefresh>().typesItem = randomType;
            itemBN.GetComponent<ItemRefresh>().levelItem = randomLevelID;
            itemBN.GetComponent<ItemRefresh>().numbercolor = randomColor;
            if (randomColor ==4)
            {
                Imageresource[i].SetSprite("gem2");
            }
            else
            {
                Imageresource[i].SetSprite("Coin");

            }
            itemGet = DataController.GetInfoItemBytype(randomType, randomLevelID, randomColor);
            TexhmeshPirce[i].text = itemGet.Information.priceBuy.ToString();
            TexhmeshPirce[i].Commit();
            DataController.ItemRefresh.Add(itemGet);

        }

    }
    /// <summary>
    /// Roll 0 to 14: 0 and 1 give type 0 (2 in 15); otherwise the type is 1 to 4, each with 13 in
    /// 60.
    /// </summary>
    private void getType()
    {
        int ramdomID = Random.Range(0, 15);
        if (ramdomID < 2)
        {
            randomType = 0;
        }
        else
        {
            randomType = Random.Range(1,5);
        }

    }
    /// <summary>
    /// Roll 0 to 99: 0–54 give color 1 (55%), 55–79 color 2 (25%), 80–96 color 3 (17%) and 97–99
    /// color 4 (3%), the gem-priced color.
    /// </summary>
    private void getColorRandom()
    {
        int colorRoll = Random.Range(0, 100);
        if (colorRoll < 10)
        {
            randomColor = 1;
        }
        else if (colorRoll >= 10 && colorRoll < 55)
        {
            randomColor = 1;
        }
        else if (colorRoll >= 55 && colorRoll < 80)
        {
            randomColor = 2;
        }
        else if (colorRoll >= 80 && colorRoll < 97)
        {
            randomColor = 3;
        }
        else if (colorRoll >= 97 && colorRoll < 100)
        {
            randomColor = 4;
        }
    }
    public tk2dTextMesh _textNotiTime;
    public GameObject _labelCost;
    public GameObject _labelFree;
    /// <summary>
    /// Active countdown tween; CheckTimeNow kills it before starting another, so only one updates
    /// the label.
    /// </summary>
    private Tween _countDownTime = null;
    private int _timeCoutdownlocal;
    private int _timeCoutdownlocalShow;
    /// <summary>
    /// Set by CheckTimeNow, UpdateTime and CompleteCoutDown; decides whether the refresh button
    /// costs nothing.
    /// </summary>
    private bool isFree = false;
    private void Onclickrefresh()
    {
        AudioController.Instance.SoundbuttonAll();
        // A free refresh saves the day of year and whole seconds of the day, then re-runs
        // CheckTimeNow so the four-hour countdown starts from now.
        if (isFree)
        {
            GameManager.DayRefreshItem = System.DateTime.Now.DayOfYear;
            GameManager.TimeRefreshItem = (int)System.DateTime.Now.TimeOfDay.TotalSeconds;
            InstanceItemBonusSLL();
            CheckTimeNow();
        }
        else
        {
            // The paid refresh costs 20 gems and leaves the saved time and the countdown
            // untouched.
            if ((int)GameManager.totalGem >= 20)
            {
                GameManager.totalGem -= 20;
                InstanceItemBonusSLL();
            }
            else
            {
                ShopCon.ChangeColortextGem();
            }
        }
    }
    private void OnEnable()
    {
        CheckTimeNow();      
    }
    /// <summary>
    /// Free refresh is offered when the current time of day is not past the saved one, when four
    /// hours have elapsed, or when the day of year differs. Otherwise a countdown of the remaining
    /// seconds runs, and the label switches only as the tween updates.
    /// </summary>
    private void CheckTimeNow()
    {
        _countDownTime.Kill();
        // Seconds since the saved refresh, truncated: saved 36000 (10:00) and now 43200.3 on the
        // same day give 7200 elapsed and 7200 left to show.
        _timeCoutdownlocal = (int)(System.DateTime.Now.TimeOfDay.TotalSeconds - GameManager.TimeRefreshItem);
        _timeCoutdownlocalShow = _freeRefreshSeconds - _timeCoutdownlocal;
        // Right after a free refresh, the saved value is the truncated current second, so the time
        // of day is usually slightly larger and elapsed is 0, which starts a full 14400-second
        // countdown instead of staying free.
        if (System.DateTime.Now.TimeOfDay.TotalSeconds <= GameManager.TimeRefreshItem || _timeCoutdownlocal >= _freeRefreshSeconds || System.DateTime.Now.DayOfYear != GameManager.DayRefreshItem)
        {
            if (Application.systemLanguage == SystemLanguage.Vietnamese)
            {
                _textNotiTime.text = "Miễn phí";
            }
            else
            {
                _textNotiTime.text = "Free Refresh Items";
            }
            _labelCost.SetActive(false);
            _labelFree.SetActive(true);
            isFree = true;
        }
        else if (_timeCoutdownlocalShow > 0)
        {
            isFree = false;
            // Tweens the remaining seconds to 0 over that many seconds with linear easing, so the
            // value falls by about one per second; UpdateTime redraws on each update and
            // CompleteCoutDown makes the refresh free at the end.
            _countDownTime = DOTween.To(() => _timeCoutdownlocalShow, x => _timeCoutdownlocalShow = x, 0, _timeCoutdownlocalShow).OnUpdate(UpdateTime).OnComplete(CompleteCoutDown).SetEase(Ease.Linear);
        }
    }
    /// <summary>
    /// Gives the same free state as the first branch of CheckTimeNow once the countdown reaches
    /// zero.
    /// </summary>
    private void CompleteCoutDown()
    {
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            _textNotiTime.text = "Miễn phí";
        }
        else
        {
            _textNotiTime.text = "Free Refresh Items";
        }
        _labelCost.SetActive(false);
        _labelFree.SetActive(true);
        isFree = true;
    }
    private void UpdateTime()
    {
        // Splits the remaining seconds with integer division and no padding: 7265 gives 2 hours, 1
        // minute and 5 seconds, shown as 2:1:5.
        int hours = _timeCoutdownlocalShow / (60 * 60);
        int minutes = ((_timeCoutdownlocalShow - (hours * 60 * 60)) / 60);
        int second = _timeCoutdownlocalShow - (hours * 60 * 60) - (minutes * 60);
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            _textNotiTime.text = "Miễn phí sau " + hours + ":" + minutes + ":" + second;
        }
        else
        {
            _textNotiTime.text = "Free Refresh in " + hours + ":" + minutes + ":" + second;
        }
        _labelCost.SetActive(true);
        _labelFree.SetActive(false);
        isFree = false;
    }
    /// <summary>
    /// Roll 0 to 10 picks candidate 0 for 0–4 (5 in 11), candidate 1 for 5–7 and candidate 2 for
    /// 8–10 (3 in 11 each).
    /// </summary>
    private void getLevelId()
    {
        int randomLevelId = Random.Range(0,11);
        if(randomLevelId <5)
        {
            randomLevelID = arraynumberRandom[0];
        }
        else if(randomLevelId >=5 && randomLevelId < 8)
        {
            randomLevelID = arraynumberRandom[1];

        }
        else
        {
            randomLevelID = arraynumberRandom[2];

        }
    }
    /// <summary>
    /// Fills the three candidate levels from the rolled type and the player's level band; a level
    /// above the last band uses the final case. Example: type 2 at player level 10 gets 3, 4, 5, so
    /// getLevelId returns 3 for rolls 0–4. Where a band repeats an ID, that ID gets the combined
    /// weight, e.g. type 0 at level 30 gets 6, 6, 7, so 6 comes with 8 in 11.
    /// </summary>
    private void checkIdChest()
    {
        if (randomType == 0)
        {
            if ((int)GameManager.lvPlayer < 7)
            {
                arraynumberRandom[0] = 0;
                arraynumberRandom[1] = 1;
                arraynumberRandom[2] = 2;
            }
            else if ((int)GameManager.lvPlayer >= 7 && (int)GameManager.lvPlayer < 14)
            {
                arraynumberRandom[0] = 2;
                arraynumberRandom[1] = 1;
                arraynumberRandom[2] = 3;
            }
            else if ((int)GameManager.lvPlayer >= 14 && (int)GameManager.lvPlayer < 20)
            {
                arraynumberRandom[0] = 3;
                arraynumberRandom[1] = 2;
                arraynumberRandom[2] = 4;
            }
            else if ((int)GameManager.lvPlayer >= 20 && (int)GameManager.lvPlayer <28)
            {
                arraynumberRandom[0] = 4;
                arraynumberRandom[1] = 3;
                arraynumberRandom[2] = 5;
            }
            else if ((int)GameManager.lvPlayer >= 28 && (int)GameManager.lvPlayer < 34)
            {
                arraynumberRandom[0] = 6;
                arraynumberRandom[1] = 6;
                arraynumberRandom[2] = 7;
            }
            else if ((int)GameManager.lvPlayer >= 34 && (int)GameManager.lvPlayer < 40)
            {
                arraynumberRandom[0] = 7;
                arraynumberRandom[1] = 7;
                arraynumberRandom[2] = 8;
            }
            else if ((int)GameManager.lvPlayer >= 40 && (int)GameManager.lvPlayer < 60)
            {
                arraynumberRandom[0] = 8;
                arraynumberRandom[1] = 8;
                arraynumberRandom[2] = 9;
            }
            else if ((int)GameManager.lvPlayer >= 60 && (int)GameManager.lvPlayer < 70)
            {
                arraynumberRandom[0] = 9;
                arraynumberRandom[1] = 9;
                arraynumberRandom[2] = 10;
            }
            else
            {
                arraynumberRandom[0] = 11;
                arraynumberRandom[1] = 11;
                arraynumberRandom[2] = 11;
            }
        }
        else
        {
            if ((int)GameManager.lvPlayer < 5)
            {
                arraynumberRandom[0] = 1;
                arraynumberRandom[1] = 2;
                arraynumberRandom[2] = 2;
            }
            else if ((int)GameManager.lvPlayer >= 5 && (int)GameManager.lvPlayer < 8)
            {
                arraynumberRandom[0] = 2;
                arraynumberRandom[1] = 3;
                arraynumberRandom[2] = 4;
            }
            else if ((int)GameManager.lvPlayer >= 8 && (int)GameManager.lvPlayer < 12)
            {
                arraynumberRandom[0] = 3;
                arraynumberRandom[1] = 4;
                arraynumberRandom[2] = 5;
            }
            else if ((int)GameManager.lvPlayer >= 12 && (int)GameManager.lvPlayer < 16)
            {
                arraynumberRandom[0] = 4;
                arraynumberRandom[1] = 5;
                arraynumberRandom[2] = 6;
            }
            else if ((int)GameManager.lvPlayer >= 16 && (int)GameManager.lvPlayer < 20)
            {
                arraynumberRandom[0] = 5;
                arraynumberRandom[1] = 6;
                arraynumberRandom[2] = 6;
            }
            else if ((int)GameManager.lvPlayer >= 20 && (int)GameManager.lvPlayer <24)
            {
                arraynumberRandom[0] = 5;
                arraynumberRandom[1] = 6;
                arraynumberRandom[2] = 7;
            }
            else if ((int)GameManager.lvPlayer >= 24 && (int)GameManager.lvPlayer < 27)
            {
                arraynumberRandom[0] = 7;
                arraynumberRandom[1] = 8;
                arraynumberRandom[2] = 9;
            }
            else if ((int)GameManager.lvPlayer >= 27 && (int)GameManager.lvPlayer < 30)
            {
                arraynumberRandom[0] = 9;
                arraynumberRandom[1] = 10;
                arraynumberRandom[2] = 11;
            }
            else if ((int)GameManager.lvPlayer >= 30 && (int)GameManager.lvPlayer < 38)
            {
                arraynumberRandom[0] = 10;
                arraynumberRandom[1] = 11;
                arraynumberRandom[2] = 12;
            }
            else if ((int)GameManager.lvPlayer >= 38 && (int)GameManager.lvPlayer < 44)
            {
                arraynumberRandom[0] = 12;
                arraynumberRandom[1] = 13;
                arraynumberRandom[2] = 12;
            }
            else if ((int)GameManager.lvPlayer >= 44 && (int)GameManager.lvPlayer < 58)
            {
                arraynumberRandom[0] = 13;
                arraynumberRandom[1] = 14;
                arraynumberRandom[2] = 13;
            }
            else if ((int)GameManager.lvPlayer >= 58 && (int)GameManager.lvPlayer < 66)
            {
                arraynumberRandom[0] = 14;
                arraynumberRandom[1] = 15;
                arraynumberRandom[2] = 14;
            }
            else
            {
                arraynumberRandom[0] = 15;
                arraynumberRandom[1] = 15;
                arraynumberRandom[2] = 16;
            }
        }
        

    }
    public GameObject Notifice;
    public GameObject[] btnBuy;
    public GameObject[]soldOut;
    public tk2dSprite[] Imageresource;
    public tk2dTextMesh[] TexhmeshPirce;
    private void OnclickBuyItem(tk2dUIItem uiitem)
    {
        AudioController.Instance.SoundbuttonAll();
        // Recounts unused bag items on each click rather than keeping a running total, so the
        // 40-item limit reflects items added by earlier purchases.
        countItem = 0;
        for (int i = 0; i < DataController.ItemBags.Count; i++)
        {
            if (DataController.ItemBags[i].isUse == 0)
            {
                countItem++;
            }
        }
        if (countItem < 40)
        {
            // The button index must match the slot, since it indexes DataController.ItemRefresh
            // and the soldOut and btnBuy arrays.
            idBuy = uiitem.gameObject.GetComponent<IndexController>().index;
            if (DataController.ItemRefresh[idBuy].Information.color == 4)
            {
                if ((int)GameManager.totalGem >= DataController.ItemRefresh[idBuy].Information.priceBuy)
                {
                    GameManager.totalGem -= DataController.ItemRefresh[idBuy].Information.priceBuy;
                    // Marking the shared entry sold out lets a later Start rebuild show the
                    // overlay again.
                    DataController.ItemRefresh[idBuy].soldOut = 1;
                    soldOut[idBuy].SetActive(true);
                    btnBuy[idBuy].GetComponent<Collider>().enabled = false;
                    btnBuy[idBuy].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.55f);
                    // AddItemToList reads idBuy, so idBuy has to be set before this call.
                    AddItemToList();

                }
                else
                {
                    ShopCon.ChangeColortextGem();
                }
            }
            else
            {
                if ((int)GameManager.totalCoin >= DataController.ItemRefresh[idBuy].Information.priceBuy)
                {
                    GameManager.totalCoin -= DataController.ItemRefresh[idBuy].Information.priceBuy;
                    DataController.ItemRefresh[idBuy].soldOut = 1;
                    soldOut[idBuy].SetActive(true);
                    btnBuy[idBuy].GetComponent<Collider>().enabled = false;
                    btnBuy[idBuy].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.55f);
                    AddItemToList();
                }
                else
                {
                    ShopCon.ChangeColortextCoin();
                }
            }
        }
        else
        {
            AudioController.Instance.SoundError();
            // Same notice stacking as the chest panel: the newest notice at y 1.8, each older one
            // 0.4 higher.
            GameObject noti = Instantiate(Notifice, new Vector3(0, 1.8f, -2), Quaternion.identity);
            GameManager.ListNoti.Add(noti);
            for (int y = 0; y < GameManager.ListNoti.Count; y++)
            {
                GameManager.ListNoti[y].transform.DOMoveY(1.8f + 0.4f * (GameManager.ListNoti.Count - (y + 1)), 0.1f).SetEase(Ease.Linear);
            }
        }

    }
    private int idBuy;
    private int countItem;
    private ItemController itemss;
    /// <summary>
    /// Builds a bag item from the bought entry: looks up the base item, rolls a special stat with
    /// its percent and three socket types, then copies everything into a new Info and
    /// ItemController appended to DataController.ItemBags. Depends on the idBuy set by
    /// OnclickBuyItem.
    /// </summary>
    public void AddItemToList()
    {
        // The incremented counter is passed as the first argument to ItemController.Create.
        GameManager.CountList++;
        int socketRoll1 = Random.Range(0, 2);
        int socketRoll2 = Random.Range(0, 2);
        int socketRoll3 = Random.Range(0, 2);
        itemss = DataController.GetInfoItemBytype(DataController.ItemRefresh[idBuy].typeOfItem, DataController.ItemRefresh[idBuy].levelID, DataController.ItemRefresh[idBuy].Information.color);
        int numberSpecial;
        // Type 0 rolls special 0 to 7 and other types 0 to 6, so special 7 only occurs on type 0.
        if (DataController.ItemRefresh[idBuy].typeOfItem == 0)
        {
            numberSpecial = Random.Range(0, 8);
        }
        else
        {
            numberSpecial = Random.Range(0, 7);
        }
        itemss.Information.numberSpecial = numberSpecial;
        // Percent ranges include the low bound and exclude the high one: special 4 gives 20–25,
        // special 6 gives 10–20, special 7 gives 1–4.
        switch (numberSpecial)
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
        itemss.Information.percentSpecial = randomPercent;
        // Each socket independently gets one of two jewel types with even odds: types 0 and 3 get
        // 1 or 3, types 1, 2 and 4 get 0 or 2. Any other type keeps the socket types from the
        // lookup.
        switch (itemss.typeOfItem)
        {
            case 0:
                if (socketRoll1 == 0)
                {
                    itemss.Information.typejewel1 = 1;
                }
                else
                {
                    itemss.Information.typejewel1 = 3;
                }
                if (socketRoll2 == 0)
                {
                    itemss.Information.typejewel2 = 1;
                }
                else
                {
                    itemss.Information.typejewel2 = 3;
                }
                if (socketRoll3 == 0)
                {
                    itemss.Information.typejewel3 = 1;
                }
                else
                {
                    itemss.Information.typejewel3 = 3;
                }
                break;
            case 1:
                if (socketRoll1 == 0)
                {
                    itemss.Information.typejewel1 = 0;
                }
                else
                {
                    itemss.Information.typejewel1 = 2;
                }
                if (socketRoll2 == 0)
                {
                    itemss.Information.typejewel2 = 0;
                }
                else
                {
                    itemss.Information.typejewel2 = 2;
                }
                if (socketRoll3 == 0)
                {
                    itemss.Information.typejewel3 = 0;
                }
                else
                {
                    itemss.Information.typejewel3 = 2;
                }
                break;
            case 2:
                if (socketRoll1 == 0)
                {
                    itemss.Information.typejewel1 = 0;
                }
                else
                {
                    itemss.Information.typejewel1 = 2;
                }
                if (socketRoll2 == 0)
                {
                    itemss.Information.typejewel2 = 0;
                }
                else
                {
                    itemss.Information.typejewel2 = 2;
                }
                if (socketRoll3 == 0)
                {
                    itemss.Information.typejewel3 = 0;
                }
                else
                {
                    itemss.Information.typejewel3 = 2;
                }
                break;
            case 3:
                if (socketRoll1 == 0)
                {
                    itemss.Information.typejewel1 = 1;
                }
                else
                {
                    itemss.Information.typejewel1 = 3;
                }
                if (socketRoll2 == 0)
                {
                    itemss.Information.typejewel2 = 1;
                }
                else
                {
                    itemss.Information.typejewel2 = 3;
                }
                if (socketRoll3 == 0)
                {
                    itemss.Information.typejewel3 = 1;
                }
                else
                {
                    itemss.Information.typejewel3 = 3;
                }
                break;
            case 4:
                if (socketRoll1 == 0)
                {
                    itemss.Information.typejewel1 = 0;
                }
                else
                {
                    itemss.Information.typejewel1 = 2;
                }
                if (socketRoll2 == 0)
                {
                    itemss.Information.typejewel2 = 0;
                }
                else
                {
                    itemss.Information.typejewel2 = 2;
                }
                if (socketRoll3 == 0)
                {
                    itemss.Information.typejewel3 = 0;
                }
                else
                {
                    itemss.Information.typejewel3 = 2;
                }
                break;
                
        }
        // Info.Create takes every field of the adjusted Information, so the rolled special and
        // socket values go into the stored item.
        Info _info = Info.Create(itemss.Information.color, itemss.Information.levelUpgrade, itemss.Information.hp, itemss.Information.attack, itemss.Information.armor, itemss.Information.crit, itemss.Information.coinCost, itemss.Information.priceSell, itemss.Information.levelWear, itemss.Information.priceUpgrade, itemss.Information.priceBuy, itemss.Information.name, itemss.Information.jewel1, itemss.Information.jewel2, itemss.Information.jewel3, itemss.Information.typejewel1, itemss.Information.typejewel2, itemss.Information.typejewel3, itemss.Information.numberSpecial, itemss.Information.percentSpecial, itemss.Information.Increase1, itemss.Information.Increase2, itemss.Information.Increase3);
        // DataController.ItemBags.Count is read before Add, so it equals the index the new item
        // will occupy.
        ItemController _itemController = ItemController.Create(GameManager.CountList, itemss.levelID,itemss.typeOfItem, _info, 0, DataController.ItemBags.Count,0,0,itemss.Information.hp,itemss.Information.attack,itemss.Information.armor);
        DataController.ItemBags.Add(_itemController);
    }
    /// <summary>
    /// Always set by the switch in AddItemToList, since numberSpecial never leaves 0 to 7.
    /// </summary>
    private int randomPercent;
    public ShopController ShopCon;
}
