/*
 * Applies a whipped cream color to a list of renderers and an optional particle system, using a
 * material fetched for the color enum from the VFX service. The color comes from a saved value if
 * Load ran before Initialize, and from m_DefaultColor otherwise. Parameters passed from another
 * object can replace it later. Save stores it as an int, and AddCustomParametersToPassToDictionary
 * hands it on under the pass key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sub component that handles applying color to Whipped Cream.
/// </summary>

public class WhippedCreamColorComponent : BaseInteractiveComponent
{
    protected const string COLOR_SAVE_KEY = "WhippedCreamColorKey";
    protected const string COLOR_PASS_KEY = "WhippedCreamColorPass";
    protected const string COLOR_SHADER_KEY = "_TintColor";

    [SerializeField]
    protected ParticleSystem m_WhippedCreamParticle;
    [SerializeField]
    protected List<Renderer> m_WhippedCreamRenderers;
    [SerializeField]
    protected GameEnums.eWhippedCreamColors m_DefaultColor;

    protected GameEnums.eWhippedCreamColors m_WhippedCreamColor;
    /// <summary>
    /// Set only by a successful Load; it keeps Initialize from overwriting the saved color with the
    /// default.
    /// </summary>
    protected bool m_ColorLoaded;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_WhippedCreamRenderers.Clear();
        m_WhippedCreamRenderers = null;
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        if (m_ColorLoaded == false)
        {
            m_WhippedCreamColor = m_DefaultColor;
        }

        AssignColor();
    }

    public override void LoadCustomParameters(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        base.LoadCustomParameters(parameters);

        if (parameters != null && parameters.ContainsKey(COLOR_PASS_KEY))
        {
            // The cast expects the value to be stored as the enum, which is how
            // AddCustomParametersToPassToDictionary stores it.
            m_WhippedCreamColor = (GameEnums.eWhippedCreamColors)parameters[COLOR_PASS_KEY];
            AssignColor();
        }

    }

    public override void AddCustomParametersToPassToDictionary(System.Collections.Generic.Dictionary<string, object> previousData)
    {
        base.AddCustomParametersToPassToDictionary(previousData);

        // Dictionary.Add throws if previousData already holds the pass key.
        previousData.Add(COLOR_PASS_KEY, m_WhippedCreamColor);
    }

    /** Operations
     */
    public override System.Collections.Hashtable Save()
    {
        System.Collections.Hashtable table = base.Save();
        // A null base table is replaced so the color is always written.
        if (table == null)
        {
            table = new System.Collections.Hashtable();
        }
        table.Add(COLOR_SAVE_KEY, (int)m_WhippedCreamColor);
        return table;
    }

    public override void Load(System.Collections.Hashtable content)
    {
        base.Load(content);
        if (content != null && content.ContainsKey(COLOR_SAVE_KEY))
        {
            int colorValue = 0;
            
            if (int.TryParse(content[COLOR_SAVE_KEY].ToString(), out colorValue))
            {
                // Enum.Parse accepts a numeric string, so a number with no named member still
                // yields that value.
                m_WhippedCreamColor = (GameEnums.eWhippedCreamColors)System.Enum.Parse(typeof(GameEnums.eWhippedCreamColors), colorValue.ToString());
                m_ColorLoaded = true;
            }
        }
    }


    protected void AssignColor()
    {
        Material colorMaterial = GameServices.Instance.GameVFXService.GetMaterialFromColorEnum(m_WhippedCreamColor);
        // If the service returns no material, the renderers and particles keep their current look.
        if (colorMaterial != null)
        {
            for (int i = 0; i < m_WhippedCreamRenderers.Count; i++)
            {
                // sharedMaterial assigns the service's material directly, without making a copy
                // for each renderer.
                m_WhippedCreamRenderers[i].sharedMaterial = colorMaterial;
            }

            if (m_WhippedCreamParticle != null)
            {
                var whippedCreamParticlesMainModule = m_WhippedCreamParticle.main;
                // The particle start color is read from the material's _TintColor property.
                whippedCreamParticlesMainModule.startColor = colorMaterial.GetColor(COLOR_SHADER_KEY);
            }
        }
    }

}
