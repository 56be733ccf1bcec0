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
}
