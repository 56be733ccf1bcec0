using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 6: the menu hub (ShopController).</summary>
public class HubTests : GameTest
{
    [Fact]
    public void AWornWeaponWithTheStarterRubyAndPetsRaiseHpAndDamage()
    {
        GameManager.lvPlayer = 10;
        GameManager.countSetTime = 1;
        Launch("Shop");
        // The first visit gave the starter Ruby (+8% health); it goes into a worn level 0 weapon.
        InfoJewel ruby = Assert.Single(DataController.JewelBags);
        ItemController weapon = BagTests.Add(0, 0, 0);
        weapon.isUse = 1;
        GameManager.indexItem[0] = weapon.ItemID;
        weapon.Information.jewel1 = ruby.ItemID;
        weapon.Information.typejewel1 = ruby.typeOfItem;
        weapon.Information.Increase1 = ruby.increase;
        GameManager.levelPets[0] = 2;
        GameManager.levelPets[1] = 1;

        Engine.LoadScene("Shop");
        Engine.Step(1f / 60f);

        // Level 10: 6996 health and 120 damage; the weapon adds 40 damage, the Ruby 8% health,
        // the pets 6% health and 5% damage.
        Assert.Equal(6996 + 6996 * 8 / 100, (float)GameManager.HpPlayerNoPet);
        Assert.Equal(6996 + 6996 * 14 / 100, (float)GameManager.HpPlayer);
        Assert.Equal(160, (int)GameManager.DamagePlayerNoPet);
        Assert.Equal(160 + 8, (int)GameManager.DamagePlayer);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ANewServerDayClearsTheDailyMissionsOnce()
    {
        StartServer().Clock = () => new DateTime(2024, 3, 2, 9, 0, 0);
        int today = (int)(new DateTime(2024, 3, 2) - new DateTime(1970, 1, 1)).TotalDays;
        GameManager.lvPlayer = 10;
        GameManager._saveDay = today - 1;
        GameManager.MaxClipDaily[0] = 3;
        GameManager.receiveDaily[0] = 1;

        Launch("Shop");
        Until(() => GameManager._saveDay == today);

        Assert.Equal(0, GameManager.MaxClipDaily[0]);
        Assert.Equal(0, GameManager.receiveDaily[0]);
        Assert.Equal(new[] { 0, -1 }, new[] { GameManager.BonusDailyRewards[0], GameManager.BonusDailyRewards[1] });
        DailyRewards popup = UnityEngine.Object.FindObjectOfType<DailyRewards>();
        Assert.Equal(today, popup._time);
        Assert.True(popup.btnGet[0].activeSelf);

        // Played on the same server day, then launched again: the progress stays.
        GameManager.MaxClipDaily[0] = 2;
        GameManager.countSetTime = 0;
        GameManager.CountDailyRewards = 0;
        Engine.LoadScene("Shop");
        Until(() => GameManager.CountDailyRewards == 1);
        Assert.Equal(2, GameManager.MaxClipDaily[0]);
        Assert.Equal(-1, GameManager.BonusDailyRewards[1]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PvpOpensFromLevel16AndPlayRunsTheHeroToLoading()
    {
        GameManager.lvPlayer = 15;
        GameManager.countSetTime = 1;
        Launch("Shop");

        Tap("OnclickPVP");
        Engine.Step(0.02f);
        Assert.Equal("Your character must level 15!", UnityEngine.Object.FindObjectOfType<NotificeController>().textmesh.text);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SystemPVP>());

        GameManager.lvPlayer = 16;
        Tap("OnclickPVP");
        int power = (int)((int)(GameManager.HpPlayer / 10) + GameManager.DamagePlayer * 3 + GameManager.ArmorPlayer + GameManager.CritPlayer * 100);
        Assert.Equal(power, UnityEngine.Object.FindObjectOfType<SystemPVP>()._power);

        Tap("OnclickPlay");
        Engine.Run(0.9f);
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EachTapOfTheHubOpensItsPanelOrScene()
    {
        GameManager.lvPlayer = 20;
        GameManager.countSetTime = 1;
        Launch("Shop");
        ShopController shop = UnityEngine.Object.FindObjectOfType<ShopController>();
        GameObject[] tabs = shop.SystemShop.GetComponent<SystemShopController>().systemAllShop;

        Tap("OnclickShop");
        Assert.True(tabs[0].activeInHierarchy);
        Tap("OnClickAdd");
        Assert.True(tabs[1].activeInHierarchy);
        Assert.False(tabs[0].activeSelf);
        Tap("OnClickBag");
        Assert.True(shop.SystemBag.activeSelf);
        Tap("OnClickAdd");
        Assert.False(shop.SystemBag.activeSelf);
        Tap("OnclickUpgrade");
        Assert.True(shop.systemUpgrade.activeSelf);
        Assert.Equal(0, (int)GameManager.IdtabUpgrade);
        Tap("OnclickCraft");
        Assert.Equal(1, (int)GameManager.IdtabUpgrade);
        Tap("OnclickPet");
        Assert.True(shop._systemPet.activeSelf);
        Tap("OnclickGiftCode");
        Assert.True(shop.SystemGiftCode.activeSelf);
        Tap("OnclickMission");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SystemMissionController>());
        Tap("OnclickGift");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SystemGift>());
        Assert.False(shop.btnGift.activeSelf);
        Tap("OnclickPVP");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SystemPVP>());

        // The bottom menu folds in, then out again.
        Tap("OnclickSettingBottom");
        Engine.Run(0.6f);
        Assert.Equal(0f, shop.btnGiftCode.transform.localPosition.x);
        Tap("OnclickSettingBottom");
        Engine.Run(0.6f);
        Assert.Equal(6.1f, shop.btnGiftCode.transform.localPosition.x, 3);

        Tap("OpenRate");
        Assert.Equal(1, GameManager.rate);
        Tap("ShowRank");
        Tap("Restore");
        Assert.Contains(Engine.Logs, l => l.StartsWith("RestorePurchases FAIL"));
        Tap("OnclickPlay");
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 2f));
        Assert.Empty(Engine.Errors);
    }
}
