using System;
using System.Collections.Generic;
using System.IO;
using ES2Types;
using HedgehogTeam.EasyTouch;
using Server;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PvpTests : GameTest
{
    public PvpTests()
    {
        // The fixed clock keeps "today" the same for every test. The server reports version "1.0".
        StartServer("1.0").Clock = () => new DateTime(2024, 5, 6, 10, 0, 0);
        GameManager.key_sound = 0;
        // Every daily reward is claimed: the Shop opens with no popup over it.
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++) GameManager.BonusDailyRewards[i] = 1;
    }

    /// <summary>A tap on the button wired to the method in a window (with that index).</summary>
    static void Press(Component window, string method, int index = 0)
    {
        // Each button in the window must carry an IndexController for this match to work. Inactive
        // buttons are searched too.
        tk2dUIItem button = Array.Find(window.GetComponentsInChildren<tk2dUIItem>(true),
            b => b.SendMessageOnClickMethodName == method && b.GetComponent<IndexController>().index == index);
        Assert.NotNull(button);
        Assert.True(button.SimulateClick());
    }

    static string Notice()
    {
        // One short step so a notice raised by the last tap exists. The method returns null when
        // no notice is shown.
        Engine.Step(0.01f);
        NotificeController n = UnityEngine.Object.FindObjectOfType<NotificeController>();
        return n == null ? null : n.textmesh.text;
    }

    static void WaitNoticeGone()
    {
        // Waiting here makes sure the next Notice() reads a new notice rather than the one still
        // on screen.
        Until(() => UnityEngine.Object.FindObjectOfType<NotificeController>() == null);
    }

    static PvpUser User(string id, string name, int rank, int power = 100, int level = 20, string country = "vn")
    {
        return new PvpUser { userID = id, userName = name, rank = rank, power = power, level = level, country = country };
    }

    // ---- job 24: the PvP hub ----

    // The Shop's PvP button (open past level 15): the PvP window, or null.
    static SystemPVP OpenPvpHub()
    {
        Press(UnityEngine.Object.FindObjectOfType<ShopController>(), "OnclickPVP");
        // Null when the PvP button did not open the hub, for example below the level gate.
        return UnityEngine.Object.FindObjectOfType<SystemPVP>();
    }

    static void TypeName(string name)
    {
        EnterNamePVP prompt = UnityEngine.Object.FindObjectOfType<EnterNamePVP>();
        prompt.textIP.Text = name;
        Press(prompt, "OnclickAccept");
        Engine.Step(0.01f);
    }

    [Fact]
    public void ANewPlayerRegistersANameGetsTheNextRankAndEntersTheLadder()
    {
        server.SavePlayers(new[] { User("1", "Alpha", 1), User("2", "Beta", 2) });
        GameManager.userID = "777";
        GameManager.lvPlayer = 20;
        ItemController sword = Gear(0, 2, new Info { attack = 100 });
        sword.isUse = 1;
        DataController.ItemBags.Add(sword);
        DataController.ItemBags.Add(Gear(1, 3, new Info()));
        Launch("Shop");
        SystemPVP hub = OpenPvpHub();
        Until(() => UnityEngine.Object.FindObjectOfType<EnterNamePVP>() != null);

        // Both bad names are refused, each with its own notice. Only "Hero" is accepted.
        TypeName("abc");
        Assert.Equal("Error!", Notice());
        WaitNoticeGone();
        TypeName("bad#name");
        Assert.Equal("Your name have special characters!", Notice());
        WaitNoticeGone();
        TypeName("Hero");
        // The new player is ranked just after the two seeded players.
        Until(() => GameManager.MyRanking == 3);
        Assert.Equal("Hero", server.Players()[2].userName);
        Assert.Equal("us", server.Players()[2].country);
        // The worn gear is on the save server for the players who fight this one.
        var gear = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataFolder, "ES2PVP", "777.json")))["items"].AsArray();
        // Only the worn sword (levelID 2) is saved. The unworn item with levelID 3 is left out.
        Assert.Equal(2, (int)Assert.Single(gear)["levelID"]);

        EnterLadder(hub);

        // An older version is sent to update; a banned player is stopped; the arena loads.
        server.Version = "2.0";
        hub = OpenPvpHub();
        // Waiting until the hub has loaded the player makes sure it has read the server's version
        // first.
        Until(() => GameManager.Myname == "Hero");
        // MaxClip[9] follows the player's rank, which is the value the rank mission reads.
        Assert.Equal(3, GameManager.MaxClip[9]);
        Press(hub, "OnclickPVP");
        Until(() => MNPopup.Shown.Count == 1);
        Assert.Equal("New Version!", MNPopup.Shown[0].Title);
        List<PvpUser> players = server.Players();
        players[2].ban = 1;
        server.SavePlayers(players);
        hub = OpenPvpHub();
        Until(() => SystemPVP.isBlock == 1);
        Press(hub, "OnclickPVP");
        Assert.Equal("Hack Detected!", MNPopup.Shown[1].Title);
        Press(hub, "OnclickArena");
        Engine.Step(0.01f);
        Assert.Equal("GameArena", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APlayerBelowLevelSixteenIsToldToLevelUp()
    {
        // Level 15 is the highest level that is refused.
        GameManager.lvPlayer = 15;
        Launch("Shop");
        Assert.Null(OpenPvpHub());
        Assert.Equal("Your character must level 15!", Notice());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WithTheServerOutOfReachTheHubSaysSoAndCloses()
    {
        GameManager.userID = "777";
        GameManager.lvPlayer = 20;
        Launch("Shop");
        // This is set after launch and before the hub opens, so the hub's requests go to this
        // address and fail.
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
        OpenPvpHub();
        Until(() => UnityEngine.Object.FindObjectOfType<SystemPVP>() == null);
        Assert.Equal("No internet access!", Notice());
        Assert.Null(UnityEngine.Object.FindObjectOfType<EnterNamePVP>());
        Assert.Empty(Engine.Errors);
    }

    // ---- job 25: the ladder fight ----

    void WriteGear(string userId, List<ItemController> items)
    {
        string folder = Path.Combine(server.DataFolder, "ES2PVP");
        Directory.CreateDirectory(folder);
        var tags = new System.Text.Json.Nodes.JsonObject { ["items"] = ES2Value.ToNode(items) };
        File.WriteAllText(Path.Combine(folder, userId + ".json"), tags.ToJsonString());
    }

    // The ladder u1..uN (u5 from Japan, the others from Vietnam), each with its gear on the save
    // server, and the player "777" at myRank with no turn left today (0: not registered yet).
    void SeedLadder(int count, int myRank)
    {
        List<PvpUser> players = new List<PvpUser>();
        for (int r = 1; r <= count; r++)
        {
            players.Add(User("u" + r, "Name" + r, r, 100 * r, 20, r == 5 ? "jp" : "vn"));
            WriteGear("u" + r, new List<ItemController>());
        }
        // Days since 1970-01-01 by the server's clock. For 2024-05-06 that is 19849. A turnsDay
        // equal to today means today's turns are used up.
        int today = (int)(server.Clock().Date - new DateTime(1970, 1, 1)).TotalDays;
        // Ranks start at 1 and the list starts at 0.
        if (myRank > 0) players[myRank - 1] = new PvpUser { userID = "777", userName = "Hero", rank = myRank, country = "us", turnsDay = today };
        server.SavePlayers(players);
        GameManager.userID = "777";
    }

    static ItemController Gear(int type, int levelID, Info info)
    {
        return new ItemController { typeOfItem = type, levelID = levelID, Information = info };
    }

    // The Shop, its PvP button, then the hub's: the ladder, loading the opponents.
    static PVPShopController OpenLadder()
    {
        Launch("Shop");
        SystemPVP hub = OpenPvpHub();
        Until(() => GameManager.Myname == "Hero");
        return EnterLadder(hub);
    }

    // The hub's button to the ladder, once the ladder has loaded.
    static PVPShopController EnterLadder(SystemPVP hub)
    {
        Press(hub, "OnclickPVP");
        PVPShopController ladder = null;
        Until(() => (ladder = UnityEngine.Object.FindObjectOfType<PVPShopController>()) != null);
        return ladder;
    }

    [Fact]
    public void TheLadderListsTheRanksAboveSpendsATurnAndAWinSwapsTheRanks()
    {
        // With the player at rank 6, the five boards show ranks 1 to 5.
        SeedLadder(7, 6);
        WriteGear("u5", new List<ItemController>
        {
            Gear(1, 4, new Info { armor = 20, hp = 300 }),
            Gear(0, 2, new Info { attack = 100, levelUpgrade = 7 }),
            Gear(5, 1, new Info { armor = 5, hp = 100, attack = 10, crit = 3 }),
        });
        GameManager.totalGem = 300;
        GameManager.totalCoin = 25000;
        GameManager.lvPlayer = 20;
        // A worn sword (weapon 1) that wins the fight.
        ItemController sword = Gear(0, 0, new Info { attack = 2000, hp = 100000 });
        sword.ItemID = 1;
        sword.isUse = 1;
        DataController.ItemBags.Add(sword);
        GameManager.indexItem[0] = 1;
        GameManager.idWeapon = 1;

        PVPShopController ladder = OpenLadder();
        Until(() => ladder.textMeshRankUse[4].text == "5");
        Press(ladder, "OnclickRefresh");
        // The refresh costs 20000 coins: 25000 − 20000 = 5000. The overlay must also be gone
        // before the boards are read.
        Until(() => GameManager.totalCoin == 5000 && GameObject.Find("LoadingPVP(Clone)") == null);
        Assert.Equal(new[] { "Name1", "Name2", "Name3", "Name4", "Name5" }, Array.ConvertAll(ladder.textMeshNameuse, t => t.text));
        Assert.Equal("jp", ladder.flag[4].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Spine.Skeleton board = ladder.pointInstance[4].GetChild(0).GetComponent<SkeletonAnimation>().skeleton;
        Assert.Equal("c40", board.FindSlot("s0").Attachment.Name);
        Assert.Equal("w1", board.FindSlot("weapon").Attachment.Name);

        // No turn left: refused; a refill is bought for 100 gems; a fight spends a turn.
        Press(ladder, "OnclickGame", 4);
        Assert.Equal("You don't have number battle!", Notice());
        Press(ladder, "OnclickAddTurn");
        Assert.True(ladder.Question.activeSelf);
        Press(ladder, "OnclickOK");
        Until(() => GameManager.numberBattlePVP == 5);
        // The refill costs 100 gems (300 − 100 = 200) and restores 5 turns.
        Assert.Equal(200, (int)GameManager.totalGem);
        Assert.False(ladder.Question.activeSelf);
        Press(ladder, "OnclickGame", 4);
        Until(() => SceneManager.GetActiveScene().name == "GamePVP");
        // Index 5 is rank 6, the player's record on the server.
        Assert.Equal(4, server.Players()[5].turns);
        Assert.Equal(4, GameManager.numberBattlePVP);
        Assert.Equal(new[] { 3, 4, -1, -1, -1, 1, 1 }, GameManager.wearEnemyPVP);
        // The rival's totals come from u5's gear file written above.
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
        // At most 600 frames, 10 s at 60 fps, with a touch every 20 frames (three per second). The
        // loop stops as soon as the win panel shows.
        for (int i = 0; i < 600 && !win.activeSelf; i++)
        {
            if (i % 20 == 0) EasyTouch.RaiseTouchDown(button, Vector2.zero);
            Engine.Step(1f / 60f);
        }
        Until(() => GameManager.MyRanking == 5);
        Assert.Equal("5", win.GetComponent<WinPVP>().textMeshRankPlayer.text);
        // A win swaps the places: the player moves to index 4 (rank 5) and u5 moves to index 5.
        Assert.Equal("777", server.Players()[4].userID);
        Assert.Equal("u5", server.Players()[5].userID);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ANewlyRegisteredPlayerFightsOnTheLadderStraightAway()
    {
        // Rank 0 means the player is not registered, so registering gives the next rank after the
        // five seeded players, 6.
        SeedLadder(5, 0);
        GameManager.lvPlayer = 20;
        Launch("Shop");
        SystemPVP hub = OpenPvpHub();
        Until(() => UnityEngine.Object.FindObjectOfType<EnterNamePVP>() != null);
        TypeName("Hero");
        Until(() => GameManager.MyRanking == 6);
        PVPShopController ladder = EnterLadder(hub);
        Until(() => ladder.textMeshRankUse[4].text == "5");
        Press(ladder, "OnclickGame", 4);
        Until(() => SceneManager.GetActiveScene().name == "GamePVP");
        // A newly registered player starts the day with 5 turns, and the fight spends one.
        Assert.Equal((4, 4), (GameManager.numberBattlePVP, server.Players()[5].turns));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ALostFightKeepsTheRanksAndTheMenuButtonReopensTheHub()
    {
        SeedLadder(7, 6);
        List<PvpUser> players = server.Players();
        // A past turnsDay starts a new day, so the fight below leaves 4 of the 5 turns.
        players[5].turnsDay = 0;
        server.SavePlayers(players);
        // u5 wears a strong weapon and the four pieces of set 2 (the set's full bonus: +100 damage).
        List<ItemController> gear = new List<ItemController> { Gear(0, 8, new Info { attack = 3000, levelUpgrade = 12 }) };
        for (int type = 1; type <= 4; type++) gear.Add(Gear(type, 2, new Info()));
        WriteGear("u5", gear);
        // 16 is the lowest level that can enter the hub.
        GameManager.lvPlayer = 16;
        PVPShopController ladder = OpenLadder();
        Until(() => ladder.textMeshRankUse[4].text == "5");
        Assert.NotNull(ladder.pointInstance[4].GetChild(0).Find("Spr1(Clone)"));
        Press(ladder, "OnclickGame", 4);
        Until(() => SceneManager.GetActiveScene().name == "GamePVP");
        Assert.Equal(new[] { 9, 2, 2, 2, 2, -1, 2 }, GameManager.wearEnemyPVP);
        Assert.Equal(3000 + 220 + 100, (int)GameManager.DamagePlayerEnemyPVP);
        Assert.True(GameManager.isFull);

        // The player stands still; the rival's blows end the fight and the lose panel offers the menu.
        UIPVP ui = UnityEngine.Object.FindObjectOfType<UIPVP>();
        WinPVP lose = ui.systemLose.GetComponent<WinPVP>();
        Engine.Step(1f / 60f);
        Assert.True(UnityEngine.Object.FindObjectOfType<EnemyPVP>()._effectSet.activeSelf);
        // Up to 20 s for the rival to win while the player stands still.
        Until(() => lose.systemButton.activeInHierarchy, 20f);
        Assert.False(ui.systemWin.activeSelf);
        Assert.True(GameManager.Stop);
        // A lost fight leaves both ranks in place but still spends a turn.
        Assert.Equal(6, GameManager.MyRanking);
        Assert.Equal("777", server.Players()[5].userID);
        Assert.Equal(4, server.Players()[5].turns);

        Press(lose, "OnclickMenu");
        Until(() => SceneManager.GetActiveScene().name == "Shop" && UnityEngine.Object.FindObjectOfType<SystemPVP>() != null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AtRankOneTheLadderAsksForNoOpponents()
    {
        SeedLadder(3, 1);
        GameManager.lvPlayer = 16;
        PVPShopController ladder = OpenLadder();
        // Half a second is enough for any opponent request to have shown the loading overlay.
        Engine.Run(0.5f);
        Assert.Equal("1", ladder.textMeshrankPlayer.text);
        // At rank 1 there is no one above, so no board accepts a click.
        Assert.All(ladder.BoardCharacter, board => Assert.False(board.GetComponent<tk2dUIItem>().SimulateClick()));
        Assert.All(ladder.pointInstance, point => Assert.Equal(0, point.childCount));
        Assert.Null(GameObject.Find("LoadingPVP(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    // ---- job 26: the leaderboard ----

    [Fact]
    public void TheTopListShowsTheServersBestPlayersWithTheirFlags()
    {
        // The player is 11th of 11, one place outside the ten-name list.
        SeedLadder(11, 11);
        GameManager.lvPlayer = 16;
        PVPShopController ladder = OpenLadder();
        // The fifth board shows rank 10, the one just above the player.
        Until(() => ladder.textMeshRankUse[4].text == "10");

        Press(ladder, "OnclickTop");
        TopPVP board = UnityEngine.Object.FindObjectOfType<TopPVP>();
        Until(() => board.textmeshMyRank.text == "11");
        Assert.Equal("Name1", board.textMeshnameTop[0].text);
        Assert.Equal("Name10", board.textMeshnameTop[9].text);
        // SeedLadder gives power 100 × rank, so rank 10 has 1000.
        Assert.Equal("1000", board.textMeshPower[9].text);
        // Flag[4] belongs to u5, the only player from Japan.
        Assert.Equal("jp", board.Flag[4].GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal("vn", board.Flag[0].GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal("YOU", board.textMeshMyname.text);
        // Level 16 with nothing worn: 10248 health, 180 damage, 75 armour.
        Assert.Equal((1024 + 3 * 180 + 75).ToString(), board.textmeshMyPower.text);
        Assert.Equal("us", board.MyFlag.GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Empty(Engine.Errors);
    }

    // ---- job 27: the rank reward ----

    static RewardPVP OpenReward(PVPShopController ladder)
    {
        Press(ladder, "OnclickReward");
        RewardPVP reward = UnityEngine.Object.FindObjectOfType<RewardPVP>();
        Until(() => !string.IsNullOrEmpty(reward.textMeshReward.text));
        return reward;
    }

    [Fact]
    public void TheRankRewardPaysTheRanksTierOnceADay()
    {
        server.Clock = () => new DateTime(2024, 5, 6, 21, 30, 0);
        // Rank 4 puts rank 3 on the third board.
        SeedLadder(4, 4);
        GameManager.lvPlayer = 16;
        GameManager.totalGem = 10;
        PVPShopController ladder = OpenLadder();
        Until(() => ladder.textMeshRankUse[2].text == "3");

        RewardPVP first = OpenReward(ladder);
        // The tier for rank 4 pays 500 gems: 10 + 500 = 510.
        Assert.Equal("500", first.textMeshReward.text);
        Press(first, "OnclickbtnReceive");
        Until(() => (int)GameManager.totalGem == 510);
        Assert.Equal("Receive success!", Notice());
        Assert.False(first.btnRecevie.activeSelf);

        Press(first, "OnclickClose");
        Engine.Step(0.01f);
        RewardPVP again = OpenReward(ladder);
        // The reward is paid once a day, so reopening the window does not make it claimable again.
        Assert.False(again.btnRecevie.GetComponent<tk2dUIItem>().SimulateClick());
        // This gives any late request time to land before the total is checked.
        Engine.Run(0.2f);
        Assert.Equal(510, (int)GameManager.totalGem);
        Assert.Empty(Engine.Errors);
    }
}
