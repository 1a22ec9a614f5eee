// Stands in for UnityEngine.Resources and TextAsset: assets read from the Resources folder beside the program
// (src/Resources copied to the output); text files load as TextAsset, a ScriptableObject from a JSON file of its
// serialized fields, a prefab from a JSON file naming its tag and components (its fields set as the loader sets them;
// loaded as a component type, the prefab's component of that type; "fields" names the concrete components that a
// field of an abstract or base type holds, one type or a list, at any depth of the prefab). Art is not written: a
// sound, an effect, a texture or a material loads as a blank placeholder, and so does a prefab that doesn't ship: an
// object holding the component type asked for (a plain object for GameObject or Transform), its fields set as the
// loader sets them. Data (a TextAsset, a ScriptableObject) and an untyped load stay null when absent; an empty name
// loads nothing.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        // A loaded asset is one object, whoever loads it again.
        static readonly System.Collections.Generic.Dictionary<string, Object> cache = new System.Collections.Generic.Dictionary<string, Object>();
        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            var dir = Path.GetDirectoryName(Path.Combine(Root, path));
            var name = Path.GetFileName(path);
            var file = !Directory.Exists(dir) ? null : Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
            if (string.IsNullOrEmpty(name)) return null;
            if (file == null && (IsArt(type) || IsPrefab(type))) return LoadFile(path, type);
            return file == null ? null : LoadFile(file, type);
        }

        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f)
                .Select(f => LoadFile(f, type)).Where(o => o != null).ToArray();
        }

        static Object LoadFile(string file, Type type)
        {
            string key = file + "|" + type.FullName;
            if (cache.TryGetValue(key, out var cached)) return cached;
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && file.EndsWith(".json"))
            {
                asset = ScriptableObject.Create(type, so =>
                {
                    JsonConvert.PopulateObject(File.ReadAllText(file), so, Settings);
                    (so as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                });
            }
            else if (type == typeof(GameObject) && file.EndsWith(".json")) asset = LoadPrefab(file);
            else if (typeof(Component).IsAssignableFrom(type) && file.EndsWith(".json")) asset = (LoadFile(file, typeof(GameObject)) as GameObject)?.GetComponent(type);
            else if (IsPrefab(type) && !File.Exists(file)) asset = Placeholder(type);
            // Art is not written: each piece loads as a blank placeholder, a sound as a silent clip of no length, an effect
            // as a prefab holding a particle system, a texture as one clear pixel, a material as a plain one.
            else if (type == typeof(AudioClip)) asset = AudioClip.Create(Path.GetFileName(file), 0, 1, 44100, false);
            else if (type == typeof(ParticleSystem)) asset = NewPrefab().AddComponent<ParticleSystem>();
            else if (type == typeof(Texture) || type == typeof(Texture2D)) asset = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            else if (type == typeof(Material)) asset = new Material(Shader.Find("Standard"));
            else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(File.ReadAllBytes(file));
            if (asset != null) asset.name = Path.GetFileNameWithoutExtension(file);
            return cache[key] = asset;
        }

        // A prefab is an asset outside every scene: it never wakes or updates; its instances do.
        static GameObject LoadPrefab(string file)
        {
            var description = JToken.Parse(File.ReadAllText(file)) as JObject;
            if (description?["components"] == null) return null; // a data file, no prefab
            var fields = (description["fields"] as JObject)?.Properties().ToDictionary(p => p.Name,
                p => (p.Value is JArray list ? list.Values<string>() : new[] { (string)p.Value }).Select(FindType).ToArray());
            return NewPrefab(prefab =>
            {
                prefab.tag = (string)description["tag"] ?? prefab.tag;
                foreach (var typeName in description["components"].Values<string>())
                    SerializedFieldLoader.Fill(prefab.AddComponent(FindType(typeName)), prefab.transform, 0, fields);
            });
        }
        static Type FindType(string typeName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
        }

        // A prefab that doesn't ship: a blank object holding the component asked for, filled as the loader fills it.
        static Object Placeholder(Type type)
        {
            Component component = null;
            var prefab = NewPrefab(blank =>
            {
                if (type == typeof(GameObject) || type == typeof(Transform)) return;
                component = blank.AddComponent(type);
                SerializedFieldLoader.Fill(component, blank.transform, 0);
            });
            return type == typeof(Transform) ? prefab.transform : component != null ? component : prefab;
        }

        // A prefab is an object outside every scene; built, it is filled asleep, and the objects that its fields
        // reference belong to it too, outside every scene.
        static GameObject NewPrefab(Action<GameObject> build = null)
        {
            var prefab = new GameObject();
            GameObject.all.Remove(prefab);
            if (build == null) return prefab;
            int first = GameObject.all.Count;
            prefab.SetActiveSilently(false);
            build(prefab);
            GameObject.all.RemoveRange(first, GameObject.all.Count - first);
            prefab.SetActiveSilently(true);
            return prefab;
        }
        static bool IsPrefab(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
        }
        static bool IsArt(Type type)
        {
            return type == typeof(AudioClip) || type == typeof(ParticleSystem) || type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(Material);
        }

        // An unloaded asset is read anew at its next load.
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in cache.Where(entry => entry.Value == assetToUnload).Select(entry => entry.Key).ToList()) cache.Remove(key);
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }

        // The engine's serialized fields: public ones and those marked [SerializeField], not [NonSerialized].
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new System.Collections.Generic.List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }
}
