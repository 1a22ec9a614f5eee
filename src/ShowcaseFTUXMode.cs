/*
 * Runs a one-time intro sequence for the showcase house and then hands off to the game scene.
 * Initialize checks a saved flag and, on a first play, either initializes the low-end controller
 * or creates the intro video and configures the timers. EnableMode starts whichever sequence was
 * chosen. In the full path every Timer gets a StartTime and an OnDone callback, all of them are
 * started in the same call in StartFtuxSequence, and Update ticks them each frame, so the
 * serialized times are measured from the sequence start. OnDestroy stops the timers and detaches
 * their callbacks.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using UnityEngine.Playables;
using TelraTia.Extensions;

/// <summary>
/// ShowcaseFTUXMode.
/// </summary>
public class ShowcaseFTUXMode : ShowcaseMode 
{
    //------------------------------------------------------
    // Private Member Data - Constants
    //------------------------------------------------------
    protected const float FTUX_TIME = 8f;
    /// <summary>
    /// Default for the reduced-video step. It only seeds the field below and the timer constructor,
    /// both of which InitializeNonLowEndElements overrides with the serialized value.
    /// </summary>
    protected const float FTUX_REDUCED_VIDEO_TIME = 4f;
    /// <summary>
    /// The only time source for m_FtuxVideoMinimizeTimer, which never gets a StartTime from a
    /// serialized field.
    /// </summary>
    protected const float FTUX_INTRO_CLIP_DURATION = 11.8f;
    /// <summary>
    /// Resources path loaded and instantiated in InitializeNonLowEndElements.
    /// </summary>
    protected const string INTRO_VIDEO_CONTROLLER_PREFAB_PATH = "Prefabs/MainMenu/IntroVideoPlayer";

    //------------------------------------------------------
    // Serialized Fields
    //------------------------------------------------------
    [SerializeField] protected ShowcaseRoom m_KitchenRoom;
    /// <summary>
    /// Deactivated one by one when the full sequence starts, and cleared in OnDestroy.
    /// </summary>
    [SerializeField] private List<GameObject> m_ElementsToHide;

    [SerializeField] protected Transform m_CameraFTUXAnchor;
    [SerializeField] protected Transform m_Camera;
    [SerializeField] protected Transform m_BarbieSpawnAnchor;
    [SerializeField] protected Animator m_Animator;
    [SerializeField] protected AnimationClip m_FTUXClip;
    [SerializeField] protected Light m_CharacterMainLight;
    [SerializeField] protected Renderer m_HighResHouseFront;

    //For Components
    [Header("Components")]
    [SerializeField] protected Transform m_BarbieHideAnchor;
    /// <summary>
    /// Used instead of this class's own timers when the tier service reports LOW for the intro
    /// feature.
    /// </summary>
    [SerializeField] protected ShowcaseLowEndFtuxController m_LowEndFtuxController;
    /// <summary>
    /// Parent for the instantiated intro video controller.
    /// </summary>
    [SerializeField] protected Transform m_IntroVideoControllerAnchor;

    /// <summary>
    /// Each header's times are counted from StartFtuxSequence. With the defaults the events run in
    /// this order: 4 reduced video and camera start, 7.5 camera to default, 9 slowdown, 10 stop
    /// transparency, 11 white fade, 11.8 video minimize, 14 wave, 15 zoom, 16 loading screen, 18
    /// end.
    /// </summary>
    [Header("1 - Reduced Video")]
    [SerializeField] protected float m_FtuxReduceVideoTime = FTUX_REDUCED_VIDEO_TIME;

    [Header("1.5 - Start Moving Camera")]
    [SerializeField] protected Transform m_FtuxCameraInitialAnchor;
    /// <summary>
    /// Defaults to the same 4 seconds as the reduced video, so the camera starts moving as the
    /// video shrinks.
    /// </summary>
    [SerializeField] protected float m_FtuxStartMovingCameraTime = FTUX_REDUCED_VIDEO_TIME;
    /// <summary>
    /// Speed multiplier applied when the paused camera resumes. The slowdown step later eases it
    /// toward m_CameraSlowdownTargetSpeedMultiplier.
    /// </summary>
    [SerializeField] protected float m_FtuxCameraMultiplier = 4f;
    [SerializeField] protected float m_FtuxCameraToFtuxStateDuration = 1.5f;

    /// <summary>
    /// Anchor the camera jumps to while the screen is covered by the white fade.
    /// </summary>
    [SerializeField] protected Transform m_CameraMovetoTargetTransform;
    [Header("2 - Camera Movement")]
    [SerializeField] protected float m_FtuxCameraToDefaultStateTime = 7.5f;
    [SerializeField] protected float m_FtuxCameraToDefaultDuration = 1f;

    [Header("3 - Camera Slowdown")]
    [SerializeField] protected float m_CameraSlowdownTime = 9f;
    [SerializeField] protected float m_CameraSlowdownDuration = 1.5f;
    /// <summary>
    /// With the defaults, the speed goes from 4x toward 0.5x, starting at 9 seconds with a
    /// 1.5-second duration.
    /// </summary>
    [SerializeField] protected float m_CameraSlowdownTargetSpeedMultiplier = 0.5f;

    [Header("4 - Camera Transition")]
    [SerializeField] protected float m_CameraMoveToTargetWaitTime = 11f;
    [SerializeField] protected float m_CameraMoveToTargetDuration = 5.5f;
    /// <summary>
    /// Start time of the zoom timer. The zoom's length is m_CameraZoomInDuration, passed to
    /// MoveToAnchor.
    /// </summary>
    [SerializeField] protected float m_CameraZoomInStartTime = 15f;

    /// <summary>
    /// Duration passed to MoveToAnchor when zooming to m_CameraZoomInTargetTransform.
    /// </summary>
    [SerializeField] protected float m_CameraZoomInDuration = 3f;
    [Header("5 - Camera Zoom In")]
    [SerializeField] protected Transform m_CameraZoomInTargetTransform;

    [Header("6 - Transition Out")]
    [SerializeField] protected float m_FadeOutTime = 16f;
    [SerializeField] protected float m_EndFtuxTime = 18f;

    [Header("7 - MISC factors")]
    [SerializeField] protected float m_HouseStopUpdatingTransparencyTime = 10f;
    [SerializeField] protected float m_BarbieWaveTime = 14f;
    /// <summary>
    /// Used for the white fade-in, for the restart time of the move-to-target timer and for the
    /// fade-out, so the jump lands exactly when the screen is fully white.
    /// </summary>
    [SerializeField] protected float m_ScreenFadeDuration = 0.3f;

    //------------------------------------------------------
    // Private Member Data - Objects
    //------------------------------------------------------ 
    protected Timer m_FTUXTimerBarbieWave = new Timer(0, false);
    /// <summary>
    /// The constructor value is replaced by m_FtuxReduceVideoTime in InitializeNonLowEndElements.
    /// </summary>
    protected Timer m_FTUXVideoReducedSizeTimer = new Timer(FTUX_REDUCED_VIDEO_TIME, false);

    protected Timer m_FTUXStartMovingCameraTimer = new Timer(0, false);
    protected Timer m_FtuxCameraToDefaultTimer = new Timer(0, false);
    protected Timer m_CameraSlowdownTimer = new Timer(0, false);
    /// <summary>
    /// Used twice: first it waits for m_CameraMoveToTargetWaitTime, then its callback restarts it
    /// with m_ScreenFadeDuration and a different OnDone.
    /// </summary>
    protected Timer m_CameraMoveToTargetTimer = new Timer(0, false);
    protected Timer m_CameraZoomInTimer = new Timer(0, false);

    /// <summary>
    /// Keeps its constructor time of 11.8 seconds, because only its pause handling and callback are
    /// set later.
    /// </summary>
    protected Timer m_FtuxVideoMinimizeTimer = new Timer(FTUX_INTRO_CLIP_DURATION, false);
    protected Timer m_HouseStopUpdatingTransparencyTimer = new Timer(0, false);
    protected Timer m_FadeOutTimer = new Timer(0, false);
    protected Timer m_EndFtuxTimer = new Timer(0, false);

    protected IntroVideoController m_IntroVideoController;
    /// <summary>
    /// Created in SetupBarbieCharacter and destroyed in OnFtuxEnded. The wave and show steps rely
    /// on it being set before the timers fire.
    /// </summary>
    protected InteractiveObject m_SpawnedBarbie; // Spawned Character Reference
    protected CharacterComponent m_SpawnedBarbieCharacterComponent;

    //------------------------------------------------------
    // Private Member Data - Primitives
    //------------------------------------------------------
    protected BDHTierSystemService.eFeatureStatus m_FtuxIntroFeatureStatus;

    /// <summary>
    /// Only touched by ClearPlayableGraph.
    /// </summary>
    private PlayableGraph m_PlayableGraph;

    //------------------------------------------------------
    // MonoBehaviour Methods
    //------------------------------------------------------
    protected void Update()
    {
        // Ticks every timer each frame. Their OnDone callbacks therefore run from inside this
        // method.
        m_FTUXTimerBarbieWave.Update();
        m_FTUXVideoReducedSizeTimer.Update();
        m_FTUXStartMovingCameraTimer.Update();
        m_FtuxCameraToDefaultTimer.Update();
        m_CameraSlowdownTimer.Update();
        m_CameraMoveToTargetTimer.Update();
        m_FtuxVideoMinimizeTimer.Update();
        m_HouseStopUpdatingTransparencyTimer.Update();
        m_CameraZoomInTimer.Update();
        m_FadeOutTimer.Update();
        m_EndFtuxTimer.Update();
    }

    protected void OnDestroy()
    {
        m_FTUXTimerBarbieWave.Stop();
        // The wave callback is the only one attached with +=, so it is removed with -=. The others
        // were assigned directly and are reset to null below.
        m_FTUXTimerBarbieWave.m_OnDone -= BarbieWave;
        m_FTUXTimerBarbieWave = null;

        // Clearing and nulling the lists and delegates leaves no references to this component's
        // methods or scene objects after destruction.
        m_ElementsToHide.Clear();
        m_ElementsToHide = null;

        if (m_FTUXVideoReducedSizeTimer != null)
        {
            m_FTUXVideoReducedSizeTimer.Stop();
            m_FTUXVideoReducedSizeTimer.m_OnDone = null;
        }

        if (m_FTUXStartMovingCameraTimer != null)
        {
            m_FTUXStartMovingCameraTimer.Stop();
            m_FTUXStartMovingCameraTimer.m_OnDone = null;
        }

        if (m_FtuxCameraToDefaultTimer != null)
        {
            m_FtuxCameraToDefaultTimer.Stop();
            m_FtuxCameraToDefaultTimer.m_OnDone = null;
        }

        if (m_CameraSlowdownTimer != null)
        {
            m_CameraSlowdownTimer.Stop();
            m_CameraSlowdownTimer.m_OnDone = null;
        }

        if (m_CameraMoveToTargetTimer != null)
        {
            m_CameraMoveToTargetTimer.Stop();
            m_CameraMoveToTargetTimer.m_OnDone = null;
        }

        if (m_CameraZoomInTimer != null)
        {
            m_CameraZoomInTimer.Stop();
            m_CameraZoomInTimer.m_OnDone = null;
        }

        if (m_HouseStopUpdatingTransparencyTimer != null)
        {
            m_HouseStopUpdatingTransparencyTimer.Stop();
            m_HouseStopUpdatingTransparencyTimer.m_OnDone = null;
        }

        if (m_FtuxVideoMinimizeTimer != null)
        {
            m_FtuxVideoMinimizeTimer.Stop();
            m_FtuxVideoMinimizeTimer.m_OnDone = null;
        }

        if (m_FadeOutTimer != null)
        {
            m_FadeOutTimer.Stop();
            m_FadeOutTimer.m_OnDone = null;
        }
        
        if (m_EndFtuxTimer != null)
        {
            m_EndFtuxTimer.Stop();
            m_EndFtuxTimer.m_OnDone = null;
        } 
    }

    //------------------------------------------------------
    // Showcase Mode Methods
    //------------------------------------------------------
    public override void Initialize(ShowcaseHouse showcaseHouse, UITouchHandler touchHandler)
    {
        base.Initialize(showcaseHouse, touchHandler);

        // The sequence only runs when the saved FTUX_GAMESCENE_DONE flag is false or absent
        // (default false). Otherwise setup stops here.
        bool isFirstTimePlaying = !SaveManager.Instance.Load("FTUX_GAMESCENE_DONE", false);
        
        if (!isFirstTimePlaying)
        {
            return;
        }
        
        // The device tier decides between the low-end controller and the full video-and-timer
        // sequence.
        m_FtuxIntroFeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.MAIN_MENU_FTUX_SEQUENCE);

        // If its a low end device, use low end FTUX sequence
        if(m_FtuxIntroFeatureStatus == BDHTierSystemService.eFeatureStatus.LOW)
        {
            // Turns off the base mode's room transparency updates for the whole low-end run. The
            // full path only turns them off later through a timer.
            m_UpdateRoomTransparency = false;
            m_LowEndFtuxController.Initialize(showcaseHouse, touchHandler);
        }
        else
        {
            InitializeNonLowEndElements();
        }
    }

    /// <summary>
    /// EnableMode
    /// </summary>
    /// <param name="snap">If set to <c>true</c> Enables the room instantly.</param>
    public override void EnableMode(bool snap = false)
    {
        base.EnableMode(snap);

        // For Android, disable back button
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.DISABLED);
        // Sets the global shader float _ReflectIntensity to zero for the intro.
        Shader.SetGlobalFloat("_ReflectIntensity", 0f);
        

        // FTUX Sequence
        // If its a low end device, use low end FTUX sequence
        if(m_FtuxIntroFeatureStatus == BDHTierSystemService.eFeatureStatus.LOW)
        {
            m_LowEndFtuxController.StartSequence();
        }
        else
        {
            StartFtuxSequence();
        }
    }

    /// <summary>
    /// Initialize the elements that aren't FTUX Low end
    /// </summary>
    protected void InitializeNonLowEndElements()
    {
        // Instantiate Intro Video Controller
        m_IntroVideoController = Instantiate(Resources.Load<IntroVideoController>(INTRO_VIDEO_CONTROLLER_PREFAB_PATH)) as IntroVideoController;
        // Parents the instantiated controller under the anchor, then resets its local transform
        // values with the extension method.
        m_IntroVideoController.transform.parent = m_IntroVideoControllerAnchor;
        m_IntroVideoController.transform.ResetLocalValues();

        // Timers
        // 1 - Move Barbie
        m_FTUXTimerBarbieWave.StartTime = m_BarbieWaveTime;
        m_FTUXTimerBarbieWave.IsHandlingPauseManager = true;
        // Configuration only. Nothing runs until StartFtuxSequence starts the timers.
        m_FTUXTimerBarbieWave.m_OnDone += BarbieWave;

        // 2 - Reduced Video Timer
        m_FTUXVideoReducedSizeTimer.IsHandlingPauseManager = true;
        m_FTUXVideoReducedSizeTimer.StartTime = m_FtuxReduceVideoTime;
        // Each step below pairs a serialized time with the callback that performs that step when
        // its timer completes.
        m_FTUXVideoReducedSizeTimer.m_OnDone = OnFtuxVideoReducedTimerDone;

        // 3 - Start moving camera
        m_FTUXStartMovingCameraTimer.IsHandlingPauseManager = true;
        m_FTUXStartMovingCameraTimer.StartTime = m_FtuxStartMovingCameraTime;
        m_FTUXStartMovingCameraTimer.m_OnDone = OnStartMovingCameraTimerDone;
        
        // 4 - Zoom out camera
        m_FtuxCameraToDefaultTimer.IsHandlingPauseManager = true;
        m_FtuxCameraToDefaultTimer.StartTime = m_FtuxCameraToDefaultStateTime;
        m_FtuxCameraToDefaultTimer.m_OnDone = OnFtuxCameraToDefaultTimerDone;

        // 5 - Slowdown moving camera
        m_CameraSlowdownTimer.IsHandlingPauseManager = true;
        m_CameraSlowdownTimer.StartTime = m_CameraSlowdownTime;
        m_CameraSlowdownTimer.m_OnDone = OnCameraSlowDownTimerDone;

        // 6 - Move camera to target
        m_CameraMoveToTargetTimer.IsHandlingPauseManager = true;
        m_CameraMoveToTargetTimer.StartTime = m_CameraMoveToTargetWaitTime;
        m_CameraMoveToTargetTimer.m_OnDone = OnCameraMoveToTargetTimerDone;

        // 7 - Zoom camera in
        m_CameraZoomInTimer.IsHandlingPauseManager = true;
        m_CameraZoomInTimer.StartTime = m_CameraZoomInStartTime;
        m_CameraZoomInTimer.m_OnDone = OnCameraZoomInTimerDone;

        // (Misc) Stop the room from updating transparency on Camera
        m_HouseStopUpdatingTransparencyTimer.IsHandlingPauseManager = true;
        m_HouseStopUpdatingTransparencyTimer.StartTime = m_HouseStopUpdatingTransparencyTime;
        m_HouseStopUpdatingTransparencyTimer.m_OnDone = OnHouseStopUpdatingTransparencyTimerDone;

        // 8 - Fade out
        m_FadeOutTimer.IsHandlingPauseManager = true;
        m_FadeOutTimer.StartTime = m_FadeOutTime;
        m_FadeOutTimer.m_OnDone = Fade;

        // 9 - FTUX Ended
        m_EndFtuxTimer.IsHandlingPauseManager = true;
        m_EndFtuxTimer.StartTime = m_EndFtuxTime;
        m_EndFtuxTimer.m_OnDone = OnFtuxEnded;

        // Video Controler timer - Meant to start the scaling down of video
        m_FtuxVideoMinimizeTimer.IsHandlingPauseManager = true;
        // No StartTime is set here, so minimizing happens at the constant 11.8 seconds.
        m_FtuxVideoMinimizeTimer.m_OnDone = OnFtuxVideoMinimizeTimerDone;
    }

    /// <summary>
    /// Triggers the FTUX sequence
    /// </summary>
    protected void StartFtuxSequence()
    {
        // Set the right Camera Path
        m_ShowcaseHouse.CameraHandler.SetBezierPath(ShowcaseCameraHandler.eBezierPathType.INTRO);
        // Switches the camera to the intro Bezier path and turns on the high-resolution house
        // front.
        m_HighResHouseFront.gameObject.SetActive(true);

        // Disable big list of elements
        for(int i = 0; i < m_ElementsToHide.Count; i++)
        {
            m_ElementsToHide[i].SetActive(false);
        }

        // Disables camera touch handling for the whole sequence.
        m_ShowcaseHouse.CameraHandler.IsHandlingTouch = false;
        // Spawned here, before any timer starts, because the show and wave callbacks dereference
        // the spawned character.
        SetupBarbieCharacter();

        m_IntroVideoController.SetEnabled(true);
        m_IntroVideoController.PlayIntro();

        // Places the camera at the initial anchor, then starts idle and pauses it at once, so it
        // stays still until OnStartMovingCameraTimerDone resumes it.
        m_ShowcaseHouse.CameraHandler.MoveToAnchor(m_FtuxCameraInitialAnchor, -1f);
        // Set camera to idle, but manually pause it
        m_ShowcaseHouse.CameraHandler.PlayIdle();
        m_ShowcaseHouse.CameraHandler.Pause();

        // Start the FTUX sequence
        m_FTUXVideoReducedSizeTimer.Start();
        m_FTUXStartMovingCameraTimer.Start();
        m_FtuxCameraToDefaultTimer.Start();
        m_CameraSlowdownTimer.Start();
        m_CameraMoveToTargetTimer.Start();
        m_CameraZoomInTimer.Start();
        m_HouseStopUpdatingTransparencyTimer.Start();
        m_FtuxVideoMinimizeTimer.Start();
        m_FTUXTimerBarbieWave.Start();

        m_FadeOutTimer.Start();
        m_EndFtuxTimer.Start();
    }

    // 9th timer
    protected void OnFtuxEnded()
    {
        // For Android, make sure you only go to kitchen scene and not quit game from Audition.
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.MAIN_MENU);

        // Destroy character
        m_SpawnedBarbie.StartDestruction(false);
        m_KitchenRoom.GoToGameScene();
    }

    // 8th timer
    protected void Fade()
    {
        // Fires at m_FadeOutTime to cover the screen before OnFtuxEnded changes scenes.
        ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenIntro();
    }

    // 1st timer
    protected void BarbieWave()
    {
        // Plays the WAVE_ALT trigger on the spawned character's animation controller.
        m_SpawnedBarbieCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE_ALT, true);
    }

    /// <summary>
    /// Sets up Barbieas part of FTUX sequence
    /// </summary>
    protected void SetupBarbieCharacter()
    {
        // Creates the character, marks it as a tray character and initializes it, then sets it up
        // as a UI character.
        m_SpawnedBarbie = CharacterData.InstantiateCharacter(GameEnums.eCharacters.RALVOVIK);
        m_SpawnedBarbieCharacterComponent = m_SpawnedBarbie.GetInteractiveComponent<CharacterComponent>();
        m_SpawnedBarbieCharacterComponent.IsTrayCharacter = true;
        m_SpawnedBarbie.Initialize();
        m_SpawnedBarbieCharacterComponent.SetAsUICharacter();

        // Put it in Hide Position
        m_SpawnedBarbie.transform.parent = m_BarbieHideAnchor;
        m_SpawnedBarbie.transform.localPosition = Vector3.zero;
        m_SpawnedBarbie.transform.localEulerAngles = Vector3.zero;

        // Set Character Lights
        CharacterComponent barbieCharacterComponent = m_SpawnedBarbie.GetInteractiveComponent<CharacterComponent>();
        // Lights the character from the encoded direction and color of m_CharacterMainLight.
        barbieCharacterComponent.SetLighting(
            LightEncoderHelper.EncodeLightDirection(m_CharacterMainLight),
            LightEncoderHelper.EncodeLightColor(m_CharacterMainLight),
            false);

        // Turns shadow casting off for the character.
        barbieCharacterComponent.CharacterCustomizations.UpdateShadowStatus(ShadowCastingMode.Off);
    }

    protected void ShowBarbieCharacter()
    {
        // Called when the camera returns to its default state. The character is reparented with a
        // zero local pose, so the spawn anchor alone sets where it appears.
        m_SpawnedBarbie.transform.parent = m_BarbieSpawnAnchor;
        m_SpawnedBarbie.transform.localPosition = Vector3.zero;
        m_SpawnedBarbie.transform.localEulerAngles = Vector3.zero;
    }
        
    //------------------------------------------------------
    // Event Method Triggers
    //------------------------------------------------------
    protected void OnFtuxVideoReducedTimerDone()
    {
        // Shrinks the intro video and removes the letterbox borders at the same moment.
        m_IntroVideoController.TransitionToReducedSize();
        m_IntroVideoController.SetLetterBoxBordersActive(false);
    }

    protected void OnStartMovingCameraTimerDone()
    {
        // Resumes the camera that StartFtuxSequence paused, applies the fast multiplier and eases
        // into the FTUX camera state.
        m_ShowcaseHouse.CameraHandler.Resume();
        m_ShowcaseHouse.CameraHandler.SetCameraMovementSpeedMultiplier(m_FtuxCameraMultiplier);
        m_ShowcaseHouse.CameraHandler.SetCameraToFtuxState(m_FtuxCameraToFtuxStateDuration);
    }

    protected void OnFtuxCameraToDefaultTimerDone()
    {
        // Returns the camera to its default state over m_FtuxCameraToDefaultDuration and reveals
        // the character.
        m_ShowcaseHouse.CameraHandler.SetCameraToDefaultState(m_FtuxCameraToDefaultDuration);
        ShowBarbieCharacter();
    }

    protected void OnCameraSlowDownTimerDone()
    {
        // Passes m_CameraSlowdownDuration as the second argument, unlike the single-argument speed
        // change made when the camera starts moving.
        m_ShowcaseHouse.CameraHandler.SetCameraMovementSpeedMultiplier(m_CameraSlowdownTargetSpeedMultiplier, m_CameraSlowdownDuration);
    }

    protected void OnCameraMoveToTargetTimerDone()
    {
        // First half of a two-step cut: cover the screen with a white fade-in here, then reuse
        // this same timer to wait for the fade to finish.
        ApplicationServices.Instance.LoadingScreenService.PlayWhiteScreenFadeIn(false, m_ScreenFadeDuration);

        // Now wait until fade is done to actually move the camera
        // Start a new timer to move camera once fade happens
        m_CameraMoveToTargetTimer.StartTime = m_ScreenFadeDuration;

        // Add a function to call when done, and start the countdown
        m_CameraMoveToTargetTimer.m_OnDone = OnCameraFadeOutTimerDone;
        // The timer is restarted from inside its own OnDone. The new callback replaces this one,
        // so it fires only once more.
        m_CameraMoveToTargetTimer.Start();
    }

    /// <summary>
    /// This happens when the screen is faded out. Now camera can be repositioned
    /// </summary>
    protected void OnCameraFadeOutTimerDone()
    {
        // Pauses the camera and moves it to m_CameraMovetoTargetTransform with -1 as the duration,
        // then fades the white screen back out over the same duration.
        m_ShowcaseHouse.CameraHandler.Pause();
        m_ShowcaseHouse.CameraHandler.MoveToAnchor(m_CameraMovetoTargetTransform, -1f);
        ApplicationServices.Instance.LoadingScreenService.PlayWhiteScreenFadeOut(false, m_ScreenFadeDuration);
    }

    protected void OnCameraZoomInTimerDone()
    {
        // Pauses the camera's path motion so the timed move to the zoom target is the only camera
        // movement.
        m_ShowcaseHouse.CameraHandler.Pause();
        m_ShowcaseHouse.CameraHandler.MoveToAnchor(m_CameraZoomInTargetTransform, m_CameraZoomInDuration);
    }

    protected void OnHouseStopUpdatingTransparencyTimerDone()
    {
        // Clears the base mode's transparency update flag from the 10-second mark onward.
        m_UpdateRoomTransparency = false;
    }

    protected void OnFtuxVideoMinimizeTimerDone()
    {
        // Runs at the constant intro-clip duration, not at a serialized time.
        m_IntroVideoController.TransitionToMinimized();
    }

    private void ClearPlayableGraph()
    {
        // The graph is destroyed only when valid, so one that was never created or was already
        // destroyed is skipped.
        if(m_PlayableGraph.IsValid())
        {
            m_PlayableGraph.Destroy();
        }
    }
}
