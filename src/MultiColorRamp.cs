/*
 * Selects one of the colour ramps in a MultiColorRampData and applies it to the AlriLix component
 * on this object. A ramp can be chosen by name, by index or directly, and every path ends in
 * SetRampData, which refreshes only when the ramp actually changes. Refresh copies the ramp's
 * vertex colour while keeping the current alpha, optionally swaps the shader, and sets the ramp
 * texture.
 */
using UnityEngine;

/// <summary>
/// A general purpose class for adjusting(or setting) color on objects with multiple color values
/// Allowing most game objects to use common colors categories without having multiple layering 
/// or colored source texture for all color options.
/// </summary>
[RequireComponent(typeof(AlriLix))]
public class MultiColorRamp : MonoBehaviour
{
    private const string DEFAULT_RAMP_TEXTURE_PROPERTY = "_RampTex";

    [SerializeField]
    protected Shader m_ReplacementShader;
    [SerializeField]
    protected int m_RampID;

    [SerializeField]
    [HideInInspector]
    protected MultiColorRampData m_RampData;
    [SerializeField]
    [HideInInspector]
    protected ColorRampData m_CurrentRamp;

    [SerializeField]
    protected string m_RampTextureProperty = DEFAULT_RAMP_TEXTURE_PROPERTY;

    public Shader ReplacementShader
    {
        get { return m_ReplacementShader; }
        set { m_ReplacementShader = value; }
    }

    public string RampTextureProperty
    {
        get { return m_RampTextureProperty; }
        set { m_RampTextureProperty = value; }
    }

    public MultiColorRampData RampData
    {
        get { return m_RampData; }
        set
        {
            if (m_RampData != value)
            {
                m_RampData = value;
                Refresh();
            }
        }
    }

    public int RampId
    {
        get
        {
            // IndexOf gives -1 when the current ramp is not in the list, which the clamp turns
            // into 0.
            int index = m_RampData.Ramps.IndexOf(CurrentRamp);
            return Mathf.Clamp(index, 0, m_RampData.Ramps.Count - 1);
        }
        set
        {
            SetRamp(value);
        }
    }

    public string RampName
    {
        get { return m_CurrentRamp.Name; }
        set
        {
            SetRamp(value);
        }
    }

    public ColorRampData CurrentRamp
    {
        get { return m_CurrentRamp; }
        set
        {
            SetRampData(value);
        }
    }

    /// <summary>
    /// An unknown name leaves the current ramp unchanged.
    /// </summary>
    public void SetRamp(string rampName)
    {
        ColorRampData ramp = m_RampData.Ramps.Find((ColorRampData r) => { return r.Name == rampName; });
        if (ramp != null)
        {
            CurrentRamp = ramp;
        }
    }

    public void SetRamp(int rampId)
    {
        // An index at or beyond the count, or the ramp already set, is ignored, and m_RampID is
        // only updated when the ramp changes.
        if (rampId < m_RampData.Ramps.Count && m_CurrentRamp != m_RampData.Ramps[rampId])
        {
            CurrentRamp = m_RampData.Ramps[rampId];
            m_RampID = rampId;
            return;
        }
    }

    private void SetRampData(ColorRampData rampData)
    {
        if (m_CurrentRamp != rampData)
        {
            m_CurrentRamp = rampData;
            Refresh();
        }
    }

    private void Refresh()
    {
        // Does nothing until both the component and a current ramp exist.
        AlriLix monoChromeSpriteReference = GetComponent<Renderer>().GetComponent<AlriLix>();
        if (monoChromeSpriteReference != null && m_CurrentRamp != null)
        {
            Color rampColor = m_CurrentRamp.VertexColor;
            rampColor.a = monoChromeSpriteReference.color.a;
            monoChromeSpriteReference.color = rampColor;

            // This is the shared material, so the shader and texture changes reach every renderer
            // that uses it.
            Material diffuseMaterial = monoChromeSpriteReference.MeshRenderer.sharedMaterial;
            if (diffuseMaterial != null)
            {
                if (m_ReplacementShader != null)
                {
                    diffuseMaterial.shader = m_ReplacementShader;
                }

                diffuseMaterial.SetTexture(m_RampTextureProperty, m_RampData.ColorRampTexture);
            }
        }
    }
}
