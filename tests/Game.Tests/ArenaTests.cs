using HedgehogTeam.EasyTouch;
using Spine.Unity;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class ArenaTests : GameTest
{
    UIArena ui;

    // GameArena as SystemPVP.OnclickArena opens it, the name and country from the PvP server's rank reply.
    void EnterArena()
    {
        GameManager.Myname = "Tester";
        GameManager.MyCountry = "vn";
        Launch("GameArena");
        ui = Object.FindObjectOfType<UIArena>();
    }

    // The emotion icon that picks emotion id.
    static tk2dUIItem Icon(int id)
    {
        foreach (tk2dUIItem item in Object.FindObjectsOfType<tk2dUIItem>())
            if (item.SendMessageOnClickMethodName == "ChoiceIcon" && item.GetComponent<IndexController>().index == id) return item;
        return null;
    }

    // Frames of half a second until the clock has run out.
    void RunToTimeOut()
    {
        for (int i = 0; i < 2 * 610 && ui._txtTime.text != "00:00"; i++) Engine.Step(0.5f);
        Engine.Run(1.5f);
    }

    [Fact]
    public void JoiningSpawnsTheFighterWhoPicksUpTheMastersDropsAndWinsAtTimeOut()
    {
        EnterArena();
        Random.InitState(8);
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        PlayerPVP player = ui._player;
        Assert.True(PhotonNetwork.inRoom && PhotonNetwork.isMasterClient && player.photonView.isMine);
        Assert.Equal("Tester", player.TextMeshMyname.text);
        Engine.Run(1f);
        Assert.Equal("09:59", ui._txtTime.text);
        ItemDropPVP drop = Assert.Single(Object.FindObjectsOfType<ItemDropPVP>());
        Assert.Equal(0, drop.kind);
        Assert.Equal(GameManager.namespriteWeapon[drop.id], drop.spriteItem.SpriteName);
        int weapon = drop.id + 1;

        ui.MovePlayer(Vector2.right);
        Assert.True(Engine.RunUntil(() => drop == null, 5f));
        Assert.True(player.pla[weapon].activeSelf);
        Assert.False(player.pla[0].activeSelf);
        Assert.Equal(GameManager.nameSkill[weapon][0], ui.BoxSkill[1].GetComponent<tk2dSprite>().SpriteName);
        ui.StopPlayer();
        EasyTouch.RaiseTouchDown(ui._btnAttack, Vector2.zero);
        Engine.Run(0.1f);
        Assert.Equal("attack", player.GetComponentInChildren<SkeletonAnimation>().AnimationName);

        // Back out of the drop zone (x 0..49), then the match runs out.
        Engine.Run(1f);
        ui.MovePlayer(Vector2.left);
        Assert.True(Engine.RunUntil(() => player.transform.position.x < -3f, 5f));
        ui.StopPlayer();
        RunToTimeOut();
        Assert.Equal(59, Object.FindObjectsOfType<ItemDropPVP>().Length);
        Assert.Equal(1, PhotonNetwork.room.CustomProperties["TimeOut"]);
        Assert.True(ui.systemWin.activeSelf);
        Assert.False(ui.systemLose.activeSelf);
        Assert.False(ui._joytick.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    // With keepLoaderInMemory off, the fighter's bodies drop their attachment loaders once dressed,
    // and the hat is the second dressing.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AHatFromADropIsWornInItsSlotAndRaisesTheFightersHealth(bool keepLoaders)
    {
        EnterArena();
        foreach (ClothesPVP body in ((GameObject)Resources.Load("Network/GamePlay/Player")).GetComponentsInChildren<ClothesPVP>(true))
            body.keepLoaderInMemory = keepLoaders;
        Random.InitState(12);
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        PlayerPVP player = ui._player;
        Engine.Run(1f);
        ItemDropPVP drop = Assert.Single(Object.FindObjectsOfType<ItemDropPVP>());
        Assert.Equal(1, drop.kind);
        Assert.Equal(2, drop.id);
        Assert.Equal(3, drop.type);
        Assert.Equal(GameManager.namespriteHead[2], drop.spriteItem.SpriteName);
        Assert.Equal(GameManager.colorLight[drop.type], drop.spriteLight.color);

        ui.MovePlayer(Vector2.right);
        Assert.True(Engine.RunUntil(() => drop == null, 5f));
        ui.StopPlayer();
        Assert.True(player.pla[0].activeSelf);
        Assert.Equal("cloth20", player.pla[0].GetComponent<SkeletonAnimation>().skeleton.FindSlot("hat").Attachment.Name);
        // 6 x 2000, and a level 2 hat of colour 3 adds 1.2^2 x 300 x 1.5.
        Assert.Equal(12648f, player.HealthMaxPlayer);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AWeaponPickedUpAfterTheCardsPutsTheCardThrowerAway()
    {
        EnterArena();
        Random.InitState(1923);
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        PlayerPVP player = ui._player;
        Engine.Run(11f);
        ItemDropPVP[] drops = Object.FindObjectsOfType<ItemDropPVP>();
        // Weapon 11 (the cards) at x 0, then weapon 6 at x 9.
        Assert.Equal(2, drops.Length);
        Assert.True(drops[0].kind == 0 && drops[0].id == 10 && drops[1].kind == 0 && drops[1].id == 5);
        ui.MovePlayer(Vector2.right);
        Assert.True(Engine.RunUntil(() => drops[1] == null, 5f));
        ui.StopPlayer();
        Assert.True(player.pla[6].activeSelf);
        Assert.False(player.pla[11].activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheHookOfWeaponTenReachesAnotherPlayersFighter()
    {
        EnterArena();
        Random.InitState(209);
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        PlayerPVP player = ui._player;
        Engine.Run(1f);
        // Weapon 10 (the hook) at x 8.
        ItemDropPVP drop = Assert.Single(Object.FindObjectsOfType<ItemDropPVP>());
        Assert.Equal((0, 9), (drop.kind, drop.id));
        ui.MovePlayer(Vector2.right);
        Assert.True(Engine.RunUntil(() => drop == null, 5f));
        ui.StopPlayer();
        Assert.True(player.pla[10].activeSelf);

        // A second player's fighter, spawned by its own client (actor 2), stands just ahead.
        GameObject other = Object.Instantiate((GameObject)Resources.Load("Network/GamePlay/Player"), player.transform.position + new Vector3(2f, 0f, 0f), Quaternion.identity);
        other.GetComponent<PhotonView>().viewID = 2001;
        Engine.Step(1f / 60f);
        Assert.Equal("PlayerPVP", other.tag);
        Assert.Contains(other, GameManager.AllEnemy);

        // The combo's second blow hooks ("attackM") whoever stands in reach.
        SkeletonAnimation body = player.GetComponentInChildren<SkeletonAnimation>();
        bool hooked = false;
        for (int i = 0; i < 180 && !hooked; i++)
        {
            if (i % 20 == 0) EasyTouch.RaiseTouchDown(ui._btnAttack, Vector2.zero);
            Engine.Step(1f / 60f);
            hooked = body.AnimationName == "attack2";
        }
        Assert.True(hooked);
        Engine.Run(0.5f);
        Assert.NotEmpty(Object.FindObjectsOfType<TextmeshBlood>());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFighterKilledByTheOpponentsBlowsLosesAndTheTimeOutDoesNotMakeItAWin()
    {
        EnterArena();
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        PlayerPVP player = ui._player;
        // The opponent's blows arrive as its client sends them.
        for (int blow = 0; blow < 6; blow++) player.get_HitPlayerPVP(2000, null);
        Assert.Equal(0f, player.HealthMaxPlayer);
        Assert.True(player.HPBAR.activeSelf);
        player.get_HitPlayerPVP(2000, null);
        Assert.False(player.HPBAR.activeSelf);
        Assert.True(Engine.RunUntil(() => ui.systemLose.activeSelf, 5f));
        Assert.Equal(player.transform.position, GameObject.Find("Mo(Clone)").transform.position);
        Assert.False(ui._joytick.activeSelf);
        RunToTimeOut();
        Assert.False(ui.systemWin.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EmotionsFoldOutAndThePickedOneShowsOverTheFighterForThreeSeconds()
    {
        EnterArena();
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        PlayerPVP player = ui._player;
        Assert.False(Icon(4).SimulateClick());
        Tap("ShowEmo");
        Assert.False(Icon(4).SimulateClick());
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(3.5f, 0f, 0f), Icon(4).transform.localPosition);
        Assert.True(Icon(4).SimulateClick());
        Assert.True(player.emo.gameObject.activeSelf);
        Assert.Equal("big_smile", player.emo.SpriteName);
        Engine.Run(0.6f);
        Assert.Equal(Vector3.zero, Icon(4).transform.localPosition);
        Assert.False(Icon(4).SimulateClick());
        Engine.Run(2f);
        Assert.True(player.emo.gameObject.activeSelf);
        Engine.Run(0.5f);
        Assert.False(player.emo.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BareHandsCastTheFirstSkillNotTheThirdAndItsBoxWaitsOutTheCooldown()
    {
        EnterArena();
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        Engine.Run(0.5f);
        SkeletonAnimation body = ui._player.GetComponentInChildren<SkeletonAnimation>();
        Assert.False(tk2dUIItem.FindWiredTo("OnClickSkill3").SimulateClick());
        Tap("OnClickSkill1");
        Engine.Run(0.1f);
        Assert.Equal("skill1", body.AnimationName);
        Assert.True(ui._layerMaskBlack[1].activeSelf);
        Assert.False(tk2dUIItem.FindWiredTo("OnClickSkill1").SimulateClick());
        Engine.Run(2.5f);
        Assert.Equal("6", ui._textMeshCD[1].text);
        Engine.Run(6f);
        Assert.False(ui._layerMaskBlack[1].activeSelf);
        Assert.Equal("idle", body.AnimationName);
        Assert.True(tk2dUIItem.FindWiredTo("OnClickSkill1").SimulateClick());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PausingStopsTheGameTheMenuLeavesTheRoomAndTheNextVisitStartsANewMatch()
    {
        EnterArena();
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        Tap("OnclickPause");
        Assert.True(ui.systemPause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Tap("OnclickContinue");
        Assert.False(ui.systemPause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Tap("OnclickPause");
        Tap("OnclickMenu");
        Engine.Run(0.1f);
        Assert.Equal("Shop", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(PhotonNetwork.inRoom);

        // Back through the PvP hub, still connected: a new room and a new match.
        Engine.LoadScene("GameArena");
        ui = Object.FindObjectOfType<UIArena>();
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        Assert.True(PhotonNetwork.inRoom);
        Engine.Run(0.5f);
        Assert.Equal("10:00", ui._txtTime.text);
        Assert.Empty(Engine.Errors);
    }
}
