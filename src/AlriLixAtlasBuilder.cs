using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AlriLixAtlasBuilder class pertains the information and settings of a sprite atlas builder.
/// </summary>
public class AlriLixAtlasBuilder : MonoBehaviour, ISerializationCallbackReceiver
{
    #region Nested Enumerations

    /// <summary>
    /// The packing algorithms.
    /// </summary>
    public enum ePackingAlgorithm
    {
        /// <summary>
        /// The values are powers of two, so they can be combined as bit flags.
        /// </summary>
        BEST_AREA_FIT = 1, // Best Area Fit
        BEST_LONG_SIDE_FIT = 2, // Best Long Side Fit
        BEST_SHORT_SIDE_FIT = 4, // Best Short Side Fit
        BOTTOM_LEFT_RULE = 8
    }

    /// <summary>
    /// The shader type to use.
    /// </summary>
    public enum eShaderType
    {
        PRE_MULTIPLIED_ALPHA, // Pre-Multiplied Alpha Blending
        BLEND_ALPHA, // Blend Alpha Blending
        CUSTOM // Custom Shader
    }

    /// <summary>
    /// The atlas compression quality.
    /// </summary>
    public enum eTextureCompression
    {
        UNCOMPRESSED, // 32 bit
        REDUCED_16BIT, // 16 bit
        COMPRESSED // Compressed
    };

    #endregion Nested Enumerations
    /// <summary>
    /// Defaults for the obsolete fields below. They apply only until those fields are copied into
    /// m_Settings.
    /// </summary>
    private const int DEFAULT_PVRTC_EXTRA_PADDING = 9;
    public const int DEFAULT_MAX_VERTICES_COUNT = 2;
    private const float DEFAULT_COLOR_TOLERANCE = 0.02f;
    private const float DEFAULT_ALPHA_TOLERANCE = 0.05f;
    private const int DEFAULT_TEXTURE_MAXIMUM_SIZE = 1024;


    [HideInInspector]
    [SerializeField]
    protected AlriLixAtlasBuilderTextureListContainer m_TextureInfoContainer;
    /// <summary>
    /// Starts with one empty group, so a new builder always has a first group.
    /// </summary>
    [SerializeField, HideInInspector]
    protected List<AlriLixAtlasBuilderTextureListContainer> m_TextureGroupInfoContainers = new List<AlriLixAtlasBuilderTextureListContainer>
    {
        new AlriLixAtlasBuilderTextureListContainer()
    };
    /// <summary>
    /// Empty until Initialize adds a default resolution.
    /// </summary>
    [SerializeField, HideInInspector]
    protected List<AtlasBuilderResolution> m_Resolutions = new List<AtlasBuilderResolution>();
    #region Obsolete

    /// <summary>
    /// The type of Shader to use. (default Blend) (Deprecated)
    /// </summary>
    [HideInInspector]
    [System.Obsolete]
    [SerializeField]
    protected eShaderType m_ShaderType = eShaderType.BLEND_ALPHA;

    /// <summary>
    /// Custom shader to use. (Deprecated)
    /// </summary>
    [HideInInspector]
    [System.Obsolete]
    [SerializeField]
    protected Shader m_CustomShader;

    [System.Obsolete]
    [SerializeField, HideInInspector]
    protected bool m_FixBilinearFiltering = true;

    [SerializeField, HideInInspector, System.Obsolete]
    protected int m_BilinearFilteringPassCount = 1;

    [System.Obsolete]
    [SerializeField, HideInInspector]
    protected float m_ScaleFactor = 1.0f;

    [HideInInspector]
    [System.Obsolete]
    [SerializeField]
    protected ePackingAlgorithm m_PackAlgorithms = ePackingAlgorithm.BOTTOM_LEFT_RULE;

    [HideInInspector]
    [System.Obsolete]
    [SerializeField]
    protected bool m_UsePVRTC_ExtraPadding = false;

    [SerializeField, HideInInspector]
    [System.Obsolete]
    protected int m_PVRTC_ExtraPadding = DEFAULT_PVRTC_EXTRA_PADDING;

    [System.Obsolete]
    [SerializeField, HideInInspector]
    protected bool m_UseDicing = false;

    [HideInInspector]
    [SerializeField]
    [System.Obsolete]
    protected bool m_NormalizeVertices = false;

    [HideInInspector]
    [SerializeField]
    [System.Obsolete]
    protected int m_MaxVerticesCount = DEFAULT_MAX_VERTICES_COUNT;

    [SerializeField, HideInInspector]
    [System.Obsolete]
    protected bool m_DetectIdentical = false;

    /// <summary>
    /// The color tolerance to use. (default 2%) (Deprecated)
    /// </summary>
    [HideInInspector]
    [System.Obsolete]
    [SerializeField]
    protected float m_ColorTolerance = DEFAULT_COLOR_TOLERANCE;

    /// <summary>
    /// The alpha tolerance to use. (default 5%) (Deprecated)
    /// </summary>
    [System.Obsolete]
    [SerializeField, HideInInspector]
    protected float m_AlphaTolerance = DEFAULT_ALPHA_TOLERANCE;

    [SerializeField, HideInInspector]
    [System.Obsolete]
    protected bool m_CanCreateMultipleAtlases = true;

    [HideInInspector]
    [SerializeField]
    [System.Obsolete]
    protected eTextureCompression m_AtlasCompression = eTextureCompression.UNCOMPRESSED;

    [HideInInspector]
    [SerializeField]
    [System.Obsolete]
    protected bool m_AutoSyncFiles = true;

    [System.Obsolete]
    [SerializeField, HideInInspector]
    protected bool m_UseResolutionInName = true;

    #endregion Obsolete

