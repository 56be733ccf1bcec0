using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using HedgehogTeam.EasyTouch;
using PathologicalGames;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class FightTests : GameTest
{
    InstanceEnemyController instance;
    PlayerController hero;
    GameObject attackButton;

    static void RegisterPrefabs()
    {
        GameObject text = TextPrefab("Number");
        GameObject coin = Engine.NewPrefab("Coin", go =>
        {
            go.tag = "Coin";
            Body(go, new Vector2(0.3f, 0.3f), true);
            go.AddComponent<CoinGamePlay>().tMCoin = text;
        });
        GameObject item = Engine.NewPrefab("ItemDrop", go =>
        {
            go.tag = "Item";
            Body(go, new Vector2(0.5f, 0.5f), true);
            ItemDropController drop = go.AddComponent<ItemDropController>();
            drop.spriteItemDrop = Add<tk2dSprite>("Icon", go);
            drop.spriteLight = Add<tk2dSprite>("Light", go);
            drop.nameItemDrop = Add<tk2dTextMesh>("Name", go);
        });
        GameObject jewel = Engine.NewPrefab("JewelDrop", go =>
        {
            go.tag = "Jewel";
            Body(go, new Vector2(0.5f, 0.5f), true);
            JewelDropController drop = go.AddComponent<JewelDropController>();
            drop.spriteItem = Add<tk2dSprite>("Icon", go);
            drop.texhMeshName = Add<tk2dTextMesh>("Name", go);
        });
        // Monsters 0-4 fight stage 0; boss 24 is the first big boss (stage 200).
        foreach (int type in new[] { 0, 1, 2, 3, 4, 24 })
        {
            Engine.Resources["Enemy/" + type] = Engine.NewPrefab("Enemy" + type, go =>
            {
                go.tag = type < 24 ? "Enemy" : "Boss";
                go.AddComponent<SkeletonAnimation>();
                Body(go, new Vector2(1f, 2f));
                go.AddComponent<SkeletonRagdoll2D>();
                go.AddComponent<ExplosionRagdoll2D>();
                GameObject bar = Obj("HealthBar", go);
                if (type < 24)
                {
                    EnemyController enemy = go.AddComponent<EnemyController>();
                    enemy.typeOfEnemy = type;
                    enemy.speed = 1.5f;
                    enemy.distanceAttack = 1.8f;
                    enemy.distanceAttackNone = 2.5f;
                    enemy.barHealth = bar;
                    enemy.clipHealthBar = bar.AddComponent<tk2dClippedSprite>();
                    enemy.blood = Engine.NewPrefab("Blood");
                    enemy.systemBlood = text;
                    enemy.coin = coin;
                    enemy.ItemDrop = item;
                    enemy.Jewels = jewel;
                }
                else
                {
                    BossController boss = go.AddComponent<BossController>();
                    boss.typeOfBoss = type;
                    boss.speed = 1f;
                    boss.barHealth = bar;
                    boss.healthClipBoss = bar.AddComponent<tk2dClippedSprite>();
                    boss.blood = Engine.NewPrefab("Blood");
                    boss.systemBlood = text;
                    boss.coin = coin;
                    boss.ItemDrop = item;
                    boss.Jewels = jewel;
                }
            });
        }
        Engine.Resources["Player/0"] = Engine.NewPrefab("Hero0", go =>
        {
            go.AddComponent<SkeletonAnimation>();
            go.AddComponent<ExplosionRagdoll2D>();
        });
    }

    // The scene objects of GamePlay that the fight's scripts use, wired as the scene wires them.
    void BuildGamePlay()
    {
        GameObject text = TextPrefab("Number");
        Ground(6f, -3.5f, new Vector2(80f, 2f));

        GameObject joystick = Obj("Joystick");
        attackButton = Obj("BtnAttack", joystick);
        GameObject game = Obj("InstanceEnemy");
        game.tag = "InstanceEnemy";
        game.AddComponent<SpawnPool>();
        instance = game.AddComponent<InstanceEnemyController>();
        instance.systemJoytick = joystick;
        instance.Huong = Obj("Huong");
        instance.systemExp = text;
        instance.posInstanceBG = Obj("BG").transform;
        instance.btnMenu = Obj("BtnMenu");
        instance.btnPause = Obj("BtnPause");
        Button(instance.btnPause, game, "OnclickPause");
        instance.ExpOfPlayer = Add<tk2dClippedSprite>("Exp");
        instance.ExpOfPlayer.ClipRect = new Rect(-1f, 0f, 1f, 1f); // empty
        instance.textMeshStage = Add<tk2dTextMesh>("Stage");
        instance.textMeshWave = Add<tk2dTextMesh>("Wave");
        instance.pointIntanceNotifice = Obj("NoticePoint").transform;
        instance.Notifice = Engine.NewPrefab("Notice");
        instance.AudioClipClip = new[] { AudioClip.Create("Music1", 44100, 1, 44100, false), AudioClip.Create("Music2", 44100, 1, 44100, false) };
        instance.BGMusic_GamePlay = game.AddComponent<AudioSource>();

        GameObject pause = Obj("SystemPause", null, false);
        PauseGameController pauseController = pause.AddComponent<PauseGameController>();
        pauseController.SoundOn = Obj("SoundOn", pause);
        pauseController.SoundOff = Obj("SoundOff", pause);
        Button(pause, "BtnContinue", pause, "OnclickContinue");
        instance.systemPause = pause;

        GameObject win = Obj("SystemWin", null, false);
        SystemWin systemWin = win.AddComponent<SystemWin>();
        Add<SkeletonAnimation>("WinArt", win);
        systemWin.systemButton = Obj("Buttons", win, false);
        systemWin.btnNext = Obj("BtnNext", systemWin.systemButton);
        systemWin.btnVideo = Obj("BtnVideo", systemWin.systemButton);
        systemWin.Bonus = Obj("Bonus", win, false);
        systemWin.texhMeshBonusCoin = Add<tk2dTextMesh>("Coin", systemWin.Bonus);
        systemWin.texhMeshBonusGem = Add<tk2dTextMesh>("Gem", systemWin.Bonus);
        systemWin.ItemDropShow = Obj("Drops", win, false);
        InstanceItemDrop drops = systemWin.ItemDropShow.AddComponent<InstanceItemDrop>();
        drops.ItemDropShow = Engine.NewPrefab("ItemShow", go =>
        {
            ItemDropShow show = go.AddComponent<ItemDropShow>();
            show.spriteItem = go.AddComponent<tk2dSprite>();
            show.spriteLight = Add<tk2dSprite>("Light", go);
            show.spriteBorderBox = Add<tk2dSprite>("Border", go);
            show.spriteBgBox = Add<tk2dSprite>("Bg", go);
            show.EffPurple = Obj("Purple", go);
            show.EffYellow = Obj("Yellow", go);
        });
        drops.JewelDropShow = Engine.NewPrefab("JewelShow", go => go.AddComponent<JewelDropShow>().spriteJewel = go.AddComponent<tk2dSprite>());
        drops.coinDrop = Engine.NewPrefab("CoinShow", go => go.AddComponent<CoinDropShow>().textMeshCoin = go.AddComponent<tk2dTextMesh>());
        instance.systemWin = win;

        GameObject lose = Obj("SystemLose", null, false);
        SystemLose systemLose = lose.AddComponent<SystemLose>();
        Add<SkeletonAnimation>("LoseArt", lose);
        systemLose.systemButton = Obj("Buttons", lose, false);
        systemLose.Bonus = Obj("Bonus", lose, false);
        systemLose.ItemDropShow = Obj("Drops", lose, false);
        instance.systemLose = lose;

        GameObject player = Obj("Player");
        player.tag = "Player";
        Body(player, new Vector2(1f, 2f));
        player.transform.position = new Vector3(0f, -2.5f, 0f);
        hero = player.AddComponent<PlayerController>();
        SkillBoxes(joystick, out hero.Boxskill, out hero.layerMaskBlack, out hero.NumberCD, out hero.texhMeshNumberCountdown);
        hero.HealthClipPlayer = Add<tk2dClippedSprite>("HP");
        hero.HPBAR = hero.HealthClipPlayer.gameObject;
        hero.CMR = Obj("Camera");
        hero.CMR.AddComponent<CameraFollow>().Player = player;
        hero.lightright = Obj("LightRight", joystick);
        hero.lightleft = Obj("LightLeft", joystick);
        hero.lightThumb = Obj("LightThumb", joystick);
        hero.systemBlood = text;
        hero.Instan = game;
        hero.LockSkill = Engine.NewPrefab("Lock");
        hero.EffOfLevelUp = Engine.NewPrefab("LevelUp");
        hero.btnAtk = attackButton;
        hero._prefabcombo = Engine.NewPrefab("Combo");
        hero.pointIntanceCombo = Obj("ComboPoint").transform;
        hero._vip = Obj("Vip", player);
        hero._effectSet = Obj("SetEffect", player);
        hero.Shield = Obj("Shield", player, false);
        hero.systemJoytick = joystick;
        attackButton.AddComponent<BtnAttackController>().Player = player;
        instance.Player = player;

        // Pets 0 and 1 fly along with the hero; pet 2 fights.
        instance.pets = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            instance.pets[i] = Obj("Pet" + i, null, false);
            instance.pets[i].transform.position = new Vector3(-10f, -2.5f, 0f);
            instance.pets[i].AddComponent<SkeletonAnimation>();
            if (i == 2) instance.pets[i].AddComponent<PetAttack>();
            else
            {
                PetBuff buff = instance.pets[i].AddComponent<PetBuff>();
                buff.Player = player;
                buff.speed = 4f;
                buff.distanceCanFly = 3f;
                buff.distancefly = 1f;
                buff.timeMin = 1f;
                buff.timeMax = 2f;
            }
        }
    }

    // A profile past the tutorial with its stats as the Shop computed them, the objects kept from
    // the earlier scenes, then the GamePlay scene loaded at the stage.
    void StartStage(int stage, int damage, float health = 1000f)
    {
        GameManager.Tutorial = 10;
        GameManager.stage = stage;
        GameManager.DamagePlayer = damage;
        GameManager.HpPlayer = health;
        LoadCatalogues();
        KeptFromEarlierScenes();
        RegisterPrefabs();
        Spine.AnimationState.SetDuration("attack", 0.5f);
        Spine.AnimationState.AddKeyframeEvent("attack", 0.2f, "attack");
        Engine.Scenes["GamePlay"] = BuildGamePlay;
        Engine.LoadScene("GamePlay");
        Engine.Step(1f / 60f);
    }

    // The nearest enemy still alive, or else a coin lying on the ground.
    Transform NextTarget()
    {
        Transform best = null;
        float x = hero.transform.position.x;
        foreach (GameObject go in GameManager.AllEnemy)
        {
            EnemyController enemy = go.GetComponent<EnemyController>();
            float health = enemy != null ? enemy.HealthMaxEnemy : go.GetComponent<BossController>().HealthMaxBoss;
            if (health > 0 && (best == null || Mathf.Abs(go.transform.position.x - x) < Mathf.Abs(best.position.x - x))) best = go.transform;
        }
        if (best != null) return best;
        foreach (GameObject coin in GameObject.FindGameObjectsWithTag("Coin"))
        {
            if (coin.GetComponent<Rigidbody2D>().gravityScale == 0 && (best == null || Mathf.Abs(coin.transform.position.x - x) < Mathf.Abs(best.position.x - x))) best = coin.transform;
        }
        return best;
    }

    // The player's hands on the pad: walk to the nearest enemy, face it and tap attack (or walk
    // over the coins), until done.
    bool Fight(Func<bool> done, float maxSeconds)
    {
        for (int frame = 0; frame < maxSeconds * 60; frame++)
        {
            if (done()) return true;
            Transform target = NextTarget();
            if (target != null)
            {
                float dx = target.position.x - hero.transform.position.x;
                hero.OnMoveJoy(new Vector2(dx < 0 ? -1f : 1f, 0f));
                if (Mathf.Abs(dx) < 1.5f && !target.CompareTag("Coin"))
                {
                    hero.OnStopPlayer();
                    if (frame % 10 == 0) EasyTouch.RaiseTouchDown(attackButton, Vector2.zero);
                }
            }
            else hero.OnStopPlayer();
            Engine.Step(1f / 60f);
        }
        return done();
    }

    [Fact]
    public void AttackTapsClearEveryWaveAndTheWinPaysUnlocksAndSaves()
    {
        Random.InitState(5);
        StartStage(0, 60);
        Assert.Equal("Stage 1-1", instance.textMeshStage.text);
        Assert.True(Fight(() => instance.systemWin.activeSelf, 120f));
        SystemWin win = instance.systemWin.GetComponent<SystemWin>();
        Assert.Equal("Wave: 3 / 3", instance.textMeshWave.text);
        Assert.Equal(9, GameManager.MaxClip[0]);
        Assert.Equal(90, (int)GameManager.expPlayer); // 9 kills of 10 + 17 * stage 0
        Assert.Equal(-0.1f, instance.ExpOfPlayer.ClipRect.x, 3); // 90 of ExpMaxlvPlayer[0] = 100
        int coins = GameManager.coinDropfollowStage; // 10 a coin at stage 0
        Assert.True(coins > 0 && coins % 10 == 0);
        Assert.NotEmpty(DataController.ItemDropsInGamePlay);
        Assert.Equal(DataController.ItemDropsInGamePlay, DataController.ItemBags);
        Assert.Equal(DataController.JewelDropsInGamePlay, DataController.JewelBags);
        Assert.Equal(1, (int)GameManager.stage);
        Assert.Equal(1, (int)GameManager.key_stage);

        Engine.Run(1.5f); // the win plays its "action", then pays and saves
        Assert.Equal("200", win.texhMeshBonusCoin.text);
        Assert.Equal("10", win.texhMeshBonusGem.text);
        Assert.Equal(200 + coins, (int)GameManager.totalCoin);
        Assert.Equal(10, (int)GameManager.totalGem);
        Assert.Equal(new[] { 0, -1 }, new[] { GameManager.idBonusMap[0], GameManager.idBonusMap[1] });
        Assert.Equal(200 + coins, ObscuredPrefs.GetInt("totalCoin"));
        Assert.Equal(1, ObscuredPrefs.GetInt("key_stage"));
        Assert.Equal(0, ES2.Load<int[]>("idBonusMap")[0]);
        Assert.Equal(DataController.ItemBags.Count, ES2.LoadList<ItemController>("ItemBags").Count);
        Assert.Equal(DataController.ItemBags.Count + DataController.JewelBags.Count + 1, win.ItemDropShow.transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AKillThatFillsTheLevelRaisesTheLevelHealthAndDamage()
    {
        Random.InitState(1);
        GameManager.expPlayer = 95; // ExpMaxlvPlayer[0] = 100; a stage 0 kill gives 10
        StartStage(0, 30); // arraydamagePlayer[0], no gear
        Assert.True(Fight(() => GameManager.lvPlayer == 2, 60f));
        Assert.Equal(0, (int)GameManager.expPlayer);
        Assert.Equal(-1f, instance.ExpOfPlayer.ClipRect.x);
        Assert.Equal(1000f + 542f, hero.HealthMaxPlayer);

        // The next hit rolls 80-100% of 30 - arraydamagePlayer[0] + arraydamagePlayer[1] = 40.
        EnemyController next = NextTarget().GetComponent<EnemyController>();
        float health = next.HealthMaxEnemy;
        Assert.True(Fight(() => next.HealthMaxEnemy != health, 30f));
        Assert.InRange(health - next.HealthMaxEnemy, 32f, 40f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EnemyHitsKillTheHeroAndTheLoseScreenSavesWithNothingUnlocked()
    {
        Random.InitState(2);
        Spine.AnimationState.AddKeyframeEvent("attack1", 0.3f, "hit");
        Spine.AnimationState.AddKeyframeEvent("attack3", 0.3f, "hit");
        StartStage(0, 60, 100f); // stage 0 monsters hit for 20-24
        Assert.True(Engine.RunUntil(() => instance.systemLose.activeSelf, 60f));
        Assert.True(hero.HealthMaxPlayer <= 0);
        Assert.True(GameManager.Stop);
        Engine.Run(1.5f);
        Assert.True(instance.systemLose.GetComponent<SystemLose>().Bonus.activeSelf);
        Assert.False(instance.systemWin.activeSelf);
        Assert.Equal(new[] { 0, 0 }, new[] { (int)GameManager.stage, (int)GameManager.key_stage });
        Assert.Equal(-1, ES2.Load<int[]>("idBonusMap")[0]);
        Assert.True(ObscuredPrefs.HasKey("totalCoin"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseFreezesTheFightAndContinueResumesIt()
    {
        Random.InitState(3);
        StartStage(0, 60);
        Assert.True(Engine.RunUntil(() => GameManager.AllEnemy.Count == 3, 5f));
        Engine.Run(0.5f);
        Transform enemy = GameManager.AllEnemy[0].transform;
        Tap("OnclickPause");
        Assert.True(instance.systemPause.activeSelf);
        Vector3 at = enemy.position;
        Engine.Run(5f);
        Assert.Equal(at, enemy.position);
        Assert.Equal(0f, Time.timeScale);
        Tap("OnclickContinue");
        Assert.False(instance.systemPause.activeSelf);
        Engine.Run(0.5f);
        Assert.NotEqual(at, enemy.position);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABigBossStageIsNumberedFromStage200AndItsKillPaysTheBossTable()
    {
        Random.InitState(1);
        Spine.AnimationState.AddKeyframeEvent("attack1", 0.3f, "hit");
        GameManager.lvPlayer = 90; // no more levels, so no refill
        StartStage(200, 500, 20000f);
        Assert.Equal("Boss -1", instance.textMeshStage.text);
        Assert.True(Fight(() => instance.systemWin.activeSelf, 60f));
        float lost = 20000f - hero.HealthMaxPlayer;
        Assert.True(lost > 0 && lost % (420 * 8) == 0); // big boss hits: damageEnemy[24] * 8
        Assert.Equal(1, GameManager.MaxClip[2]);
        Assert.Equal(4, DataController.ItemBags.Count);
        Engine.Run(1.5f);
        Assert.Equal(1000 + GameManager.coinDropfollowStage, (int)GameManager.totalCoin);
        Assert.Equal(20, (int)GameManager.totalGem);
        Assert.Equal(new[] { 200, 0, 0 }, new[] { (int)GameManager.stage, (int)GameManager.key_stage, GameManager.idBonusMap[200] });
        Assert.False(instance.systemWin.GetComponent<SystemWin>().btnNext.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PetsJoinByTheirLevelsAndTheFighterPetKills()
    {
        Random.InitState(4);
        Spine.AnimationState.AddKeyframeEvent("attack1", 0.3f, "hit");
        GameManager.levelPets[0] = 1;
        GameManager.levelPets[2] = 2;
        StartStage(0, 60);
        Assert.Equal(new[] { true, false, true }, instance.pets.Select(p => p.activeSelf).ToArray());
        Assert.True(Engine.RunUntil(() => GameManager.MaxClip[0] > 0, 30f)); // 1000 + 60 * 25% strikes
        Assert.InRange(instance.pets[0].transform.position.x, -4f, 4f);
        Assert.Empty(Engine.Errors);
    }
}
