using System;
using UnityEngine;

/// <summary>
/// Main Menu font helper.
/// </summary>
public class MainMenuFontDisplayHelper : MonoBehaviour
{
    /// <summary>
    /// Render queue for the font material
    /// </summary>
    private const int FONT_MATERIAL_RENDER_QUEUE = 3001;

    #region Private Variables

    #region Inspector References
    /// <summary>
    /// Mesh Renderer reference for the display font renderer (the mesh renderer that is rendering the text)
    /// </summary>
    [SerializeField]
    private MeshRenderer m_FontMeshRenderer;

    /// <summary>
    /// Mesh Renderer whose material transparency drives the font alpha
    /// </summary>
    [SerializeField]
    private MeshRenderer m_ReferenceMeshRenderer;

    [Header("Components")]
    [SerializeField]
    private string m_FontMeshColorCustomName = string.Empty;
    #endregion
    #endregion

    #region MonoBehaviour Methods
    /// <summary>
    /// Start is called before the first frame update.
    /// </summary>
    private void Start()
    {
        // Raising the render queue to 3001 draws the text after standard transparent geometry at
        // 3000, so the font renders on top of the faded mesh.
        m_FontMeshRenderer.material.renderQueue = FONT_MATERIAL_RENDER_QUEUE;

    }

    /// <summary>
    /// This function is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    private void Update()
    {
        Color fontColor;
        if (!String.IsNullOrEmpty(m_FontMeshColorCustomName))
        {
            fontColor = m_FontMeshRenderer.material.GetColor(m_FontMeshColorCustomName);
        }
        else
        {
            fontColor = m_FontMeshRenderer.material.color;
        }
        // The font alpha is the inverse of the reference material's _Transparency. A reference
        // value of 0.25 gives a font alpha of 0.75.
        float refAlpha = 1.0f - GetReferenceRendererAlpha();
        fontColor.a = refAlpha;
        // The alpha is written back to the same color property the color was read from.
        if (!String.IsNullOrEmpty(m_FontMeshColorCustomName))
        {
            m_FontMeshRenderer.material.SetColor(m_FontMeshColorCustomName, fontColor);
        }
        else
        {
            m_FontMeshRenderer.material.color = fontColor;
        }
    }

    /// <summary>
    /// Gets the reference renderer alpha value.
    /// </summary>
    /// <returns>The reference renderer alpha value.</returns>
    private float GetReferenceRendererAlpha()
    {
        // The shared material is read here, so a per-instance material copy on this renderer would
        // not be seen.
        return m_ReferenceMeshRenderer.sharedMaterial.GetFloat("_Transparency");
    }

    #endregion
}
