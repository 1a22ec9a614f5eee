/*
 * Central color and texture helper that writes per-vertex colors and alpha on meshes, sets named
 * color properties on renderer materials, looks up wallpaper textures and their UV sets by name,
 * and swaps model atlas textures by texture-quality tier. Init must run first because it builds
 * m_DataDictionary from the serialized wallpaper data and then runs the atlas handling once. The
 * vertex-color overloads share the reusable m_CachedColorList buffer. Atlas handling asks the tier
 * system for the texture-quality status. It either loads tier-specific textures from Resources
 * into each atlas's materials or discards all atlas data.
 */
using System.Collections.Generic;
using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// <para> Coloration Service - Used to Abstract Mesh Coloration and Model Atlases purposes Mipmaps handling</para>
/// </summary>
public class ColorationService : MonoBehaviour
{
    #region Constants
    // WARNING - Those constants are Hacks for Level 2 Only. Use them for new feature, it might be usable somewhere else. Do not copy paste it!
    private const string TIER_ATLAS_TEXTURE_PATH_PREFIX = "Assets/OtherResources/";
    /// <summary>
    /// Stripped from m_InitialTexturePath, together with the prefix, to turn an asset path into a
    /// Resources path.
    /// </summary>
    private const string TIER_ATLAS_TEXTURE_EXTENSION = ".png";

    /// <summary>
    /// Suffix appended per tier, so "Assets/OtherResources/Atlases/Body.png" at HIGH becomes
    /// "Atlases/Body_HighEnd" for Resources.Load.
    /// </summary>
    private static readonly Dictionary<BDHTierSystemService.eFeatureStatus, string> TIER_ATLAS_TEXTURE_PATHES = new Dictionary<BDHTierSystemService.eFeatureStatus, string>
    {
        { BDHTierSystemService.eFeatureStatus.MID, "_MidEnd" },
        { BDHTierSystemService.eFeatureStatus.HIGH, "_HighEnd" }
    };
    #endregion

    #region Types
    /// <summary>
    /// Available UVs for paintable textures
    /// </summary>
    public enum ePaintableUVSet
    {
        /// <summary>
        /// Also the fallback GetUVSetForTexture returns for names it does not know.
        /// </summary>
        UV1,
        UV2
    }

    [System.Serializable]
    public class TextureData
    {
        #region Properties
        /// <summary>
        /// Key in m_DataDictionary, copied from the texture name at construction; two entries with
        /// the same ID make Init throw.
        /// </summary>
        public string m_TextureID;
        public Texture m_WallPaperTexture;
        public ePaintableUVSet m_UvSet;
        #endregion

        #region Methods
        public TextureData(Texture texture)
        {
            m_WallPaperTexture = texture;
            m_TextureID = texture.name;
        }
        #endregion
    }

    [System.Serializable]
    public class ModelAtlasData
    {
        #region Properties
        /// <summary>
        /// After InitializeMimaps on a mid or high tier this is set to null once its texture has
        /// been applied to the materials.
        /// </summary>
        public Texture2D m_AtlasTexture;
        public List<Material> m_Materials;
        /// <summary>
        /// Asset path that LoadTextureForTier rewrites into a Resources path for the tier-specific
        /// texture.
        /// </summary>
        public string m_InitialTexturePath;
        #endregion

        #region Methods
        public ModelAtlasData()
        {
        }

        /// <summary>
        /// Leaves m_Materials null rather than empty.
        /// </summary>
        public void CleanUp()
        {
            m_AtlasTexture = null;
            m_Materials.Clear();
            m_Materials = null;
            m_InitialTexturePath = string.Empty;
        }
        #endregion
    }
    #endregion

    #region Properties
    [SerializeField] [Header("Color Service - Parameters")]
    private List<Texture> m_WallpaperTextures = new List<Texture>();
    [SerializeField]
    private List<TextureData> m_WallPaperDatas = new List<TextureData>();

    [HeaderAttribute("Color Service - Activity Buttons Parameters")]
    [SerializeField]
    private Color m_ActivityButtonPressedColor;
    [SerializeField]
    private Color m_ActivityButtonReleasedColor;

    [Header("Model Atlases MipMap Handling")]
    [SerializeField]
    private Object m_ModelAtlasRootFolder;
    [SerializeField]
    [ReadOnly]
    private List<ModelAtlasData> m_ModelAtlasMaterials = new List<ModelAtlasData>();

    /// <summary>
    /// Built by Init and null before it, so GetUVSetForTexture depends on Init having run.
    /// </summary>
    private Dictionary<string, TextureData> m_DataDictionary;

    protected bool m_WasPostProcessorDisabled;

    /// <summary>
    /// Reusable per-vertex color buffer cleared on each SetColor call; it grows past 1000 if a mesh
    /// has more vertices.
    /// </summary>
    protected List<Color> m_CachedColorList = new List<Color>(1000);
    #endregion

    #region Getters / Setters

    public Color ActiviytButtonPressedColor
    {
        get
        {
            return m_ActivityButtonPressedColor;
        }
    }

    public Color ActivityButtonReleasedColor
    {
        get
        {
            return m_ActivityButtonReleasedColor;
        }
    }

