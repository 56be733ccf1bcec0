using AnimationState = Spine.AnimationState;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static GameTest;

/// <summary>
/// The upgrade window of the shop scene, as it is wired there: tab buttons, the forge (Ren),
/// the item sockets, the fuse slots with RunJoin, the jewel grid and the jewel dialog.
/// </summary>
internal sealed class ForgeScene
{
    public GameObject Window;
    public SystemUpgradeController Up;
    public Ren Ren;
    public DialogJewelController Dialog;
    public readonly tk2dUIItem[] Tabs = new tk2dUIItem[3];
    public tk2dUIItem Forge, Craft, Join, Sell, Ok, UnEquip, UnEquipJoin;

    public static ForgeScene Build()
    {
        var s = new ForgeScene();
        Engine.Build(() =>
        {
            Audio();

            GameObject effect = Engine.NewPrefab("Effect", go =>
            {
                go.AddComponent<SkeletonAnimation>().AnimationName = "animation";
                go.AddComponent<CompleteAnimController>();
            });
            GameObject itemIcon = Engine.NewPrefab("ItemIcon", go =>
            {
                var icon = go.AddComponent<ItemUpgradeAndCraft>();
                icon.spriteItem = Child(go, "Item").AddComponent<tk2dSprite>();
                icon.spriteLight = Child(go, "Light").AddComponent<tk2dSprite>();
                icon.spriteBorderBox = Child(go, "Border").AddComponent<tk2dSprite>();
                icon.spriteBgBox = Child(go, "Bg").AddComponent<tk2dSprite>();
                icon.Bg_Upgrade = Child(go, "BgUpgrade");
                icon.spriteBG_Upgrade = icon.Bg_Upgrade.AddComponent<tk2dSprite>();
                icon.textMeshLevelUpgrade = Child(icon.Bg_Upgrade, "Level").AddComponent<tk2dTextMesh>();
                icon.EffYellow = Child(go, "EffYellow");
                icon.EffPurple = Child(go, "EffPurple");
                Button(go, go, "OnclickItem");
            });
            GameObject socketJewel = Engine.NewPrefab("JewelEquiped", go =>
            {
                go.AddComponent<tk2dSprite>();
                go.AddComponent<JewelEquiped>();
                Button(go, go, "OnclickJewel");
            });
            GameObject joinJewel = Engine.NewPrefab("JewelJoin", go =>
            {
                go.AddComponent<tk2dSprite>();
                go.AddComponent<JewelEquiped>();
                Button(go, go, "OnclickJewelJoin");
            });
            GameObject dragJewel = Engine.NewPrefab("JewelDrag", go =>
            {
                go.AddComponent<tk2dSprite>();
                var create = go.AddComponent<CreateJewels>();
                create.jewelEquiped = socketJewel;
                create.jewelEquipedJoin = joinJewel;
            });
            GameObject gridJewel = Engine.NewPrefab("Jewel", go =>
            {
                go.AddComponent<JewelController>().spriteItem = go.AddComponent<tk2dSprite>();
                go.AddComponent<DragJewels>().Jewel = dragJewel;
                Button(go, go, "OnclickJewel");
            });
            GameObject notice = Prefab<NotificeController>();

            GameObject win = s.Window = new GameObject("SystemUpgrade") { tag = "BoxItem" };
            win.SetActive(false);
            var up = s.Up = win.AddComponent<SystemUpgradeController>();
            up.Board = Child(win, "Board");
            up.BoxItem = Child(win, "BoxItem");
            up.BoxItemRight = new GameObject[4];
            for (int i = 0; i < 4; i++) up.BoxItemRight[i] = Child(win, "ItemSlot" + i, 10 + i, 0);
            up.ItemUpgrade = up.ItemNotUpgrade = itemIcon;
            up.jewel = socketJewel;
            up.Notifice = notice;
            up._eff = effect;
            up._craftTransform = win.transform;
            up.textMeshCoinUpgrade = Child(win, "CoinUpgrade").AddComponent<tk2dTextMesh>();
            up.textMeshPriceJoin = Child(win, "PriceJoin").AddComponent<tk2dTextMesh>();
            up.textMeshAll = new tk2dTextMesh[4];
            for (int i = 0; i < 4; i++) up.textMeshAll[i] = Child(win, "Stat" + i).AddComponent<tk2dTextMesh>();
            up.btnClose = Child(win, "Close");
            up.btnClose.AddComponent<BoxCollider>();
            up.systemLeft = new GameObject[3];
            up.btnBigOn = new GameObject[3];
            up.btnBigOff = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                up.systemLeft[i] = Child(win, "Left" + i);
                up.btnBigOn[i] = Child(win, "TabOn" + i);
                up.btnBigOff[i] = Child(win, "TabOff" + i);
                up.btnBigOff[i].AddComponent<IndexController>().index = i;
                s.Tabs[i] = Button(up.btnBigOff[i], win, "OnclickBigBtn");
            }

            up.systemItemUpgrade = Child(win, "Forge");
            GameObject ren = Child(up.systemItemUpgrade, "Ren");
            ren.AddComponent<SkeletonAnimation>();
            s.Ren = ren.AddComponent<Ren>();
            s.Ren.Boxitem = up.BoxItem;
            s.Ren.stUpgrade = up;
            s.Ren.btn = Child(up.systemItemUpgrade, "BtnUpgrade");
            s.Ren.btn.AddComponent<BoxCollider>();
            s.Forge = Button(s.Ren.btn, ren, "OnclickBtn");
            s.Ren.Right = Child(up.systemItemUpgrade, "Right");
            s.Ren.Right.AddComponent<BoxCollider>();
            s.Ren.EffRen = effect;
            s.Ren.PointInstance = ren.transform;

            up.boxJewels = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject socket = up.boxJewels[i] = Child(up.systemLeft[1], "Socket" + i, -3 + 3 * i, -3);
                socket.AddComponent<IndexJewels>().indexPos = i;
                socket.AddComponent<tk2dSprite>();
                socket.AddComponent<BoxCollider2D>();
            }
            s.Craft = Button(Child(up.systemLeft[1], "BtnCraft"), win, "Craft");
            up.BoxItemJoinRight = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject slot = up.BoxItemJoinRight[i] = Child(up.systemLeft[2], "JoinSlot" + i, -2 + 4 * i, 3);
                slot.tag = "BoxJoin";
                slot.AddComponent<IndexJewels>().indexPos = i;
                slot.AddComponent<BoxCollider2D>();
            }
            s.Join = Button(Child(up.systemLeft[2], "BtnJoin"), win, "OnclickJoinJewel");
            up.Runjoin = Child(up.systemLeft[2], "RunJoin");
            up.Runjoin.AddComponent<SkeletonAnimation>();
            up.Runjoin.AddComponent<RunJoin>().systemUp = up;

