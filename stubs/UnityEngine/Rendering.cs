// Stands in for the engine's rendering objects (renderers, materials, shaders, textures, meshes, lights,
// render settings): they keep what is set on them so a read returns what was written; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        int instancedBy;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Here a renderer counts as visible whenever it is enabled and its object is active in the
        /// hierarchy; Unity instead reports whether any camera sees it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { sharedMaterials = new[] { value }; } }
        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])(value ?? new Material[0]).Clone(); instancedBy = 0; }
        }
        // The first read of material(s) gives this renderer its own copies, as the engine does.
        public Material material { get { return materials.FirstOrDefault(); } set { sharedMaterial = value; instancedBy = GetInstanceID(); } }
        public Material[] materials
        {
            get
            {
                if (instancedBy != GetInstanceID())
                {
                    shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    instancedBy = GetInstanceID();
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value; instancedBy = GetInstanceID(); }
        }

        // World bounds of the mesh this renderer draws (a point at its position when it has none).
        public Bounds bounds
        {
            get
            {
                if (this is SkinnedMeshRenderer s) return Collider.WorldBounds(s.rootBone ?? transform, s.localBounds.center, s.localBounds.size);
                var mesh = GetComponent<MeshFilter>()?.sharedMesh;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                var b = mesh.bounds;
                return Collider.WorldBounds(transform, b.center, b.size);
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Bounds localBounds { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points = (Vector3[])points.Clone(); points[index] = position; }
        public void SetPositions(Vector3[] positions) { points = (Vector3[])points.Clone(); Array.Copy(positions, points, Math.Min(positions.Length, points.Length)); }
    }

    public class ParticleSystemRenderer : Renderer { public Mesh mesh { get; set; } }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<int, object> globals = new Dictionary<int, object>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();
        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        public static Shader Find(string name)
        {
            // Any name gives a shader here, made on first request and kept for later finds; Unity
            // gives null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        public static void SetGlobalFloat(string name, float value) { globals[PropertyToID(name)] = value; }
        public static void SetGlobalFloat(int id, float value) { globals[id] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { globals[PropertyToID(name)] = value; }
        public static void SetGlobalVector(int id, Vector4 value) { globals[id] = value; }
        public static void SetGlobalFloatArray(string name, float[] values) { globals[PropertyToID(name)] = values.Clone(); }
        public static void SetGlobalFloatArray(int id, float[] values) { globals[id] = values.Clone(); }
        public static void SetGlobalVectorArray(string name, Vector4[] values) { globals[PropertyToID(name)] = values.Clone(); }
        public static void SetGlobalVectorArray(int id, Vector4[] values) { globals[id] = values.Clone(); }
        public static void SetGlobalVectorArray(string name, List<Vector4> values) { globals[PropertyToID(name)] = values.ToArray(); }
        public static void SetGlobalVectorArray(int id, List<Vector4> values) { globals[id] = values.ToArray(); }
        public static void EnableKeyword(string keyword) { globalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { globalKeywords.Remove(keyword); }
    }

    public class Material : Object
    {
        // Immutable, so a copy made by Instantiate never shares changes with its source.
        ImmutableDictionary<int, object> props = ImmutableDictionary<int, object>.Empty;
        int queue = -1;
        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source) { name = source.name; shader = source.shader; props = source.props; queue = source.queue; }

        // -1 means the shader's own queue; the geometry queue when nothing else is known.
        public int renderQueue { get { return queue >= 0 ? queue : 2000; } set { queue = value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        T Get<T>(int id, T fallback) { return props.TryGetValue(id, out var v) && v is T t ? t : fallback; }
        public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
        /// <summary>
        /// True here only once a value has been set on this material; Unity asks whether the
        /// material's shader declares the property.
        /// </summary>
        public bool HasProperty(int id) { return props.ContainsKey(id); }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int id, float value) { props = props.SetItem(id, value); }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { return Get(id, 0f); }
        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int id, Color value) { props = props.SetItem(id, value); }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int id) { return props.TryGetValue(id, out var v) && v is Vector4 w ? (Color)w : Get(id, default(Color)); }
        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int id, Vector4 value) { props = props.SetItem(id, value); }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int id) { return props.TryGetValue(id, out var v) && v is Color c ? (Vector4)c : Get(id, default(Vector4)); }
        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int id, Texture value) { props = props.SetItem(id, value); }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int id) { return Get<Texture>(id, null); }
        // Offset and scale of a texture are kept as one vector (scale x, scale y, offset x, offset y).
        Vector4 ST(string name) { return Get(Shader.PropertyToID(name + "_ST"), new Vector4(1f, 1f, 0f, 0f)); }
        public void SetTextureOffset(string name, Vector2 value) { var st = ST(name); props = props.SetItem(Shader.PropertyToID(name + "_ST"), new Vector4(st.x, st.y, value.x, value.y)); }
        public Vector2 GetTextureOffset(string name) { var st = ST(name); return new Vector2(st.z, st.w); }
        public void SetTextureScale(string name, Vector2 value) { var st = ST(name); props = props.SetItem(Shader.PropertyToID(name + "_ST"), new Vector4(value.x, value.y, st.z, st.w)); }
        public Vector2 GetTextureScale(string name) { var st = ST(name); return new Vector2(st.x, st.y); }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] raw;
        public TextureFormat format { get; }
        /// <summary>
        /// mipChain is ignored and no mip levels are made, unlike Unity, which builds them when it
        /// is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat; name = "";
            raw = new byte[width * height * BytesPerPixel];
        }
        int BytesPerPixel { get { return format == TextureFormat.Alpha8 ? 1 : format == TextureFormat.RGB24 ? 3 : 4; } }
        public void LoadRawTextureData(byte[] data) { raw = (byte[])data.Clone(); }
        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped to the edge here; Unity clamps or
            // repeats them according to the texture's wrapMode.
            int bpp = BytesPerPixel, i = (Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)) * bpp;
            if (bpp == 1) return new Color(1f, 1f, 1f, raw[i] / 255f);
            var c = new Color32(raw[i], raw[i + 1], raw[i + 2], bpp == 3 ? (byte)255 : raw[i + 3]);
            return format == TextureFormat.ARGB32 ? new Color32(raw[i + 1], raw[i + 2], raw[i + 3], raw[i]) : c;
        }
        public byte[] GetRawTextureData() { return raw; }
        // Nothing is rendered, so the pixels read from the active render target are left as they were.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public int depth { get; }
        public RenderTextureFormat format { get; }
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format; name = "";
        }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            // Always a new texture here; Unity hands back a pooled one of matching size and format
            // when it has one.
            return new RenderTexture(width, height, depthBuffer, format);
        }
        /// <summary>
        /// Only clears active when it is this texture; Unity returns the texture to its pool for
        /// reuse.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { if (active == temp) active = null; }
    }

    public class Cubemap : Texture { }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        List<Vector3> verts = new List<Vector3>();
        List<Vector3> norms = new List<Vector3>();
        List<Color> cols = new List<Color>();
        List<Vector2> uvs = new List<Vector2>();
        List<List<int>> subMeshes = new List<List<int>> { new List<int>() };
        public Mesh() { name = ""; }

        // Every change replaces the lists, so a copy may share them.
        internal Mesh Copy()
        {
            var m = (Mesh)MemberwiseClone();
            m.name = name + " Instance";
            return m;
        }

        /// <summary>
        /// Always true here; in Unity an imported mesh is readable only when read/write was enabled
        /// on import.
        /// </summary>
        public bool isReadable { get { return true; } }
        public int vertexCount { get { return verts.Count; } }
        public int subMeshCount { get { return subMeshes.Count; } }
        public Vector3[] vertices { get { return verts.ToArray(); } }
        public Color[] colors { get { return cols.ToArray(); } set { cols = new List<Color>(value); } }
        public Vector2[] uv { get { return uvs.ToArray(); } set { uvs = new List<Vector2>(value); } }
        public Bounds bounds { get; private set; }

        public void GetVertices(List<Vector3> result) { result.Clear(); result.AddRange(verts); }
        public void GetTriangles(List<int> result, int submesh) { result.Clear(); result.AddRange(subMeshes[submesh]); }
        public void SetColors(List<Color> values) { cols = new List<Color>(values); }
        public void SetNormals(List<Vector3> values) { norms = new List<Vector3>(values); }
        void RecalculateBounds()
        {
            var b = new Bounds(verts.Count > 0 ? verts[0] : Vector3.zero, Vector3.zero);
            foreach (var v in verts) b.Encapsulate(v);
            bounds = b;
        }

        // Merges the given meshes, each moved by its matrix, into this one as a single submesh.
        public void CombineMeshes(CombineInstance[] combine)
        {
            verts = new List<Vector3>(); norms = new List<Vector3>(); cols = new List<Color>(); uvs = new List<Vector2>();
            var tris = new List<int>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                int start = verts.Count;
                verts.AddRange(c.mesh.verts.Select(v => c.transform.MultiplyPoint3x4(v)));
                norms.AddRange(c.mesh.norms.Select(n => c.transform.MultiplyVector(n).normalized));
                cols.AddRange(c.mesh.cols);
                uvs.AddRange(c.mesh.uvs);
                tris.AddRange(c.mesh.subMeshes[Math.Min(c.subMeshIndex, c.mesh.subMeshCount - 1)].Select(i => i + start));
            }
            subMeshes = new List<List<int>> { tris };
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        int instancedBy;
        public Mesh sharedMesh { get { return shared; } set { shared = value; instancedBy = 0; } }
        // The first read of mesh gives this filter its own copy, as the engine does.
        public Mesh mesh
        {
            get { if (instancedBy != GetInstanceID() && shared != null) { shared = shared.Copy(); instancedBy = GetInstanceID(); } return shared; }
            set { shared = value; instancedBy = GetInstanceID(); }
        }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
    }

    public class LensFlare : Behaviour { public float brightness { get; set; } = 1f; }
    public class ReflectionProbe : Behaviour { }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
        public static Color ambientLight { get; set; }
        public static Material skybox { get; set; }
    }

    public static class GL
    {
        /// <summary>
        /// Clears nothing, unlike Unity, which clears the active render target.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Nothing is copied and dest keeps its contents, unlike Unity, which draws source into it.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        /// <summary>
        /// No pass runs here; Unity draws source to the active render target through mat.
        /// </summary>
        public static void Blit(Texture source, Material mat) { }
    }

    // Editor scene-view drawing: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
