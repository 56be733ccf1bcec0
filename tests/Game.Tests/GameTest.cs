using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using Spine.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a clean engine, a fresh persistentDataPath and the game's static state as
/// a new launch has it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;

    protected GameTest()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Relaunch();
    }

    /// <summary>
    /// A new launch on the same device: the engine and every static of the game as a fresh
    /// process has them; saved files stay.
    /// </summary>
    protected static void Relaunch()
    {
        Engine.Reset();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
            }
            if (type.TypeInitializer != null) RunStaticConstructor(type);
        }
    }

    /// <summary>Runs a type's static constructor again (reflection's Invoke would not).</summary>
    static void RunStaticConstructor(Type type)
    {
        DynamicMethod method = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        ((Action)method.CreateDelegate(typeof(Action)))();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }

    /// <summary>
    /// A launch as the start makes it: the start's scenes, prefabs and skeletons registered, the
    /// first scene's kept objects made (the saved profile and the catalogues loaded), then the scene.
    /// </summary>
    internal static void Launch(string scene)
    {
        Scenes.Register();
        // The first scene (Menu) makes the kept objects itself.
        if (scene != "Menu") Engine.Build(Scenes.Persistent);
        Engine.Step(1f / 60f);
        Engine.LoadScene(scene);
        Engine.Step(1f / 60f);
    }

    /// <summary>
    /// A DataController fed the shipped catalogues, as the first scene hands them to it.
    /// </summary>
    protected static DataController LoadCatalogues()
    {
        DataController data = null;
        Engine.Build(() =>
        {
            data = new GameObject("DataController").AddComponent<DataController>();
            data.textAssetInstance = TextAsset.FromFile(Path.Combine(AppContext.BaseDirectory, "Data", "weapon.json"));
            data.textAssetjewel = TextAsset.FromFile(Path.Combine(AppContext.BaseDirectory, "Data", "jewel.json"));
        });
        return data;
    }

    /// <summary>A scene object with the given component, as a scene would hold it.</summary>
    protected static T Make<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    /// <summary>An object of the scene under parent (none: at the root), active or not.</summary>
    internal static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A new object holding the component, under parent (none: at the root).</summary>
    internal static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>A new object under parent, at (x, y) in it.</summary>
    internal static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// A tk2d button on the object (with a collider, as the scene's buttons have) that sends the
    /// method to the target when tapped.
    /// </summary>
    internal static tk2dUIItem Button(GameObject go, GameObject target, string method)
    {
        if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        return item;
    }

    /// <summary>A new button object under parent (none: at the root), as above.</summary>
    internal static tk2dUIItem Button(GameObject parent, string name, GameObject target, string method)
    {
        return Button(Obj(name, parent), target, method);
    }

    /// <summary>A tap on the active button wired to the method.</summary>
    internal static void Tap(string method)
    {
        tk2dUIItem button = tk2dUIItem.FindWiredTo(method);
        Assert.NotNull(button);
        Assert.True(button.SimulateClick());
    }

    /// <summary>Frames with short sleeps while the requests finish in the background.</summary>
    internal static void Until(Func<bool> done, float seconds = 10f)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            Engine.Step(1f / 60f);
            Thread.Sleep(5);
        }
        if (!done()) { foreach (string l in Engine.Logs) Console.WriteLine("LOG " + l); foreach (Exception e in Engine.Errors) Console.WriteLine("ERR " + e); }
        Assert.True(done());
    }

    /// <summary>
    /// Fills the public scene references a script still lacks (objects, the stand-ins' components,
    /// sounds, and arrays of them with count entries) with parts under it, as the scene has them
    /// wired. Each part is an object with a sprite and a collider; a sound lasts a tenth of a second.
    /// </summary>
    internal static T Wire<T>(T owner, int count = 8) where T : Component
    {
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(owner) != null) continue;
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (t != typeof(GameObject) && t != typeof(AudioClip) && !(t.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(t))) continue;
            if (!f.FieldType.IsArray) { f.SetValue(owner, Part(owner, f.Name, t)); continue; }
            Array a = Array.CreateInstance(t, count);
            for (int i = 0; i < count; i++) a.SetValue(Part(owner, f.Name + i, t), i);
            f.SetValue(owner, a);
        }
        return owner;
    }

    static object Part(Component owner, string name, Type t)
    {
        if (t == typeof(AudioClip)) return AudioClip.Create(name, 4410, 1, 44100, false);
        GameObject go = new GameObject(name);
        go.transform.parent = owner.transform;
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        go.AddComponent<BoxCollider>();
        if (t == typeof(GameObject)) return go;
        if (t == typeof(Transform)) return go.transform;
        if (t == typeof(tk2dSprite)) return sprite;
        return go.AddComponent(t);
    }

    /// <summary>A prefab holding the script T, set up and then wired, as the Resources folder has it.</summary>
    internal static GameObject Prefab<T>(Action<T> setup = null, int count = 8) where T : Component
    {
        return Engine.NewPrefab(typeof(T).Name, go =>
        {
            T script = go.AddComponent<T>();
            if (setup != null) setup(script);
            Wire(script, count);
        });
    }

    /// <summary>The prefab of a floating number (damage, coins, experience).</summary>
    internal static GameObject TextPrefab(string name)
    {
        return Engine.NewPrefab(name, go => go.AddComponent<TextmeshBlood>().texhMeshblood = go.AddComponent<tk2dTextMesh>());
    }

    /// <summary>
    /// A physical body whose feet are at its transform: a rigidbody (unless it has one) and a box
    /// collider of that size, solid or a trigger.
    /// </summary>
    internal static void Body(GameObject go, Vector2 size, bool trigger = false)
    {
        if (go.GetComponent<Rigidbody2D>() == null) go.AddComponent<Rigidbody2D>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.offset = new Vector2(0f, size.y / 2f);
        box.isTrigger = trigger;
    }

    /// <summary>The platform the bodies stand on: a box of that size centred at (x, y).</summary>
    internal static void Ground(float x, float y, Vector2 size)
    {
        GameObject ground = Obj("Ground");
        ground.tag = "Platform";
        ground.transform.position = new Vector3(x, y, 0f);
        ground.AddComponent<BoxCollider2D>().size = size;
    }

    /// <summary>Sprites named prefix0, prefix1, ...</summary>
    internal static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = prefix + i };
        return sprites;
    }

    /// <summary>The four skill buttons on the pad, each with its dark mask and its countdown, both hidden.</summary>
    internal static void SkillBoxes(GameObject pad, out GameObject[] boxes, out GameObject[] masks, out GameObject[] countdowns, out tk2dTextMesh[] texts)
    {
        boxes = new GameObject[4];
        masks = new GameObject[4];
        countdowns = new GameObject[4];
        texts = new tk2dTextMesh[4];
        for (int i = 0; i < 4; i++)
        {
            boxes[i] = Obj("Skill" + i, pad);
            boxes[i].AddComponent<tk2dSprite>();
            boxes[i].AddComponent<BoxCollider>();
            masks[i] = Obj("Mask" + i, boxes[i], false);
            countdowns[i] = Obj("CD" + i, boxes[i], false);
            texts[i] = countdowns[i].AddComponent<tk2dTextMesh>();
        }
    }

    /// <summary>The sound controller: its music source and a clip for each sound.</summary>
    internal static AudioController Audio()
    {
        AudioController audio = Make<AudioController>();
        audio.BGmusic = audio.gameObject.AddComponent<AudioSource>();
        return Wire(audio);
    }

    /// <summary>The objects kept from the earlier scenes, the sound controller and the ads, started.</summary>
    internal static void KeptFromEarlierScenes()
    {
        Engine.Build(() =>
        {
            Audio();
            Make<AdsVideoController>();
        });
        Engine.Step(1f / 60f);
    }

    /// <summary>
    /// Loads the Shop scene (the menu hub): the music object, the sound controller, ShopController
    /// with what the test adds to it, and the hero. The ad controller of the first scene has run
    /// once before.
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
            Audio();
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

    /// <summary>
    /// The Shop scene's bag window (closed) with its hero preview, and the item dialog, as the
    /// scene wires them to the hub.
    /// </summary>
    internal static SystemBagController Bag(ShopController shop, out DialogInfomationItem dialog)
    {
        SystemBagController bag = Make<SystemBagController>("SystemBag");
        bag.gameObject.SetActive(false);
        bag.Item = Prefab<InfoItemController>(icon =>
        {
            icon.gameObject.tag = "ItemNotUse";
            Button(icon.gameObject, icon.gameObject, "OnclickItem");
        });
        bag.ItemUse = Prefab<ItemInUse>(icon => Button(icon.gameObject, icon.gameObject, "OnclickMyseft"));
        Wire(bag, 40);
        bag.infoPlayer = Wire(Make<InfoPlayerController>(), 13);
        foreach (GameObject hero in bag.infoPlayer.InfoPlayer)
        {
            EquipmentClothsController clothes = Wire(hero.AddComponent<EquipmentClothsController>());
            clothes.enabled = false;
        }
        dialog = Make<DialogInfomationItem>("Info");
        dialog.gameObject.tag = "Info";
        dialog.systemBag = bag;
        dialog.ShopCon = shop.gameObject;
        dialog.jewel = Engine.NewPrefab("Jewel", go => go.AddComponent<tk2dSprite>());
        dialog.Notifice = Prefab<NotificeController>();
        Wire(dialog);
        shop.SystemBag = bag.gameObject;
        return bag;
    }
}
