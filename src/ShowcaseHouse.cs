using System;
using System.Collections.Generic;
using System.Linq;
using Landano.Advertisements;
using UnityEngine;

/// <summary>
/// Handles interactions in the showcase house.
/// </summary>
[ExecuteInEditMode]
public class ShowcaseHouse : MonoBehaviour
{
    /// <summary>
    /// Class to modify the fade of objects that are based on a distance from camera.
    /// </summary>
    [System.Serializable]
    public class FadeTree
    {
        public Transform Position; // Transform of the tree
        public Renderer Renderer; // Renderer found in the tree's children

        public FadeTree(Transform position, Renderer renderer)
        {
            Position = position;
            Renderer = renderer;
        }
    }

    #region Constants
    private const string LIFE_EVENT_ELEMENT_FOLDER_PATH = "Prefabs/MainMenu/LifeEventElements";

    /// <summary>
    /// Tree fade distances are measured from the camera to the tree; fading starts at 90 units and
    /// the tree is fully transparent by 65, so the start value is larger than the end value.
    /// </summary>
    private const float START_TREE_FADE_DISTANCE = 90f;
    private const float END_TREE_FADE_DISTANCE = 65f;
    /// <summary>
    /// Declared here but no code in this class uses it; FTUX timing is left to the FTUX mode.
    /// </summary>
    private const float FTUX_ROTATION_DURATION = 5.75f;
    /// <summary>
    /// The first hint fires after 8 seconds of idling, and each screen touch resets the wait to
    /// this value.
    /// </summary>
    private const float INITIAL_INACTIVITY_TIME = 8f;
    /// <summary>
    /// Once a hint has played, the next one waits this long. The same value is passed to the
    /// voice-over call.
    /// </summary>
    private const float INACTIVITY_TIME = 30f;
    #endregion

    #region Variables
    [SerializeField]
    protected List<ShowcaseRoom> m_ShowcaseRooms;

    [SerializeField]
    protected List<PulseUIAnimation> m_PulseHints;

    [SerializeField]
    protected UITouchHandler m_CameraTouchHandler;

    [SerializeField]
    protected Transform m_CameraVector;

    /// <summary>
    /// These thresholds are dot products between the camera forward and a room's facing vectors.
    /// The start value is higher than the end value, so rooms fade as the room turns further away
    /// from the camera.
    /// </summary>
    [SerializeField]
    protected float m_VanishTresholdStart = -0.4f;

    [SerializeField]
    protected float m_VanishTresholdEnd = -0.8f;

    [SerializeField]
    protected List<FadeTree> m_FadeTrees;

    [SerializeField]
    protected float m_StartTreeFadeDistance = START_TREE_FADE_DISTANCE;

    [SerializeField]
    protected float m_EndTreeFadeDistance = END_TREE_FADE_DISTANCE;

    [SerializeField]
    protected ShowcaseMode m_FTUXMode;

    [SerializeField]
    protected ShowcaseMode m_IdleMode;

    [SerializeField]
    protected ShowcaseMode m_SnappingMode;

    [SerializeField]
    protected ShowcaseDailyGiftMode m_DailyGiftMode;

    [SerializeField]
    protected ShowcaseLifeEventUpsellMode m_LifeEventUpsellMode;

    [SerializeField]
    protected ShowcaseUpsellMode m_UpsellMode;

    [SerializeField]
    protected ShowcaseCameraHandler m_CameraHandler;

    protected Transform m_CurrentLifeEventElementTransform;

    private Camera m_MainMenuCamera;

    protected MainMenuView m_MainMenuView;

    [Header("Life Event Dependent Elements")]
    [SerializeField]
    protected List<MainMenuLifeEventData> m_LifeEventElementsData = new List<MainMenuLifeEventData>();

    private ShowcaseMode m_CurrentShowcaseMode;

    /// <summary>
    /// The timer only runs while the idle mode is current. It counts down only after Initialize
    /// starts it outside the FTUX.
    /// </summary>
    private Timer m_InactivityTimer = new Timer(INITIAL_INACTIVITY_TIME, false);

    private bool m_IsInFTUX;

    private Action m_OnComingSoonRoomTapped;
    private bool m_DisableRoomTapped;
    #endregion

    #region Properties
    public ShowcaseMode CurrentShowcaseMode { get { return m_CurrentShowcaseMode; } set { m_CurrentShowcaseMode = value; } }
    public ShowcaseMode DailyGiftMode { get { return m_DailyGiftMode; } }
    public ShowcaseCameraHandler CameraHandler { get { return m_CameraHandler; } }

