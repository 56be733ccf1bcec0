using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Job 1: the loading screens, the hub's hero and the loading veil.</summary>
public class SceneFlowTests : GameTest
{
    [Fact]
    public void TheLoadingVeilGoesByItselfAfterFortySeconds()
    {
        // The veil a script puts up while it waits for the server (UI/LoadingPVP).
        GameManager.countSetTime = 1;
        Launch("Shop");
        Object veil = Object.Instantiate(Resources.Load("UI/LoadingPVP"));
        Engine.Run(39.5f);
        Assert.True(veil != null);
        Engine.Run(1f);
        Assert.True(veil == null);
    }

    [Fact]
    public void TheHubShowsTheHeroOfTheWornWeapon()
    {
        GameManager.idWeapon = 3;
        GameManager.countSetTime = 1;
        Launch("Shop");
        Engine.Step(1f / 60f);
        PickPlayer pick = Object.FindObjectOfType<PickPlayer>();
        Assert.StartsWith("Hero3", Assert.Single(pick.GetComponentsInChildren<SkeletonAnimation>()).name);
    }

    [Theory]
    [InlineData("Loading", "SelectMap")]
    [InlineData("LoadingGamePlay", "GamePlay")]
    [InlineData("LoadingShop", "Shop")]
    public void LoadingFillsItsBarThenOpensTheNextScene(string scene, string next)
    {
        GameManager.countSetTime = 1;
        Launch(scene);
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
    public void PlayRunsTheHeroThenLoadsTheLoadingScene()
    {
        GameManager.countSetTime = 1;
        GameManager.Tutorial = 10;
        Launch("Shop");
        PlayerMenu hero = Object.FindObjectOfType<PlayerMenu>();
        GameObject car = hero.BGChe;
        Assert.False(car.activeSelf);
        Tap("OnclickPlay");
        Assert.Equal("run", hero.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).ToString());
        Assert.True(car.activeSelf);
        Engine.Run(0.5f);
        Assert.InRange(hero.transform.position.x, 3.5f, 5f);
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 0.6f));
        Assert.True(hero == null);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "SelectMap", 3f));
        Assert.Empty(Engine.Errors);
    }
}
