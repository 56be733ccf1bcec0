using System;
using UnityEngine;
using Xunit;

/// <summary>The start's Shop scene and its shop window, opened by the hub's taps.</summary>
static class ShopScene
{
    public static readonly Color Red = new Color(1f, 0f, 0f, 1f);

    /// <summary>Taps the button under panel wired to method with that index; false if it can't be tapped.</summary>
    public static bool Tap(Component panel, string method, int index = 0)
    {
        foreach (tk2dUIItem item in panel.GetComponentsInChildren<tk2dUIItem>(true))
            if (item.SendMessageOnClickMethodName == method && item.GetComponent<IndexController>().index == index)
                return item.SimulateClick();
        throw new ArgumentException("no button " + method + " " + index);
    }

    /// <summary>
    /// The menu hub (ShopController), for a profile past the tutorial whose server day is already
    /// checked and whose starter jewel is given.
    /// </summary>
    public static ShopController Menu()
    {
        GameManager.Tutorial = 10;
        GameManager.countSetTime = 1;
        GameManager.JewelStart = 1;
        GameTest.Launch("Shop");
        return UnityEngine.Object.FindObjectOfType<ShopController>();
    }

    /// <summary>The hub's Shop button, then the window's tab (0 refresh shop, 1 gems, 2 chests, 3 sets, 4 VIP).</summary>
    public static T OpenTab<T>(ShopController menu, int tab) where T : Component
    {
        GameTest.Tap("OnclickShop");
        SystemShopController window = menu.SystemShop.GetComponent<SystemShopController>();
        Tap(window, "OnclickBtnAllShop", tab);
        Engine.Step(0.02f);
        return window.systemAllShop[tab].GetComponent<T>();
    }
}

