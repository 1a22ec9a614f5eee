/*
 * Gives each listed renderer its own material copy at initialization and flips its colour between
 * white and red on every tap. The copies are destroyed when the component is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapComponent : BaseTapComponent
{
    #region CONSTANTS
    protected static readonly Color TAPPED_COLOR = Color.red;
    protected static readonly Color NORMAL_COLOR = Color.white;
    #endregion

    #region VARIABLES
    [SerializeField]
    [Header("Tap Component Specifics")]
    protected List<Renderer> m_Renderers = new List<Renderer>();
    protected List<Material> m_CachedMaterials = new List<Material>();
    #endregion

    #region MONO BEHAVIOR
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The copies are made in Initialize with new Material, so this component owns them and
        // destroys them here.
        for (int i = m_CachedMaterials.Count - 1; i >= 0; --i)
        {
            Destroy(m_CachedMaterials[i]);
            m_CachedMaterials[i] = null;
        }
    }
    #endregion

    #region INITIALIZATION
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Create clones of the materials.
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            // Cloning before assigning keeps the colour changes off the shared material asset that
            // other renderers may also use.
            Material material = new Material(m_Renderers[i].sharedMaterial);
            m_CachedMaterials.Add(material);
            m_Renderers[i].sharedMaterial = material;
            m_Renderers[i].sharedMaterial.color = NORMAL_COLOR;
        }
    }
    #endregion

    #region OVERRIDEN METHODS
    public override void OnTapped()
    {
        base.OnTapped();

        for (int i = 0; i < m_Renderers.Count; i++)
        {
            // Any colour other than exact white counts as tapped, so the first tap turns white to
            // red and the next turns it back.
            if (m_Renderers[i].sharedMaterial.color == NORMAL_COLOR)
            {
                m_Renderers[i].sharedMaterial.color = TAPPED_COLOR;
            }
            else
            {
                m_Renderers[i].sharedMaterial.color = NORMAL_COLOR;
            }
        }
    }
    #endregion
}
