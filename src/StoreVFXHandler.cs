/*
 * Reads direction and color from a main, fill and rim light and publishes them to every shader as
 * global vectors each frame, keyed by the shader property names held in LightData. With
 * ExecuteInEditMode it also runs in the editor, where Awake fills the key table, encodes the
 * lights and turns on GAME_LIGHTING_ON. In play mode the table stays empty until Initialize is
 * called; until then UpdateLightAttribute drops every value and Update publishes nothing.
 * GenerateMaterialList is a context-menu helper that rebuilds the hidden material list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This script handles the VFX in the Store scene. It keeps track of the lights and passes them
/// to the shaders as global values.
/// </summary>
[ExecuteInEditMode]
public class StoreVFXHandler : MonoBehaviour
{
    #region Data
    public class LightData
    {
        protected Dictionary<string, Vector4> m_LightAttributes = new Dictionary<string, Vector4>();

        #region Properties
        public Dictionary<string, Vector4> LightAttributes
        {
            get { return m_LightAttributes; }
        }
        #endregion

        #region LightData
        /// <summary>
        /// Dictionary.Add throws on an existing key, so each LightData can be initialized only
        /// once; in edit mode Awake already does it.
        /// </summary>
        public void Initialize()
        {
            m_LightAttributes.Add("_MainLightDir", Vector4.zero);
            m_LightAttributes.Add("_MainLightColor", Vector4.zero);
            m_LightAttributes.Add("_FillLightDir", Vector4.zero);
            m_LightAttributes.Add("_FillLightColor", Vector4.zero);
            m_LightAttributes.Add("_RimLightDir", Vector4.zero);
            m_LightAttributes.Add("_RimLightColor", Vector4.zero);
        }

        /// <summary>
        /// Keys that Initialize did not add are ignored rather than inserted.
        /// </summary>
        public void UpdateLightAttribute(string key, Vector4 value)
        {
            if (m_LightAttributes.ContainsKey(key))
            {
                m_LightAttributes[key] = value;
            }
        }
        #endregion
    }
    #endregion

    #region Serialized Fields
    [Header("Lighting")]
    [SerializeField]
    protected Light m_MainLight;

    [SerializeField]
    protected Light m_FillLight;

    [SerializeField]
    protected Light m_RimLight;

    [SerializeField]
    protected Color m_AmbientLightColor;


    [Header("Cook Time Variables")]
    [SerializeField]
    protected List<Shader> m_SupportedShader = new List<Shader>();

    [HideInInspector]
    [SerializeField]
    protected List<Material> m_Materials = new List<Material>();
    #endregion

    #region Data
    private LightData m_LightData = new LightData();
    #endregion

    #region MonoBehaviour
    protected void Awake()
    {
        // Runs only in the editor outside play mode; OnDestroy reverses the keyword pair under the
        // same condition.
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

        // Fog is switched off on destruction in both modes.
        RenderSettings.fog = false;
    }

    protected void Update()
    {
        UpdateShaderLighting();
    }
    #endregion

    #region StoreVFXHandler
    public void Initialize()
    {
        m_LightData.Initialize();
    }

    protected void UpdateLightsOnMaterials()
    {
        EncodeLights();
    }

    protected void UpdateShaderLighting()
    {
        EncodeLights();
        foreach (var data in m_LightData.LightAttributes)
        {
            Shader.SetGlobalVector(data.Key, data.Value);
        }
    }

    /// <summary>
    /// Stores the direction and color of the main, fill, and rim lights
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
    }

    protected Vector4 GetLightDirection(Light light)
    {
        // The negated forward vector points toward the light, with w set to 0. A light facing
        // straight down, forward (0,-1,0), yields (0,1,0,0).
        Vector4 lightDir = new Vector4(light.transform.forward.x, light.transform.forward.y, light.transform.forward.z, 0);
        lightDir *= -1;
        return lightDir;
    }

    protected Vector4 GetLightColor(Light light)
    {
        // RGB is scaled by intensity and alpha is dropped; color (1,0.5,0) at intensity 2 gives
        // (2,1,0,0).
        Vector4 lightCol = new Vector4(light.color.r, light.color.g, light.color.b, 0); // Calculate light color intensity
        lightCol *= light.intensity;

        return lightCol;
    }

    [ContextMenu("Generate Material List")]
    protected void GenerateMaterialList()
    {
        m_Materials.Clear();
        var renderers = FindObjectsOfType<MeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            Material mat = renderers[i].sharedMaterial;
            // Adds each shared material once, and only if its shader is in m_SupportedShader;
            // FindObjectsOfType scans the active MeshRenderers in the loaded scenes.
            if (m_SupportedShader.Contains(mat.shader) &&
                !m_Materials.Contains(mat))
            {
                m_Materials.Add(mat);
            }
        }
    }
    #endregion
}
