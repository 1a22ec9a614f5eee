using System.Collections.Generic;



/// <summary>

/// Refactored DanceFloorComponent

/// </summary>

public class CDADanceFloorState : BaseCDAProcessorState

{

    // Constants

    private const float MUSIC_RESTART_TIMER_DURATION = 1.0f;



    // Members

    private Timer m_RestartMusicTimer = new Timer(MUSIC_RESTART_TIMER_DURATION);

    /// <summary>
    /// Exists only between OnBegin and OnEnd. OnDestroy and OnDrawGizmos both check it for null
    /// before use.
    /// </summary>
    private SoftDanceAudioSourceData m_SoftDancingData = null;

    private BaseComponentNotifier m_EventNotifier = null;

    /// <summary>
    /// A non-null value means the music was started and should still be playing. The restart timer
    /// uses this to tell a dropped loop apart from a deliberate stop.
    /// </summary>
    private LoopingSFX3DHandler m_CachedLoopingSFX3DHandler = null;



    /// <summary>

    /// This will be called on every MonoBehaviour update

    /// </summary>

    public override void UpdateState()

    {

        // The restart timer only advances while this state is being updated, so the music check
        // runs only while this state is active.
        base.UpdateState();



        // Update any timers

        this.m_RestartMusicTimer.Update();

    }



    /// <summary>

    /// Called when the object is going to be destroyed entirely

    /// </summary>

    protected override void OnDestroy()

    {

        base.OnDestroy();



        // Cleanup the music timer

        this.m_RestartMusicTimer.m_OnDone = null;



        // Cleanup the soft dancing data

        if (m_SoftDancingData != null)

        {

            this.m_SoftDancingData.Cleanup();

        }



        // Cleanup the event notifier

        m_EventNotifier?.CleanUp();



        // Properly dispose of the looping sfx

        if (!AudioManager.IsInstanceNull)

        {

            // The IsInstanceNull check protects teardown order, since the AudioManager may already
            // be gone when the scene unloads.
            AudioManager.Instance.StopLooping3DSFX("DanceFloorMusic", this.gameObject);

        }

        m_CachedLoopingSFX3DHandler = null;

    }



    /// <summary>

    /// Call the draw gizmo in this object

    /// </summary>

    void OnDrawGizmos()

    {

        if (m_SoftDancingData != null)

        {

            m_SoftDancingData.DrawGizmos();

        }

    }



    /// <summary>

    /// This will be called after the constructor, this is called when the object is being initialized

    /// </summary>

    protected override void Awake()

    {

        base.Awake();



        // Make sure the music timer is added to the PauseManager event handler

        this.m_RestartMusicTimer.IsHandlingPauseManager = true;

        // Hooked up once in Awake rather than in OnBegin, so repeated entries into the state do
        // not stack the callback.
        this.m_RestartMusicTimer.m_OnDone = this.RestartMusicIfStartedButNotPlaying;

    }



    /// <summary>

    /// Gets called when the State is started

    /// </summary>

    public override void OnBegin()

    {

        // Fire base callbacks

        base.OnBegin();



        // Create our soft dancing data and attach it to the dance floor

        this.m_SoftDancingData = new SoftDanceAudioSourceData(this.CurrentCDAObjectAccessor.ActivationTapComponent.InteractiveObject, GameConstants.SOFT_DANCE_MUSIC_RADIUSES.DANCE_FLOOR_RADIUS, this.CurrentCDAObjectAccessor.DanceFloorController.transform.position);



        // Create our notifier

        m_EventNotifier = BaseInteractiveComponent.ComponentNotiferFactory.CreateNotifier();



        // Hook into all attachment events

        for (int i = 0; i < this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents.Count; i++)

        {

            // Each OnBegin adds a handler here and each OnEnd removes it. This pairing must hold,
            // or re-entering the state would fire the handler more than once.
            this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[i].m_OnCharacterAdded += OnCharactersAttached;

        }



        // Validate any social wishes

        this.TryValidateSocialWishes(null);



        // Start dance floor state and music

        this.CurrentCDAObjectAccessor.DanceFloorController.StartDanceFloorSequence();

        // TryValidateSocialWishes runs before the music starts, so characters placed on the floor
        // by the show state get their wishes checked straight away.
        this.CurrentCDAObjectAccessor.DanceFloorSpeakerController.StartMusicSequence();



        // Turn spotlight on and enable all controlling components

        for (int spotlightTapComponentIndex = 0; spotlightTapComponentIndex < this.CurrentCDAObjectAccessor.SpotlightTapComponents.Count; ++spotlightTapComponentIndex)

        {

            this.CurrentCDAObjectAccessor.SpotlightTapComponents[spotlightTapComponentIndex].ActivateLight();

        }

        // Room light switches are turned off while the floor is active. OnEnd reverts them with
        // RevertLightsOfType.
        this.CurrentCDAObjectAccessor.SpotlightPathController.StartSequence();



        // Get the room lighting and disable all lighting switches

        RoomLighting roomLighting = GameServices.Instance.HouseService.GetRoomContainingPosition(this.transform.position).RoomLighting;

        roomLighting.SetStateOfLightsOfType<LightSwitchComponent>(false);



        // Immediately start the music with the handlers

        this.m_CachedLoopingSFX3DHandler = ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.CurrentCDAObjectAccessor.DanceFloorController.transform, "BDH_Music_DanceParty", "BDH_Music_DanceParty", "BDH_DJ_Scratch_End", "DanceFloorMusic", AudioService.DANCE_FLOOR_3D_SFX_DATA);

