// Plays the engine's host for the tests: a clean world per test, a save folder of its own, and small builders for a
// scene's objects as an inspector would hold them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
    protected readonly string SaveDir;

    // The game's static fields (singletons, the object pool, counters) as a fresh start has them.
    static readonly List<(FieldInfo field, object value)> FreshStatics = typeof(QuestData_Calculator).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters).Append(typeof(SingletonBase<BufferPoolManager>))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

    protected HostTest()
    {
        Engine.Reset();
        foreach ((FieldInfo field, object value) in FreshStatics) field.SetValue(null, value);
        UnityEngine.Random.InitState(1);
        SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(SaveDir, "Save"));
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", SaveDir);
    }

    public void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", null);
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }

    /// <summary>A new object, under a parent if given, with the components named.</summary>
    protected static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>Adds a component to a new object (its Awake runs as the engine's would).</summary>
    protected static T Add<T>(string name = null, Transform parent = null) where T : Component =>
        Obj(name ?? typeof(T).Name, parent).AddComponent<T>();

    protected static void Frames(int count, float dt = 0.05f)
    {
        for (int i = 0; i < count; i++) Engine.Frame(dt);
    }
}
