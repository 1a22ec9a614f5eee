// Stands in for the engine's loader of scenes and prefabs as it sets a loaded object's serialized fields: a referenced
// component or object sits on a child of its own (a prefab field on an object outside the scene), a referenced
// asset is the one shipped in Resources/ScriptableObjects under its type's name or else an instance of its own,
// renderers (a plain material with a blank texture) and art get blank placeholders; serializable classes and lists are
// never null. A field named in concrete holds components of the types given there (a list field one of each) in place
// of its declared type, at any depth of the prefab.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class SerializedFieldLoader
    {
        const int MaxDepth = 4;

        public static void Fill(object target, Transform parent, int depth, IDictionary<string, Type[]> concrete = null)
        {
            for (Type type = target.GetType(); type != null && type.Assembly != typeof(Component).Assembly && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        continue;
                    if (concrete != null && concrete.TryGetValue(field.Name, out Type[] types))
                    {
                        if (typeof(System.Collections.IList).IsAssignableFrom(field.FieldType) && !field.FieldType.IsArray)
                        {
                            var list = (System.Collections.IList)(field.GetValue(target) ?? Activator.CreateInstance(field.FieldType));
                            foreach (Type held in types)
                                list.Add(Create(held, held.Name, parent, depth, concrete));
                            field.SetValue(target, list);
                        }
                        else
                            field.SetValue(target, Create(types[0], field.Name.StartsWith("m_") ? field.Name.Substring(2) : field.Name, parent, depth, concrete));
                        continue;
                    }
                    if (field.GetValue(target) != null)
                        continue;
                    object value = Create(field.FieldType, field.Name.StartsWith("m_") ? field.Name.Substring(2) : field.Name, parent, depth, concrete);
                    if (value != null)
                        field.SetValue(target, value);
                }
        }

        static object Create(Type type, string name, Transform parent, int depth, IDictionary<string, Type[]> concrete)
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
                Fill(asset, parent, depth + 1, concrete);
                return asset;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // The object wakes once its fields are set, as after the loader; a prefab field's object never does.
                bool prefab = name.EndsWith("Prefab");
                int first = GameObject.all.Count;
                GameObject holder = new GameObject(type == typeof(GameObject) ? name : type.Name);
                holder.SetActive(false);
                if (!prefab)
                    holder.transform.SetParent(parent);
                Component component = type == typeof(GameObject) ? null : type == typeof(Transform) ? holder.transform : holder.AddComponent(type);
                foreach (Renderer renderer in holder.GetComponents<Renderer>())
                    renderer.sharedMaterial = new Material(Shader.Find("Standard")) { mainTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false) };
                if (component != null)
                    Fill(component, holder.transform, depth + 1, concrete);
                if (prefab)
                {
                    // A prefab is outside every scene; its instances wake.
                    GameObject.all.RemoveRange(first, GameObject.all.Count - first);
                    holder.SetActiveSilently(true);
                }
                else
                    holder.SetActive(true);
                return component != null ? component : holder;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System") && !typeof(UnityEngine.Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object value = Activator.CreateInstance(type);
                Fill(value, parent, depth + 1, concrete);
                return value;
            }
            return null;
        }
    }
}
