using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ES2Types;
using HedgehogTeam.EasyTouch;
using Server;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PvpTests : GameTest
{
    readonly GameServer server;

    public PvpTests()
    {
        server = new GameServer(Path.Combine(DataPath, "server"), "1.0");
        server.Clock = () => new DateTime(2024, 5, 6, 10, 0, 0);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
        GameManager.key_sound = 0;
        Engine.Build(() =>
        {
            Audio();
            Make<AdsVideoController>();
        });
        Engine.Resources["UI/Notifice"] = Prefab<NotificeController>();
    }

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        server.Dispose();
        base.Dispose();
    }

    static void Call(Component target, string method, params object[] args)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    static string Notice()
    {
        Engine.Step(0.01f);
        NotificeController n = UnityEngine.Object.FindObjectOfType<NotificeController>();
        return n == null ? null : n.textmesh.text;
    }

    static void ClearNotices()
    {
        foreach (NotificeController n in UnityEngine.Object.FindObjectsOfType<NotificeController>()) UnityEngine.Object.Destroy(n.gameObject);
        Engine.Step(0.01f);
    }

    static PvpUser User(string id, string name, int rank, int power = 100, int level = 20, string country = "vn")
    {
        return new PvpUser { userID = id, userName = name, rank = rank, power = power, level = level, country = country };
    }

    // ---- job 24: the PvP hub ----

    static void RegisterHub()
    {
        Engine.Resources["UI/SelectPVP"] = Engine.NewPrefab("SelectPVP", go =>
        {
            SystemPVP hub = go.AddComponent<SystemPVP>();
            hub.board = Child(go, "Board");
            hub.textmeshPVP = Add<tk2dTextMesh>("PvpText", go);
            hub.textmeshArena = Add<tk2dTextMesh>("ArenaText", go);
        });
        Engine.Resources["UI/NamePVP"] = Engine.NewPrefab("NamePVP", go =>
        {
            EnterNamePVP prompt = go.AddComponent<EnterNamePVP>();
            prompt.Board = Child(go, "Board");
            prompt.texhMeshCode = Add<TextMesh>("Code", go);
            prompt.txtName = Add<tk2dTextMesh>("Name", go);
            prompt.textIP = Add<tk2dUITextInput>("Input", go);
            prompt.textIP.inputLabel = prompt.txtName;
        });
        Engine.Resources["UI/PVP"] = Engine.NewPrefab("PVP");
        Engine.Scenes["GameArena"] = () => { };
    }

    // The hub's PvP button: the player is past level 15.
    static SystemPVP OpenPvpHub()
    {
        GameManager.lvPlayer = 20;
        GameObject shopObject = new GameObject("Shop");
        shopObject.SetActive(false);
        Call(shopObject.AddComponent<ShopController>(), "OnclickPVP");
        return UnityEngine.Object.FindObjectOfType<SystemPVP>();
    }

    static void TypeName(string name)
    {
        EnterNamePVP prompt = UnityEngine.Object.FindObjectOfType<EnterNamePVP>();
        prompt.textIP.Text = name;
        prompt.SendMessage("ChangeNameTxt");
        Call(prompt, "OnclickAccept");
        Engine.Step(0.01f);
    }

    [Fact]
    public void ANewPlayerRegistersANameGetsTheNextRankAndEntersTheLadder()
    {
        server.SavePlayers(new[] { User("1", "Alpha", 1), User("2", "Beta", 2) });
        GameManager.userID = "777";
        ItemController sword = Gear(0, 2, new Info { attack = 100 });
        sword.isUse = 1;
        DataController.ItemBags.Add(sword);
        DataController.ItemBags.Add(Gear(1, 3, new Info()));
        RegisterHub();
        SystemPVP hub = OpenPvpHub();
        Until(() => UnityEngine.Object.FindObjectOfType<EnterNamePVP>() != null);

        TypeName("abc");
        Assert.Equal("Error!", Notice());
        ClearNotices();
        TypeName("bad#name");
        Assert.Equal("Your name have special characters!", Notice());
        ClearNotices();
        TypeName("Hero");
        Until(() => GameManager.MyRanking == 3);
        Assert.Equal("Hero", server.Players()[2].userName);
        Assert.Equal("us", server.Players()[2].country);
        // The worn gear is on the save server for the players who fight this one.
        var gear = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataFolder, "ES2PVP", "777.json")))["items"].AsArray();
        Assert.Equal(2, (int)Assert.Single(gear)["levelID"]);

        Call(hub, "OnclickPVP");
        Until(() => GameObject.Find("PVP(Clone)") != null);

        // An older version is sent to update; a banned player is stopped; the arena loads.
        server.Version = "2.0";
        hub = OpenPvpHub();
        Until(() => GameManager.Myname == "Hero");
        Assert.Equal(3, GameManager.MaxClip[9]);
        Call(hub, "OnclickPVP");
        Until(() => MNPopup.Shown.Count == 1);
        Assert.Equal("New Version!", MNPopup.Shown[0].Title);
        List<PvpUser> players = server.Players();
        players[2].ban = 1;
        server.SavePlayers(players);
        hub = OpenPvpHub();
        Until(() => SystemPVP.isBlock == 1);
        Call(hub, "OnclickPVP");
        Assert.Equal("Hack Detected!", MNPopup.Shown[1].Title);
        Call(hub, "OnclickArena");
        Engine.Step(0.01f);
        Assert.Equal("GameArena", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    // ---- job 25: the ladder fight ----

    // A dressable fighter: a skeleton with weapon and clothes slots, and two wings.
    static GameObject Fighter(string name)
    {
        return Engine.NewPrefab(name, go =>
        {
            go.AddComponent<SkeletonAnimation>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<ExplosionRagdoll2D>();
            EquipmentController weapon = go.AddComponent<EquipmentController>();
            weapon.typeOFWear = 1;
            weapon.slotWeapon = new[] { "weapon" };
            weapon.SpriteWeapon = Sprites("w", 5);
            ClothesPVP clothes = go.AddComponent<ClothesPVP>();
            clothes.Sprite = Sprites("c", 170);
            clothes.slot = new[] { "s0", "s1", "s2", "s3", "s4", "s5", "s6", "s7", "s8", "s9" };
            clothes.Special = new[] { Child(go, "Wing0"), Child(go, "Wing1") };
            foreach (GameObject wing in clothes.Special) Add<MeshRenderer>("Art", wing);
        });
    }

    static PVPShopController BuildLadder()
    {
        GameObject go = new GameObject("PVP");
        PVPShopController ladder = go.AddComponent<PVPShopController>();
        ladder.textMeshpowerPlayer = Add<tk2dTextMesh>("Power", go);
        ladder.textMeshrankPlayer = Add<tk2dTextMesh>("Rank", go);
        ladder.Question = Child(go, "Question");
        ladder.Question.SetActive(false);
        ladder.character = new[] { Fighter("Default"), Fighter("Char1"), Fighter("Char2"), Fighter("Char3") };
        int n = 5;
        ladder.textMeshPowerUse = new tk2dTextMesh[n];
        ladder.textMeshRankUse = new tk2dTextMesh[n];
        ladder.textMeshNameuse = new TextMesh[n];
        ladder.textMeshLevelUse = new tk2dTextMesh[n];
        ladder.flag = new GameObject[n];
        ladder.countBattlePVP = new GameObject[n];
        ladder.BoardCharacter = new BoxCollider[n];
        ladder.pointInstance = new Transform[n];
        for (int i = 0; i < n; i++)
        {
            GameObject board = Child(go, "Board" + i);
            ladder.BoardCharacter[i] = board.AddComponent<BoxCollider>();
            board.AddComponent<IndexController>().index = i;
            Button(board, go, "OnclickGame");
            ladder.textMeshPowerUse[i] = Add<tk2dTextMesh>("Power", board);
            ladder.textMeshRankUse[i] = Add<tk2dTextMesh>("Rank", board);
            ladder.textMeshNameuse[i] = Add<TextMesh>("Name", board);
            ladder.textMeshLevelUse[i] = Add<tk2dTextMesh>("Level", board);
            ladder.flag[i] = Child(board, "Flag");
            ladder.flag[i].AddComponent<FlagsController>();
            ladder.pointInstance[i] = Child(board, "Point").transform;
            ladder.countBattlePVP[i] = Child(go, "Turn" + i);
        }
        return ladder;
    }

    static PVPShopController OpenLadder()
    {
        PVPShopController ladder = null;
        Engine.Build(() => ladder = BuildLadder());
        return ladder;
    }

    static GameObject Body(GameObject go, string tag, float x)
    {
        go.tag = tag;
        go.transform.position = new Vector3(x, 0f, 0f);
        Body(go, new Vector2(1f, 2f));
        return go;
    }

    // The GamePVP scene: its UI first (its Start clears the target list), then the two fighters.
    static void BuildFight()
    {
        GameObject ui = new GameObject("UIPVP");
        UIPVP uipvp = ui.AddComponent<UIPVP>();
        uipvp.systemPause = Child(ui, "Pause");
        uipvp.systemLose = Child(ui, "Lose");
        uipvp.systemLose.SetActive(false);
        uipvp.systemJoytick = Child(ui, "Joystick");
        uipvp.Huong = Child(ui, "Huong");
        uipvp.posInstanceBG = Child(ui, "BG").transform;
        uipvp.AudioClipClip = new[] { AudioClip.Create("m1", 10, 1, 44100, false), AudioClip.Create("m2", 10, 1, 44100, false) };
        uipvp.BGMusic_GamePlay = ui.AddComponent<AudioSource>();
        GameObject win = Child(ui, "Win");
        win.SetActive(false);
        WinPVP winPvp = win.AddComponent<WinPVP>();
        Add<SkeletonAnimation>("Art", win);
        winPvp.systemButton = Child(win, "Buttons");
        winPvp.systemButton.SetActive(false);
        winPvp.RankALL = Child(win, "Ranks");
        winPvp.RankALL.SetActive(false);
        winPvp.RankEnemy = Child(winPvp.RankALL, "Enemy");
        winPvp.RankPlayer = Child(winPvp.RankALL, "Player");
        winPvp.textMeshRankEnemy = Add<tk2dTextMesh>("Rank", winPvp.RankEnemy);
        winPvp.textMeshLevelEnemy = Add<tk2dTextMesh>("Level", winPvp.RankEnemy);
        winPvp.textMeshnameEnemy = Add<TextMesh>("Name", winPvp.RankEnemy);
        winPvp.textMeshRankPlayer = Add<tk2dTextMesh>("Rank", winPvp.RankPlayer);
        winPvp.textMeshLevelPlayer = Add<tk2dTextMesh>("Level", winPvp.RankPlayer);
        winPvp.flagEnemy = Add<FlagsController>("Flag", winPvp.RankEnemy).gameObject;
        winPvp.flagPlayer = Add<FlagsController>("Flag", winPvp.RankPlayer).gameObject;
        uipvp.systemWin = win;

        Ground(0f, -1f, new Vector2(80f, 2f));

        GameObject player = Body(new GameObject("Player"), "PlayerPVP", 0f);
        PlayerPVPOffline hero = player.AddComponent<PlayerPVPOffline>();
        hero.Boxskill = new GameObject[4];
        hero.NumberCD = new GameObject[4];
        hero.layerMaskBlack = new GameObject[4];
        hero.texhMeshNumberCountdown = new tk2dTextMesh[4];
        for (int i = 0; i < 4; i++)
        {
            hero.Boxskill[i] = Add<tk2dSprite>("Skill" + i, uipvp.systemJoytick).gameObject;
            hero.Boxskill[i].AddComponent<BoxCollider>();
            hero.NumberCD[i] = Child(hero.Boxskill[i], "CD");
            hero.layerMaskBlack[i] = Child(hero.Boxskill[i], "Mask");
            hero.texhMeshNumberCountdown[i] = hero.NumberCD[i].AddComponent<tk2dTextMesh>();
        }
        hero.HealthClipPlayer = Add<tk2dClippedSprite>("HeroHP", ui);
        hero.HPBAR = hero.HealthClipPlayer.gameObject;
        foreach (string f in new[] { "CMR", "lightright", "lightleft", "lightThumb", "Shield", "_vip", "_effectSet" })
            typeof(PlayerPVPOffline).GetField(f).SetValue(hero, Child(player, f));
        hero.systemBlood = TextPrefab("Blood");
        hero.LockSkill = Engine.NewPrefab("Lock");
        hero._prefabcombo = Engine.NewPrefab("Combo");
        hero.pointIntanceCombo = Child(ui, "Combo").transform;
        hero.systemJoytick = uipvp.systemJoytick;
        hero._UIPVP = ui;
        GameObject attack = Child(uipvp.systemJoytick, "BtnAttack");
        attack.AddComponent<BtnAttack>().Player = player;
        hero.btnAtk = attack;

        GameObject rival = Body(new GameObject("Enemy"), "PlayerEnemyPVP", 2.5f);
        EnemyPVP enemy = rival.AddComponent<EnemyPVP>();
        enemy.speed = 2f;
        enemy.player = player;
        enemy.barHealth = Child(rival, "Bar");
        enemy.clipHealthBar = enemy.barHealth.AddComponent<tk2dClippedSprite>();
        enemy.systemBlood = TextPrefab("Blood");
        enemy.Shield = Child(rival, "Shield");
        enemy._effectSet = Child(rival, "Set");
        enemy._UIPVP = ui;
    }

    void WriteGear(string userId, List<ItemController> items)
    {
        string folder = Path.Combine(server.DataFolder, "ES2PVP");
        Directory.CreateDirectory(folder);
        var tags = new System.Text.Json.Nodes.JsonObject { ["items"] = ES2Value.ToNode(items) };
        File.WriteAllText(Path.Combine(folder, userId + ".json"), tags.ToJsonString());
    }

    // The ladder u1..uN (u5 from Japan, the others from Vietnam), each with its gear on the save
    // server, and the player "777" at myRank with no turn left today.
    void SeedLadder(int count, int myRank)
    {
        List<PvpUser> players = new List<PvpUser>();
        for (int r = 1; r <= count; r++)
        {
            players.Add(User("u" + r, "Name" + r, r, 100 * r, 20, r == 5 ? "jp" : "vn"));
            WriteGear("u" + r, new List<ItemController>());
        }
        int today = (int)(server.Clock().Date - new DateTime(1970, 1, 1)).TotalDays;
        players[myRank - 1] = new PvpUser { userID = "777", userName = "Hero", rank = myRank, country = "us", turnsDay = today };
        server.SavePlayers(players);
        GameManager.userID = "777";
        GameManager.MyRanking = myRank;
        GameManager.MyCountry = "us";
    }

    static ItemController Gear(int type, int levelID, Info info)
    {
        return new ItemController { typeOfItem = type, levelID = levelID, Information = info };
    }

    [Fact]
    public void TheLadderListsTheRanksAboveSpendsATurnAndAWinSwapsTheRanks()
    {
        SeedLadder(7, 6);
        WriteGear("u5", new List<ItemController>
        {
            Gear(1, 4, new Info { armor = 20, hp = 300 }),
            Gear(0, 2, new Info { attack = 100, levelUpgrade = 7 }),
            Gear(5, 1, new Info { armor = 5, hp = 100, attack = 10, crit = 3 }),
        });
        GameManager.numberBattlePVP = 0;
        GameManager.totalGem = 300;
        GameManager.totalCoin = 25000;
        GameManager.lvPlayer = 20;
        GameManager.idWeapon = 1;
        GameManager.DamagePlayerNoPet = 2000;
        GameManager.HpPlayerNoPet = 100000;
        Spine.AnimationState.SetDuration("attack", 0.5f);
        Spine.AnimationState.AddKeyframeEvent("attack", 0.2f, "attack");
        Engine.Resources["Player/1"] = Fighter("Hero1");
        Engine.Resources["PlayerEnemyPVP/3"] = Fighter("Rival3");
        Engine.Scenes["GamePVP"] = BuildFight;

        PVPShopController ladder = OpenLadder();
        Until(() => ladder.textMeshRankUse[4].text == "5");
        Call(ladder, "OnclickRefresh");
        Until(() => GameManager.totalCoin == 5000 && GameObject.Find("LoadingPVP(Clone)") == null);
        Assert.Equal(new[] { "Name1", "Name2", "Name3", "Name4", "Name5" }, Array.ConvertAll(ladder.textMeshNameuse, t => t.text));
        Assert.Equal("jp", ladder.flag[4].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Spine.Skeleton board = ladder.pointInstance[4].GetChild(0).GetComponent<SkeletonAnimation>().skeleton;
        Assert.Equal("c40", board.FindSlot("s0").Attachment.Name);
        Assert.Equal("w1", board.FindSlot("weapon").Attachment.Name);

        // No turn left: refused; a refill is bought for 100 gems; a fight spends a turn.
        ladder.BoardCharacter[4].GetComponent<tk2dUIItem>().SimulateClick();
        Assert.Equal("You don't have number battle!", Notice());
        Call(ladder, "OnclickAddTurn");
        Assert.True(ladder.Question.activeSelf);
        Call(ladder, "OnclickOK");
        Until(() => GameManager.numberBattlePVP == 5);
        Assert.Equal(200, (int)GameManager.totalGem);
        Assert.False(ladder.Question.activeSelf);
        ladder.BoardCharacter[4].GetComponent<tk2dUIItem>().SimulateClick();
        Until(() => SceneManager.GetActiveScene().name == "GamePVP");
        Assert.Equal(4, server.Players()[5].turns);
        Assert.Equal(4, GameManager.numberBattlePVP);
        Assert.Equal(new[] { 3, 4, -1, -1, -1, 1, 1 }, GameManager.wearEnemyPVP);
        Assert.Equal(100 + 10 + 220, (int)GameManager.DamagePlayerEnemyPVP);
        Assert.Equal(25 + 11 + 4 * 20, (int)GameManager.ArmorPlayerEnemyPVP);
        Assert.Equal(400 + 20 * 542 + 1576, (int)GameManager.HpPlayerEnemyPVP);

        // The rival is dressed from wearEnemyPVP: weapon tier 1, hat of set 4, wing 1.
        Engine.Step(1f / 60f);
        SkeletonAnimation rival = UnityEngine.Object.FindObjectOfType<EnemyPVP>().GetComponentInChildren<SkeletonAnimation>();
        Assert.Equal("w1", rival.skeleton.FindSlot("weapon").Attachment.Name);
        Assert.Equal("c40", rival.skeleton.FindSlot("s0").Attachment.Name);
        Assert.True(rival.transform.Find("Wing1").gameObject.activeSelf);

        // The fight: attack taps until the rival falls; the win screen swaps the ranks.
        GameObject button = GameObject.Find("BtnAttack");
        GameObject win = UnityEngine.Object.FindObjectOfType<UIPVP>().systemWin;
        for (int i = 0; i < 600 && !win.activeSelf; i++)
        {
            if (i % 20 == 0) EasyTouch.RaiseTouchDown(button, Vector2.zero);
            Engine.Step(1f / 60f);
        }
        Until(() => GameManager.MyRanking == 5);
        Assert.Equal("5", UnityEngine.Object.FindObjectOfType<WinPVP>().textMeshRankPlayer.text);
        Assert.Equal("777", server.Players()[4].userID);
        Assert.Equal("u5", server.Players()[5].userID);
        Assert.Empty(Engine.Errors);
    }

    // ---- job 26: the leaderboard ----

    [Fact]
    public void TheTopListShowsTheServersBestPlayersWithTheirFlags()
    {
        SeedLadder(11, 11);
        Engine.Resources["UI/TopPVP"] = Engine.NewPrefab("TopPVP", go =>
        {
            TopPVP top = go.AddComponent<TopPVP>();
            top.textMeshPower = new tk2dTextMesh[10];
            top.textMeshnameTop = new TextMesh[10];
            top.Flag = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                top.textMeshPower[i] = Add<tk2dTextMesh>("Power" + i, go);
                top.textMeshnameTop[i] = Add<TextMesh>("Name" + i, go);
                top.Flag[i] = Add<FlagsController>("Flag" + i, go).gameObject;
            }
            top.MyFlag = Add<FlagsController>("MyFlag", go).gameObject;
            top.textmeshMyPower = Add<tk2dTextMesh>("MyPower", go);
            top.textMeshMyname = Add<TextMesh>("MyName", go);
            top.textmeshMyRank = Add<tk2dTextMesh>("MyRank", go);
        });
        GameManager.HpPlayer = 2000f;
        GameManager.DamagePlayer = 50;
        GameManager.ArmorPlayer = 30;
        PVPShopController ladder = OpenLadder();
        Until(() => ladder.textMeshRankUse[4].text == "10");

        Call(ladder, "OnclickTop");
        TopPVP board = UnityEngine.Object.FindObjectOfType<TopPVP>();
        Until(() => board.textmeshMyRank.text == "11");
        Assert.Equal("Name1", board.textMeshnameTop[0].text);
        Assert.Equal("Name10", board.textMeshnameTop[9].text);
        Assert.Equal("1000", board.textMeshPower[9].text);
        Assert.Equal("jp", board.Flag[4].GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal("vn", board.Flag[0].GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal("YOU", board.textMeshMyname.text);
        Assert.Equal("380", board.textmeshMyPower.text);
        Assert.Equal("us", board.MyFlag.GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Empty(Engine.Errors);
    }

    // ---- job 27: the rank reward ----

    static RewardPVP OpenReward(PVPShopController ladder)
    {
        Call(ladder, "OnclickReward");
        RewardPVP reward = UnityEngine.Object.FindObjectOfType<RewardPVP>();
        Until(() => !string.IsNullOrEmpty(reward.textMeshReward.text));
        return reward;
    }

    [Fact]
    public void TheRankRewardPaysTheRanksTierOnceADay()
    {
        server.Clock = () => new DateTime(2024, 5, 6, 21, 30, 0);
        SeedLadder(4, 4);
        Engine.Resources["UI/RewardPVP"] = Engine.NewPrefab("RewardPVP", go =>
        {
            RewardPVP reward = go.AddComponent<RewardPVP>();
            reward.btnRecevie = Child(go, "Receive");
            reward.btnRecevie.SetActive(false);
            Button(reward.btnRecevie, go, "OnclickbtnReceive");
            reward.spriteGem = Add<tk2dSprite>("Icon", go);
            reward.textMeshReward = Add<tk2dTextMesh>("Reward", go);
            reward.textMeshRank = Add<tk2dTextMesh>("Rank", go);
            reward.textMeshNoti = Add<tk2dTextMesh>("Note", go);
        });
        GameManager.totalGem = 10;
        PVPShopController ladder = OpenLadder();
        Until(() => ladder.textMeshRankUse[2].text == "3");

        RewardPVP first = OpenReward(ladder);
        Assert.Equal("500", first.textMeshReward.text);
        Assert.True(first.btnRecevie.GetComponent<tk2dUIItem>().SimulateClick());
        Until(() => (int)GameManager.totalGem == 510);
        Assert.Equal("Receive success!", Notice());
        Assert.False(first.btnRecevie.activeSelf);

        UnityEngine.Object.Destroy(first.gameObject);
        RewardPVP again = OpenReward(ladder);
        Assert.False(again.btnRecevie.GetComponent<tk2dUIItem>().SimulateClick());
        Engine.Run(0.2f);
        Assert.Equal(510, (int)GameManager.totalGem);
        Assert.Empty(Engine.Errors);
    }
}
