/*
 * Tints the effect material shared by the base class according to the effect ratio.
 */
using UnityEngine;

public class ColorLightingEffect : BaseLightingEffect
{
    [SerializeField] protected Color m_MaxColor;
    [SerializeField] protected Color m_MinColor;
    [SerializeField] protected string m_ColorProperty = "_TintColor";

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void UpdateLightingEffect(float effectRatio)
    {
        base.UpdateLightingEffect(effectRatio);
        if (m_EffectMaterial != null)
        {
            // Lerp clamps the ratio: 0 gives m_MinColor, 1 gives m_MaxColor and 0.5 their
            // midpoint.
            Color newColor = Color.Lerp(m_MinColor, m_MaxColor, effectRatio);
            m_EffectMaterial.SetColor(m_ColorProperty, newColor);
        }
    }
}
