using DG.Tweening;
using UnityEngine;

/// <summary>
/// Animation anchor for the character in the bath
/// </summary>
public class BathtubCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    //Constants:
    ///<summary>
    /// Time for each sit animation to play before switching
    ///</summary>
    protected const float WAIT_FOR_SIT_ANIMATION_SWITCHING = 5f;

    ///<summary>
    /// Delay for showing the hint
    ///</summary>
    protected const float ARROW_HINT_DURATION = 3f;

    ///<summary>
    /// Delay for starting washing animation
    ///</summary>
    protected const float SOAP_WASHING_WAIT_DURATION = 10f;

    ///<summary>
    /// Delay for starting Bath Bomb Logic
    ///</summary>
    protected const float BATH_BOMB_EXPLOSION_DELAY_DURATION = 1.35f;

    /// <summary>
    /// Transform of sit position
    /// </summary>
    [SerializeField, Header("Bathtub Properties")]
    protected Transform m_SitUpAnchor = null;

    /// <summary>
    /// Transform of relaxed position
    /// </summary>
    [SerializeField]
    protected Transform m_SitRelaxedAnchor = null;

    /// <summary>
    /// A reference to the bubble particle system.
    /// </summary>
    [SerializeField]
    protected ParticleSystem m_SoapBubble = null;

    /// <summary>
    /// A reference to the bathtub faucet.
    /// </summary>
    [Header("Bathtub Faucet")]
    [SerializeField]
    protected BathtubFaucetLiquidPourerComponent m_Faucet = null;

    /// <summary>
    /// A reference to the bathtub transformation comp
    /// </summary>
    [Header("Bathtub Transformation")]
    [SerializeField]
    protected BathtubTransformationComponent m_TransformationComponent = null;

    /// <summary>
    /// The transform of the inhand bath Bomb
    /// </summary>
    [SerializeField]
    protected Transform m_InHandBathBombAnchor = null;

    /// <summary>
    /// A reference to animation controller
    /// </summary>
    private CharacterAnimationController m_CharacterAnimationController = null;

    /// <summary>
    /// A reference to hand manager
    /// </summary>
    private CharacterHandsManager m_CharacterHandsManager = null;

    private float m_SitAnimationIndex = 0;

    /// <summary>
    /// Track if bathtub is filled.
    /// </summary>
    private bool m_BathTubIsFilled = false;

    /// <summary>
    /// string of identifying if this script should of the seamless standing up assist for the character
    /// </summary>
    protected bool m_DoSeamlessStandUpAssist = true;

    /// <summary>
    /// The timer for sit animation switch
    /// </summary>
    protected Timer m_SitAnimationSwitchTimer = new Timer(WAIT_FOR_SIT_ANIMATION_SWITCHING, false);

    /// <summary>
    /// The timer for disabling
    /// </summary>
    protected Timer m_ArrowHintTimer = new Timer(ARROW_HINT_DURATION, false);

    /// <summary>
    /// The timer the char played animation before performing soap washing script
    /// </summary>
    protected Timer m_SoapWashingWaitTimer = new Timer(SOAP_WASHING_WAIT_DURATION, false);

    /// <summary>
    /// The timer the char picks up a bath bomb to explode
    /// </summary>
    protected Timer m_BathBombExplosionDelayTimer = new Timer(BATH_BOMB_EXPLOSION_DELAY_DURATION, false);


    /// <summary>
    /// Update per tick
    /// </summary>
    protected override void Update() {
        // Timers only advance here, and this override does not call the base Update.
        m_SitAnimationSwitchTimer.Update();
        m_ArrowHintTimer.Update();
        m_SoapWashingWaitTimer.Update();
        m_BathBombExplosionDelayTimer.Update();
    }

    /// <summary>
    /// Called when destroyed
    /// </summary>
    protected override void OnDestroy() {
        //Clean timer or it doesn't release the memory
        m_SitAnimationSwitchTimer.m_OnDone = null;
        m_SitAnimationSwitchTimer.Stop();

        m_ArrowHintTimer.m_OnDone = null;
        m_ArrowHintTimer.Stop();

        m_SoapWashingWaitTimer.m_OnDone = null;
        m_SoapWashingWaitTimer.Stop();

        m_BathBombExplosionDelayTimer.m_OnDone = null;
        m_BathBombExplosionDelayTimer.Stop();

        //Remove observer for animator anchors
        if (m_CharacterHandsManager != null) {
            m_CharacterHandsManager.m_OnLeftHandStatusChanged -= OnHandStatusChanged;
            m_CharacterHandsManager.m_OnRightHandStatusChanged -= OnHandStatusChanged;
            m_CharacterHandsManager.m_OnBothHandsStatusChanged -= OnHandStatusChanged;
            m_CharacterHandsManager = null;
        }

        m_CharacterAnimationController = null;
        m_SitAnimationIndex = 0f;
    }

    /// <summary>
    /// Initialize timer and animator for characters
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);

        m_SitAnimationSwitchTimer.m_OnDone = OnSitAnimationSwitch;
        // All four timers pause with the game through the pause manager.
        m_SitAnimationSwitchTimer.IsHandlingPauseManager = true;

        m_ArrowHintTimer.m_OnDone = OnArrowHinterTimerDone;
        m_ArrowHintTimer.IsHandlingPauseManager = true;

        m_SoapWashingWaitTimer.m_OnDone = TrySoapWashing;
        m_SoapWashingWaitTimer.IsHandlingPauseManager = true;

        m_BathBombExplosionDelayTimer.m_OnDone = TryBathBomb;
        m_BathBombExplosionDelayTimer.IsHandlingPauseManager = true;
    }

    /// <summary>
    /// Initial setting when initialized by bathtub
    /// </summary>
    /// <param name="bathtubController"> The bathtub controller </param>
    public void InitializedByBathtubController(BathtubController bathtubController) {
        // Nothing here unsubscribes this handler, so the bathtub controller keeps a reference to
        // this component.
        bathtubController.OnBathtubStatusChanged += ChangeBathtubStatus;
    }

    /// <summary>
    /// Called when Character is removed.
    /// </summary>
    public override void OnCharacterRemoved() {
        //Stand up character
        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        // A character with no CharacterComponent still gets its handlers and timers cleared below,
        // but it is not stood up.
        if (characterComponent != null) {
            //Play seamless standing up animation
            characterComponent.CharacterAnimationController.StandUp(m_DoSeamlessStandUpAssist);
            //Reset anchor position and rotation
            ResetCharacterAnchor();
        }

        //Remove observer for animator anchors
        if (m_CharacterHandsManager != null) {
            m_CharacterHandsManager.m_OnLeftHandStatusChanged -= OnHandStatusChanged;
            m_CharacterHandsManager.m_OnRightHandStatusChanged -= OnHandStatusChanged;
            m_CharacterHandsManager.m_OnBothHandsStatusChanged -= OnHandStatusChanged;
            m_CharacterHandsManager = null;
        }

        m_CharacterAnimationController = null;
        m_SitAnimationIndex = 0f;

        // The hint timer is only stopped when a hint exists. Otherwise it runs out on its own, and
        // its callback checks for null.
        if (m_Faucet != null && m_Faucet.ArrowHint != null) {
            m_Faucet.ArrowHint.StopHintAnimation();
            m_ArrowHintTimer.Stop();
        }

        // The bath bomb timer is not stopped here, but TryBathBomb does nothing once
        // m_CharacterHandsManager is cleared.
        m_SoapWashingWaitTimer.Stop();

        // Runs last, so the subclass cleanup above still has access to m_Character.
        base.OnCharacterRemoved();
    }

    /// <summary>
    /// Starts sit animation switch timer
    /// </summary>
    public void StartSitAnimationSwitchTimer() {
        m_SitAnimationSwitchTimer.Start();
    }

    /// <summary>
    /// A function that play sit animation.
    /// If you want to add a new animation the sit idle animation list,
    /// you MUST update every case of animation to the new animation. 
    /// </summary>
    public void OnSitAnimationSwitch() {
        if (Character != null && m_CharacterAnimationController != null) {
            GameEnums.eCharacterSitIdleAnimationType currentAnimationType = m_CharacterAnimationController.CurrentSitAnimationIndex;
            // Seeds the tween's start value from the current pose, so the blend begins where the
            // animator already is.
            m_SitAnimationIndex = (int)currentAnimationType;

            // Reads the controller's current pose before changing it, so each call toggles between
            // upright and relaxed. The second branch is an if, not an else if, but it cannot also
            // run, because this branch has already set the pose to relaxed and the second test
            // uses the value read before.
            if (currentAnimationType == GameEnums.eCharacterSitIdleAnimationType.SIT_IDLE_BATH_UP) {
                // Tweens the animator blend index from its current value to 8 over one second, so
                // the sit blend moves smoothly into the relaxed pose instead of snapping. Starting
                // from 7, for example, it passes 7.5 at half a second.
                DOTween.To(() => {
                    return m_SitAnimationIndex;
                }, x => {
                    m_SitAnimationIndex = x;
                }, 8f, 1f)
                .OnUpdate(UpdateSitAnimationIndex);

                DOTween.To(() => {
                    return m_CharacterAnchor.position;
                }, x => {
                    m_CharacterAnchor.position = x;
                }, m_SitRelaxedAnchor.position, 1f);

                m_CharacterAnchor.DORotate(m_SitRelaxedAnchor.rotation.eulerAngles, 1f, RotateMode.Fast);

                // The controller's pose is set right away, not when the tween ends, so the next
                // switch or hand event sees the target pose during the one-second blend.
                m_CharacterAnimationController.CurrentSitAnimationIndex = GameEnums.eCharacterSitIdleAnimationType.SIT_IDLE_BATH_RELAXED;
            }

            if (currentAnimationType == GameEnums.eCharacterSitIdleAnimationType.SIT_IDLE_BATH_RELAXED) {
                // This is the reverse of the relaxed tween. The blend index goes back to 7 over
                // one second, and the anchor returns to the upright transform.
                DOTween.To(() => {
                    return m_SitAnimationIndex;
                }, x => {
                    m_SitAnimationIndex = x;
                }, 7f, 1f)
                .OnUpdate(UpdateSitAnimationIndex);

                DOTween.To(() => {
                    return m_CharacterAnchor.position;
                }, x => {
                    m_CharacterAnchor.position = x;
                }, m_SitUpAnchor.position, 1f);

                m_CharacterAnchor.DORotate(m_SitUpAnchor.rotation.eulerAngles, 1f, RotateMode.Fast);

                m_CharacterAnimationController.CurrentSitAnimationIndex = GameEnums.eCharacterSitIdleAnimationType.SIT_IDLE_BATH_UP;
            }
        }
    }

    /// <summary>
    /// OnCharacterAdded
    /// </summary>
    protected override void OnCharacterAdded() {
        base.OnCharacterAdded();

        //Check objects in both hands
        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        InteractiveObject objectInBothHands = characterComponent.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.BOTH);
        //Drop it when animal has been picked up
        if (objectInBothHands != null && InteractiveObjectHelper.HasAttribute(objectInBothHands, GameEnums.eAttributes.ANIMAL)) {
            // A held animal is dropped before bathing.
            MakeCharacterDropObjects(characterComponent);
        }

        //Check objects in both hands is not allowed
        if (m_DisallowedObjectsInCharacterHands.Count > 0) {
            InteractiveObject objectInLeftHand = characterComponent.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
            InteractiveObject objectInRightHand = characterComponent.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);
            // One disallowed item in either hand makes the character drop what it holds.
            if ((objectInLeftHand != null && InteractiveObjectHelper.AttributeListIntersectionCheck(m_DisallowedObjectsInCharacterHands, objectInLeftHand.Attributes)) ||
                (objectInRightHand != null && InteractiveObjectHelper.AttributeListIntersectionCheck(m_DisallowedObjectsInCharacterHands, objectInRightHand.Attributes))) {
                MakeCharacterDropObjects(characterComponent);
            }
        }
    }

    /// <summary>
    /// Called when Character has been dropped
    /// </summary>
    protected override bool OnCharacterDropped(InteractiveObject interactiveObject) {
        // When the anchor is disabled, the drop is refused and no state is set up.
        if (!m_DisableAnchor) {
            //Find out if drop happened or not
            bool isDropHappened = base.OnCharacterDropped(interactiveObject);

            if (m_Character != null) {
                CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
                if (characterComponent != null) {
                    m_CharacterAnimationController = characterComponent.CharacterAnimationController;
                    m_CharacterHandsManager = characterComponent.CharacterHandsManager;
                    // These subscriptions are removed both in OnCharacterRemoved and in OnDestroy.
                    // Dropping a character again without removing it first would subscribe twice.
                    if (m_CharacterHandsManager != null) {
                        m_CharacterHandsManager.m_OnLeftHandStatusChanged += OnHandStatusChanged;
                        m_CharacterHandsManager.m_OnRightHandStatusChanged += OnHandStatusChanged;
                        m_CharacterHandsManager.m_OnBothHandsStatusChanged += OnHandStatusChanged;
                    }
                    // Covers a character dropped in already holding soap or a bath bomb, when no
                    // hand status event will fire.
                    TrySoapWashing();
                    TryBathBomb();
                }
                   
                // The hint only shows while the tub is empty. m_ArrowHintTimer hides it after 3 s.
                if (m_Faucet != null && m_Faucet.ArrowHint != null && !m_BathTubIsFilled) {
                    m_Faucet.ArrowHint.PlayHintAnimation();
                    m_ArrowHintTimer.Start();
                }
            }

            return isDropHappened;
        }

        return false;
    }

    /// <summary>
    /// Play animation on character
    /// </summary>
    /// <param name="characterComponent"></param>
    protected override void PlayAnimation(CharacterComponent characterComponent) {
        if (characterComponent != null) {
            AnimationAnchorData anchorData = GetCustomAnimationAnchorData(characterComponent.CharacterName);
            // A custom trigger replaces the default upright bath sit for the named character.
            if (anchorData != null && anchorData.m_CustomAnimationTriggers != GameEnums.eCharacterAnimationTriggers.NONE) {
                if (anchorData.m_UseCustomBlendValue) {
                    characterComponent.CharacterAnimationController.SetAnimatorFloat(
                        anchorData.m_BlendValueName, anchorData.m_CustomBlendValue);
                }
                characterComponent.CharacterAnimationController.PlayTrigger(anchorData.m_CustomAnimationTriggers, true);
                return;
            }
        }
        //Play generic animation if there is no custom animation
        characterComponent.CharacterAnimationController.Sit(GameEnums.eCharacterSitIdleAnimationType.SIT_IDLE_BATH_UP);
    }

    /// <summary>
    /// Updating animation index prevent the animation to restart when changing index
    /// </summary>
    private void UpdateSitAnimationIndex() {
        // Writing the float each tween step blends between sit poses inside one animator state.
        // Firing a trigger would restart the animation.
        if (m_CharacterAnimationController != null) {
            m_CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.SIT_TYPE_INDEX, m_SitAnimationIndex);
        }
    }

    private void OnHandStatusChanged(bool isHoldingItem, InteractiveObject targetObject) {
        //Play Sit idle up when hand is idle
        if (!isHoldingItem) {
            if (m_CharacterAnimationController.CurrentSitAnimationIndex == GameEnums.eCharacterSitIdleAnimationType.SIT_IDLE_BATH_UP) {
                // Snaps the anchor upright before replaying the sit, so a relaxed tween still in
                // progress cannot leave it partly moved.
                ResetCharacterAnchor();
                m_CharacterAnimationController.Sit(GameEnums.eCharacterSitIdleAnimationType.SIT_IDLE_BATH_UP);
            }

            // Idle pose switching only happens in a filled tub and with empty hands. Hands
            // becoming empty restart the cycle.
            if (m_BathTubIsFilled) {
                StartSitAnimationSwitchTimer();
            }
        } else {
            // Picking something up while relaxed moves the character back upright, so held items
            // are used from the upright pose.
            if (m_CharacterAnimationController.CurrentSitAnimationIndex == GameEnums.eCharacterSitIdleAnimationType.SIT_IDLE_BATH_RELAXED) {
                OnSitAnimationSwitch();
            }

            // Re-checks for soap on every pickup, so grabbing soap in a filled tub starts washing
            // at once.
            TrySoapWashing();
            m_BathBombExplosionDelayTimer.Start();

            //Stop Idle switching
            m_SitAnimationSwitchTimer.Stop();
        }
    }

    private void ResetCharacterAnchor() {
        if (m_SitUpAnchor != null) {
            m_CharacterAnchor.position = m_SitUpAnchor.position;
            m_CharacterAnchor.rotation = m_SitUpAnchor.rotation;
        }
    }

    private void ChangeBathtubStatus(bool status) {
        // Fill state gates soap washing, bath bombs, idle switching and the faucet hint.
        m_BathTubIsFilled = status;
        TrySoapWashing();
        // Bath bomb handling waits a fixed 1.35 s after every fill status change, whether the tub
        // is filling or emptying. When it runs, TryBathBomb checks the fill flag again.
        m_BathBombExplosionDelayTimer.Start();
    }

    private void OnArrowHinterTimerDone() {
        if (m_Faucet != null && m_Faucet.ArrowHint != null) {
            m_Faucet.ArrowHint.StopHintAnimation();
        }
    }

    private void TrySoapWashing() {
        // The hands manager is only set while a character is seated, so this does nothing for an
        // empty tub.
        if (m_BathTubIsFilled && m_CharacterHandsManager != null) {
            InteractiveObject leftHandObj = m_CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
            InteractiveObject rightHandObj = m_CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);
            if ((leftHandObj != null && leftHandObj.Attributes.Contains(GameEnums.eAttributes.SOAP)) ||
                (rightHandObj != null && rightHandObj.Attributes.Contains(GameEnums.eAttributes.SOAP))) {
                //Only human characters play the washing animation
                if (m_Character != null && m_Character.Attributes.Contains(GameEnums.eAttributes.HUMAN)) {
                    CharacterAnimationController animationController = m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController;
                    // Resetting before firing stops a stale queued trigger from playing the
                    // washing animation twice.
                    animationController.ResetTrigger(GameEnums.eCharacterAnimationTriggers.TUB_SOAP_WASHING);
                    animationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.TUB_SOAP_WASHING, true);
                    m_SoapBubble.Play();
                    // Restarts itself through m_OnDone, so washing repeats every 10 s for as long
                    // as soap is held and the tub is filled.
                    m_SoapWashingWaitTimer.Start();
                }
            } else {
                //Cancel the soap washing
                m_SoapWashingWaitTimer.Stop();
            }
        }
    }

    /// <summary>
    /// A function that tries to pass the correct bath bomb to bath bomb component
    /// </summary>
    private void TryBathBomb()
    {
        if (m_BathTubIsFilled && m_CharacterHandsManager != null)
        {
            InteractiveObject leftHandObj = m_CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
            InteractiveObject rightHandObj = m_CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);
            if (m_TransformationComponent != null)
            {
                // The left hand wins: if both hands hold bath bombs, only the left one is passed
                // on each call.
                if (leftHandObj != null && leftHandObj.Attributes.Contains(GameEnums.eAttributes.BATH_BOMB))
                {
                    m_TransformationComponent.AddBathbomb(leftHandObj, m_InHandBathBombAnchor.position);
                }
                else if (rightHandObj != null && rightHandObj.Attributes.Contains(GameEnums.eAttributes.BATH_BOMB))
                {
                    m_TransformationComponent.AddBathbomb(rightHandObj, m_InHandBathBombAnchor.position);
                }
            }
        }
    }
}
