// The host's part of the engine: builds the objects of the launch scene as the engine's loader would (components by
// their type names, serialized fields set by name), then runs the engine stand-in's frame loop headless, printing the log.
// usage: dotnet run --project stubs/Player -- [seconds] [data folder]   (the data folder may also come from GAME_DATA_PATH)
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
        if (args.Length > 1) Environment.SetEnvironmentVariable("GAME_DATA_PATH", args[1]);
        Application.logMessageReceived += (message, stackTrace, type) => Console.WriteLine(type == LogType.Log ? message : type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));

        BuildLaunchScene();
        int frames = EngineLoop.Run(FrameTime, (int)(seconds / FrameTime));
        if (EngineLoop.IsRunning)
        {
            Application.Quit();
            EngineLoop.Step(FrameTime);
        }
        Console.WriteLine("Quit after " + frames + " frames.");
        return 0;
    }

    // The launch scene: a GameObject with AppLauncher and ApplicationServices, and the service components that
    // ApplicationServices references, each on its own child object.
    public static GameObject BuildLaunchScene()
    {
        Assembly game = Assembly.Load("Assembly-CSharp");
        GameObject root = new GameObject("AppLauncher");
        root.SetActive(false);
        Component launcher = root.AddComponent(game.GetType("AppLauncher", true));
        Component services = root.AddComponent(game.GetType("ApplicationServices", true));
        Set(launcher, "m_ApplicationServices", services);
        foreach (FieldInfo field in services.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (field.GetCustomAttribute<SerializeField>() == null || !typeof(Component).IsAssignableFrom(field.FieldType))
                continue;
            GameObject holder = new GameObject(field.FieldType.Name);
            if (field.Name.EndsWith("Prefab"))
                holder.SetActive(false);
            else
                holder.transform.SetParent(root.transform);
            field.SetValue(services, holder.AddComponent(field.FieldType));
        }
        root.SetActive(true);
        return root;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
