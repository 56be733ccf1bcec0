// The PvP hub, the ladder and its windows, and the offline PvP fight (merged into Scenes.cs when done).
using System;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

static partial class Scenes
{
    /// <summary>The PvP prefabs (hub, name prompt, ladder, top list, reward, history), the flags and the GamePVP scene.</summary>
    static void Pvp()
    {
        Engine.Scenes["GamePVP"] = GamePvp;
        Engine.Resources["UI/SelectPVP"] = Prefab<SystemPVP>(null, s => { foreach (string tap in new[] { "OnclickPVP", "OnclickArena", "OnclickClose" }) Button(s, tap); });
        Engine.Resources["UI/NamePVP"] = Prefab<EnterNamePVP>(null, n =>
        {
            n.txtName = Blank("Name", n).AddComponent<tk2dTextMesh>();
            n.textIP = Blank("Input", n).AddComponent<tk2dUITextInput>();
            n.textIP.inputLabel = n.txtName;
            n.textIP.SendMessageTarget = n.gameObject;
            n.textIP.SendMessageOnTextChangeMethodName = "ChangeNameTxt";
            Button(n, "OnclickAccept");
            Button(n, "OnclickClose");
        });
        // The opponents' models: 0 the default one, w the one holding a weapon of levelID w - 1.
        GameObject[] rivals = new GameObject[13];
        for (int w = 0; w < rivals.Length; w++) Engine.Resources["PlayerEnemyPVP/" + w] = rivals[w] = Rival(w);
        Engine.Resources["UI/PVP"] = Prefab<PVPShopController>(null, l =>
        {
            l.character = rivals;
            l.ListUsePVP = new ClothesPVP[0];
            l.Question = Blank("Question", l, false);
            Button(l, "OnclickOK", 0, l.Question);
            Button(l, "OnclickNO", 0, l.Question);
            l.BoardCharacter = new BoxCollider[5];
            for (int i = 0; i < 5; i++) l.BoardCharacter[i] = Button(l, "OnclickGame", i).GetComponent<BoxCollider>();
            Fill(l, 5);
            foreach (GameObject flag in l.flag) flag.AddComponent<FlagsController>();
            foreach (string tap in new[] { "OnclickClose", "OnclickTop", "OnclickReward", "OnclickAddTurn", "OnclickRefresh", "OnclickHistory" }) Button(l, tap);
        });
        Engine.Resources["UI/TopPVP"] = Prefab<TopPVP>(null, t =>
        {
            Fill(t, 10);
            foreach (GameObject flag in t.Flag.Concat(new[] { t.MyFlag })) flag.AddComponent<FlagsController>();
            Button(t, "OnclickClose");
        });
        Engine.Resources["UI/RewardPVP"] = Prefab<RewardPVP>(null, r =>
        {
            r.btnRecevie = Button(r, "OnclickbtnReceive");
            r.btnRecevie.SetActive(false);
            Button(r, "OnclickClose");
        });
        Engine.Resources["UI/HistoryPVP"] = Engine.NewPrefab("HistoryPVP", go => go.AddComponent<tk2dSprite>());
        Engine.Resources["UI/Spr1"] = Engine.NewPrefab("Spr1", go => go.AddComponent<tk2dSprite>());
        foreach (string country in CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(c => new RegionInfo(c.Name).TwoLetterISORegionName.ToLowerInvariant()).Distinct())
            Engine.Resources["Flags/" + country] = new Sprite { name = country };
    }

    /// <summary>An opponent's model: a skeleton with a weapon slot, ten clothes slots and seventeen wings, and its bow points.</summary>
    static GameObject Rival(int weapon)
    {
        return Engine.NewPrefab("PlayerEnemyPVP" + weapon, go =>
        {
            go.AddComponent<SkeletonAnimation>().skeletonDataAsset = Skeleton("Hero" + weapon);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<ExplosionRagdoll2D>();
            EquipmentController hand = go.AddComponent<EquipmentController>();
            hand.typeOFWear = 1;
            hand.slotWeapon = new[] { "weapon" };
            hand.SpriteWeapon = Enumerable.Range(0, 5).Select(i => new Sprite { name = "w" + i }).ToArray();
            ClothesPVP clothes = go.AddComponent<ClothesPVP>();
            clothes.slot = Enumerable.Range(0, 10).Select(i => "s" + i).ToArray();
            clothes.Sprite = Enumerable.Range(0, 170).Select(i => new Sprite { name = "c" + i }).ToArray();
            clothes.Special = Enumerable.Range(0, 17).Select(i => Blank("Wing" + i, clothes, false)).ToArray();
            foreach (GameObject wing in clothes.Special) Blank("Art", wing.transform).AddComponent<MeshRenderer>();
            Fill(go.AddComponent<BowPlayer>());
        });
    }

