using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Transformation animation type. Each time the animation is played or replayed (useful for when a
/// new prop is added), it will be scaled depending on how far the visual is from completion.
/// Complete = CurrentTransformationCounter(s) are equal to zero
/// Start = CurrentTransformationCounter equals InitialTransformationCounter
/// </summary>
public class GroupScalingTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    // Data.
    private const float RESIZE_DURATION = 0.3f;

    // Inspector components.
    [SerializeField] protected List<Transform> m_ToShrink;

    // Properties.
    protected List<Vector3> m_ToShrinkInitialScales = new List<Vector3>();
    /// <summary>
    /// Ratio last used by Play, where 1 means the starting counter and 0 means a finished
    /// transformation. CompleteSequence reads it to decide whether the final scale was reached.
    /// </summary>
    protected float m_CurrentRatio;

    // Inspector Parameters.
    [Header("STAC - Parameters")]
    [SerializeField] private Vector3 m_VisualContainerFinalScale = Vector3.zero;

    // Private Vars.
    private Sequence m_AnimationSequence;

    #region Flow
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Stop animation sequence.
        StopAnimationSequence();
    }

    protected void Start()
    {
        // This captures the starting scales once. Play later lerps from each of them toward the
        // final scale, so the list must stay index-aligned with m_ToShrink.
        for (int i = 0; i < m_ToShrink.Count; i++)
        {
            m_ToShrinkInitialScales.Add(m_ToShrink[i].localScale);
        }
    }
    #endregion

    /// <summary>
    /// Proceed to transformation animation with a group of object scaling to a certain value.
    /// Current play need to have a valid InitialTransformationCounter and CurrentTransformationCounter,
    /// or component will log an error.
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Base play.
        base.Play(currentData, playingTransformComponent);

        // Manage last transformation.
        StopAnimationSequence();

        // A sequence is created even when the counter check fails. In that case nothing is
        // inserted and no OnComplete is attached.
        m_AnimationSequence = DOTween.Sequence();

        if (!currentData.TransformationData.IsDataUsingTransformationCounter)
        {
            Debug.LogErrorFormat("[Scaling TAC Error] Object {0} cannot scale because the transformation does not use counter.", playingTransformComponent.InteractiveObject.CachedName);
        }
        else
        {
            // The fraction of the transformation still to go. For example, a current counter of 1
            // against an initial counter of 4 gives 0.25, so each object ends a quarter of the way
            // from the final scale back to its initial scale.
            float ratio = currentData.TransformationData.CurrentTransformationCounter / currentData.TransformationData.InitialTransformationCounter;

            for (int i = 0; i < m_ToShrink.Count; i++)
            {
              Vector3 finalScale = m_VisualContainerFinalScale;
              Vector3 deltaScale = m_ToShrinkInitialScales[i] - m_VisualContainerFinalScale;
              // This is a per-axis lerp from the final scale toward the initial scale. A ratio of
              // 0 gives m_VisualContainerFinalScale and a ratio of 1 restores the initial scale.
              finalScale = new Vector3(finalScale.x + (ratio * deltaScale.x), finalScale.y + (ratio * deltaScale.y), finalScale.z + (ratio * deltaScale.z));

              // Every object's tween is inserted at time 0, so the whole group resizes in parallel
              // within RESIZE_DURATION.
              m_AnimationSequence.Insert(0, m_ToShrink[i].DOScale(finalScale, RESIZE_DURATION));
            }

            m_CurrentRatio = ratio;
            m_AnimationSequence.OnComplete(CompleteSequence);
        }
    }

    /// <summary>
    /// Gets the total length of the animation/sequence.
    /// </summary>
    /// <returns>Returns the length of the animation/sequence.</returns>
    public override float GetSequenceLength()
    {
        return RESIZE_DURATION;
    }

    protected override void CompleteSequence()
    {
        // The hook fires only when the counter has reached zero. Partial steps complete without
        // it.
        if(m_CurrentRatio == 0)
        {
            OnFinalScaleReached();
        }

        base.CompleteSequence();
    }

    protected virtual void OnFinalScaleReached()
    {

    }

    #region Private Functions
    private void StopAnimationSequence()
    {
        // Stop animation sequence.
        if (m_AnimationSequence != null)
        {
            // Kill with complete set to false leaves objects at their current in-between scale and
            // skips OnComplete, so a replay starts from wherever the last tween stopped.
            TweenExtensions.Kill(m_AnimationSequence, false);
            m_AnimationSequence = null;
        }
    }
    #endregion
}
