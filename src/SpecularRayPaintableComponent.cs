/*
 * Pushes specular ray settings into the paintable's materials after base initialization.
 * SpecularRayModifier writes five float properties to a material only when its shader name equals
 * GetShaderName, and reports whether it did.
 */
using UnityEngine;

/// <summary>
/// Paintable that applies the Specular Ray settings to its Materials.
/// </summary>
public class SpecularRayPaintableComponent : PaintableComponent
{
    #region Protected Memebers
    [SerializeField]
    protected SpecularRayModifier m_SpecularRayModifier;
    #endregion

    #region Public Methods
    /// <summary>
    /// Writes into each renderer's sharedMaterial, so every other renderer using that material sees
    /// the same ray values.
    /// </summary>
    protected override void InitializeMaterials()
    {
        base.InitializeMaterials();

        for(int theIndex = 0; theIndex < m_Renderers.Count; theIndex++)
        {
            m_SpecularRayModifier.UpdateMaterial(m_Renderers[theIndex].sharedMaterial);
        }
    }
    #endregion
}
public class SpecularRayModifier : MonoBehaviour
{
    #region Material Keys
    protected const string RAY_TRANSPARENCY_KEY = "_RayTransparency";
    protected const string RAY_MIN_X_UV_KEY = "_RayMinXUv";
    protected const string RAY_MAX_X_UV_KEY = "_RayMaxXUv";
    protected const string RAY_LEFT_OBJECT_LIMIT_KEY = "_ObjectLeftLimit";
    protected const string RAY_RIGHT_OBJECT_LIMIT_KEY = "_ObjectRightLimit";
    protected const string SPECULAR_RAY_SHADER_NAME = "Ralvovik/ArrayLightShaderSpecularRay";
    #endregion

    #region Ray Specs Members
    [Header("Specular Ray Specs")]
    [SerializeField]
    protected Transform m_ObjectLeftLimit;

    [SerializeField]
    protected Transform m_ObjectRightLimit;

    [SerializeField]
    protected float m_MinRayUVOffset;

    [SerializeField]
    protected float m_MaxRayUVOffset;

    [SerializeField]
    protected float m_MaxRayTransparency;
    #endregion

    #region Public Methods
    /// <summary>
    /// The object limits are sent as the world-space x positions of the two transforms at call
    /// time, so later moves of those transforms need another call. Returns false and changes
    /// nothing for any other shader.
    /// </summary>
    public virtual bool UpdateMaterial(Material material)
    {
        // Check if the Material is supporting the Specular Shader
        if (material.shader.name == GetShaderName())
        {
            material.SetFloat(RAY_TRANSPARENCY_KEY, m_MaxRayTransparency);
            material.SetFloat(RAY_MIN_X_UV_KEY, m_MinRayUVOffset);
            material.SetFloat(RAY_MAX_X_UV_KEY, m_MaxRayUVOffset);
            material.SetFloat(RAY_LEFT_OBJECT_LIMIT_KEY, m_ObjectLeftLimit.transform.position.x);
            material.SetFloat(RAY_RIGHT_OBJECT_LIMIT_KEY, m_ObjectRightLimit.transform.position.x);

            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Subclasses override this to apply the same properties to another shader.
    /// </summary>
    protected virtual string GetShaderName()
    {
        return SPECULAR_RAY_SHADER_NAME;
    }
    #endregion
}
