// The fight: the GamePlay scene, its monsters, bosses, drops and pets, the heroes and the keyframes of their skeletons (merged into Scenes.cs when done).
using System;
using System.Collections.Generic;
using PathologicalGames;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

static partial class Scenes
{
    /// <summary>The hero of each weapon (Player/0-12), and the keyframes of every fighting skeleton.</summary>
    static void Heroes()
    {
        for (int weapon = 0; weapon <= 12; weapon++)
        {
            Engine.Resources["Player/" + weapon] = Engine.NewPrefab("Hero" + weapon, go =>
            {
                go.AddComponent<SkeletonAnimation>();
                go.AddComponent<ExplosionRagdoll2D>();
                BowPlayer bow = go.AddComponent<BowPlayer>();
                Fill(bow);
            });
        }
        Keyframes();
    }

    /// <summary>
    /// The skeleton data the art would bring, keyed by animation name for every skeleton: the lengths
    /// and events of the hero (PlayerController, and the PvP heroes that share his skeletons), the
    /// monsters and the fighting pet (EnemyController, PetAttack: "hit" and "skill"), the bosses
    /// (BossController: "hit", "skill", "sound") and the spells that strike on a keyframe.
    /// The hero and the monsters share "attack2" and "attack3": each handler ignores the other's events.
    /// </summary>
    static void Keyframes()
    {
        foreach (var length in new Dictionary<string, float>
        {
            { "attack", 0.5f }, { "attack2", 0.5f }, { "attack3", 0.5f }, { "attack4", 0.6f }, { "runAtt", 0.5f }, { "jumpAtt", 0.4f },
            { "jump", 0.8f }, { "skill1", 0.8f }, { "skill2", 0.8f }, { "skill3", 1f }, { "Chaos_attack1", 0.5f },
            { "attack1", 0.8f }, { "hit", 0.4f }, { "skill4x", 1f }, { "skill4", 1f }, { "tornado", 0.8f }, { "summon", 0.5f }
        })
        {
            Spine.AnimationState.SetDuration(length.Key, length.Value);
        }
        // The hero: a blow on each step of the combo, "chuyen" opening the next step; the spells,
        // the run and jump attacks strike on "attack1" (the weapon's own effect) and "attack".
        Key("attack", 0.2f, "attack", 0.3f, "chuyen");
        Key("attack2", 0.2f, "attackM", 0.25f, "attack", 0.3f, "chuyen");
        Key("attack3", 0.2f, "attack1", 0.25f, "attack", 0.3f, "chuyen");
        Key("attack4", 0.3f, "attack1", 0.35f, "attack");
        Key("runAtt", 0.2f, "attack1", 0.25f, "attack");
        Key("jumpAtt", 0.2f, "attack1");
        Key("skill1", 0.4f, "attack1", 0.6f, "attack");
        Key("skill2", 0.4f, "attack1", 0.6f, "attack");
        Key("skill3", 0.4f, "attack1", 0.6f, "attack");
        Key("Chaos_attack1", 0.2f, "attack1");
        // Monsters, bosses and the pet: attack1 strikes, the other attacks and the skills cast.
        Key("attack1", 0.4f, "hit");
        Key("attack2", 0.3f, "skill");
        Key("attack3", 0.3f, "skill");
        Key("skill1", 0.5f, "skill", 0.5f, "sound");
        Key("skill3", 0.5f, "skill");
        Key("skill4x", 0.5f, "skill");
        Key("skill4", 0.5f, "skill");
        // The card's tornado (UI/TonardoCard).
        Key("tornado", 0.3f, "attack");
    }

    static void Key(string animation, params object[] events)
    {
        for (int i = 0; i < events.Length; i += 2) Spine.AnimationState.AddKeyframeEvent(animation, (float)events[i], (string)events[i + 1]);
    }

