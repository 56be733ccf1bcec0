// The forge of the Shop scene and the keyframes of its skeletons (merged into Scenes.cs when done).
using Spine.Unity;
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// The forge window (closed; the shop's Upgrade and Craft open it): three tabs, the worn items,
    /// Ren's hammer (tab 0), three sockets and Craft (tab 1), two fuse slots with RunJoin (tab 2),
    /// the jewel grid to drag from, and the jewel dialog (kept open off-screen).
    /// </summary>
    static GameObject Forge(ShopController shop, GameObject notice)
    {
        SystemUpgradeController forge = Panel<SystemUpgradeController>("SystemUpgrade");
        forge.tag = "BoxItem";
        forge.ShopCon = shop.gameObject;
        forge.Notifice = notice;
        forge.btnClose = Button(forge, "OnclickClose");
        forge.systemLeft = new GameObject[3];
        forge.btnBigOn = new GameObject[3];
        forge.btnBigOff = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            forge.systemLeft[i] = Blank("Left" + i, forge);
            forge.btnBigOn[i] = Blank("TabOn" + i, forge);
            forge.btnBigOff[i] = Button(forge, "OnclickBigBtn", i);
        }
        forge.ItemUpgrade = Prefab<ItemUpgradeAndCraft>("OnclickItem");
        forge.ItemUpgrade.tag = "ItemUpgrade";
        forge.ItemNotUpgrade = Prefab<ItemUpgradeAndCraft>();
        forge.jewel = Prefab<JewelEquiped>("OnclickJewel");
        forge.boxJewels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            forge.boxJewels[i] = Socket(forge.systemLeft[1].transform, i, null);
            forge.boxJewels[i].transform.localPosition = new Vector3(3 * i - 3, -3, 0);
        }
        GameObject craft = Button(forge, "Craft", 0, forge.systemLeft[1]);
        forge.BoxItemJoinRight = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            forge.BoxItemJoinRight[i] = Socket(forge.systemLeft[2].transform, i, "BoxJoin");
            forge.BoxItemJoinRight[i].transform.localPosition = new Vector3(4 * i - 2, 3, 0);
        }
        Button(forge, "OnclickJoinJewel", 0, forge.systemLeft[2]);
        forge.Runjoin = new GameObject("RunJoin");
        forge.Runjoin.transform.parent = forge.systemLeft[2].transform;
        forge.Runjoin.AddComponent<SkeletonAnimation>();
        forge.Runjoin.AddComponent<RunJoin>().systemUp = forge;
        forge._eff = Engine.NewPrefab("EffCraft", go => go.AddComponent<SkeletonAnimation>().AnimationName = "animation");

        forge.systemItemUpgrade = Blank("SystemItemUpgrade", forge);
        forge.BoxItem = Blank("BoxItem", forge);
        GameObject hammer = new GameObject("Ren") { tag = "Ren" };
        hammer.transform.parent = forge.systemItemUpgrade.transform;
        hammer.AddComponent<SkeletonAnimation>();
        Ren ren = hammer.AddComponent<Ren>();
        ren.stUpgrade = forge;
        ren.Boxitem = forge.BoxItem;
        ren.ShopCon = shop.gameObject;
        ren.btn = Button(ren, "OnclickBtn");
        ren.EffRen = Engine.NewPrefab("EffRen", go =>
        {
            go.AddComponent<SkeletonAnimation>().AnimationName = "animation";
            go.AddComponent<CompleteAnimController>();
        });
        Fill(ren);

        SystemJewel jewels = new GameObject("SystemJewel") { tag = "stjewel" }.AddComponent<SystemJewel>();
        jewels.transform.parent = forge.transform;
        jewels.sysUP = forge;
        GameObject joinJewel = Prefab<JewelEquiped>("OnclickJewelJoin");
        GameObject dragged = Prefab<CreateJewels>(null, c => { c.jewelEquiped = forge.jewel; c.jewelEquipedJoin = joinJewel; });
        jewels.Jewel = Prefab<JewelController>("OnclickJewel", j => j.gameObject.AddComponent<DragJewels>().Jewel = dragged);
        jewels.boxJewels = forge.boxJewels;
        Fill(jewels, 40);
        forge.systemJewel = jewels.gameObject;
        Fill(forge);
        // Where the tutorial's hand points in the forge.
        shop.Box1Upgrade = forge.BoxItemRight[0];
        shop.btnUpgradeIN = ren.btn;
        shop.btnCraftINON = forge.btnBigOff[1];
        shop.btnCraftIN = craft;
        shop.box1Jewel = jewels.BoxRight[0];
        shop.BoxJewel1 = forge.boxJewels[0];
        shop.CloseUpgrade = forge.btnClose;

        DialogJewelController jewelInfo = new GameObject("InfoJewel") { tag = "InfoJewel" }.AddComponent<DialogJewelController>();
        jewelInfo.transform.position = new Vector3(100, 0, 0);
        jewelInfo.systemjewel = jewels;
        jewelInfo.systemUP = forge;
        jewelInfo.btnSell = Button(jewelInfo, "OnclickSell");
        jewelInfo.Unequip = Button(jewelInfo, "OnclickUnEquip");
        jewelInfo.UnequipJoin = Button(jewelInfo, "OnclickUnEquipJoin");
        jewelInfo.noti = Blank("Noti", jewelInfo, false);
        Button(jewelInfo, "OnclickOK", 0, jewelInfo.noti);
        Button(jewelInfo, "OnclickNo", 0, jewelInfo.noti);
        Button(jewelInfo, "OnTap");
        Fill(jewelInfo);
        return forge.gameObject;
    }

    /// <summary>
    /// The keyframes of the forge's skeletons: Ren's "craft" (the item goes down into the fire, the
    /// hammer strikes, the item comes up upgraded, then the button is free again).
    /// </summary>
    static void ForgeKeys()
    {
        Spine.AnimationState.SetDuration("craft", 2f);
        Spine.AnimationState.AddKeyframeEvent("craft", 0.4f, "down");
        Spine.AnimationState.AddKeyframeEvent("craft", 0.8f, "attack");
        Spine.AnimationState.AddKeyframeEvent("craft", 1.4f, "up");
    }
}
