/*
 * Runs one character's timed reaction to an object as an event interaction. Initialization decides
 * whether the character may react and asks its outcome handler for a reaction type. Starting the
 * event runs an optional observation phase and then a reaction phase. Each phase is a pause-aware
 * timer: its update callback keeps turning the body toward a look-at target, and its done callback
 * moves to the next phase or stops the event. The timers advance only through UpdateEvent, and
 * stopping or cleaning up shuts both of them down.
 */
using UnityEngine;

[System.Serializable]
public class CharacterReactionEventInteraction : BaseEventInteraction
{
    /// <summary>
    /// Fallback length for the reaction phase when the data's ReactionPhaseDuration is zero or
    /// negative. For example, a duration of 0 makes the reaction timer start with 2.
    /// </summary>
    private const float DEFAULT_REACTION_TIME = 2f;

    /// <summary>
    /// Static, so it is shared by every instance. StartReactionSequence raises it, only when a
    /// listener is attached, with the cached reaction type and the position of the character's
    /// WishReceiver.
    /// </summary>
    public static System.Action<GameEnums.eCharacterReactionType, Vector3> m_OnCharacterReaction;
    
    private Timer m_ObservationPhaseTimer = new Timer();
    private Timer m_ReactionPhaseTimer = new Timer();
    private CharacterComponent m_CharacterComponent;
    /// <summary>
    /// Reaction type chosen during initialization and replayed later by StartReactionSequence.
    /// </summary>
    private GameEnums.eCharacterReactionType m_CachedReactionType;
    private CharacterReactionData m_CharacterReactionData;

    public CharacterReactionEventInteraction() :
        base() 
    {
        // The callbacks are attached once, here. Cleanup later nulls only m_OnDone, so the
        // m_OnUpdate handlers stay subscribed.
        m_ObservationPhaseTimer.IsHandlingPauseManager = true;
        m_ObservationPhaseTimer.m_OnUpdate += OnObservationTimerUpdate;
        m_ObservationPhaseTimer.m_OnDone += OnObservationTimerCompleted;

        m_ReactionPhaseTimer.IsHandlingPauseManager = true;
        m_ReactionPhaseTimer.m_OnUpdate += OnReactionTimerUpdate;
        m_ReactionPhaseTimer.m_OnDone += OnReactionTimerCompleted;
    }

