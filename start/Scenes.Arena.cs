// The online arena and the networked prefabs it spawns (merged into Scenes.cs when done).
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// The online arena: the ground, the room keeper, the match screen (clock, ping, the pad with
    /// the attack button and the jump and skill boxes, the emotions, the pause, win and lose panels).
    /// </summary>
    static void Arena()
    {
        GameObject ground = new GameObject("Ground") { tag = "Platform" };
        ground.transform.position = new Vector3(25f, -6.91f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(90f, 10f);
        new GameObject("ArenaManager", typeof(PhotonView)).AddComponent<ArenaManager>();

        UIArena ui = new GameObject("UIArena", typeof(PhotonView)) { tag = "UIArena" }.AddComponent<UIArena>();
        ui._itemDrop = (GameObject)Engine.Resources["Network/GamePlay/ItemDropPVP"];
        ui._camera = new GameObject("Camera", typeof(Camera));
        ui._camera.AddComponent<CameraFollowPVP>().controller = ui;
        ui._joytick = Blank("Joystick", ui);
        ui._lightThumb = Blank("LightThumb", null, false);
        ui._lightThumb.transform.parent = ui._joytick.transform;
        ui._btnAttack = Blank("BtnAttack", null);
        ui._btnAttack.transform.parent = ui._joytick.transform;
        ui._btnAttack.AddComponent<BtnAttackArena>().controller = ui;
        // Box 0 jumps, boxes 1-3 cast the weapon's skills; each has its dark mask and its countdown.
        string[] boxes = { "Jump", "OnClickSkill1", "OnClickSkill2", "OnClickSkill3" };
        ui.BoxSkill = new GameObject[4];
        ui._layerMaskBlack = new GameObject[4];
        ui._numberCD = new GameObject[4];
        ui._textMeshCD = new tk2dTextMesh[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject box = ui.BoxSkill[i] = Button(ui, boxes[i], 0, ui._joytick);
            ui._layerMaskBlack[i] = Blank("Mask", null, false);
            ui._numberCD[i] = Blank("CD", null, false);
            ui._layerMaskBlack[i].transform.parent = ui._numberCD[i].transform.parent = box.transform;
            ui._textMeshCD[i] = ui._numberCD[i].AddComponent<tk2dTextMesh>();
        }

        // The emotions fold out of their button; each icon can be picked once it has arrived.
        Button(ui, "ShowEmo");
        ui.emotions = new EmotionControll[23];
        for (int i = 0; i < ui.emotions.Length; i++)
        {
            GameObject icon = Blank("Emotion" + i, ui);
            Tap(icon, icon, "ChoiceIcon", i);
            EmotionControll emotion = ui.emotions[i] = icon.AddComponent<EmotionControll>();
            emotion._id = i;
            emotion._arenaUI = ui;
            emotion.indexEmo = new Vector2(i % 6 + 1, i / 6);
            emotion._box = icon.GetComponent<BoxCollider>();
            emotion._box.enabled = false;
        }

        Button(ui, "OnclickPause");
        PauseGameController pause = new GameObject("SystemPause").AddComponent<PauseGameController>();
        pause.SoundOn = Button(pause, "OnclickSoundOn");
        pause.SoundOff = Button(pause, "OnclickSoundOff");
        Button(pause, "OnclickContinue");
        Button(ui, "OnclickMenu", 0, pause.gameObject);
        pause.gameObject.SetActive(false);
        ui.systemPause = pause.gameObject;
        ui.systemWin = Blank("SystemWin", null, false);
        ui.systemLose = Blank("SystemLose", null, false);
        Button(ui, "OnclickMenu", 0, ui.systemWin);
        Button(ui, "OnclickMenu", 0, ui.systemLose);
        Fill(ui, 2);
    }

    /// <summary>The fighter, the arena's drop and the grave that PhotonNetwork spawns from Resources.</summary>
    static void ArenaPrefabs()
    {
        Engine.Resources["Network/GamePlay/Player"] = Engine.NewPrefab("Player", go =>
        {
            go.tag = "Player";
            go.AddComponent<PhotonView>();
            Body(go, 1f, 2f, false);
            go.GetComponent<Rigidbody2D>().gravityScale = 3f;
            PlayerPVP p = go.AddComponent<PlayerPVP>();
            // A body per weapon (0 bare hands), dressed by level: ten parts per level, levels 0-14.
            Sprite[] clothes = new Sprite[150];
            for (int i = 0; i < clothes.Length; i++) clothes[i] = new Sprite { name = "cloth" + i };
            p.pla = new GameObject[12];
            for (int i = 0; i < p.pla.Length; i++)
            {
                GameObject body = p.pla[i] = new GameObject("Body" + i, typeof(SkeletonAnimation), typeof(ExplosionRagdoll2D));
                body.transform.parent = go.transform;
                body.GetComponent<SkeletonAnimation>().skeletonDataAsset = Skeleton("Hero" + i);
                ClothesPVP dress = body.AddComponent<ClothesPVP>();
                dress.Sprite = clothes;
                dress.slot = new[] { "hat", "hair", "hair2", "body", "leg", "leg2", "arm", "body2", "foot", "foot2" };
                if (i > 0)
                {
                    WeaponPVP weapon = body.AddComponent<WeaponPVP>();
                    weapon.SpriteWeapon = new[] { new Sprite { name = "weapon" + i } };
                    weapon.slotWeapon = new[] { "weapon" };
                }
                if (i == 2 || i == 4 || i == 5) Fill(body.AddComponent<BowPlayer>());
                body.SetActive(false);
            }
            p.Flag = new GameObject("Flag", typeof(FlagsController));
            p.Flag.transform.parent = go.transform;
            p.TextMeshMyname = Blank("Name", p).AddComponent<TextMesh>();
            p.HealthClipPlayer = Blank("HP", p).AddComponent<tk2dClippedSprite>();
            p.HPBAR = p.HealthClipPlayer.gameObject;
            p.emo = Blank("Emo", p, false).GetComponent<tk2dSprite>();
            p.Shield = Blank("Shield", p, false);
            p.EffDualBlade = Blank("EffDualBlade", p, false);
            p.systemBlood = Number(0);
            p._prefabcombo = Prefab<Combo>();
            // The weapons' shots and blasts, as the hero's.
            p.Bow = Bullet("Arrow", 0, 0.5f);
            p.BowSpecial = Bullet("ArrowSpecial", 4, 0.6f);
            p.S1Bow = Bullet("ArrowRain", 1, 0.6f, true);
            p.S2Bow = Bullet("ArrowStorm", 3, 3f);
            p.S3Bow = Bullet("ArrowWind", 2, 1f);
            p.skill1Mage = Bullet("MageBolt", 4, 0.6f, true);
            p.skill2Mage = Bullet("Phoenix", 5, 1f, true);
            p.skillSword = Bullet("SwordWave", 6, 1f, true);
            p.EffBlade = Bullet("Blade", 7, 1f);
            p.skillHammer = Bullet("HammerQuake", 8, 1.5f);
            p.Tornado = Bullet("Tornado", 9, 1f);
            p._vip = Blank("Vip", p);
            p._effectSet = Blank("SetEffect", p);
        });
        Engine.Resources["Network/GamePlay/ItemDropPVP"] = Engine.NewPrefab("ItemDropPVP", go =>
        {
            go.AddComponent<PhotonView>();
            // A solid box that lands on the ground and a larger trigger that a fighter walks into.
            Body(go, 0.5f, 0.5f, false);
            BoxCollider2D reach = go.AddComponent<BoxCollider2D>();
            reach.size = new Vector2(0.8f, 0.8f);
            reach.offset = new Vector2(0f, 0.4f);
            reach.isTrigger = true;
            ItemDropPVP drop = go.AddComponent<ItemDropPVP>();
            drop.spriteItem = go.AddComponent<tk2dSprite>();
            drop.spriteLight = Blank("Light", drop).GetComponent<tk2dSprite>();
        });
        Engine.Resources["Network/GamePlay/Mo"] = Engine.NewPrefab("Mo", go => go.AddComponent<PhotonView>().gameObject.AddComponent<tk2dSprite>());
    }
}
