using System;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RewardTests : GameTest
{
    static string[] NoticeTexts()
    {
        return Object.FindObjectsOfType<NotificeController>().Select(n => n.textmesh.text).ToArray();
    }

    /// <summary>The hub's first visit of the launch past the tutorial: the server's day is asked, and the daily rewards open.</summary>
    DailyRewards OpenDailyRewards()
    {
        StartServer().Clock = () => new DateTime(2024, 3, 2, 9, 0, 0);
        GameManager.Tutorial = 10;
        Launch("Shop");
        Until(() => Object.FindObjectOfType<DailyRewards>() != null);
        Engine.Step(1f / 60f);
        return Object.FindObjectOfType<DailyRewards>();
    }

    const int Today = 19784;

    [Fact]
    public void TheUnlockedDailyRewardPaysOnceAndTheNextStaysLocked()
    {
        // Days 0, 5 and 6 were unlocked on earlier days; today is the saved day, so none is added.
        GameManager._saveDay = Today;
        foreach (int day in new[] { 0, 5, 6 }) GameManager.BonusDailyRewards[day] = 0;
        for (int i = 0; i < 39; i++) DataController.ItemBags.Add(new ItemController());
        DailyRewards daily = OpenDailyRewards();
        Assert.Equal(Today, daily._time);

        Assert.True(ShopScene.Tap(daily, "GetBonus", 0));
        Assert.False(ShopScene.Tap(daily, "GetBonus", 0));
        Assert.False(ShopScene.Tap(daily, "GetBonus", 1));
        Assert.Equal(10000, (int)GameManager.totalCoin);
        Assert.True(daily.received[0].activeSelf);
        Assert.Equal(new[] { 1, -1 }, GameManager.BonusDailyRewards.Take(2));

        // Days 5 and 6 each give an item while the bag has fewer than 40: the second is refused
        // and stays claimable.
        Assert.True(ShopScene.Tap(daily, "GetBonus", 5));
        Assert.True(ShopScene.Tap(daily, "GetBonus", 6));
        Engine.Step(1f / 60f);
        ItemController item = DataController.ItemBags.Last();
        Assert.Equal(new[] { 0, 5, 4 }, new[] { item.typeOfItem, item.levelID, item.Information.color });
        Assert.Equal(40, DataController.ItemBags.Count);
        Assert.Equal(new[] { 1, 0 }, GameManager.BonusDailyRewards.Skip(5).Take(2));
        Assert.Equal(new[] { "Bag is Full" }, NoticeTexts());
        Assert.True(daily.btnGet[6].activeSelf);

        ShopScene.Tap(daily, "OnclickClose");
        Engine.Step(1f / 60f);
        Assert.Null(Object.FindObjectOfType<DailyRewards>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ANewDayUnlocksTheNextRewardAndFourJewelsNeedRoomForThem()
    {
        // Days 0-3 taken; the jewel bag holds 26 unused jewels (and the worn one does not count).
        GameManager._saveDay = Today - 1;
        GameManager.JewelStart = 1;
        for (int day = 0; day < 4; day++) GameManager.BonusDailyRewards[day] = 1;
        for (int i = 0; i < 27; i++) DataController.JewelBags.Add(new InfoJewel { isUse = i == 0 ? 1 : 0 });
        DailyRewards daily = OpenDailyRewards();
        Assert.Equal(Today, GameManager._saveDay);
        Assert.Equal(new[] { 1, 0, -1 }, GameManager.BonusDailyRewards.Skip(3).Take(3));
        Assert.False(daily.btnGet[3].activeSelf);
        Assert.True(daily.received[3].activeSelf);

        Assert.True(ShopScene.Tap(daily, "GetBonus", 4));
        Engine.Step(1f / 60f);
        Assert.Equal(27, DataController.JewelBags.Count);
        Assert.Equal(0, GameManager.BonusDailyRewards[4]);
        Assert.Equal(new[] { "Bag is Full" }, NoticeTexts());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGiftCodePaysOnceAndUsedUnknownAndEmptyCodesAreRefused()
    {
        GameManager.countSetTime = 1;
        Launch("Shop");
        Tap("OnclickGiftCode");
        Giftcode panel = Object.FindObjectOfType<Giftcode>();
        tk2dUITextInput input = panel.textIP;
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
        GameManager.countSetTime = 1;
        Launch("Shop");
        int jewels = DataController.JewelBags.Count;
        Random.InitState(SeedRollingAJewel);
        Tap("OnclickGift");
        SystemGift gift = Object.FindObjectOfType<SystemGift>();
        int roll = GameManager.BonusGift;
        Assert.InRange(roll, 0, 3);
        Assert.True(gift.bonusJewels.activeSelf);
        Assert.False(gift.bonusGem.activeSelf);

        ShopScene.Tap(gift, "OnclickOK");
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
}
