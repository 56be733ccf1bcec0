using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
    static string[] NoticeTexts()
    {
        return Object.FindObjectsOfType<NotificeController>().Select(n => n.textmesh.text).ToArray();
    }

    [Fact]
    public void TheUnlockedDailyRewardPaysOnceAndTheNextStaysLocked()
    {
        LoadCatalogues();
        foreach (int day in new[] { 0, 5, 6 }) GameManager.BonusDailyRewards[day] = 0;
        for (int i = 0; i < 39; i++) DataController.ItemBags.Add(new ItemController());
        DailyRewards daily = null;
        Engine.Build(() =>
        {
            Audio();
            daily = Make<DailyRewards>();
            daily.Board = Child(daily.gameObject, "Board");
            daily.Notifice = Prefab<NotificeController>();
            daily.btnGet = new GameObject[28];
            daily.received = new GameObject[28];
            for (int i = 0; i < 28; i++)
            {
                daily.btnGet[i] = Button(daily.Board, "Get" + i, daily.gameObject, "GetBonus").gameObject;
                daily.btnGet[i].AddComponent<IndexController>().index = i;
                daily.received[i] = Child(daily.Board, "Received" + i);
            }
        });
        Engine.Step(1f / 60f);

        tk2dUIItem day0 = daily.btnGet[0].GetComponent<tk2dUIItem>();
        Assert.True(day0.SimulateClick());
        Assert.False(day0.SimulateClick());
        Assert.False(daily.btnGet[1].GetComponent<tk2dUIItem>().SimulateClick());
        Assert.Equal(10000, (int)GameManager.totalCoin);
        Assert.True(daily.received[0].activeSelf);
        Assert.Equal(new[] { 1, -1 }, GameManager.BonusDailyRewards.Take(2));

        // Days 5 and 6 each give an item while the bag has fewer than 40: the second is refused
        // and stays claimable.
        Assert.True(daily.btnGet[5].GetComponent<tk2dUIItem>().SimulateClick());
        Assert.True(daily.btnGet[6].GetComponent<tk2dUIItem>().SimulateClick());
        Engine.Step(1f / 60f);
        ItemController item = DataController.ItemBags.Last();
        Assert.Equal(new[] { 0, 5, 4 }, new[] { item.typeOfItem, item.levelID, item.Information.color });
        Assert.Equal(40, DataController.ItemBags.Count);
        Assert.Equal(new[] { 1, 0 }, GameManager.BonusDailyRewards.Skip(5).Take(2));
        Assert.Equal(new[] { "Bag is Full" }, NoticeTexts());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGiftCodePaysOnceAndUsedUnknownAndEmptyCodesAreRefused()
    {
        Giftcode panel = null;
        tk2dUITextInput input = null;
        Engine.Build(() =>
        {
            Audio();
            panel = Make<Giftcode>();
            panel.Board = Child(panel.gameObject, "Board");
            panel.Notifice = Prefab<NotificeController>();
            panel.systemBonusGiftCode = Engine.NewPrefab("BonusGiftCode", go =>
            {
                BonusGiftCode bonus = go.AddComponent<BonusGiftCode>();
                bonus.textmEsh = Child(go, "Text").AddComponent<tk2dTextMesh>();
                bonus.Bonus = new[] { Child(go, "Coin") };
                bonus.Bonus[0].SetActive(false);
            });
            input = Child(panel.Board, "Input").AddComponent<tk2dUITextInput>();
            input.inputLabel = panel.texhMeshCode = Child(panel.Board, "Code").AddComponent<tk2dTextMesh>();
            panel.textIP = input;
            Button(panel.Board, "Accept", panel.gameObject, "OnclickAccept");
        });
        tk2dUIItem accept = tk2dUIItem.FindWiredTo("OnclickAccept");

        input.Text = "COIN50K";
        accept.SimulateClick();
        Engine.Step(1f / 60f);
        Assert.Equal(50000, (int)GameManager.totalCoin);
        Assert.Equal(0, GameManager.BonusGiftcode[0]);
        Assert.True(Object.FindObjectOfType<BonusGiftCode>().Bonus[0].activeSelf);
        Assert.Equal("", panel.texhMeshCode.text);

        foreach (string code in new[] { "coin50k", "nocode", "" })
        {
            input.Text = code;
            accept.SimulateClick();
        }
        Engine.Step(1f / 60f);
        Assert.Equal(50000, (int)GameManager.totalCoin);
        Assert.Equal(new[] { "This code is already used!", "This is not a valid code!", "This is not a valid code!" },
            NoticeTexts().OrderBy(t => t));
        Assert.Equal(new[] { 3, 4, 5 }, Object.FindObjectsOfType<NotificeController>().Select(n => n.type).OrderBy(t => t));
        Assert.Empty(Engine.Errors);
    }

    // A seed under which the gift popup rolls a jewel (0 to 3).
    const int SeedRollingAJewel = 1;

    [Fact]
    public void AFinishedVideoPaysTheRolledShopGift()
    {
        LoadCatalogues();
        Random.InitState(SeedRollingAJewel);
        SystemGift gift = null;
        Engine.Build(() =>
        {
            Audio();
            Make<AdsVideoController>();
            gift = Make<SystemGift>();
            gift.Board = Child(gift.gameObject, "Board");
            foreach (string part in new[] { "Gem", "Coin", "Jewels" }) Child(gift.Board, part).SetActive(false);
            gift.bonusGem = gift.Board.transform.Find("Gem").gameObject;
            gift.bonusCoin = gift.Board.transform.Find("Coin").gameObject;
            gift.bonusJewels = gift.Board.transform.Find("Jewels").gameObject;
            gift.spriteBonusJewels = Child(gift.bonusJewels, "Icon").AddComponent<tk2dSprite>();
            gift.texhMeshQuestion = Child(gift.Board, "Question").AddComponent<tk2dTextMesh>();
            Button(gift.Board, "OK", gift.gameObject, "OnclickOK");
        });
        Engine.Step(1f / 60f);
        int roll = GameManager.BonusGift;
        Assert.InRange(roll, 0, 3);
        Assert.True(gift.bonusJewels.activeSelf);
        int jewels = DataController.JewelBags.Count;

        tk2dUIItem.FindWiredTo("OnclickOK").SimulateClick();
        Engine.Step(1f / 60f);
        Assert.True(gift == null);
        InfoJewel won = DataController.JewelBags.Last();
        Assert.Equal(jewels + 1, DataController.JewelBags.Count);
        Assert.Equal(roll, won.typeOfItem);
        Assert.Equal(1, won.leveJewel);
        Assert.Equal(1, GameManager.MaxClip[4]);
        Assert.Equal(1, GameManager.MaxClipDaily[5]);
        Assert.Equal("The Gift has been received successfully!", MNPopup.Shown.Single().Message);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFinishedVideoAfterAWinDoublesTheStageCoins()
    {
        GameManager.Gift = 1;
        GameManager.totalCoin = 300;
        GameManager.coinDropfollowStage = 300;
        GameManager.stage = 12;
        SystemWin win = null;
        Engine.Build(() =>
        {
            Audio();
            Make<AdsVideoController>();
            win = Make<SystemWin>();
            win.currentstage = 12;
            Child(win.gameObject, "Skeleton").AddComponent<SkeletonAnimation>();
            foreach (string part in new[] { "Buttons", "Bonus", "Drops" }) Child(win.gameObject, part).SetActive(false);
            win.systemButton = win.transform.Find("Buttons").gameObject;
            win.Bonus = win.transform.Find("Bonus").gameObject;
            win.ItemDropShow = win.transform.Find("Drops").gameObject;
            win.texhMeshBonusCoin = Child(win.Bonus, "Coin").AddComponent<tk2dTextMesh>();
            win.texhMeshBonusGem = Child(win.Bonus, "Gem").AddComponent<tk2dTextMesh>();
            win.btnNext = Child(win.systemButton, "Next");
            win.btnVideo = Button(win.systemButton, "Video", win.gameObject, "OnclickVideo").gameObject;
        });
        Assert.True(Engine.RunUntil(() => win.systemButton.activeSelf, 2f));
        Assert.Equal("920", win.texhMeshBonusCoin.text);
        Assert.Equal(1220, (int)GameManager.totalCoin);

        Assert.True(win.btnVideo.GetComponent<tk2dUIItem>().SimulateClick());
        Assert.Equal(1520, (int)GameManager.totalCoin);
        Assert.False(win.btnVideo.activeSelf);
        Assert.Equal(1, GameManager.MaxClip[4]);
        Assert.Empty(Engine.Errors);
    }
}
