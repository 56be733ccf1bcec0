using System;
using System.IO;
using System.Linq;
using System.Threading;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs 4 and 5: sign-in and cloud restore at the menu; the cloud backup and level/power upload.</summary>
public class CloudSaveTests : GameTest
{
    const string Id = "100004567890123";
    public CloudSaveTests()
    {
        StartServer("1.0");
    }

    public override void Dispose()
    {
        foreach (string v in new[] { "FB_USER_ID", "GPG_USER_ID" }) Environment.SetEnvironmentVariable(v, null);
        base.Dispose();
    }

    // A new launch on another device: every static back to its first value.
    class NewLaunch : GameTest { }

    static bool Wait(Func<bool> done, int frames = 2000)
    {
        for (int i = 0; i < frames && !done(); i++) { Engine.Step(1f / 60f); Thread.Sleep(2); }
        return done();
    }

    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    // The first scene: the login menu.
    static MenuController OpenMenu()
    {
        Launch("Menu");
        return Object.FindObjectOfType<MenuController>();
    }

    string CloudFile { get { return Path.Combine(server.DataFolder, "ES2_Fix", Id + ".json"); } }

    [Fact]
    public void ShopBackupIsRestoredByAFacebookLoginOnANewDevice()
    {
        GameManager.userID = Id;
        GameManager.isLogin = 1;
        GameManager.lvPlayer = 6;
        GameManager.expPlayer = 40;
        GameManager.totalCoin = 1234;
        GameManager.totalGem = 56;
        GameManager.TimeDailyStart = 77;
        GameManager.InstanceItem = 9;
        GameManager.DayRefreshItem = 3;
        GameManager.indexItem = new[] { 0, -1, -1, -1, -1, -1 };
        GameManager.levelPets = new[] { 2, 0, 1 };
        GameManager.JewelStart = 1;
        DataController.ItemBags.Add(new ItemController { ItemID = 0, levelID = 3, isUse = 1, Information = new Info { name = "Axe", attack = 12 } });
        DataController.JewelBags.Add(new InfoJewel { ItemID = 4, leveJewel = 2, nameJewel = "Ruby" });
        Launch("Shop");
        Assert.True(Wait(() => Engine.Logs.Contains("upload thanh cong")));

        var launch = new NewLaunch();
        try
        {
            Environment.SetEnvironmentVariable("FB_USER_ID", Id);
            OpenMenu();
            Tap("LoginWithFB");
            Assert.True(Wait(() => Scene == "LoadingShop"));
            Assert.Equal(Id, GameManager.userID);
            Assert.Equal(0, GameManager._typeLogin);
            Assert.Equal(6, (int)GameManager.lvPlayer);
            Assert.Equal(40, (int)GameManager.expPlayer);
            Assert.Equal(1234, (int)GameManager.totalCoin);
            Assert.Equal(56, (int)GameManager.totalGem);
            Assert.Equal(77, GameManager.TimeDailyStart);
            Assert.Equal(9, GameManager.InstanceItem);
            Assert.Equal(new[] { 0, -1, -1, -1, -1, -1 }, GameManager.indexItem);
            Assert.Equal(new[] { 2, 0, 1 }, GameManager.levelPets);
            Assert.Equal("Axe", DataController.ItemBags.Single().Information.name);
            Assert.Equal(2, DataController.JewelBags.Single().leveJewel);
            Assert.Empty(Engine.Errors);
        }
        finally { launch.Dispose(); }
    }

    [Fact]
    public void GoogleLoginKeepsTheLocalProfileWhenTheCloudLevelIsLower()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
        File.WriteAllText(CloudFile, "{\"expPlayer\":90,\"lvPlayer\":2,\"totalCoin\":999}");
        GameManager.lvPlayer = 5;
        GameManager.totalCoin = 10;
        Environment.SetEnvironmentVariable("GPG_USER_ID", Id);
        OpenMenu();
        Tap("LoginWithGG");
        Assert.True(Wait(() => Scene == "LoadingShop"));
        Assert.Equal(Id, GameManager.userID);
        Assert.Equal(1, GameManager._typeLogin);
        Assert.Equal(5, (int)GameManager.lvPlayer);
        Assert.Equal(10, (int)GameManager.totalCoin);
    }

    [Fact]
    public void AFacebookRestoreKeepsTheLocalBagWhenTheCloudSaveHasNone()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
        File.WriteAllText(CloudFile, "{\"expPlayer\":10,\"lvPlayer\":5,\"totalCoin\":700}");
        DataController.ItemBags.Add(new ItemController { ItemID = 0, levelID = 3, Information = new Info { name = "Axe" } });
        DataController.ItemRefresh.Add(new ItemController { ItemID = 1, levelID = 2, Information = new Info { name = "Bow" } });
        Environment.SetEnvironmentVariable("FB_USER_ID", Id);
        OpenMenu();
        Tap("LoginWithFB");
        Assert.True(Wait(() => Scene == "LoadingShop"));
        Assert.Equal(5, (int)GameManager.lvPlayer);
        Assert.Equal(700, (int)GameManager.totalCoin);
        Assert.Equal("Axe", DataController.ItemBags.Single().Information.name);
        Assert.Equal("Bow", DataController.ItemRefresh.Single().Information.name);
    }

    [Fact]
    public void FailedFacebookLoginShowsItsPopupAndStaysOnTheMenu()
    {
        MenuController menu = OpenMenu();
        Assert.True(menu._dialogLogin.activeSelf);
        Tap("LoginWithFB");
        Engine.Run(0.5f);
        Assert.Equal("Login Fail", MNPopup.Shown.Single().Title);
        Assert.Equal(0, GameManager.isLogin);
        Assert.Equal("", GameManager.userID);
        Assert.True(menu._saveServerController._btnUser.activeSelf);
        Assert.NotEqual("LoadingShop", Scene);
    }

    [Fact]
    public void GuestLoginGoesToTheShopAndUploadsNothing()
    {
        GameManager.userID = Id;
        GameManager.lvPlayer = 5;
        DataController.ItemBags.Add(new ItemController { ItemID = 1 });
        OpenMenu();
        Tap("LoginWithGuest");
        Engine.Step(1f / 60f);
        Assert.Equal("LoadingShop", Scene);
        Assert.Equal(1, GameManager.isLogin);
        Assert.Equal(2, GameManager._typeLogin);
        Assert.True(Wait(() => Scene == "Shop"));
        Wait(() => false, 60);
        Assert.Contains("Load level", Engine.Logs);
        Assert.False(Directory.Exists(Path.GetDirectoryName(CloudFile)));
    }

    [Fact]
    public void LevelAndPowerReachTheLadder()
    {
        server.SavePlayers(new[] { new PvpUser { userID = Id, userName = "Hero", rank = 1, level = 1 } });
        GameManager.userID = Id;
        GameManager.lvPlayer = 8;
        GameManager.countSetTime = 1;
        // The hub computes the power from the hero's stats and uploads it with the level.
        Launch("Shop");
        int power = (int)((int)(GameManager.HpPlayer / 10) + GameManager.DamagePlayer * 3 + GameManager.ArmorPlayer + GameManager.CritPlayer * 100);
        Assert.True(Wait(() => server.Players()[0].power == power));
        Assert.Equal(8, server.Players()[0].level);
    }
}