    /// <summary>The GamePlay scene, and the prefabs its waves, spells and drops load.</summary>
    static void Fight()
    {
        Engine.Scenes["GamePlay"] = GamePlay;
        GameObject number = Number(0);
        GameObject coin = Engine.NewPrefab("Coin", go =>
        {
            go.tag = "Coin";
            Body(go, 0.3f, 0.3f, true);
            go.AddComponent<CoinGamePlay>().tMCoin = Number(2);
        });
        GameObject item = Engine.NewPrefab("ItemDrop", go =>
        {
            go.tag = "Item";
            Body(go, 0.5f, 0.5f, true);
            Fill(go.AddComponent<ItemDropController>());
        });
        GameObject jewel = Engine.NewPrefab("JewelDrop", go =>
        {
            go.tag = "Jewel";
            Body(go, 0.5f, 0.5f, true);
            Fill(go.AddComponent<JewelDropController>());
        });
        GameObject blood = Engine.NewPrefab("Blood");
        GameObject[] bullets =
        {
            Bullet("BulletWitch", 10, 0.5f), Bullet("UltiWitch", 12, 1.5f), Bullet("UltiTree", 14, 1.5f), Bullet("BulletSatan", 13, 0.5f),
            Bullet("UltiSatan", 15, 0.8f), Bullet("BulletTroll", 11, 0.5f), Bullet("BulletWitch1", 20, 0.5f), Bullet("SkillWitch", 21, 1f),
            Bullet("BulletBoss9", 20, 0.6f), Bullet("SkillBoss7", 22, 1.5f), Bullet("SkillBoss72", 23, 1f)
        };

        // Monsters 0-23 (ranged ones keep their distance), bosses 24-38 (33 the dragon, 37 and 38
        // the last ones, with their spell skeleton).
        for (int t = 0; t <= 38; t++)
        {
            int type = t;
            Engine.Resources["Enemy/" + type] = Engine.NewPrefab("Enemy" + type, go =>
            {
                go.tag = type < 24 ? "Enemy" : "Boss";
                go.AddComponent<SkeletonAnimation>();
                Body(go, 1f, 2f, false);
                go.AddComponent<SkeletonRagdoll2D>();
                go.AddComponent<ExplosionRagdoll2D>();
                GameObject bar = Blank("HealthBar", null);
                bar.transform.parent = go.transform;
                bar.transform.localPosition = new Vector3(0f, 2.3f, 0f);
                if (type < 24)
                {
                    EnemyController enemy = go.AddComponent<EnemyController>();
                    bool ranged = type == 4 || type == 8 || type == 12 || type == 23;
                    enemy.typeOfEnemy = type;
                    enemy.speed = 1.5f;
                    enemy.distanceAttack = ranged ? 5f : 1.8f;
                    enemy.distanceAttackNone = ranged ? 6f : 2.5f;
                    enemy.barHealth = bar;
                    enemy.clipHealthBar = bar.AddComponent<tk2dClippedSprite>();
                    enemy.blood = blood;
                    enemy.systemBlood = number;
                    enemy.coin = coin;
                    enemy.ItemDrop = item;
                    enemy.Jewels = jewel;
                    enemy.bulletOFWitch = bullets[0];
                    enemy.ultiOFWitch = bullets[1];
                    enemy.ultiOFTree = bullets[2];
                    enemy.BulletOfSatan1 = bullets[3];
                    enemy.ultiOfSatan = bullets[4];
                    enemy.bulletofTroll = bullets[5];
                    Fill(enemy);
                }
                else
                {
                    BossController boss = go.AddComponent<BossController>();
                    boss.typeOfBoss = type;
                    boss.speed = 1f;
                    boss.barHealth = bar;
                    boss.healthClipBoss = bar.AddComponent<tk2dClippedSprite>();
                    boss.blood = blood;
                    boss.systemBlood = number;
                    boss.coin = coin;
                    boss.ItemDrop = item;
                    boss.Jewels = jewel;
                    boss.bulletWitch1 = bullets[6];
                    boss.skillWitch = bullets[7];
                    boss.bulletBoss9 = bullets[8];
                    boss.skillBoss7 = bullets[9];
                    boss.skillBoss72 = bullets[10];
                    GameObject spell = Blank("AnimBullet", boss);
                    boss.AnimBullet = spell.AddComponent<SkeletonAnimation>();
                    spell.AddComponent<AnimBulletBoss>();
                    Fill(boss);
                }
            });
        }

        // The spells that fly out of the hero: weapon 12's chaos, weapon 11's card.
        Engine.Resources["UI/SummonChaos"] = Engine.NewPrefab("SummonChaos", go =>
        {
            go.AddComponent<SkeletonAnimation>().AnimationName = "summon";
            go.AddComponent<CompleteAnimController>();
        });
        Engine.Resources["UI/TonardoCard"] = Engine.NewPrefab("TonardoCard", go =>
        {
            go.AddComponent<Rigidbody2D>().gravityScale = 0f;
            go.AddComponent<SkeletonAnimation>().AnimationName = "tornado";
            go.AddComponent<TonardoCard>();
        });
        // The stage backgrounds (art only).
        for (int i = 1; i <= 6; i++) Engine.Resources["BG" + i] = Engine.NewPrefab("BG" + i, go => go.AddComponent<tk2dSprite>());
    }