    // Overriden methods
    public override bool TryInitializeEventInteraction(params System.Collections.Generic.KeyValuePair<string, object>[] parameters)
    {
        bool initializationResult = base.TryInitializeEventInteraction(parameters);
        // A base failure rejects the interaction before any of this class's checks run.
        if (!initializationResult)
        {
            return false;
        }

        // Both the character and the reaction data keys are required. If either is missing, the
        // method returns false and leaves all fields untouched.
        if (!m_InitializationParameters.ContainsKey(INIT_CHARACTER_COMPONENT_KEY) || !m_InitializationParameters.ContainsKey(INIT_CHARACTER_REACTION_DATA_KEY))
        {
            return false;
        }

        // The `as` cast yields null for a value of another type, while the reaction data below
        // uses a hard cast that throws on a mismatch.
        CharacterComponent characterComponent = m_InitializationParameters[INIT_CHARACTER_COMPONENT_KEY]
            as CharacterComponent;

        CharacterReactionData characterReactionData = (CharacterReactionData)m_InitializationParameters[INIT_CHARACTER_REACTION_DATA_KEY];

        // A character may not react to itself: if ReactToObject carries this same
        // CharacterComponent, initialization is rejected.
        CharacterComponent reactToCharacterComponent = characterReactionData.ReactToObject.GetInteractiveComponent<CharacterComponent>();
        if (reactToCharacterComponent != null && reactToCharacterComponent == characterComponent)
        {
            return false;
        }

        // Both handlers are needed; without them the method falls through to the final false.
        if (characterComponent.CharacterReactionIconHandler != null && characterComponent.CharacterReactionOutcomeHandler != null)
        {
            bool forceCharacterReaction = characterReactionData.ForceCharacterReaction;
            // Without forcing, the character must be free. No icon sequence may be active, the
            // NORMAL_REACTION HUD must be clearable, and the character must not be in a
            // conversation or activity. Any failed check rejects.
            if (!forceCharacterReaction)
            {
                if (!characterComponent.CharacterReactionIconHandler.IsReactionSequenceActive
                    &&
                    characterComponent.CanClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.NORMAL_REACTION))
                {
                    if (characterComponent.IsInConversation || characterComponent.IsInActivity())
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            if (forceCharacterReaction)
            {
                // A forced reaction pulls the character's object out of other active events. This
                // happens before the reaction type is known, so it still occurs even if the type
                // then comes back NONE.
                GameServices.Instance.EventService.RemoveObjectFromActiveEvents(characterComponent.InteractiveObject);
            }

            GameEnums.eCharacterReactionType characterReactionType = GameEnums.eCharacterReactionType.NONE;
            // TRANSFORMATION and PAINTING pick a reaction by priority. Pool diving, pool sliding
            // and burning pick one by data type. Any other data type leaves NONE, so
            // initialization fails.
            if (characterReactionData.CharacterReactionDataType == GameEnums.eCharacterReactionDataType.TRANSFORMATION
                ||
                characterReactionData.CharacterReactionDataType == GameEnums.eCharacterReactionDataType.PAINTING)
            {
                characterReactionType = characterComponent.CharacterReactionOutcomeHandler.TryTriggerReactionByPriority(characterReactionData);
            }
            else if (characterReactionData.CharacterReactionDataType == GameEnums.eCharacterReactionDataType.POOL_DIVING
                     ||
                     characterReactionData.CharacterReactionDataType == GameEnums.eCharacterReactionDataType.POOL_SLIDING
                     ||
                     characterReactionData.CharacterReactionDataType == GameEnums.eCharacterReactionDataType.BURNING)
            {
                characterReactionType = characterComponent.CharacterReactionOutcomeHandler.TryTriggerReactionByDataType(characterReactionData);               
            }

            // State is stored, and the interaction marked initialized, only when a real reaction
            // type was produced.
            if (characterReactionType != GameEnums.eCharacterReactionType.NONE)
            {
                m_IsInitialized = true;
                m_CharacterComponent = characterComponent;
                m_CachedReactionType = characterReactionType;
                m_CharacterReactionData = characterReactionData;
                return true;
            }
        }
       
        return false;
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();

        // The reaction timer updates before the observation timer. When the observation timer
        // finishes and starts the reaction timer, that new timer first updates on the next call.
        m_ReactionPhaseTimer.Update();
        m_ObservationPhaseTimer.Update();
    }

    public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
    {
        base.ProcessObjectRemoved(objectRemoved);

        CharacterComponent characterComponent = objectRemoved.GetInteractiveComponent<CharacterComponent>();
        // Only removal of the tracked character ends the event; other objects are ignored.
        if (characterComponent != null && characterComponent == m_CharacterComponent)
        {
            StopEvent();
        }
    }

    public override void ProcessObjectTapped(InteractiveObject objectTapped)
    {
        base.ProcessObjectTapped(objectTapped);

        CharacterComponent characterComponent = objectTapped.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent != null && characterComponent == m_CharacterComponent)
        {
           // Tapping the reacting character cancels its reaction early.
           StopEvent();
        }
    }

    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();

