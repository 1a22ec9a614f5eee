using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This event is used to achieve a character waving goodbye/hello to another character without dragging them all the way near them.
/// </summary>
public class CharacterWaveHelloEventInteraction : BaseEventInteraction
{
    private const float END_BEI_WAIT_TIME = 2f;
    private const float MAX_WAVE_DISTANCE = 6.5f;

    private CharacterComponent m_WavingCharacterComponent; //The one that will do the waving animation
    private CharacterComponent m_ReceivingWaveCharacterComponent; //The one that will receive the wave

    /// <summary>
    /// The event lasts END_BEI_WAIT_TIME seconds of this timer; the timer is set to handle pause,
    /// so it is expected not to run while the game is paused.
    /// </summary>
    private Timer m_WaitTimer = new Timer(END_BEI_WAIT_TIME);
    /// <summary>
    /// Set to false when the waving character is removed or tapped, so a character that is gone or
    /// being handled is not re-announced as added.
    /// </summary>
    private bool m_SimulateObjectAddedOnWavingcharacterAfterEventStopped = true;

    public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
    {
        bool isInitialized = base.TryInitializeEventInteraction(parameters);
        if (!isInitialized)
        {
            return false;
        }

        //If the BEI is missing any of the initialization elements, considered as failed initialization
        if (!m_InitializationParameters.ContainsKey(INIT_WAVING_HELLO_CHARACTER_COMPONENT) || !m_InitializationParameters.ContainsKey(INIT_RECEIVING_WAVE_CHARACTER_COMPONENT))
        {
            return false;
        }

        m_WavingCharacterComponent = m_InitializationParameters[INIT_WAVING_HELLO_CHARACTER_COMPONENT] as CharacterComponent;
        m_ReceivingWaveCharacterComponent = m_InitializationParameters[INIT_RECEIVING_WAVE_CHARACTER_COMPONENT] as CharacterComponent;

        //If any of the components for any of the characters ara null, or the characters are the same or one is an animal, fails to initialize
        //Also, if the waving character is playing a sit animation or is already in a conversation, fails to initialize
		if(m_WavingCharacterComponent == null || 
            m_ReceivingWaveCharacterComponent == null || 
            m_WavingCharacterComponent == m_ReceivingWaveCharacterComponent || 
            m_WavingCharacterComponent is AnimalCharacterComponent || 
            m_ReceivingWaveCharacterComponent is AnimalCharacterComponent || 
            m_WavingCharacterComponent.CharacterAnimationController.IsSitAnimPlaying || 
            m_WavingCharacterComponent.IsInConversation)
        {
            return false;
        }

        Room roomDefinition = GameServices.Instance.HouseService.GetRoomContainingPosition(m_WavingCharacterComponent.InteractiveObject.transform.position);
        // Fails when the room's restricted gender matches the receiver's gender; a character name
        // missing from CHARACTER_TO_GENDER throws here.
        if (roomDefinition != null && roomDefinition.CurrentlyRestrictedGender == GameConstants.CHARACTER_TO_GENDER[m_ReceivingWaveCharacterComponent.CharacterName])
        {
            return false;
        }

        // Characters more than MAX_WAVE_DISTANCE (6.5) world units apart do not wave.
        if (Vector3.Distance(m_WavingCharacterComponent.InteractiveObject.transform.position, m_ReceivingWaveCharacterComponent.InteractiveObject.transform.position) > MAX_WAVE_DISTANCE)
        {
            return false;
        }

        if(!IsCharacterAvailableToManipulate(m_WavingCharacterComponent))
        {
            return false;
        }

        m_IsInitialized = true;
        m_WaitTimer.IsHandlingPauseManager = true;
        m_WaitTimer.m_OnDone = OnWaitTimerEnded;
        // Marks the waver busy from initialization so other events skip it;
        // TryResetWavingCharacter clears it when the event stops.
        m_WavingCharacterComponent.IsInConversation = true;
        m_SimulateObjectAddedOnWavingcharacterAfterEventStopped = true;
        return true;
    }

