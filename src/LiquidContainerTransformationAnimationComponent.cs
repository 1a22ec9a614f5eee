using UnityEngine;

/// <summary>
/// Transformation animation type that uses the liquid container tilt animation.
/// </summary>
public class LiquidContainerTransformationAnimationComponent : BaseLiquidTransformationAnimationComponent
{
    #region Core
    /// <summary>
    /// Proceeds to transformation animation with the liquid container tilting animation.
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Base play.
        base.Play(currentData, playingTransformComponent);

        // Skip when self-transformation.
        if (currentData.InitiatorTransformationComponent == playingTransformComponent)
        {
            // A self-transformation returns before m_TAData is stored and before anything is
            // locked, so nothing is left non-interactable.
            return;
        }

        // Save reference to current transformation data.
        m_TAData = currentData;
        
        // Make initiator component not interactable during the transformation so it cannot be dropped until the animation/transformation is finished.
        if (currentData.InitiatorTransformationComponent != null)
        {
            // The props stay locked until CompleteSequence restores them. If completion never
            // runs, they remain undraggable.
            currentData.InitiatorTransformationComponent.InteractiveObject.IsInteractable = false;
        }
        if (currentData.TriggeredTransformationComponent != null)
        {
            currentData.TriggeredTransformationComponent.InteractiveObject.IsInteractable = false;
        }
    }

    /// <summary>
    /// Complete animation sequence.
    /// </summary>
    protected override void CompleteSequence()
    {
        base.CompleteSequence();

        // Reset interactable state.
        if(m_TAData != null)
        {
            // Either initiator or triggered component may be unset, as Play null-checks them
            // before locking.
            if (m_TAData.InitiatorTransformationComponent != null)
            {
                m_TAData.InitiatorTransformationComponent.InteractiveObject.IsInteractable = true;
            }
            if (m_TAData.TriggeredTransformationComponent != null)
            {
                m_TAData.TriggeredTransformationComponent.InteractiveObject.IsInteractable = true;
            }
        }

        // Handle type-specific event overrides.
        if (m_VisualBehaviorComponent != null)
        {
            // A prop still in hand gets its outline back. A released one is given a simulated
            // vertical-only drag end so it settles.
            if (m_VisualBehaviorComponent.InteractiveObject.IsDragged)
            {
                m_VisualBehaviorComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
            }
            else
            {
                GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(m_VisualBehaviorComponent.InteractiveObject);
            }
        }
    }
    #endregion
}