    /// <summary>
    /// A stage: the ground, the hero with his pad (joystick, attack, jump and skill buttons), the
    /// wave spawner with the pause, win and lose panels, and the pets.
    /// </summary>
    static void GamePlay()
    {
        GameObject ground = new GameObject("Ground") { tag = "Platform" };
        ground.transform.position = new Vector3(6f, -3.5f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(80f, 2f);
        // The ends of the stage, beyond the hero's reach (-12 to 25.5).
        foreach (float x in new[] { -14f, 27.5f })
        {
            GameObject wall = new GameObject("Wall");
            wall.transform.position = new Vector3(x, 5f, 0f);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(2f, 20f);
        }
        GameObject hand = Prefab<TutorialController>("OnclickhandTutorial", h =>
        {
            h._box = h.gameObject.AddComponent<BoxCollider>();
            h.BG_Tutorial = Prefab<BGtutorial>();
        });
        GameObject guide = Prefab<ManTutorialController>();

        GameObject game = new GameObject("InstanceEnemy") { tag = "InstanceEnemy" };
        game.AddComponent<SpawnPool>();
        InstanceEnemyController instance = game.AddComponent<InstanceEnemyController>();
        instance.BGMusic_GamePlay = game.AddComponent<AudioSource>();
        instance.AudioClipClip = new[] { AudioClip.Create("GamePlay1", 44100, 1, 44100, false), AudioClip.Create("GamePlay2", 44100, 1, 44100, false) };
        instance.systemExp = Number(1);
        instance.ExpOfPlayer = Blank("Exp", instance).AddComponent<tk2dClippedSprite>();
        instance.ExpOfPlayer.ClipRect = new Rect(-1f, 0f, 1f, 1f);
        instance.Tutorial = hand;
        instance.manTutorial = guide;
        instance.Notifice = Prefab<NotificeController>();
        instance.btnPause = Button(instance, "OnclickPause");

        // The joystick (hidden through the tutorial's first steps), and the buttons beside it.
        GameObject pad = Blank("Joystick", null);
        GameObject buttons = Blank("Buttons", null);
        instance.systemJoytick = pad;
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0f, -2.5f, 0f);
        Body(player, 1f, 2f, false);
        PlayerController hero = player.AddComponent<PlayerController>();
        hero.systemJoytick = pad;
        hero.btnAtk = Blank("BtnAttack", null);
        hero.btnAtk.transform.parent = buttons.transform;
        hero.btnAtk.AddComponent<BtnAttackController>().Player = player;
        string[] skills = { "OnclickJump", "OnclickSkill1", "OnclickSkill2", "OnclickSkill3" };
        hero.Boxskill = new GameObject[4];
        hero.layerMaskBlack = new GameObject[4];
        hero.NumberCD = new GameObject[4];
        hero.texhMeshNumberCountdown = new tk2dTextMesh[4];
        for (int i = 0; i < 4; i++)
        {
            hero.Boxskill[i] = Button(hero, skills[i]);
            hero.Boxskill[i].transform.parent = buttons.transform;
            hero.layerMaskBlack[i] = Blank("Mask", null, false);
            hero.layerMaskBlack[i].transform.parent = hero.Boxskill[i].transform;
            hero.NumberCD[i] = Blank("Countdown", null, false);
            hero.NumberCD[i].transform.parent = hero.Boxskill[i].transform;
            hero.texhMeshNumberCountdown[i] = hero.NumberCD[i].AddComponent<tk2dTextMesh>();
        }
        hero.lightright = Blank("LightRight", null, false);
        hero.lightleft = Blank("LightLeft", null, false);
        hero.lightThumb = Blank("LightThumb", null, false);
        foreach (GameObject light in new[] { hero.lightright, hero.lightleft, hero.lightThumb }) light.transform.parent = pad.transform;
        hero.HealthClipPlayer = Blank("HP", null).AddComponent<tk2dClippedSprite>();
        hero.HPBAR = hero.HealthClipPlayer.gameObject;
        hero.CMR = new GameObject("Camera");
        hero.CMR.AddComponent<CameraFollow>().Player = player;
        hero.systemBlood = Number(0);
        hero.Instan = game;
        hero.Tutorial = hand;
        hero.manTutorial = guide;
        hero.pointIntanceMAnTuto = instance.pointIntanceMAnTuto = Blank("PointGuide", null).transform;
        hero._prefabcombo = Prefab<Combo>();
        hero.Shield = Blank("Shield", hero, false);
        hero.EffDualBlade = Blank("EffDualBlade", hero, false);
        hero.LockSkill = Engine.NewPrefab("Lock", go => go.AddComponent<tk2dSprite>());
        hero.EffOfLevelUp = Engine.NewPrefab("LevelUp");
        hero.blood = Engine.NewPrefab("Blood");
        hero.Bow = Bullet("Arrow", 0, 0.5f);
        hero.BowSpecial = Bullet("ArrowSpecial", 4, 0.6f);
        hero.S1Bow = Bullet("ArrowRain", 1, 0.6f, true);
        hero.S2Bow = Bullet("ArrowStorm", 3, 3f);
        hero.S3Bow = Bullet("ArrowWind", 2, 1f);
        hero.skill1Mage = Bullet("MageBolt", 4, 0.6f, true);
        hero.skill2Mage = Bullet("Phoenix", 5, 1f, true);
        hero.skillSword = Bullet("SwordWave", 6, 1f, true);
        hero.EffBlade = Bullet("Blade", 7, 1f);
        hero.skillHammer = Bullet("HammerQuake", 8, 1.5f);
        hero.Tornado = Bullet("Tornado", 9, 1f);
        Fill(hero, 4);
        instance.Player = player;

        // Pets 0 and 1 fly along with the hero; pet 2 fights.
        instance.pets = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject pet = instance.pets[i] = new GameObject("Pet" + i);
            pet.transform.position = new Vector3(-2f, -2.5f, 0f);
            pet.AddComponent<SkeletonAnimation>();
            if (i == 2) pet.AddComponent<PetAttack>();
            else
            {
                PetBuff buff = pet.AddComponent<PetBuff>();
                buff.Player = player;
                buff.speed = 4f;
                buff.distanceCanFly = 3f;
                buff.distancefly = 1f;
                buff.timeMin = 1f;
                buff.timeMax = 2f;
            }
            pet.SetActive(false);
        }

