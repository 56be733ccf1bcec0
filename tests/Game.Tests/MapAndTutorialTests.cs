using System.IO;
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 21 (the world map) and 23 (the tutorial).</summary>
public class MapAndTutorialTests : GameTest
{
    /// <summary>A tap on the active button wired to the method with that index: whether there was one to tap.</summary>
    static bool Tap(string method, int index)
    {
        tk2dUIItem button = Object.FindObjectsOfType<tk2dUIItem>().FirstOrDefault(b => b.SendMessageOnClickMethodName == method
            && b.GetComponent<IndexController>().index == index);
        return button != null && button.SimulateClick();
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void TheMapOpensStagesUpToKeyStageAndAStageTapLoadsIt()
    {
        GameManager.Tutorial = 10;
        GameManager.key_stage = 134;
        Launch("SelectMap");
        CameraSelectMap map = Object.FindObjectOfType<CameraSelectMap>();
        Engine.Run(3.1f);

        // Past stage 99 the camera zooms in over stage 99, the last of the first map; the next map opens.
        Assert.Equal(2f, map.GetComponent<tk2dCamera>().ZoomFactor);
        Assert.Equal(new Vector3(19f, 4f, -10f), map.transform.position);
        Assert.True(map.btnBack.activeSelf && map.btnBack.GetComponent<Collider>().enabled);
        Assert.Equal("3-4", map.Stage[23].GetComponent<StageController>().textMeshStage.text);
        Assert.Equal("Boss", map.Stage[29].GetComponent<StageController>().textMeshStage.text);
        Tap("OnclickChangeMap");
        Engine.Run(3.6f);
        Assert.Equal(1, GameManager.idMap);
        Assert.True(map.Moutain[1].activeSelf && !map.Moutain[0].activeSelf);
        Assert.Equal(new Vector3(14f, 6f, -10f), map.transform.position);

        // Stage 135 is not open yet; stage 134 is played.
        Assert.False(Tap("OnclickStage", 135));
        Assert.True(Tap("OnclickStage", 134));
        Assert.Equal(134, (int)GameManager.stage);
        Engine.Step(0.02f);
        Assert.Equal("LoadingGamePlay", Scene());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BeforeStage100TheCameraGoesToTheLastOpenStageAndTheSecondMapStaysShut()
    {
        GameManager.Tutorial = 10;
        GameManager.key_stage = 23;
        Launch("SelectMap");
        CameraSelectMap map = Object.FindObjectOfType<CameraSelectMap>();
        Engine.Run(3.1f);
        Assert.Equal(new Vector3(3f, 1f, -10f), map.transform.position);
        Assert.True(map.Stage[23].activeSelf);
        Assert.False(map.Stage[24].activeSelf || map.btnNext.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WithEveryStageOpenTheSecondMapCentresOnStage199AndTheFirstOnStage99()
    {
        GameManager.Tutorial = 10;
        GameManager.key_stage = 200;
        Launch("SelectMap");
        CameraSelectMap map = Object.FindObjectOfType<CameraSelectMap>();
        Engine.Run(3.1f);
        Tap("OnclickChangeMap");
        Engine.Run(3.6f);
        Assert.Equal(new Vector3(19f, 9f, -10f), map.transform.position);
        Assert.True(map.Stage[199].activeSelf);
        Tap("OnclickChangeMap");
        Engine.Run(3.6f);
        Assert.Equal(0, GameManager.idMap);
        Assert.Equal(new Vector3(19f, 4f, -10f), map.transform.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheBossesOfClearedChaptersOpenAndTheBackButtonLeadsToTheShop()
    {
        GameManager.Tutorial = 10;
        GameManager.key_stage = 134;
        Launch("SelectMap");
        Engine.Run(3.1f);

        // Thirteen chapters are cleared: the bosses of chapters 1-13 are open, the 14th is locked.
        Tap("OnclickBigBoss");
        Engine.Step(0.02f);
        BossSelectMap bosses = Object.FindObjectOfType<BossSelectMap>();
        Assert.Equal("boss open", bosses.daoBoss[12].GetComponent<tk2dSprite>().SpriteName);
        Assert.Equal("boss lock", bosses.daoBoss[13].GetComponent<tk2dSprite>().SpriteName);
        Assert.False(bosses.Boss[13].activeSelf);
        Assert.False(Tap("OnclickBoss", 213));
        Tap("OnclickClose");
        Assert.False(bosses.gameObject.activeSelf);
        Tap("OnclickBack");
        Engine.Step(0.02f);
        Assert.Equal("Shop", Scene());

        // Play leads back to the map, where the boss of chapter 13 is fought.
        Engine.Run(0.5f);
        Tap("OnclickPlay");
        Assert.True(Engine.RunUntil(() => Scene() == "SelectMap", 5f));
        Tap("OnclickBigBoss");
        Engine.Step(0.02f);
        Assert.True(Tap("OnclickBoss", 212));
        Assert.Equal(212, (int)GameManager.stage);
        Engine.Step(0.02f);
        Assert.Equal("LoadingGamePlay", Scene());
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Waits for the hand and taps it.</summary>
    static void TapHand()
    {
        TutorialController hand = null;
        Assert.True(Engine.RunUntil(() => (hand = Object.FindObjectOfType<TutorialController>()) != null && hand._box.enabled, 5f));
        Engine.Step(0.01f);
        Assert.True(hand.GetComponent<tk2dUIItem>().SimulateClick());
    }

    static string Said()
    {
        return Object.FindObjectOfType<ManTutorialController>().texhMesh.text;
    }

    /// <summary>Taps the hand, lets the step play out, and checks where the tutorial is.</summary>
    static void Next(int tutorial, int step, float seconds = 1.1f)
    {
        TapHand();
        Engine.Run(seconds);
        Assert.Equal((tutorial, step), (GameManager.Tutorial, (int)GameManager.TutorialNoSave));
    }

    [Fact]
    public void ANewPlayersTutorialTapsEachButtonAndWalksToItsEnd()
    {
        // Monsters stand at random, and the tutorial item's colour is rolled: on every seed no
        // monster falls before the jump step, and the first win pays the item's first upgrade.
        for (int seed = 1; seed <= 6; seed++)
        {
            Directory.Delete(DataPath, true);
            Directory.CreateDirectory(DataPath);
            Relaunch();
            Random.InitState(seed);
            WalkTheTutorial();
        }
    }

    void WalkTheTutorial()
    {
        Launch("Shop");
        Assert.StartsWith("Welcome", Said());
        Engine.Run(2.1f);
        Assert.Equal("Let's come to explore it together!", Said());
        TapHand();
        Assert.Equal(1, (int)GameManager.TutorialNoSave);
        Assert.True(Engine.RunUntil(() => Scene() == "SelectMap", 5f));

        // The map: the hand on the first stage, whose highlight shrinks away; the way back is shut.
        CameraSelectMap map = Object.FindObjectOfType<CameraSelectMap>();
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<TutorialController>() != null, 4f));
        Assert.False(map.btnBack.GetComponent<Collider>().enabled);
        Tap("OnclickTruot");
        Assert.NotNull(Object.FindObjectOfType<BGtutorial>());
        TapHand();
        Engine.Step(0.02f);
        Assert.Equal("LoadingGamePlay", Scene());
        Assert.Equal((0, 2), ((int)GameManager.stage, (int)GameManager.TutorialNoSave));

        // The first fight: attack, skill, jump; then the joystick is back.
        Assert.True(Engine.RunUntil(() => Scene() == "GamePlay", 5f));
        Engine.Run(1f);
        PlayerController hero = Object.FindObjectOfType<PlayerController>();
        InstanceEnemyController game = Object.FindObjectOfType<InstanceEnemyController>();
        Assert.Null(Object.FindObjectOfType<BGtutorial>());
        Assert.Equal("Please try to control your warrior.", Said());
        Assert.False(hero.systemJoytick.activeSelf);
        Next(0, 4);
        Assert.Equal("Well done, Now press \"Skill\" button for a speacial skill.", Said());
        Next(0, 6);
        Next(0, 10);
        Assert.True(hero.systemJoytick.activeSelf);
        // The player walks to the nearest monster and presses attack till every wave has fallen;
        // the first kill drops the tutorial item.
        for (int frame = 0; !game.systemWin.activeSelf && frame < 120 * 60; frame++)
        {
            GameObject enemy = GameManager.AllEnemy.OrderBy(e => Mathf.Abs(e.transform.position.x - hero.transform.position.x)).FirstOrDefault();
            float dx = enemy == null ? 0f : enemy.transform.position.x - hero.transform.position.x;
            if (Mathf.Abs(dx) > 1.5f) hero.OnMoveJoy(new Vector2(Mathf.Sign(dx), 0f));
            else hero.OnStopPlayer();
            if (enemy != null && Mathf.Abs(dx) <= 1.5f && frame % 10 == 0) EasyTouch.RaiseTouchDown(hero.btnAtk, Vector2.zero);
            Engine.Step(1f / 60f);
        }
        ItemController drop = Assert.Single(DataController.ItemBags);
        Assert.Equal((1, 4, 0), (GameManager.Tutorial, drop.typeOfItem, drop.Information.typejewel1));
        Engine.Run(3f);
        Assert.Equal(200 + GameManager.coinDropfollowStage, (int)GameManager.totalCoin);
        Assert.Equal("Congratulation for your first win, Let's go back to explore other features.", Said());
        TapHand();
        Engine.Step(0.02f);
        Assert.Equal("Shop", Scene());

        // Back at the hub: bag, item, equip, close; forge, item, upgrade; sockets, item, jewel,
        // socket it, close; play.
        Engine.Step(0.02f);
        ShopController shop = Object.FindObjectOfType<ShopController>();
        SystemUpgradeController forge = shop.systemUpgrade.GetComponent<SystemUpgradeController>();
        Assert.Equal("Please check the your bag! Let's see what we have picked!", Said());
        Next(1, 1);
        Assert.True(shop.SystemBag.activeSelf);
        Next(1, 2);
        Next(2, 10);
        Assert.Equal((1, drop.ItemID), (drop.isUse, GameManager.indexItem[4]));
        Next(2, 0);
        Assert.False(shop.SystemBag.activeSelf);
        Next(2, 1);
        Assert.True(forge.gameObject.activeSelf);
        Next(2, 2);
        Assert.Equal(drop.ItemID, (int)GameManager.idItem);
        int price = drop.Information.priceUpgrade, coins = GameManager.totalCoin;
        Next(3, 10, 2.1f);
        Assert.Equal((1, coins - price), (drop.Information.levelUpgrade, (int)GameManager.totalCoin));
        Next(3, 1);
        Assert.True(forge.systemLeft[1].activeSelf);
        Next(3, 2);
        InfoJewel ruby = Assert.Single(DataController.JewelBags);
        GameObject icon = Object.FindObjectsOfType<DragJewels>().Single(j => j.IDjewel == ruby.ItemID).gameObject;
        EasyTouch.RaiseDragSequence(icon, icon.transform.position, forge.boxJewels[0].transform.position);
        Next(4, 10);
        Assert.Equal((ruby.ItemID, 1), (drop.Information.jewel1, ruby.isUse));
        Next(4, 0);
        Assert.False(forge.gameObject.activeSelf);
        Next(5, 1);
        Assert.True(Engine.RunUntil(() => Scene() == "Loading", 1f));
        Assert.Empty(Engine.Errors);
    }
}
