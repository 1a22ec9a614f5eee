/*
 * Soil-side receiver for drag-and-drop transformations: possibility checks and processing are
 * handed to the object's SoilComponent. While a hint delay is pending, an incoming drop is cached
 * in the inherited fields instead of being processed. Hovering a dragged component over the soil
 * starts the inherited auto-process wait timer and tints the ring yellow. Leaving restores the
 * normal colour, clears the hint-done flag and stops and resets that timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoilTransformationComponent : TransformationComponent {
    protected SoilComponent m_SoilComponent;

    /// <summary>
    /// The SoilComponent is fetched once, and the other methods use it without a null check, so the
    /// object must have one.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);

        m_SoilComponent = m_InteractiveObject.GetInteractiveComponent<SoilComponent>();
    }

    /// <summary>
    /// isReflectedCheck is ignored; the soil alone decides.
    /// </summary>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false) {
        return m_SoilComponent.IsTransformationPossible(otherTransformationComponent, actionType);
    }

    /// <summary>
    /// A drop is deferred only when the other component is not a watering can, the hint is not
    /// done, the action is NONE and the delay is positive. For example, under those conditions a
    /// seed drop is cached, while a watering can drop is processed at once.
    /// </summary>
    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null) {
        // If hinting this transformation, we need to wait until after the hint is done to process
        if (!(otherTransformationComponent is WateringCanTransformationComponent) &&
            !m_HintDone && actionType == GameEnums.eActionType.NONE && m_HintDelayTime > 0f) {

            m_CachedOtherTransformationComponent = otherTransformationComponent;
            m_CachedActionType = actionType;
            m_CachedOutputAnchor = outputAnchor;

            return;
        }

        // Notify Registered Callbacks
        m_ComponentNotifier.NotifyRegisteredCallbacks(
            new KeyValuePair<string, object>("TransformationNotifierName", m_InteractiveObject.CachedFormattedName),
            new KeyValuePair<string, object>("TransformationActionType", actionType),
            new KeyValuePair<string, object>("TransformationCreatedObjectName", NONE_ID),
            new KeyValuePair<string, object>("TransformationCreatedObject", null),
            new KeyValuePair<string, object>("TransformationOtherTransformationComponent", otherTransformationComponent));

        // Invoke SoilComponent to process transformation
        m_SoilComponent.ProcessTransformationPreToolAnimation(otherTransformationComponent, actionType);

        // Clearing the cache after processing stops a later hint from replaying this
        // transformation.
        m_CachedOtherTransformationComponent = null;
        m_CachedActionType = GameEnums.eActionType.NONE;
        m_CachedOutputAnchor = null;
    }

    /// <summary>
    /// The wait timer starts only when the dragging component is the one that was cached; a
    /// mismatch drops the cache so no auto-process fires for the wrong transformation.
    /// </summary>
    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent) {
        // Only plays the transformation when the same transformation component playing hint triggers this
        // Clear cache if not the same otherwise auto hint may be sent for another transformation type
        if (draggingTransformationComponent != m_CachedOtherTransformationComponent) {
            m_CachedOtherTransformationComponent = null;
        }

        if (!m_HintDone && m_HintDelayTime > 0f && m_CachedOtherTransformationComponent != null && m_CachedActionType == GameEnums.eActionType.NONE) {
            m_AutoProcessTransformationWaitTimer.Start();
        }

        RingGlowComponent ringGlowComponent = m_InteractiveObject.GetInteractiveComponent<RingGlowComponent>();
        if (ringGlowComponent != null) {
            ringGlowComponent.GlowYellowColor();
        }
    }

    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent) {
        RingGlowComponent ringGlowComponent = m_InteractiveObject.GetInteractiveComponent<RingGlowComponent>();
        if (ringGlowComponent != null) {
            ringGlowComponent.GlowNormalColor();
        }

        // Resetting the flag means the next hover needs a fresh hint before a drop is processed.
        m_HintDone = false;
        m_AutoProcessTransformationWaitTimer.Stop();
        m_AutoProcessTransformationWaitTimer.Reset();
    }
}