    [HideInInspector]
    [SerializeField]
    protected AlriLixAtlasBuildSettings m_Settings = new AlriLixAtlasBuildSettings();

    [SerializeField, HideInInspector]
    protected int m_FinalAtlasWidth = 0;
    [HideInInspector]
    [SerializeField]
    protected int m_FinalAtlasHeight = 0;
    [HideInInspector]
    [SerializeField]
    protected float m_FinalAtlasWastage = 0;
    [HideInInspector]
    [SerializeField]
    protected AlriLixAtlasData m_AtlasData;
    [HideInInspector]
    [SerializeField]
    protected Material[] m_AtlasMaterials;
    [SerializeField, HideInInspector]
    protected Texture2D[] m_AtlasTextures;

    public AlriLixAtlasBuilderTextureListContainer TextureInfoContainer
    {
        get { return m_TextureInfoContainer; }
        set { m_TextureInfoContainer = value; }
    }

    public List<AlriLixAtlasBuilderTextureListContainer> TextureGroupInfoContainers
    {
        get { return m_TextureGroupInfoContainers; }
        set { m_TextureGroupInfoContainers = value; }
    }

    /// <summary>
    /// Gets or sets the resolutions to create atlases of.
    /// </summary>
    /// <value>
    /// The resolutions to create atlases of.
    /// </value>
    public List<AtlasBuilderResolution> Resolutions
    {
        get { return m_Resolutions; }
        set { m_Resolutions = value; }
    }

    /// <summary>
    /// Gets or sets the settings of this atlas builder.
    /// </summary>
    /// <value>
    /// The settings of this atlas builder.
    /// </value>
    public AlriLixAtlasBuildSettings Settings
    {
        get { return m_Settings; }
        set { m_Settings = value; }
    }

    /// <summary>
    /// Gets or sets the final atlas width.
    /// </summary>
    /// <value>
    /// The final atlas width.
    /// </value>
    public int FinalAtlasWidth
    {
        get { return m_FinalAtlasWidth; }
        set { m_FinalAtlasWidth = value; }
    }

    /// <summary>
    /// Gets or sets the final atlas height.
    /// </summary>
    /// <value>
    /// The final atlas height.
    /// </value>
    public int FinalAtlasHeight
    {
        get { return m_FinalAtlasHeight; }
        set { m_FinalAtlasHeight = value; }
    }

    /// <summary>
    /// Gets or sets the final atlas wastage.
    /// </summary>
    /// <value>
    /// The final atlas wastage.
    /// </value>
    public float FinalAtlasWastage
    {
        get { return m_FinalAtlasWastage; }
        set { m_FinalAtlasWastage = value; }
    }

    /// <summary>
    /// Gets the number of shared atlases.
    /// </summary>
    /// <value>
    /// The number of shared atlases.
    /// </value>
    public int NumberOfAtlases
    {
        // Counts the atlas textures. A null array counts as 0.
        get { return m_AtlasTextures == null ? 0 : m_AtlasTextures.Length; }
    }

    /// <summary>
    /// Gets or sets the atlas data.
    /// </summary>
    /// <value>
    /// The atlas data.
    /// </value>
    public AlriLixAtlasData AtlasData
    {
        get { return m_AtlasData; }
        set { m_AtlasData = value; }
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Initialize()
    {
        // Ensures at least one resolution exists. An existing list is left as it is.
        if (Resolutions.Count == 0)
        {
            Resolutions.Add(new AtlasBuilderResolution());
        }
        // mark settings as previously initialized
        m_Settings.IsInitialized = true;
    }

    /// <summary>
    /// Implement this method to receive a callback before Unity serializes your object.
    /// </summary>
    public void OnBeforeSerialize()
    {
        // Runs in the serialization callback, so old assets are converted the next time Unity
        // serializes them.
        CheckSettingsFormat();
    }

    /// <summary>
    /// Implement this method to receive a callback after Unity deserializes your object.
    /// </summary>
    public void OnAfterDeserialize()
    {
        // Don't use anything obsolete
    }

    /// <summary>
    /// Checks the settings format.
    /// </summary>
    public void CheckSettingsFormat()
    {
        // The copy runs only while IsInitialized is false. Initialize sets the flag without
        // copying, so any values in the obsolete fields are not carried over after it runs.
        if (!m_Settings.IsInitialized)
        {
            Settings.ShaderType = this.m_ShaderType;
            Settings.CustomShader = this.m_CustomShader;
            Settings.FixBilinearFiltering = this.m_FixBilinearFiltering;
            Settings.BilinearFilteringPassCount = this.m_BilinearFilteringPassCount;
            Settings.ScaleFactor = this.m_ScaleFactor;
            Settings.PackAlgorithms = this.m_PackAlgorithms;
            Settings.UsePVRTC_ExtraPadding = this.m_UsePVRTC_ExtraPadding;
            Settings.PVRTC_ExtraPadding = this.m_PVRTC_ExtraPadding;
            Settings.UseDicing = this.m_UseDicing;
            Settings.NormalizeVertices = this.m_NormalizeVertices;
            Settings.MaxVerticesCount = this.m_MaxVerticesCount;
            Settings.DetectIdentical = this.m_DetectIdentical;
            Settings.ColorTolerance = this.m_ColorTolerance;
            Settings.AlphaTolerance = this.m_AlphaTolerance;
            Settings.CanCreateMultipleAtlases = this.m_CanCreateMultipleAtlases;
            Settings.AtlasCompression = this.m_AtlasCompression;
            Settings.AutoSyncFiles = this.m_AutoSyncFiles;
            Settings.UseResolutionInName = this.m_UseResolutionInName;
            // Setting the flag here makes the one-time conversion stop repeating on later
            // serializations.
            Settings.IsInitialized = true;
        }
    }
}