        // The loop is played under the key "DanceFloorMusic". Every stop, pitch change and restart
        // uses that same key, so all of them must match.
        this.m_RestartMusicTimer.Start();



        // Watchout for pitch updates

        this.CurrentCDAObjectAccessor.DJPitchComponent.OnPitchChangedCallback += this.OnDJPitchChanged;



        // Manually call the OnPitchChanged method once to make sure all animators are in sync

        this.OnDJPitchChanged(this.CurrentCDAObjectAccessor.DJPitchComponent.CurrentPitch);



        // Let the Event service know we have started

        this.NotifyEventService(true);

    }



    /// <summary>

    /// Gets called when the State is stopped

    /// </summary>

    public override void OnEnd()

    {

        // Fire base callbacks

        base.OnEnd();



        // Stop the DanceFloor sequence

        this.CurrentCDAObjectAccessor.DanceFloorController.StopDanceFloorSequence();



        // Stop the music and set all animators to the default mode

        this.CurrentCDAObjectAccessor.DanceFloorSpeakerController.StopMusicSequence();



        // Turn off the spotlight and stop all controlling components

        for (int spotlightTapComponentIndex = 0; spotlightTapComponentIndex < this.CurrentCDAObjectAccessor.SpotlightTapComponents.Count; ++spotlightTapComponentIndex)

        {

            this.CurrentCDAObjectAccessor.SpotlightTapComponents[spotlightTapComponentIndex].DeactivateLight();

        }

        this.CurrentCDAObjectAccessor.SpotlightPathController.StopSequence();



        // Restore any lights we previously had on

        RoomLighting roomLighting = GameServices.Instance.HouseService.GetRoomContainingPosition(this.transform.position).RoomLighting;

        roomLighting.SetToInitialRoomLighting(this.OnRoomLightChanged);

        roomLighting.RevertLightsOfType<LightSwitchComponent>();



        // Cleanup any attachment events

        for (int i = 0; i < this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents.Count; i++)

        {

            this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[i].m_OnCharacterAdded -= OnCharactersAttached;

        }



        // Properly dispose of the looping sfx

        AudioManager.Instance.StopLooping3DSFX("DanceFloorMusic", this.gameObject);

        this.m_CachedLoopingSFX3DHandler = null;



        // Stop the music restart timer

        this.m_RestartMusicTimer.Stop();



        // Stop watching for pitch updates

        this.CurrentCDAObjectAccessor.DJPitchComponent.OnPitchChangedCallback -= this.OnDJPitchChanged;



        // Let the Event service know we are now off

        this.NotifyEventService(false);



        // Cleanup the soft dancing data

        if (this.m_SoftDancingData != null)

        {

            this.m_SoftDancingData.Cleanup();

            this.m_SoftDancingData = null;

        }



        // Cleanup the event notifier

        this.m_EventNotifier?.CleanUp();

        this.m_EventNotifier = null;

    }



    /// <summary>

    /// Gets the overall floor state associated with this Processor State

    /// </summary>

    public override CarpetDanceArenaContext.eFloorState GetFloorState()

    {

        return CarpetDanceArenaContext.eFloorState.DANCE_FLOOR;

    }



    /// <summary>

    /// Tries to validate any social wishes if found on the two dancers in the state

    /// </summary>

    protected void TryValidateSocialWishes(CharacterAnimationAnchorComponent characterAnchor)

    {

        // Reads anchors 0 and 1 without checking the count, so the dance floor needs at least two
        // anchors. The characterAnchor argument is not used.
        InteractiveObject characterClone1 = this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[0].Character;

        InteractiveObject characterClone2 = this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[1].Character;



        if (characterClone1 != null &&

            characterClone2 != null)

        {

            CharacterComponent characterComponent1 = characterClone1.GetInteractiveComponent<CharacterComponent>();

            CharacterComponent characterComponent2 = characterClone2.GetInteractiveComponent<CharacterComponent>();



            // Each dancer's social wish is validated against the other dancer. Both characters
            // must be present before either wish is checked.
            if (characterComponent1.WishReceiver.HasActiveWish &&

                characterComponent1.WishReceiver.WishBubble.Wish is SocialWish)

            {

                characterComponent1.WishReceiver.ValidateWish(characterClone2);

            }



            if (characterComponent2.WishReceiver.HasActiveWish &&

                characterComponent2.WishReceiver.WishBubble.Wish is SocialWish)

            {

                characterComponent2.WishReceiver.ValidateWish(characterClone1);

            }

        }

    }



    /// <summary>

    /// Restarts the music if is was suddenly disposed of 

    /// </summary>

    private void RestartMusicIfStartedButNotPlaying()

    {

        // Checked once every MUSIC_RESTART_TIMER_DURATION, which is 1 second. The loop is stopped
        // first so the new loop does not run alongside the old one, and the pitch is then applied
        // again to the new loop.
        if (this.m_CachedLoopingSFX3DHandler != null &&

            !this.m_CachedLoopingSFX3DHandler.IsLoopingSFXPlayingOrPaused)

        {

            AudioManager.Instance.StopLooping3DSFX("DanceFloorMusic", this.gameObject);

            this.m_CachedLoopingSFX3DHandler = ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.CurrentCDAObjectAccessor.DanceFloorController.transform, "BDH_Music_DanceParty", "BDH_Music_DanceParty", "BDH_DJ_Scratch_End", "DanceFloorMusic", AudioService.DANCE_FLOOR_3D_SFX_DATA);



            this.OnDJPitchChanged(this.CurrentCDAObjectAccessor.DJPitchComponent.CurrentPitch);

        }



        // The timer is restarted on every tick, which keeps the check running until OnEnd stops
        // it.
        this.m_RestartMusicTimer.Start();

    }



    /// <summary>

    /// Only gets called when the room lights have changed

    /// </summary>

    private void OnRoomLightChanged()

    {

        if (!GameServices.IsInstanceNull)

        {

            GameServices.Instance.HouseLightingService.UpdateLightsOnMaterials();

        }

    }



    /// <summary>

    /// Only gets called when the pitch has been changed by the player

    /// </summary>

    private void OnDJPitchChanged(float newPitch)

    {

        // The same pitch value drives both the audio playback rate and the dancers' animation
        // speed, which keeps them in step.
        AudioManager.Instance.SetPitchLoopingSFX("DanceFloorMusic", this.gameObject, newPitch);



        for (int i = 0; i < this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents.Count; ++i)

        {

            InteractiveObject currentValidEntry = this.CurrentCDAObjectAccessor.DanceFloorAnimationAnchorComponents[i].Character;

            if (currentValidEntry != null)

            {

                CharacterComponent characterComponent = currentValidEntry.GetInteractiveComponent<CharacterComponent>();

                characterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.DANCE_FLOOR_SPEED_MULTIPLIER, newPitch);

            }

        }

    }



    /// <summary>

    /// Gets fired off until a character attaches

    /// </summary>

    private void OnCharactersAttached(CharacterAnimationAnchorComponent characterAnchor)

    {

        // Called each time an anchor gains a character. The pitch is re-applied so a newly arrived
        // dancer matches the current speed.
        this.TryValidateSocialWishes(characterAnchor);



        // Manually call the OnPitchChanged method once to make sure all animators are in sync

        this.OnDJPitchChanged(this.CurrentCDAObjectAccessor.DJPitchComponent.CurrentPitch);

    }



    /// <summary>

    /// Internal method to notify the event service when the sources have been registered or unregistered

    /// </summary>

    private void NotifyEventService(bool hasEventStarted)

    {

        // Both events send the value true; only the key tells start apart from stop. Needs
        // m_EventNotifier and m_SoftDancingData, so this must run after OnBegin has created them
        // and before OnEnd clears them.
        string notifierKey = hasEventStarted ? "SoftDanceMusicStarted" : "SoftDanceMusicStopped";

        this.m_EventNotifier.Notify(new KeyValuePair<string, object>(notifierKey, true),

                                    new KeyValuePair<string, object>("SoftDanceMusicSourceData", this.m_SoftDancingData));



        if (hasEventStarted)

        {

            this.m_SoftDancingData.RegisterSoftDanceData();

        }

        else

        {

            this.m_SoftDancingData.UnregisterSoftDanceData();

        }

    }

}
