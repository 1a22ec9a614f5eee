using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;
using TelraTia;
using TelraTia.Extensions;

/// <summary>
/// All garden tools specific behaviours
/// </summary>
public class GardenToolTransformationComponent : TransformationComponent
{
    #region serialized variables
    [Header("Tool Behaviours")]
    [SerializeField] protected GameEnums.eGardenToolType    m_GardenToolType;
    [SerializeField] protected bool							m_HighLightDuringAnimating;

    [Header("Animation Behaviours")]
    [SerializeField] protected bool                         m_IsAnimating = true;
    [SerializeField] protected float                        m_AnimationDuration = 1.0f;
    [SerializeField] protected float                        m_CompletionAnimationDuration = 0.2f;
    [SerializeField] protected Vector3						m_AnimationAnchorAdjust = Vector3.zero;

    [Header("Animation Specific Parameters")]
    [SerializeField] protected Transform					m_VisualContainer;
    [SerializeField] protected Transform					m_SoilAnchor;
    [SerializeField] protected Transform					m_ParticleSystemAnchor;
    [SerializeField] protected Transform					m_AnimationAnchor1;
    [SerializeField] protected Vector3						m_AnimationStartPosition;
    [SerializeField] protected Vector3						m_AnimationStartRotation;
    [SerializeField] protected Vector3						m_AnimationActionPosition;
    [SerializeField] protected Vector3						m_AnimationActionRotation;
    [SerializeField] protected float                        m_AnimationReadyDurationPercentage;     // Usually a rotation back only
    [SerializeField] protected float                        m_AnimationActionDurationPercentage;    // Actual tool action that directly affects the soil component
    [SerializeField] protected ParticleSystem				m_ParticleSystem;

    [Header("Drag Idle Parameters")]
    [SerializeField] protected bool                         m_HasDragIdleAnimation;
    [SerializeField] protected Transform					m_DragIdleStartReferenceAnchor;
    [SerializeField] protected Transform					m_DragIdleActionReferenceAnchor;
    [SerializeField] protected float						m_DragIdleStartAnimationDuration = 1.0f;
    [SerializeField] protected float						m_DragIdleActionAnimationDuration = 1.0f;
    [SerializeField] protected float						m_DragIdleResetAnimationDuration = 1.0f;
    [SerializeField] protected float						m_DragIdleWaitTime = 0.75f;
    #endregion

    #region protected variables
    protected VisualBehaviourComponent						m_VisualComponent;
    protected Sequence										m_TweenSequence;

    protected Sequence										m_DragIdleAnimationSequence;
    #endregion

    protected bool m_IsConsumable;

    /// <summary>
    /// True means the object will get deleted after transitioning.
    /// </summary>
    protected bool m_FTUXDestroyOnUse;

    public bool FTUXDestroyOnUse
    {
        get { return m_FTUXDestroyOnUse; }
        set { m_FTUXDestroyOnUse = value; }
    }

    protected CharacterComponent m_CharacterComponentInHandOf;

    /// <summary>
    /// CLEAN UP!
    /// </summary>
    protected override void OnDestroy ()
    {
        base.OnDestroy();
        StopDragIdleAnimation();

        if (m_CharacterComponentInHandOf != null)
        {
            m_CharacterComponentInHandOf.CharacterHandsManager.m_OnLeftHandStatusChanged -= DestroySelfOnHandChanged;
            m_CharacterComponentInHandOf.CharacterHandsManager.m_OnRightHandStatusChanged -= DestroySelfOnHandChanged;
        }
    }

    /// <summary>
    /// Child classes should override this for cleanup and call base at the very end if overriding.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        StopDragIdleAnimation();

        // Clean Up
        if (m_TweenSequence != null)
        {
            m_TweenSequence.Kill();
            m_TweenSequence = null;
        }

