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
        public bool isLoaded { get { int h = handle; return SceneManager.loaded.Any(s => s.handle == h); } }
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
        internal static readonly List<Scene> loaded = new List<Scene> { new Scene { handle = 1, name = "Benchmark", buildIndex = 0 } };
        static Scene active = loaded[0];
        sealed class Pending { public Scene scene; public LoadSceneMode mode; public AsyncOperation op; }
        static readonly List<Pending> pending = new List<Pending>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return active; }
        public static Scene GetSceneByName(string name) { return loaded.FirstOrDefault(s => s.name == name); }

        static Scene NewScene(string name, int index) { return new Scene { handle = ++nextHandle, name = name, buildIndex = index }; }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// Any name loads here, as an empty scene with build index -1; Unity gives the scene's
        /// place in the build settings and, for a name not in the build, logs an error and loads
        /// nothing.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(NewScene(sceneName, -1), mode); }
        static AsyncOperation Queue(Scene scene, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add(new Pending { scene = scene, mode = mode, op = op });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        /// <summary>
        /// Unloads at once and finishes the operation before returning; Unity unloads over later
        /// frames and refuses to unload the last loaded scene.
        /// </summary>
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
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                if (p.mode == LoadSceneMode.Single)
                {
                    foreach (var s in loaded.ToArray()) Unload(s);
                    foreach (var go in GameObject.all.Where(g => g.transform.parent == null).ToArray()) go.scene = p.scene;
                    active = p.scene;
                }
                loaded.Add(p.scene);
                sceneLoaded?.Invoke(p.scene, p.mode);
                p.op.Finish();
            }
        }
    }
}