            up.systemJewel = Child(win, "SystemJewel");
            up.systemJewel.tag = "stjewel";
            var grid = up.systemJewel.AddComponent<SystemJewel>();
            grid.sysUP = up;
            grid.Jewel = gridJewel;
            grid.BoxRight = new GameObject[6];
            for (int i = 0; i < 6; i++) grid.BoxRight[i] = Child(up.systemJewel, "JewelSlot" + i, 20 + i, 10);

            GameObject dialog = new GameObject("DialogJewel") { tag = "InfoJewel" };
            var d = s.Dialog = dialog.AddComponent<DialogJewelController>();
            d.systemjewel = grid;
            d.systemUP = up;
            d.spriteItem = Child(dialog, "Jewel").AddComponent<tk2dSprite>();
            d.texhMeshNamejewel = Child(dialog, "Name").AddComponent<tk2dTextMesh>();
            d.texhMeshIncrease = Child(dialog, "Increase").AddComponent<tk2dTextMesh>();
            d.TextMeshpriceJewel = Child(dialog, "Price").AddComponent<tk2dTextMesh>();
            d.btnSell = Child(dialog, "BtnSell");
            s.Sell = Button(d.btnSell, dialog, "OnclickSell");
            d.Unequip = Child(dialog, "BtnUnequip");
            s.UnEquip = Button(d.Unequip, dialog, "OnclickUnEquip");
            d.UnequipJoin = Child(dialog, "BtnUnequipJoin");
            s.UnEquipJoin = Button(d.UnequipJoin, dialog, "OnclickUnEquipJoin");
            d.noti = Child(dialog, "Confirm");
            s.Ok = Button(Child(d.noti, "BtnOK"), dialog, "OnclickOK");
            d.noti.SetActive(false);
        });
        return s;
    }

    /// <summary>Opens the window and taps a tab, as the shop's buttons do.</summary>
    public void Open(int tab)
    {
        Window.SetActive(true);
        Tap(Tabs[tab]);
    }

    /// <summary>A tap on a button, then a frame.</summary>
    public static void Tap(tk2dUIItem button)
    {
        Assert.True(button.SimulateClick());
        Engine.Step(1f / 60f);
    }

    /// <summary>The icon of a worn item in the window's list.</summary>
    public tk2dUIItem ItemIcon(int slot)
    {
        return Up.BoxItemRight[slot].transform.GetChild(0).GetComponent<tk2dUIItem>();
    }

    /// <summary>The jewel icon the grid shows for a jewel of the bag.</summary>
    public GameObject GridIcon(InfoJewel jewel)
    {
        foreach (GameObject icon in GameManager.ListJewels)
            if (icon != null && icon.GetComponent<DragJewels>().IDjewel == jewel.ItemID) return icon;
        return null;
    }

    /// <summary>A finger drags the jewel's icon from the grid and lets go over a target.</summary>
    public void Drag(InfoJewel jewel, GameObject target)
    {
        GameObject icon = GridIcon(jewel);
        HedgehogTeam.EasyTouch.EasyTouch.RaiseDragSequence(icon, icon.transform.position, target.transform.position);
        Engine.Step(1f / 60f);
    }

    /// <summary>A worn item of the bag, made from the catalogue as a drop would make it.</summary>
    public static ItemController WornItem(int type, int level, int color, int socketType)
    {
        Info c = DataController.GetInfoItemBytype(type, level, color).Information;
        Info info = Info.Create(c.color, 0, c.hp, c.attack, c.armor, c.crit, c.coinCost, c.priceSell, c.levelWear,
            c.priceUpgrade, c.priceBuy, c.name, 0, 0, 0, socketType, socketType, socketType, 0, 0, 0, 0, 0);
        var item = ItemController.Create(++GameManager.CountList, level, type, info, 1, DataController.ItemBags.Count, 0, 0,
            c.hp, c.attack, c.armor);
        DataController.ItemBags.Add(item);
        return item;
    }

    /// <summary>A jewel of the bag, made as a drop would make it.</summary>
    public static InfoJewel BagJewel(int type, int level, int increase)
    {
        InfoJewel c = DataController.GetInfoJewelBytype(type);
        var jewel = InfoJewel.Create(++GameManager.CountListJewels, type, 0, increase, c.priceSell, c.nameJewel,
            DataController.JewelBags.Count, level);
        DataController.JewelBags.Add(jewel);
        return jewel;
    }
}

