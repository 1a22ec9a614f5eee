/*
 * Runs the purchase celebration as a chain of steps, each scheduled on one shared wait timer that
 * Update advances every frame. The characters appear, then after 1 second the packs animate with a
 * clapping trigger, and the confetti follows 0.5 seconds later. When the packs finish, the badge
 * trigger fires and the icon animates 0.85 seconds later. When the icon finishes, packs and icon
 * transition out after 0.75 seconds, the peace sign follows 0.75 seconds later, and the done
 * callback fires 1.5 seconds after that. Initialize must run before PlayPayoffSequence so the pack
 * and icon completion events are hooked, and CleanUp, which also runs on destroy, unhooks them.
 */
using TelraTia;
using DG.Tweening;
using System;
using UnityEngine;

public class StoreSpecialPayoffController : MonoBehaviour
{
    protected const float POST_CHARACTER_APPEAR_DELAY = 1f;
    protected const float POST_SHOW_PACKS_PLAY_CONFETTI_PARTICLES_DELAY = 0.5f;
    protected const float PRESENT_BADGE_ANIMATE_ICON_DELAY = 0.85f;
    protected const float POST_BADGE_SEQUENCE_DELAY = 0.75f;
    protected const float POST_HIDE_VISUAL_BARBIE_PEACE_DELAY = 0.75f;
    protected const float END_SEQUENCE_POST_BARBIE_PEACE_SIGN_DELAY = 1.5f;

    #region [ EDITOR VARIABLES ] ---

    [Header("Components")]
    [SerializeField] protected SSPCharacterController m_CharactersController;
    [SerializeField] protected SSPAnimatedPackController m_AnimatedPacksController;
    [SerializeField] protected SSPAnimatedIconController m_AnimatedIconController;

    [SerializeField] protected Transform m_HideElementsAnchor;
    [SerializeField] protected ParticleSystem m_ConfettiParticles;

    [Header("Parameters")]
    [SerializeField] protected float m_HideElementsDuration = 2f;
    [SerializeField] protected Ease m_HideElementsEaseType = Ease.InQuad;

    #endregion // EDITOR VARIABLES

    protected Action m_OnPayoffSequenceDone;

    /// <summary>
    /// One timer shared by every step: each step sets m_OnDone and calls Start, which replaces
    /// whatever callback was still pending.
    /// </summary>
    protected Timer m_WaitTimer = new Timer(0, false);

    protected void Update()
    {
        m_WaitTimer.Update();
    }

    protected void OnDestroy()
    {
        CleanUp();
    }

    #region [ PUBLIC METHODS ]

    /// <summary>
    /// Hooks the completion events of the pack and icon controllers, which drive the second half of
    /// the chain; without this call the sequence goes no further than the confetti step.
    /// </summary>
    public void Initialize(string packId)
    {
        m_WaitTimer.IsHandlingPauseManager = false;

        m_AnimatedIconController.Initialize(packId);

        m_AnimatedPacksController.OnPackSequenceCompleted += OnAnimatedPackSequenceDone;
        m_AnimatedIconController.OnSequenceCompleted += OnBadgeIconAnimationSequenceCompleted;
    }

    public void CleanUp()
    {
        m_AnimatedPacksController.OnPackSequenceCompleted -= OnAnimatedPackSequenceDone;
        m_AnimatedIconController.OnSequenceCompleted -= OnBadgeIconAnimationSequenceCompleted;

        m_CharactersController.CleanUp();
        m_AnimatedPacksController.CleanUp();
        m_AnimatedIconController.CleanUp();

        if (m_WaitTimer != null)
        {
            m_WaitTimer.m_OnDone = null;
            m_WaitTimer.Stop();
        }

        // Clearing the stored callback means EndPayOffSequence no longer reaches the caller after
        // cleanup.
        m_OnPayoffSequenceDone = null;
    }

    public void SetupPayOffElements()
    {
        m_CharactersController.Initialize();
        m_AnimatedPacksController.Initialize();
    }

    public void PlayPayoffSequence(Action onSequenceDone)
    {
        m_OnPayoffSequenceDone = onSequenceDone;

        // Only the character step is started here, together with the jingle; the rest of the chain
        // follows from callbacks.
        m_CharactersController.ShowCharacters(OnCharactersShown);

        AudioManager.Instance.PlayMusicAsSfx("BDH_Jingle_UnlockAll", true);
    }

    #endregion // PUBLIC METHODS

    protected void OnCharactersShown()
    {
        m_WaitTimer.m_OnDone = OnPostCharacterShownDelayTimerDone;
        m_WaitTimer.Start(POST_CHARACTER_APPEAR_DELAY);
    }

    protected void OnPostCharacterShownDelayTimerDone()
    {
        m_AnimatedPacksController.PlaySequence();
        m_CharactersController.BarbieSetAnimationTrigger(GameEnums.eCharacterAnimationTriggers.STORE_PAYOFF_CLAPPING);

        m_WaitTimer.m_OnDone = PlayConfettiParticles;
        m_WaitTimer.Start(POST_SHOW_PACKS_PLAY_CONFETTI_PARTICLES_DELAY);
    }

    protected void PlayConfettiParticles()
    {
        m_ConfettiParticles.Play(true);
    }

    /// <summary>
    /// Runs when the pack controller reports that its sequence is done, and restarts the shared
    /// timer.
    /// </summary>
    protected void OnAnimatedPackSequenceDone()
    {
        m_CharactersController.BarbieSetAnimationTrigger(GameEnums.eCharacterAnimationTriggers.STORE_PAYOFF_SHOW_BADGE);

        m_WaitTimer.m_OnDone = OnShowBadgeAnimateIconDelayTimerDone;
        m_WaitTimer.Start(PRESENT_BADGE_ANIMATE_ICON_DELAY);
    }

    protected void OnShowBadgeAnimateIconDelayTimerDone()
    {
        m_AnimatedIconController.PlaySequence();
    }

    /// <summary>
    /// From here to the done callback the timer waits 0.75 + 0.75 + 1.5 = 3 seconds in total.
    /// </summary>
    protected void OnBadgeIconAnimationSequenceCompleted()
    {
        m_WaitTimer.m_OnDone = HidePacksAndIcons;
        m_WaitTimer.Start(POST_BADGE_SEQUENCE_DELAY);
    }

    protected void HidePacksAndIcons()
    {
        m_AnimatedPacksController.PlayTransitionOutSequence();
        m_AnimatedIconController.PlayTransitionOutSequence();

        m_WaitTimer.m_OnDone = BarbiePlayPeaceSign;
        m_WaitTimer.Start(POST_HIDE_VISUAL_BARBIE_PEACE_DELAY);
    }

    protected void BarbiePlayPeaceSign()
    {
        m_CharactersController.BarbieSetAnimationTrigger(GameEnums.eCharacterAnimationTriggers.STORE_PAYOFF_PEACE_SIGN);

        m_WaitTimer.m_OnDone = EndPayOffSequence;
        m_WaitTimer.Start(END_SEQUENCE_POST_BARBIE_PEACE_SIGN_DELAY);
    }

    protected void EndPayOffSequence()
    {
        m_OnPayoffSequenceDone.SafeInvoke();
    }
}
