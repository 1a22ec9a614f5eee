/*
 * Animates the watering can. A one-shot pour plays when the can is used on a soil, and a held pour
 * plays while it hovers as a drop hint over a receiver. The hover pour tweens the can to its
 * action pose and holds it there. Leaving the receiver starts a 1 s delay before the pour is
 * undone, and hovering again within that time cancels the stop. After a pour ends, a 0.5 s timer
 * keeps the drag idle animation from starting. Particle playback also drives a looping 3D sound,
 * and hovering forces the soil's puddle to stay visible.
 */
using DG.Tweening;
using UnityEngine;

public class WateringCanTransformationComponent : GardenToolTransformationComponent
{
    [Header("WateringCanTransformationComponent - Components")]
    [SerializeField]
    protected ParticleSystem                        m_IdleDragParticleSystem = null;
    [SerializeField]
    protected Transform                             m_WaterSplashTransform = null;
    /// <summary>
    /// m_CanIdle goes false when a hover pour starts and back to true only when this 0.5 s timer
    /// fires.
    /// </summary>
    protected Timer                                 m_DragRestartTimer = new Timer(0.5f);
    /// <summary>
    /// DoWaterPourLoop stops this timer, so moving off a soil and back within 1 s keeps the pour
    /// going without restarting it.
    /// </summary>
    protected Timer                                 m_WaterPourLoopEndDelayTimer = new Timer(WATER_POUR_LOOP_END_DELAY_TIME);
    protected bool                                  m_IsLooping = false;
    protected bool                                  m_CanIdle = true;
    protected Sequence                              m_LoopSequence;
    /// <summary>
    /// The soil position the splash is held above. It is moved to a far-off point when hovering
    /// stops.
    /// </summary>
    protected Vector3                               m_WaterSplashWorldPosition;
    // ************************************************* Const value *************************************************
    private const float                             WATER_POUR_LOOP_END_DELAY_TIME = 1f;

    private const string                            WATERING_SFX_LOOPING_NAME = "WATERINGSFX";

    private static readonly Vector3                 WATER_SPLASH_WORLD_POSITION_OFFSET = new Vector3(0f, 0.15f, 0f);
    private static readonly Vector3                 WATERS_SPLASH_OFF_WORLD_POSITION = new Vector3(-99, -99, -99);

    /// <summary>
    /// Start, loop and end clip names, read by index 0, 1 and 2 in PlayParticleSystem.
    /// </summary>
    private static readonly string[]                WATERING_LOOP_SFX = new string[] { "BDH_Garden_Watering_START", "BDH_Garden_Watering_LOOP", "BDH_Garden_Watering_END" };

    protected override void Update()
    {
        base.Update();

        m_DragRestartTimer.Update();
        m_WaterPourLoopEndDelayTimer.Update();

        // Each frame while the particles play, the splash is placed 0.15 above the stored
        // position. For example, a soil at (2, 0, 5) puts it at (2, 0.15, 5).
        if(m_ParticleSystem.isPlaying)
        {
            // Particle is following the plant when watering, water is ocluded by plant. We want to move the water so it stays in view.
            m_WaterSplashTransform.position = m_WaterSplashWorldPosition + WATER_SPLASH_WORLD_POSITION_OFFSET;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Teardown shares CleanUp with StartPreDestruction, so the timers and the hover sequence
        // are released on either path.
        CleanUp();
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_DragRestartTimer.IsHandlingPauseManager = true;
        // These subscriptions are removed again in CleanUp.
        m_DragRestartTimer.m_OnDone += OnDragRestartTimerDone;

        m_WaterPourLoopEndDelayTimer.IsHandlingPauseManager = true;
        m_WaterPourLoopEndDelayTimer.m_OnDone += OnWaterPourLoopEndDelayTimerDone;
    }

    // Looks like a bug, but it's by design. 
    // This method is called when shutting down the app and destroying the interactive objects
    // The base function will take care of the animation by resetting the pos/rot to initial pos/rot
    // We want that the particles to stop playing because it's annoying to be seen these particles twitch or moving
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        CleanUp();
    }
    
