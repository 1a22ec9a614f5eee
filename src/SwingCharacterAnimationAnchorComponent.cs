/*
 * Drives a swing seat with DOTween. A tap starts a mild swing, which after two loops ramps into an
 * endless strong swing, and further taps speed everything up. A timer of TIMER_DURATION, pumped
 * from Update, slows the swing one step per tick until it reaches the minimum speed and the seat
 * eases back to centre. m_TimeScale is the shared speed, applied to the current sequence and to
 * the seated character's body and head animators. Each phase replaces m_SwingSequence with a new
 * sequence whose OnComplete starts the next phase, and removing the character also stops the
 * swing.
 */
using UnityEngine;
using DG.Tweening;

public class SwingCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    #region CONSTANTS
    /// <summary>
    /// Tween durations below are literal values; this constant is not read.
    /// </summary>
    protected const float SWING_DURATION = 1.0f;
    protected const float TIMER_DURATION = 1.0f;
    /// <summary>
    /// Bounds for m_TimeScale: each tap adds INCREMENT_AMOUNT up to MAX_SPEED, each timer tick
    /// removes DECREMENT_AMOUNT, and reaching MIN_SPEED ends the swing. Example: from 1.0, ten taps
    /// reach the 2.0 cap.
    /// </summary>
    protected const float MIN_SPEED = 0.5f;
    protected const float MAX_SPEED = 2.0f;
    protected const float INCREMENT_AMOUNT = 0.1f;
    protected const float DECREMENT_AMOUNT = 0.1f;

    /// <summary>
    /// These are local Euler X angles, and RotateMode.Fast takes the shortest way, so 350 reads as
    /// -10° and 10 as +10°. The mild arc spans ±10° and the strong loop ±50°, and the strong ramp
    /// passes through -30° and +25° first.
    /// </summary>
    protected static readonly Vector3 SWING_MILD_FORWARD = new Vector3(350.0f, 0, 0.0f);
    protected static readonly Vector3 SWING_MILD_BACKWARD = new Vector3(10.0f, 0, 0.0f);

    protected static readonly Vector3 SWING_STRONG_FORWARD = new Vector3(310.0f, 0.0f, 0.0f);
    protected static readonly Vector3 SWING_STRONG_BACKWARD = new Vector3(50.0f, 0.0f, 0.0f);

    protected static readonly Vector3 SWING_STRONG_FORWARD_INIT = new Vector3(330.0f, 0.0f, 0.0f);
    protected static readonly Vector3 SWING_STRONG_BACKWARD_INIT = new Vector3(25.0f, 0.0f, 0.0f);
    #endregion

    #region VARIABLES
    [SerializeField]
    protected Transform m_SwingTransform;

    /// <summary>
    /// Only one sequence is held at a time. Every phase passes the old one to Destroy before
    /// building a new one, and tap or timer speed changes write its timeScale directly.
    /// </summary>
    protected Sequence m_SwingSequence;
    protected bool m_Swinging;
    protected float m_TimeScale = 1.0f;
    /// <summary>
    /// Created with the field, so it exists before Initialize starts it; StartDestruction sets it
    /// to null.
    /// </summary>
    protected Timer m_Timer = new Timer(TIMER_DURATION, false);
    #endregion

    #region MONO BEHAVIOUR
    protected override void Update()
    {
        base.Update();

        // Needed for Timer.
        if (m_Timer != null)
        {
            m_Timer.Update();
        }
    }
    #endregion

    #region INITIALIZATION
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Tapping on swing may trigger certain methods.
        TapComponent tapComponent = m_InteractiveObject.GetInteractiveComponent<TapComponent>();

        if (tapComponent != null)
        {
            // Paired with the removal in StartDestruction. SwingTapped is the only path in this
            // class that starts a swing.
            tapComponent.m_OnTapped += SwingTapped;
        }

        // The timer runs for the component's whole life, swinging or not, because OnTimerDone
        // restarts it after each tick.
        m_Timer.m_OnDone += OnTimerDone;
        m_Timer.IsHandlingPauseManager = true;
        m_Timer.Start();
    }

    public override void StartDestruction(bool detachGameplayDependencies = false)
    {
        base.StartDestruction(detachGameplayDependencies);

        // Remove listeners.
        TapComponent tapComponent = m_InteractiveObject.GetInteractiveComponent<TapComponent>();

        if (tapComponent != null)
        {
            tapComponent.m_OnTapped -= SwingTapped;
        }

        m_Timer.Stop();
        m_Timer.m_OnDone -= OnTimerDone;
        // Nulling the timer stops Update from pumping it after teardown.
        m_Timer = null;
    }
    #endregion

    #region OVERRIDEN METHODS
    public override void OnCharacterRemoved()
    {
        // When we stop interacting with the swing, the animations return to normal.
        CharacterComponent characterComponent = null;
        // Animator speeds are put back to 1.0 while m_Character is read here, before
        // base.OnCharacterRemoved runs.
        if (m_Character != null)
        {
            characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            characterComponent.CharacterAnimationController.GetBodyAnimator().speed = 1.0f;
            characterComponent.CharacterAnimationController.GetHeadAnimator().speed = 1.0f;
        }

        base.OnCharacterRemoved();
        StopSwing();
    }
    #endregion

    #region PUBLIC METHODS
    protected void SwingTapped()
    {
        // If we're already swinging, tapping on the swing will increase the speed at which we swing. 
        if (m_Swinging == true && m_SwingSequence != null)
        {
            // Example: a swing at 1.0 goes to 1.1 on this tap, while one at 1.95 would reach 2.05
            // and clamp to 2.0.
            m_TimeScale += INCREMENT_AMOUNT;
            if (m_TimeScale > MAX_SPEED)
            {
                m_TimeScale = MAX_SPEED;
            }

            // Applies the new speed to the running sequence. Sequences built later in the chain
            // copy m_TimeScale when they are created, so the speed carries across phases.
            m_SwingSequence.timeScale = m_TimeScale;
            if (m_Character != null)
            {
                CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
                if (characterComponent != null)
                {
                    characterComponent.CharacterAnimationController.GetBodyAnimator().speed = m_TimeScale;
                    characterComponent.CharacterAnimationController.GetHeadAnimator().speed = m_TimeScale;
                }
            }
        }

        // Otherwise, we start swinging within MILD's range.
        if (m_Swinging == false)
        {
            // A fresh start begins at normal speed.
            m_TimeScale = 1.0f;
            InitializeMildSwing();
            // The flag stays true through the mild and strong phases until StopSwing clears it.
            m_Swinging = true;
        }
    }
    #endregion

    #region PROTECTED METHODS

    /// <summary>
    /// Resets the animations, 
    /// </summary>
    protected void StopSwing()
    {
        SetAndPlayAnimation(GameEnums.eCharacterAnimationTriggers.SWING_NORMAL);
        m_TimeScale = 1.0f;
        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            if (characterComponent != null)
            {
                characterComponent.CharacterAnimationController.GetBodyAnimator().speed = m_TimeScale;
                characterComponent.CharacterAnimationController.GetHeadAnimator().speed = m_TimeScale;
            }
        }
        
        // We tween the swing back to the middle of the arc.
        m_SwingSequence.Destroy();
        // The return to centre takes 2 s with OutBack, which overshoots slightly past 0 before
        // settling. It has no OnComplete, so the phase chain ends here.
        m_SwingSequence = DOTween.Sequence();
        m_SwingSequence.Append(m_SwingTransform.DOLocalRotate(Vector3.zero, 
            2.0f, RotateMode.Fast).SetEase(Ease.OutBack));

        // The flag is cleared while the return tween still plays. The timer therefore stops
        // decaying it, and a tap during the return starts a new mild swing that replaces this
        // tween.
        m_Swinging = false;
    }

    /// <summary>
    /// Sets the animation trigger and plays it on the character, if any.
    /// </summary>
    /// <param name="animation"></param>
    protected void SetAndPlayAnimation(GameEnums.eCharacterAnimationTriggers animation)
    {
        // Stored even when no character is seated; the trigger is played only when a
        // CharacterComponent is found.
        m_AnimationName = animation;
        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            if (characterComponent != null)
            {
                characterComponent.CharacterAnimationController.PlayTrigger(m_AnimationName, true);
            }
        }
    }

    #region MILD SWING
    /// <summary>
    /// Resets the swing before entering the mild swing.
    /// </summary>
    protected void InitializeMildSwing()
    {
        SetAndPlayAnimation(GameEnums.eCharacterAnimationTriggers.SWING_MILD);

        m_SwingSequence.Destroy();
        m_SwingSequence = DOTween.Sequence();
        PlaySFX("BDH_Garden_SwingBack");

        // Eases to the 10° back position over 1 s at the current speed, then hands over to
        // MildSwing.
        m_SwingSequence.Append(m_SwingTransform.DOLocalRotate(SWING_MILD_BACKWARD, 1.0f,
            RotateMode.Fast).SetEase(Ease.InOutQuad))
            .OnComplete(MildSwing).timeScale = m_TimeScale;
    }

    protected void MildSwing()
    {
        m_SwingSequence.Destroy();
        m_SwingSequence = DOTween.Sequence();

        // One loop is four 1 s tweens (centre, -10°, centre, +10°), so it takes 4 s at time scale
        // 1 and the two loops take 8 s. Restart replays from the first tween, and each loop ends
        // at +10°, where the previous phase also ended, so the motion has no jump.
        m_SwingSequence.Append(m_SwingTransform.DOLocalRotate(Vector3.zero, 1.0f,
            RotateMode.Fast).SetEase(Ease.InQuad))
            .AppendCallback(() =>
            {
                PlaySFX("BDH_Garden_SwingForward");
            })
            .Append(m_SwingTransform.DOLocalRotate(SWING_MILD_FORWARD, 1.0f,
            RotateMode.Fast).SetEase(Ease.OutQuad))
            .Append(m_SwingTransform.DOLocalRotate(Vector3.zero, 1.0f,
            RotateMode.Fast).SetEase(Ease.InQuad))
            .AppendCallback(() =>
            {
                PlaySFX("BDH_Garden_SwingBack");
            })
            .Append(m_SwingTransform.DOLocalRotate(SWING_MILD_BACKWARD, 1.0f,
            RotateMode.Fast).SetEase(Ease.OutQuad).OnPlay(() =>
            {
                PlaySFX("BDH_Garden_SwingBack");
            })).SetLoops(2, LoopType.Restart).OnComplete(() =>
            {
                // After two full swings, we juice it up.
                InitializeStrongSwing();
            }).timeScale = m_TimeScale;
    }
    #endregion

    #region SFX
    protected void PlaySFX(string sfx)
    {
        AudioManager.Instance.Play3DSFXUnderTransform(
                  m_SwingTransform.gameObject, AudioManager.eSfxType.SFX,
                  m_SwingTransform, sfx, AudioService.IN_GAME_3D_SFX_DATA
              );
    }
    #endregion

    #region STRONG SWING
    /// <summary>
    /// Rests the swing before entering the strong swing.
    /// </summary>
    protected void InitializeStrongSwing()
    {
        // The ramp runs centre, -30° over 1.25 s, centre, +25°, centre, -50°, which is 6.25 s in
        // total at time scale 1. It ends at -50°, the position StrongSwing's loop starts from.
        SetAndPlayAnimation(GameEnums.eCharacterAnimationTriggers.SWING_STRONG);

        m_SwingSequence.Destroy();
        m_SwingSequence = DOTween.Sequence();
        m_SwingSequence.Append(m_SwingTransform.DOLocalRotate(Vector3.zero, 1.0f,
            RotateMode.Fast).SetEase(Ease.InQuad))
            .AppendCallback(() =>
            {
                PlaySFX("BDH_Garden_SwingForward");
            })
            .Append(m_SwingTransform.DOLocalRotate(SWING_STRONG_FORWARD_INIT, 1.25f,
            RotateMode.Fast).SetEase(Ease.OutQuad))
            .Append(m_SwingTransform.DOLocalRotate(Vector3.zero, 1.0f,
            RotateMode.Fast).SetEase(Ease.InQuad))
            .AppendCallback(() =>
            {
                PlaySFX("BDH_Garden_SwingBack");
            })
            .Append(m_SwingTransform.DOLocalRotate(SWING_STRONG_BACKWARD_INIT, 1.0f,
            RotateMode.Fast).SetEase(Ease.OutQuad))
            .Append(m_SwingTransform.DOLocalRotate(Vector3.zero, 1.0f,
            RotateMode.Fast).SetEase(Ease.InQuad))
            .AppendCallback(() =>
            {
                PlaySFX("BDH_Garden_SwingForward");
            })
            .Append(m_SwingTransform.DOLocalRotate(SWING_STRONG_FORWARD, 1.0f,
            RotateMode.Fast).SetEase(Ease.OutQuad))
            .OnComplete(StrongSwing).timeScale = m_TimeScale;
    }

    protected void StrongSwing()
    {
        m_SwingSequence.Destroy();
        m_SwingSequence = DOTween.Sequence();
        // Each loop runs centre, +50°, centre, -50° in 4 s at time scale 1. The loop count of -1
        // repeats it without end, until StopSwing replaces the sequence.
        m_SwingSequence.Append(m_SwingTransform.DOLocalRotate(Vector3.zero, 1.0f,
            RotateMode.Fast).SetEase(Ease.InQuad))
            .AppendCallback(() =>
            {
                PlaySFX("BDH_Garden_SwingBack");
            })
            .Append(m_SwingTransform.DOLocalRotate(SWING_STRONG_BACKWARD, 1.0f,
            RotateMode.Fast).SetEase(Ease.OutQuad))
            .Append(m_SwingTransform.DOLocalRotate(Vector3.zero, 1.0f,
            RotateMode.Fast).SetEase(Ease.InQuad))
            .AppendCallback(() =>
            {
                PlaySFX("BDH_Garden_SwingForward");
            })
            .Append(m_SwingTransform.DOLocalRotate(SWING_STRONG_FORWARD, 1.0f,
            RotateMode.Fast).SetEase(Ease.OutQuad))
            .SetLoops(-1, LoopType.Restart).timeScale = m_TimeScale;
    }
    #endregion

    #region TIMER
    /// <summary>
    /// Called when time has elapsed.
    /// </summary>
    protected void OnTimerDone()
    {
        // We decrease the speed of the swing after every timer.
        if (m_Swinging == true && m_SwingSequence != null && m_TimeScale > MIN_SPEED)
        {
            // Example: from 1.0, the ticks give 0.9, 0.8, 0.7, 0.6 and then about 0.5, so an
            // untouched swing stops after roughly five ticks. Float rounding can leave the value
            // just above 0.5 and add one more tick.
            m_TimeScale -= DECREMENT_AMOUNT;
            if (m_TimeScale <= MIN_SPEED)
            {
                m_TimeScale = MIN_SPEED;
                // StopSwing sets m_TimeScale back to 1.0, so the lines below apply 1.0, not
                // MIN_SPEED, to the return tween and the animators.
                StopSwing();
            }

            m_SwingSequence.timeScale = m_TimeScale;
            if (m_Character != null)
            {
                CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
                if (characterComponent != null)
                {
                    characterComponent.CharacterAnimationController.GetBodyAnimator().speed = m_TimeScale;
                    characterComponent.CharacterAnimationController.GetHeadAnimator().speed = m_TimeScale;
                }
            }
        }

        // Restarted on every tick, including while idle, so ticks keep arriving at TIMER_DURATION
        // intervals.
        m_Timer.Restart();
    }
    #endregion
    #endregion
}
