// Stands in for the engine's player loop: the host (stubs/Player, tests) steps frames; messages go to scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal enum Phase { Fixed, Update, EndOfFrame }

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static List<Action> endOfFrame = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float fixedAccumulator;
        internal static bool quitRequested;
        static bool sceneLoaded;

        public static bool IsRunning { get; private set; } = true;

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            if (m == null && args == 1) m = FindMethod(type, name, 0);
            return methods[key] = m;
        }

        // Calls a message by name on a script, as the engine does; a coroutine message starts a coroutine.
        internal static bool Send(Object target, string message, object arg = null)
        {
            var m = FindMethod(target.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.Children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (!(c is MonoBehaviour mb)) return;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var g in Subtree(go).ToArray())
                foreach (var c in g.components.ToArray())
                {
                    if (!g.activeInHierarchy) break;
                    if (!c.awoken) Awaken(c);
                    else if (c is MonoBehaviour mb && mb.enabled) Send(mb, "OnEnable");
                }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in Subtree(go).ToArray())
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        mb.StopAllCoroutines();
                        if (mb.enabled) Send(mb, "OnDisable");
                    }
        }

        internal static void Later(float delay, Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time + delay, action)); }
        internal static void EndOfFrame(Action action) { endOfFrame.Add(action); }

        static MonoBehaviour[] Live()
        {
            return GameObject.all.ToArray().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }
        static void Broadcast(string message, object arg = null)
        {
            foreach (var mb in Live())
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, arg);
        }
        static void ResumeCoroutines(Phase phase)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.Ready(phase)) co.Advance();
        }

        // Runs one frame of deltaTime seconds: FixedUpdate, Start, Update, timers, coroutines, LateUpdate, OnGUI, end of frame.
        // Returns false once the application has quit.
        public static bool Step(float deltaTime)
        {
            if (!IsRunning) return false;
            Time.Advance(deltaTime);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                // Sent here even to scripts whose Start has not yet run, since Start comes later
                // in the same step; in Unity a script's Start runs before its first FixedUpdate.
                Broadcast("FixedUpdate");
                ResumeCoroutines(Phase.Fixed);
            }
            SceneManagement.SceneManager.ProcessPending();
            if (!sceneLoaded) { sceneLoaded = true; RunInitializers(); }
            foreach (var mb in Live())
                if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            Broadcast("Update");
            foreach (var t in timers.ToArray())
                if (Time.time >= t.Key) { timers.Remove(t); t.Value(); }
            ResumeCoroutines(Phase.Update);
            Broadcast("LateUpdate");
            // Sent once per frame here; Unity calls OnGUI several times a frame, once for each GUI
            // event such as layout, repaint and input.
            Broadcast("OnGUI");
            ResumeCoroutines(Phase.EndOfFrame);
            while (endOfFrame.Count > 0)
            {
                var actions = endOfFrame;
                endOfFrame = new List<Action>();
                foreach (var a in actions) a();
            }
            Input.EndFrame();
            if (quitRequested) Quit();
            return IsRunning;
        }

        // After the first scene has loaded, the engine calls the scripts' [RuntimeInitializeOnLoadMethod] static methods.
        static void RunInitializers()
        {
            var engine = typeof(EngineLoop).Assembly.GetName().Name;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == engine)))
                foreach (var type in Types(asm))
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0)
                            try { m.Invoke(null, null); }
                            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static Type[] Types(Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        // Steps frames of a fixed time step until the application quits or maxFrames have run (no limit when negative).
        public static int Run(float deltaTime, int maxFrames = -1)
        {
            int frames = 0;
            while (IsRunning && (maxFrames < 0 || frames < maxFrames)) { Step(deltaTime); frames++; }
            return frames;
        }

        // Tells every script that the application was paused or resumed, or gained or lost focus.
        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void Focus(bool focused) { Broadcast("OnApplicationFocus", focused); }

        static void Quit()
        {
            Broadcast("OnApplicationQuit");
            Application.RaiseQuitting();
            PlayerPrefs.Save();
            IsRunning = false;
        }
    }
}