    public override void PlayAnimation(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        base.PlayAnimation(soilComponent, otherTransformationComponent, actionType);

        // Runs only when the base call leaves m_IsAnimating set.
        if(m_IsAnimating)
        {
            // Snaps the anchor to rest and stops any hover pour, so the one-shot pour starts from
            // the rest pose with no particles running.
            StopLoop(false, true);

            m_WaterSplashWorldPosition = soilComponent.InteractiveObject.transform.position;
            m_TweenSequence.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast).SetEase(Ease.Linear))
                           .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                           .InsertCallback(m_AnimationReadyDurationPercentage * m_AnimationDuration, PlayParticleSystem)
                           .Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast).SetEase(Ease.Linear))
                           .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                           .InsertCallback(m_AnimationDuration, () =>
                           {
                               StopParticleSystem();
                           });
                
            AnimationFinish(soilComponent, otherTransformationComponent, actionType, 0f, 0.2f, Ease.Linear);
        }
    }

    public override void PlayDropppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        base.PlayDropppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);

        // Starts the held pour, or keeps it running and cancels a pending stop.
        DoWaterPourLoop();

        m_WaterSplashWorldPosition = receiverTransformationComponent.InteractiveObject.transform.position;

        // The possible receivers for the watering can are only soils
        SoilComponent soilComponent = receiverTransformationComponent.InteractiveObject.GetInteractiveComponent<SoilComponent>();
        // A receiver without a SoilComponent gets the pour animation but no forced puddle.
        if (soilComponent != null)
        {
            soilComponent.SoilContext.IsForceShowingWaterPuddle = true;
        }
    }

    public override void StopDroppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        base.StopDroppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);

        // The pour continues for another 1 s before OnWaterPourLoopEndDelayTimerDone undoes it.
        // The forced puddle, however, is released immediately.
        StopWaterPourLoopAnimationWithDelay();

        m_WaterSplashWorldPosition = WATERS_SPLASH_OFF_WORLD_POSITION;

        // The possible receivers for the watering can are only soils
        SoilComponent soilComponent = receiverTransformationComponent.InteractiveObject.GetInteractiveComponent<SoilComponent>();
        if (soilComponent != null)
        {
            soilComponent.SoilContext.IsForceShowingWaterPuddle = false;
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        if(!IsInCharacterHands())
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_WateringCanPickUP");
        }
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();

        // Ending the drag during a hover pour snaps the can to rest right away instead of waiting
        // for the delay timer.
        if(m_IsLooping)
        {
            StopLoop(false, true);
        }
    }

    protected void CleanUp()
    {
        if (m_DragRestartTimer != null)
        {
            m_DragRestartTimer.Stop();
            m_DragRestartTimer.m_OnDone -= OnDragRestartTimerDone;
        }

        if (m_WaterPourLoopEndDelayTimer != null)
        {
            m_WaterPourLoopEndDelayTimer.Stop();
            m_WaterPourLoopEndDelayTimer.m_OnDone -= OnWaterPourLoopEndDelayTimerDone;
        }

        // Stops the held pour or its return tween.
        m_LoopSequence.Destroy();
    }

    protected void OnDragRestartTimerDone()
    {
        m_CanIdle = true;

        // Idle starts only if the can is still being dragged when the 0.5 s ends.
        if(m_InteractiveObject.IsDragged)
        {
            StartDragIdleAnimation();
        }
    }

    protected void DoWaterPourLoop()
    {
        // Runs before the early return, so hovering again cancels a pending stop even while the
        // pour is already running.
        m_WaterPourLoopEndDelayTimer.Stop();

        if(m_IsLooping)
        {
            return;
        }

        m_IsLooping = true;
        
        m_CanIdle = false;
        m_DragRestartTimer.Stop();

        PlayParticleSystem();

        if(m_DragIdleAnimationSequence != null)
        {
            m_DragIdleAnimationSequence.Kill(false);
        }

        // Tweens through the ready and action phases once, then SetLoopPosition holds the action
        // pose until StopLoop. The name 'loop' does not mean the tween repeats.
        m_LoopSequence.Destroy();
        m_LoopSequence = DOTween.Sequence();
        m_LoopSequence.Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationStartRotation, m_AnimationReadyDurationPercentage * m_AnimationDuration, RotateMode.Fast).SetEase(Ease.Linear))
                      .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationStartPosition, m_AnimationReadyDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                      .Append(m_AnimationAnchor1.DOLocalRotate(m_AnimationActionRotation, m_AnimationActionDurationPercentage * m_AnimationDuration, RotateMode.Fast).SetEase(Ease.Linear))
                      .Join(m_AnimationAnchor1.DOLocalMove(m_AnimationActionPosition, m_AnimationActionDurationPercentage * m_AnimationDuration).SetEase(Ease.Linear))
                      .OnComplete(SetLoopPosition);
    }

    protected override void OnAnimationDone(SoilComponent soilComponent, TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // Puts the soil anchor back under the visual container at zero.
        m_SoilAnchor.SetParent(m_VisualContainer, false);
        m_SoilAnchor.localPosition = Vector3.zero;
        StopParticleSystem();

        m_InteractiveObject.IsInteractable = true;

        if (!m_InteractiveObject.IsDragged)
        {
            // A can that is no longer dragged gets a simulated vertical drag end. A dragged can is
            // re-highlighted and its idle animation resumes.
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(m_InteractiveObject);
        }
        else
        {
            m_VisualComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE);
            StartDragIdleAnimation();
        }

        ToolUsed();
    }

    protected void SetLoopPosition()
    {
        // Pins the anchor to the action pose after the pour tween completes.
        m_AnimationAnchor1.localEulerAngles = m_AnimationActionRotation;
        m_AnimationAnchor1.localPosition = m_AnimationActionPosition;
    }

    protected void StopWaterPourLoopAnimationWithDelay()
    {
        m_WaterPourLoopEndDelayTimer.Restart();
    }

    protected void StopLoop(bool triggerDragIdle, bool snap = false)
    {
        m_IsLooping = false;

        StopParticleSystem();

        m_LoopSequence.Destroy();

        // snap jumps straight to rest; otherwise the anchor tweens back to zero over 0.2 s.
        if (snap)
        {
            m_AnimationAnchor1.localPosition = Vector3.zero;
            m_AnimationAnchor1.localEulerAngles = Vector3.zero;
        }
        else
        {
            m_LoopSequence = DOTween.Sequence();
            m_LoopSequence.Append(m_AnimationAnchor1.DOLocalRotate(Vector3.zero, 0.2f, RotateMode.Fast))
                          .Join(m_AnimationAnchor1.DOLocalMove(Vector3.zero, 0.2f));
        }

        if (triggerDragIdle)
        {
            // After a hover pour, m_CanIdle is still false, so the StartDragIdleAnimation call
            // below returns at once. Idle actually starts when this 0.5 s timer fires.
            m_DragRestartTimer.Restart();

            if (m_InteractiveObject.IsDragged)
            {
                StartDragIdleAnimation();
            }
        }
    }

    protected override void StartDragIdleAnimation()
    {
        // Idle is blocked during a hover pour and during the 0.5 s after it ends.
        if (m_IsLooping || !m_CanIdle)
        {
            return;
        }

        base.StartDragIdleAnimation();
    }

    protected override void StartDragIdleLoopingAnimation()
    {
        if (m_IsLooping || !m_CanIdle)
        {
            return;
        }

        base.StartDragIdleLoopingAnimation();

        // The idle particle system is optional.
        if(m_IdleDragParticleSystem != null)
        {
            m_IdleDragParticleSystem.Play();
        }
    }

    protected override void StopDragIdleAnimation()
    {
        base.StopDragIdleAnimation();

        if (m_IdleDragParticleSystem != null)
        {
            m_IdleDragParticleSystem.Stop();
        }
    }

    protected void OnWaterPourLoopEndDelayTimerDone()
    {
        // If OnDragEnd already snapped the can to rest, there is nothing left to stop.
        if(m_IsLooping)
        {
            StopLoop(true, false);
        }
    }
    
    protected override void PlayParticleSystem()
    {
        base.PlayParticleSystem();

        // The looping sound is tied to the main particle system. It is keyed by
        // WATERING_SFX_LOOPING_NAME and this gameObject, and StopParticleSystem stops it with the
        // same key and object.
        if (m_ParticleSystem != null)
        {
            AudioManager.AudioSourceData audioSourceData = new AudioManager.AudioSourceData();
            audioSourceData.m_MaxDistance = 30f;
            audioSourceData.m_Volume = 2f;

            AudioManager.Instance.TryPlay3DLoopingSFXUnderTransform(gameObject,
                                                                    AudioManager.eSfxType.SFX,
                                                                    transform,
                                                                    WATERING_LOOP_SFX[0],
                                                                    WATERING_LOOP_SFX[1],
                                                                    WATERING_LOOP_SFX[2],
                                                                    WATERING_SFX_LOOPING_NAME,
                                                                    audioSourceData
                                                                    );
        }
    }

    protected override void StopParticleSystem(bool completeStop = true)
    {
        base.StopParticleSystem(completeStop);

        if (m_ParticleSystem != null)
        {
            AudioManager.Instance.StopLooping3DSFX(WATERING_SFX_LOOPING_NAME, gameObject);
        }
    }
}
