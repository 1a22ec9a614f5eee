using UnityEngine;

/// <summary>
/// The AssetResolution pertains the information of one asset resolution.
/// </summary>
[System.Serializable]
public abstract class AssetResolution : System.IComparable
{
    /// <summary>
    /// The default maximum texture size
    /// </summary>
    public const int DEFAULT_TEXTURE_MAXIMUM_SIZE = 1024;
    /// <summary>
    /// The default dicing size
    /// </summary>
    public const int DEFAULT_DICING_SIZE = 64;

    /// <summary>
    /// The scale of this resolution.
    /// </summary>
    [SerializeField, HideInInspector]
    protected float m_Scale = 1;

    /// <summary>
    /// The maximum size of atlases.
    /// </summary>
    [SerializeField, HideInInspector]
    protected int m_MaxAtlasSize = DEFAULT_TEXTURE_MAXIMUM_SIZE;

    /// <summary>
    /// The dicing size.
    /// </summary>
    [SerializeField, HideInInspector]
    protected int m_DicingSize = DEFAULT_DICING_SIZE;

    /// <summary>
    /// Determines whether this resolution is enabled.
    /// </summary>
    [SerializeField, HideInInspector]
    protected bool m_IsEnabled = true;

    /// <summary>
    /// Gets or sets the scale of this resolution.
    /// </summary>
    /// <value>
    /// The scale of this resolution.
    /// </value>
    public float Scale
    {
        get { return m_Scale; }
        // Values of zero or less are silently ignored, so Scale always stays positive.
        set { if (value > 0) m_Scale = value; }
    }

    /// <summary>
    /// Gets or sets the maximum size of atlases.
    /// </summary>
    /// <value>
    /// The maximum size of atlases.
    /// </value>
    public int MaxAtlasSize
    {
        get { return m_MaxAtlasSize; }
        set { m_MaxAtlasSize = value; }
    }

    /// <summary>
    /// Gets or sets the dicing size.
    /// </summary>
    /// <value>
    /// The dicing size.
    /// </value>
    public int DicingSize
    {
        get { return m_DicingSize; }
        // Values of 1 or less are ignored, so the dicing size is always at least 2.
        set { if (value > 1) m_DicingSize = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="AssetResolution"/> is enabled.
    /// </summary>
    /// <value>
    ///   <c>true</c> if enabled; otherwise, <c>false</c>.
    /// </value>
    public bool IsEnabled
    {
        get { return m_IsEnabled; }
        set { m_IsEnabled = value; }
    }

    /// <summary>
    /// Provides a string that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // For example, a scale of 2 gives "@2x".
        return "@" + m_Scale + "x";
    }

    /// <summary>
    /// Compares to object.
    /// </summary>
    /// <param name="other">The other object.</param>
    /// <returns></returns>
    public int CompareTo(object other)
    {
        // The result is negated, so sorting puts the largest scale first. The cast gives null for
        // other types, and the call then throws NullReferenceException.
        return -m_Scale.CompareTo((other as AssetResolution).Scale);
    }

    #region Overrides

    /// <summary>
    /// Two non-null resolutions are equal when their scales match, for example two at 1.5. Null
    /// equals only null.
    /// </summary>
    public static bool operator ==(AssetResolution a, AssetResolution b)
    {
        if (!object.ReferenceEquals(a, null) && !object.ReferenceEquals(b, null))
            return (a.Scale == b.Scale);
        return (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null));
    }

    public static bool operator !=(AssetResolution a, AssetResolution b)
    {
        return (a == b) ? false : true;
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        // Equals and GetHashCode compare by reference, unlike == which compares by Scale, so a
        // hash set can hold two resolutions of the same scale.
        return base.Equals(obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    #endregion Overrides
}
