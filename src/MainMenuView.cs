/*
 * Runs the main menu screen. On load it stores the incoming parameters, moves the audio listener
 * to this view, starts music and ambience, wires the settings and store buttons by FTUX and VIP
 * state, and starts the showcase house. On open it disables the Android back button, binds to
 * more-apps events and, after the first run, starts a timer that later gives the back button its
 * main-menu type. Focus changes move the audio listener between this view and the GUI camera and
 * pause or resume the daily gift timer. The store runs from the button through a loading-screen
 * intro into LaunchStore, and can then trigger HideMainMenu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Landano.Advertisements;
using TelraTia.AgeGates;
using TelraTia.MoreApps;
using Pelsavia.LifeEvents;

public class MainMenuView : View
{
    #region Properties

    private const string OPEN_STORE_POPUP = "GO_TO_STORE_POPUP";
    private const string OPEN_STORE_LOADING = "GO_TO_STORE_LOADING";

    /// <summary>
    /// UpdateStoreIcon picks the WITH_SUBSCRIPTION pair when
    /// BDHPackAvailability.SubscriptionEnabled is true and the NO_SUBSCRIPTION pair otherwise.
    /// </summary>
    private const string BUTTON_UP_STORE_NO_SUBSCRIPTION = "Store_Basic_Up";
    private const string BUTTON_DOWN_STORE_NO_SUBSCRIPTION = "Store_Basic_Down";
    private const string BUTTON_UP_STORE_WITH_SUBSCRIPTION = "Store_Up";
    private const string BUTTON_DOWN_STORE_WITH_SUBSCRIPTION = "Store_Down";
    /// <summary>
    /// Seconds before EnableBackButton runs. The timer is ticked from this view's Update, so the
    /// delay counts only frames in which this component updates.
    /// </summary>
    private const float BACK_BUTTON_TIMER_ACTIVE_DELAY = 3f;

    [SerializeField]
    protected MainMenuVFXHandler m_MainMenuMaterialHandler;
    [SerializeField]
    protected ShowcaseHouse m_ShowcaseHouse;

    [SerializeField]
    protected Transform m_ContainerUI;

    [SerializeField]
    protected UIButton m_SettingButton;
    [SerializeField]
    protected UIButton m_StoreButton;
    [SerializeField]
    protected AlriLix m_StoreSprite;
    [SerializeField]
    protected LocalizedText m_VIPTextMesh;
    [SerializeField]
    protected EliteUIPanel m_SettingsPanel;
    [SerializeField]
    protected EliteUIPanel m_StorePanel;
    [SerializeField]
    protected EliteUIPanel m_GiftTimerPanel;

    [SerializeField]
    [Header("Scene Looks")]
    protected Material m_SkyBox;
    [SerializeField]
    protected Light m_Light;

    [SerializeField]
    [Header("Audio Properties")]
    protected AudioListener m_MainMenuAudioListener;

    /// <summary>
    /// Passed to the store under "STORE_LOADED_ACTION_KEY". HideMainMenu adds itself just before
    /// the store opens and removes itself when it runs, so each launch hides the menu once.
    /// </summary>
    protected Action m_OnStoreLoaded = null;

    /// <summary>
    /// Taken from the "UpsellBannerGoingToStore" parameter in GainFocus. While true, both button
    /// handlers return at once, room taps are turned off and the back button stays DISABLED.
    /// </summary>
    private bool m_UIButtonsDisabled = false;

    /// <summary>
    /// Holds the parameters from OnViewLoaded. InitializeAndStartShowcaseMode reads "FROM" from
    /// here, so it must be assigned before Init runs.
    /// </summary>
    private Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

    /// <summary>
    /// Created in OnViewOpened only after the main-menu FTUX has played. EnableBackButton or
    /// OnDestroy sets it back to null.
    /// </summary>
    private Timer m_BackButtonTimer = null;

    /// <summary>
    /// Only listed life events get their own main-menu track. GetMainMenuMusic uses the default
    /// track for every other event.
    /// </summary>
    private readonly static Dictionary<LifeEvent.LifeEventID, string> LIFE_EVENT_TO_MAIN_MENU_MUSIC_DICTIONARY =
        new Dictionary<LifeEvent.LifeEventID, string>()
    {
        { LifeEvent.LifeEventID.CANDLE_NIGHT, "BDH_Music_MainMenuWinter" },
    };

    public ShowcaseHouse ShowcaseHouse { get { return m_ShowcaseHouse; } }

    #endregion

    #region Public Methods

    /// <summary>
    /// After the base close, the back button goes back to DEFAULT. This undoes the DISABLED or
    /// MAIN_MENU type that this view set.
    /// </summary>
    public override void CloseView(Dictionary<string, object> parameters)
    {
        base.CloseView(parameters);

        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(
            AndroidBackButtonService.eBackButtonType.DEFAULT);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Each subscription made in OnViewOpened and Init is undone here. The MoreAppsManager
    /// singleton is checked with IsInstanceNull first, so teardown does not touch a missing
    /// instance.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (!MoreAppsManager.IsInstanceNull)
        {
            MoreAppsManager.Instance.OnMoreAppsFinished -= MoreAppsClosed;
            MoreAppsManager.Instance.OnMoreAppsOpening -= MoreAppsOpening;
        }

        if (m_ShowcaseHouse != null)
        {
            m_ShowcaseHouse.OnComingSoonRoomTapped -= OnComingSoonRoomTapped;
        }

        if (m_BackButtonTimer != null)
        {
            // Detaches EnableBackButton before the timer is dropped, so the timer keeps no
            // reference back into this view.
            m_BackButtonTimer.m_OnDone = null;
            m_BackButtonTimer = null;
        }

        BDHPackAvailability.OnPackAvailabilityUpdated -= OnPackAvailabilityUpdated;

        m_Parameters = null;
    }

    protected void Update()
    {
        // The timer is null before OnViewOpened creates it and after EnableBackButton finishes, so
        // it is ticked only in between.
        if (m_BackButtonTimer != null)
        {
            m_BackButtonTimer.Update();
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        // Stored before HandleFromModeUpsell and Init, because InitializeAndStartShowcaseMode
        // reads "FROM" from m_Parameters.
        m_Parameters = parameters;
        HandleFromModeUpsell(m_Parameters);

        ApplicationServices.Instance.UpdateLifeEventService();
        ApplicationServices.Instance.UpdateSeedSpotlightService();

        // The GUI camera listener is turned off before this view's listener is turned on.
        // LoseFocus and OnSettingsAgeGateSuccess swap them back.
        CameraManager.Instance.SetGUICameraAudioListenerStatus(false);
        m_MainMenuAudioListener.enabled = true;

        // Used as the crossfade flag. Coming back from "GAME_SCENE" fades into the menu music, and
        // any other previous view switches to it without a transition.
        bool isFromGame = FromViewKey == "GAME_SCENE";
        TryPlayMainMenuMusic(isFromGame);

        CellHelper.RePopulateCellPool();
        Resources.UnloadUnusedAssets();

        // Init wires the buttons and starts the showcase house. InitAmbience then sets the skybox
        // and starts the ambience loop only if it is not already playing.
        Init();
        InitAmbience();
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        // The back button is DISABLED until the timer ends. On a first run no timer is made, so it
        // stays DISABLED until GainFocus or CloseView changes it.
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(
            AndroidBackButtonService.eBackButtonType.DISABLED);

        // MoreApps Binding
        MoreAppsManager.Instance.OnMoreAppsFinished += MoreAppsClosed;
        MoreAppsManager.Instance.OnMoreAppsOpening += MoreAppsOpening;

        // The flag loads as false when it was never saved, so a first-run player gets neither the
        // timer nor the more-apps button here.
        if (SaveManager.Instance.Load("FTUX_MAIN_MENU_PLAYED", false))
        {
            m_BackButtonTimer = new Timer(BACK_BUTTON_TIMER_ACTIVE_DELAY);
            m_BackButtonTimer.m_OnDone += EnableBackButton;
            m_BackButtonTimer.Start();

            // The as cast gives null both for no mode and for any mode other than idle, so the
            // more-apps button appears only in idle mode.
            if (m_ShowcaseHouse.CurrentShowcaseMode != null &&
                m_ShowcaseHouse.CurrentShowcaseMode as ShowcaseIdleMode != null)
            {
                // More Apps Button
                BDHMoreAppsHelper.ShowMoreAppsButton(GameConstants.MORE_APPS_MAIN_MENU, "Prefabs/MoreApps/MoreAppsButtonMainMenu", null);
            }
        }

        // This subscription is removed in OnDestroy.
        m_ShowcaseHouse.OnComingSoonRoomTapped += OnComingSoonRoomTapped;
    }

    protected override void OnViewClosed()
    {
        base.OnViewClosed();
        // Stops the looping ambience that InitAmbience or GainFocus started.
        StopAmbientSFX();
    }

    public override void GainFocus(Dictionary<string, object> parameters)
    {
        // Brings back what LoseFocus and the store and settings paths turned off: the house and UI
        // objects, the audio listener, the ambience loop and the music.
        base.GainFocus(parameters);

        // Reset on every focus, so the buttons work again unless the caller passes
        // "UpsellBannerGoingToStore" as true. A value that is not a bool throws
        // InvalidCastException on the unbox.
        m_UIButtonsDisabled = false;
        if (parameters.ContainsKey("UpsellBannerGoingToStore"))
        {
            m_UIButtonsDisabled = (bool)parameters["UpsellBannerGoingToStore"];
        }

        AndroidBackButtonService.eBackButtonType backButtonType =
            m_UIButtonsDisabled ?
                AndroidBackButtonService.eBackButtonType.DISABLED :
                AndroidBackButtonService.eBackButtonType.DEFAULT;
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(backButtonType);        

        m_ShowcaseHouse.DisableRoomTapped = m_UIButtonsDisabled;

        // HideMainMenu may have deactivated both objects while the store was open.
        m_ShowcaseHouse.gameObject.SetActive(true);
        m_ContainerUI.gameObject.SetActive(true);

        CameraManager.Instance.SetGUICameraAudioListenerStatus(false);
        m_MainMenuAudioListener.enabled = true;

        // Same idle-mode and FTUX condition as in OnViewOpened for showing the more-apps button.
        if (SaveManager.Instance.Load("FTUX_MAIN_MENU_PLAYED", false) &&
            m_ShowcaseHouse.CurrentShowcaseMode != null &&
            m_ShowcaseHouse.CurrentShowcaseMode as ShowcaseIdleMode != null)
        {
            // More Apps Button
            BDHMoreAppsHelper.ShowMoreAppsButton(GameConstants.MORE_APPS_MAIN_MENU, "Prefabs/MoreApps/MoreAppsButtonMainMenu", null);
        }

        // Restarted only if the loop is not already playing on this object. It uses the same
        // "AmbienceSFX" id that StopAmbientSFX stops.
        if (!AudioManager.Instance.IsLooping3DSFXPlaying(
            "AmbienceSFX",
            gameObject))
        {
            ApplicationServices.Instance.AudioService.Play3DLoopingSFXAtPosition(
                gameObject,
                AudioManager.eSfxType.SFX,
                transform.position,
                "BDH_Patio_AMB_START",
                "BDH_Patio_AMB_LOOP",
                "BDH_Patio_AMB_END",
                "AmbienceSFX");
        }

        // Replayed without a crossfade. TryPlayMainMenuMusic still skips when FTUX is not done and
        // the POPUP feature status is not LOW.
        TryPlayMainMenuMusic(crossfade: false);

        if (PauseManager.Instance.IsPaused)
        {
            PauseManager.Instance.Resume();
        }

        // Resume MSD timer if we're coming back from the Store or an InfiniteShop purchase
        bool isFromStore = parameters.ContainsKey("FROM") && parameters["FROM"] as string == "STORE";
        bool isFromPurchasePopupShop = parameters.ContainsKey("FROM") && parameters["FROM"] as string == "SINGLE_PACK_STORE";
        bool isFromAgeGateClosed = parameters.ContainsKey("FROM") && parameters["FROM"] as string == "AGE_GATE"
                                    && parameters.ContainsKey("ACTION") && parameters["ACTION"] as string == "CLOSE";
        bool containsActionSuccess = parameters.ContainsKey("ACTION") && parameters["ACTION"] as string == "SUCCESS";
        // Each check uses an as string comparison, so a missing or non-string value gives false
        // and does not throw. FROM "STORE" with no ACTION resumes the timer, but FROM "STORE" with
        // ACTION "SUCCESS" does not. FROM "AGE_GATE" resumes it only when ACTION is "CLOSE".
        if ((!containsActionSuccess) && (isFromStore || isFromPurchasePopupShop || isFromAgeGateClosed))
        {
            m_ShowcaseHouse.ResumeDailyGiftTimer();
        }
        // After "STORE_UPSELL", upsell mode goes to idle mode. In any other mode the cast gives
        // null and nothing happens.
        if (FlowManager.Instance.LastActiveViewKey == "STORE_UPSELL")
        {
            ShowcaseUpsellMode showcaseUpsellMode = m_ShowcaseHouse.CurrentShowcaseMode as ShowcaseUpsellMode;
            if (showcaseUpsellMode != null)
            {
                showcaseUpsellMode.GoToIdleMode();
            }
        }
    }

    /// <summary>
    /// Gives the audio listener back to the GUI camera and pauses the gift timer. GainFocus takes
    /// the listener back, but resumes the timer only after the store, the single-pack store or a
    /// closed age gate.
    /// </summary>
    public override void LoseFocus(Dictionary<string, object> parameters)
    {
        base.LoseFocus(parameters);

        CameraManager.Instance.SetGUICameraAudioListenerStatus(true);
        m_MainMenuAudioListener.enabled = false;

        m_ShowcaseHouse.PauseDailyGiftTimer();
    }

    /// <summary>
    /// Hides all UI Elements.
    /// </summary>
    public void HideAllUI()
    {
        // ShowcaseMode.EnableMode calls this, so every mode change hides these panels until a mode
        // such as idle shows them again.
        m_SettingsPanel.Hide(false, true);
        m_StorePanel.Hide(false, true);
        m_GiftTimerPanel.Hide(false, true);

        BDHMoreAppsHelper.HideMoreAppsButton();
    }

    /// <summary>
    /// Shows all UI Elements.
    /// </summary>
    public void ShowAllUI()
    {
        // ShowcaseIdleMode.EnableMode calls this. Init deactivates the store button for VIP users
        // and before the FTUX is done, which limits when the impression check below is true.
        m_SettingsPanel.Show(false, true);
        m_StorePanel.Show(false, true);
        m_GiftTimerPanel.Show(false, true);

        // Only counts impression if the store button is going to be shown
        if (m_StoreButton.gameObject.activeSelf)
        {
            // The date is the validated current time formatted with the "d" short-date pattern.
            Telemetry.Upsell_MainMenu_Viewed(ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
        }

        // More Apps Button
        BDHMoreAppsHelper.ShowMoreAppsButton(GameConstants.MORE_APPS_MAIN_MENU, "Prefabs/MoreApps/MoreAppsButtonMainMenu", null);
    }

    protected void Init()
    {
        // Keeps the store icon in step with later subscription changes. OnDestroy removes this
        // handler.
        BDHPackAvailability.OnPackAvailabilityUpdated += OnPackAvailabilityUpdated;

        // Turns off the main camera while the menu shows. The check covers both a missing
        // CameraManager and a missing camera.
        if (!CameraManager.IsInstanceNull
            && CameraManager.Instance.MainCamera)
        {
            CameraManager.Instance.MainCamera.gameObject.SetActive(false);
        }

        UpdateStoreIcon();

        CustomTelem.BuildDictionary();
        m_MainMenuMaterialHandler.Initialize();

        if (SaveManager.Instance.Load("FTUX_MAIN_MENU_PLAYED", false))
        {
            // For returning players, the welcome voice-over plays at most once per game session.
            // It is marked as played before playback, and PlayGardenWelcome runs as its callback.
            if (ApplicationServices.Instance.AudioService.CanPlayOncePerSessionVO("MAINMENU_WELCOME_RANDOM"))
            {
                ApplicationServices.Instance.AudioService.AddToOncePerGameSessionVOs(
                    "MAINMENU_WELCOME_RANDOM");

                VOController.PlayVoiceOver(
                    "MAINMENU_WELCOME_RANDOM",
                    PlayGardenWelcome,
                    30f);
            }
        }
        else
        {
            // On a first run the welcome is marked as played without playing it, so it does not
            // play later in the same session.
            ApplicationServices.Instance.AudioService.AddToOncePerGameSessionVOs(
                    "MAINMENU_WELCOME_RANDOM");
        }

        // Starts the house with the "FROM" value from m_Parameters.
        InitializeAndStartShowcaseMode();

        bool hasCompletedMainMenuFTUX = FTUXService.IsMainMenuFTUXDone;

        // After the FTUX, VIP users lose the store button, non-VIP users get the store handler,
        // and everyone gets the settings handler. Before the FTUX both buttons are hidden.
        // OnSettingsAgeGateSuccess removes the handlers, and only Init adds them again.
        if (hasCompletedMainMenuFTUX)
        {
            if (BDHHelper.IsUserVIP())
            {
                m_StoreButton.gameObject.SetActive(false);
            }
            else
            {
                //Show store button
                m_StoreButton.ButtonFiredResponse += OnStoreButtonFired;
            }

            m_SettingButton.ButtonFiredResponse += OnSettingButtonFired;
        }
        else
        {
            m_SettingButton.gameObject.SetActive(false);
            m_StoreButton.gameObject.SetActive(false);
        }

        if (!hasCompletedMainMenuFTUX)
        {
            // Make sure to show the next VIP upsell ad
            SaveManager.Instance.Save("FTUX_CAN_SHOW_AD", true);
        }
    }

    protected void PlayGardenWelcome(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource vo)
    {
        // Hint for plant that is ready to harvest, randomize between hints 1 and two
        if (UnityEngine.Random.value > 0.5f)
        {
            if (ApplicationServices.Instance.PlantEvolutionService.IsOnePlantRipe())
            {
                VOController.PlayVoiceOver("GARDEN_PLANTS_RIPE_HINT_1_ALT");
            }
            else
            {
                VOController.PlayVoiceOver("GARDEN_PLANTS_RIPE_HINT_2");
            }
        }
    }

    protected void InitializeAndStartShowcaseMode()
    {
        // Uses an empty string when "FROM" is absent. A value that is not a string throws on the
        // cast.
        string fromView = string.Empty;
        if (m_Parameters.ContainsKey("FROM"))
        {
            fromView = (string)m_Parameters["FROM"];
        }

        m_ShowcaseHouse.Initialize(this, fromView);
    }

    /// <summary>
    /// Reverses MoreAppsOpening. It shows the more-apps button again, enables the settings button,
    /// shows the null-checked panels and turns the room buttons back on.
    /// </summary>
    protected void MoreAppsClosed()
    {
        // More Apps Button
        BDHMoreAppsHelper.ShowMoreAppsButton(GameConstants.MORE_APPS_MAIN_MENU, "Prefabs/MoreApps/MoreAppsButtonMainMenu", null);

        m_SettingButton.SetEnabled(true);
        if (m_SettingsPanel != null)
        {
            m_SettingsPanel.Show(false, true);
        }

        if (m_StorePanel != null)
        {
            m_StorePanel.Show(false, true);
        }

        if (m_GiftTimerPanel != null)
        {
            m_GiftTimerPanel.Show(false, true);
        }

        m_ShowcaseHouse.SetShowcaseRoomsButtonActive(true);
    }

    protected void MoreAppsOpening()
    {
        // Cancels any press in progress before disabling the button, so a press that has started
        // cannot fire while more apps is open.
        m_SettingButton.CancelButton();
        m_SettingButton.SetEnabled(false);

        if (m_SettingsPanel != null)
        {
            m_SettingsPanel.Hide(false, true);
        }

        if (m_StorePanel != null)
        {
            m_StorePanel.Hide(false, true);
        }

        if (m_GiftTimerPanel != null)
        {
            m_GiftTimerPanel.Hide(false, true);
        }

        m_ShowcaseHouse.SetShowcaseRoomsButtonActive(false);
    }

    protected void InitAmbience()
    {
        // The skybox is changed only when one is assigned.
        if (m_SkyBox != null)
        {
            RenderSettings.skybox = m_SkyBox;
        }

        if (!AudioManager.Instance.IsLooping3DSFXPlaying(
            "AmbienceSFX",
            gameObject))
        {
            ApplicationServices.Instance.AudioService.Play3DLoopingSFXAtPosition(
                gameObject,
                AudioManager.eSfxType.SFX,
                transform.position,
                "BDH_Patio_AMB_START",
                "BDH_Patio_AMB_LOOP",
                "BDH_Patio_AMB_END",
                "AmbienceSFX");
        }
    }

    protected void OnSettingButtonFired()
    {
        // Ignored while an ad is being attempted, the flow is busy, a loading screen is showing,
        // the house blocks UI touches, or the buttons are disabled by focus parameters.
        if (AdvertisementHelper.IsAttemptingToShowAd ||
            FlowManager.Instance.IsBusy ||
            ApplicationServices.Instance.LoadingScreenService.IsShowing ||
            !m_ShowcaseHouse.AllowUIButtonTouches ||
            m_UIButtonsDisabled)
        {
            return;
        }

        // Touch handling stays off while the age gate is up. Failed and Cancelled turn it back on,
        // and success moves on to settings.
        DisableAndCancelTouch();

        AudioManager.Instance.PlaySFX("BDH_UI_GenericButton");

        AgeGateBuilder ageGateBuilder = new AgeGateBuilder();
        ageGateBuilder.Succeeded += OnSettingsAgeGateSuccess;
        ageGateBuilder.Failed += () => 
        {
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
            BDHMoreAppsHelper.ShowMoreAppsButton(GameConstants.MORE_APPS_MAIN_MENU, "Prefabs/MoreApps/MoreAppsButtonMainMenu", null);
        };
        ageGateBuilder.Cancelled += () =>
        {
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
            BDHMoreAppsHelper.ShowMoreAppsButton(GameConstants.MORE_APPS_MAIN_MENU, "Prefabs/MoreApps/MoreAppsButtonMainMenu", null);
        };
        ageGateBuilder.ShowAgeGate();
    }

    protected void OnStoreButtonFired()
    {
        // This guard is narrower than the settings guard: it does not check FlowManager.IsBusy or
        // a showing loading screen.
        if (AdvertisementHelper.IsAttemptingToShowAd ||
            !m_ShowcaseHouse.AllowUIButtonTouches ||
            m_UIButtonsDisabled)
        {
            return;
        }

        // Pause during the loading screen so it doesn't appear against the cloud FTUX arrows
        m_ShowcaseHouse.PauseDailyGiftTimer();
        ApplicationServices.Instance.StoreService.ClearLastLocation();

        Telemetry.Store_Tapped();
        Telemetry.Store_Opened("MAIN_MENU_BUTTON");

        DisableAndCancelTouch();

        StopAmbientSFX();

        AudioManager.Instance.PlaySFX("BDH_UI_GenericButton");

        // LaunchStore is subscribed before the intro plays, so the intro-done event reaches it.
        ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenIntroDone += LaunchStore;
        ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenIntro();
    }

    protected void LaunchStore()
    {
        // Both branches unsubscribe, so LaunchStore runs once per intro. If an ad attempt began
        // during the intro, the outro plays and the store does not open.
        if (AdvertisementHelper.IsAttemptingToShowAd)
        {
            // Unsubscribe this view from the event
            ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenIntroDone -= LaunchStore;
            ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenOutro();
            return;
        }

        // Unsubscribe this view from the event
        ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenIntroDone -= LaunchStore;

        bool useLoadingScreen = ApplicationServices.Instance.StoreService.ShouldUseLoadingScreen();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // When the store does not use a loading screen, it calls HideMainMenu once loaded and is
        // told the upsell type is MAIN_MENU. Otherwise it gets an empty dictionary.
        if (!useLoadingScreen)
        {
            m_OnStoreLoaded += HideMainMenu;
            parameters.Add("STORE_LOADED_ACTION_KEY", m_OnStoreLoaded);
            parameters.Add("FROM_POPUP_TYPE", GameEnums.eUpsellType.MAIN_MENU);
        }

        ApplicationServices.Instance.StoreService.OpenStore(parameters);
    }

    protected void HideMainMenu()
    {
        // GainFocus reactivates both objects. The handler removes itself so the next launch adds
        // it only once.
        m_ShowcaseHouse.gameObject.SetActive(false);
        m_ContainerUI.gameObject.SetActive(false);
        m_OnStoreLoaded -= HideMainMenu;
    }

    protected void OnSettingsAgeGateSuccess()
    {
        // Both handlers are removed here, and only Init adds them back.
        m_SettingButton.ButtonFiredResponse -= OnSettingButtonFired;
        m_StoreButton.ButtonFiredResponse -= OnStoreButtonFired;

        StopAmbientSFX();

        CameraManager.Instance.SetGUICameraAudioListenerStatus(true);
        m_MainMenuAudioListener.enabled = false;

        bool useLoadingScreen = ApplicationServices.Instance.StoreService.ShouldUseLoadingScreen();
        // The flow action follows StoreService.ShouldUseLoadingScreen: "GO_TO_SETTINGS_LOADING"
        // when true and "GO_TO_SETTINGS" otherwise.
        string action = useLoadingScreen ? "GO_TO_SETTINGS_LOADING" : "GO_TO_SETTINGS";
        FlowManager.Instance.TriggerAction(action);
    }

    protected void OnComingSoonRoomTapped()
    {
        // Turns touch handling back on after a coming-soon room is tapped.
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
    }

    protected void OnPackAvailabilityUpdated()
    {
        UpdateStoreIcon();
    }

    protected void UpdateStoreIcon()
    {
        // The idle sprite and the button's up and down sprite names are set together, so every
        // state shows the same variant. The VIP label shows only with a subscription.
        if (BDHPackAvailability.SubscriptionEnabled)
        {
            m_StoreSprite.CurrentSprite = BUTTON_UP_STORE_WITH_SUBSCRIPTION;
            m_StoreButton.m_ButtonUpSpriteName = BUTTON_UP_STORE_WITH_SUBSCRIPTION;
            m_StoreButton.m_ButtonDownSpriteName = BUTTON_DOWN_STORE_WITH_SUBSCRIPTION;
            m_VIPTextMesh.gameObject.SetActive(true);
        }
        else
        {
            m_StoreSprite.CurrentSprite = BUTTON_UP_STORE_NO_SUBSCRIPTION;
            m_StoreButton.m_ButtonUpSpriteName = BUTTON_UP_STORE_NO_SUBSCRIPTION;
            m_StoreButton.m_ButtonDownSpriteName = BUTTON_DOWN_STORE_NO_SUBSCRIPTION;
            m_VIPTextMesh.gameObject.SetActive(false);
        }
    }

    private void StopAmbientSFX()
    {
        // Each singleton is checked with IsInstanceNull, so this can run during close or teardown
        // without a missing instance. The loop is stopped by its id on this object before the 3D
        // handlers are cleaned.
        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLooping3DSFX("AmbienceSFX", gameObject);
        }

        if (!ApplicationServices.IsInstanceNull)
        {
            ApplicationServices.Instance.AudioService.ForceClean3DAudioHandlers();
        }
    }

    private void DisableAndCancelTouch()
    {
        // Touches in progress are cancelled before handling is turned off.
        SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
    }

    private void TryPlayMainMenuMusic(bool crossfade)
    {
        // Plays only after the main-menu FTUX is done or when the POPUP feature status is LOW.
        // Looping is set before PlayMusic.
        if (FTUXService.IsMainMenuFTUXDone ||
            ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.POPUP) == BDHTierSystemService.eFeatureStatus.LOW)
        {
            string musicToPlay = GetMainMenuMusic();
            AudioManager.Instance.SetMusicAsLooping(true);
            AudioManager.Instance.PlayMusic(musicToPlay, transitionCurrentMusic: crossfade);
        }
    }

    private string GetMainMenuMusic()
    {
        LifeEvent.LifeEventID activeLifeEvent = ApplicationServices.Instance.LifeEventService.ActiveLifeEventID;

        // With CANDLE_NIGHT active this returns "BDH_Music_MainMenuWinter". Any unlisted event
        // returns "BDH_Music_MainMenu".
        if (LIFE_EVENT_TO_MAIN_MENU_MUSIC_DICTIONARY.ContainsKey(activeLifeEvent))
        {
            string customMainMenuMusic = LIFE_EVENT_TO_MAIN_MENU_MUSIC_DICTIONARY[activeLifeEvent];
            return customMainMenuMusic;
        }

        return "BDH_Music_MainMenu";
    }

    /// <summary>
    /// Enables the back button to correct type
    /// This is so that it won't close the game on the main menu upon pressing the back button
    /// before the timer is up.
    /// </summary>
    private void EnableBackButton()
    {
        // Don't enable back button main menu on idle gift mode, just leave it disabled
        if (m_ShowcaseHouse.CurrentShowcaseMode.GetType() != typeof(ShowcaseDailyGiftMode))
        {
            // Set the back button back to main menu
            ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(
                AndroidBackButtonService.eBackButtonType.MAIN_MENU);

            // The timer is detached and dropped only outside daily gift mode. In daily gift mode
            // it is kept and the back button stays DISABLED.
            m_BackButtonTimer.m_OnDone = null;
            m_BackButtonTimer = null;
        }
    }

    private void HandleFromModeUpsell(Dictionary<string, object> parameters)
    {
        // We have to play loading screen on main menu here becuase if we don't 
        // the main menu doors will stick around on the house
        if (parameters.ContainsKey("PurchasedVIP"))
        {
            // Runs only when the "PurchasedVIP" key is present. Its value is never read.
            ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenOutro();
            ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionOutro(false);
        }
    }
    #endregion
}
