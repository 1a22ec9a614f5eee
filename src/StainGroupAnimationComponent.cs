/*
 * Clears stains from both objects involved once the inherited group scaling finishes at a zero
 * ratio.
 */
using UnityEngine;

public class StainGroupAnimationComponent : GroupScalingTransformationAnimationComponent
{
    #region Stain Specific
    /// <summary>
    /// It is reached only when the sequence completes with a ratio of zero, and it covers both the
    /// initiator and the triggered object.
    /// </summary>
    protected override void OnFinalScaleReached()
    {
        RemoveStains(m_CurrentData.InitiatorTransformationComponent.InteractiveObject);
        RemoveStains(m_CurrentData.TriggeredTransformationComponent.InteractiveObject);
    }
    #endregion

    protected void RemoveStains(InteractiveObject interactiveObject)
    {
        // Null objects and objects without a StainGroupComponent are skipped.
        if (interactiveObject != null)
        {
            StainGroupComponent stainGroup = interactiveObject.GetInteractiveComponent<StainGroupComponent>();

            if (stainGroup != null)
            {
                stainGroup.RemoveAllStains();
            }
        }
    }
}
