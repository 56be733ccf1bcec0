using PathologicalGames;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 21 (the world map) and 23 (the tutorial).</summary>
public class MapAndTutorialTests : GameTest
{
    CameraSelectMap map;
    BossSelectMap bosses;

    /// <summary>The SelectMap scene: the map camera, its 200 stage buttons and the 15 boss boxes.</summary>
    void BuildSelectMap()
    {
        GameObject cam = Obj("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<tk2dCamera>();
        map = cam.AddComponent<CameraSelectMap>();
        map.btnBack = Obj("BtnBack");
        Button(map.btnBack, cam, "OnclickBack");
        map.bgChe = Obj("BgChe");
        map.systemBigBoss = Obj("BigBoss", null, false);
        map.Moutain = new[] { Obj("Map0"), Obj("Map1") };
        map.btnNext = Obj("BtnNext", null, false);
        Button(map.btnNext, cam, "OnclickChangeMap");
        map.cloudLeft = Obj("CloudLeft");
        map.cloudRight = Obj("CloudRight");
        map.Cloud = Obj("Cloud", null, false);
        map.Stage = new GameObject[200];
        for (int i = 0; i < 200; i++)
        {
            GameObject stage = Obj("Stage" + i, map.Moutain[i / 100]);
            stage.transform.position = new Vector3(i % 20, i / 20, 0f);
            stage.AddComponent<tk2dSprite>();
            StageController controller = stage.AddComponent<StageController>();
            controller.IdMap = i;
            controller.textMeshStage = Obj("Label", stage).AddComponent<tk2dTextMesh>();
            Button(stage, stage, "OnclickStage");
            map.Stage[i] = stage;
        }
        map.Stage[0].tag = "stage";
        map.Tutorial = Hand();
        bosses = map.systemBigBoss.AddComponent<BossSelectMap>();
        bosses.daoBoss = new GameObject[15];
        bosses.BoxBoss = new GameObject[15];
        bosses.Boss = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            bosses.daoBoss[i] = Obj("Island" + i, map.systemBigBoss);
            bosses.daoBoss[i].AddComponent<tk2dSprite>();
            bosses.Boss[i] = Obj("Boss" + i, bosses.daoBoss[i]);
            bosses.BoxBoss[i] = Obj("BoxBoss" + i, bosses.daoBoss[i]);
            bosses.BoxBoss[i].AddComponent<IndexController>().index = 200 + i;
            Button(bosses.BoxBoss[i], cam, "OnclickBoss");
        }
        Button(Obj("BtnBigBoss"), cam, "OnclickBigBoss");
    }

    void OpenMap()
    {
        Engine.Scenes["SelectMap"] = BuildSelectMap;
        Engine.LoadScene("SelectMap");
    }

