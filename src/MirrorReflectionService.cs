/*
 * Drives one reflection camera that renders into a square render texture, which is set as
 * _ReflectionTex on every registered material. Init reads the tier status of floor reflections to
 * switch the feature on and to size the texture, then applies the texture to the materials
 * registered so far. CleanUp drops the materials and detaches and destroys the texture. The camera
 * runs only while the feature is on, not paused and at least one material is registered, and each
 * state change recomputes this.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renders the house reflection with its reflection camera into one texture shared by every
/// registered reflective material (floors, water). The tier system decides whether reflections
/// are on and the texture size; pausing stops the camera during floor changes and menus.
/// </summary>
public class MirrorReflectionService : MonoBehaviour
{
    protected const string REFLECTION_TEXTURE_PROPERTY = "_ReflectionTex";

    [SerializeField] protected Camera m_ReflectionCamera = null;

    protected List<Material> m_Materials = new List<Material>();
    protected RenderTexture m_ReflectionTexture = null;
    protected bool m_IsEnabled = false;
    protected bool m_IsPaused = false;

    public void Init()
    {
        BDHTierSystemService.eFeatureStatus status = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.FLOOR_REFLECTIONS);
        // Enabling needs a camera and a status other than UNDEFINED or DISABLED.
        m_IsEnabled = m_ReflectionCamera != null && status != BDHTierSystemService.eFeatureStatus.UNDEFINED && status != BDHTierSystemService.eFeatureStatus.DISABLED;
        m_IsPaused = false;

        // The texture is made only once, so a later Init keeps its first size even if the status
        // changes.
        if (m_IsEnabled && m_ReflectionTexture == null)
        {
            // HIGH gives 512x512, MID gives 256x256, and any other enabled status gives 128x128;
            // the 16 is the depth buffer bits.
            int size = status == BDHTierSystemService.eFeatureStatus.HIGH ? 512 : (status == BDHTierSystemService.eFeatureStatus.MID ? 256 : 128);
            m_ReflectionTexture = new RenderTexture(size, size, 16);
            m_ReflectionCamera.targetTexture = m_ReflectionTexture;
        }

        // Materials registered while the feature was off got no texture, so they receive it here.
        for (int i = 0; i < m_Materials.Count; i++)
        {
            ApplyTexture(m_Materials[i]);
        }
        UpdateCameraState();
    }

    public void CleanUp()
    {
        m_Materials.Clear();
        if (m_ReflectionCamera != null)
        {
            m_ReflectionCamera.targetTexture = null;
            m_ReflectionCamera.enabled = false;
        }
        if (m_ReflectionTexture != null)
        {
            Destroy(m_ReflectionTexture);
            m_ReflectionTexture = null;
        }
        m_IsEnabled = false;
    }

    public void Pause()
    {
        m_IsPaused = true;
        UpdateCameraState();
    }

    public void Resume()
    {
        m_IsPaused = false;
        UpdateCameraState();
    }

    public void RegisterMaterial(Material material)
    {
        // Null and duplicate materials are ignored, but the camera state is still recomputed.
        if (material != null && !m_Materials.Contains(material))
        {
            m_Materials.Add(material);
            ApplyTexture(material);
        }
        UpdateCameraState();
    }

    public void UnregisterMaterial(Material material)
    {
        m_Materials.Remove(material);
        UpdateCameraState();
    }

    protected void ApplyTexture(Material material)
    {
        if (m_IsEnabled && material != null)
        {
            material.SetTexture(REFLECTION_TEXTURE_PROPERTY, m_ReflectionTexture);
        }
    }

    protected void UpdateCameraState()
    {
        if (m_ReflectionCamera != null)
        {
            m_ReflectionCamera.enabled = m_IsEnabled && !m_IsPaused && m_Materials.Count > 0;
        }
    }
}