    /// <summary>
    /// Removing before adding keeps each handler subscribed at most once, so a repeated
    /// subscription does not raise the event twice.
    /// </summary>
    public event Action OnComingSoonRoomTapped { add { if (value != null) { m_OnComingSoonRoomTapped -= value; m_OnComingSoonRoomTapped += value; } } remove { if (value != null) { m_OnComingSoonRoomTapped -= value; } } }

    public bool AllowUIButtonTouches
    {
        // Button touches are allowed only while the idle mode is the current mode. A null mode
        // blocks them as well.
        get { return m_CurrentShowcaseMode != null && m_CurrentShowcaseMode == m_IdleMode; }
    }

    public bool DisableRoomTapped
    {
        set { m_DisableRoomTapped = value; }
    }

    public MainMenuView MainMenuView
    {
        get { return m_MainMenuView; }
    }
    #endregion

    #region MonoBehaviour Methods
    protected void Update()
    {
        // No work needes to be done in editor if not playing.
        if (!Application.isPlaying)
        {
            return;
        }

        // The current mode is null or if allowed to update transparency, then update room and tree transparency.
        if (m_CurrentShowcaseMode == null || m_CurrentShowcaseMode.UpdateMainMenuTransparency)
        {
            CheckRoomTransparency();
            CheckTreeTransparency();
        }

        // The inactivity countdown only advances in idle mode, so hints never fire during the
        // FTUX, snapping or the upsell and gift modes.
        if (m_CurrentShowcaseMode != null && m_CurrentShowcaseMode is ShowcaseIdleMode)
        {
            m_InactivityTimer.Update();
        }
    }

    protected void OnDestroy()
    {
        if (m_CameraHandler != null)
        {
            m_CameraHandler.CleanUp();
        }

        if (m_CameraTouchHandler != null)
        {
            m_CameraTouchHandler.m_ScreenDraggedDelegate = null;
            m_CameraTouchHandler.m_ScreenTouchDownDelegate = null;
        }

        if (m_PulseHints != null)
        {
            m_PulseHints.Clear();
            m_PulseHints = null;
        }

        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.Stop();
            m_InactivityTimer.m_OnDone -= StartHint;
            m_InactivityTimer = null;
        }

        // These materials are only per-instance copies in play mode, because Initialize made them.
        // Destroying them in the editor would remove the shared assets.
        if (Application.isPlaying)
        {
            for (int i = 0; i < m_FadeTrees.Count; i++)
            {
                Destroy(m_FadeTrees[i].Renderer.material);
            }
        }

        // Handlers are dropped only after the timer and trees are torn down; nothing here raises
        // the event during that teardown.
        m_OnComingSoonRoomTapped = null;

