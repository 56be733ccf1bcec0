using System;
using UnityEngine;
using Xunit;

/// <summary>The menu scene's shop panels, built the way the scene wires them.</summary>
static class ShopScene
{
    public static readonly Color Red = new Color(1f, 0f, 0f, 1f);

    /// <summary>A tk2d button wired to target.method, with its index, as the scene's buttons are.</summary>
    public static GameObject Button(Component target, string method, int index = 0)
    {
        GameObject go = GameTest.Button(target.gameObject, method + index, target.gameObject, method).gameObject;
        go.AddComponent<tk2dSprite>();
        go.AddComponent<IndexController>().index = index;
        return go;
    }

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
        return GameTest.OpenHub();
    }

    /// <summary>The gems panel (SystemGemCoin): five gem packs and five exchanges.</summary>
    public static SystemGemCoin GemShop(ShopController menu)
    {
        SystemGemCoin panel = null;
        Engine.Build(() =>
        {
            panel = new GameObject("SystemGemCoin").AddComponent<SystemGemCoin>();
            panel.ShopCon = menu;
            for (int i = 0; i < 5; i++)
            {
                Button(panel, "OnclickBuyGem", i);
                Button(panel, "OnclickExchangeCoin", i);
            }
        });
        return panel;
    }
}

public class ShopTests : GameTest
{
    /// <summary>The refresh shop (SystemItemController): five slots, the refresh button, the item dialog.</summary>
    static SystemItemController RefreshShop(ShopController menu)
    {
        GameObject card = Prefab<ItemRefresh>(c => ShopScene.Button(c, "OnclickMySeft"));
        SystemItemController panel = null;
        Engine.Build(() =>
        {
            Wire(new GameObject("Info").AddComponent<DialogInfomationItem>()).gameObject.tag = "Info";
            panel = new GameObject("SystemItem").AddComponent<SystemItemController>();
            panel.ShopCon = menu;
            panel.ItemRf = card;
            panel.btnBuy = new GameObject[5];
            for (int i = 0; i < 5; i++) panel.btnBuy[i] = ShopScene.Button(panel, "OnclickBuyItem", i);
            ShopScene.Button(panel, "Onclickrefresh");
            Wire(panel, 5);
        });
        Engine.Step(0.02f);
        return panel;
    }

    /// <summary>The chest panel (SystemChestController, tagged "Chest"): one and ten of each of six chests.</summary>
    static SystemChestController ChestShop(ShopController menu)
    {
        GameObject item = Prefab<ItemBonus>();
        GameObject jewel = Prefab<JewelBonus>();
        GameObject bonus = Prefab<BonusChest>(b =>
        {
            b.ItemBonus = item;
            b.JewelBonus = jewel;
            b.Btn = ShopScene.Button(b, "OnclickOK");
            b.Btn.SetActive(false);
        });
        SystemChestController panel = null;
        Engine.Build(() =>
        {
            panel = new GameObject("SystemChest").AddComponent<SystemChestController>();
            panel.gameObject.tag = "Chest";
            panel.ShopCon = menu;
            panel.Bonus = bonus;
            for (int i = 0; i < 6; i++)
            {
                ShopScene.Button(panel, "OnclickOpenOneChest", i);
                ShopScene.Button(panel, "OnclickOpenTenChest", i);
            }
            Wire(panel);
        });
        return panel;
    }

    [Fact]
    public void RefreshShopSellsEachSlotOnceForCoinsOrGemsWhileTheBagHasRoom()
    {
        LoadCatalogues();
        // The list rolled on an earlier visit: purple armour (gems), green shoes (coins), ...
        GameManager.checkItemRefresh = 1;
        foreach (int[] e in new[] { new[] { 2, 1, 4 }, new[] { 4, 1, 1 }, new[] { 1, 1, 1 }, new[] { 3, 1, 2 }, new[] { 0, 0, 1 } })
            DataController.ItemRefresh.Add(DataController.GetInfoItemBytype(e[0], e[1], e[2]));
        ShopController menu = ShopScene.Menu();
        SystemItemController shop = RefreshShop(menu);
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
        LoadCatalogues();
        GameManager.DayRefreshItem = DateTime.Now.DayOfYear;
        GameManager.TimeRefreshItem = (int)DateTime.Now.TimeOfDay.TotalSeconds - 4 * 3600 + 10;
        GameManager.totalGem = 25;
        SystemItemController shop = RefreshShop(ShopScene.Menu());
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
        LoadCatalogues();
        ShopController menu = ShopScene.Menu();
        SystemChestController chests = ChestShop(menu);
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
    public void GemsExchangeForCoinsAtTheFiveRates()
    {
        ShopController menu = ShopScene.Menu();
        SystemGemCoin shop = ShopScene.GemShop(menu);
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