public class ForgeTests : GameTest
{
    [Fact]
    public void UpgradePaysRaisesLevelAndStatsAndStopsAtTheColoursCap()
    {
        LoadCatalogues();
        GameManager.Tutorial = 10;
        GameManager.totalCoin = 100000;
        ItemController sword = ForgeScene.WornItem(0, 0, 0, 0); // white: attack 40, cap 5, +20 % a level
        AnimationState.SetDuration("craft", 2f);
        AnimationState.AddKeyframeEvent("craft", 0.5f, "down");
        AnimationState.AddKeyframeEvent("craft", 1f, "up");
        ForgeScene scene = ForgeScene.Build();
        scene.Open(0);

        ForgeScene.Tap(scene.ItemIcon(0));
        Assert.Equal("100", scene.Up.textMeshCoinUpgrade.text);
        for (int level = 1; level <= 5; level++)
        {
            Assert.True(scene.Forge.SimulateClick());
            Assert.False(scene.Forge.SimulateClick()); // the button is off while the forge works
            Engine.Run(2.1f);
            Assert.Equal(level, sword.Information.levelUpgrade);
        }
        Assert.Equal(100000 - (100 + 200 + 300 + 400 + 500), (int)GameManager.totalCoin);
        Assert.Equal(40 + 5 * 8, sword.Information.attack);
        Assert.Equal(600, sword.Information.priceUpgrade);
        Assert.Equal("MAX", scene.Up.textMeshCoinUpgrade.text);
        Assert.Equal("80", scene.Up.textMeshAll[1].text);
        Assert.Equal("+5", scene.ItemIcon(0).GetComponent<ItemUpgradeAndCraft>().textMeshLevelUpgrade.text);
        Assert.Equal(5, GameManager.MaxClip[5]);
        Assert.Equal(5, GameManager.MaxClipDaily[2]);

        ForgeScene.Tap(scene.Forge); // at the cap: nothing is paid or raised
        Engine.Run(2.1f);
        Assert.Equal(5, sword.Information.levelUpgrade);
        Assert.Equal(98500, (int)GameManager.totalCoin);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ForgeEffectIsDestroyedWhenItsAnimationCompletes()
    {
        LoadCatalogues();
        GameManager.totalCoin = 1000;
        ForgeScene.WornItem(0, 0, 0, 0);
        AnimationState.SetDuration("animation", 0.5f);
        AnimationState.AddKeyframeEvent("craft", 0.2f, "attack");
        ForgeScene scene = ForgeScene.Build();
        scene.Open(0);
        ForgeScene.Tap(scene.ItemIcon(0));
        ForgeScene.Tap(scene.Forge);

        Engine.Run(0.25f);
        GameObject effect = GameObject.Find("Effect(Clone)");
        Assert.NotNull(effect);
        Engine.Run(0.5f);
        Assert.True(effect == null);
        Assert.Empty(Engine.Errors);
    }
}