public class ShopTests : GameTest
{
    [Fact]
    public void RefreshShopSellsEachSlotOnceForCoinsOrGemsWhileTheBagHasRoom()
    {
        // The list rolled on an earlier visit: purple armour (gems), green shoes (coins), ...
        GameManager.checkItemRefresh = 1;
        ShopController menu = ShopScene.Menu();
        foreach (int[] e in new[] { new[] { 2, 1, 4 }, new[] { 4, 1, 1 }, new[] { 1, 1, 1 }, new[] { 3, 1, 2 }, new[] { 0, 0, 1 } })
            DataController.ItemRefresh.Add(DataController.GetInfoItemBytype(e[0], e[1], e[2]));
        SystemItemController shop = ShopScene.OpenTab<SystemItemController>(menu, 0);
        Assert.Equal(new[] { "40", "gem2" }, new[] { shop.TexhmeshPirce[0].text, shop.Imageresource[0].SpriteName });
        Assert.Equal(new[] { "1200", "Coin" }, new[] { shop.TexhmeshPirce[1].text, shop.Imageresource[1].SpriteName });

        ShopScene.Tap(shop.PosItemRefresh[0].transform, "OnclickMySeft");
        DialogInfomationItem dialog = GameObject.FindGameObjectWithTag("Info").GetComponent<DialogInfomationItem>();
        Assert.Equal(-2f, dialog.transform.position.z);
        Assert.Equal("Armor 2", dialog.textMeshInfo[6].text);

        GameManager.totalGem = 45;
        GameManager.totalCoin = 1000;
        ShopScene.Tap(shop, "OnclickBuyItem", 1);
        Assert.Equal(1000, (int)GameManager.totalCoin);
        Assert.Equal(ShopScene.Red, menu.texhMeshCoin.color);
        ShopScene.Tap(shop, "OnclickBuyItem", 0);
        Assert.Equal(5, (int)GameManager.totalGem);
        ItemController bought = Assert.Single(DataController.ItemBags);
        Assert.Equal(new[] { 2, 1, 4 }, new[] { bought.typeOfItem, bought.levelID, bought.Information.color });
        Assert.True(shop.soldOut[0].activeSelf);
        Assert.False(ShopScene.Tap(shop, "OnclickBuyItem", 0));

        // 40 unworn items fill the bag; a worn one does not count.
        GameManager.totalCoin = 5000;
        while (DataController.ItemBags.Count < 40) DataController.ItemBags.Add(new ItemController());
        ShopScene.Tap(shop, "OnclickBuyItem", 1);
        Assert.Equal(5000, (int)GameManager.totalCoin);
        Assert.Single(GameManager.ListNoti);
        DataController.ItemBags[1].isUse = 1;
        ShopScene.Tap(shop, "OnclickBuyItem", 1);
        Assert.Equal(3800, (int)GameManager.totalCoin);
        Assert.Equal(new[] { 4, 1, 1 }, new[] { DataController.ItemBags[40].typeOfItem, DataController.ItemBags[40].levelID, DataController.ItemBags[40].Information.color });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RefreshIsFreeFourHoursAfterTheLastFreeOneElseItCostsTwentyGems()
    {
        GameManager.DayRefreshItem = DateTime.Now.DayOfYear;
        GameManager.TimeRefreshItem = (int)DateTime.Now.TimeOfDay.TotalSeconds - 4 * 3600 + 10;
        GameManager.totalGem = 25;
        SystemItemController shop = ShopScene.OpenTab<SystemItemController>(ShopScene.Menu(), 0);
        Engine.Run(1f);
        Assert.StartsWith("Free Refresh in 0:0:", shop._textNotiTime.text);
        Action rolledFive = () =>
        {
            Assert.Equal(5, DataController.ItemRefresh.Count);
            for (int i = 0; i < 5; i++)
            {
                ItemRefresh card = shop.PosItemRefresh[i].GetComponentsInChildren<ItemRefresh>()[0];
                Assert.Equal(DataController.GetInfoItemBytype(card.typesItem, card.levelItem, card.numbercolor), DataController.ItemRefresh[i]);
                Assert.Equal(DataController.ItemRefresh[i].Information.priceBuy.ToString(), shop.TexhmeshPirce[i].text);
            }
        };
        rolledFive();

        ShopScene.Tap(shop, "Onclickrefresh");
        Engine.Step(0.02f);
        Assert.Equal(5, (int)GameManager.totalGem);
        rolledFive();
        ShopScene.Tap(shop, "Onclickrefresh");
        Assert.Equal(5, (int)GameManager.totalGem);
        Assert.Equal(ShopScene.Red, shop.ShopCon.texhMeshGem.color);

        Engine.Run(10f);
        Assert.Equal("Free Refresh Items", shop._textNotiTime.text);
        ShopScene.Tap(shop, "Onclickrefresh");
        Engine.Run(1f);
        Assert.Equal(5, (int)GameManager.totalGem);
        Assert.InRange(DateTime.Now.TimeOfDay.TotalSeconds - GameManager.TimeRefreshItem, 0, 5);
        Assert.StartsWith("Free Refresh in 3:59:5", shop._textNotiTime.text);
        rolledFive();
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChestsTakeTheirGemsAndPutOneOrTenRewardsInTheBag()
    {
        ShopController menu = ShopScene.Menu();
        SystemChestController chests = ShopScene.OpenTab<SystemChestController>(menu, 2);
        Func<int> rewards = () => DataController.ItemBags.Count + DataController.JewelBags.Count;
        GameManager.totalGem = 320;
        ShopScene.Tap(chests, "OnclickOpenOneChest", 0);
        Assert.Equal(300, (int)GameManager.totalGem);
        Engine.Step(0.02f);
        Assert.Equal(1, rewards());
        ShopScene.Tap(UnityEngine.Object.FindObjectOfType<BonusChest>(), "OnclickOK");
        Engine.Step(0.02f);

        int items = DataController.ItemBags.Count;
        ShopScene.Tap(chests, "OnclickOpenTenChest", 1);
        Assert.Equal(0, (int)GameManager.totalGem);
        Engine.Run(2f);
        Assert.Equal(11, rewards());
        Assert.Equal(4, DataController.ItemBags[items].Information.color);
        Assert.True(UnityEngine.Object.FindObjectOfType<BonusChest>().Btn.activeSelf);

        ShopScene.Tap(chests, "OnclickOpenOneChest", 0);
        Assert.Equal(ShopScene.Red, menu.texhMeshGem.color);
        // More than 30 unworn items refuse ten chests; fewer than 40 still take one.
        while (DataController.ItemBags.Count < 31) DataController.ItemBags.Add(new ItemController());
        ShopScene.Tap(UnityEngine.Object.FindObjectOfType<BonusChest>(), "OnclickOK");
        GameManager.totalGem = 200;
        ShopScene.Tap(chests, "OnclickOpenTenChest", 0);
        Assert.Equal(200, (int)GameManager.totalGem);
        Assert.Single(GameManager.ListNoti);
        int before = rewards();
        ShopScene.Tap(chests, "OnclickOpenOneChest", 0);
        Assert.Equal(180, (int)GameManager.totalGem);
        Engine.Step(0.02f);
        Assert.Equal(before + 1, rewards());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChestsOpenedInARowCountTheRewardsStillToComeAgainstTheBagCap()
    {
        ShopController menu = ShopScene.Menu();
        while (DataController.ItemBags.Count < 29) DataController.ItemBags.Add(new ItemController());
        int jewels = DataController.JewelBags.Count;
        SystemChestController chests = ShopScene.OpenTab<SystemChestController>(menu, 2);
        GameManager.totalGem = 1000;
        ShopScene.Tap(chests, "OnclickOpenOneChest", 0); // 30 with its reward
        Engine.Step(0.02f);
        ShopScene.Tap(chests, "OnclickOpenTenChest", 0); // 40 with these ten
        Engine.Step(0.02f);
        ShopScene.Tap(chests, "OnclickOpenOneChest", 0);
        Assert.Equal(1000 - 20 - 150, (int)GameManager.totalGem);
        Assert.Single(GameManager.ListNoti);
        Engine.Run(2f);
        Assert.Equal(40, DataController.ItemBags.Count + DataController.JewelBags.Count - jewels);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GemsExchangeForCoinsAtTheFiveRates()
    {
        ShopController menu = ShopScene.Menu();
        Tap("OnClickAdd");
        SystemGemCoin shop = menu.SystemShop.GetComponentInChildren<SystemGemCoin>();
        int[] gems = { 100, 250, 500, 1000, 2000 };
        int[] coins = { 75000, 200000, 450000, 1000000, 2500000 };
        for (int i = 0; i < 5; i++)
        {
            GameManager.totalGem = gems[i] + 1;
            GameManager.totalCoin = 10;
            ShopScene.Tap(shop, "OnclickExchangeCoin", i);
            Assert.Equal(1, (int)GameManager.totalGem);
            Assert.Equal(coins[i] + 10, (int)GameManager.totalCoin);
        }
        ShopScene.Tap(shop, "OnclickExchangeCoin", 0);
        Assert.Equal(2500010, (int)GameManager.totalCoin);
        Assert.Equal(ShopScene.Red, menu.texhMeshGem.color);
        Engine.Run(0.3f);
        Assert.Equal(Color.white, menu.texhMeshGem.color);
        Assert.Empty(Engine.Errors);
    }
}
