using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lights of one room and the light switches standing in it. The room's lights are dimmed
/// while every switch of the room that is no natural light is off; the house lighting service
/// encodes these lights into the house materials.
/// </summary>
public class RoomLighting : MonoBehaviour
{
    [SerializeField] protected Light m_MainLight = null;
    [SerializeField] protected Light m_FillLight = null;
    [SerializeField] protected Light m_RimLight = null;
    [SerializeField] protected Light m_CeilingLight = null;

    [Tooltip("Factor applied to the room lights' intensity while all its switches are off.")]
    [SerializeField] protected float m_LightsOffIntensityFactor = 0.35f;

    protected List<BaseTapLightingComponent> m_LightComponents = new List<BaseTapLightingComponent>();
    protected Dictionary<Light, float> m_InitialIntensities = new Dictionary<Light, float>();

    public Light MainLight { get { return m_MainLight; } }
    public Light FillLight { get { return m_FillLight; } }
    public Light RimLight { get { return m_RimLight; } }
    public Light CeilingLight { get { return m_CeilingLight; } }

    /// <summary>
    /// Keeps the intensities the lights start with; SetToInitialRoomLighting returns to them.
    /// </summary>
    public void Initialize()
    {
        m_InitialIntensities.Clear();
        foreach (Light light in new Light[] { m_MainLight, m_FillLight, m_RimLight, m_CeilingLight })
        {
            if (light != null && !m_InitialIntensities.ContainsKey(light))
            {
                m_InitialIntensities.Add(light, light.intensity);
            }
        }
    }

    public void RegisterLightComponent(BaseTapLightingComponent lightComponent)
    {
        if (lightComponent != null && !m_LightComponents.Contains(lightComponent))
        {
            m_LightComponents.Add(lightComponent);
        }
    }

    public void UnregisterLightComponent(BaseTapLightingComponent lightComponent)
    {
        m_LightComponents.Remove(lightComponent);
    }

    /// <summary>
    /// Applies the switches' state to the room lights when the switch belongs to this room.
    /// </summary>
    public void OnLightSwitchTriggered(InteractiveObject targetInteractiveObject, Action onLightUpdating = null)
    {
        for (int i = 0; i < m_LightComponents.Count; i++)
        {
            if (m_LightComponents[i] != null && m_LightComponents[i].InteractiveObject == targetInteractiveObject)
            {
                ApplyLightIntensities(AreArtificialLightsOff() ? m_LightsOffIntensityFactor : 1f, onLightUpdating);
                return;
            }
        }
    }

    public void SetToInitialRoomLighting(Action onLightUpdating = null)
    {
        ApplyLightIntensities(1f, onLightUpdating);
    }

    public void SetStateOfLightsOfType<T>(bool isOn) where T : BaseTapLightingComponent
    {
        foreach (T lightComponent in GetLightsOfType<T>()) { lightComponent.SetLightState(isOn); }
    }

    public void SaveLightStateOfLightsOfType<T>() where T : BaseTapLightingComponent
    {
        foreach (T lightComponent in GetLightsOfType<T>()) { lightComponent.SaveLightState(); }
    }

    public void RevertLightsOfType<T>() where T : BaseTapLightingComponent
    {
        foreach (T lightComponent in GetLightsOfType<T>()) { lightComponent.RevertToSavedLightState(); }
    }

    protected List<T> GetLightsOfType<T>() where T : BaseTapLightingComponent
    {
        List<T> result = new List<T>();
        for (int i = 0; i < m_LightComponents.Count; i++)
        {
            T lightComponent = m_LightComponents[i] as T;
            if (lightComponent != null) { result.Add(lightComponent); }
        }
        return result;
    }

    /// <summary>
    /// True when the room has at least one switch that is no natural light and all those are off.
    /// </summary>
    protected bool AreArtificialLightsOff()
    {
        bool hasArtificialLight = false;
        for (int i = 0; i < m_LightComponents.Count; i++)
        {
            if (m_LightComponents[i] == null || m_LightComponents[i].IsNaturalLight) { continue; }
            if (m_LightComponents[i].IsLightOn) { return false; }
            hasArtificialLight = true;
        }
        return hasArtificialLight;
    }

    protected void ApplyLightIntensities(float factor, Action onLightUpdating)
    {
        foreach (KeyValuePair<Light, float> initialIntensity in m_InitialIntensities)
        {
            if (initialIntensity.Key != null) { initialIntensity.Key.intensity = initialIntensity.Value * factor; }
        }

        if (onLightUpdating != null) { onLightUpdating(); }
    }
}
