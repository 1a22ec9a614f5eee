// The host's part of the engine: builds the objects of the first scene (Benchmark) and, when it is loaded, of the launch
// scene as the engine's loader would (components by their type names, serialized fields set by name), then runs the
// engine stand-in's frame loop headless, printing the log.
// usage: dotnet run --project stubs/Player -- [seconds] [data folder]   (the data folder may also come from GAME_DATA_PATH)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float FrameTime = 1f / 30f;
    const int MaxDepth = 4;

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

    // Sets an object's serialized fields as the engine's loader does: a referenced component or object sits on a child of
    // its own (a prefab field on an inactive object outside the scene), a referenced asset is the one shipped in
    // Resources/ScriptableObjects under its type's name or else an instance of its own, renderers and art get blank
    // placeholders; serializable classes and lists are never null.
    public static void Fill(object target, Transform parent, int depth)
    {
        for (Type type = target.GetType(); type != null && type.Assembly != typeof(Component).Assembly && type != typeof(object); type = type.BaseType)
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.GetValue(target) != null)
                    continue;
                object value = Create(field.FieldType, field.Name.StartsWith("m_") ? field.Name.Substring(2) : field.Name, parent, depth);
                if (value != null)
                    field.SetValue(target, value);
            }
    }

    static object Create(Type type, string name, Transform parent, int depth)
    {
        if (type == typeof(string))
            return "";
        if (type.IsArray)
            return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(type);
        if (type.IsAbstract || depth >= MaxDepth)
            return null;
        if (type == typeof(Material))
            return new Material(Shader.Find("Standard")) { name = name };
        if (typeof(Texture).IsAssignableFrom(type) && type.IsAssignableFrom(typeof(Texture2D)))
            return new Texture2D(1, 1, TextureFormat.RGBA32, false) { name = name };
        if (typeof(ScriptableObject).IsAssignableFrom(type))
        {
            ScriptableObject asset = Resources.Load("ScriptableObjects/" + type.Name, type) as ScriptableObject;
            if (asset != null)
                return asset;
            asset = ScriptableObject.CreateInstance(type);
            asset.name = name;
            Fill(asset, parent, depth + 1);
            return asset;
        }
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            // The object wakes once its fields are set, as after the loader; a prefab field's object stays asleep.
            GameObject holder = new GameObject(type == typeof(GameObject) ? name : type.Name);
            holder.SetActive(false);
            if (!name.EndsWith("Prefab"))
                holder.transform.SetParent(parent);
            Component component = type == typeof(GameObject) ? null : type == typeof(Transform) ? holder.transform : holder.AddComponent(type);
            foreach (Renderer renderer in holder.GetComponents<Renderer>())
                renderer.sharedMaterial = new Material(Shader.Find("Standard"));
            if (component != null)
                Fill(component, holder.transform, depth + 1);
            holder.SetActive(!name.EndsWith("Prefab"));
            return component != null ? component : holder;
        }
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System") && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object value = Activator.CreateInstance(type);
            Fill(value, parent, depth + 1);
            return value;
        }
        return null;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
