/*
 * Drives the saucepan cooking visuals while a SaucepanTransformationComponent plays it. Play
 * starts a looping stove wobble, the sizzle particles and a timer-driven food ejection. It also
 * subscribes to the pan's queue and stack events. Those events restart ejection or toggle the lid
 * shake and its looping rattle sound. Stop and OnDestroy unsubscribe and kill the tweens; Stop
 * additionally tweens every animated transform back to its rest pose.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Transformation animation type.
/// Controls the cooking effect and lid shake effect for the Saucepan Transformation Component.
/// </summary>
public class SaucepanTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    #region Static data
    /// <summary>
    /// The squash vectors stretch the y axis while shrinking x and z, or the reverse, for the
    /// ejection bounce; the on-stove vectors give only a few percent of y wobble.
    /// </summary>
    protected static readonly Vector3 SQUASH_UP_VECTOR = new Vector3(0.75f, 1.25f, 0.75f);
    protected static readonly Vector3 SQUASH_DOWN_VECTOR = new Vector3(1.25f, 0.75f, 1.25f);
    protected static readonly Vector3 ON_STOVE_UP_VECTOR = new Vector3(1.0f, 1.03f, 1.0f);
    protected static readonly Vector3 ON_STOVE_DOWN_VECTOR = new Vector3(1.0f, 0.98f, 1.0f);
    #endregion

    #region Data
    protected const float LID_SHAKE_STRENGTH = 1.5f;
    protected const float LID_SHAKE_DURATION = 2.0f;
    protected const float FOOD_EJECT_RATE = 1f;
    protected const float INITIAL_EJECT_RATE = 3f;
    protected const float SQUASH_DURATION = 0.25f;
    protected const float ON_STOVE_DURATION = 0.25f;
    #endregion

    #region Inspector components.
    [SerializeField] protected Transform m_Visual;
    [SerializeField] protected Transform m_OnStoveScaleAnchor;
    [SerializeField] protected Transform m_LidWiggleAnchor;
    [SerializeField] protected ParticleSystem m_CookingSizzleEffect;
    #endregion

    #region Properties
    protected bool m_IsCooking;
    protected SaucepanTransformationComponent m_CurrentTransformationComponent;
    protected Sequence m_SpitTweenSequence;
    protected Sequence m_OnStoveSequence;
    protected Tweener m_CoverTween;
    /// <summary>
    /// The timer is ticked manually from Update, and its callback is EjectFood.
    /// </summary>
    protected Timer m_EjectFoodTimer = new Timer(FOOD_EJECT_RATE, false);
    #endregion

    #region Flow
    protected void Awake()
    {
        m_EjectFoodTimer.m_OnDone += EjectFood;
        m_EjectFoodTimer.IsHandlingPauseManager = true;
    }

    protected void Update()
    {
        m_EjectFoodTimer.Update();
    }

    protected void OnDestroy()
    {
        m_EjectFoodTimer.Stop();
        m_EjectFoodTimer.m_OnDone -= EjectFood;
        m_EjectFoodTimer = null;

        KillTweens();
        if(m_CurrentTransformationComponent != null)
        {
            m_CurrentTransformationComponent.RemoveOnAddedToQueueAction(NewFoodAdded);
            m_CurrentTransformationComponent.RemoveOnStackChangedAction(StackChanged);
        }
        m_CurrentTransformationComponent = null;
    }
    #endregion

    #region Core
    /// <summary>
    /// Proceeds to the cooking animation: the pan wobbles on the stove, the lid shakes when present,
    /// and queued food is ejected periodically.
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        base.Play(currentData, playingTransformComponent);

        // Any other transformation type leaves this component idle, with no loop, effects or
        // subscriptions.
        m_CurrentTransformationComponent = playingTransformComponent as SaucepanTransformationComponent;
        if (m_CurrentTransformationComponent != null)
        {
            PlayLoop();

            m_CookingSizzleEffect.Play(true);
            // The first ejection waits 3 s; later ones follow every 1 s.
            m_EjectFoodTimer.Start(INITIAL_EJECT_RATE);
            m_CurrentTransformationComponent.AddOnAddedToQueueAction(NewFoodAdded);
            m_CurrentTransformationComponent.AddOnStackChangedAction(StackChanged);
            m_IsCooking = true;
        }
    }

    public override void Stop()
    {
        // Handlers are removed before the reset, so queue or stack events can no longer restart
        // effects after stopping.
        if (m_CurrentTransformationComponent != null)
        {
            m_CurrentTransformationComponent.RemoveOnAddedToQueueAction(NewFoodAdded);
            m_CurrentTransformationComponent.RemoveOnStackChangedAction(StackChanged);
        }
        base.Stop();

        m_CookingSizzleEffect.Stop(true);
        m_EjectFoodTimer.Stop();

        KillTweens();

        // Reset to original state, since this animation replaces the visual.
        m_OnStoveSequence = DOTween.Sequence();
        m_OnStoveSequence.Insert(0, m_Visual.DOScale(Vector3.one, SQUASH_DURATION));
        m_OnStoveSequence.Insert(0, m_OnStoveScaleAnchor.DOScale(Vector3.one, SQUASH_DURATION));
        m_CoverTween = m_LidWiggleAnchor.DOLocalRotate(Vector3.zero, SQUASH_DURATION, RotateMode.Fast);
        m_IsCooking = false;
    }

    protected void NewFoodAdded()
    {
        // Each newly queued item restarts the sizzle and pushes the next ejection back to 3 s from
        // now.
        m_CookingSizzleEffect.Play(true);
        m_EjectFoodTimer.Start(INITIAL_EJECT_RATE);
    }

    /// <summary>
    /// While items are queued and there is no lid, one item is ejected and the timer is rearmed for
    /// 1 s. With an empty queue and no lid, everything is consumed. In every other case, including
    /// when a lid is on, the timer stops until NewFoodAdded restarts it.
    /// </summary>
    protected void EjectFood()
    {
        if (m_CurrentTransformationComponent != null)
        {
            if (m_CurrentTransformationComponent.QueuedItems.Count > 0 && !m_CurrentTransformationComponent.HasLid)
            {
                DoEjectAnimation();
                m_EjectFoodTimer.Start(FOOD_EJECT_RATE);
                return;
            }
            else if (m_CurrentTransformationComponent.QueuedItems.Count == 0 && !m_CurrentTransformationComponent.HasLid)
            {
                m_CurrentTransformationComponent.ConsumeAll();
            }
        }

        m_EjectFoodTimer.Stop();
    }

    protected void DoEjectAnimation()
    {
        // Any previous bounce is discarded first, so two ejections never tween the same transform.
        m_SpitTweenSequence.Destroy();

        m_SpitTweenSequence = DOTween.Sequence();
        // The item is ejected at 0.25 s, the bottom of the squash, and the whole bounce lasts 0.75
        // s.
        m_SpitTweenSequence.Append(m_Visual.DOScale(SQUASH_DOWN_VECTOR, SQUASH_DURATION))
            .InsertCallback(SQUASH_DURATION, () => { m_CurrentTransformationComponent.EjectItem(); })
            .Append(m_Visual.DOScale(SQUASH_UP_VECTOR, SQUASH_DURATION))
            .Append(m_Visual.DOScale(Vector3.one, SQUASH_DURATION));
    }

    protected void PlayLoop()
    {
        m_OnStoveSequence.Destroy();
        m_OnStoveSequence = DOTween.Sequence();

        // A single 0.25 s ease down to the low pose runs first; its completion hands over to
        // DoLoop's endless cycle, so the wobble starts from the low pose.
        m_OnStoveSequence.Append(m_OnStoveScaleAnchor.DOScale(ON_STOVE_DOWN_VECTOR, ON_STOVE_DURATION).SetEase(Ease.Linear)).OnComplete(DoLoop);

        if (m_CurrentTransformationComponent != null && m_CurrentTransformationComponent.HasLid)
        {
            ShakeLid();
        }
    }

    protected void DoLoop()
    {
        m_OnStoveSequence.Destroy();

        m_OnStoveSequence = DOTween.Sequence();
        // Each cycle runs up then down, 0.5 s in total, and repeats indefinitely until destroyed.
        m_OnStoveSequence.Append(m_OnStoveScaleAnchor.DOScale(ON_STOVE_UP_VECTOR, ON_STOVE_DURATION).SetEase(Ease.Linear))
                         .Append(m_OnStoveScaleAnchor.DOScale(ON_STOVE_DOWN_VECTOR, ON_STOVE_DURATION).SetEase(Ease.Linear))
                         .SetLoops(-1);
    }

    protected void KillTweens()
    {
        m_CoverTween.Destroy();
        m_SpitTweenSequence.Destroy();
        m_OnStoveSequence.Destroy();
        StopLidRattleSFX();
    }

    protected void ShakeLid()
    {
        m_CoverTween.Destroy();
        // The shake loops forever in yoyo mode at a 2 s period and strength 1.5.
        m_CoverTween = m_LidWiggleAnchor.DOShakeRotation(LID_SHAKE_DURATION, LID_SHAKE_STRENGTH).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        StopLidRattleSFX();

        // Play the lid shake sfx, unless it's already playing.
        if (!AudioManager.Instance.IsLooping3DSFXPlaying("SaucePanLidRattleSFX", gameObject))
        {
            // The looping sound uses start, loop and end cues and is keyed by the same id and
            // gameObject that StopLidRattleSFX looks up.
            AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Kitch_LidRattle_START",
                "BDH_Kitch_LidRattle_LOOP", "BDH_Kitch_LidRattle_END",
                "SaucePanLidRattleSFX", AudioService.IN_GAME_3D_SFX_DATA);
        }
    }

    protected void StackChanged()
    {
        if (m_CurrentTransformationComponent != null)
        {
            // The lid only shakes while cooking is active; removing the lid, or any stack change
            // after Stop, ends the shake and the sound.
            if (m_CurrentTransformationComponent.HasLid && m_IsCooking)
            {
                ShakeLid();
            }
            else
            {
                m_CoverTween.Destroy();
                StopLidRattleSFX();
            }
        }
    }

    #endregion

    #region Utilities
    private void StopLidRattleSFX()
    {
        // The AudioManager instance is checked first because this runs from KillTweens, which
        // OnDestroy also calls.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("SaucePanLidRattleSFX", gameObject))
        {
            AudioManager.Instance.StopLooping3DSFX("SaucePanLidRattleSFX", gameObject);
        }
    }
    #endregion
}