    public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
    {
        base.ProcessObjectRemoved(objectRemoved);
        CharacterComponent objectCharacterComponent = objectRemoved.GetInteractiveComponent<CharacterComponent>();
        if (objectCharacterComponent != null && m_WavingCharacterComponent != null && objectCharacterComponent == m_WavingCharacterComponent)
        {
            m_SimulateObjectAddedOnWavingcharacterAfterEventStopped = false;
            StopEvent();
        }
    }

    public override void ProcessObjectTapped(InteractiveObject objectTapped)
    {
        base.ProcessObjectTapped(objectTapped);
        CharacterComponent objectCharacterComponent = objectTapped.GetInteractiveComponent<CharacterComponent>();
        if (objectCharacterComponent != null && m_WavingCharacterComponent != null && objectCharacterComponent == m_WavingCharacterComponent)
        {
            m_SimulateObjectAddedOnWavingcharacterAfterEventStopped = false;
            StopEvent();
        }
    }

    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();
        // Checked again because the character can leave idle or get a heads-up display between
        // initialization and start; if it has, no wave plays, but the timer still ends the event.
        if (ComponentValidityCheck() && IsCharacterAvailableToManipulate(m_WavingCharacterComponent))
        {
            m_WavingCharacterComponent.RotateBodyTowards(m_ReceivingWaveCharacterComponent.HeadBoneTransform.position);
            m_WavingCharacterComponent.LookAtTransform(m_ReceivingWaveCharacterComponent.HeadBoneTransform, Vector3.zero, false, false, -1f);
            m_WavingCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE_ALT, true);
        }
        // Only this restart schedules OnWaitTimerEnded.
        m_WaitTimer.Restart();
    }
    
    public override void UpdateEvent()
    {
        base.UpdateEvent();
        m_WaitTimer.Update();
    }

    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();
        m_WaitTimer.Stop();
        TryResetWavingCharacter();
        if(m_SimulateObjectAddedOnWavingcharacterAfterEventStopped)
        {
            // Re-announces the waver as added, which can start follow-up events such as
            // conversations now that it is no longer busy.
            SimulateCharacterAddedOnWavingCharacter();
        }
    }

    protected override void ProcessEventCleanUp()
    {
        base.ProcessEventCleanUp();
        m_WavingCharacterComponent = null;
        m_ReceivingWaveCharacterComponent = null;
        m_WaitTimer.Stop();
        m_WaitTimer.m_OnDone = null;
    }

    private bool ComponentValidityCheck()
    {
        if (m_WavingCharacterComponent != null && m_ReceivingWaveCharacterComponent != null)
        {
            return true;
        }
        return false;
    }

    private bool IsCharacterAvailableToManipulate(CharacterComponent characterComponent)
    {
        if (characterComponent != null && characterComponent.CharacterAnimationController.IsNormalIdleAnimPlaying)
        {
            // Only an idle character with no heads-up display or with only a wish display can be
            // made to wave.
            if (characterComponent.CurrentHeadsUpDisplayType == GameEnums.eCharacterHeadsUpDisplayType.NONE || characterComponent.CurrentHeadsUpDisplayType == GameEnums.eCharacterHeadsUpDisplayType.WISH)
            {
                return true;
            }
        }
        return false;
    }

    private void OnWaitTimerEnded()
    {
        StopEvent();
    }

    private void TryResetWavingCharacter()
    {
        if(ComponentValidityCheck())
        {
            m_WavingCharacterComponent.ResetBodyRotation();
            m_WavingCharacterComponent.StopLookAtTransform();
        }

        //Make the character available to be grabbed again
        if (m_WavingCharacterComponent != null)
        {
            m_WavingCharacterComponent.IsInConversation = false;
        }
    }

    private void SimulateCharacterAddedOnWavingCharacter()
    {
        if (m_WavingCharacterComponent != null)
        {
            m_WavingCharacterComponent.NotifyEventServiceOnCharacterAdded();
        }
    }
}
