/*
 * Extends the base instrument so that each playback change also drives an Animator. The loop state
 * plays on Play and ResumeVFX, the stopped state plays on Stop and PauseVFX, and a trigger fires
 * on PlaySolo. Initialize must run first, because it hashes the inspector names into the ids that
 * every other method passes to the Animator.
 */
using UnityEngine;

public class AnimatedMusicInstrument : MusicInstrument
{
    #region FIELDS

    [SerializeField]
    protected Animator m_InstrumentAnimator;
    [SerializeField]
    protected string m_StoppedAnimName;
    [SerializeField]
    protected string m_LoopAnimName;
    [SerializeField]
    protected string m_SoloAnimTriggerName;

    // Anim Ids
    protected int m_StoppedAnimId;
    protected int m_LoopAnimId;
    protected int m_SoloTriggerId;

    #endregion FIELDS

    #region PUBLIC

    public override void Initialize ()
    {
        base.Initialize();

        // Store animation IDs
        m_StoppedAnimId = Animator.StringToHash(m_StoppedAnimName);
        m_LoopAnimId = Animator.StringToHash(m_LoopAnimName);
        m_SoloTriggerId = Animator.StringToHash(m_SoloAnimTriggerName);
    }

    public override void Play(CharacterComponent characterComponent)
    {
        base.Play(characterComponent);

        m_InstrumentAnimator.Play(m_LoopAnimId);
    }

    public override void Stop()
    {
        base.Stop();

        m_InstrumentAnimator.Play(m_StoppedAnimId);
    }

    public override void PlaySolo()
    {
        base.PlaySolo();

        // A trigger is set rather than a state played directly, so which animation follows is left
        // to the Animator's own setup.
        m_InstrumentAnimator.SetTrigger(m_SoloTriggerId);
    }

    public override void PauseVFX()
    {
        base.PauseVFX();

        m_InstrumentAnimator.Play(m_StoppedAnimId);
    }

    public override void ResumeVFX()
    {
        base.ResumeVFX();

        m_InstrumentAnimator.Play(m_LoopAnimId);
    }        

    #endregion PUBLIC
}
