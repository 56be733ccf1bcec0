// Every scene of the game, the prefabs the scripts load and the Spine keyframes the art would bring,
// built with just the objects and references their scripts use; the start and the tests load them from here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

static class Scenes
{
    public static void Register()
    {
        Engine.SceneList.AddRange(new[] { "Menu", "LoadingShop", "Shop", "Loading", "LoadingGamePlay", "SelectMap", "GamePlay", "GamePVP", "GameArena" });
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["LoadingShop"] = () => Loading(2);
        Engine.Scenes["Loading"] = () => Loading(0);
        Engine.Scenes["LoadingGamePlay"] = () => Loading(1);
        Engine.Scenes["SelectMap"] = SelectMap;
        Engine.Scenes["Shop"] = Shop;
        ShopPrefabs();
        Heroes();
        Fight();
        ForgeKeys();
        Pvp();
        Engine.Scenes["GameArena"] = Arena;
        ArenaPrefabs();
    }

    /// <summary>
    /// Points the game's web requests at the server stand-in, as a host on this machine does:
    /// GAME_SERVER, and its proxy as WebRequest's proxy (the connection check's page).
    /// </summary>
    public static void UseServer(Server.GameServer server)
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
        System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy(server.ProxyUrl);
    }

    /// <summary>The objects of the first scene that live on through every scene (and the catalogues).</summary>
    public static void Persistent()
    {
        new GameObject("SaveGameController").AddComponent<SaveGameController>();
        DataController data = new GameObject("DataController").AddComponent<DataController>();
        data.textAssetInstance = TextAsset.FromFile(Path.Combine(AppContext.BaseDirectory, "Data", "weapon.json"));
        data.textAssetjewel = TextAsset.FromFile(Path.Combine(AppContext.BaseDirectory, "Data", "jewel.json"));
        GameObject music = new GameObject("AudioController") { tag = "Audio" };
        AudioController sound = music.AddComponent<AudioController>();
        sound.BGmusic = music.AddComponent<AudioSource>();
        Fill(sound);
        new GameObject("SaveServerManager").AddComponent<SaveServerManager>();
        new GameObject("AdsVideoController").AddComponent<AdsVideoController>();
    }

    /// <summary>The login menu: the sign-in dialog (hidden once a choice was saved) and the tap to start.</summary>
    static void Menu()
    {
        Persistent();
        MenuController menu = new GameObject("MenuController").AddComponent<MenuController>();
        DemonSave save = new GameObject("DemonSave").AddComponent<DemonSave>();
        menu._saveServerController = save;
        menu._btnUser = save._btnUser = Button(menu, "OpenDialogLogin");
        save._loadingLogin = Blank("LoadingLogin", null, false);
        DialogLogin dialog = Fill(new GameObject("DialogLogin").AddComponent<DialogLogin>());
        dialog.gameObject.SetActive(false);
        menu._dialogLogin = dialog.gameObject;
        foreach (string login in new[] { "LoginWithGuest", "LoginWithFB", "LoginWithGG" }) Button(menu, login, 0, dialog.gameObject);
        Button(menu, "OnTapStart");
    }

    static void Loading(int typeOfLoading)
    {
        LoadingController loading = new GameObject("LoadingController").AddComponent<LoadingController>();
        loading.typeOfLoading = typeOfLoading;
        loading.clipBar = new GameObject("ClipBar").AddComponent<tk2dClippedSprite>();
        loading._bgLoading = new GameObject("BgLoading").AddComponent<tk2dSprite>();
    }

    /// <summary>The menu hub and the panels its buttons open (closed until opened).</summary>
    static void Shop()
    {
        ShopController shop = new GameObject("ShopController") { tag = "Shop" }.AddComponent<ShopController>();
        GameObject notice = (GameObject)Engine.Resources["UI/Notifice"];

        shop.btnBag = Button(shop, "OnClickBag");
        shop.btnUpgrade = Button(shop, "OnclickUpgrade");
        shop.btnCraft = Button(shop, "OnclickCraft");
        shop.btnRate = Button(shop, "OpenRate");
        shop.btnPlay = Button(shop, "OnclickPlay");
        shop.btnRank = Button(shop, "ShowRank");
        shop.btnGift = Button(shop, "OnclickGift");
        shop.btnGiftCode = Button(shop, "OnclickGiftCode");
        shop.btnSettingBottom = Button(shop, "OnclickSettingBottom");
        foreach (string tap in new[] { "OnclickShop", "OnclickPet", "OnclickMission", "OnclickPVP", "Restore" }) Button(shop, tap);
        shop.arrButtonAdd = new[] { Button(shop, "OnClickAdd"), Button(shop, "OnClickAdd") };

        PlayerMenu hero = new GameObject("Player").AddComponent<PlayerMenu>();
        hero.BGChe = Blank("BGChe", hero, false);
        hero.gameObject.AddComponent<PickPlayer>();
        shop.Player = hero.gameObject;
        shop._pets = new[] { Blank("Pet0", shop), Blank("Pet1", shop), Blank("Pet2", shop) };
        shop._pets[2].AddComponent<SkeletonAnimation>();
        shop.manTutorial = Prefab<ManTutorialController>();
        shop.Tutorial = Hand();
        shop.HandTutorial = Engine.NewPrefab("HandTutorial", go => go.AddComponent<tk2dSprite>());
        shop.SystemGift = Prefab<SystemGift>(null, g =>
        {
            foreach (string tap in new[] { "OnclickOK", "OnclickNoThanks", "OnclickClose" }) Button(g, tap);
            g.bonusGem = Blank("BonusGem", g, false);
            g.bonusCoin = Blank("BonusCoin", g, false);
            g.bonusJewels = Blank("BonusJewels", g, false);
        });

        // The shop window: tab 0 the refresh shop, 1 gems and coins, 2 chests, 3 sets, 4 VIP.
        SystemShopController window = Panel<SystemShopController>("SystemShop");
        SystemItemController items = Panel<SystemItemController>("SystemItem", window);
        items.ShopCon = shop;
        items.Notifice = notice;
        items.ItemRf = Prefab<ItemRefresh>("OnclickMySeft");
        items.btnBuy = new GameObject[5];
        for (int i = 0; i < 5; i++) items.btnBuy[i] = Button(items, "OnclickBuyItem", i);
        Button(items, "Onclickrefresh");
        SystemGemCoin gemCoin = Panel<SystemGemCoin>("SystemGemCoin", window);
        gemCoin.ShopCon = shop;
        for (int i = 0; i < 5; i++) { Button(gemCoin, "OnclickExchangeCoin", i); Button(gemCoin, "OnclickBuyGem", i); }
        SystemChestController chests = Panel<SystemChestController>("SystemChest", window);
        chests.tag = "Chest";
        chests.ShopCon = shop;
        chests.Notifice = notice;
        chests.Bonus = Prefab<BonusChest>(null, b =>
        {
            b.ItemBonus = Prefab<ItemBonus>();
            b.JewelBonus = Prefab<JewelBonus>();
            b.Btn = Button(b, "OnclickOK");
            b.Btn.SetActive(false);
        });
        for (int i = 0; i < 6; i++) { Button(chests, "OnclickOpenOneChest", i); Button(chests, "OnclickOpenTenChest", i); }
        SystemSetController sets = Panel<SystemSetController>("SystemSet", window);
        sets.Notifice = notice;
        for (int i = 0; i < 10; i++) Button(sets, "OnClickBuy", i);
        SystemVIP vip = Panel<SystemVIP>("SystemVIP", window);
        vip.Notifice = notice;
        vip.btnBuy = Button(vip, "OnclickBuyVIP");
        window.systemAllShop = new[] { items.gameObject, gemCoin.gameObject, chests.gameObject, sets.gameObject, vip.gameObject };
        for (int i = 0; i < 5; i++) Button(window, "OnclickBtnAllShop", i);
        Button(window, "OnclickClose");
        shop.SystemShop = window.gameObject;

        // The bag and the item dialog (kept open off-screen; icons find it by its tag).
        SystemBagController bag = Panel<SystemBagController>("SystemBag");
        bag.Item = Prefab<InfoItemController>("OnclickItem", i => i.tag = "ItemNotUse");
        bag.ItemUse = Prefab<ItemInUse>("OnclickMyseft");
        bag.infoPlayer = HeroPreview(bag);
        Fill(bag, 40);
        shop.SystemBag = bag.gameObject;
        DialogInfomationItem info = new GameObject("Info") { tag = "Info" }.AddComponent<DialogInfomationItem>();
        info.transform.position = new Vector3(100, 0, 0);
        info.systemBag = bag;
        info.ShopCon = shop.gameObject;
        info.Notifice = notice;
        info.jewel = Prefab<JewelEquiped>();
        info.BtnItemNotUse = Blank("BtnItemNotUse", info, false);
        info.BtnItemUse = Blank("BtnItemUse", info, false);
        info.noti = Blank("Noti", info, false);
        Button(info, "OnclickEquip", 0, info.BtnItemNotUse);
        Button(info, "OnclickSell", 0, info.BtnItemNotUse);
        Button(info, "OnclickUnEquip", 0, info.BtnItemUse);
        Button(info, "OnclickOK", 0, info.noti);
        Button(info, "OnclickNo", 0, info.noti);
        Button(info, "OnTap");
        Fill(info);

        // The forge: upgrade (tab 0), socket jewels (1), fuse jewels (2).
        shop.systemUpgrade = Forge(shop, notice);

        SystemPet pets = Panel<SystemPet>("SystemPet");
        pets.btnBuy = new GameObject[3];
        pets.btnUpgrade = new GameObject[3];
        for (int i = 0; i < 3; i++) { pets.btnBuy[i] = Button(pets, "OnclickBuy", i); pets.btnUpgrade[i] = Button(pets, "OnclickUprade", i); }
        Button(pets, "OnclickClose");
        Fill(pets, 3);
        shop._systemPet = pets.gameObject;
        Giftcode giftcode = Panel<Giftcode>("SystemGiftCode");
        giftcode.Notifice = notice;
        giftcode._systemPet = pets;
        giftcode.textIP = Fill(Blank("TextInput", giftcode).AddComponent<tk2dUITextInput>());
        giftcode.texhMeshCode = giftcode.textIP.inputLabel;
        // The reward popup shows the icon of the code's index.
        giftcode.systemBonusGiftCode = Prefab<BonusGiftCode>("OnclickOK", b =>
        {
            b.Bonus = new GameObject[GameManager.codeGame.Length];
            for (int i = 0; i < b.Bonus.Length; i++) b.Bonus[i] = Blank("Bonus" + i, b, false);
        });
        Button(giftcode, "OnclickAccept");
        Button(giftcode, "Onclickfanpage");
        Button(giftcode, "OnclickClose");
        shop.SystemGiftCode = giftcode.gameObject;

        InappController inapp = new GameObject("InappController").AddComponent<InappController>();
        inapp._systemSetController = sets;
        inapp._systemVip = vip;
        inapp._systemPet = pets;
        Fill(inapp);

        Fill(shop, 3);
        foreach (Component panel in panels) Fill(panel);
        panels.Clear();
    }

    // ---- parts ----

    static readonly List<Component> panels = new List<Component>();

    /// <summary>A closed panel (its scripts wake when a button opens it), under parent if given; filled at the end.</summary>
    static T Panel<T>(string name, Component parent = null) where T : Component
    {
        T panel = new GameObject(name).AddComponent<T>();
        if (parent != null) panel.transform.parent = parent.transform;
        panel.gameObject.SetActive(false);
        panels.Add(panel);
        return panel;
    }

    /// <summary>A prefab (a sprite) holding the script T with its references filled, optionally a button sending tap to itself.</summary>
    static GameObject Prefab<T>(string tap = null, Action<T> setup = null) where T : Component
    {
        return Engine.NewPrefab(typeof(T).Name, go =>
        {
            go.AddComponent<tk2dSprite>();
            T script = go.AddComponent<T>();
            if (setup != null) setup(script);
            Fill(script);
            if (tap != null) Tap(go, go, tap, 0);
        });
    }

    /// <summary>A button (a child of the target, or of under) that sends method to the target's object, with its index.</summary>
    static GameObject Button(Component target, string method, int index = 0, GameObject under = null)
    {
        GameObject go = Blank(method + (index > 0 ? index.ToString() : ""), target);
        if (under != null) go.transform.parent = under.transform;
        Tap(go, target.gameObject, method, index);
        return go;
    }

    static void Tap(GameObject go, GameObject target, string method, int index)
    {
        if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>();
        go.AddComponent<IndexController>().index = index;
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
    }

    /// <summary>A closed pause panel: the sound switch, continue, and the way to the menu, sent to the scene's controller.</summary>
    static GameObject Pause(Component menu)
    {
        PauseGameController pause = new GameObject("SystemPause").AddComponent<PauseGameController>();
        pause.SoundOn = Button(pause, "OnclickSoundOn");
        pause.SoundOff = Button(pause, "OnclickSoundOff");
        Button(pause, "OnclickContinue");
        Button(menu, "OnclickMenu", 0, pause.gameObject);
        pause.gameObject.SetActive(false);
        return pause.gameObject;
    }

    /// <summary>The four skill boxes of a fight's pad (jump, skills 1-3): buttons under the pad sending the methods to the target, each with its hidden dark mask and countdown.</summary>
    static void SkillBoxes(Component target, string[] methods, GameObject pad, out GameObject[] boxes, out GameObject[] masks, out GameObject[] countdowns, out tk2dTextMesh[] texts)
    {
        boxes = new GameObject[4];
        masks = new GameObject[4];
        countdowns = new GameObject[4];
        texts = new tk2dTextMesh[4];
        for (int i = 0; i < 4; i++)
        {
            boxes[i] = Button(target, methods[i], 0, pad);
            masks[i] = Blank("Mask", boxes[i].transform, false);
            countdowns[i] = Blank("Countdown", boxes[i].transform, false);
            texts[i] = countdowns[i].AddComponent<tk2dTextMesh>();
        }
    }

    /// <summary>A jewel slot a dragged jewel is dropped on (found by a 2D ray).</summary>
    static GameObject Socket(Component parent, int index, string tag)
    {
        GameObject go = Blank((tag ?? "BoxJewel") + index, parent);
        if (tag != null) go.tag = tag;
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<IndexJewels>().indexPos = index;
        return go;
    }

    /// <summary>A blank object (a sprite with a collider) for what a script only shows, hides, moves or tints.</summary>
    static GameObject Blank(string name, Component parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<tk2dSprite>();
        go.AddComponent<BoxCollider>();
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>Blank sprites named prefix0, prefix1, ... (art the scripts pick by index).</summary>
    static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = prefix + i };
        return sprites;
    }

    /// <summary>
    /// Gives every unset public reference of a script to an engine or tk2d part (objects,
    /// transforms, sprites, texts, sounds; arrays get n) a blank child of its own.
    /// </summary>
    static T Fill<T>(T script, int n = 8) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (f.GetValue(script) != null || t.Assembly != typeof(GameObject).Assembly) continue;
            if (t != typeof(GameObject) && t != typeof(AudioClip) && !typeof(Component).IsAssignableFrom(t)) continue;
            Array array = Array.CreateInstance(t, f.FieldType.IsArray ? n : 1);
            for (int i = 0; i < array.Length; i++)
            {
                string name = f.Name + (f.FieldType.IsArray ? i.ToString() : "");
                if (t == typeof(AudioClip)) { array.SetValue(AudioClip.Create(name, 4410, 1, 44100, false), i); continue; }
                GameObject go = Blank(name, script);
                array.SetValue(t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t), i);
            }
            f.SetValue(script, f.FieldType.IsArray ? array : array.GetValue(0));
        }
        return script;
    }

    // ---- the menu hub's popups and the bag's hero preview ----

    /// <summary>The popups the hub loads from Resources: notices, the loading veil, daily rewards and missions.</summary>
    static void ShopPrefabs()
    {
        GameObject notice = Prefab<NotificeController>();
        Engine.Resources["UI/Notifice"] = notice;
        Engine.Resources["UI/LoadingPVP"] = Engine.NewPrefab("LoadingPVP", go => go.AddComponent<DestroyLoading>());

        // A day's reward per box, claimed by its button (index = day).
        Engine.Resources["UI/DailyRewards"] = Prefab<DailyRewards>(null, d =>
        {
            d.Notifice = notice;
            d.Board = Blank("Board", d);
            d.btnGet = new GameObject[28];
            d.received = new GameObject[28];
            for (int i = 0; i < 28; i++)
            {
                d.btnGet[i] = Button(d, "GetBonus", i, d.Board);
                d.received[i] = Blank("Received" + i, d.Board.transform);
            }
            Button(d, "OnclickClose", 0, d.Board);
        });

        // The main tab holds main missions 0-9 (9, the best PvP rank, counts down), the daily tab
        // daily missions 0-7 (7: the other seven done), with the goals the hub counts them by.
        int[][] tiers =
        {
            new[] { 100, 500, 2000, 5000, 20000 }, new[] { 5, 10, 15, 25, 35 }, new[] { 1, 10, 25, 50, 100 },
            new[] { 5, 10, 30, 60, 90 }, new[] { 10, 20, 50, 100, 500 }, new[] { 5, 20, 100, 500, 1000 },
            new[] { 20000, 50000, 100000, 250000, 500000 }, new[] { 2, 7, 30, 70, 120 },
            new[] { 5, 20, 50, 100, 200 }, new[] { 500, 200, 100, 50, 10 }
        };
        int[] dailyGoals = { 3, 5, 10, 2, 200, 5, 5, 7 };
        Engine.Resources["UI/SystemMission"] = Prefab<SystemMissionController>(null, m =>
        {
            m.Notifice = notice;
            m.Board = Blank("Board", m);
            m.btnMainOFF = Button(m, "OnclickMainQuest", 0, m.Board);
            m.btnDailyOFF = Button(m, "OnclickDailyQuest", 0, m.Board);
            Button(m, "OnclickClose", 0, m.Board);
            m.SystemMainQuest = Blank("Main", m.Board.transform, false);
            m.systemDailyQUest = Blank("Daily", m.Board.transform, false);
            for (int i = 0; i < tiers.Length; i++)
            {
                BonusMisson mission = Blank("Mission" + i, m.SystemMainQuest.transform).AddComponent<BonusMisson>();
                mission.typeOfMission = i;
                mission.maxClip = tiers[i];
                mission.CoinReceive = new[] { 1000, 2000, 5000, 10000, 50 };
                mission.buttonReceive = Button(mission, "OnclickReceive");
                Fill(mission);
            }
            for (int i = 0; i < dailyGoals.Length; i++)
            {
                BonusMissionDaily daily = Blank("Daily" + i, m.systemDailyQUest.transform).AddComponent<BonusMissionDaily>();
                daily.typeOfMission = i;
                daily.maxClip = dailyGoals[i];
                daily.buttonReceive = Button(daily, i == 7 ? "OnclickreceiAll" : "OnclickReceive");
                Fill(daily);
            }
        });
    }

    /// <summary>The bag's hero preview: the hero of each weapon (0-12) dressed in the worn armour and wings.</summary>
    static InfoPlayerController HeroPreview(Component bag)
    {
        InfoPlayerController preview = Blank("InfoPlayer", bag).AddComponent<InfoPlayerController>();
        preview.InfoPlayer = new GameObject[13];
        for (int i = 0; i < 13; i++)
        {
            GameObject hero = preview.InfoPlayer[i] = Blank("Hero" + i, preview);
            hero.AddComponent<SkeletonAnimation>();
            EquipmentClothsController clothes = hero.AddComponent<EquipmentClothsController>();
            // Ten slots, and ten sprites of them for each of the 17 armour levels.
            clothes.slot = new string[10];
            for (int s = 0; s < 10; s++) clothes.slot[s] = "slot" + s;
            clothes.Sprite = Sprites("armour", 170);
            clothes.spriteNull = new Sprite { name = "none" };
            Fill(clothes, 17);
        }
        return preview;
    }

    // ---- the forge of the Shop scene and the keyframes of its skeletons ----

    /// <summary>
    /// The forge window (closed; the shop's Upgrade and Craft open it): three tabs, the worn items,
    /// Ren's hammer (tab 0), three sockets and Craft (tab 1), two fuse slots with RunJoin (tab 2),
    /// the jewel grid to drag from, and the jewel dialog (kept open off-screen).
    /// </summary>
    static GameObject Forge(ShopController shop, GameObject notice)
    {
        SystemUpgradeController forge = Panel<SystemUpgradeController>("SystemUpgrade");
        forge.tag = "BoxItem";
        forge.ShopCon = shop.gameObject;
        forge.Notifice = notice;
        forge.btnClose = Button(forge, "OnclickClose");
        forge.systemLeft = new GameObject[3];
        forge.btnBigOn = new GameObject[3];
        forge.btnBigOff = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            forge.systemLeft[i] = Blank("Left" + i, forge);
            forge.btnBigOn[i] = Blank("TabOn" + i, forge);
            forge.btnBigOff[i] = Button(forge, "OnclickBigBtn", i);
        }
        forge.ItemUpgrade = Prefab<ItemUpgradeAndCraft>("OnclickItem");
        forge.ItemUpgrade.tag = "ItemUpgrade";
        forge.ItemNotUpgrade = Prefab<ItemUpgradeAndCraft>();
        forge.jewel = Prefab<JewelEquiped>("OnclickJewel");
        forge.boxJewels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            forge.boxJewels[i] = Socket(forge.systemLeft[1].transform, i, null);
            forge.boxJewels[i].transform.localPosition = new Vector3(3 * i - 3, -3, 0);
        }
        GameObject craft = Button(forge, "Craft", 0, forge.systemLeft[1]);
        forge.BoxItemJoinRight = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            forge.BoxItemJoinRight[i] = Socket(forge.systemLeft[2].transform, i, "BoxJoin");
            forge.BoxItemJoinRight[i].transform.localPosition = new Vector3(4 * i - 2, 3, 0);
        }
        Button(forge, "OnclickJoinJewel", 0, forge.systemLeft[2]);
        forge.Runjoin = new GameObject("RunJoin");
        forge.Runjoin.transform.parent = forge.systemLeft[2].transform;
        forge.Runjoin.AddComponent<SkeletonAnimation>();
        forge.Runjoin.AddComponent<RunJoin>().systemUp = forge;
        forge._eff = Engine.NewPrefab("EffCraft", go => go.AddComponent<SkeletonAnimation>().AnimationName = "animation");

        forge.systemItemUpgrade = Blank("SystemItemUpgrade", forge);
        forge.BoxItem = Blank("BoxItem", forge);
        GameObject hammer = new GameObject("Ren") { tag = "Ren" };
        hammer.transform.parent = forge.systemItemUpgrade.transform;
        hammer.AddComponent<SkeletonAnimation>();
        Ren ren = hammer.AddComponent<Ren>();
        ren.stUpgrade = forge;
        ren.Boxitem = forge.BoxItem;
        ren.ShopCon = shop.gameObject;
        ren.btn = Button(ren, "OnclickBtn");
        ren.EffRen = Engine.NewPrefab("EffRen", go =>
        {
            go.AddComponent<SkeletonAnimation>().AnimationName = "animation";
            go.AddComponent<CompleteAnimController>();
        });
        Fill(ren);

        SystemJewel jewels = new GameObject("SystemJewel") { tag = "stjewel" }.AddComponent<SystemJewel>();
        jewels.transform.parent = forge.transform;
        jewels.sysUP = forge;
        GameObject joinJewel = Prefab<JewelEquiped>("OnclickJewelJoin");
        GameObject dragged = Prefab<CreateJewels>(null, c => { c.jewelEquiped = forge.jewel; c.jewelEquipedJoin = joinJewel; });
        jewels.Jewel = Prefab<JewelController>("OnclickJewel", j => j.gameObject.AddComponent<DragJewels>().Jewel = dragged);
        jewels.boxJewels = forge.boxJewels;
        Fill(jewels, 40);
        forge.systemJewel = jewels.gameObject;
        Fill(forge);
        // Where the tutorial's hand points in the forge.
        shop.Box1Upgrade = forge.BoxItemRight[0];
        shop.btnUpgradeIN = ren.btn;
        shop.btnCraftINON = forge.btnBigOff[1];
        shop.btnCraftIN = craft;
        shop.box1Jewel = jewels.BoxRight[0];
        shop.BoxJewel1 = forge.boxJewels[0];
        shop.CloseUpgrade = forge.btnClose;

        DialogJewelController jewelInfo = new GameObject("InfoJewel") { tag = "InfoJewel" }.AddComponent<DialogJewelController>();
        jewelInfo.transform.position = new Vector3(100, 0, 0);
        jewelInfo.systemjewel = jewels;
        jewelInfo.systemUP = forge;
        jewelInfo.btnSell = Button(jewelInfo, "OnclickSell");
        jewelInfo.Unequip = Button(jewelInfo, "OnclickUnEquip");
        jewelInfo.UnequipJoin = Button(jewelInfo, "OnclickUnEquipJoin");
        jewelInfo.noti = Blank("Noti", jewelInfo, false);
        Button(jewelInfo, "OnclickOK", 0, jewelInfo.noti);
        Button(jewelInfo, "OnclickNo", 0, jewelInfo.noti);
        Button(jewelInfo, "OnTap");
        Fill(jewelInfo);
        return forge.gameObject;
    }

    /// <summary>
    /// The keyframes of the forge's skeletons: Ren's "craft" (the item goes down into the fire, the
    /// hammer strikes, the item comes up upgraded, then the button is free again).
    /// </summary>
    static void ForgeKeys()
    {
        Spine.AnimationState.SetDuration("craft", 2f);
        Spine.AnimationState.AddKeyframeEvent("craft", 0.4f, "down");
        Spine.AnimationState.AddKeyframeEvent("craft", 0.8f, "attack");
        Spine.AnimationState.AddKeyframeEvent("craft", 1.4f, "up");
    }

    // ---- the world map and the tutorial's hand and guide ----

    /// <summary>
    /// The world map: the camera that zooms onto the last open stage, two maps of 100 stage
    /// buttons each (a grid of 20 a row), the cloud curtain between them, and the big-boss
    /// islands (stages 200-214) behind their button.
    /// </summary>
    static void SelectMap()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>();
        cam.AddComponent<tk2dCamera>();
        CameraSelectMap map = cam.AddComponent<CameraSelectMap>();
        map.btnBack = Button(map, "OnclickBack");
        map.btnBack.SetActive(false);
        map.btnNext = Button(map, "OnclickChangeMap");
        map.btnNext.SetActive(false);
        map.bgChe = Blank("BgChe", null);
        map.Cloud = Blank("Cloud", null, false);
        map.cloudLeft = Blank("CloudLeft", null);
        map.cloudRight = Blank("CloudRight", null);
        map.Moutain = new[] { new GameObject("Map0"), new GameObject("Map1") };
        map.Stage = new GameObject[200];
        for (int i = 0; i < 200; i++)
        {
            StageController stage = Blank("Stage" + i, map.Moutain[i / 100].transform).AddComponent<StageController>();
            stage.transform.position = new Vector3(i % 20, i / 20, 0f);
            stage.IdMap = i;
            stage.textMeshStage = Blank("Label", stage).AddComponent<tk2dTextMesh>();
            Tap(stage.gameObject, stage.gameObject, "OnclickStage", i);
            map.Stage[i] = stage.gameObject;
        }
        map.Stage[0].tag = "stage";
        map.Tutorial = Hand();

        map.systemBigBoss = new GameObject("SystemBigBoss");
        map.systemBigBoss.SetActive(false);
        BossSelectMap bosses = map.systemBigBoss.AddComponent<BossSelectMap>();
        bosses.daoBoss = new GameObject[15];
        bosses.Boss = new GameObject[15];
        bosses.BoxBoss = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            bosses.daoBoss[i] = Blank("Island" + i, bosses);
            bosses.Boss[i] = Blank("Boss", bosses.daoBoss[i].transform);
            bosses.BoxBoss[i] = Blank("BoxBoss", bosses.daoBoss[i].transform);
            Tap(bosses.BoxBoss[i], cam, "OnclickBoss", 200 + i);
        }
        Button(map, "OnclickClose", 0, map.systemBigBoss);
        Button(map, "OnclickBigBoss");
    }

    /// <summary>
    /// The tutorial hand: pressed, it drops its highlight (OnclickTruot); tapped, it does the
    /// button it points at (its collider is off while a step plays).
    /// </summary>
    static GameObject Hand()
    {
        return Prefab<TutorialController>("OnclickhandTutorial", h =>
        {
            h._box = h.gameObject.AddComponent<BoxCollider>();
            h.BG_Tutorial = Prefab<BGtutorial>();
            Button(h, "OnclickTruot");
        });
    }

    // ---- the fight: the GamePlay scene, its monsters, bosses, drops and pets, the heroes and the keyframes of their skeletons ----

    /// <summary>The hero of each weapon (Player/0-12), and the keyframes of every fighting skeleton.</summary>
    static void Heroes()
    {
        for (int weapon = 0; weapon <= 12; weapon++)
        {
            Engine.Resources["Player/" + weapon] = Engine.NewPrefab("Hero" + weapon, go =>
            {
                go.AddComponent<SkeletonAnimation>().skeletonDataAsset = Skeleton("Hero" + weapon);
                go.AddComponent<ExplosionRagdoll2D>();
                BowPlayer bow = go.AddComponent<BowPlayer>();
                Fill(bow);
            });
        }
        Keyframes();
    }

    /// <summary>
    /// The skeleton data the art would bring. Lengths by animation name, for every skeleton; the events
    /// per skeleton, each raising only what its own handler acts on: the hero of each weapon (PlayerController,
    /// and the PvP fighters that wear the same skeletons), the monsters (EnemyController), the bosses
    /// (BossController), the fighting pet (PetAttack) and the card's tornado (TonardoCard).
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
        // The hero of each weapon. The combo: a blow a step, "chuyen" opening the next; attack2 strikes
        // on "attackM" (a lunging knock-back), but on "attack" for 7, 8 and 10, whose handlers have an
        // attack2 blow of their own, and for 4 and 5, who never lunge; the bow's attack3 shoots its
        // special arrow ("attack1"). The melee weapons lunge ("move") into attack3 and attack4, weapon 10
        // shoving the enemies off first (its "attackM" in attack2, and its "move"). attack4 (the bow's:
        // "attack"), the run and jump attacks, the skills and the chaos attack strike on "attack1"; a
        // skill strikes again on "attack" where the handler has a blow of that skill on "attack"
        // (second). skill3: weapon 9 strikes on "attack" only, weapon 0 has none (always locked), weapon
        // 12's starts the PvP opponent's chaos (the hero's plays no animation). The hammer's run attack
        // falls twice: the handler has a blow of it on each event.
        int[][] second = { new[] { 2, 4, 6, 11, 12 }, new[] { 2, 4, 6, 9, 12 }, new[] { 1, 5, 7, 9, 11 } };
        for (int w = 0; w <= 12; w++)
        {
            string hero = "Hero" + w;
            bool ranged = w == 4 || w == 5, own2 = ranged || w == 7 || w == 8 || w == 10;
            Key(hero, "attack", 0.2f, "attack", 0.3f, "chuyen");
            Key(hero, "attack2", 0.2f, own2 ? "attack" : "attackM", 0.3f, "chuyen");
            Key(hero, "attack3", 0.25f, w == 5 ? "attack1" : "attack", 0.3f, "chuyen");
            Key(hero, "attack4", 0.3f, w == 5 ? "attack" : "attack1");
            if (!ranged) Key(hero, "attack3", 0.1f, "move", "attack4", 0.1f, "move");
            if (w == 10) Key(hero, "attack2", 0.1f, "attackM");
            Key(hero, "runAtt", 0.2f, "attack1", "jumpAtt", 0.2f, "attack1");
            if (w == 8) Key(hero, "runAtt", 0.3f, "attack");
            for (int s = 0; s < 3; s++)
            {
                string skill = "skill" + (s + 1);
                if (s < 2 || (w != 0 && w != 9)) Key(hero, skill, 0.4f, "attack1");
                if (Array.IndexOf(second[s], w) >= 0) Key(hero, skill, 0.6f, "attack");
            }
            if (w == 12) Key(hero, "Chaos_attack1", 0.2f, "attack1");
        }
        // Monsters: attack1 strikes ("hit"); from type 3 on, the other attack (attack3 below type 16,
        // attack2 from 16) casts ("skill").
        for (int t = 0; t < 24; t++)
        {
            Key("Enemy" + t, "attack1", 0.4f, "hit");
            if (t >= 3) Key("Enemy" + t, t < 16 ? "attack3" : "attack2", 0.3f, "skill");
        }
        // Bosses: attack1 strikes ("hit"; 31 and 36 handle only "skill"), the other attacks and the
        // skills cast ("skill"); the dragon (33) breathes fire on "sound" in skill1.
        for (int t = 24; t <= 38; t++)
        {
            string boss = "Boss" + t;
            Key(boss, "attack1", 0.4f, t == 31 || t == 36 ? "skill" : "hit");
            if (t == 33) Key(boss, "skill1", 0.5f, "sound", "skill3", 0.5f, "skill", "skill4x", 0.5f, "skill");
            else if (t >= 37) Key(boss, "skill1", 0.5f, "skill", "skill3", 0.5f, "skill");
            else Key(boss, "attack2", 0.3f, "skill");
            if (t >= 29 && t <= 32) Key(boss, "attack3", 0.3f, "skill");
            if (t == 38) Key(boss, "skill4", 0.5f, "skill");
        }
        // The fighting pet: attack1 strikes, attack3 casts; attack2, its pose when the fight stops, raises nothing.
        Key("Pet2", "attack1", 0.4f, "hit", "attack3", 0.3f, "skill");
        Key("TonardoCard", "tornado", 0.3f, "attack");
    }

    /// <summary>Keys events into a skeleton's animations: (animation,) time, event, ... - an animation name stays until the next.</summary>
    static void Key(string skeleton, params object[] keys)
    {
        string animation = null;
        for (int i = 0; i < keys.Length; i += 2)
        {
            if (keys[i] is string) animation = (string)keys[i++];
            Spine.AnimationState.AddKeyframeEvent(skeleton, animation, (float)keys[i], (string)keys[i + 1]);
        }
    }

    /// <summary>The skeleton asset a prefab's skeleton is made from: its data is named after it.</summary>
    static SkeletonDataAsset Skeleton(string name)
    {
        SkeletonDataAsset asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        asset.name = name;
        return asset;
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
                go.AddComponent<SkeletonAnimation>().skeletonDataAsset = Skeleton((type < 24 ? "Enemy" : "Boss") + type);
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
            SkeletonAnimation tornado = go.AddComponent<SkeletonAnimation>();
            tornado.skeletonDataAsset = Skeleton("TonardoCard");
            tornado.AnimationName = "tornado";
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
        // The ends of the stage, beyond the hero's reach (-12 to 25.5) and weapon 10's shove (6 past him).
        foreach (float x in new[] { -20f, 33.5f })
        {
            GameObject wall = new GameObject("Wall");
            wall.transform.position = new Vector3(x, 5f, 0f);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(2f, 20f);
        }
        GameObject hand = Hand();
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
        SkillBoxes(hero, new[] { "OnclickJump", "OnclickSkill1", "OnclickSkill2", "OnclickSkill3" }, buttons, out hero.Boxskill, out hero.layerMaskBlack, out hero.NumberCD, out hero.texhMeshNumberCountdown);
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
            pet.AddComponent<SkeletonAnimation>().skeletonDataAsset = Skeleton("Pet" + i);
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
        instance.systemPause = Pause(instance);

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

    // ---- the PvP hub, the ladder and its windows, and the offline PvP fight ----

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
            hand.SpriteWeapon = Sprites("w", 5);
            ClothesPVP clothes = go.AddComponent<ClothesPVP>();
            clothes.slot = Enumerable.Range(0, 10).Select(i => "s" + i).ToArray();
            clothes.Sprite = Sprites("c", 170);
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
        ui.systemPause = Pause(ui);
        ui.systemJoytick = Blank("Joystick", ui);
        ui.BGMusic_GamePlay = ui.gameObject.AddComponent<AudioSource>();
        Fill(ui, 2);

        GameObject ground = new GameObject("Ground") { tag = "Platform" };
        ground.transform.position = new Vector3(0f, -1f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(80f, 2f);

        GameObject player = new GameObject("Player") { tag = "Player" };
        Body(player, 1f, 2f, false);
        PlayerPVPOffline hero = player.AddComponent<PlayerPVPOffline>();
        SkillBoxes(hero, new[] { "OnclickJump", "OnclickSkill1", "OnclickSkill2", "OnclickSkill3" }, ui.systemJoytick, out hero.Boxskill, out hero.layerMaskBlack, out hero.NumberCD, out hero.texhMeshNumberCountdown);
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

    // ---- the online arena and the networked prefabs it spawns ----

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
        SkillBoxes(ui, new[] { "Jump", "OnClickSkill1", "OnClickSkill2", "OnClickSkill3" }, ui._joytick, out ui.BoxSkill, out ui._layerMaskBlack, out ui._numberCD, out ui._textMeshCD);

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
        ui.systemPause = Pause(ui);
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
            Sprite[] clothes = Sprites("cloth", 150);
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
