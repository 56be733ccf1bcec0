using Spine.Unity;
using UnityEngine;
using static GameTest;

/// <summary>
/// The tutorial test's own copy of the forge (it goes when that test loads the Shop through the
/// start): tab buttons, the forge (Ren), the item sockets, the fuse slots with RunJoin, the jewel
/// grid and the jewel dialog.
/// </summary>
internal sealed class ForgeScene
{
    public GameObject Window;
    public SystemUpgradeController Up;
    public Ren Ren;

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
                Button(up.btnBigOff[i], win, "OnclickBigBtn");
            }

            up.systemItemUpgrade = Child(win, "Forge");
            GameObject ren = Child(up.systemItemUpgrade, "Ren");
            ren.AddComponent<SkeletonAnimation>();
            s.Ren = ren.AddComponent<Ren>();
            s.Ren.Boxitem = up.BoxItem;
            s.Ren.stUpgrade = up;
            s.Ren.btn = Child(up.systemItemUpgrade, "BtnUpgrade");
            s.Ren.btn.AddComponent<BoxCollider>();
            Button(s.Ren.btn, ren, "OnclickBtn");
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
            Button(Child(up.systemLeft[1], "BtnCraft"), win, "Craft");
            up.BoxItemJoinRight = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject slot = up.BoxItemJoinRight[i] = Child(up.systemLeft[2], "JoinSlot" + i, -2 + 4 * i, 3);
                slot.tag = "BoxJoin";
                slot.AddComponent<IndexJewels>().indexPos = i;
                slot.AddComponent<BoxCollider2D>();
            }
            Button(Child(up.systemLeft[2], "BtnJoin"), win, "OnclickJoinJewel");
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
            var d = dialog.AddComponent<DialogJewelController>();
            d.systemjewel = grid;
            d.systemUP = up;
            d.spriteItem = Child(dialog, "Jewel").AddComponent<tk2dSprite>();
            d.texhMeshNamejewel = Child(dialog, "Name").AddComponent<tk2dTextMesh>();
            d.texhMeshIncrease = Child(dialog, "Increase").AddComponent<tk2dTextMesh>();
            d.TextMeshpriceJewel = Child(dialog, "Price").AddComponent<tk2dTextMesh>();
            d.btnSell = Child(dialog, "BtnSell");
            Button(d.btnSell, dialog, "OnclickSell");
            d.Unequip = Child(dialog, "BtnUnequip");
            Button(d.Unequip, dialog, "OnclickUnEquip");
            d.UnequipJoin = Child(dialog, "BtnUnequipJoin");
            Button(d.UnequipJoin, dialog, "OnclickUnEquipJoin");
            d.noti = Child(dialog, "Confirm");
            Button(Child(d.noti, "BtnOK"), dialog, "OnclickOK");
            d.noti.SetActive(false);
        });
        return s;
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
}
