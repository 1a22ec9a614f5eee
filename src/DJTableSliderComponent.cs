/*
 * Copies the slider's current ratio onto the stage spotlight whenever that ratio changes.
 */
using UnityEngine;

public class DJTableSliderComponent : SliderInteractiveComponent
{
    [SerializeField] protected StageSpotlight m_StageSpotLight;

    protected override void OnRatioChanged()
    {
        base.OnRatioChanged();

        m_StageSpotLight.Ratio = m_CurrentRatio;
    }
}