        // The panels: pause (sound switch), win (rewards, drops, next/replay/menu/video), lose.
        PauseGameController pause = Panel<PauseGameController>("SystemPause");
        pause.SoundOn = Button(pause, "OnclickSoundOn");
        pause.SoundOff = Button(pause, "OnclickSoundOff");
        Button(pause, "OnclickContinue");
        Button(instance, "OnclickMenu", 0, pause.gameObject);
        instance.systemPause = pause.gameObject;

        SystemWin win = Panel<SystemWin>("SystemWin");
        Blank("WinArt", win).AddComponent<SkeletonAnimation>();
        win.systemButton = Blank("Buttons", win, false);
        win.btnNext = Button(instance, "OnclickNext", 0, win.systemButton);
        instance.btnMenu = Button(instance, "OnclickMenu", 0, win.systemButton);
        Button(instance, "OnclickRePlay", 0, win.systemButton);
        win.btnVideo = Button(win, "OnclickVideo", 0, win.systemButton);
        win.Bonus = Blank("Bonus", win, false);
        win.ItemDropShow = Blank("Drops", win, false);
        InstanceItemDrop shows = win.ItemDropShow.AddComponent<InstanceItemDrop>();
        shows.ItemDropShow = Prefab<ItemDropShow>();
        shows.JewelDropShow = Prefab<JewelDropShow>();
        shows.coinDrop = Prefab<CoinDropShow>();
        instance.systemWin = win.gameObject;