    public List<ModelAtlasData> ModelAtlasTextures
    {
        get
        {
            return m_ModelAtlasMaterials;
        }
    }

    #endregion

    #region Methods

    public void Init()
    {
        m_DataDictionary = new Dictionary<string, TextureData>(m_WallPaperDatas.Count);

        for (int i = 0; i < m_WallPaperDatas.Count; ++i)
        {
            // Dictionary.Add throws on a duplicate texture ID.
            m_DataDictionary.Add(m_WallPaperDatas[i].m_TextureID, m_WallPaperDatas[i]);
        }

        InitializeMimaps();
    }

    /// <summary>
    /// Set Mesh color
    /// </summary>
    public void SetColor(MeshFilter mesh, Color color, bool useSharedMesh = false)
    {
        m_CachedColorList.Clear();

        // One color per vertex, so a 24-vertex mesh receives a list of 24 copies of the same
        // color.
        int vertCount = mesh.sharedMesh.vertexCount;

        for (int i = 0; i < vertCount; ++i)
        {
            m_CachedColorList.Add(color);
        }

        // The shared mesh changes the asset for every filter that uses it, while mesh.mesh gives
        // this filter its own instance.
        if (useSharedMesh)
        {
            mesh.sharedMesh.SetColors(m_CachedColorList);
        }
        else
        {
            mesh.mesh.SetColors(m_CachedColorList);
        }
    }

    public void SetColor(List<MeshFilter> meshes, Color color, bool useSharedMesh = false)
    {
        int count = meshes.Count;

        for (int i = 0; i < count; ++i)
        {
            SetColor(meshes[i], color, useSharedMesh);
        }
    }

    /// <summary>
    /// Set a color property on the renderer's material (or shared material)
    /// </summary>
    public void SetColor(Renderer targetRenderer, string colorPropertyName, Color color, bool useSharedMaterial)
    {
        if (useSharedMaterial)
        {
            // A missing material is skipped without error.
            if (targetRenderer.sharedMaterial != null)
            {
                targetRenderer.sharedMaterial.SetColor(colorPropertyName, color);
            }
        }
        else if (targetRenderer.material != null)
        {
            // In Unity, reading .material creates a per-renderer material copy on first access.
            targetRenderer.material.SetColor(colorPropertyName, color);
        }
    }

    public void SetColor(List<Renderer> renderers, string colorPropertyName, Color color)
    {
        for (int i = 0; i < renderers.Count; ++i)
        {
            SetColor(renderers[i], colorPropertyName, color, false);
        }
    }

    // use this if you don't want to instantiate materials upon attribution

    public void SetSharedMaterialsColor(List<Renderer> renderers, string colorPropertyName, Color color)
    {
        for (int i = 0; i < renderers.Count; ++i)
        {
            SetColor(renderers[i], colorPropertyName, color, true);
        }
    }

    public void SetAlpha(MeshFilter mesh, float alpha)
    {
        // Vertices are read only for their count; the mesh must already have a color array at
        // least that long, such as one written by SetColor.
        Vector3[] vertices = mesh.mesh.vertices;
        Color[] colors = mesh.mesh.colors;

        for (int i = 0; i < vertices.Length; ++i)
        {
            Color color = colors[i];
            color.a = alpha;

            colors[i] = color;
        }

        // Mesh.colors returns a copy, so the edited array must be assigned back to take effect.
        mesh.mesh.colors = colors;
    }

    public void SetAlpha(List<MeshFilter> meshes, float alpha)
    {
        for (int i = 0; i < meshes.Count; ++i)
        {
            SetAlpha(meshes[i], alpha);
        }
    }

