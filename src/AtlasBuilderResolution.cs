using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The AtlasBuilderResolution pertains the resolution of a sprite atlast builder.
/// </summary>
[System.Serializable]
public class AtlasBuilderResolution : AssetResolution
{
    /// <summary>
    /// Not set anywhere in this type. The getter turns NaN into 0.
    /// </summary>
    [SerializeField, HideInInspector]
    private float m_Reuse = 0;
    [SerializeField, HideInInspector]
    private List<AtlasBuilderResolutionAtlas> m_Atlases = new List<AtlasBuilderResolutionAtlas>();

    /// <summary>
    /// Neither texture list is marked for serialization, so both start empty after a reload.
    /// </summary>
    private List<string> m_Textures = new List<string>();
    private List<List<string>> m_TextureGroups = new List<List<string>>();

    public List<string> Textures
    {
        get { return m_Textures; }
    }

    public List<List<string>> TextureGroups
    {
        get { return m_TextureGroups; }
    }

    public List<AtlasBuilderResolutionAtlas> Atlases
    {
        get { return m_Atlases; }
    }

    public float Reuse
    {
        // A NaN reuse value reads as 0, so callers never receive NaN.
        get { return float.IsNaN(m_Reuse) ? 0 : m_Reuse; }
        set { m_Reuse = value; }
    }

    /// <summary>
    /// Editor fold-out state. It is not serialized.
    /// </summary>
    public bool IsFoldout
    {
        get;
        set;
    }
}

/// <summary>
/// The AtlasBuilderResolutionAtlas pertains the information of one atlas of a sprite atlas builder resolution.
/// </summary>
[System.Serializable]
public class AtlasBuilderResolutionAtlas
{
    /// <summary>
    /// The wastage of this atlas.
    /// </summary>
    [HideInInspector, SerializeField]
    private float m_Wastage = 0;
    /// <summary>
    /// The width of this atlas.
    /// </summary>
    [SerializeField, HideInInspector]
    private int m_Width = 0;
    /// <summary>
    /// The height of this atlas.
    /// </summary>
    [SerializeField, HideInInspector]
    private int m_Height = 0;

    /// <summary>
    /// Initializes a new instance of the <see cref="AtlasBuilderResolutionAtlas"/> class.
    /// </summary>
    /// <param name="wastage">The wastage of this atlas.</param>
    /// <param name="width">The width of this atlas.</param>
    /// <param name="height">The height of this atlas.</param>
    public AtlasBuilderResolutionAtlas(float wastage, int width, int height)
    {
        m_Wastage = wastage;
        m_Width = width;
        m_Height = height;
    }

    /// <summary>
    /// Gets the wastage of this atlas.
    /// </summary>
    /// <value>
    /// The wastage of this atlas.
    /// </value>
    public float Wastage
    {
        get { return m_Wastage; }
    }

    /// <summary>
    /// Gets the width of this atlas.
    /// </summary>
    /// <value>
    /// The width of this atlas.
    /// </value>
    public int Width
    {
        get { return m_Width; }
    }

    /// <summary>
    /// Gets the height of this atlas.
    /// </summary>
    /// <value>
    /// The height of this atlas.
    /// </value>
    public int Height
    {
        get { return m_Height; }
    }

    /// <summary>
    /// Provides a string that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // For example, 1024, 512 and 12.345 give "1024 x 512, 12.35% of wastage". Wastage is
        // printed with two decimals.
        return m_Width + " x " + m_Height + ", " + m_Wastage.ToString("F2") + "% of wastage";
    }
}