        SystemLose lose = Panel<SystemLose>("SystemLose");
        Blank("LoseArt", lose).AddComponent<SkeletonAnimation>();
        lose.systemButton = Blank("Buttons", lose, false);
        Button(instance, "OnclickMenu", 0, lose.systemButton);
        Button(instance, "OnclickRePlay", 0, lose.systemButton);
        instance.systemLose = lose.gameObject;
        Fill(instance, 3);
        foreach (Component panel in panels) Fill(panel);
        panels.Clear();
    }

    /// <summary>A floating number: 0 damage, 1 experience, 2 coins.</summary>
    static GameObject Number(int type)
    {
        return Engine.NewPrefab("Number", go =>
        {
            TextmeshBlood text = go.AddComponent<TextmeshBlood>();
            text.typeOfText = type;
            text.texhMeshblood = go.AddComponent<tk2dTextMesh>();
        });
    }

    /// <summary>A projectile or area spell of the given bullet type: a weightless trigger that strikes what it touches.</summary>
    static GameObject Bullet(string name, int type, float size, bool skeleton = false)
    {
        return Engine.NewPrefab(name, go =>
        {
            go.AddComponent<tk2dSprite>();
            Body(go, size, size, true);
            go.GetComponent<Rigidbody2D>().gravityScale = 0f;
            if (skeleton) go.AddComponent<SkeletonAnimation>();
            ProjectileController bullet = go.AddComponent<ProjectileController>();
            bullet.typeOFBullet = type;
            bullet.spriteBow = go.GetComponent<tk2dSprite>();
            if (type == 14)
            {
                // The tree's roots strike from the frame that raises its event.
                go.GetComponent<Collider2D>().enabled = false;
                tk2dSpriteAnimator roots = go.AddComponent<tk2dSpriteAnimator>();
                roots.Library = go.AddComponent<tk2dSpriteAnimation>();
                roots.Library.clips = new[] { new tk2dSpriteAnimationClip
                {
                    name = "EffOFTree", fps = 10f,
                    frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame { triggerEvent = true }, new tk2dSpriteAnimationFrame() }
                } };
                roots.playAutomatically = true;
            }
            Fill(bullet);
        });
    }

    /// <summary>A body whose feet are at its transform: a rigidbody and a box of that size, solid or a trigger.</summary>
    static void Body(GameObject go, float width, float height, bool trigger)
    {
        go.AddComponent<Rigidbody2D>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0f, height / 2f);
        box.isTrigger = trigger;
    }
}
