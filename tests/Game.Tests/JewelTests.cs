using Spine.Unity;
using UnityEngine;
using Xunit;

public class JewelTests : GameTest
{
    [Fact]
    public void SocketedJewelIsWrittenIntoTheItemAndAWrongTypeOrFullSocketIsRefused()
    {
        LoadCatalogues();
        GameManager.Tutorial = 10;
        ItemController armor = ForgeScene.WornItem(2, 0, 0, 0); // three health sockets
        InfoJewel ruby = ForgeScene.BagJewel(0, 2, 9), topaz = ForgeScene.BagJewel(1, 1, 6), ruby2 = ForgeScene.BagJewel(0, 1, 8);
        ForgeScene scene = ForgeScene.Build();
        scene.Open(1);
        ForgeScene.Tap(scene.ItemIcon(0));
        Assert.Equal("HpBo", scene.Up.boxJewels[1].GetComponent<tk2dSprite>().SpriteName);

        scene.Drag(ruby, scene.Up.boxJewels[0]);
        scene.Drag(topaz, scene.Up.boxJewels[1]); // an attack jewel does not fit a health socket
        Assert.True(scene.GridIcon(topaz) != null);
        ForgeScene.Tap(scene.Craft);
        Assert.Equal(ruby.ItemID, armor.Information.jewel1);
        Assert.Equal(9, armor.Information.Increase1);
        Assert.Equal(0, armor.Information.jewel2);
        Assert.Equal(1, ruby.isUse);
        Assert.Equal(2, GameManager.ListJewels.Count);
        Assert.Equal("ruby2", scene.Up.boxJewels[0].transform.GetChild(0).GetComponent<tk2dSprite>().SpriteName);

        scene.Drag(ruby2, scene.Up.boxJewels[0]); // the socket is full
        ForgeScene.Tap(scene.Craft);
        Assert.Equal(ruby.ItemID, armor.Information.jewel1);
        Assert.Equal(0, ruby2.isUse);

        ForgeScene.Tap(scene.Up.boxJewels[0].transform.GetChild(0).GetComponent<tk2dUIItem>());
        ForgeScene.Tap(scene.UnEquip);
        Assert.Equal(0, armor.Information.jewel1);
        Assert.Equal(0, armor.Information.Increase1);
        Assert.Equal(0, ruby.isUse);
        Assert.True(scene.GridIcon(ruby) != null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TwoAlikeJewelsFuseIntoOneOfTheNextLevelForItsGemsAndAMismatchIsRefused()
    {
        LoadCatalogues();
        GameManager.Tutorial = 10;
        GameManager.totalGem = 120;
        InfoJewel a = ForgeScene.BagJewel(2, 2, 7), b = ForgeScene.BagJewel(2, 2, 6), topaz = ForgeScene.BagJewel(1, 2, 8);
        ForgeScene scene = ForgeScene.Build();
        scene.Open(2);

        scene.Drag(a, scene.Up.BoxItemJoinRight[0]);
        scene.Drag(b, scene.Up.BoxItemJoinRight[1]);
        Assert.Equal("100", scene.Up.textMeshPriceJoin.text);
        ForgeScene.Tap(scene.Join);
        Assert.Equal(20, (int)GameManager.totalGem);
        Assert.Equal("socket", scene.Up.Runjoin.GetComponent<SkeletonAnimation>().AnimationName);
        Engine.Run(1.1f); // FinishJoin when "socket" completes
        Assert.Equal(2, DataController.JewelBags.Count);
        InfoJewel fused = DataController.JewelBags[1];
        Assert.Equal(2, fused.typeOfItem);
        Assert.Equal(3, fused.leveJewel);
        Assert.InRange(fused.increase, 12, 15);
        Assert.Equal(new[] { 0, 1 }, new[] { topaz.posInList, fused.posInList });
        Assert.Equal(2, GameManager.ListJewels.Count);
        Assert.Equal(1, GameManager.MaxClip[7]);

        scene.Drag(fused, scene.Up.BoxItemJoinRight[0]);
        scene.Drag(topaz, scene.Up.BoxItemJoinRight[1]);
        ForgeScene.Tap(scene.Join);
        Engine.Run(1.1f);
        Assert.Equal(20, (int)GameManager.totalGem);
        Assert.Equal(2, DataController.JewelBags.Count);
        Assert.Equal(2, GameManager.ListJewels.Count);
        Assert.Equal("Please use two of the same type of jewel!", Object.FindObjectOfType<NotificeController>().textmesh.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JewelTakenOutOfAFuseSlotIsNotFused()
    {
        LoadCatalogues();
        GameManager.totalGem = 100;
        InfoJewel a = ForgeScene.BagJewel(0, 1, 8), b = ForgeScene.BagJewel(0, 1, 9);
        ForgeScene scene = ForgeScene.Build();
        scene.Open(2);
        scene.Drag(a, scene.Up.BoxItemJoinRight[0]);
        scene.Drag(b, scene.Up.BoxItemJoinRight[1]);

        ForgeScene.Tap(scene.Up.BoxItemJoinRight[1].transform.GetChild(0).GetComponent<tk2dUIItem>());
        ForgeScene.Tap(scene.UnEquipJoin);
        Assert.True(scene.GridIcon(b) != null);
        ForgeScene.Tap(scene.Join);
        Engine.Run(1.1f);
        Assert.Equal(100, (int)GameManager.totalGem);
        Assert.Equal(new[] { a, b }, DataController.JewelBags.ToArray());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SoldJewelPaysItsPriceAndLeavesTheBagAndTheGrid()
    {
        LoadCatalogues();
        GameManager.Tutorial = 10;
        ForgeScene.WornItem(2, 0, 0, 0);
        InfoJewel ruby = ForgeScene.BagJewel(0, 3, 13), topaz = ForgeScene.BagJewel(1, 1, 6);
        ForgeScene scene = ForgeScene.Build();
        scene.Open(1);
        ForgeScene.Tap(scene.ItemIcon(0));

        ForgeScene.Tap(scene.GridIcon(ruby).GetComponent<tk2dUIItem>());
        Assert.Equal("20", scene.Dialog.TextMeshpriceJewel.text);
        ForgeScene.Tap(scene.Sell);
        ForgeScene.Tap(scene.Ok);
        Assert.Equal(20, (int)GameManager.totalGem);
        Assert.Equal(new[] { topaz }, DataController.JewelBags.ToArray());
        Assert.Single(GameManager.ListJewels);
        Assert.True(scene.GridIcon(topaz) != null);
        Assert.Equal(scene.Up.systemJewel.GetComponent<SystemJewel>().BoxRight[0].transform, scene.GridIcon(topaz).transform.parent);
        Assert.Empty(Engine.Errors);
    }
}