        StopParticleSystem(true);
    }

    #region interactive component's methods
    /// <summary>
    /// Initialize garden tool component
    /// </summary>
    public override void Initialize (InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_VisualComponent = m_InteractiveObject. GetInteractiveComponent<VisualBehaviourComponent>();

        var winnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(interactiveObject.CachedFormattedName);
        if (winnableObject != null)
        {
            m_IsConsumable = winnableObject.Status == GameEnums.eWinnableObjectStatus.CONSUMABLE;
        }
    }
    #endregion

    #region TransformationComponent methods
    /// <summary>
    /// Plays animation
    /// </summary>
    public virtual void PlayAnimation(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (m_IsAnimating)
        {
            // A second use that arrives while the tool is still animating is dropped without
            // touching the soil, so the running sequence and its completion callback stay the only
            // ones.
            if (m_TweenSequence != null && m_TweenSequence.IsPlaying())
                return;

            StopDragIdleAnimation();

            // Disable outline for this tool if we want to
            if (m_HighLightDuringAnimating == false)
            {
                m_VisualComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
                soilComponent.SetHighlight(false, true);
            }

            // Disable the dragging of the object until animation is done and continue it in OnAnimationDone
            SetAnimationOrVFXAnchor(soilComponent, m_SoilAnchor);
            m_InteractiveObject.IsInteractable = false;

            m_TweenSequence = DOTween.Sequence();
            // The sequence is empty here; subclasses append their tweens after calling base, and
            // DOTween starts the sequence on the next update, so the appended steps still play
            // before this completes.
            m_TweenSequence.OnComplete(() => OnAnimationDone(soilComponent, otherTransformationComponent, actionType));
        }
        else
        {
            OnAnimationDone(soilComponent, otherTransformationComponent, actionType);
        }
    }

    /// <summary>
    /// Called when animation is done. Can be overridden by child class
    /// </summary>
    protected virtual void OnAnimationDone(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // When animating, the subclass sequence calls ProcessTransformation itself, so it is only
        // called here on the non-animated path, which keeps the soil from being transformed twice.
        if (!m_IsAnimating)
            soilComponent.ProcessTransformation(otherTransformationComponent, actionType);
        
        // Reset our soil anchor back
        m_SoilAnchor.SetParent(m_VisualContainer, false);
        m_SoilAnchor.localPosition = Vector3.zero;

        StopParticleSystem(true);

        // This undoes the lock set in PlayAnimation, so it has to run on both the animated and the
        // immediate path.
        m_InteractiveObject.IsInteractable = true;

        // If the user has stopped dragging already, drop simulate
        if (!m_InteractiveObject.IsDragged)
        {
            // The player let go during the animation, so the drop that was skipped is simulated
            // now, and the tool does not stay stuck where it was used.
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(m_InteractiveObject);
        }
        else
        {
            // re-enable the outline.
            m_VisualComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
            StartDragIdleAnimation();
        }

        // This runs last, because for a consumable tool it starts destruction and nothing on the
        // tool should be touched after that.
        ToolUsed();
    }

    /// <summary>
    /// Call AnimationFinish Only when we're not dropping off in Soil
    /// </summary>
    protected virtual void AnimationFinish(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, 
                                           float completeDuration = 0, float callSoilComponentDuration = 0, Ease m_easeType = Ease.Linear)
    {
        // A value of zero or less means "use the serialized default"; a duration of exactly zero
        // cannot be asked for here.
        if (completeDuration <= 0)
            completeDuration = m_CompletionAnimationDuration;
        if (callSoilComponentDuration <= 0)
            callSoilComponentDuration = m_AnimationDuration;

        // The callback is inserted at an absolute time from the start of the sequence, not after
        // the return tween. With the default 1.0 duration the soil changes at 1.0s, even if the
        // tweens appended before run longer or shorter.
        m_TweenSequence.Append(m_AnimationAnchor1.DOLocalRotate(Vector3.zero, completeDuration).SetEase(m_easeType))
                    .Join(m_AnimationAnchor1.DOLocalMove(Vector3.zero, completeDuration).SetEase(m_easeType))
                        .InsertCallback(callSoilComponentDuration, () => soilComponent.ProcessTransformation(otherTransformationComponent, actionType));
    }

    /// <summary>
    /// Plays particle system. Can be overridden by child class
    /// </summary>
    protected virtual void PlayParticleSystem()
    {
        if (m_ParticleSystem != null)    
            m_ParticleSystem.Play();
    }

    /// <summary>
    /// Stops particle system. Can be overridden by child class
    /// </summary>
    protected virtual void StopParticleSystem(bool completeStop = true)
    {
        if (m_ParticleSystem != null)
        {
            if (completeStop)
            {
                m_ParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                if (m_ParticleSystemAnchor != null)
                {
                    // The particle anchor may have been reparented under the soil by
                    // SetAnimationOrVFXAnchor; a full stop puts it back under the tool's animation
                    // anchor.
                    m_ParticleSystemAnchor.SetParent(m_AnimationAnchor1, false);
                    m_ParticleSystemAnchor.localPosition = Vector3.zero;
                }
            }
            else
                m_ParticleSystem.Stop();
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        StartDragIdleAnimation();
        GardenZoneController.ToggleHints(false);
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();
        StopDragIdleAnimation();
        GardenZoneController.ToggleHints(true);
    }
    #endregion

    /// <summary>
    /// Called when the tool has either let go without hitting soil
    /// Or after its animation.
    /// Animate/destroy/etc. accordingly
    /// </summary>
    protected virtual void ToolUsed()
    {
        if (m_IsConsumable || m_FTUXDestroyOnUse)
        {
            // This runs before the forced drag end and destruction, so the hint arrow drops its
            // hold on the object first.
            GameServices.Instance.ArrowGameHintService.OnDragEnd(m_InteractiveObject);

            if (m_InteractiveObject.IsDragged)
            {
                m_InteractiveObject.OnObjectDragEnded(new TouchEvent());
            }

            m_InteractiveObject.IsInteractable = false;
            // This is set before StartDestruction, so the destruction is handled as one the player
            // caused.
            m_InteractiveObject.DidPlayerInitiateDestruction = true;

            if (m_AnimationAnchor1 != null)
            {
                PlayGenericTransformationEffect(m_AnimationAnchor1.position);
                AudioManager.Instance.PlaySFX("BDH_Garden_Transform");
            }

            m_InteractiveObject.StartDestruction();
        }
        else
        {
            if (!m_InteractiveObject.IsDragged)
            {
                m_InteractiveObject.OnObjectDragEnded(new TouchEvent());
            }
        }
    }

    public override void MoveToSurface(SurfaceComponent surface)
    {
        // No worries, this can only be turned on in the ftuxstate when the player has only 1 tool to drop off.
        if (GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
        {
            // During the garden tutorial, placing the tool on a surface removes it, and the base
            // move still runs after that.
            m_InteractiveObject.StartDestruction(false);
        }

        base.MoveToSurface(surface);
    }

    public override void MovedToCharacterHand(CharacterComponent characterComponent)
    {
        base.MovedToCharacterHand(characterComponent);

        // Just to be extra safe.
        if (GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
        {
            m_CharacterComponentInHandOf = characterComponent;

            // Unsubscribe first to clear any dupes.
            characterComponent.CharacterHandsManager.m_OnLeftHandStatusChanged -= DestroySelfOnHandChanged;
            characterComponent.CharacterHandsManager.m_OnRightHandStatusChanged -= DestroySelfOnHandChanged;

            // Check for hand pickup state change.
            characterComponent.CharacterHandsManager.m_OnLeftHandStatusChanged += DestroySelfOnHandChanged;
            characterComponent.CharacterHandsManager.m_OnRightHandStatusChanged += DestroySelfOnHandChanged;
        }
    }

    /// <summary>
    /// Any change to either hand, whatever its arguments, lowers the character's arms and removes
    /// this tool. The handlers are unhooked before the destruction so it runs only once.
    /// </summary>
    protected void DestroySelfOnHandChanged(bool thing, InteractiveObject io)
    {
        if (m_CharacterComponentInHandOf != null)
        {
            m_CharacterComponentInHandOf.CharacterAnimationController.LowerBothArms();
            m_CharacterComponentInHandOf.CharacterHandsManager.m_OnLeftHandStatusChanged -= DestroySelfOnHandChanged;
            m_CharacterComponentInHandOf.CharacterHandsManager.m_OnRightHandStatusChanged -= DestroySelfOnHandChanged;
            m_InteractiveObject.StartDestruction(false);
        }

        // This is cleared even when nothing was held, so OnDestroy never unsubscribes from a stale
        // hands manager.
        m_CharacterComponentInHandOf = null;
    }

    /// <summary>
    /// changes the parent of the animation anchor to be a child of the soilcomponent
    /// </summary>
    /// <param name="currentAnchor">animation anchor</param>
    protected void SetAnimationOrVFXAnchor(SoilComponent soilComponent, Transform currentAnchor)
    {
        if (currentAnchor == null)
            return;

        // Set animation anchor to be the child of the soil's transform
        currentAnchor.SetParent(soilComponent.transform, false);

        // Look if the soilcomponent contains an adjustment transform
        Transform toolAnimationAdjustmentAnchor = soilComponent.GetToolAnimationAdjustmentAnchor(m_GardenToolType);

        // Grab soilcomponent's anchor's position for animation
        if (toolAnimationAdjustmentAnchor != null)
            currentAnchor.position = toolAnimationAdjustmentAnchor.position;

        // Adjust the anchor's local position slightly
        currentAnchor.localPosition += m_AnimationAnchorAdjust;
    }

    #region drag idle animations
    /// <summary>
    /// Animates the tool when player is dragging it and it hasn't been used yet
    /// </summary>
    protected virtual void StartDragIdleAnimation()
    {
        if (!m_HasDragIdleAnimation || IsInCharacterHands())  // why is this animating when it is in hands? just return;
            return;

        StopDragIdleAnimation();

        // Starting from zeroed local values keeps the lead-in tween from carrying over a pose left
        // by an earlier sequence.
        if (m_AnimationAnchor1 != null)
            m_AnimationAnchor1.ResetLocalValues();

        m_DragIdleAnimationSequence = DOTween.Sequence();
        m_DragIdleAnimationSequence.Append(m_AnimationAnchor1.DOLocalRotate(m_DragIdleStartReferenceAnchor.localEulerAngles, m_DragIdleStartAnimationDuration).SetEase(Ease.Linear))
                                   .Join(m_AnimationAnchor1.DOLocalMove(m_DragIdleStartReferenceAnchor.localPosition, m_DragIdleStartAnimationDuration).SetEase(Ease.Linear));
        // The one-shot lead-in moves to the start pose, and only then does the looping wiggle take
        // over, so the loop always starts from that pose.
        m_DragIdleAnimationSequence.OnComplete(StartDragIdleLoopingAnimation);
    }

    /// <summary>
    /// Stops idling animation and puts the tool back to its original position
    /// </summary>
    protected virtual void StopDragIdleAnimation()
    {
        // StopDragIdleAnimation is called from OnDestroy, StartPreDestruction and PlayAnimation,
        // sometimes before any sequence exists; the Destroy extension is called here even when the
        // field is null.
        m_DragIdleAnimationSequence.Destroy();
        if (m_AnimationAnchor1 != null)
            m_AnimationAnchor1.ResetLocalValues();
    }

    /// <summary>
    /// Started after StartDragIdleAnimation's animation is done and loops until player stops dragging
    /// </summary>
    protected virtual void StartDragIdleLoopingAnimation()
    {
        m_DragIdleAnimationSequence.Destroy();
        m_DragIdleAnimationSequence = DOTween.Sequence();

        m_DragIdleAnimationSequence.Append(m_AnimationAnchor1.DOLocalRotate(m_DragIdleActionReferenceAnchor.localEulerAngles, m_DragIdleActionAnimationDuration).SetEase(Ease.Linear))
                                   .Join(m_AnimationAnchor1.DOLocalMove(m_DragIdleActionReferenceAnchor.localPosition, m_DragIdleActionAnimationDuration).SetEase(Ease.Linear));

        m_DragIdleAnimationSequence.Append(m_AnimationAnchor1.DOLocalRotate(m_DragIdleStartReferenceAnchor.localEulerAngles, m_DragIdleResetAnimationDuration).SetEase(Ease.Linear))
                                   .Join(m_AnimationAnchor1.DOLocalMove(m_DragIdleStartReferenceAnchor.localPosition, m_DragIdleResetAnimationDuration).SetEase(Ease.Linear));

        m_DragIdleAnimationSequence.AppendInterval(m_DragIdleWaitTime);
        // -1 means the loop never ends; it only stops when StopDragIdleAnimation or a later Start
        // destroys the sequence.
        m_DragIdleAnimationSequence.SetLoops(-1, LoopType.Restart);
    }
    #endregion
    protected bool IsInCharacterHands()
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        // A tool counts as in the hands only while its hands manager is set, so without the
        // component it is never treated as held.
        if (inHandSpecificationsComponent != null && inHandSpecificationsComponent.CurrentCharacterHandsManager != null)
        {
            return true;
        }
        return false;
    }
}
