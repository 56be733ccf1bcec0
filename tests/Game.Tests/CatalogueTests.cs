/*
 * Checks that the catalogue loaded at launch has the expected entries and that each way the game
 * hands out items finds its entry. Each test launches a scene, drives it through taps and fixed
 * Engine.Step frames, and counts what lands in DataController's bags. Bags are cleared before each
 * roll so a count measures that roll alone. The second and third tests end by asserting
 * Engine.Errors is empty, so an exception in any frame fails them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>Job 3: the catalogues the first scene loads, and every roll and reward that reads them.</summary>
public class CatalogueTests : GameTest
{
    [Fact]
    public void TheCataloguesHoldAnEntryPerItemTypeLevelAndColourAndPerJewelType()
    {
        Launch("Menu");
        // Weapons run to level 11 (the heroes 1-12), the other items to level 16 (17 sets).
        Assert.Equal((12 + 5 * 17) * 5, DataController.Items.Count);
        // Arguments are type, level and colour, in the order the next assertion reads them back.
        ItemController wings = DataController.GetInfoItemBytype(5, 16, 4);
        Assert.Equal(new[] { 5, 16, 4 }, new[] { wings.typeOfItem, wings.levelID, wings.Information.color });
        // Higher levels must be stronger: the level-16 wings need more hp than the level-15 ones.
        Assert.True(wings.Information.hp > DataController.GetInfoItemBytype(5, 15, 4).Information.hp);
        // Jewels are listed once per type, in type order 0 to 3.
        Assert.Equal(new[] { 0, 1, 2, 3 }, DataController.Jewels.ConvertAll(j => j.typeOfItem));
    }

    [Fact]
    public void EveryDropChestAndShopRollFindsItsCatalogueEntry()
    {
        Launch("Shop");
        // A fixed seed makes every roll below repeat from run to run.
        Random.InitState(9);
        // Drops of each item type at every stage: the monsters' drop, as a kill throws it.
        GameObject drop = ((GameObject)Engine.Resources["Enemy/0"]).GetComponent<EnemyController>().ItemDrop;
        // Stages 0 to 214, one drop of each of the five item types per stage.
        for (int stage = 0; stage < 215; stage++)
        {
            GameManager.stage = stage;
            DataController.ItemBags.Clear();
            ItemDropController[] drops = new ItemDropController[5];
            Engine.Build(() =>
            {
                for (int type = 0; type < 5; type++) (drops[type] = Object.Instantiate(drop).GetComponent<ItemDropController>()).typesItemDrop = type;
            });
            // One short frame lets each drop add its entry, so the bag must then hold exactly
            // five.
            Engine.Step(0.02f);
            Assert.Equal(5, DataController.ItemBags.Count);
            // The drops are destroyed so the next stage's count starts clean.
            foreach (ItemDropController thrown in drops) Object.Destroy(thrown.gameObject);
        }
        // Ten-reward chests of every tier.
        ShopController menu = Object.FindObjectOfType<ShopController>();
        SystemChestController chests = ShopScene.OpenTab<SystemChestController>(menu, 2);
        for (int tier = 0; tier < 6; tier++)
        {
            DataController.ItemBags.Clear();
            DataController.JewelBags.Clear();
            // Gems are topped up before each tier so every ten-chest purchase is affordable.
            GameManager.totalGem = 2000;
            Assert.True(ShopScene.Tap(chests, "OnclickOpenTenChest", tier));
            BonusChest chest = Object.FindObjectOfType<BonusChest>();
            // The chest's button shows once its rewards are out, within three seconds.
            Assert.True(Engine.RunUntil(() => chest.Btn.activeSelf, 3f));
            Engine.Step(0.02f);
            // Ten rewards split between the item and jewel bags.
            Assert.Equal(10, DataController.ItemBags.Count + DataController.JewelBags.Count);
            ShopScene.Tap(chest, "OnclickOK");
            Engine.Step(0.02f);
        }
        // The refresh shop's five items at every player level.
        SystemItemController shop = ShopScene.OpenTab<SystemItemController>(menu, 0);
        for (int level = 1; level <= 90; level++)
        {
            GameManager.lvPlayer = level;
            // Each level gets fresh gems for one refresh, and the refresh list is emptied first.
            GameManager.totalGem = 20;
            DataController.ItemRefresh.Clear();
            ShopScene.Tap(shop, "Onclickrefresh");
            Engine.Step(0.02f);
            Assert.Equal(5, DataController.ItemRefresh.Count);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EverySetVipDailyRewardAndGiftCodeItemFindsItsCatalogueEntry()
    {
        StartServer();
        GameManager.Tutorial = 10;
        GameManager.levelPets[2] = 1;
        // Every day's reward flag is zeroed so all 28 days can be claimed.
        for (int day = 0; day < 28; day++) GameManager.BonusDailyRewards[day] = 0;
        Launch("Shop");
        ShopController menu = Object.FindObjectOfType<ShopController>();
        Until(() => Object.FindObjectOfType<DailyRewards>() != null);
        Engine.Step(0.02f);
        // Sums the item-bag growth from daily rewards, sets, VIP and gift codes, checked at the
        // end.
        int items = 0;
        // Each day's reward.
        DailyRewards daily = Object.FindObjectOfType<DailyRewards>();
        for (int day = 0; day < 28; day++)
        {
            int before = DataController.ItemBags.Count;
            Assert.True(ShopScene.Tap(daily, "GetBonus", day));
            items += DataController.ItemBags.Count - before;
        }
        // The store's sets and VIP, paid (gems and the pet grant no item).
        SystemSetController sets = ShopScene.OpenTab<SystemSetController>(menu, 3);
        for (int set = 0; set < 10; set++)
        {
            DataController.ItemBags.Clear();
            StoreStandIn.PayNext = true;
            ShopScene.Tap(sets, "OnClickBuy", set);
            items += DataController.ItemBags.Count;
        }
        DataController.ItemBags.Clear();
        DataController.JewelBags.Clear();
        SystemVIP vip = ShopScene.OpenTab<SystemVIP>(menu, 4);
        StoreStandIn.PayNext = true;
        ShopScene.Tap(vip, "OnclickBuyVIP");
        items += DataController.ItemBags.Count;
        // Each gift code, on a bag emptied before the panel opens (a code that raises the level
        // reloads the hub; the VIP bundle's code, with VIP bought, gives nothing).
        foreach (string code in GameManager.codeGame)
        {
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Shop", 5f));
            DataController.ItemBags.Clear();
            Tap("OnclickGiftCode");
            Giftcode gift = Object.FindObjectOfType<Giftcode>();
            gift.textIP.Text = code;
            ShopScene.Tap(gift, "OnclickAccept");
            ShopScene.Tap(gift, "OnclickClose");
            items += DataController.ItemBags.Count;
            Engine.Step(0.02f);
        }
        Engine.Step(0.02f);
        Assert.Empty(Engine.Errors);
        // Expected total: 10 * 6 + 1 + 11 + 50 = 122 items.
        Assert.Equal(10 * 6 + 1 + 11 + 50, items);
    }
}
