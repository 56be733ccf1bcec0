using HedgehogTeam.EasyTouch;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class ArenaTests : GameTest
{
    UIArena ui;
    GameObject attackButton;

    // The networked prefabs the arena loads through PhotonNetwork.Instantiate.
    static void RegisterPrefabs()
    {
        GameObject number = TextPrefab("Number");
        Engine.Resources["Network/GamePlay/Player"] = Engine.NewPrefab("Player", go =>
        {
            go.tag = "Player";
            go.AddComponent<PhotonView>();
            go.AddComponent<Rigidbody2D>().gravityScale = 3f;
            Body(go, new Vector2(1f, 2f), false);
            PlayerPVP p = go.AddComponent<PlayerPVP>();
            Sprite[] clothes = Sprites("cloth", 170);
            Sprite[] weapons = Sprites("weapon", 12);
            p.pla = new GameObject[12];
            for (int i = 0; i < p.pla.Length; i++)
            {
                GameObject body = p.pla[i] = Obj("Body" + i, go, false);
                body.AddComponent<SkeletonAnimation>();
                ClothesPVP dress = body.AddComponent<ClothesPVP>();
                dress.Sprite = clothes;
                dress.slot = new[] { "hat", "hair", "hair2", "body", "leg", "leg2", "arm", "body2", "foot", "foot2" };
                body.AddComponent<ExplosionRagdoll2D>();
                if (i > 0)
                {
                    WeaponPVP weapon = body.AddComponent<WeaponPVP>();
                    weapon.SpriteWeapon = new[] { weapons[i] };
                    weapon.slotWeapon = new[] { "weapon" };
                }
                if (i == 2 || i == 4 || i == 5)
                {
                    BowPlayer hands = body.AddComponent<BowPlayer>();
                    hands.attack = hands.attackBow = hands.skillBow = Obj("Hand", body).transform;
                    hands.Special = Obj("Special", body);
                }
            }
            p.Flag = Obj("Flag", go);
            p.Flag.AddComponent<FlagsController>();
            p.TextMeshMyname = Add<TextMesh>("Name", go);
            p._vip = Obj("Vip", go);
            p._effectSet = Obj("SetEffect", go);
            p.HealthClipPlayer = Add<tk2dClippedSprite>("HP", go);
            p.HPBAR = p.HealthClipPlayer.gameObject;
            p.emo = Add<tk2dSprite>("Emo", go);
            p.emo.gameObject.SetActive(false);
            p.Shield = Obj("Shield", go, false);
            p.systemBlood = number;
            p._prefabcombo = Engine.NewPrefab("Combo");
        });
        Engine.Resources["Network/GamePlay/ItemDropPVP"] = Engine.NewPrefab("ItemDropPVP", go =>
        {
            go.AddComponent<PhotonView>();
            go.AddComponent<Rigidbody2D>();
            Body(go, new Vector2(0.5f, 0.5f), false);
            Body(go, new Vector2(0.8f, 0.8f), true);
            ItemDropPVP drop = go.AddComponent<ItemDropPVP>();
            drop.spriteItem = go.AddComponent<tk2dSprite>();
            drop.spriteLight = Add<tk2dSprite>("Light", go);
        });
        Engine.Resources["Network/GamePlay/Mo"] = Engine.NewPrefab("Mo", go => go.AddComponent<PhotonView>());
    }

    // The GameArena scene, wired as the scene wires it.
    void BuildArena()
    {
        Ground(25f, -6.91f, new Vector2(90f, 10f));

        GameObject manager = Obj("ArenaManager");
        manager.AddComponent<PhotonView>();
        manager.AddComponent<ArenaManager>();

        GameObject root = Obj("UIArena");
        root.tag = "UIArena";
        root.AddComponent<PhotonView>();
        ui = root.AddComponent<UIArena>();
        ui.systemPause = Obj("SystemPause", null, false);
        ui.systemWin = Obj("SystemWin", null, false);
        ui.systemLose = Obj("SystemLose", null, false);
        ui.posInstanceBG = Obj("BG").transform;
        ui.AudioClipClip = new[] { AudioClip.Create("Music1", 4410, 1, 44100, false), AudioClip.Create("Music2", 4410, 1, 44100, false) };
        ui.BGMusic_GamePlay = root.AddComponent<AudioSource>();
        ui._txtTime = Add<tk2dTextMesh>("Time", root);
        ui.SpritePing = Add<tk2dSprite>("Ping", root);
        ui._itemDrop = (GameObject)Engine.Resources["Network/GamePlay/ItemDropPVP"];
        ui._joytick = Obj("Joystick", root);
        attackButton = Obj("BtnAttack", ui._joytick);
        attackButton.AddComponent<BtnAttackArena>().controller = ui;
        ui._btnAttack = attackButton;
        SkillBoxes(ui._joytick, out ui.BoxSkill, out ui._layerMaskBlack, out ui._numberCD, out ui._textMeshCD);
        ui._camera = Obj("Camera");
        ui._camera.AddComponent<CameraFollowPVP>().controller = ui;
        ui._lightThumb = Obj("LightThumb", ui._joytick, false);
        ui.pointInstanceCombo = Obj("ComboPoint").transform;
    }

    // The objects kept from the earlier scenes, then GameArena loaded as SystemPVP.OnclickArena does.
    void EnterArena()
    {
        GameManager.Myname = "Tester";
        GameManager.MyCountry = "vn";
        KeptFromEarlierScenes();
        RegisterPrefabs();
        Engine.Scenes["GameArena"] = BuildArena;
        Engine.LoadScene("GameArena");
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
        Random.InitState(3);
        EnterArena();
        Assert.True(Engine.RunUntil(() => ui._player != null, 1f));
        PlayerPVP player = ui._player;
        Assert.True(PhotonNetwork.inRoom && PhotonNetwork.isMasterClient && player.photonView.isMine);
        Engine.Run(1f);
        Assert.Equal("09:59", ui._txtTime.text);
        ItemDropPVP drop = Assert.Single(UnityEngine.Object.FindObjectsOfType<ItemDropPVP>());
        Assert.Equal(0, drop.kind);
        Assert.Equal(GameManager.namespriteWeapon[drop.id], drop.spriteItem.SpriteName);
        int weapon = drop.id + 1;

        ui.MovePlayer(Vector2.right);
        Assert.True(Engine.RunUntil(() => drop == null, 5f));
        Assert.True(player.pla[weapon].activeSelf);
        Assert.False(player.pla[0].activeSelf);
        Assert.Equal(GameManager.nameSkill[weapon][0], ui.BoxSkill[1].GetComponent<tk2dSprite>().SpriteName);
        ui.StopPlayer();
        EasyTouch.RaiseTouchDown(attackButton, Vector2.zero);
        Engine.Run(0.1f);
        Assert.Equal("attack", player.GetComponentInChildren<SkeletonAnimation>().AnimationName);

        // Back out of the drop zone (x 0..49), then the match runs out.
        Engine.Run(1f);
        ui.MovePlayer(Vector2.left);
        Assert.True(Engine.RunUntil(() => player.transform.position.x < -3f, 5f));
        ui.StopPlayer();
        RunToTimeOut();
        Assert.Equal(59, UnityEngine.Object.FindObjectsOfType<ItemDropPVP>().Length);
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
