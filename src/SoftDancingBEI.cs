/*
 * SoftDanceDataRegistry keeps a shared list of soft-dance audio source data, pruning entries whose
 * data or reference object is null on every access. SoftDancingBEI takes a character and one such
 * data entry from its initialization parameters, and rejects characters that are busy, animals, in
 * a pool, held, dragged or not on a surface. On success it marks the character as in conversation
 * and clears its wish display. When started, it waits a random 0 to 0.5 seconds, then plays the
 * dance trigger and turns the character toward the audio source. It stops when the character is
 * removed or when a music-stopped parameter names the same data, and stopping returns the
 * character to idle.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class SoftDanceDataRegistry
{
    /// <summary>
    /// Prunes before returning, then hands out the registry's own list instance rather than a copy.
    /// </summary>
    public static List<SoftDanceAudioSourceData> RegisteredSoftDanceDatas
    {
        get
        {
            VerifyRegisteredDataList();
            return s_RegisteredSoftDanceDatas;
        }
    }


    private static List<SoftDanceAudioSourceData> s_RegisteredSoftDanceDatas = new List<SoftDanceAudioSourceData>();


    public static void RegisterSoftDanceData(SoftDanceAudioSourceData softDanceData)
    {
        VerifyRegisteredDataList();

        // Registering the same data twice keeps a single entry.
        if (!s_RegisteredSoftDanceDatas.Contains(softDanceData))
        {
            s_RegisteredSoftDanceDatas.Add(softDanceData);
        }
    }

    public static void UnRegisterSoftDanceData(SoftDanceAudioSourceData softDanceData)
    {
        VerifyRegisteredDataList();
        s_RegisteredSoftDanceDatas.Remove(softDanceData);
    }

    /// <summary>
    /// Iterates backwards so RemoveAt does not shift entries that have not been checked yet.
    /// </summary>
    private static void VerifyRegisteredDataList()
    {
        for (int loopIndex = s_RegisteredSoftDanceDatas.Count - 1; loopIndex >= 0; --loopIndex)
        {
            SoftDanceAudioSourceData currentData = s_RegisteredSoftDanceDatas[loopIndex];
            if (currentData == null || currentData.AudioSourceReferenceObject == null)
            {
                s_RegisteredSoftDanceDatas.RemoveAt(loopIndex);
            }
        }
    }
}

public class SoftDancingBEI : BaseEventInteraction
{
    private const float SOFT_DANCING_START_MAX_TIME = 0.5f;
    private const float SOFT_DANCING_START_MIN_TIME = 0f;


    private CharacterComponent m_DancingCharacterComponent = null;
    private SoftDanceAudioSourceData m_SoftDanceData = null;
    /// <summary>
    /// Created with a zero duration; the real delay is supplied by Start in ProcessEventStarted.
    /// </summary>
    private Timer m_SoftDancingStartingTimer = new Timer(0.0f);


    public override void Recycle()
    {
        CleanupVariables();
        base.Recycle();
    }

    /// <summary>
    /// Checks run in order: base initialization, presence of both keys, then character
    /// availability. m_IsInitialized is set only after all pass, and only then is the character
    /// pulled from other active events.
    /// </summary>
    public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
    {
        bool successfulPreInit = base.TryInitializeEventInteraction(parameters);
        if (!successfulPreInit)
        {
            return false;
        }

        if (!m_InitializationParameters.ContainsKey(INIT_CHARACTER_COMPONENT_KEY) || !m_InitializationParameters.ContainsKey(INIT_SOFT_DANCE_AUDIO_SOURCE_DATA))
        {
            return false;
        }

        CharacterComponent characterComponent = m_InitializationParameters[INIT_CHARACTER_COMPONENT_KEY] as CharacterComponent;

        if (!IsCharacterAvailable(characterComponent))
        {
            return false;
        }

        m_IsInitialized = true;
        GameServices.Instance.EventService.RemoveObjectFromActiveEvents(characterComponent.InteractiveObject);

        m_DancingCharacterComponent = characterComponent;
        m_SoftDanceData = m_InitializationParameters[INIT_SOFT_DANCE_AUDIO_SOURCE_DATA] as SoftDanceAudioSourceData;

        m_SoftDancingStartingTimer.IsHandlingPauseManager = true;
        m_SoftDancingStartingTimer.m_OnDone = OnDanceStartingTimerDone;

        m_DancingCharacterComponent.IsInConversation = true;
        m_DancingCharacterComponent.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);

        return true;
    }

    public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
    {
        base.ProcessObjectRemoved(objectRemoved);
        CharacterComponent characterComponent = objectRemoved.GetInteractiveComponent<CharacterComponent>();

        // Reset happens first, then the reference is cleared, so ProcessEventStopped, if reached,
        // finds null and does not reset the character again.
        if (characterComponent != null && characterComponent == m_DancingCharacterComponent)
        {
            ResetDancingCharacterComponent(m_DancingCharacterComponent);
            m_DancingCharacterComponent = null;
            StopEvent();
        }
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        m_SoftDancingStartingTimer.Update();
    }

    protected override void ProcessEventCleanUp()
    {
        // CleanupVariables still uses the timer, so it must run before the timer reference is
        // dropped.
        base.ProcessEventCleanUp();

        CleanupVariables();
        m_SoftDancingStartingTimer = null;
    }

    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();

        // Each dancer starts after its own random delay between 0 and 0.5 seconds.
        float startingTime = Random.Range(SOFT_DANCING_START_MIN_TIME, SOFT_DANCING_START_MAX_TIME);
        m_SoftDancingStartingTimer.Start(startingTime);
    }

    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();

        if (m_DancingCharacterComponent != null)
        {
            ResetDancingCharacterComponent(m_DancingCharacterComponent);
        }
        m_SoftDancingStartingTimer.Stop();
    }

    public override void ProcessSpecialParameters(Dictionary<string, object> parameters)
    {
        base.ProcessSpecialParameters(parameters);

        // Both keys are required, and the data is compared by reference, so only the dance tied to
        // the stopped source ends.
        if (parameters.ContainsKey("SoftDanceMusicStopped") && parameters.ContainsKey("SoftDanceMusicSourceData"))
        {
            SoftDanceAudioSourceData softDanceAudioSourceData = parameters["SoftDanceMusicSourceData"] as SoftDanceAudioSourceData;
            if (softDanceAudioSourceData == m_SoftDanceData)
            {
                StopEvent();
            }
        }
    }

    /// <summary>
    /// A character is unavailable if it is in an activity, sits on an animation anchor, has the
    /// animal attribute, holds an animated object, stands on a pool surface, is being touched or
    /// dragged, or has no surface anchor at all.
    /// </summary>
    private bool IsCharacterAvailable(CharacterComponent characterComponent)
    {
        if (characterComponent.IsInActivity() || characterComponent.CharacterAnimationAnchorComponent != null ||
            InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, GameEnums.eAttributes.ANIMAL) || characterComponent.CharacterHandsManager.ContainsObjectWithAnimation() || 
            (characterComponent.InteractiveObject.SurfaceAnchor != null && characterComponent.InteractiveObject.SurfaceAnchor is PoolSurfaceComponent) || characterComponent.InteractiveObject.IsBeingPhysicallyTouched || characterComponent.InteractiveObject.IsDragged || (characterComponent.InteractiveObject.SurfaceAnchor == null))
        {
            return false;
        }

        return true;
    }

    private void CleanupVariables()
    {
        m_DancingCharacterComponent = null;
        m_SoftDanceData = null;
        // The timer is stopped and its callback cleared so a pending start cannot trigger the
        // dance after cleanup.
        m_SoftDancingStartingTimer.Stop();
        m_SoftDancingStartingTimer.m_OnDone = null;
    }

    private void OnDanceStartingTimerDone()
    {
        StartDancingSequence();
    }

    private void StartDancingSequence()
    {
        m_DancingCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SOFT_DANCING);
        // The character faces the audio source's position as the dance begins.
        m_DancingCharacterComponent.RotateBodyTowards(m_SoftDanceData.AudioSourcePosition, false, CharacterComponent.eBodyRotationBehaviour.UNLIMITED, -1.0f);
    }

    /// <summary>
    /// Returns the character to idle, resets its body rotation and frees it from conversation,
    /// undoing what StartDancingSequence and initialization set.
    /// </summary>
    private void ResetDancingCharacterComponent(CharacterComponent characterComponent)
    {
        characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);
        characterComponent.ResetBodyRotation();
        characterComponent.IsInConversation = false;
    }
}