        // The normal-reaction HUD is cleared before this reaction's own icons start.
        m_CharacterComponent.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.NORMAL_REACTION);

        // With an observation phase, the reaction phase starts from OnObservationTimerCompleted.
        // Without one, it starts immediately.
        if (m_CharacterReactionData.HasObservationPhase)
        {
            StartObservationPhase();
        }
        else
        {
            StartReactionPhase();
        }
    }

    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();

        // Both timers are stopped because the event can end during either phase.
        m_ObservationPhaseTimer.Stop();
        m_ReactionPhaseTimer.Stop();
        m_CharacterComponent.CharacterReactionIconHandler.StopReactionSequence();

        m_CharacterComponent.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
        // Passing false stops the head look-at and resets the body rotation.
        SetCharacterLookAt(false);
    }

    protected override void ProcessEventCleanUp()
    {
        base.ProcessEventCleanUp();

        m_CharacterComponent = null;

        m_ObservationPhaseTimer.Stop();
        // Dropping the done callbacks keeps either timer from starting a phase or stopping the
        // event after cleanup.
        m_ObservationPhaseTimer.m_OnDone = null;
       
        m_ReactionPhaseTimer.Stop();
        m_ReactionPhaseTimer.m_OnDone = null;
    }

    // Aux. methods
    protected void SetCharacterLookAt(bool setLookAtStatus, 
        Transform lookAtTarget = null, 
        GameEnums.eLookAtBehaviour lookAtBehaviour = GameEnums.eLookAtBehaviour.NONE)
    {
        // Passing true with NONE has the same effect as passing false.
        if (setLookAtStatus)
        {
            switch (lookAtBehaviour)
            {
                case GameEnums.eLookAtBehaviour.UNLIMITED:
                    {
                        m_CharacterComponent.LookAtTransform(lookAtTarget, 
                            Vector3.zero);

                        UpdateCharacterBodyRotation(lookAtTarget,
                            lookAtBehaviour);
                        break;
                    }
                case GameEnums.eLookAtBehaviour.LIMITED_FORWARD:
                    {
                        // LIMITED_FORWARD passes true as the extra look-at argument. It also maps
                        // to the limited-forward body rotation in UpdateCharacterBodyRotation.
                        m_CharacterComponent.LookAtTransform(lookAtTarget, 
                            Vector3.zero, 
                            true);

                        UpdateCharacterBodyRotation(lookAtTarget, 
                            lookAtBehaviour);
                        break;
                    }
                case GameEnums.eLookAtBehaviour.NONE:
                    {
                        m_CharacterComponent.StopLookAtTransform();
                        m_CharacterComponent.ResetBodyRotation();
                        break;
                    }
            }
        }
        else
        {
            m_CharacterComponent.StopLookAtTransform();
            m_CharacterComponent.ResetBodyRotation();
        }
    }

    protected void UpdateCharacterBodyRotation(Transform LookAtTransform, 
        GameEnums.eLookAtBehaviour lookAtBehaviour)
    {
        // NONE never turns the body, even when a target is given.
        if (lookAtBehaviour == GameEnums.eLookAtBehaviour.NONE)
        {
            return;
        }

        CharacterComponent.eBodyRotationBehaviour bodyRotationBehaviour =
            lookAtBehaviour == GameEnums.eLookAtBehaviour.LIMITED_FORWARD ?
                CharacterComponent.eBodyRotationBehaviour.LIMITED_FORWARD :
                CharacterComponent.eBodyRotationBehaviour.UNLIMITED;

        if (m_CharacterComponent != null)
        {
            if (CanCharacterRotateBody(m_CharacterComponent))
            {
                m_CharacterComponent.RotateBodyTowards(LookAtTransform.position, false, bodyRotationBehaviour);
            } 
        }
        else
        {
            // With no character left to rotate, the event is stopped instead.
            StopEvent();
        }
    }

    protected bool CanCharacterRotateBody(CharacterComponent characterComponent)
    {
        if (characterComponent == null)
        {
            return false;
        }

        // A sit animation or an active sit layer blocks body rotation. The head look-at set by the
        // caller still applies.
        if (characterComponent.CharacterAnimationController.IsSitAnimPlaying ||
            characterComponent.CharacterAnimationController.IsSitAnimLayerActive)
        {
            return false;
        }

        return true;
    }

    // Observation Phase
    protected void StartObservationPhase()
    {
        // A null target skips the look-at, but the timer still runs for the full observation
        // duration.
        Transform observationTargetTransform = GetObservationLookAtTarget();

        if (observationTargetTransform != null)
        {
            SetCharacterLookAt(true, 
                observationTargetTransform, 
                m_CharacterReactionData.ObservationLookAtBehaviour);
        }

        m_ObservationPhaseTimer.Start(m_CharacterReactionData.ObservationPhaseDuration);
    }

    protected Transform GetObservationLookAtTarget()
    {
        Transform observationTargetTransform = null;
        // An explicit ObservationTargetTransform takes precedence over ReactToObject. If both are
        // null, the result is null.
        if (m_CharacterReactionData.ObservationTargetTransform != null)
        {
            observationTargetTransform = m_CharacterReactionData.ObservationTargetTransform;
        }
        else if (m_CharacterReactionData.ReactToObject != null)
        {
            observationTargetTransform = m_CharacterReactionData.ReactToObject.transform;
        }

        return observationTargetTransform;
    }

    protected void OnObservationTimerUpdate()
    {
        // The target is resolved again on every tick, so the body keeps following a target that
        // moves.
        Transform observationTargetTransform = GetObservationLookAtTarget();

        if (observationTargetTransform != null)
        {
            UpdateCharacterBodyRotation(observationTargetTransform, 
                m_CharacterReactionData.ObservationLookAtBehaviour);
        }
    }

    protected void OnObservationTimerCompleted()
    {
        // The look-at is reset between phases; the reaction phase then sets its own target and
        // behaviour.
        SetCharacterLookAt(false);

        // An animal character only gets the observation phase; its event stops here.
        if (m_CharacterComponent as AnimalCharacterComponent == null)
        {
            StartReactionPhase();
        }
        else
        {
            StopEvent();
        }
    }

    // Reaction Phase
    protected void StartReactionPhase()
    {
        Transform reactionTargetTransform = GetReactionLookAtTarget();

        if (reactionTargetTransform != null)
        {
            SetCharacterLookAt(true, 
                reactionTargetTransform, 
                m_CharacterReactionData.ReactionLookAtBehaviour);
        }

        StartReactionSequence();

        // For example, a ReactionPhaseDuration of 3.5 is used as is, while 0 or -1 falls back to
        // DEFAULT_REACTION_TIME.
        float reactionPhaseDuration = m_CharacterReactionData.ReactionPhaseDuration > 0 ?
            m_CharacterReactionData.ReactionPhaseDuration :
            DEFAULT_REACTION_TIME;

        m_ReactionPhaseTimer.Start(reactionPhaseDuration);
    }

    protected Transform GetReactionLookAtTarget()
    {
        Transform reactionTargetTransform = null;
        if (m_CharacterReactionData.ReactionTargetTransform != null)
        {
            reactionTargetTransform = m_CharacterReactionData.ReactionTargetTransform;
        }
        else if (m_CharacterReactionData.ReactToObject != null)
        {
            reactionTargetTransform = m_CharacterReactionData.ReactToObject.transform;
        }

        return reactionTargetTransform;
    }
   
    protected void StartReactionSequence()
    {
        // The icon sequence starts first, then listeners are notified, then the animator plays the
        // reaction.
        m_CharacterComponent.CharacterReactionIconHandler.StartReactionSequence(m_CachedReactionType);

        if (m_OnCharacterReaction != null)
        {
            m_OnCharacterReaction(m_CachedReactionType, m_CharacterComponent.WishReceiver.transform.position);
        } 

        // The dictionary indexer throws if the cached type has no blend-tree entry. The
        // REACTION_INDEX float is set before the REACTION trigger fires.
        float reactionType = CharacterAnimationController.CHARACTER_REACTION_TO_BLEND_TREE_VALUE_DICTIONARY[m_CachedReactionType];
        m_CharacterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.REACTION_INDEX,
            reactionType);
        m_CharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.REACTION,
            true);
    }

    protected void OnReactionTimerUpdate()
    {
        // As in the observation phase, the target is re-resolved each tick so the body rotation
        // keeps tracking it.
        Transform reactionTargetTransform = GetReactionLookAtTarget();

        if (reactionTargetTransform != null)
        {
            UpdateCharacterBodyRotation(reactionTargetTransform, 
                m_CharacterReactionData.ReactionLookAtBehaviour);
        }
    }

    protected void OnReactionTimerCompleted()
    {
        // The end of the reaction phase ends the whole event, and stopping runs the shared
        // teardown in ProcessEventStopped.
        StopEvent();
    }
}
