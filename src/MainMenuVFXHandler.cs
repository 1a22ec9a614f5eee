using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles VFX related to the main menu. This includes light and cook time changes.
/// </summary>
[ExecuteInEditMode]
public class MainMenuVFXHandler : MonoBehaviour
{
    /// <summary>
    /// Data object that holds a dictionary of light related data to share between multiple object when they need updates.
    /// </summary>
    public class LightData
    {
        protected Dictionary<string, Vector4> m_LightAttributes = new Dictionary<string, Vector4>();
        public Dictionary<string, Vector4> LightAttributes { get { return m_LightAttributes; } }

        public void Initialize()
        {
            // Dictionary.Add throws on duplicate keys, so calling Initialize twice on the same
            // LightData throws. Awake in the editor and Initialize at runtime each call it once.
            m_LightAttributes.Add("_MainLightDir", Vector4.zero);
            m_LightAttributes.Add("_MainLightColor", Vector4.zero);
            m_LightAttributes.Add("_FillLightDir", Vector4.zero);
            m_LightAttributes.Add("_FillLightColor", Vector4.zero);
            m_LightAttributes.Add("_RimLightDir", Vector4.zero);
            m_LightAttributes.Add("_RimLightColor", Vector4.zero);
        }

        /// <summary>
        /// Updates and existing light attribute.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public void UpdateLightAttribute(string key, Vector4 value)
        {
            // Unknown keys are ignored, so attributes must be registered in Initialize before
            // updates take effect.
            if (m_LightAttributes.ContainsKey(key))
            {
                m_LightAttributes[key] = value;
            }
        }
    }

    #region Variables
    [Header("Lighting")]
    [SerializeField]
    protected Light m_MainLight;
    [SerializeField]
    protected Light m_FillLight;
    [SerializeField]
    protected Light m_RimLight;
    [SerializeField]
    protected Light m_ShadowLight;

    [SerializeField]
    protected Color m_AmbientLightColor;

    [Header("Fog")]
    [SerializeField]
    protected Color m_FogColor;
    [SerializeField]
    protected float m_FogDensity;

    [Header("Room Handler")]
    [SerializeField]
    protected ShowcaseHouse m_ShowcaseHouse;

    [HideInInspector]
    [SerializeField]
    protected List<Material> m_Materials = new List<Material>();

    [Header("Cook Time Variables")]
    [SerializeField]
    protected List<Shader> m_SupportedShader = new List<Shader>();

    private LightData m_LightData = new LightData();

    // Keep track of previous ambient color to restore.
    private Color m_LastAmbientColor;
    #endregion

    #region MonoBehaviour Methods
    protected void Awake()
    {
        // When not playing, encode the shader's light information and enable/disable keywords
        if (!Application.isPlaying)
        {
            m_LightData.Initialize();

            EncodeLights();
            Shader.EnableKeyword("GAME_LIGHTING_ON");
            Shader.DisableKeyword("GAME_LIGHTING_OFF");
        }
    }

    protected void OnDestroy()
    {
        if (!Application.isPlaying)
        {
            Shader.DisableKeyword("GAME_LIGHTING_ON");
            Shader.EnableKeyword("GAME_LIGHTING_OFF");
        }

        // This restores the ambient color saved in Initialize. If Initialize never ran, it writes
        // the default color instead.
        RenderSettings.ambientLight = m_LastAmbientColor;
        RenderSettings.fog = false;
    }

    protected void Update()
    {
        // This runs every frame, in edit mode too, so that global shader vectors follow lights
        // that are moved in the scene.
        UpdateShaderLighting();
    }
    #endregion

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Initialize()
    {
        m_LightData.Initialize();

        m_LastAmbientColor = RenderSettings.ambientLight;

        RenderSettings.ambientLight = m_AmbientLightColor;
        RenderSettings.fog = true;
        RenderSettings.fogDensity = m_FogDensity;
        RenderSettings.fogColor = m_FogColor;
        RenderSettings.fogMode = FogMode.Exponential;
    }

    /// <summary>
    /// Updates lighting data on dependent objects.
    /// </summary>
    protected void UpdateLightsOnMaterials()
    {
        EncodeLights();
        
        if (m_ShowcaseHouse != null)
        {
            m_ShowcaseHouse.UpdateLightsOnRooms(m_LightData);
        }
    }

    /// <summary>
    /// Encodes the lights and updates the relative data in the light data object.
    /// </summary>
    protected void UpdateShaderLighting()
    {
        EncodeLights();

        // The values are pushed as global shader vectors named by their keys, so shader property
        // names must match these strings.
        foreach (var light in m_LightData.LightAttributes)
        {
            Shader.SetGlobalVector(light.Key, light.Value);
        }
    }

    /// <summary>
    /// Goes through each supported light and calculate the dir, color and intensity and store it in the lighting data.
    /// </summary>
    protected void EncodeLights()
    {
        if (m_MainLight != null)
        {
            m_LightData.UpdateLightAttribute("_MainLightDir", GetLightDirection(m_MainLight));
            m_LightData.UpdateLightAttribute("_MainLightColor", GetLightColor(m_MainLight));
        }

        if (m_FillLight != null)
        {
            m_LightData.UpdateLightAttribute("_FillLightDir", GetLightDirection(m_FillLight));
            m_LightData.UpdateLightAttribute("_FillLightColor", GetLightColor(m_FillLight));
        }

        if (m_RimLight != null)
        {
            m_LightData.UpdateLightAttribute("_RimLightDir", GetLightDirection(m_RimLight));
            m_LightData.UpdateLightAttribute("_RimLightColor", GetLightColor(m_RimLight));
        }

        // Shadows are only ever switched off here, never back on, so a higher tier later does not
        // restore them.
        if (m_ShadowLight != null && !ApplicationServices.IsInstanceNull)
        {
            BDHTierSystemService.eFeatureStatus status = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.SHADOW_QUALITY);
            if (status == BDHTierSystemService.eFeatureStatus.LOW ||
                status == BDHTierSystemService.eFeatureStatus.DISABLED)
            {
                m_ShadowLight.shadows = LightShadows.None;
            }
        }
    }

    /// <summary>
    /// Gets the light direction.
    /// </summary>
    /// <returns>The light direction.</returns>
    /// <param name="light">Light.</param>
    protected Vector4 GetLightDirection(Light light)
    {
        return LightEncoderHelper.EncodeLightDirection(light);
    }

    /// <summary>
    /// Gets the light color.
    /// </summary>
    /// <returns>The light color.</returns>
    /// <param name="light">Light.</param>
    protected Vector4 GetLightColor(Light light)
    {
        return LightEncoderHelper.EncodeLightColor(light);
    }

    [ContextMenu("Generate Material List")]
    protected void GenerateMaterialList()
    {
        m_Materials.Clear();

        MeshRenderer[] renderers = FindObjectsOfType<MeshRenderer>();

        for (int i = 0; i < renderers.Length; i++)
        {
            Material material = renderers[i].sharedMaterial;
            // Deduplicated shared materials using a supported shader are collected from every
            // MeshRenderer in the loaded scenes.
            if (m_SupportedShader.Contains(material.shader) && !m_Materials.Contains(material))
            {
                m_Materials.Add(material);
            }
        }
    }
}
