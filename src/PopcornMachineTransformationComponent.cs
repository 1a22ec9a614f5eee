/*
 * Runs a popcorn machine with fill states 0 to 3. Tapping the bucket while idle and below full
 * tilts it, grows the popcorn in it, then starts particles and a 0.75 s timer; each tick adds one
 * state and grows the pile, opening the door at state 1. Once full, the next tick stops the
 * particles and runs a return sequence that clears m_IsFilling. Tapping while full only wobbles
 * the bucket. An empty popcorn container dropped on the machine takes one state, shrinking the
 * pile, and the door closes at 0. Each tween is held in a field so it can be killed before
 * replacement, on reset and on destruction.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PopcornMachineTransformationComponent : TransformationComponent
{
    /// <summary>
    /// Visuals for one fill state; only the pile scale is stored.
    /// </summary>
    protected struct EffectsStruct
    {
        public Vector3 PopcornPileScale;

        #region Public Function

        public EffectsStruct(Vector3 popcornPileScale)
        {
            PopcornPileScale = popcornPileScale;
        }
        #endregion
    }

    /// <summary>
    /// Highest fill state; m_EffectByStage has an entry for every state from 0 to this value.
    /// </summary>
    protected const int MAX_FILL_STATES = 3;
    protected const float PILE_SCALE_DURATION = 0.75f;
    /// <summary>
    /// Bucket tilt in degrees while pouring.
    /// </summary>
    protected const float BUCKET_Z_ROT = 45f;
    /// <summary>
    /// Door X angle when closed; FillPopcorn opens it by rotating to 0.
    /// </summary>
    protected const float DOOR_CLOSED_ROT = 70f;
    protected const float TIME_BETWEEN_FILL_STATES = 0.75f;

    [SerializeField]
    protected Transform m_PopcornPile = null;
    [SerializeField]
    protected Transform m_Bucket = null;
    [SerializeField]
    protected Transform m_BucketPopcorn = null;
    [SerializeField]
    protected Transform m_DoorPanel = null;

    /// <summary>
    /// Current fill level, from 0 (empty) to MAX_FILL_STATES, used as the key into m_EffectByStage.
    /// </summary>
    protected int m_CurrentState = 0;
    /// <summary>
    /// True from a filling tap until FillingDone runs; taps are ignored while it is set.
    /// </summary>
    protected bool m_IsFilling;
    protected BaseTapComponent m_TapComponent;
    protected ParticleVFXComponent m_ParticlesComponent;
    /// <summary>
    /// Created in the constructor so it exists before Initialize subscribes; it only advances when
    /// Update ticks it.
    /// </summary>
    protected Timer m_FillTimer;
    /// <summary>
    /// Scale the popcorn in the bucket grows to as the bucket tilts.
    /// </summary>
    protected Vector3 m_BucketPopcornScale;
    protected Tweener m_ScaleTween;
    protected Tweener m_RotateTween;

    protected Sequence m_FillingSequence;
    protected Sequence m_BucketEmptySequence;

    protected Dictionary<int, EffectsStruct> m_EffectByStage;

    #region Constructors

    public PopcornMachineTransformationComponent()
    {
        m_FillTimer = new Timer(TIME_BETWEEN_FILL_STATES, false);
        m_BucketPopcornScale = new Vector3(0.4f, 0.3f, 0.3f);

        Dictionary<int, EffectsStruct> effectByStage = new Dictionary<int, EffectsStruct>();
        // Pile height grows by a third per state, so for example state 2 gives a Y scale of 0.66
        // and state 3 full height.
        effectByStage.Add(0, new EffectsStruct(new Vector3(1f, 0.00f, 1f)));
        effectByStage.Add(1, new EffectsStruct(new Vector3(1f, 0.33f, 1f)));
        effectByStage.Add(2, new EffectsStruct(new Vector3(1f, 0.66f, 1f)));
        effectByStage.Add(3, new EffectsStruct(new Vector3(1f, 1.00f, 1f)));

        m_EffectByStage = effectByStage;
    }

    #endregion

    #region Unity Function

    protected override void Update()
    {
        base.Update();
        // Without this call the timer never fires.
        m_FillTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        KillAllTweens();
        m_FillTimer.Stop();
        // Unsubscribed before the timer is dropped so it holds no reference to this component.
        m_FillTimer.m_OnDone -= FillTimerDone;
        m_FillTimer = null;
    }

    #endregion Unity Function

    #region TransformationComponent Function

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Taps on the object drive BucketTapped.
        m_TapComponent = this.InteractiveObject.GetInteractiveComponent<BaseTapComponent>();
        m_TapComponent.m_OnTapped += BucketTapped;

        m_ParticlesComponent = this.InteractiveObject.GetInteractiveComponent<ParticleVFXComponent>();

        m_FillTimer.m_OnDone += FillTimerDone;
        m_FillTimer.IsHandlingPauseManager = true;
    }

    /// <summary>
    /// Stops the timer and unsubscribes so no fill tick runs on an object being destroyed.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        KillAllTweens();

        if (m_FillTimer != null)
        {
            m_FillTimer.Stop();
            m_FillTimer.m_OnDone -= FillTimerDone;
        }
    }

    public override void Reset()
    {
        base.Reset();

        KillAllTweens();
        if (m_FillTimer != null)
        {
            m_FillTimer.Stop();
        }
        // Particles are stopped only if a fill was in progress, and clearing the flag lets taps
        // work again.
        if (m_IsFilling)
        {
            m_ParticlesComponent.StopVFX();
            m_IsFilling = false;
        }

        // Without a duration the door snaps shut and the state becomes 0, so the pile snaps to the
        // flat state-0 scale.
        EmptyPopcornMachine();
        m_PopcornPile.localScale = m_EffectByStage[m_CurrentState].PopcornPileScale;
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        if (base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck))
        {
            PopcornLiquidContainerComponent popcornLiquidContainer = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<PopcornLiquidContainerComponent>();
            // Only an empty container qualifies, and only while there is popcorn; at state 0 this
            // returns false.
            if (popcornLiquidContainer != null && popcornLiquidContainer.IsEmpty)
            {
                return m_CurrentState > 0;
            }
        }

        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType, false, false);

        if (transformationData != null)
        {
            PlayGenericTransformationEffect(otherTransformationComponent.transform);

            PopcornLiquidContainerComponent popcornLiquidContainer = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<PopcornLiquidContainerComponent>();
            if (popcornLiquidContainer != null && popcornLiquidContainer.IsEmpty)
            {
                // Each container takes one state: from state 3 the state becomes 2 and the pile
                // tweens to a 0.66 height.
                popcornLiquidContainer.Fill();

                m_CurrentState--;

                KillScaleTween();

                m_ScaleTween = m_PopcornPile.transform.DOScale(m_EffectByStage[m_CurrentState].PopcornPileScale, PILE_SCALE_DURATION);

                // When the last state is taken, the door closes over the same 0.75 s as the pile
                // shrink.
                if (m_CurrentState <= 0)
                {
                    EmptyPopcornMachine(PILE_SCALE_DURATION);
                }
            }
        }
    }

    #endregion

    #region Private Function

    /// <summary>
    /// A duration of zero or less, including the default, closes the door instantly instead of
    /// tweening it.
    /// </summary>
    protected void EmptyPopcornMachine(float duration = -1)
    {
        KillRotateTween();
        m_CurrentState = 0;

        if (duration > 0)
        {
            m_RotateTween = m_DoorPanel.DORotate(new Vector3(DOOR_CLOSED_ROT, 0f, 0f), duration, RotateMode.Fast);
        }
        else
        {
            m_DoorPanel.eulerAngles = new Vector3(DOOR_CLOSED_ROT, 0f, 0f);
        }
    }

    protected void BucketTapped()
    {
        if (!m_IsFilling)
        {
            if (m_CurrentState < MAX_FILL_STATES)
            {
                // Any previous filling sequence is killed before a new one is stored.
                KillTweens();

                m_IsFilling = true;

                m_FillingSequence = DOTween.Sequence();
                // Tilt for 0.75 s, then grow the bucket popcorn for 0.75 s, then BeginTimer; the
                // first state is added one timer period after that.
                m_FillingSequence.Append(m_Bucket.DOLocalRotate(new Vector3(0f, 0f, BUCKET_Z_ROT), 0.75f, RotateMode.Fast))
                    .Append(m_BucketPopcorn.DOScale(m_BucketPopcornScale, 0.75f)).OnComplete(BeginTimer);

                AudioManager.AudioSourceData popcornSfxData = new AudioManager.AudioSourceData(false, 1.0f, 1.0f, 1.0f, 100f, AudioRolloffMode.Linear);
                popcornSfxData.m_MaxDistance = 15;
                AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_LR_PopCornMachine", popcornSfxData);
            }
            else
            {
                // When full, the bucket wobbles to +22.5°, -22.5° and back, 2.25 s in all. This
                // does not set m_IsFilling, so a repeated tap restarts the wobble.
                KillEmptySequenceTween();

                m_BucketEmptySequence = DOTween.Sequence();
                m_BucketEmptySequence.Append(m_Bucket.DOLocalRotate(new Vector3(0f, 0f, 22.5f), 0.75f, RotateMode.Fast))
                    .Append(m_Bucket.DOLocalRotate(new Vector3(0f, 0f, -22.5f), 0.75f, RotateMode.Fast))
                    .Append(m_Bucket.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.75f, RotateMode.Fast));
            }
        }
    }

    /// <summary>
    /// Returns false after adding a state and true when already full. From state 0 the ticks raise
    /// it to 1, 2 and 3, and the fourth tick returns true.
    /// </summary>
    protected bool FillPopcorn()
    {
        if (m_CurrentState < MAX_FILL_STATES)
        {
            KillTweens();

            m_CurrentState++;

            m_ScaleTween = m_PopcornPile.transform.DOScale(m_EffectByStage[m_CurrentState].PopcornPileScale, PILE_SCALE_DURATION).SetEase(Ease.Linear);

            // Door opens only on the step from empty to the first state.
            if (m_CurrentState == 1)
            {
                m_RotateTween = m_DoorPanel.DORotate(new Vector3(0f, 0f, 0f), 0.75f, RotateMode.Fast);
            }

            return false;
        }

        return true;
    }

    protected void BeginTimer()
    {
        m_ParticlesComponent.PlayVFX();
        m_FillTimer.Start();
    }

    /// <summary>
    /// Timer callback: either adds a state and restarts the timer, or finishes pouring once full.
    /// </summary>
    protected void FillTimerDone()
    {
        if (FillPopcorn())
        {
            m_FillTimer.Reset();
            m_ParticlesComponent.StopVFX();

            KillTweens();

            m_FillingSequence = DOTween.Sequence();
            // Flattens the bucket popcorn to Y 0, then rotates the bucket upright, and FillingDone
            // re-enables taps.
            m_FillingSequence.Append(m_BucketPopcorn.DOScale(new Vector3(0.4f, 0.0f, 0.3f), 0.75f)).Append(m_Bucket.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.75f, RotateMode.Fast)).OnComplete(FillingDone);
        }
        else
        {
            m_FillTimer.Restart();
        }
    }

    protected void FillingDone()
    {
        m_IsFilling = false;
    }

    /// <summary>
    /// Kills all four tween handles; KillTweens alone only covers the filling sequence.
    /// </summary>
    protected void KillAllTweens()
    {
        KillTweens();
        KillEmptySequenceTween();
        KillScaleTween();
        KillRotateTween();
    }

    protected void KillTweens()
    {
        if (m_FillingSequence != null)
        {
            m_FillingSequence.Kill();
            m_FillingSequence = null;
        }
    }

    protected void KillEmptySequenceTween()
    {
        if (m_BucketEmptySequence != null)
        {
            m_BucketEmptySequence.Kill();
            m_BucketEmptySequence = null;
        }
    }

    protected void KillScaleTween()
    {
        if (m_ScaleTween != null)
        {
            m_ScaleTween.Kill();
            m_ScaleTween = null;
        }
    }

    protected void KillRotateTween()
    {
        if (m_RotateTween != null)
        {
            m_RotateTween.Kill();
            m_RotateTween = null;
        }
    }

    #endregion
}
