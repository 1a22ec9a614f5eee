/*
 * Lets several renderers share one copy of a material so a derived effect can retint them
 * together. Initialize clones the first renderer's material, assigns that copy to all renderers
 * and applies ratio 1.0, and OnDestroy destroys the copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseLightingEffect : MonoBehaviour
{
    [SerializeField] protected List<Renderer> m_Renderers;
    [SerializeField] protected bool m_IsAffectedByNaturalLight;

    protected Material m_EffectMaterial;

    public bool IsAffectedByNaturalLight
    {
        get { return m_IsAffectedByNaturalLight; }
    }

    protected void OnDestroy()
    {
        if (m_EffectMaterial != null)
        {
            Object.Destroy(m_EffectMaterial);
            m_EffectMaterial = null;
        }

        m_Renderers.Clear();
        m_Renderers = null;
    }

    public virtual void Initialize()
    {
        if (m_Renderers.Count > 0)
        {            
            m_EffectMaterial = new Material(m_Renderers[0].material);
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                m_Renderers[i].sharedMaterial = m_EffectMaterial;
            }
        }

        // Subclasses start at full effect strength right after setup, even when there are no
        // renderers.
        UpdateLightingEffect(1.0f);
    }

    public virtual void UpdateLightingEffect(float effectRatio)
    {

    }
}
