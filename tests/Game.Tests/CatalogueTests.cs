using System.Reflection;
using UnityEngine;
using Xunit;

public class CatalogueTests : GameTest
{
    [Fact]
    public void TheCataloguesHoldAnEntryPerItemTypeLevelAndColourAndPerJewelType()
    {
        LoadCatalogues();
        // Weapons run to level 11 (the heroes 1-12), the other items to level 16 (17 sets).
        Assert.Equal((12 + 5 * 17) * 5, DataController.Items.Count);
        ItemController wings = DataController.GetInfoItemBytype(5, 16, 4);
        Assert.Equal(new[] { 5, 16, 4 }, new[] { wings.typeOfItem, wings.levelID, wings.Information.color });
        Assert.True(wings.Information.hp > DataController.GetInfoItemBytype(5, 15, 4).Information.hp);
        Assert.Equal(new[] { 0, 1, 2, 3 }, DataController.Jewels.ConvertAll(j => j.typeOfItem));
    }

    [Fact]
    public void EveryDropChestAndShopRollFindsItsCatalogueEntry()
    {
        LoadCatalogues();
        Random.InitState(9);
        // Drops of each item type at every stage.
        for (int stage = 0; stage < 215; stage++)
        {
            GameManager.stage = stage;
            DataController.ItemBags.Clear();
            ItemDropController[] drops = new ItemDropController[5];
            Engine.Build(() =>
            {
                for (int type = 0; type < 5; type++) (drops[type] = Wire(Make<ItemDropController>())).typesItemDrop = type;
            });
            Engine.Step(0.02f);
            Assert.Equal(5, DataController.ItemBags.Count);
            foreach (ItemDropController drop in drops) Object.Destroy(drop.gameObject);
        }
        // Ten-reward chests of every tier.
        GameObject itemBonus = Prefab<ItemBonus>(), jewelBonus = Prefab<JewelBonus>();
        for (int tier = 0; tier < 6; tier++)
        {
            DataController.ItemBags.Clear();
            DataController.JewelBags.Clear();
            BonusChest chest = null;
            Engine.Build(() =>
            {
                chest = Wire(Make<BonusChest>());
                chest.idChest = tier;
                chest.ItemBonus = itemBonus;
                chest.JewelBonus = jewelBonus;
                chest.Btn.SetActive(false);
            });
            Assert.True(Engine.RunUntil(() => chest.Btn.activeSelf, 3f));
            Engine.Step(0.02f);
            Assert.Equal(10, DataController.ItemBags.Count + DataController.JewelBags.Count);
        }
        // The refresh shop's five items at every player level.
        GameObject itemRefresh = Prefab<ItemRefresh>();
        for (int level = 1; level <= 90; level++)
        {
            GameManager.lvPlayer = level;
            GameManager.checkItemRefresh = 0;
            SystemItemController shop = null;
            Engine.Build(() =>
            {
                shop = Wire(Make<SystemItemController>(), 5);
                shop.ItemRf = itemRefresh;
            });
            Engine.Step(0.02f);
            Assert.Equal(5, DataController.ItemRefresh.Count);
            Object.Destroy(shop.gameObject);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EverySetVipDailyRewardAndGiftCodeItemFindsItsCatalogueEntry()
    {
        LoadCatalogues();
        GameManager.levelPets[2] = 1;
        InappController store = null;
        DailyRewards daily = null;
        Giftcode gift = null;
        Engine.Build(() =>
        {
            Audio();
            store = Make<InappController>();
            store._systemSetController = Wire(Make<SystemSetController>());
            store._systemVip = Wire(Make<SystemVIP>());
            daily = Wire(Make<DailyRewards>(), 28);
            gift = Wire(Make<Giftcode>());
            gift.systemBonusGiftCode = Prefab<BonusGiftCode>(count: GameManager.codeGame.Length);
        });
        Engine.Step(0.02f);
        int items = 0;
        // Each gift code, the store's products (sets, VIP) and each day's reward.
        foreach (string code in GameManager.codeGame)
        {
            DataController.ItemBags.Clear();
            gift.gameObject.SetActive(false);
            gift.gameObject.SetActive(true);
            gift.texhMeshCode.text = code;
            gift.gameObject.SendMessage("OnclickAccept");
            items += DataController.ItemBags.Count;
        }
        foreach (FieldInfo product in typeof(InappController).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            // Gems and the pet grant no item.
            if (product.FieldType != typeof(string) || !product.Name.StartsWith("_set") && product.Name != "_vip") continue;
            DataController.ItemBags.Clear();
            store.gameObject.SendMessage("BuySuccess", product.GetValue(null));
            items += DataController.ItemBags.Count;
        }
        for (int day = 0; day < 28; day++)
        {
            DataController.ItemBags.Clear();
            GameObject button = new GameObject("Day" + day);
            button.AddComponent<IndexController>().index = day;
            daily.gameObject.SendMessage("GetBonus", button.AddComponent<tk2dUIItem>());
            items += DataController.ItemBags.Count;
        }
        Engine.Step(0.02f);
        Assert.Empty(Engine.Errors);
        Assert.Equal(10 * 6 + 1 + 11 + 51, items);
    }
}