    [Fact]
    public void TheMapOpensStagesAndBossesUpToKeyStageAndAStageTapLoadsIt()
    {
        GameManager.Tutorial = 10;
        GameManager.key_stage = 134;
        Engine.Build(() => Audio());
        OpenMap();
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
        Assert.False(map.Stage[135].GetComponent<tk2dUIItem>().SimulateClick());
        Assert.True(map.Stage[134].GetComponent<tk2dUIItem>().SimulateClick());
        Assert.Equal(134, (int)GameManager.stage);
        Engine.Step(0.02f);
        Assert.Equal("LoadingGamePlay", SceneManager.GetActiveScene().name);

        // Thirteen chapters are cleared: the bosses of chapters 1-13 are open, the 14th is locked.
        OpenMap();
        Tap("OnclickBigBoss");
        Engine.Step(0.02f);
        Assert.Equal("boss open", bosses.daoBoss[12].GetComponent<tk2dSprite>().SpriteName);
        Assert.Equal("boss lock", bosses.daoBoss[13].GetComponent<tk2dSprite>().SpriteName);
        Assert.False(bosses.Boss[13].activeSelf);
        Assert.False(bosses.BoxBoss[13].GetComponent<tk2dUIItem>().SimulateClick());
        Assert.True(bosses.BoxBoss[12].GetComponent<tk2dUIItem>().SimulateClick());
        Assert.Equal(212, (int)GameManager.stage);
        Engine.Step(0.02f);
        Assert.Equal("LoadingGamePlay", SceneManager.GetActiveScene().name);

        OpenMap();
        Engine.Run(3.1f);
        Tap("OnclickBack");
        Engine.Step(0.02f);
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The tutorial hand: a button on itself and the highlight it drops where it is pressed.</summary>
    static GameObject Hand()
    {
        return Engine.NewPrefab("Hand", go =>
        {
            TutorialController hand = go.AddComponent<TutorialController>();
            Button(go, go, "OnclickhandTutorial");
            hand._box = go.GetComponent<BoxCollider>();
            hand.BG_Tutorial = Engine.NewPrefab("BGtutorial", bg => bg.AddComponent<BGtutorial>());
        });
    }

    /// <summary>The guide who says the line of each step.</summary>
    static GameObject Man()
    {
        return Engine.NewPrefab("Man", go => go.AddComponent<ManTutorialController>().texhMesh = go.AddComponent<tk2dTextMesh>());
    }

    /// <summary>Waits for the hand, then presses (the highlight) and taps it.</summary>
    static void TapHand()
    {
        TutorialController hand = null;
        Assert.True(Engine.RunUntil(() => (hand = UnityEngine.Object.FindObjectOfType<TutorialController>()) != null && hand._box.enabled, 5f));
        Engine.Step(0.01f);
        hand.SendMessage("OnclickTruot");
        Assert.True(hand.GetComponent<tk2dUIItem>().SimulateClick());
    }

    static string Said()
    {
        return UnityEngine.Object.FindObjectOfType<ManTutorialController>().texhMesh.text;
    }

    InstanceEnemyController game;
    PlayerController hero;

    /// <summary>
    /// The GamePlay scene for the tutorial's first fight: the ground, the hero with his buttons,
    /// the wave spawner with its win panel, and the prefabs of stage 0's monsters and drops.
    /// </summary>
    void BuildGamePlay()
    {
        GameObject text = TextPrefab("Number");
        GameObject drop = Engine.NewPrefab("ItemDrop", go =>
        {
            go.AddComponent<Rigidbody2D>();
            Wire(go.AddComponent<ItemDropController>());
        });
        GameObject coin = Engine.NewPrefab("Coin", go => go.AddComponent<Rigidbody2D>());
        for (int t = 0; t < 5; t++)
        {
            int type = t;
            Engine.Resources["Enemy/" + t] = Engine.NewPrefab("Enemy" + t, go =>
            {
                go.tag = "Enemy";
                go.AddComponent<SkeletonAnimation>();
                Body(go, new Vector2(1f, 2f));
                go.AddComponent<SkeletonRagdoll2D>();
                go.AddComponent<ExplosionRagdoll2D>();
                EnemyController enemy = go.AddComponent<EnemyController>();
                enemy.typeOfEnemy = type;
                enemy.clipHealthBar = Obj("Bar", go).AddComponent<tk2dClippedSprite>();
                enemy.barHealth = enemy.clipHealthBar.gameObject;
                enemy.systemBlood = text;
                enemy.ItemDrop = drop;
                enemy.coin = coin;
                Wire(enemy);
            });
        }
        Engine.Resources["Player/0"] = Engine.NewPrefab("Hero0", go => go.AddComponent<SkeletonAnimation>());
        Ground(6f, -3.5f, new Vector2(80f, 2f));

        GameObject joystick = Obj("Joystick");
        GameObject spawner = Obj("InstanceEnemy");
        spawner.tag = "InstanceEnemy";
        spawner.AddComponent<SpawnPool>();
        game = spawner.AddComponent<InstanceEnemyController>();
        GameObject player = Obj("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0f, -2.5f, 0f);
        Body(player, new Vector2(1f, 2f));
        hero = player.AddComponent<PlayerController>();
        hero.Tutorial = game.Tutorial = Hand();
        hero.manTutorial = game.manTutorial = Man();
        hero.systemJoytick = game.systemJoytick = joystick;
        hero.systemBlood = game.systemExp = text;
        hero.Instan = spawner;
        hero.HealthClipPlayer = Obj("HP").AddComponent<tk2dClippedSprite>();
        hero.CMR = Obj("Camera");
        hero.CMR.AddComponent<CameraFollow>().Player = player;
        hero.btnAtk = Obj("BtnAttack");
        hero.btnAtk.AddComponent<BtnAttackController>().Player = player;
        Wire(hero, 4);
        game.Player = player;
        game.ExpOfPlayer = Obj("Exp").AddComponent<tk2dClippedSprite>();
        game.BGMusic_GamePlay = spawner.AddComponent<AudioSource>();
        game.systemWin = Obj("SystemWin", null, false);
        Obj("WinArt", game.systemWin).AddComponent<SkeletonAnimation>();
        Wire(game.systemWin.AddComponent<SystemWin>());
        game.systemLose = Obj("SystemLose", null, false);
        game.systemPause = Obj("SystemPause", null, false);
        Wire(game, 3);
    }

    ShopController shop;
    ForgeScene forge;

    /// <summary>The parts of the Shop scene the tutorial walks through: the bag, the item dialog and the forge.</summary>
    void BuildShop(ShopController s)
    {
        shop = s;
        s.Tutorial = Hand();
        s.manTutorial = Man();
        Bag(s, out _);
        forge = ForgeScene.Build();
        forge.Up.ItemUpgrade.tag = "ItemUpgrade";
        forge.Ren.gameObject.tag = "Ren";
        forge.Up.ShopCon = forge.Ren.ShopCon = s.gameObject;
        s.systemUpgrade = forge.Window;
    }

    /// <summary>Taps the hand, lets the step play out, and checks where the tutorial is.</summary>
    static void Next(int tutorial, int step)
    {
        TapHand();
        Engine.Run(1.1f);
        Assert.Equal((tutorial, step), (GameManager.Tutorial, (int)GameManager.TutorialNoSave));
    }

    [Fact]
    public void ANewPlayersTutorialTapsEachButtonAndWalksToItsEnd()
    {
        // The tutorial item's colour is rolled: from blue on its upgrade (300-500) costs more than
        // the first win pays (200), and the forge step would wait; these coins pay any colour.
        GameManager.totalCoin = 300;
        LoadCatalogues();
        OpenHub(BuildShop);
        Assert.StartsWith("Welcome", Said());
        Engine.Run(2.1f);
        Assert.Equal("Let's come to explore it together!", Said());
        TapHand();
        Assert.Equal(1, (int)GameManager.TutorialNoSave);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 2f));

        // The map: the hand on the first stage, whose highlight shrinks away.
        OpenMap();
        Engine.Run(3.1f);
        Assert.False(map.btnBack.GetComponent<Collider>().enabled);
        GameManager.stage = 5;
        TapHand();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BGtutorial>());
        Engine.Step(0.02f);
        Assert.Equal("LoadingGamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal((0, 2), ((int)GameManager.stage, (int)GameManager.TutorialNoSave));

        // The first fight: attack, skill, jump; then the joystick is back.
        Engine.Scenes["GamePlay"] = BuildGamePlay;
        Engine.LoadScene("GamePlay");
        Engine.Run(1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<BGtutorial>());
        Assert.Equal("Please try to control your warrior.", Said());
        Assert.False(hero.systemJoytick.activeSelf);
        Next(0, 4);
        Assert.Equal("Well done, Now press \"Skill\" button for a speacial skill.", Said());
        Next(0, 6);
        Next(0, 10);
        Assert.True(hero.systemJoytick.activeSelf);
        // The hero's blows fell every wave; the first kill drops the tutorial item.
        while (!game.systemWin.activeSelf && Time.time < 120f)
        {
            foreach (GameObject e in GameManager.AllEnemy.ToArray()) e.GetComponent<EnemyController>().Hit_Player(1000, 1);
            Engine.Step(1f / 60f);
        }
        ItemController drop = Assert.Single(DataController.ItemBags);
        Assert.Equal((1, 4, 0), (GameManager.Tutorial, drop.typeOfItem, drop.Information.typejewel1));
        Engine.Run(3f);
        Assert.Equal(300 + 200, (int)GameManager.totalCoin);
        Assert.Equal("Congratulation for your first win, Let's go back to explore other features.", Said());
        TapHand();
        Engine.Step(0.02f);
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);

