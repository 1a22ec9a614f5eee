// Stands in for UnityEngine.SceneManagement: scene loading; scenes are not written, so a load adds no objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public string path { get { return name; } }
        public bool isLoaded { get { int h = handle; return SceneManager.loaded.Any(s => s.handle == h); } }
        public bool IsValid() { return handle != 0; }
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return GameObject.all.Where(g => g.transform.parent == null && g.scene.handle == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        static int nextHandle = 1;
        internal static readonly List<Scene> loaded = new List<Scene> { new Scene { handle = 1, name = "Launch", buildIndex = 0 } };
        static Scene active = loaded[0];
        static readonly List<KeyValuePair<Scene, KeyValuePair<LoadSceneMode, AsyncOperation>>> pending = new List<KeyValuePair<Scene, KeyValuePair<LoadSceneMode, AsyncOperation>>>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return active; }
        public static Scene GetSceneByName(string name) { return loaded.FirstOrDefault(s => s.name == name); }

        static Scene NewScene(string name, int index) { return new Scene { handle = ++nextHandle, name = name, buildIndex = index }; }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(NewScene(sceneName, -1), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return Queue(NewScene("Scene" + sceneBuildIndex, sceneBuildIndex), mode); }
        static AsyncOperation Queue(Scene scene, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<Scene, KeyValuePair<LoadSceneMode, AsyncOperation>>(scene, new KeyValuePair<LoadSceneMode, AsyncOperation>(mode, op)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            Unload(scene);
            op.Finish();
            return op;
        }
        static void Unload(Scene scene)
        {
            if (!scene.isLoaded) return;
            foreach (var go in scene.GetRootGameObjects()) if (!go.dontDestroy) Object.DestroyImmediate(go);
            loaded.RemoveAll(s => s.handle == scene.handle);
            sceneUnloaded?.Invoke(scene);
        }

        // Loads queued scenes at the start of the next frame (once activation is allowed).
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                if (!p.Value.Value.allowSceneActivation) continue;
                pending.Remove(p);
                var scene = p.Key;
                if (p.Value.Key == LoadSceneMode.Single)
                {
                    foreach (var s in loaded.ToArray()) Unload(s);
                    foreach (var go in GameObject.all.Where(g => g.transform.parent == null).ToArray()) go.scene = scene;
                }
                loaded.Add(scene);
                if (p.Value.Key == LoadSceneMode.Single) { var old = active; active = scene; activeSceneChanged?.Invoke(old, scene); }
                sceneLoaded?.Invoke(scene, p.Value.Key);
                p.Value.Value.Finish();
            }
        }
    }
}
