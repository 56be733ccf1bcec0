using UnityEngine;
using Xunit;

/// <summary>The forge of the Shop (jobs 13-16): the saved profile it works on, and what a player does there.</summary>
internal static class Forge
{
    /// <summary>A worn white level-1 piece of the saved bag, with the catalogue's stats and prices (100 coins, 50 sold), its three sockets of one type.</summary>
    internal static ItemController Worn(int type, float hp, int attack, int armor, int socket)
    {
        Info info = Info.Create(0, 0, hp, attack, armor, 0, 100, 50, 0, 100, 300, "Item", 0, 0, 0, socket, socket, socket, 0, 0, 0, 0, 0);
        ItemController item = ItemController.Create(++GameManager.CountList, 0, type, info, 1, DataController.ItemBags.Count, 0, 0, hp, attack, armor);
        DataController.ItemBags.Add(item);
        GameManager.indexItem[type] = item.ItemID;
        return item;
    }

    /// <summary>A jewel of the saved bag.</summary>
    internal static InfoJewel Jewel(int type, int level, int increase)
    {
        InfoJewel jewel = InfoJewel.Create(++GameManager.CountListJewels, type, 0, increase, 5, "Jewel", DataController.JewelBags.Count, level);
        DataController.JewelBags.Add(jewel);
        return jewel;
    }

    /// <summary>
    /// Launches the Shop of a player past the tutorial (the starter jewel given) and opens the
    /// forge on a tab: Upgrade (0), Craft (1), or Craft and then the fuse tab (2).
    /// </summary>
    internal static SystemUpgradeController Open(int tab)
    {
        GameManager.Tutorial = 10;
        GameManager.JewelStart = 1;
        GameTest.Launch("Shop");
        GameTest.Tap(tab == 0 ? "OnclickUpgrade" : "OnclickCraft");
        Engine.Step(1f / 60f);
        if (tab == 2)
        {
            foreach (tk2dUIItem button in Object.FindObjectsOfType<tk2dUIItem>())
                if (button.SendMessageOnClickMethodName == "OnclickBigBtn" && button.GetComponent<IndexController>().index == 2) Press(button.gameObject);
        }
        return Object.FindObjectOfType<SystemUpgradeController>();
    }

    /// <summary>A tap on an object's button (an icon), then a frame.</summary>
    internal static void Press(GameObject button)
    {
        Assert.True(button.GetComponent<tk2dUIItem>().SimulateClick());
        Engine.Step(1f / 60f);
    }

    /// <summary>A tap on the active button wired to the method, then a frame.</summary>
    internal static void Press(string method)
    {
        GameTest.Tap(method);
        Engine.Step(1f / 60f);
    }

    /// <summary>The icon of the worn item in the forge's list.</summary>
    internal static GameObject ItemIcon(SystemUpgradeController forge, int slot)
    {
        return forge.BoxItemRight[slot].transform.GetChild(0).gameObject;
    }

    /// <summary>The jewel icon the grid shows for a jewel of the bag (null if none).</summary>
    internal static GameObject GridIcon(InfoJewel jewel)
    {
        foreach (GameObject icon in GameManager.ListJewels)
            if (icon != null && icon.GetComponent<DragJewels>().IDjewel == jewel.ItemID) return icon;
        return null;
    }

    /// <summary>A finger drags the jewel's icon from the grid and lets go over a target.</summary>
    internal static void Drag(InfoJewel jewel, GameObject target)
    {
        GameObject icon = GridIcon(jewel);
        HedgehogTeam.EasyTouch.EasyTouch.RaiseDragSequence(icon, icon.transform.position, target.transform.position);
        Engine.Step(1f / 60f);
    }
}

/// <summary>Job 13: upgrading a worn item at the forge (Ren and its "craft" keyframes).</summary>
public class ForgeTests : GameTest
{
    [Fact]
    public void UpgradePaysRaisesLevelAndStatsAndStopsAtTheColoursCap()
    {
        GameManager.totalCoin = 100000;
        ItemController sword = Forge.Worn(0, 0, 40, 0, 0); // white: cap 5, +20 % a level
        SystemUpgradeController forge = Forge.Open(0);

        Forge.Press(Forge.ItemIcon(forge, 0));
        Assert.Equal("100", forge.textMeshCoinUpgrade.text);
        for (int level = 1; level <= 5; level++)
        {
            Tap("OnclickBtn");
            Assert.False(tk2dUIItem.FindWiredTo("OnclickBtn").SimulateClick()); // the button is off while the forge works
            Engine.Run(2.1f);
            Assert.Equal(level, sword.Information.levelUpgrade);
        }
        Assert.Equal(100000 - (100 + 200 + 300 + 400 + 500), (int)GameManager.totalCoin);
        Assert.Equal(40 + 5 * 8, sword.Information.attack);
        Assert.Equal(600, sword.Information.priceUpgrade);
        Assert.Equal("MAX", forge.textMeshCoinUpgrade.text);
        Assert.Equal("80", forge.textMeshAll[1].text);
        Assert.Equal("+5", Forge.ItemIcon(forge, 0).GetComponent<ItemUpgradeAndCraft>().textMeshLevelUpgrade.text);
        Assert.Equal(5, GameManager.MaxClip[5]);
        Assert.Equal(5, GameManager.MaxClipDaily[2]);

        Tap("OnclickBtn"); // at the cap: nothing is paid or raised
        Engine.Run(2.1f);
        Assert.Equal(5, sword.Information.levelUpgrade);
        Assert.Equal(98500, (int)GameManager.totalCoin);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ForgeTakesNothingWithoutAChosenItemOrWithTooFewCoins()
    {
        GameManager.totalCoin = 99;
        ItemController sword = Forge.Worn(0, 0, 40, 0, 0);
        SystemUpgradeController forge = Forge.Open(0);

        Tap("OnclickBtn");
        Forge.Press(Forge.ItemIcon(forge, 0));
        Tap("OnclickBtn");
        Assert.True(tk2dUIItem.FindWiredTo("OnclickBtn").SimulateClick()); // the forge never started
        Engine.Run(2.1f);
        Assert.Equal((0, 99, 0), (sword.Information.levelUpgrade, (int)GameManager.totalCoin, GameManager.MaxClip[5]));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HammerEffectIsDestroyedWhenItsAnimationCompletes()
    {
        GameManager.totalCoin = 1000;
        Forge.Worn(0, 0, 40, 0, 0);
        SystemUpgradeController forge = Forge.Open(0);
        Forge.Press(Forge.ItemIcon(forge, 0));
        Tap("OnclickBtn");

        Engine.Run(0.85f); // the hammer strikes
        GameObject effect = GameObject.Find("EffRen(Clone)");
        Assert.NotNull(effect);
        Engine.Run(Spine.AnimationState.DurationOf("animation"));
        Assert.True(effect == null);
        Assert.Empty(Engine.Errors);
    }
}
