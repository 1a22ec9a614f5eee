/*
 * Ties an object's ring glow to its arrow hint. When the base hint actually starts, the glow
 * starts too, after being switched from white to its normal color. Stopping the hint also stops
 * the glow. The glow component is looked up once in Initialize, so both animation methods rely on
 * Initialize having run and skip the glow when the object has none.
 */
using UnityEngine;

public class RingGlowArrowHintComponent : ArrowHintComponent
{
    #region Utility Members
    protected RingGlowComponent m_RingGlowComponent;
    #endregion

    #region Unity Overrides
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_RingGlowComponent = m_InteractiveObject.GetInteractiveComponent<RingGlowComponent>();
    }
    #endregion

    #region Animations
    public override bool TryPlayAnimation(InteractiveObject interactiveObject)
    {
        if (!(base.TryPlayAnimation(interactiveObject)))
        {
            return false;
        }

        if (m_RingGlowComponent != null)
        {
            if(m_RingGlowComponent.CurrentColor == RingGlowComponent.eGlowColor.WHITE)
            {
                m_RingGlowComponent.GlowNormalColor();
            }
            
            m_RingGlowComponent.StartGlow();
        }

        return true;
    }
    public override void StopAnimation()
    {
        base.StopAnimation();

        if (m_RingGlowComponent != null)
        {
            m_RingGlowComponent.StopGlow();
        }
    }
    /// <summary>
    /// Returns false for every object, which replaces whatever distance test the base hint applies.
    /// </summary>
    protected override bool DistanceCheckFromHint(InteractiveObject interactiveObject)
    {
        return false;
    }
    #endregion
}
