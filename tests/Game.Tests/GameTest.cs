using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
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
}
