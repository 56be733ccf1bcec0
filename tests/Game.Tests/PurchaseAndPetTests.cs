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

    /// <summary>The menu scene's store panels, and InappController wired to them and started.</summary>
    void Scene()
    {
        LoadCatalogues();
        menu = ShopScene.Menu();
        gems = ShopScene.GemShop(menu);
        Engine.Build(() =>
        {
            sets = Wire(new GameObject("SystemSet").AddComponent<SystemSetController>());
            for (int i = 0; i < 10; i++) ShopScene.Button(sets, "OnClickBuy", i);
            vip = new GameObject("SystemVIP").AddComponent<SystemVIP>();
            vip.btnBuy = ShopScene.Button(vip, "OnclickBuyVIP");
            Wire(vip);
            pets = new GameObject("SystemPet").AddComponent<SystemPet>();
            pets.btnBuy = new GameObject[3];
            pets.btnUpgrade = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                pets.btnBuy[i] = ShopScene.Button(pets, "OnclickBuy", i);
                pets.btnUpgrade[i] = ShopScene.Button(pets, "OnclickUprade", i);
            }
            Wire(pets, 3);
            InappController store = new GameObject("Inapp").AddComponent<InappController>();
            store._systemSetController = sets;
            store._systemVip = vip;
            store._systemPet = pets;
        });
        Engine.Step(0.02f);
    }

    void BuyAll()
    {
        ShopScene.Tap(gems, "OnclickBuyGem", 1);
        ShopScene.Tap(sets, "OnClickBuy", 0);
        ShopScene.Tap(vip, "OnclickBuyVIP");
        ShopScene.Tap(pets, "OnclickBuy", 2);
    }

    [Fact]
    public void UnpaidPurchasesAndAnEmptyRestoreGrantNothing()
    {
        Scene();
        BuyAll();
        Assert.Equal(4, Engine.Logs.Count(l => l.StartsWith("OnPurchaseFailed")));
        menu.Restore();
        Application.PlatformSetting = RuntimePlatform.IPhonePlayer;
        menu.Restore();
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
        StoreStandIn.NextPaidReceipt = StoreStandIn.IssueReceipt(InappController._400gem, "com.other.app");
        ShopScene.Tap(gems, "OnclickBuyGem", 1);
        Assert.Equal("Payment failed!", Assert.Single(MNPopup.Shown).Message);
        Assert.Equal(0, (int)GameManager.totalGem);

        StoreStandIn.PayNext = true; ShopScene.Tap(gems, "OnclickBuyGem", 1);
        StoreStandIn.PayNext = true; ShopScene.Tap(sets, "OnClickBuy", 0);
        StoreStandIn.PayNext = true; ShopScene.Tap(vip, "OnclickBuyVIP");
        StoreStandIn.PayNext = true; ShopScene.Tap(pets, "OnclickBuy", 2);
        BuyAll();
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
        Assert.Equal(500, ObscuredPrefs.GetInt("totalGem"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PetsAreBoughtWithGemsAndUpgradedWithCoinsThenGemsUpToLevelTwenty()
    {
        Scene();
        GameManager.totalGem = 4000;
        ShopScene.Tap(pets, "OnclickBuy", 0);
        ShopScene.Tap(pets, "OnclickBuy", 1);
        Assert.Equal(0, (int)GameManager.totalGem);
        Assert.Equal(new[] { 1, 1, 0 }, GameManager.levelPets);
        Assert.Equal("Level 1", pets.textmeshLevel[0].text);
        Assert.Equal("Increase 1000 + 5% Player's damage", pets.textmeshIncrease[1].text);
        Assert.Equal(new[] { "10000", "Coin" }, new[] { pets.textMeshPrice[0].text, pets.SpritegemandCoin[0].SpriteName });
        Assert.False(ShopScene.Tap(pets, "OnclickBuy", 0));

        GameManager.totalCoin = 19999;
        ShopScene.Tap(pets, "OnclickUprade", 0);
        ShopScene.Tap(pets, "OnclickUprade", 1);
        Assert.Equal(new[] { 2, 1, 0 }, GameManager.levelPets);
        Assert.Equal(9999, (int)GameManager.totalCoin);
        Assert.Equal("Increase 6% Player's health", pets.textmeshIncrease[0].text);

        // From level 15 upgrades cost gems; level 20 is the last.
        GameManager.levelPets[0] = 19;
        GameManager.levelPets[1] = 15;
        pets.gameObject.SetActive(false);
        pets.gameObject.SetActive(true);
        Assert.Equal(new[] { "1000", "gem2" }, new[] { pets.textMeshPrice[0].text, pets.SpritegemandCoin[0].SpriteName });
        GameManager.totalGem = 1250;
        ShopScene.Tap(pets, "OnclickUprade", 0);
        ShopScene.Tap(pets, "OnclickUprade", 1);
        Assert.Equal(new[] { 20, 16, 0 }, GameManager.levelPets);
        Assert.Equal(9999, (int)GameManager.totalCoin);
        Assert.Equal(0, (int)GameManager.totalGem);
        Assert.True(pets.btnMax[0].activeSelf);
        Assert.Equal("Increase 30% Player's health", pets.textmeshIncrease[0].text);
        Assert.False(ShopScene.Tap(pets, "OnclickUprade", 0));
        Assert.Empty(Engine.Errors);
    }
}
