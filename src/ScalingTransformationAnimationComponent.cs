using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Transformation animation type. Each time the animation is played or replayed (useful for when a
/// new prop is added), it will be scaled depending on the current transformation counter.
/// Complete = CurrentTransformationCounter(s) are equal to zero
/// Start = CurrentTransformationCounter equals InitialTransformationCounter
/// </summary>
public class ScalingTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    // Data.
    private const float RESIZE_DURATION = 0.3f;

    // Inspector components.
    [SerializeField] protected List<ScalingAtCounterValue> m_ScalingAtCounterList;

    // Inspector Parameters.
    [Header("STAC - Parameters")]
    [SerializeField] protected Vector3 m_VisualContainerFinalScale = Vector3.zero;

    // Private Vars.
    protected Sequence m_AnimationSequence;

    #region Data Structure
    /// <summary>
    /// Entries map an exact counter value to a scale ratio, where 0 is the final scale and 1 is the
    /// initial scale.
    /// </summary>
    [System.Serializable]
    public class ScalingAtCounterValue
    {
        public float m_Counter;
        public float m_Scaling;
    }
    #endregion

    #region Life Cycle
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Stop animation sequence.
        StopAnimationSequence();
    }
    #endregion

    /// <summary>
    /// Proceeds to transformation animation scaling the visual container according to the current transformation counter,
    /// never growing it beyond its current scale.
    /// Current play need to have a valid CurrentTransformationCounter, or component will log an error
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        base.Play(currentData, playingTransformComponent);

        // Manage last transformation.
        StopAnimationSequence();

        m_AnimationSequence = DOTween.Sequence();

        if (!currentData.TransformationData.IsDataUsingTransformationCounter)
        {
            Debug.LogErrorFormat("[Scaling TAC Error] Object {0} cannot scale because the transformation does not use counter.",playingTransformComponent.InteractiveObject.CachedName);
        }
        else
        {
            VisualBehaviourComponent visual = playingTransformComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
            if (visual != null)
            {
                float ratio = GetCurrentScaling(currentData.TransformationData.CurrentTransformationCounter);
                                
                Vector3 finalScale = m_VisualContainerFinalScale;
                // The lerp runs from the visual's recorded initial scale, not from its current
                // one.
                Vector3 deltaScale = visual.InitialVisualContainerLocalScale - m_VisualContainerFinalScale;

                finalScale = new Vector3(finalScale.x + (ratio * deltaScale.x), finalScale.y + (ratio * deltaScale.y), finalScale.z + (ratio * deltaScale.z));

                Vector3 localScale = visual.VisualContainer.transform.localScale;

                // Each axis is clamped to the current scale so a replay can only shrink the
                // visual. For example, a current x of 0.5 with a target of 0.8 stays at 0.5.
                finalScale.x = (localScale.x < finalScale.x ? localScale.x : finalScale.x);
                finalScale.y = (localScale.y < finalScale.y ? localScale.y : finalScale.y);
                finalScale.z = (localScale.z < finalScale.z ? localScale.z : finalScale.z);

                m_AnimationSequence.Insert(0, visual.VisualContainer.transform.DOScale(finalScale, RESIZE_DURATION));
                // OnComplete is attached only when a visual exists. Without one, the sequence is
                // empty and CompleteSequence is never called.
                m_AnimationSequence.OnComplete(CompleteSequence);
            }
        }
    }

    #region Getters
    /// <summary>
    /// Gets the total length of the animation/sequence
    /// </summary>
    /// <returns>The length of the animation/sequence</returns>
    public override float GetSequenceLength()
    {
        return RESIZE_DURATION;
    }
    #endregion

    /// <summary>
    /// Stops the animation sequence so we can unparent the object safely.
    /// </summary>
    protected void StopAnimationSequence()
    {
        // Stop animation sequence.
        if (m_AnimationSequence != null)
        {
            TweenExtensions.Kill(m_AnimationSequence, false);
            m_AnimationSequence = null;
        }
    }

    private float GetCurrentScaling(float currentCounter)
    {
        for (int i = 0, length = m_ScalingAtCounterList.Count; i < length; ++i)
        {
            // Counters are matched with exact float equality. A counter with no entry gives 0,
            // which means the full final scale.
            if(m_ScalingAtCounterList[i].m_Counter == currentCounter)
            {
                return m_ScalingAtCounterList[i].m_Scaling;
            }
        }

        return 0;
    }
}