    /// <summary>
    /// The offline PvP fight: the UI (win, lose and pause panels, the pad), the ground, the
    /// player with the hero of the worn weapon, and the opponent, who runs at the player.
    /// </summary>
    static void GamePvp()
    {
        UIPVP ui = new GameObject("UIPVP").AddComponent<UIPVP>();
        Button(ui, "OnclickPause");
        ui.systemWin = Blank("Win", ui, false);
        ui.systemLose = Blank("Lose", ui, false);
        foreach (GameObject panel in new[] { ui.systemWin, ui.systemLose })
        {
            WinPVP result = panel.AddComponent<WinPVP>();
            result.type = panel == ui.systemWin ? 0 : 1;
            Blank("Art", result).AddComponent<SkeletonAnimation>();
            result.systemButton = Blank("Buttons", result, false);
            Button(ui, "OnclickMenu", 0, result.systemButton);
            result.RankALL = Blank("Ranks", result, false);
            result.RankEnemy = Blank("Enemy", result.RankALL.transform);
            result.RankPlayer = Blank("Player", result.RankALL.transform);
            Fill(result);
            result.flagEnemy.AddComponent<FlagsController>();
            result.flagPlayer.AddComponent<FlagsController>();
        }
        PauseGameController pause = Blank("Pause", ui, false).AddComponent<PauseGameController>();
        ui.systemPause = pause.gameObject;
        pause.SoundOn = Button(pause, "OnclickSoundOn");
        pause.SoundOff = Button(pause, "OnclickSoundOff");
        Button(pause, "OnclickContinue");
        Button(ui, "OnclickMenu", 0, ui.systemPause);
        ui.systemJoytick = Blank("Joystick", ui);
        ui.BGMusic_GamePlay = ui.gameObject.AddComponent<AudioSource>();
        Fill(ui, 2);

        GameObject ground = new GameObject("Ground") { tag = "Platform" };
        ground.transform.position = new Vector3(0f, -1f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(80f, 2f);

        GameObject player = new GameObject("Player") { tag = "Player" };
        Body(player, 1f, 2f, false);
        PlayerPVPOffline hero = player.AddComponent<PlayerPVPOffline>();
        hero.Boxskill = new GameObject[4];
        hero.NumberCD = new GameObject[4];
        hero.layerMaskBlack = new GameObject[4];
        hero.texhMeshNumberCountdown = new tk2dTextMesh[4];
        string[] skills = { "OnclickJump", "OnclickSkill1", "OnclickSkill2", "OnclickSkill3" };
        for (int i = 0; i < 4; i++)
        {
            hero.Boxskill[i] = Button(hero, skills[i], 0, ui.systemJoytick);
            hero.NumberCD[i] = Blank("CD", hero.Boxskill[i].transform, false);
            hero.texhMeshNumberCountdown[i] = hero.NumberCD[i].AddComponent<tk2dTextMesh>();
            hero.layerMaskBlack[i] = Blank("Mask", hero.Boxskill[i].transform, false);
        }
        GameObject attack = Blank("BtnAttack", ui.systemJoytick.transform);
        attack.AddComponent<BtnAttack>().Player = hero.gameObject;
        hero.btnAtk = attack;
        hero.systemJoytick = ui.systemJoytick;
        hero.lightright = Blank("LightRight", ui.systemJoytick.transform, false);
        hero.lightleft = Blank("LightLeft", ui.systemJoytick.transform, false);
        hero.lightThumb = Blank("LightThumb", ui.systemJoytick.transform, false);
        hero._UIPVP = ui.gameObject;
        hero.HealthClipPlayer = Blank("HeroHP", ui).AddComponent<tk2dClippedSprite>();
        hero.HPBAR = hero.HealthClipPlayer.gameObject;
        hero.pointIntanceCombo = Blank("Combo", ui).transform;
        hero._prefabcombo = Prefab<Combo>();
        hero.LockSkill = Engine.NewPrefab("Lock", go => go.AddComponent<tk2dSprite>());
        CameraFollow view = new GameObject("Main Camera").AddComponent<CameraFollow>();
        view.gameObject.AddComponent<Camera>();
        view.Player = hero.gameObject;
        hero.CMR = view.gameObject;

        GameObject enemy = new GameObject("Enemy") { tag = "PlayerEnemyPVP" };
        enemy.transform.position = new Vector3(2.5f, 0f, 0f);
        Body(enemy, 1f, 2f, false);
        EnemyPVP rival = enemy.AddComponent<EnemyPVP>();
        rival.speed = 2f;
        rival.player = hero.gameObject;
        rival.barHealth = Blank("Bar", rival);
        rival.clipHealthBar = rival.barHealth.AddComponent<tk2dClippedSprite>();
        rival._UIPVP = ui.gameObject;
        // The shots of the skills, as the GamePlay hero's: the player's hit the opponent, the opponent's (30 up) hit the player.
        foreach (Component fighter in new Component[] { hero, rival })
        {
            int side = fighter == hero ? 0 : 30;
            Action<string, GameObject> set = (field, value) => fighter.GetType().GetField(field).SetValue(fighter, value);
            set("Bow", Bullet("Arrow", side, 0.5f));
            set("BowSpecial", Bullet("ArrowSpecial", side + 4, 0.6f));
            set("S1Bow", Bullet("ArrowRain", side + 1, 0.6f, true));
            set("S2Bow", Bullet("ArrowStorm", side + 3, 3f));
            set("S3Bow", Bullet("ArrowWind", side + 2, 1f));
            set("skill1Mage", Bullet("MageBolt", side + 4, 0.6f, true));
            set("skill2Mage", Bullet("Phoenix", side + 5, 1f, true));
            set("skillSword", Bullet("SwordWave", side + 6, 1f, true));
            set("EffBlade", Bullet("Blade", side + 7, 1f));
            set("skillHammer", Bullet("HammerQuake", side + 8, 1.5f));
            set("Tornado", Bullet("Tornado", side + 9, 1f));
            set("systemBlood", Number(0));
            // The ground's friction ends a lunge.
            fighter.GetComponent<Rigidbody2D>().drag = 5f;
            set("Shield", Blank("Shield", fighter, false));
            set("EffDualBlade", Blank("EffDualBlade", fighter, false));
            Fill(fighter);
        }
    }
}
