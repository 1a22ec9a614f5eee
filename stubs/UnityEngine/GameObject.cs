// Stands in for UnityEngine.GameObject: a named holder of components in the Transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        bool active = true;
        string objTag = "Untagged";
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            tr = new Transform();
            Attach(tr);
            scene = SceneManagement.SceneManager.GetActiveScene();
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept as the layer in this stub, while Unity accepts only 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag in this stub, while Unity throws a UnityException when the
        /// tag is not defined.
        /// </summary>
        public string tag { get { return objTag; } set { objTag = value; } }
        public bool CompareTag(string tag) { return objTag == tag; }
        public SceneManagement.Scene scene { get; internal set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

        internal void SetActiveSilently(bool value) { active = value; }
        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was == activeInHierarchy) return;
            if (value) EngineLoop.Activate(this);
            else EngineLoop.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t) tr = t;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.type.IsAbstract && GetComponent(rc.type) == null) AddComponent(rc.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.awoken && activeInHierarchy && c is Behaviour b && b.enabled) EngineLoop.Send(c, "OnDisable");
            if (c.awoken) EngineLoop.Send(c, "OnDestroy");
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy) EngineLoop.Deactivate(this);
            if (tr.parent != null) tr.parent.Children.Remove(tr);
            DestroySubtree();
        }
        void DestroySubtree()
        {
            foreach (var child in tr.Children.ToArray()) child.gameObject.DestroySubtree();
            foreach (var c in components.ToArray())
                if (c.awoken) EngineLoop.Send(c, "OnDestroy");
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            all.Remove(this);
        }

        static bool Matches(Component c, Type type) { return !c.destroyed && type.IsInstanceOfType(c); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        /// <summary>
        /// A type that is neither a Component nor an interface finds nothing in this stub, while
        /// Unity's GetComponent throws an ArgumentException for it.
        /// </summary>
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => Matches(c, type)); }
        public T[] GetComponents<T>() { return components.Where(c => Matches(c, typeof(T))).Cast<T>().ToArray(); }

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in tr.Children.ToArray())
                foreach (var g in child.gameObject.Tree(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Parents()
        {
            for (var t = tr; t != null; t = t.parent) yield return t.gameObject;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Parents().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray(); }

    }


    // Copies what the engine serializes (public and [SerializeField] fields of serializable types) into a new
    // instance, pointing references to objects inside the copied hierarchy at their copies.
    static class Cloner
    {
        // Engine components (this assembly) keep all their state; scripts what the engine serializes.
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Object).Assembly ? !f.IsInitOnly
                        : !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        yield return f;
        }
        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (!t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), map, depth));
        }
        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 7) return null;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList l)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(Value(e, map, depth + 1));
                return nl;
            }
            var type = v.GetType();
            if (type.Assembly == typeof(Object).Assembly && !type.IsDefined(typeof(SerializableAttribute), false)) return v;
            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