        // Back at the hub: bag, item, equip, close; forge, item, upgrade; sockets, item, jewel,
        // socket it, close; play.
        Engine.Step(0.02f);
        Assert.Equal("Please check the your bag! Let's see what we have picked!", Said());
        Next(1, 1);
        Assert.True(shop.SystemBag.activeSelf);
        Next(1, 2);
        Next(2, 10);
        Assert.Equal((1, drop.ItemID), (drop.isUse, GameManager.indexItem[4]));
        Next(2, 0);
        Assert.False(shop.SystemBag.activeSelf);
        Next(2, 1);
        Assert.True(forge.Window.activeSelf);
        Next(2, 2);
        Assert.Equal(drop.ItemID, (int)GameManager.idItem);
        int price = drop.Information.priceUpgrade;
        AnimationState.AddKeyframeEvent("craft", 0.5f, "up");
        Next(3, 10);
        Assert.Equal((1, 500 - price), (drop.Information.levelUpgrade, (int)GameManager.totalCoin));
        Next(3, 1);
        Assert.True(forge.Up.systemLeft[1].activeSelf);
        Next(3, 2);
        InfoJewel ruby = Assert.Single(DataController.JewelBags);
        forge.Drag(ruby, forge.Up.boxJewels[0]);
        Next(4, 10);
        Assert.Equal((ruby.ItemID, 1), (drop.Information.jewel1, ruby.isUse));
        Next(4, 0);
        Assert.False(forge.Window.activeSelf);
        Next(5, 1);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Loading", 1f));
        Assert.Empty(Engine.Errors);
    }
}
