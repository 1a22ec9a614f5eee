/*
 * Turns a ring's glow renderer on and off and swaps its material between standard, highlight and
 * white through the garden controller's ring material manager. Initialize finds that controller in
 * the garden room and hides the glow, and CurrentColor records the last colour that was actually
 * applied.
 */
using UnityEngine;

public class RingGlowComponent : BaseInteractiveComponent
{
    protected const string STATIC_OBJECT_GARDEN_CONTROLLER_KEY = "GardenController";

    [SerializeField] protected Renderer m_GlowRenderer;

    public enum eGlowColor { NONE, STANDARD, HIGHLIGHT, WHITE };

    public eGlowColor CurrentColor
    {
        get { return m_CurrentColor; }
    }

    /// <summary>
    /// Starts as STANDARD before any material is applied, and changes only when a colour method
    /// finds the renderer, controller and material manager all present.
    /// </summary>
    protected eGlowColor m_CurrentColor = eGlowColor.STANDARD;
    protected GardenController m_GardenController;

    protected DG.Tweening.Tweener m_FadeTweens;

    //--------------------------------------------------------------------------------------------------

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Looks up the garden room by id and its controller by key, once per initialization.
        m_GardenController = GameServices.Instance.HouseService.GetRoomById("RoomGarden").GetRoomStaticObject<GardenController>(STATIC_OBJECT_GARDEN_CONTROLLER_KEY);

        if (m_GlowRenderer != null)
        {
            // The glow starts hidden; StartGlow shows it.
            m_GlowRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Reports false when no renderer is assigned.
    /// </summary>
    public bool IsVisible()
    {
        if (m_GlowRenderer != null)
        {
            return m_GlowRenderer.enabled;
        }
        else
        {
            return false;
        }
    }

    public void StartGlow()
    {
        // Enabling is separate from colour, so the renderer keeps whatever material was last set.
        if (m_GlowRenderer != null && !m_GlowRenderer.enabled)
        {
            m_GlowRenderer.enabled = true;
        }
    }

    public void StopGlow()
    {
        if (m_GlowRenderer != null && m_GlowRenderer.enabled)
        {
            m_GlowRenderer.enabled = false;
        }
    }

    public void GlowNormalColor()
    {
        if (m_GlowRenderer != null && m_GardenController != null && m_GardenController.RingMaterialManager != null)
        {
            m_GardenController.RingMaterialManager.SetDefaultMaterial(m_GlowRenderer);
            m_CurrentColor = eGlowColor.STANDARD;
        }
    }

    public void GlowYellowColor()
    {
        if (m_GlowRenderer != null && m_GardenController != null && m_GardenController.RingMaterialManager != null)
        {
            m_GardenController.RingMaterialManager.SetHighlightMaterial(m_GlowRenderer);
            m_CurrentColor = eGlowColor.HIGHLIGHT;
        }
    }

    public void GlowWhiteColor()
    {
        if (m_GlowRenderer != null && m_GardenController != null && m_GardenController.RingMaterialManager != null)
        {
            m_GardenController.RingMaterialManager.SetWhiteMaterial(m_GlowRenderer);
            m_CurrentColor = eGlowColor.WHITE;
        }
    }
}
