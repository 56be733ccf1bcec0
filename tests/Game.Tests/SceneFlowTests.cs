using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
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

    // A loading scene as the build holds it: the bar, the background and the controller.
    static void AddLoadingScene(string scene, int typeOfLoading)
    {
        Engine.Scenes[scene] = () =>
        {
            LoadingController loading = Make<LoadingController>();
            loading.clipBar = Make<tk2dClippedSprite>("Bar");
            loading._bgLoading = Make<tk2dSprite>("Background");
            loading.typeOfLoading = typeOfLoading;
        };
    }

    [Theory]
    [InlineData("Loading", 0, "SelectMap")]
    [InlineData("LoadingGamePlay", 1, "GamePlay")]
    [InlineData("LoadingShop", 2, "Shop")]
    public void LoadingFillsItsBarThenOpensTheNextScene(string scene, int typeOfLoading, string next)
    {
        AddLoadingScene(scene, typeOfLoading);
        Engine.LoadScene(scene);
        tk2dClippedSprite bar = Object.FindObjectOfType<LoadingController>().clipBar;
        Assert.Contains(Object.FindObjectOfType<LoadingController>()._bgLoading.SpriteName, new[] { "1", "2", "3", "4" });
        Engine.Run(1f);
        Assert.InRange(bar.ClipRect.x, 0.2f, 0.8f);
        Assert.True(Engine.RunUntil(() => bar.ClipRect.x > 0.989f, 1.5f));
        Assert.Equal(0.99f, bar.ClipRect.x, 3);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == next, 0.6f));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlayerRunRunsTheHeroThenLoadsTheLoadingScene()
    {
        AddLoadingScene("Loading", 0);
        PlayerMenu hero = null;
        GameObject car = null;
        Engine.Build(() =>
        {
            hero = Make<PlayerMenu>("Player");
            new GameObject("Skeleton").AddComponent<SkeletonAnimation>().transform.SetParent(hero.transform);
            car = new GameObject("BGChe");
            car.SetActive(false);
            hero.BGChe = car;
        });
        Engine.Step(1f / 60f);
        hero.PlayerRun();
        Assert.Equal("run", hero.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).ToString());
        Assert.True(car.activeSelf);
        Engine.Run(0.5f);
        Assert.InRange(hero.transform.position.x, 3.5f, 5f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 0.6f));
        Assert.True(hero == null);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "SelectMap", 3f));
        Assert.Empty(Engine.Errors);
    }
}
