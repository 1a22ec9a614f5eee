/*
 * Plays per-state transform animations built with DOTween from inspector-authored step lists. Each
 * state maps to an entry whose steps move, rotate or scale a transform. TryPlayAnimationState
 * tweens through the steps and reports completion once through a callback. SnapToAnimationState
 * writes the same target values instantly. Only one sequence is kept alive, because starting,
 * snapping, stopping and destruction each kill the previous one first. m_CurrentState is shared by
 * both paths and stops TryPlayAnimationState from restarting the state already set.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TransformAnimationSequencingComponent : BaseInteractiveComponent
{
    public enum eAnimationState
    {
        NONE,
        SHOW,
        HIDE
    }

    [Serializable]
    private class TransformAnimationData
    {
        public Ease m_PositionChangeEaseType = Ease.Linear;
        public Ease m_RotationChangeEaseType = Ease.Linear;
        public Ease m_ScalingChangeEaseType = Ease.Linear;

        [Header("Custom Components")]
        public Transform m_OverrideAnimationTransform = null;
        /// <summary>
        /// When set, each tween of this step is joined to the previous tween and plays alongside
        /// it. When clear, the step's position, rotation and scale tweens are appended one after
        /// another and play in turn.
        /// </summary>
        public bool m_JoinPreviousAnimation;
        [Header("Position Change")]
        public bool m_PositionChange;
        /// <summary>
        /// Chooses local or world position for both the tweened and the snapped move. Rotation is
        /// always applied as local Euler angles and scale as local scale.
        /// </summary>
        public bool m_LocalPositionChange;
        public Vector3 m_PositionValue;
        public float m_PositionChangeDuration;
        [Header("Rotation Change")]
        public bool m_RotationChange;
        public Vector3 m_RotationValue;
        public float m_RotationChangeDuration;
        [Header("Scale Change")]
        public bool m_ScalingChange;
        public Vector3 m_ScalingValue;
        public float m_ScalingChangeDuration;
    }

    [Serializable]
    private class TransformAnimationSequenceData
    {
        /// <summary>
        /// Lookup key for GetAnimationSequenceData; if several entries share a state, only the
        /// first is ever used.
        /// </summary>
        public eAnimationState m_AnimationState;
        public List<TransformAnimationData> m_TransformAnimationDatas = new List<TransformAnimationData>();
    }

    [Header("TASC - Properties")]
    [SerializeField] private List<TransformAnimationSequenceData> m_TransformAnimationSequences;

    [Header("TASC - Components")]
    [SerializeField] private Transform m_AnimationTransform = null;

    /// <summary>
    /// The only live sequence; null when nothing is playing or after it has been killed.
    /// </summary>
    private Sequence m_AnimationSequence = null;
    /// <summary>
    /// Set by both play and snap but not reset by StopCurrentPlayingAnimation, so a stopped state
    /// cannot be replayed through TryPlayAnimationState until a different state has been set.
    /// </summary>
    private eAnimationState m_CurrentState = eAnimationState.NONE;
    private TransformAnimationSequenceData m_CurrentAnimationSequenceData;
    private Action<eAnimationState> m_OnAnimationComplete;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_OnAnimationComplete = null;
        m_CurrentAnimationSequenceData = null;
        KillAnimationSequence();
    }

    public void TryPlayAnimationState(eAnimationState newState, Action<eAnimationState> onCompleteCallback = null)
    {
        // Does nothing if the state is already current or has no entry. In that case the running
        // animation keeps its old callback and onCompleteCallback is never called.
        if (m_CurrentState != newState &&
            GetAnimationSequenceData(newState) != null)
        {
            // Stopping kills the old sequence and clears its callback, so an interrupted animation
            // never reports completion.
            StopCurrentPlayingAnimation();
            m_CurrentState = newState;
            m_OnAnimationComplete = null;
            m_OnAnimationComplete = onCompleteCallback;
            m_CurrentAnimationSequenceData = GetAnimationSequenceData(newState);
            ProcessSequenceData(m_CurrentAnimationSequenceData);
        }
    }

    public void SnapToAnimationState(eAnimationState newState)
    {
        // Ignores the current state, so snapping can reapply the same state. Through the stop call
        // it also drops any pending callback and sets none.
        if (GetAnimationSequenceData(newState) != null)
        {
            StopCurrentPlayingAnimation();
            m_CurrentState = newState;
            m_CurrentAnimationSequenceData = GetAnimationSequenceData(newState);
            InstantProcessSequenceData(m_CurrentAnimationSequenceData);
        }
    }

    public void StopCurrentPlayingAnimation()
    {
        KillAnimationSequence();
        m_CurrentAnimationSequenceData = null;
        m_OnAnimationComplete = null;
    }

    private void KillAnimationSequence()
    {
        // The field is nulled after Kill so later checks see that nothing is playing.
        if (m_AnimationSequence != null)
        {
            m_AnimationSequence.Kill();
            m_AnimationSequence = null;
        }
    }

    private TransformAnimationSequenceData GetAnimationSequenceData(eAnimationState animationState)
    {
        // Linear scan in list order; an empty list, or a state with no entry, returns null.
        for (int i = 0; i < m_TransformAnimationSequences.Count; i++)
        {
            if (m_TransformAnimationSequences[i].m_AnimationState == animationState)
            {
                return m_TransformAnimationSequences[i];
            }
        }
        return null;
    }

    private void ProcessSequenceData(TransformAnimationSequenceData sequenceData)
    {
        // Keeps the one-sequence rule even if this is reached while another sequence is alive.
        KillAnimationSequence();

        m_AnimationSequence = DOTween.Sequence();

        for (int i = 0; i < sequenceData.m_TransformAnimationDatas.Count; i++)
        {
            ProcessAnimationData(sequenceData.m_TransformAnimationDatas[i], m_AnimationSequence);
        }

        // Added after all steps, so it fires when the longest appended or joined tween ends.
        // Example: step A appends a 1 s move and step B joins a 0.5 s rotation; both start at 0
        // and the sequence completes at 1 s.
        m_AnimationSequence.OnComplete(OnAnimationSequenceCompleted);
    }

    private void ProcessAnimationData(TransformAnimationData transformAnimationData, Sequence animationSequence)
    {
        Transform transformToAnimate = transformAnimationData.m_OverrideAnimationTransform != null ? transformAnimationData.m_OverrideAnimationTransform : m_AnimationTransform;

        if (transformAnimationData.m_PositionChange)
        {
            if (transformAnimationData.m_LocalPositionChange)
            {
                if (transformAnimationData.m_JoinPreviousAnimation)
                {
                    animationSequence.Join(transformToAnimate.DOLocalMove(transformAnimationData.m_PositionValue, transformAnimationData.m_PositionChangeDuration).SetEase(transformAnimationData.m_PositionChangeEaseType));
                }
                else
                {
                    animationSequence.Append(transformToAnimate.DOLocalMove(transformAnimationData.m_PositionValue, transformAnimationData.m_PositionChangeDuration).SetEase(transformAnimationData.m_PositionChangeEaseType));
                }
            }
            else
            {
                if (transformAnimationData.m_JoinPreviousAnimation)
                {
                    animationSequence.Join(transformToAnimate.DOMove(transformAnimationData.m_PositionValue, transformAnimationData.m_PositionChangeDuration).SetEase(transformAnimationData.m_PositionChangeEaseType));
                }
                else
                {
                    animationSequence.Append(transformToAnimate.DOMove(transformAnimationData.m_PositionValue, transformAnimationData.m_PositionChangeDuration).SetEase(transformAnimationData.m_PositionChangeEaseType));
                }
            }
        }
        if (transformAnimationData.m_RotationChange)
        {
            if (transformAnimationData.m_JoinPreviousAnimation)
            {
                animationSequence.Join(transformToAnimate.DOLocalRotate(transformAnimationData.m_RotationValue, transformAnimationData.m_RotationChangeDuration).SetEase(transformAnimationData.m_RotationChangeEaseType));
            }
            else
            {
                animationSequence.Append(transformToAnimate.DOLocalRotate(transformAnimationData.m_RotationValue, transformAnimationData.m_RotationChangeDuration).SetEase(transformAnimationData.m_RotationChangeEaseType));
            }
        }
        if (transformAnimationData.m_ScalingChange)
        {
            if (transformAnimationData.m_JoinPreviousAnimation)
            {
                animationSequence.Join(transformToAnimate.DOScale(transformAnimationData.m_ScalingValue, transformAnimationData.m_ScalingChangeDuration).SetEase(transformAnimationData.m_ScalingChangeEaseType));
            }
            else
            {
                animationSequence.Append(transformToAnimate.DOScale(transformAnimationData.m_ScalingValue, transformAnimationData.m_ScalingChangeDuration).SetEase(transformAnimationData.m_ScalingChangeEaseType));
            }
        }
    }

    /// <summary>
    /// The callback is cleared before the call, so it runs at most once for each started animation.
    /// </summary>
    private void OnAnimationSequenceCompleted()
    {
        if (m_OnAnimationComplete != null)
        {
            Action<eAnimationState> onComplete = m_OnAnimationComplete;
            m_OnAnimationComplete = null;
            // Passes m_CurrentState. Play and snap both kill the sequence before changing that
            // state, so this is the state the finished sequence was started for.
            onComplete(m_CurrentState);
        }
    }

    private void InstantProcessSequenceData(TransformAnimationSequenceData sequenceData)
    {
        for (int i = 0; i < sequenceData.m_TransformAnimationDatas.Count; i++)
        {
            // Applies the steps in list order with no timing. Durations, ease types and join flags
            // are ignored, and where several steps set the same property on the same transform,
            // the last one wins.
            InstantProcessAnimationData(sequenceData.m_TransformAnimationDatas[i]);
        }
    }

    private void InstantProcessAnimationData(TransformAnimationData transformAnimationData)
    {
        Transform transformToAnimate = transformAnimationData.m_OverrideAnimationTransform != null ? transformAnimationData.m_OverrideAnimationTransform : m_AnimationTransform;

        if (transformAnimationData.m_PositionChange)
        {
            if (transformAnimationData.m_LocalPositionChange)
            {
                transformToAnimate.localPosition = transformAnimationData.m_PositionValue;
            }
            else
            {
                transformToAnimate.position = transformAnimationData.m_PositionValue;
            }
        }
        if (transformAnimationData.m_RotationChange)
        {
            // Same local Euler target that DOLocalRotate animates to in the tweened path.
            transformToAnimate.localEulerAngles = transformAnimationData.m_RotationValue;
        }
        if (transformAnimationData.m_ScalingChange)
        {
            transformToAnimate.localScale = transformAnimationData.m_ScalingValue;
        }
    }
}