    public Texture GetTexture(string textureName)
    {
        for (int i = 0; i < m_WallpaperTextures.Count; ++i)
        {
            // Only the stored texture name is trimmed, and the comparison is exact; the first
            // match wins and null means no texture matched.
            if (m_WallpaperTextures[i].name.Trim().Equals(textureName))
            {
                return m_WallpaperTextures[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Gets UV Set to be used for a given texture
    /// </summary>
    /// <param name="textureName"> Texture name </param>
    /// <returns> Texture's UV Set </returns>
    public ePaintableUVSet GetUVSetForTexture(string textureName)
    {
        // Unknown names fall back to UV1 instead of throwing.
        if (m_DataDictionary.ContainsKey(textureName))
        {
            return m_DataDictionary[textureName].m_UvSet;
        }

        return ePaintableUVSet.UV1;
    }

    public void CleanUp()
    {
        RevertToOriginalAtlasTextures();
    }

    #region Support
    // Utility Methods

    [ContextMenu("Switch Lists")]
    protected void SwitchLists()
    {
        // Adds a TextureData for each texture whose name has no entry yet, then drops entries
        // whose texture is no longer listed.
        for (int i = 0; i < m_WallpaperTextures.Count; ++i)
        {
            if (!IsContainedInDataList(m_WallpaperTextures[i].name))
            {
                m_WallPaperDatas.Add(new TextureData(m_WallpaperTextures[i]));
            }
        }

        // Walks backwards so RemoveAt does not shift unvisited entries and skip them.
        for (int i = m_WallPaperDatas.Count - 1; i >= 0; --i)
        {
            if (!m_WallpaperTextures.Contains(m_WallPaperDatas[i].m_WallPaperTexture))
            {
                m_WallPaperDatas.RemoveAt(i);
            }
        }

        // Releases spare capacity in the list after the removals.
        m_WallPaperDatas.TrimExcess();
    }

    protected bool IsContainedInDataList(string textureID)
    {
        for (int i = 0; i < m_WallPaperDatas.Count; ++i)
        {
            if (m_WallPaperDatas[i].m_TextureID == textureID)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #region Model Atlas MipMap Handling

    protected void InitializeMimaps()
    {
        // Without the application services there is no tier to read, so the atlases are left
        // untouched.
        if (ApplicationServices.IsInstanceNull)
        {
            return;
        }

        BDHTierSystemService.eFeatureStatus currentStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.TEXTURE_QUALITY);
        // Only MID and HIGH keep atlas data; any other status takes the else branch and discards
        // it.
        bool useMipmaps = currentStatus == BDHTierSystemService.eFeatureStatus.HIGH || currentStatus == BDHTierSystemService.eFeatureStatus.MID;

        List<ModelAtlasData> atlasMaterials = m_ModelAtlasMaterials;

        if (useMipmaps)
        {
            // Load the atlas from the right Resource folder depending of the status of the tier system.
            for (int i = 0; i < atlasMaterials.Count; ++i)
            {
                ModelAtlasData modelAtlasData = atlasMaterials[i];

                if (modelAtlasData != null)
                {
                    // On success m_AtlasTexture is replaced by the tier texture; otherwise it
                    // keeps the original.
                    bool isMipmapTextureLoaded = LoadTextureForTier(modelAtlasData, currentStatus);

                    if (modelAtlasData.m_AtlasTexture  != null && modelAtlasData.m_Materials != null)
                    {
                        Texture2D sourceTexture = modelAtlasData.m_AtlasTexture;

                        // With no tier texture found, copies the original's raw data into a
                        // same-size, same-format texture built without a mip chain, and Apply
                        // uploads it.
                        if (!isMipmapTextureLoaded)
                        {
                            sourceTexture = new Texture2D(modelAtlasData.m_AtlasTexture.width, modelAtlasData.m_AtlasTexture.height, modelAtlasData.m_AtlasTexture.format, false);
                            sourceTexture.name = modelAtlasData.m_AtlasTexture.name + "_NoMipmaps";
                            sourceTexture.LoadRawTextureData(modelAtlasData.m_AtlasTexture.GetRawTextureData());

                            sourceTexture.Apply();
                        }

                        for (int j = 0; j < modelAtlasData.m_Materials.Count; ++j)
                        {
                            if ( modelAtlasData.m_Materials[j] != null)
                            {
                                // Assigns the texture to _MainTex on every non-null material of
                                // this atlas.
                                modelAtlasData.m_Materials[j].SetTexture("_MainTex", sourceTexture);
                            }
                        }

                        // Drops this reference so UnloadUnusedAssets below can free the replaced
                        // texture if nothing else holds it.
                        modelAtlasData.m_AtlasTexture  = null;
                    }
                }
            }

            Resources.UnloadUnusedAssets();
        }
        else
        {
            for (int i = 0; i < atlasMaterials.Count; ++i)
            {
                ModelAtlasData modelAtlasData = atlasMaterials[i];

                if (modelAtlasData != null)
                {
                    // Low tier: clears every entry's references, then empties the list so the
                    // textures become unreferenced before unloading.
                    modelAtlasData.CleanUp();
                }
            }

            atlasMaterials.Clear();
            Resources.UnloadUnusedAssets();
        }
    }

    protected void RevertToOriginalAtlasTextures()
    {

    }

    private bool LoadTextureForTier(ModelAtlasData data, BDHTierSystemService.eFeatureStatus featureStatus)
    {
        if (featureStatus == BDHTierSystemService.eFeatureStatus.HIGH || featureStatus == BDHTierSystemService.eFeatureStatus.MID)
        {
            if (TIER_ATLAS_TEXTURE_PATHES.ContainsKey(featureStatus))
            {
                string folderSuffix = TIER_ATLAS_TEXTURE_PATHES[featureStatus];
                // Turns "Assets/OtherResources/Atlases/Body.png" into "Atlases/Body" before the
                // tier suffix is appended.
                string pathInResource = data.m_InitialTexturePath.Replace(TIER_ATLAS_TEXTURE_PATH_PREFIX, string.Empty);
                pathInResource = pathInResource.Replace(TIER_ATLAS_TEXTURE_EXTENSION, string.Empty);
                pathInResource += folderSuffix;

                // Resources.Load returns null when nothing exists at the path, in which case this
                // returns false and the caller builds the no-mipmap copy.
                Texture2D newTexture = Resources.Load<Texture2D>(pathInResource);

                if (newTexture != null)
                {
                    data.m_AtlasTexture = newTexture;

                    return true;
                }
            }
        }

        return false;
    }
    #endregion
    #endregion
}
