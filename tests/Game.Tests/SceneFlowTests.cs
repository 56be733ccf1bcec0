using UnityEngine;
using Xunit;

public class SceneFlowTests : GameTest
{
    [Fact]
    public void DestroyLoadingRemovesItsObjectAfterFortySeconds()
    {
        DestroyLoading loading = null;
        Engine.Build(() => loading = Make<DestroyLoading>());
        Engine.Run(39.5f);
        Assert.True(loading != null);
        Engine.Run(1f);
        Assert.True(loading == null);
    }

    [Fact]
    public void PickPlayerShowsTheModelOfTheWornWeapon()
    {
        GameManager.idWeapon = 3;
        Engine.Resources["Player/3"] = Engine.NewPrefab("Hero3");
        PickPlayer pick = null;
        Engine.Build(() => pick = Make<PickPlayer>());
        Engine.Step(1f / 60f);
        Assert.Equal(1, pick.transform.childCount);
        Assert.StartsWith("Hero3", pick.transform.GetChild(0).name);
    }
}
