using UnityEngine;

/// <summary>
/// Transformation animation type used when creating a popcorn bucket
/// </summary>
public class PopcornTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    #region Constants
    protected const string PLAY_STATE = "Play";
    #endregion

    #region Inspector data
    /// <summary>
    /// Any value of 0 or less means the clip's own length is used.
    /// </summary>
    [SerializeField] protected float m_AnimationLength = -1;
    #endregion

    #region Inspector data
    [SerializeField] protected Animator m_Animator = null;
    #endregion

    #region Variables
    protected Timer m_Timer = new Timer(0);
    #endregion

    #region Flow
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Timer.m_OnDone -= TimerDone;
        m_Timer = null;
    }
    protected override void Update()
    {
        base.Update();

        if(m_Timer != null)
        {
            m_Timer.Update();
        }
    }
    #endregion

    #region Core
    /// <summary>
    /// Proceeds to transformation animation by triggering the animator, and completes once the sequence length has elapsed.
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Base play.
        base.Play(currentData, playingTransformComponent);

        m_Animator.SetTrigger(PLAY_STATE);
        if (m_AnimationLength > 0)
        {
            // The speed factor stretches the clip to fit m_AnimationLength. For example, a 4 s
            // clip with a 2 s length plays at speed 2.
            m_Animator.speed = GetAnimationLength() / m_AnimationLength;
        }
        else
        {
            m_Animator.speed = 1;
        }
        // The handler is added on every Play and removed in TimerDone, so exactly one subscription
        // exists per run.
        m_Timer.m_OnDone += TimerDone;
        m_Timer.Start(GetSequenceLength());
    }
    #endregion

    protected void TimerDone()
    {
        CompleteSequence();
        m_Timer.m_OnDone -= TimerDone;
    }

    /// <summary>
    /// Gets the total length of the animation/sequence
    /// </summary>
    /// <returns>The length of the animation/sequence</returns>
    public override float GetSequenceLength()
    {
        if(m_AnimationLength > 0)
        {
            return m_AnimationLength;
        }

        return GetAnimationLength();
    }

    protected float GetAnimationLength()
    {
        var clips = m_Animator.runtimeAnimatorController;
        // Only the first clip of the controller is used, and its exact length is returned.
        return clips.animationClips[0].length;
    }
}