        if (m_CurrentLifeEventElementTransform != null)
        {
            Destroy(m_CurrentLifeEventElementTransform.gameObject);
            m_CurrentLifeEventElementTransform = null;
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Initializes the house data as well as the mode data.
    /// </summary>
    public void Initialize(MainMenuView mainMenuView, string lastView = "")
    {
        m_MainMenuView = mainMenuView;

        // Reflection intensity is set to 1 because on android that's the lowest we can go before seeing green pixels
        // After using iOS, it's been observed that lower values look better
        Shader.SetGlobalFloat("_ReflectIntensity", 1.0f);

        // Initialize input related components
        m_CameraTouchHandler.Initialize(false);
        m_CameraTouchHandler.ActivateTouch();
        // Any screen touch resets the inactivity countdown to the shorter initial delay.
        m_CameraTouchHandler.m_ScreenTouchDownDelegate += ReStartHint;

        // Initialize the modes.
        m_CameraHandler.Initialize(this, m_CameraTouchHandler);
        m_IdleMode.Initialize(this, m_CameraTouchHandler);
        m_SnappingMode.Initialize(this, m_CameraTouchHandler);
        m_FTUXMode.Initialize(this, m_CameraTouchHandler);
        m_LifeEventUpsellMode.Initialize(this, m_CameraTouchHandler);
        m_DailyGiftMode.Initialize(this, m_CameraTouchHandler);
        m_UpsellMode.Initialize(this, m_CameraTouchHandler);
        m_UpsellMode.LastView = lastView;
        m_DailyGiftMode.LastView = lastView;

        // Initialize Rooms
        for (int i = 0; i < m_ShowcaseRooms.Count; i++)
        {
            m_ShowcaseRooms[i].Initialize(OnRoomTapped);
        }

        // Initialize the elements that depend on the current life event
        InitializeLifeEventElements();

        // Get the reference to the camera
        m_MainMenuCamera = CameraManager.Instance["MainMenuCamera"];

        // Since we need to fade in and out objects, their shaders need to be different for each instance, so create new materials where needed.
        for (int i = 0; i < m_FadeTrees.Count; i++)
        {
            // Each tree gets its own material copy so that setting _Transparency on one tree does
            // not fade every tree sharing that material. OnDestroy releases these copies.
            m_FadeTrees[i].Renderer.material = new Material(m_FadeTrees[i].Renderer.material);
        }

        // Current Mode
        m_IsInFTUX = !FTUXService.IsMainMenuFTUXDone;
        if (!m_IsInFTUX)
            CameraHandler.PlayIdle(true);

        // Coming back from either store overrides the FTUX and forces the daily gift mode, even
        // when the main menu FTUX is not done yet.
        m_CurrentShowcaseMode = m_IsInFTUX ? m_FTUXMode : m_DailyGiftMode;

        if (FlowManager.Instance.LastActiveViewKey == "STORE" || FlowManager.Instance.LastActiveViewKey == "SINGLE_PACK_STORE")
        {
            m_CurrentShowcaseMode = m_DailyGiftMode;
        }

        // After the game scene, the mode is enabled only when the loading screen has hidden, and
        // touches are re-enabled there too. Otherwise the mode starts at once under a white screen
        // fade.
        if (FlowManager.Instance.LastActiveViewKey == "GAME_SCENE")
        {
            FlowManager.Instance.OnLoadingScreenHidden += OnLoadingScreenOutroDone;
            ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenOutro();
        }
        else
        {
            m_CurrentShowcaseMode.EnableMode(true);
            ApplicationServices.Instance.LoadingScreenService.PlayWhiteScreenFadeIn(true, -1.0f);
            // Listen to an event so that we can start the white screen fade out when the white screen is fully visible.
            ApplicationServices.Instance.LoadingScreenService.m_OnWhiteScreenFadeOutDone += OnWhiteScreenFadeOutDone;
            ApplicationServices.Instance.LoadingScreenService.PlayWhiteScreenFadeOut(false, -1.0f);
        }

        // Activate timer that plays jiggles
        if (!m_IsInFTUX)
        {
            m_InactivityTimer.IsHandlingPauseManager = true;
            m_InactivityTimer.m_OnDone += StartHint;
            m_InactivityTimer.Start();
        }
    }

    /// <summary>
    /// Updates the lights on the showcase house rooms.
    /// </summary>
    /// <param name="lightData"></param>
    public void UpdateLightsOnRooms(MainMenuVFXHandler.LightData lightData)
    {
        for (int i = 0; i < m_ShowcaseRooms.Count; i++)
        {
            m_ShowcaseRooms[i].UpdateLighting(lightData);
        }
    }

    /// <summary>
    /// Sets the list of fading objects (trees) in the house.
    /// </summary>
    public void UpdateFadingObjects(List<Transform> fadingObjects)
    {
        // Clear previous list.
        m_FadeTrees.Clear();

        for (int i = 0; i < fadingObjects.Count; i++)
        {
            var renderer = fadingObjects[i].GetComponentInChildren<Renderer>();

            // Objects without a Renderer in their children are skipped, since their fade could not
            // be applied.
            if (renderer != null)
            {
                m_FadeTrees.Add(new FadeTree(fadingObjects[i], renderer));
            }
        }
    }

    /// <summary>
    /// Sets all the room buttons to be active or non-interactible
    /// </summary>
    /// <param name="setActive">Set state for the room's buttons</param>
    public void SetShowcaseRoomsButtonActive(bool setActive)
    {
        for (int i = 0; i < m_ShowcaseRooms.Count; ++i)
        {
            if (m_ShowcaseRooms[i] != null)
            {
                m_ShowcaseRooms[i].SetUIButtonActive(setActive);
            }
        }
    }

    public void PauseDailyGiftTimer()
    {
        m_DailyGiftMode.PauseTimer();
    }

    public void ResumeDailyGiftTimer()
    {
        m_DailyGiftMode.ResumeTimer();
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Goes through all life events dependent elements and applies the relevant one.
    /// </summary>
    protected void InitializeLifeEventElements()
    {
        bool hasAppliedData = false;
        MainMenuLifeEventData defaultData = null;

        for (int i = 0; i < m_LifeEventElementsData.Count; ++i)
        {
            MainMenuLifeEventData lifeEventData = m_LifeEventElementsData[i];
            // An entry counts as the default if any of its IDs is NONE. If several entries are
            // defaults, the last one wins.
            for (int j = 0; j < lifeEventData.LifeEventIDs.Count; ++j)
            {
                // Store the data that pertains to none, that way, it could be used if no data is applied.
                if (lifeEventData.LifeEventIDs[j] == Pelsavia.LifeEvents.LifeEvent.LifeEventID.NONE)
                {
                    defaultData = lifeEventData;
                    break;
                }
            }
            // When data is currently applicable, apply that data and break the loop.
            if (lifeEventData.IsDataCurrentlyApplicable())
            {
                m_CurrentLifeEventElementTransform = lifeEventData.ApplyData(LIFE_EVENT_ELEMENT_FOLDER_PATH, transform);
                hasAppliedData = true;
                break;
            }
        }

        // If we haven't applied anything and we found default element data, then apply that.
        if (!hasAppliedData && defaultData != null)
        {
            m_CurrentLifeEventElementTransform = defaultData.ApplyData(LIFE_EVENT_ELEMENT_FOLDER_PATH, transform);
        }
    }

    /// <summary>
    /// Once the loading screen outro is done, enable the current mode.
    /// </summary>
    protected void OnLoadingScreenOutroDone()
    {
        FlowManager.Instance.OnLoadingScreenHidden -= OnLoadingScreenOutroDone;
        // This also unsubscribes from the outro-done event, even though this class subscribes only
        // to OnLoadingScreenHidden.
        ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= OnLoadingScreenOutroDone;

        // Allow touch at this point in the transition.
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;

        m_CurrentShowcaseMode.EnableMode(true);

        // Attempt to trigger a memory warning popup if necessary
        TryTriggerMemoryWarningPopup();
    }

    /// <summary>
    /// Once we're done fading out the white screen, allow touches.
    /// </summary>
    protected void OnWhiteScreenFadeOutDone()
    {
        ApplicationServices.Instance.LoadingScreenService.m_OnWhiteScreenFadeOutDone -= OnWhiteScreenFadeOutDone;
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;

        // Attempt to trigger a memory warning popup if necessary
        TryTriggerMemoryWarningPopup();
    }

    /// <summary>
    /// Checks the transparency of the rooms based on their vector(infact there can be multiple) and the main camera's vector.
    /// </summary>
    protected void CheckRoomTransparency()
    {
        for (int i = 0; i < m_ShowcaseRooms.Count; i++)
        {
            var showcaseRoom = m_ShowcaseRooms[i];

            // Get all the vector renderer pairs for the room.
            List<ShowcaseRoom.VectorsRenderersPair> vectorRenderPairList = showcaseRoom.VectorsRenderersPairList;

            bool hasFurnitureBeingFurnished = false;

            // Go through every vector renderer pair, find the room vector that is facing towards the camera the last
            // and use that for determining transparency for the related furnishings only.
            for (int j = 0; j < vectorRenderPairList.Count; j++)
            {
                var vectorRendererPair = vectorRenderPairList[j];

                // Keeps the smallest dot product, starting from 1, which is
                // the maximum. It picks the vector facing most opposite the camera forward. With
                // no vectors, it stays at 1 and the pair stays fully opaque.
                float smallestDot = 1.0f;

                // Get the vector that is facing towards the camera the most.
                foreach (var vector in vectorRendererPair.m_DirectionalVectors)
                {
                    var dot = Vector3.Dot(m_CameraVector.forward, vector.forward);
                    smallestDot = dot < smallestDot ? dot : smallestDot;
                }

                // Get the transparency value for the room from the found smallest dot.
                float transparency = GetTransparency(smallestDot, m_VanishTresholdStart, m_VanishTresholdEnd);

                // Update the transparency.
                vectorRendererPair.UpdateTransparency(transparency);

                // Room should be disabled only if transparency value is set to 1, else must be rendered.
                if (transparency != 1.0f)
                {
                    hasFurnitureBeingFurnished = true;
                }
            }

            // Only enable or disable furniture once instead of doing it in the loop above.
            if (hasFurnitureBeingFurnished)
            {
                showcaseRoom.EnableFurniture();
            }
            else
            {
                showcaseRoom.DisableFurniture();
            }
        }
    }

    /// <summary>
    /// Calculates the transparency of an object based on a specified treshold values and the dot product value.
    /// </summary>
    /// <param name="dotProductValue">Dot product value.</param>
    /// <param name="startTreshhold">Start treshold.</param>
    /// <param name="endThreshhold">End threshold.</param>
    protected float GetTransparency(float dotProductValue, float startTreshhold, float endThreshhold)
    {
        // This maps start to 0 and end to 1, then inverts the result. With start -0.4 and end
        // -0.8, a dot of -0.6 gives 0.5, so the return is 0.5. A dot of 0 or more returns 1, and a
        // dot of -0.8 or less returns 0. If start equals end, this divides by zero.
        float transparency = (dotProductValue - startTreshhold) / (endThreshhold - startTreshhold);

        transparency = Mathf.Clamp(transparency, 0, 1);

        return 1 - transparency;
    }

    /// <summary>
    /// Checks the transparency of the trees based on the distance between main camera and the tree.
    /// </summary>
    protected void CheckTreeTransparency()
    {
        if (m_MainMenuCamera != null)
        {
            foreach (var fadeData in m_FadeTrees)
            {
                var distance = Vector3.Distance(m_MainMenuCamera.transform.position, fadeData.Position.position);
                var transparency = GetTransparency(distance, m_StartTreeFadeDistance, m_EndTreeFadeDistance);
                fadeData.Renderer.material.SetFloat("_Transparency", transparency);

                // Trees that are fully faded are deactivated so they stop rendering, and they are
                // reactivated as soon as any visibility returns. The _Transparency value is still
                // written while they are inactive.
                if (transparency == 0 && fadeData.Renderer.gameObject.activeSelf)
                {
                    fadeData.Renderer.gameObject.SetActive(false);
                }
                else if (transparency > 0 && !fadeData.Renderer.gameObject.activeSelf)
                {
                    fadeData.Renderer.gameObject.SetActive(true);
                }
            }
        }
    }

    protected void StartHint()
    {
        VOController.PlayVoiceOver("MAINMENU_CALL_TO_ACTION", null, INACTIVITY_TIME, string.Empty, null, false);

        for (int i = 0; i < m_PulseHints.Count; i++)
        {
            m_PulseHints[i].Play();
        }

        // Restart the inactivity timer so we can start playing the hint again.
        m_InactivityTimer.Start(INACTIVITY_TIME);
    }

    protected void ReStartHint(Vector2 area)
    {
        m_InactivityTimer.Start(INITIAL_INACTIVITY_TIME);
    }
    #endregion

    #region Event Handlers
    private void OnRoomTapped(ShowcaseRoom roomTapped)
    {
        // Only allow room tapping on the Main Menu View, this is to prevent an issue when the player tapped the space office
        // Because it needed to reconfigure the object states during its loading screen outro, the player is still able to tap on
        // the rooms
        if (FlowManager.Instance.CurrentView.Key != "MAIN_MENU")
            return;

        // Can't tap if we are not in the main idle mode.
        if (m_CurrentShowcaseMode == m_IdleMode && !m_DisableRoomTapped && !Landano.Advertisements.AdvertisementHelper.IsAttemptingToShowAd)
        {
            // A room locked by a disabled platform feature raises the coming-soon event instead of
            // reaching the mode.
            if (IsRoomLockedByFeature(roomTapped.RoomID))
            {
                if (m_OnComingSoonRoomTapped != null)
                {
                    m_OnComingSoonRoomTapped();
                }
            }
            else
                m_CurrentShowcaseMode.OnRoomTapped(roomTapped);
        }
    }

    private bool IsRoomLockedByFeature(string roomId)
    {
        foreach (var featurePair in GameConstants.HouseInfo.ROOM_IDS_BY_FEATURE)
        {
            // A room is locked if any feature that lists it is disabled, even when other features
            // listing it are enabled.
            if (featurePair.Value.Contains(roomId) && ApplicationServices.Instance.FeatureByPlatformService.GetFeatureState(featurePair.Key) == FeatureByPlatformService.eFeatureState.DISABLED)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// If the device is running on a platform where memory is restricted and they don't have sufficient disk space,
    /// trigger a memory warning popup
    /// </summary>
    private void TryTriggerMemoryWarningPopup()
    {
        NativeMemoryWarning memoryWarningController = new NativeMemoryWarning();

        // The popup only shows once loading is complete. Both the white-screen and outro paths
        // call this, but it fires only if the status is COMPLETE at that moment.
        if (!memoryWarningController.HasSufficientDiskSpace() && !ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LoadingScreenService != null &&
            ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.NONE)
        {
            memoryWarningController.TriggerMemoryPopup();
        }
    }
    #endregion
}
