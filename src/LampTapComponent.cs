/*
 * Toggles a lamp on tap by showing or hiding its beam container and writing 1 or 0 to the
 * "_LightRatio" float of each renderer material that has it. It also plays a click sound when
 * audio can play. Initialize gives each renderer its own material copy, kept in m_CachedMaterials
 * and destroyed in OnDestroy, so the ratio change stays off other objects using that material,
 * then applies the current state. Dragging turns the light off and remembers the prior state,
 * which is restored when the drag ends. Save and Load persist only the on flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class LampTapComponent : BaseTapComponent 
{
    // INSPECTOR FIELDS
    [SerializeField]
    protected Transform m_BeamContainer = null;

    [SerializeField]
    protected List<Renderer> m_Renderers = new List<Renderer>();

    // VARIABLES
    protected bool m_IsLightOn = false;
    /// <summary>
    /// Written on drag begin and on load, and read on drag end.
    /// </summary>
    protected bool m_WasLightOnBeforeDragging = false;

    // REFS
    protected List<Material> m_CachedMaterials = new List<Material>();
	/// <summary>
	/// Reused by every Save call and cleared first, so the returned table holds only the current
	/// state.
	/// </summary>
	protected System.Collections.Hashtable m_SaveContent = new System.Collections.Hashtable();

    // CONSTANTS
    protected const string SAVE_LIGHT_ON_KEY = "IsLightOn";
    protected const string LAMP_LIGHT_SLIDER_KEY = "_LightRatio";
    protected const float LAMP_ON_VALUE = 1f;
    protected const float LAMP_OFF_VALUE = 0f;

    // FUNCTIONS
    protected override void OnDestroy()
	{
        base.OnDestroy();

        if (m_SaveContent != null)
        {
            m_SaveContent.Clear();
            m_SaveContent = null;
        }

        for (int i = m_CachedMaterials.Count - 1; i >= 0; --i)
        {
            Destroy(m_CachedMaterials[i]);
            m_CachedMaterials[i] = null;
        }
    }

    // Save
    public override System.Collections.Hashtable Save()
    {
        m_SaveContent.Clear();
        m_SaveContent.Add(SAVE_LIGHT_ON_KEY, m_IsLightOn);
        return m_SaveContent;
    }

    // Load
    public override void Load(System.Collections.Hashtable content)
    {
        base.Load(content);

        m_IsLightOn = SerializationHelper.DeSerializeBool(content[SAVE_LIGHT_ON_KEY]);
        // Keeps the drag-restore value in step with the loaded state.
        m_WasLightOnBeforeDragging = m_IsLightOn;
    }

    // Initialize
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        for (int i = 0; i < m_Renderers.Count; ++i)
        {
            // The copy replaces the shared material, so SetFloat in ActivateLight changes only
            // this lamp's renderers.
            Material tempMaterial = new Material(m_Renderers[i].sharedMaterial);
            m_CachedMaterials.Add(tempMaterial);
            m_Renderers[i].sharedMaterial = tempMaterial;
        }

        ActivateLight(m_IsLightOn);
    }

    // When this object is tapped
    public override void OnTapped()
	{
        base.OnTapped();
        ActivateLight(!m_IsLightOn);
    }

    // When this object start being dragged
    public override void OnDragBegin()
    {
        base.OnDragBegin();
        // Recorded before ActivateLight(false) overwrites m_IsLightOn.
        m_WasLightOnBeforeDragging = m_IsLightOn;
        ActivateLight(false);
    }

    // When this object stop being dragged
    public override void OnDragEnd()
    {
        base.OnDragEnd();
        ActivateLight(m_WasLightOnBeforeDragging);
    }

    // Activate lamp light
    protected virtual void ActivateLight(bool isActive)
    {
        m_IsLightOn = isActive;

        m_BeamContainer.gameObject.SetActive(isActive);

        float lightingValue = (isActive ? LAMP_ON_VALUE : LAMP_OFF_VALUE);

        for (int i = 0; i < m_Renderers.Count; ++i)
        {
            // Materials without the property are skipped rather than written.
            if (m_Renderers[i].sharedMaterial.HasProperty(LAMP_LIGHT_SLIDER_KEY))
            {
                m_Renderers[i].sharedMaterial.SetFloat(LAMP_LIGHT_SLIDER_KEY, lightingValue);
            }
        }

        if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
        {
            // Simple 'click' backup SFX.
            AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Light_Wall");
        }
    }
}
