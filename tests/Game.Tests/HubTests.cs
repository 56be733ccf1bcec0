using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 6: the menu hub (ShopController).</summary>
public class HubTests : GameTest
{
    Server.GameServer server;

    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        if (server != null) server.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Fills the public scene references a component still lacks (objects, tk2d sprites and texts,
    /// transforms, sounds, and arrays of them) with parts under it, as the scene has them wired.
    /// </summary>
    internal static void Wire(Component owner, int count = 8)
    {
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(owner) != null) continue;
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (t != typeof(GameObject) && t != typeof(Transform) && t != typeof(tk2dSprite) && t != typeof(tk2dTextMesh) && t != typeof(AudioClip)) continue;
            if (!f.FieldType.IsArray) { f.SetValue(owner, Part(owner, f.Name, t)); continue; }
            Array a = Array.CreateInstance(t, count);
            for (int i = 0; i < count; i++) a.SetValue(Part(owner, f.Name + i, t), i);
            f.SetValue(owner, a);
        }
    }

    static object Part(Component owner, string name, Type t)
    {
        if (t == typeof(AudioClip)) return new AudioClip { name = name };
        GameObject go = new GameObject(name);
        go.transform.parent = owner.transform;
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        go.AddComponent<BoxCollider>();
        if (t == typeof(GameObject)) return go;
        if (t == typeof(Transform)) return go.transform;
        if (t == typeof(tk2dSprite)) return sprite;
        return go.AddComponent<tk2dTextMesh>();
    }

    /// <summary>A prefab holding one wired script, as the Resources folder has it.</summary>
    internal static GameObject Prefab<T>(int count = 8) where T : Component
    {
        return Engine.NewPrefab(typeof(T).Name, go => Wire(go.AddComponent<T>(), count));
    }

    /// <summary>A tap on a tk2d button wired to the method of the target.</summary>
    internal static void Tap(Component target, string method)
    {
        tk2dUIItem button = new GameObject(method).AddComponent<tk2dUIItem>();
        button.sendMessageTarget = target.gameObject;
        button.SendMessageOnClickMethodName = method;
        Assert.True(button.SimulateClick());
    }

    /// <summary>
    /// Loads the Shop scene: the music object, the sound controller, ShopController and what the
    /// test adds to it. The ad controller of the first scene has run once before.
    /// </summary>
    internal static ShopController OpenHub(Action<ShopController> scene = null)
    {
        if (AdsVideoController.rewardBasedVideo == null)
        {
            Engine.Build(() => Make<AdsVideoController>());
            Engine.Step(0.01f);
        }
        ShopController shop = null;
        Engine.Scenes["Shop"] = () =>
        {
            new GameObject("Music") { tag = "Audio" }.AddComponent<AudioSource>();
            AudioController sound = Make<AudioController>();
            sound.BGmusic = sound.gameObject.AddComponent<AudioSource>();
            Wire(sound);
            shop = Make<ShopController>();
            shop.gameObject.tag = "Shop";
            if (scene != null) scene(shop);
            Wire(shop, 3);
            shop.Player.AddComponent<PlayerMenu>().BGChe = new GameObject("BGChe");
            new GameObject("Hero").AddComponent<SkeletonAnimation>().transform.parent = shop.Player.transform;
        };
        Engine.LoadScene("Shop");
        Engine.Step(0.02f);
        return shop;
    }

    /// <summary>Frames with short sleeps until a background request has been answered.</summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Engine.Step(1f / 60f);
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    [Fact]
    public void AWornWeaponWithTheStarterRubyAndPetsRaiseHpAndDamage()
    {
        GameManager.lvPlayer = 10;
        GameManager.countSetTime = 1;
        LoadCatalogues();
        OpenHub();
        // The first visit gave the starter Ruby (+8% health); it goes into a worn level 0 weapon.
        InfoJewel ruby = Assert.Single(DataController.JewelBags);
        ItemController weapon = BagTests.Add(0, 0, 0);
        weapon.isUse = 1;
        GameManager.indexItem[0] = weapon.ItemID;
        weapon.Information.jewel1 = ruby.ItemID;
        weapon.Information.typejewel1 = ruby.typeOfItem;
        weapon.Information.Increase1 = ruby.increase;
        GameManager.levelPets[0] = 2;
        GameManager.levelPets[1] = 1;

        OpenHub();

        // Level 10: 6996 health and 120 damage; the weapon adds 40 damage, the Ruby 8% health,
        // the pets 6% health and 5% damage.
        Assert.Equal(6996 + 6996 * 8 / 100, (float)GameManager.HpPlayerNoPet);
        Assert.Equal(6996 + 6996 * 14 / 100, (float)GameManager.HpPlayer);
        Assert.Equal(160, (int)GameManager.DamagePlayerNoPet);
        Assert.Equal(160 + 8, (int)GameManager.DamagePlayer);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ANewServerDayClearsTheDailyMissionsOnce()
    {
        server = new Server.GameServer(Path.Combine(DataPath, "server"), "1");
        server.Clock = () => new DateTime(2024, 3, 2, 9, 0, 0);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
        int today = (int)(new DateTime(2024, 3, 2) - new DateTime(1970, 1, 1)).TotalDays;
        GameManager.lvPlayer = 10;
        GameManager._saveDay = today - 1;
        GameManager.MaxClipDaily[0] = 3;
        GameManager.receiveDaily[0] = 1;
        LoadCatalogues();
        Engine.Resources["UI/DailyRewards"] = Prefab<DailyRewards>(28);

        OpenHub();
        Until(() => GameManager._saveDay == today);

        Assert.Equal(0, GameManager.MaxClipDaily[0]);
        Assert.Equal(0, GameManager.receiveDaily[0]);
        Assert.Equal(new[] { 0, -1 }, new[] { GameManager.BonusDailyRewards[0], GameManager.BonusDailyRewards[1] });
        DailyRewards popup = UnityEngine.Object.FindObjectOfType<DailyRewards>();
        Assert.Equal(today, popup._time);
        Assert.True(popup.btnGet[0].activeSelf);

        // Played on the same server day, then launched again: the progress stays.
        GameManager.MaxClipDaily[0] = 2;
        GameManager.countSetTime = 0;
        GameManager.CountDailyRewards = 0;
        OpenHub();
        Until(() => GameManager.CountDailyRewards == 1);
        Assert.Equal(2, GameManager.MaxClipDaily[0]);
        Assert.Equal(-1, GameManager.BonusDailyRewards[1]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PvpOpensFromLevel16AndPlayRunsTheHeroToLoading()
    {
        GameManager.lvPlayer = 15;
        GameManager.countSetTime = 1;
        LoadCatalogues();
        Engine.Resources["UI/Notifice"] = Prefab<NotificeController>();
        Engine.Resources["UI/SelectPVP"] = Engine.NewPrefab("SelectPVP", go => go.AddComponent<SystemPVP>().enabled = false);
        ShopController shop = OpenHub();

        Tap(shop, "OnclickPVP");
        Engine.Step(0.02f);
        Assert.Equal("Your character must level 15!", UnityEngine.Object.FindObjectOfType<NotificeController>().textmesh.text);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SystemPVP>());

        GameManager.lvPlayer = 16;
        Tap(shop, "OnclickPVP");
        int power = (int)((int)(GameManager.HpPlayer / 10) + GameManager.DamagePlayer * 3 + GameManager.ArmorPlayer + GameManager.CritPlayer * 100);
        Assert.Equal(power, UnityEngine.Object.FindObjectOfType<SystemPVP>()._power);

        Tap(shop, "OnclickPlay");
        Engine.Run(0.9f);
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Errors);
    }
}
