using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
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
    static readonly IWebProxy systemProxy = WebRequest.DefaultWebProxy;
    /// <summary>The server stand-in, once a test has started it.</summary>
    protected Server.GameServer server;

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

    /// <summary>The server stand-in on the test's own data, started, with the game's requests pointed at it as the start points them.</summary>
    protected Server.GameServer StartServer(string version = "1")
    {
        server = new Server.GameServer(Path.Combine(DataPath, "server"), version);
        server.Start();
        Scenes.UseServer(server);
        return server;
    }

    public virtual void Dispose()
    {
        if (server != null) server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        WebRequest.DefaultWebProxy = systemProxy;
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
}
