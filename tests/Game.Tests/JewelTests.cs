using System.Linq;
using HedgehogTeam.EasyTouch;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>Jobs 14-16: socketing, fusing and selling jewels at the forge.</summary>
public class JewelTests : GameTest
{
    [Fact]
    public void SocketedJewelIsWrittenIntoTheItemAndAWrongTypeOrFullSocketIsRefused()
    {
        ItemController armor = Forge.Worn(2, 200, 0, 10, 0); // three health sockets
        InfoJewel ruby = Forge.Jewel(0, 2, 9), topaz = Forge.Jewel(1, 1, 6), ruby2 = Forge.Jewel(0, 1, 8);
        SystemUpgradeController forge = Forge.Open(1);
        Forge.Press(Forge.ItemIcon(forge, 0));
        Assert.Equal("HpBo", forge.boxJewels[1].GetComponent<tk2dSprite>().SpriteName);

        Forge.Drag(ruby, forge.boxJewels[0]);
        Forge.Drag(topaz, forge.boxJewels[1]); // an attack jewel does not fit a health socket
        Assert.True(Forge.GridIcon(topaz) != null);
        Forge.Press("Craft");
        Assert.Equal(ruby.ItemID, armor.Information.jewel1);
        Assert.Equal(9, armor.Information.Increase1);
        Assert.Equal(0, armor.Information.jewel2);
        Assert.Equal(1, ruby.isUse);
        Assert.Equal(2, GameManager.ListJewels.Count);
        Assert.Equal("ruby2", forge.boxJewels[0].transform.GetChild(0).GetComponent<tk2dSprite>().SpriteName);
        GameObject effect = GameObject.Find("EffCraft(Clone)");
        Assert.NotNull(effect);

        Forge.Drag(ruby2, forge.boxJewels[0]); // the socket is full
        Forge.Press("Craft");
        Assert.Equal(ruby.ItemID, armor.Information.jewel1);
        Assert.Equal(0, ruby2.isUse);

        Forge.Press(forge.boxJewels[0].transform.GetChild(0).gameObject);
        Forge.Press("OnclickUnEquip");
        Assert.Equal(0, armor.Information.jewel1);
        Assert.Equal(0, armor.Information.Increase1);
        Assert.Equal(0, ruby.isUse);
        Assert.True(Forge.GridIcon(ruby) != null);
        Engine.Run(Spine.AnimationState.DurationOf("animation"));
        Assert.True(effect == null); // the craft effect is gone when its animation completes
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JewelDraggedOverASocketAndLetGoBackOnTheGridIsNotSocketed()
    {
        ItemController armor = Forge.Worn(2, 200, 0, 10, 0);
        InfoJewel ruby = Forge.Jewel(0, 2, 9);
        SystemUpgradeController forge = Forge.Open(1);
        Forge.Press(Forge.ItemIcon(forge, 0));

        GameObject icon = Forge.GridIcon(ruby);
        Vector2 grid = icon.transform.position;
        EasyTouch.RaiseDragStart(icon, grid);
        Engine.Step(1f / 60f);
        EasyTouch.RaiseDrag(forge.boxJewels[0].transform.position);
        Engine.Step(1f / 60f);
        EasyTouch.RaiseDrag(grid);
        Engine.Step(1f / 60f);
        EasyTouch.RaiseDragEnd(grid);
        Engine.Step(1f / 60f);
        Assert.Equal(0, forge.boxJewels[0].transform.childCount);
        Assert.True(Forge.GridIcon(ruby) != null);
        Forge.Press("Craft");
        Assert.Equal(0, armor.Information.jewel1);
        Assert.Equal(0, ruby.isUse);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TwoAlikeJewelsFuseIntoOneOfTheNextLevelForItsGemsAndAMismatchIsRefused()
    {
        GameManager.totalGem = 120;
        InfoJewel a = Forge.Jewel(2, 2, 7), b = Forge.Jewel(2, 2, 6), topaz = Forge.Jewel(1, 2, 8);
        SystemUpgradeController forge = Forge.Open(2);

        Forge.Drag(a, forge.BoxItemJoinRight[0]);
        Forge.Drag(b, forge.BoxItemJoinRight[1]);
        Assert.Equal("100", forge.textMeshPriceJoin.text);
        Forge.Press("OnclickJoinJewel");
        Assert.Equal(20, (int)GameManager.totalGem);
        Assert.Equal("socket", forge.Runjoin.GetComponent<SkeletonAnimation>().AnimationName);
        Engine.Run(1.1f); // FinishJoin when "socket" completes
        Assert.Equal(2, DataController.JewelBags.Count);
        InfoJewel fused = DataController.JewelBags[1];
        Assert.Equal(2, fused.typeOfItem);
        Assert.Equal(3, fused.leveJewel);
        Assert.InRange(fused.increase, 12, 15);
        Assert.Equal(new[] { 0, 1 }, new[] { topaz.posInList, fused.posInList });
        Assert.Equal(2, GameManager.ListJewels.Count);
        Assert.Equal(1, GameManager.MaxClip[7]);

        Forge.Drag(fused, forge.BoxItemJoinRight[0]);
        Forge.Drag(topaz, forge.BoxItemJoinRight[1]);
        Forge.Press("OnclickJoinJewel");
        Engine.Run(1.1f);
        Assert.Equal(20, (int)GameManager.totalGem);
        Assert.Equal(2, DataController.JewelBags.Count);
        Assert.Equal(2, GameManager.ListJewels.Count);
        Assert.Contains("Please use two of the same type of jewel!", Object.FindObjectsOfType<NotificeController>().Select(n => n.textmesh.text));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TwoMaxLevelJewelsAreNotFusedAndTheMaxLevelNoticeShows()
    {
        GameManager.totalGem = 1000;
        InfoJewel a = Forge.Jewel(0, 5, 30), b = Forge.Jewel(0, 5, 31);
        SystemUpgradeController forge = Forge.Open(2);
        Forge.Drag(a, forge.BoxItemJoinRight[0]);
        Forge.Drag(b, forge.BoxItemJoinRight[1]);
        Forge.Press("OnclickJoinJewel");
        Engine.Run(1.1f);
        Assert.Equal(1000, (int)GameManager.totalGem);
        Assert.Equal(new[] { a, b }, DataController.JewelBags.ToArray());
        Assert.Contains("This Jewel is max level!", Object.FindObjectsOfType<NotificeController>().Select(n => n.textmesh.text));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JewelTakenOutOfAFuseSlotIsNotFused()
    {
        GameManager.totalGem = 100;
        InfoJewel a = Forge.Jewel(0, 1, 8), b = Forge.Jewel(0, 1, 9);
        SystemUpgradeController forge = Forge.Open(2);
        Forge.Drag(a, forge.BoxItemJoinRight[0]);
        Forge.Drag(b, forge.BoxItemJoinRight[1]);

        Forge.Press(forge.BoxItemJoinRight[1].transform.GetChild(0).gameObject);
        Forge.Press("OnclickUnEquipJoin");
        Assert.True(Forge.GridIcon(b) != null);
        Forge.Press("OnclickJoinJewel");
        Engine.Run(1.1f);
        Assert.Equal(100, (int)GameManager.totalGem);
        Assert.Equal(new[] { a, b }, DataController.JewelBags.ToArray());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SoldJewelPaysItsPriceAndLeavesTheBagAndTheGrid()
    {
        Forge.Worn(2, 200, 0, 10, 0);
        InfoJewel ruby = Forge.Jewel(0, 3, 13), topaz = Forge.Jewel(1, 1, 6);
        SystemUpgradeController forge = Forge.Open(1);
        Forge.Press(Forge.ItemIcon(forge, 0));

        Forge.Press(Forge.GridIcon(ruby));
        Assert.Equal("20", Object.FindObjectOfType<DialogJewelController>().TextMeshpriceJewel.text);
        Forge.Press("OnclickSell");
        Forge.Press("OnclickOK");
        Assert.Equal(20, (int)GameManager.totalGem);
        Assert.Equal(new[] { topaz }, DataController.JewelBags.ToArray());
        Assert.Single(GameManager.ListJewels);
        Assert.True(Forge.GridIcon(topaz) != null);
        Assert.Equal(forge.systemJewel.GetComponent<SystemJewel>().BoxRight[0].transform, Forge.GridIcon(topaz).transform.parent);
        Assert.Empty(Engine.Errors);
    }
}
