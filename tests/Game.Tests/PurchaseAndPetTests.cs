using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseAndPetTests : GameTest
{
    ShopController menu;
    SystemGemCoin gems;
    SystemSetController sets;
    SystemVIP vip;
    SystemPet pets;

    /// <summary>The start's hub with the pets panel open; the shop window opens at each store tab as it is used.</summary>
    void Scene()
    {
        menu = ShopScene.Menu();
        // Store tabs by index: 1 holds gems, 3 holds sets and 4 holds VIP.
        GameObject[] tabs = menu.SystemShop.GetComponent<SystemShopController>().systemAllShop;
        gems = tabs[1].GetComponent<SystemGemCoin>();
        sets = tabs[3].GetComponent<SystemSetController>();
        vip = tabs[4].GetComponent<SystemVIP>();
        pets = menu._systemPet.GetComponent<SystemPet>();
        Tap("OnclickPet");
        Engine.Step(0.02f);
    }

    /// <summary>Opens the shop window at the panel's tab (unless it is the pets panel), then taps its button.</summary>
    bool Buy(Component panel, string method, int index = 0)
    {
        // The pets panel is not in systemAllShop, so it is tapped directly. Every other panel
        // first opens the store tab that holds it.
        if (panel != pets) ShopScene.OpenTab<Component>(menu, System.Array.IndexOf(menu.SystemShop.GetComponent<SystemShopController>().systemAllShop, panel.gameObject));
        return ShopScene.Tap(panel, method, index);
    }

    /// <summary>
    /// One purchase of each kind: gem pack 1, set 0, VIP and pet 2.
    /// </summary>
    void BuyAll()
    {
        Buy(gems, "OnclickBuyGem", 1);
        Buy(sets, "OnClickBuy", 0);
        Buy(vip, "OnclickBuyVIP");
        Buy(pets, "OnclickBuy", 2);
    }

    [Fact]
    public void UnpaidPurchasesAndAnEmptyRestoreGrantNothing()
    {
        Scene();
        BuyAll();
        // PayNext is unset here, so all four purchases fail.
        Assert.Equal(4, Engine.Logs.Count(l => l.StartsWith("OnPurchaseFailed")));
        Tap("Restore");
        Application.PlatformSetting = RuntimePlatform.IPhonePlayer;
        Tap("Restore");
        // Only the restore on iPhone shows a popup. Assert.Single fails if the first tap also
        // showed one.
        Assert.Equal("Successful", Assert.Single(MNPopup.Shown).Title);
        Assert.Equal(0, (int)GameManager.totalGem);
        Assert.Equal(0, (int)GameManager.totalCoin);
        Assert.Equal(0, (int)GameManager.key_VIP);
        Assert.Equal(0, GameManager.levelPets[2]);
        Assert.Empty(DataController.ItemBags);
        Assert.Empty(StoreStandIn.Processed);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PaidPurchasesAreValidatedGrantedOnceAndSaved()
    {
        Scene();
        StoreStandIn.PayNext = true;
        // This receipt names another app, so validation rejects it and no gems are granted.
        StoreStandIn.NextPaidReceipt = StoreStandIn.IssueReceipt(InappController._400gem, "com.other.app");
        Buy(gems, "OnclickBuyGem", 1);
        Assert.Equal("Payment failed!", Assert.Single(MNPopup.Shown).Message);
        Assert.Equal(0, (int)GameManager.totalGem);

        // Each PayNext covers a single purchase.
        StoreStandIn.PayNext = true; Buy(gems, "OnclickBuyGem", 1);
        StoreStandIn.PayNext = true; Buy(sets, "OnClickBuy", 0);
        StoreStandIn.PayNext = true; Buy(vip, "OnclickBuyVIP");
        StoreStandIn.PayNext = true; Buy(pets, "OnclickBuy", 2);
        // Without PayNext every repeated purchase fails, so each item is granted only once.
        BuyAll();
        // One entry for each purchase made with PayNext set, the rejected one included.
        Assert.Equal(5, StoreStandIn.Processed.Count);
        Assert.Equal(500, (int)GameManager.totalGem);
        Assert.Equal(50000, (int)GameManager.totalCoin);
        Assert.Equal(1, (int)GameManager.key_VIP);
        Assert.False(vip.btnBuy.activeSelf);
        Assert.Equal(1, GameManager.levelPets[2]);
        Assert.Equal("Attack by 20% Player's damage", pets.textmeshIncrease[2].text);
        Assert.Equal(new[] { "0/2", "1/3", "2/3", "3/3", "4/3", "5/0", "5/1" },
            DataController.ItemBags.Select(i => i.typeOfItem + "/" + i.levelID).ToArray());
        Assert.All(DataController.ItemBags, i => Assert.Equal(4, i.Information.color));
        Assert.Equal(new[] { 0, 1, 2, 3 }, DataController.JewelBags.Select(j => j.typeOfItem).ToArray());
        // The new gem total has been written to the saved prefs as well.
        Assert.Equal(500, ObscuredPrefs.GetInt("totalGem"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PetsAreBoughtWithGemsAndUpgradedWithCoinsThenGemsUpToLevelTwenty()
    {
        Scene();
        GameManager.totalGem = 4000;
        // Pets 0 and 1 together cost the full 4000 gems.
        Buy(pets, "OnclickBuy", 0);
        Buy(pets, "OnclickBuy", 1);
        Assert.Equal(0, (int)GameManager.totalGem);
        Assert.Equal(new[] { 1, 1, 0 }, GameManager.levelPets);
        Assert.Equal("Level 1", pets.textmeshLevel[0].text);
        Assert.Equal("Increase 1000 + 5% Player's damage", pets.textmeshIncrease[1].text);
        Assert.Equal(new[] { "10000", "Coin" }, new[] { pets.textMeshPrice[0].text, pets.SpritegemandCoin[0].SpriteName });
        // A pet the player already owns cannot be bought again.
        Assert.False(Buy(pets, "OnclickBuy", 0));

        GameManager.totalCoin = 19999;
        Buy(pets, "OnclickUprade", 0);
        // 19999 − 10000 = 9999 after pet 0's upgrade, which is too little for pet 1's.
        Buy(pets, "OnclickUprade", 1);
        Assert.Equal(new[] { 2, 1, 0 }, GameManager.levelPets);
        Assert.Equal(9999, (int)GameManager.totalCoin);
        Assert.Equal("Increase 6% Player's health", pets.textmeshIncrease[0].text);

        // From level 15 upgrades cost gems; level 20 is the last.
        GameManager.levelPets[0] = 19;
        GameManager.levelPets[1] = 15;
        // The panel is closed and reopened so the prices are redrawn for the new levels.
        Buy(pets, "OnclickClose");
        Tap("OnclickPet");
        Assert.Equal(new[] { "1000", "gem2" }, new[] { pets.textMeshPrice[0].text, pets.SpritegemandCoin[0].SpriteName });
        GameManager.totalGem = 1250;
        // Pet 0 goes from 19 to 20 for 1000 gems, which leaves 250 for pet 1's upgrade from 15 to
        // 16.
        Buy(pets, "OnclickUprade", 0);
        Buy(pets, "OnclickUprade", 1);
        Assert.Equal(new[] { 20, 16, 0 }, GameManager.levelPets);
        Assert.Equal(9999, (int)GameManager.totalCoin);
        Assert.Equal(0, (int)GameManager.totalGem);
        Assert.True(pets.btnMax[0].activeSelf);
        Assert.Equal("Increase 30% Player's health", pets.textmeshIncrease[0].text);
        // Level 20 is the maximum, so no further upgrade is accepted.
        Assert.False(Buy(pets, "OnclickUprade", 0));
        Assert.Empty(Engine.Errors);
    }
}
