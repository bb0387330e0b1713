using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene on a fresh data folder, and calls what Unity would call by name
/// (animation events and other private engine-called methods).
/// </summary>
public static class TestScene
{
    public static Scene Build()
    {
        return SceneBuilder.Build(NewDataFolder());
    }

    /// <summary>The example's scene on a fresh data folder, run until the loading view is gone.</summary>
    public static Scene Started()
    {
        Scene scene = Build();
        scene.RunSeconds(2f);
        return scene;
    }

    public static string NewDataFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Calls a method by name whatever its access, as an animation event does.</summary>
    public static object Call(object target, string method, params object[] args)
    {
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return info.Invoke(target, args);
    }
}
