// The host's part of the engine: builds the objects of the first scene (Benchmark) and, when it is loaded, of the launch
// scene as the engine's loader would (components by their type names, serialized fields set by name), then runs the
// engine stand-in's frame loop headless, printing the log.
// usage: dotnet run --project stubs/Player -- [seconds] [data folder]   (the data folder may also come from GAME_DATA_PATH)
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
        if (args.Length > 1) Environment.SetEnvironmentVariable("GAME_DATA_PATH", args[1]);
        Application.logMessageReceived += (message, stackTrace, type) => Console.WriteLine(type == LogType.Log ? message : type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));

        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[Player] Scene " + scene.name + " loaded");
        BuildBenchmarkScene();
        int frames = EngineLoop.Run(FrameTime, (int)(seconds / FrameTime));
        if (EngineLoop.IsRunning)
        {
            Application.Quit();
            EngineLoop.Step(FrameTime);
        }
        Console.WriteLine("Quit after " + frames + " frames.");
        return 0;
    }

    // The first scene: a GameObject with the Benchmark view, its prefab to instantiate a blank object; the launch scene
    // is built when the benchmark loads it ("AppLauncher").
    public static GameObject BuildBenchmarkScene()
    {
        Action<Scene, LoadSceneMode> onLoaded = null;
        onLoaded = (scene, mode) =>
        {
            if (scene.name != "AppLauncher")
                return;
            SceneManager.sceneLoaded -= onLoaded;
            BuildLaunchScene();
        };
        SceneManager.sceneLoaded += onLoaded;
        GameObject root = new GameObject("Benchmark");
        root.SetActive(false);
        Fill(root.AddComponent(Assembly.Load("Assembly-CSharp").GetType("Benchmark", true)), root.transform, 0);
        root.SetActive(true);
        return root;
    }

    // The launch scene: a GameObject with AppLauncher and ApplicationServices, and the service components that
    // ApplicationServices references, each on its own child object, their own references filled the same way.
    public static GameObject BuildLaunchScene()
    {
        Assembly game = Assembly.Load("Assembly-CSharp");
        GameObject root = new GameObject("AppLauncher");
        root.SetActive(false);
        Component launcher = root.AddComponent(game.GetType("AppLauncher", true));
        Component services = root.AddComponent(game.GetType("ApplicationServices", true));
        Set(launcher, "m_ApplicationServices", services);
        Fill(launcher, root.transform, 0);
        Fill(services, root.transform, 0);
        root.SetActive(true);
        return root;
    }

    // Sets an object's serialized fields as the engine's loader does.
    public static void Fill(object target, Transform parent, int depth)
    {
        SerializedFieldLoader.Fill(target, parent, depth);
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
