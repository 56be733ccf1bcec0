// The scenes the start reaches, built with just the objects and references their scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Spine.Unity;
using UnityEngine;

static partial class Scenes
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
}
