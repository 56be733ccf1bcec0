using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class FightTests : GameTest
{
    InstanceEnemyController instance;
    PlayerController hero;
    readonly bool[] cooled = new bool[4]; // the skill buttons seen cooling down
    int skill; // the next skill the player taps

    // A profile past the tutorial with its stats as the Shop computed them and the stage the map
    // chose, then the GamePlay scene loaded through the start.
    void StartStage(int stage, int damage, float health = 1000f)
    {
        GameManager.Tutorial = 10;
        GameManager.stage = stage;
        GameManager.DamagePlayer = damage;
        GameManager.HpPlayer = health;
        Launch("GamePlay");
        Found();
    }

    void Found()
    {
        instance = UnityEngine.Object.FindObjectOfType<InstanceEnemyController>();
        hero = UnityEngine.Object.FindObjectOfType<PlayerController>();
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
    bool Fight(Func<bool> done, float maxSeconds, bool skills = false)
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
                    // With skills: a second of blows, then the next skill, in turn (a button takes
                    // the tap only when ready: its collider is off while locked or cooling down).
                    bool casting = skills && frame % 120 >= 60;
                    if (frame % 10 == 0 && !casting) EasyTouch.RaiseTouchDown(hero.btnAtk, Vector2.zero);
                    if (frame % 10 == 0 && casting) hero.Boxskill[1 + skill].GetComponent<tk2dUIItem>().SimulateClick();
                }
            }
            else hero.OnStopPlayer();
            Engine.Step(1f / 60f);
            for (int i = 0; i < 4; i++) cooled[i] |= hero.layerMaskBlack[i].activeSelf;
            if (!hero.Boxskill[1 + skill].GetComponent<Collider>().enabled) skill = (skill + 1) % 3;
        }
        return done();
    }

    // The player keeps the hero at the stage's right end (the joystick held right), fighting the
    // monsters that come close and, once at the end, going for the nearest one in sight.
    bool HoldTheRightEnd(Func<bool> done, float maxSeconds)
    {
        for (int frame = 0; frame < maxSeconds * 60; frame++)
        {
            if (done()) return true;
            float x = hero.transform.position.x;
            GameObject near = GameManager.AllEnemy.Where(e => e && Mathf.Abs(e.transform.position.x - x) < 40f).OrderBy(e => Mathf.Abs(e.transform.position.x - x)).FirstOrDefault();
            if (near != null && (x > 31f || Mathf.Abs(near.transform.position.x - x) < 3f))
            {
                hero.OnMoveJoy(new Vector2(near.transform.position.x < x ? -1f : 1f, 0f));
                if (Mathf.Abs(near.transform.position.x - x) < 1.5f)
                {
                    hero.OnStopPlayer();
                    if (frame % 10 == 0) EasyTouch.RaiseTouchDown(hero.btnAtk, Vector2.zero);
                }
            }
            else hero.OnMoveJoy(new Vector2(1f, 0f));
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

        // Job 20: a finished video pays the stage's coins once more.
        Tap("OnclickVideo");
        Assert.Equal(200 + 2 * coins, (int)GameManager.totalCoin);
        Assert.False(win.btnVideo.activeSelf);
        Assert.Equal(1, GameManager.MaxClip[4]);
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

        // Replay loads the same stage again, and the fight starts over.
        Tap("OnclickRePlay");
        Engine.Run(0.1f);
        Found();
        Assert.Equal("Stage 1-1", instance.textMeshStage.text);
        Assert.False(GameManager.Stop);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheFullScreenAdAfterALostStagePaysNoGift()
    {
        // From stage 7 on, a loss shows a full-screen ad; AdMob has none to show, so Unity Ads plays one.
        Random.InitState(2);
        GoogleMobileAds.Api.MobileAds.NoFill = true;
        StartStage(7, 60, 100f);
        Assert.True(Engine.RunUntil(() => instance.systemLose.activeSelf, 60f));
        Engine.Run(1.5f);
        Assert.Contains("UnityAds: showed video to its end", Engine.Logs);
        Assert.Equal(new[] { 0, 0 }, new[] { GameManager.MaxClip[4], GameManager.MaxClipDaily[5] });
        Assert.Empty(MNPopup.Shown);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASkippedVideoAfterAWinPaysNoMoreCoins()
    {
        // AdMob has no video to show, so Unity Ads plays one, and the player skips it.
        Random.InitState(5);
        GoogleMobileAds.Api.MobileAds.NoFill = true;
        UnityEngine.Advertisements.Advertisement.PlayerSkips = true;
        StartStage(0, 60);
        Assert.True(Fight(() => instance.systemWin.activeSelf, 120f));
        Engine.Run(1.5f);
        int coins = GameManager.totalCoin;
        Tap("OnclickVideo");
        Assert.Contains("UnityAds: showed rewardedVideo, skipped by the player", Engine.Logs);
        Assert.Equal(coins, (int)GameManager.totalCoin);
        Assert.Equal(new[] { 0, 0 }, new[] { GameManager.MaxClip[4], GameManager.MaxClipDaily[5] });
        Assert.Empty(MNPopup.Shown);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NextAfterAWinPlaysTheStageAfterTheOneWon()
    {
        Random.InitState(7);
        StartStage(12, 1000, 100000f);
        Assert.True(Fight(() => instance.systemWin.activeSelf, 120f));
        Assert.Equal(13, (int)GameManager.stage);
        Engine.Run(1.5f);
        Tap("OnclickNext");
        Engine.Run(0.1f);
        Found();
        Assert.Equal((13, "Stage 2-4"), ((int)GameManager.stage, instance.textMeshStage.text));
        Assert.Equal(13, (int)GameManager.key_stage);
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
        GameManager.levelPets[0] = 1;
        GameManager.levelPets[2] = 2;
        StartStage(0, 60);
        Assert.Equal(new[] { true, false, true }, instance.pets.Select(p => p.activeSelf).ToArray());
        Assert.True(Engine.RunUntil(() => GameManager.MaxClip[0] > 0, 30f)); // 1000 + 60 * 25% strikes
        Assert.InRange(instance.pets[0].transform.position.x, -4f, 4f);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(10)]
    [InlineData(11)]
    [InlineData(12)]
    public void EveryWeaponClearsAStageWithItsCombosAndSkills(int weapon)
    {
        Random.InitState(weapon);
        GameManager.idWeapon = weapon;
        GameManager.colorWeapon = 3; // every skill unlocked
        StartStage(0, 60, 5000f);
        Assert.True(Fight(() => instance.systemWin.activeSelf, 120f, true));
        // Weapon 0 keeps its third skill locked whatever its colour.
        Assert.Equal(new[] { true, true, weapon != 0 }, cooled.Skip(1).ToArray());
        Assert.Equal(9, GameManager.MaxClip[0]);
        Assert.Equal(1, (int)GameManager.key_stage);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(9)]   // chapter 1's boss, 24
    [InlineData(59)]  // boss 29, the witch
    [InlineData(69)]  // boss 30
    [InlineData(99)]  // boss 33, the dragon
    [InlineData(139)] // boss 37
    [InlineData(199)] // boss 38, with monsters 19-23
    [InlineData(209)] // big boss 9: the dragon again
    [InlineData(214)] // big boss 14: boss 38
    public void EveryBossStageIsFoughtToTheBossesDeath(int stage)
    {
        Random.InitState(stage);
        GameManager.lvPlayer = 90;
        StartStage(stage, 100000000, 1e12f);
        Assert.True(Fight(() => instance.systemWin.activeSelf, 240f));
        Assert.Equal(1, GameManager.MaxClip[2]);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(207)] // big boss 7: boss 31
    [InlineData(212)] // big boss 12: boss 36
    public void TheBossesWhoseFirstAttackCastsHurtTheHeroWithIt(int stage)
    {
        Random.InitState(stage);
        StartStage(stage, 60, 1e9f);
        BossController boss = null;
        Assert.True(Engine.RunUntil(() => (boss = UnityEngine.Object.FindObjectOfType<BossController>()) != null, 10f));
        Spine.Unity.SkeletonAnimation art = boss.GetComponent<Spine.Unity.SkeletonAnimation>();
        float health = hero.HealthMaxPlayer;
        Assert.True(Engine.RunUntil(() =>
        {
            bool struck = hero.HealthMaxPlayer < health && art.AnimationName == "attack1";
            health = hero.HealthMaxPlayer;
            return struck;
        }, 30f));
        Assert.Empty(Engine.Errors);
    }

    // The hero waits at the stage's right end: a monster or boss of the next wave born over 40
    // units away has no one in sight and stands until he comes back, and the stage is won.
    [Theory]
    [InlineData(0, 29)]  // a monster of wave 3
    [InlineData(19, 20)] // chapter 2's boss, 25
    public void AMonsterBornOutOfTheHerosSightWaitsForHimAndTheStageIsWon(int stage, int seed)
    {
        Random.InitState(seed);
        GameManager.lvPlayer = 90;
        StartStage(stage, 100000000, 1e12f);
        GameObject far = null;
        Assert.True(HoldTheRightEnd(() => (far = GameManager.AllEnemy.FirstOrDefault(e => e && Mathf.Abs(e.transform.position.x - hero.transform.position.x) >= 40f)) != null, 60f));
        Assert.Equal(stage == 19 ? "Enemy25(Clone)" : "Enemy3(Clone)", far.name);
        HoldTheRightEnd(() => false, 3f);
        Assert.Empty(Engine.Errors);
        Assert.True(Fight(() => instance.systemWin.activeSelf, 120f));
        Assert.Empty(Engine.Errors);
    }

    // Monster 20 heals by the damage it deals: its bar grows back with its health.
    [Fact]
    public void AMonsterThatHealsOnItsHitsRefillsItsHealthBar()
    {
        Random.InitState(1);
        GameManager.lvPlayer = 90;
        GameManager.ArmorPlayer = 10000; // the stage 180 monsters' 608000 land as 6019
        StartStage(180, 50000, 1e12f); // its first wave: monsters 18, 19 and 20, each over 150000
        EnemyController healer = null;
        Assert.True(Engine.RunUntil(() => (healer = GameManager.AllEnemy.Select(e => e.GetComponent<EnemyController>()).FirstOrDefault(e => e.typeOfEnemy == 20)) != null && healer.HealthMaxEnemy > 0, 5f));
        float max = healer.HealthMaxEnemy;
        Assert.True(Fight(() => healer.HealthMaxEnemy < max, 30f));
        hero.OnStopPlayer();
        float health = healer.HealthMaxEnemy;
        Assert.Equal(health / max - 1f, healer.clipHealthBar.ClipRect.x, 3);
        Assert.True(Engine.RunUntil(() => healer.HealthMaxEnemy > health, 10f));
        Assert.True(healer.HealthMaxEnemy < max);
        Assert.Equal(healer.HealthMaxEnemy / max - 1f, healer.clipHealthBar.ClipRect.x, 3);
        Assert.Empty(Engine.Errors);
    }

    // The sword wave's damage is rolled from the hero's; a level won after it still adds to the
    // full damage, not to the roll.
    [Fact]
    public void ALevelReachedAfterTheSwordWaveRaisesTheFullDamage()
    {
        Random.InitState(2);
        GameManager.expPlayer = 95; // ExpMaxlvPlayer[0] = 100; a stage 0 kill gives 10
        GameManager.idWeapon = 1;
        GameManager.colorWeapon = 2; // the sword with its wave (skill 2) unlocked
        StartStage(0, 30); // arraydamagePlayer[0], no gear
        Assert.True(Fight(() => GameManager.AllEnemy.Any(e => Mathf.Abs(e.transform.position.x - hero.transform.position.x) < 1.5f), 10f));
        hero.OnStopPlayer();
        Engine.Run(1f);
        Assert.True(hero.Boxskill[2].GetComponent<tk2dUIItem>().SimulateClick());
        Engine.Run(2f);
        Assert.Equal(1, (int)GameManager.lvPlayer);
        Assert.True(Fight(() => GameManager.lvPlayer == 2, 60f));

        // Every later blow rolls 80-100% of 30 - arraydamagePlayer[0] + arraydamagePlayer[1] = 40,
        // the combo's fourth (attack4) of 3/2 of it.
        Spine.Unity.SkeletonAnimation art = hero.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        for (int blow = 0; blow < 4; blow++)
        {
            EnemyController next = NextTarget().GetComponent<EnemyController>();
            float health = next.HealthMaxEnemy;
            Assert.True(Fight(() => next.HealthMaxEnemy != health, 30f));
            float full = art.AnimationName == "attack4" ? 60f : 40f;
            Assert.InRange(health - next.HealthMaxEnemy, 0.8f * full, full);
        }
        Assert.Empty(Engine.Errors);
    }
}
