/*
 * Bootstraps the game from Unity's Start call. It copies an Inspector flag into a static, runs a
 * fixed sequence of subsystem initializations, pins the quality level, hooks low-memory cleanup
 * and then hands control to FlowManager at the SPLASH state. During initialization, Inspector
 * debug toggles are pushed into static switches on other classes. An IMGUI overlay can show
 * subscription state once BDHPackAvailability has initialized. Telemetry timers start when Swrve
 * reports it is ready, stop on pause and restart on resume; on quit, this session's play time is
 * added to a saved running total.
 */
using TelraTia.RateThisApp;
using UnityEngine;
using TelraTia.Telemetry;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.UI;
using GardeTro;

public class AppLauncher : MonoBehaviour
{
    //-----------------------------------------------------------------------------------------------
    // DECLARATIONS

    //-----------------------------------------------
    // INSPECTOR EXPOSED

    [Header("Gameplay Parameters")]
    [SerializeField] protected bool m_IsChartBoostEnabled = true;
    /// <summary>
    /// Copied into s_EnableSubscriptionManagerCachingStatus at Start, so changes made in the
    /// Inspector after Start are not seen through the static property.
    /// </summary>
    [SerializeField] protected bool m_EnableSubscriptionManagerCachingStatus;

    [Header("Debug Parameters")]

    [SerializeField] protected bool m_SkipFTUX = false;
    /// <summary>
    /// Only takes effect when m_SkipFTUX is off, because InitGameSpecific checks the skip flag
    /// first.
    /// </summary>
    [SerializeField] protected bool m_AlwaysPlayFTUX = false;
    [SerializeField] protected bool m_SkipDailyGift = false;
    [SerializeField] protected bool m_SkipSeedPayoff = false;
    [SerializeField] protected bool m_ShowDailyGiftDebugButtons = false;
    [SerializeField] protected bool m_UnlockAllProgression = false;
    [SerializeField] protected bool m_EnableVideoMode = false;
    [SerializeField] protected bool m_EnableSubscriptionDebug = false;
    [SerializeField] protected bool m_EnableSubscriptionLogStatus = false;
    [SerializeField] protected bool m_DebugEnableSubscriptionOverride = false;
    [SerializeField, ConditionalShow("m_DebugEnableSubscriptionOverride")] protected bool m_DebugSubscriptionStatus = false;

    [Header("Editor Only Debug Parameters")]

    [Header("Other Components")]
    [SerializeField] ApplicationServices m_ApplicationServices = null;

    // Debug variables only
    private bool m_HasCachedInitialValues = false;
    /// <summary>
    /// Baseline subscription values, captured on the first OnGUI frame where the debug overlay can
    /// run and compared against on every later frame.
    /// </summary>
    private bool m_InitialSubscriptionEnabled;
    private bool m_InitialSubscriptionActivated;
    /// <summary>
    /// Sticky flags: once a value has differed from its baseline, the label stays yellow even if
    /// the value later returns to the baseline.
    /// </summary>
    private bool m_SubscriptionEnabledStatusChanged;
    private bool m_SubscriptionActivatedStatusChanged;

    /// <summary>
    /// Static so other classes can read the setting through the property without a reference to
    /// this component; it reads false until Start has run.
    /// </summary>
    private static bool s_EnableSubscriptionManagerCachingStatus = false;
    
    /// <summary>
    /// SubscriptionManager instance should or should not cache the value of
    /// </summary>
    public static bool EnableSubscriptionManagerCachingStatus { get { return s_EnableSubscriptionManagerCachingStatus; } }

    //-----------------------------------------------------------------------------------------------
    // FUNCTIONS

    // UNITY MESSAGES -----------------------------------------

    private void Start()
    {
        // Done before Initialize so that anything created during initialization already sees the
        // Inspector value.
        s_EnableSubscriptionManagerCachingStatus = m_EnableSubscriptionManagerCachingStatus;

        // Must run before Launch, because the flow started there depends on the services, settings
        // and save data set up here.
        Initialize();

        // Slightly hacky fix for low device performance sorting layer bug
        // https://issues.unity3d.com/issues/in-unity-5-5-all-the-particle-systems-are-not-visible-from-the-game-view
        QualitySettings.SetQualityLevel(0);
        // Logs the name at the active index in QualitySettings.names, which confirms that index 0
        // was applied.
        Debug.Log("Current Quality Setting : " + QualitySettings.names[QualitySettings.GetQualityLevel()]);

        if (m_EnableVideoMode)
        {
            // Prewarmed only when video mode is enabled in the Inspector; otherwise no instance is
            // created here.
            SingletonComponent<BDHVideoMode>.PrewarmInstance();
        }

        // When ApplicationServices exists, cleanup is skipped while a loading screen is in
        // progress (any status other than NONE). With no services yet, as early in startup, assets
        // are unloaded and a GC is forced unconditionally.
        Application.lowMemory += () =>
        {
            if (!ApplicationServices.IsInstanceNull)
            {
                if (ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.NONE)
                {
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
            }
            else
            {
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        };

        Launch();
    }

    void OnGUI()
    {
        // Layout scales with the screen. On a 1024x768 screen this gives x = 150, y = 75, button
        // 160x60. The subscription columns sit at x = 150 and the log buttons at 150 + 160 × 1.2 =
        // 342. Rows are at y = 75 and 75 + 60 × 1.2 = 147.
        float scaledWidth = 0.14648438f * Screen.width;
        float scaledHeight = 0.09765625f * Screen.height;
        float scaledButtonWidth = 0.15625f * Screen.width;
        float scaledButtonHeight = 0.078125f * Screen.height;

        // The log buttons have their own toggle, so they can appear even when the status overlay
        // below is disabled.
        if (m_EnableSubscriptionLogStatus && BDHPackAvailability.HasInitialized && !SingletonComponent<SubscriptionManager>.IsInstanceNull)
        {
            if (GUI.Button(new Rect(scaledWidth + scaledButtonWidth * 1.2f, scaledHeight, scaledButtonWidth, scaledButtonHeight), "Log Subscription Status"))
            {
                SingletonComponent<SubscriptionManager>.Instance.LogCurrentSubscriptionStatus();
                // Cancels every touch held by TouchManager after the button press.
                SingletonComponent<TouchManager>.Instance.CancelAllTouches();
            }

            if (GUI.Button(new Rect(scaledWidth + scaledButtonWidth * 1.2f, scaledHeight + scaledButtonHeight * 1.2f, scaledButtonWidth, scaledButtonHeight), "Log All Sub Products"))
            {
                SingletonComponent<SubscriptionManager>.Instance.LogEverySubscriptionProducts();
                SingletonComponent<TouchManager>.Instance.CancelAllTouches();
            }
        }

        // The status overlay needs both an initialized BDHPackAvailability and a live
        // SubscriptionManager, because it reads from both each frame.
        if (!m_EnableSubscriptionDebug || !BDHPackAvailability.HasInitialized || SingletonComponent<SubscriptionManager>.IsInstanceNull)
        {
            return;
        }

        // Runs once, on the first frame the overlay is drawn, so the baseline reflects state at
        // that moment rather than at launch.
        if (!m_HasCachedInitialValues)
        {
            m_InitialSubscriptionEnabled = BDHPackAvailability.SubscriptionEnabled;
            m_InitialSubscriptionActivated = SingletonComponent<SubscriptionManager>.Instance.IsSubscriptionActive;
            m_HasCachedInitialValues = true;
        }

        Color originalContentColor = GUI.contentColor;

        bool newSubscriptionEnabled = BDHPackAvailability.SubscriptionEnabled;
        bool newSubscriptionActivated = SingletonComponent<SubscriptionManager>.Instance.IsSubscriptionActive;

        // Tints the next button yellow when the value differs from the baseline, or has differed
        // at any earlier point.
        if (newSubscriptionEnabled != m_InitialSubscriptionEnabled || m_SubscriptionEnabledStatusChanged)
        {
            GUI.contentColor = Color.yellow;
            m_SubscriptionEnabledStatusChanged = true; // Only one way
        }
        if (GUI.Button(new Rect(scaledWidth, scaledHeight, scaledButtonWidth, scaledButtonHeight), "Subs Enabled: " + newSubscriptionEnabled))
        {
            SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        }
        // Restoring the colour after each button keeps the yellow tint from leaking into the next
        // control.
        GUI.contentColor = originalContentColor;

        if (newSubscriptionActivated != m_InitialSubscriptionActivated || m_SubscriptionActivatedStatusChanged)
        {
            GUI.contentColor = Color.yellow;
            m_SubscriptionActivatedStatusChanged = true; // Only one way
        }

        if (GUI.Button(new Rect(scaledWidth, scaledHeight + scaledButtonHeight * 1.2f, scaledButtonWidth, scaledButtonHeight), "Subs Acrivated: " + newSubscriptionActivated))
        {
            SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        }

        GUI.contentColor = originalContentColor;
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Ends the launch-to-home timer on pause and starts it again on resume, so time spent in
        // the background is not measured.
        if(isPaused)
            LandanoTelemetry.EndTimedEvent("Timer.AppLaunchToHome", null);
        else
            LandanoTelemetry.StartTimedEvent("Timer.AppLaunchToHome", null);
    }

    void OnApplicationQuit()
    {
        // Time.time is seconds since startup, truncated here. For example, 125.7 s this session
        // plus a saved 300 gives a stored total of 425.
        int currentPlayTime = (int)Time.time;
        int totalPlayTime = currentPlayTime + SaveManager.Instance.Load("SAVED_GAME_TIME_SECONDS", 0);
        Debudge.Log(totalPlayTime.ToString());
        // Overwrites the running total under the same key it was read from, so each quit adds
        // exactly one session.
        SaveManager.Instance.Save("SAVED_GAME_TIME_SECONDS", totalPlayTime);

        // Reverses the global keyword pair that Initialize enabled.
        Shader.DisableKeyword("GAME_LIGHTING_ON");
        Shader.EnableKeyword("GAME_LIGHTING_OFF");
    }

    private void Initialize()
    {
        // This runs before InitSettings, so the language passed here is read before
        // InitWithSavedLanguage applies the saved language.
        InitDataServerClient();
        InitTelemetry();
        InitFlurry();
        InitCameras();
        InitSettings();
        InitSwrve();
        InitConfigurations();
        InitMoreApps();
        InitRateThisApp();
        InitStore();
        InitSubscriptionManager();
        // InitGameSpecific and later steps use ApplicationServices.Instance, so this must stay
        // ahead of them. BDHPackAvailability.Initialize is also what the OnGUI overlay waits on.
        InitApplicationServices();
        InitGameSpecific();
        InitAdvertisement();

        // Runs after every Init call, so any handler assigned to these hooks during initialization
        // is cleared; handlers assigned later are kept.
        OverridePurchaseSuccessDialogs();

        // The handler unsubscribes itself when called, so the launch telemetry runs once per
        // subscription.
        SwrveComponent.m_OnSwrveInitialized += AppLauncherTelemetry;

        // Global shader keywords are set in a mutually exclusive pair; OnApplicationQuit flips
        // them back.
        Shader.EnableKeyword("GAME_LIGHTING_ON");
        Shader.DisableKeyword("GAME_LIGHTING_OFF");

        LogCustomUserEvents();
    }

    void OverridePurchaseSuccessDialogs()
    {
        // Plain assignment to null drops every handler on both hooks, not just one.
        StoreEventNotifications.PurchaseSucceededWithCrossPromo = null;
        StoreEventNotifications.PurchaseSucceeded = null;
    }

    private void InitCameras()
    {
        CameraManager.Init();
    }

    private void InitDataServerClient()
    {
        // Reads LocalizationManager.Instance.Language at this point and passes it along with the
        // identifier string.
        DataServerClient.Instance.Initialize("RenroVex2.0.1", LocalizationManager.Instance.Language);
    }
    
    private void InitTelemetry()
    {
        SingletonComponent<LandanoTelemetryWrapper>.PrewarmInstance();
    }

    private void InitFlurry()
    {
        FlurryTracking.Instance.Initialize("YOUR_FLURRY_API_KEY");
    }

    private void InitSwrve()
    {
        SwrveComponent.Instance.Initialize();
    }

    private void InitStore()
    {
        SingletonComponent<Store>.PrewarmInstance();
    }

    private void InitSubscriptionManager()
    {
        SingletonComponent<SubscriptionManager>.PrewarmInstance();
    }

    void InitConfigurations()
    {
        ActiveItemManager.Instance.Initialize();
        ConfigurationManager.Instance.Initialize();
        GardenConsumables.Init();
    }

    void InitAdvertisement()
    {
        BDHAdvertisementHelper.InitializeAdvertisement();        
    }

    private void InitSettings()
    {
        SaveManager.Instance.Load();
        AudioManager.Instance.Initialize();
        AudioManager.Instance.UseLocalizedVO = true;
        LocalizationManager.Instance.UseCustomLocale = true;
        // UseCustomLocale is set before InitWithSavedLanguage, so the saved language is applied
        // with that mode already on.
        LocalizationManager.Instance.InitWithSavedLanguage();
    }

    private void InitMoreApps()
    {
        TelraTia.MoreApps.MoreAppsManager.Instance.Initialize("Prefabs/MoreApps/MoreAppsButtonMainMenu", false);
    }

    private void InitRateThisApp()
    {
        SingletonComponent<RateThisAppManager>.Instance.InitializeAppId("YOUR_APP_ID");
    }

    private void InitApplicationServices()
    {
        // Runs even when no ApplicationServices component is assigned in the Inspector; only the
        // Init call below is skipped then.
        BDHPackAvailability.Initialize();

        if (m_ApplicationServices != null)
        {
            m_ApplicationServices.Init();
        }
    }
    
    private void InitGameSpecific()
    {
        InteractiveObject.InteractiveObjectSaveHandler = new BDHInteractiveObjectSaveHandler();

        InteractiveObject.OnInitialized = BDHInteractiveObjectDelegatesHelper.SetupInteractiveObjectDelegates;

        BaseInteractiveComponent.ComponentNotiferFactory = new BDHComponentNotifierFactory();
        CellHelper.Init();

        // Debug unlock runs before the FTUX settings and relies on ApplicationServices already
        // being initialized.
        if (m_UnlockAllProgression)
        {
            GenericFunctions.UnlockAllStoreProducts();
            ApplicationServices.Instance.WinnableObjectManagerService.DebugUnlockAllItems();
        }

        // FTUX Settings
        if (m_SkipFTUX)
        {
            // FTUX rules are checked in priority order: skip, then always replay, then reset on
            // the first launch of the current version while the locked FTUX is not done.
            FTUXService.SaveFtuxSkipped();
        }
        else if(m_AlwaysPlayFTUX)
        {
            FTUXService.ResetFTUX();
        }
        else if (ApplicationServices.Instance.ApplicationStatsService.IsFirstLaunchOnCurrentVersion && !FTUXService.IsLockedFTUXDone)
        {
            FTUXService.ResetFTUX();
        }

        // Cleared on every launch, so per-session voice-over keys start fresh.
        VOController.ResetPerSessionKeys();

        SeedSpotlightService.SkipSeedPayoff = m_SkipSeedPayoff;
        DailyGiftManager.SkipDailyGift = m_SkipDailyGift;
        DailyGiftManager.ShowDailyGiftDebugButtons = m_ShowDailyGiftDebugButtons;
        // These four assignments push Inspector debug and feature flags into static switches that
        // other systems read.
        GameConstants.CHARTBOOST_ENABLED = m_IsChartBoostEnabled;
    }

    void AppLauncherTelemetry()
    {
        // Removing itself first makes this a one-shot response to Swrve initialization.
        SwrveComponent.m_OnSwrveInitialized -= AppLauncherTelemetry;
        
        bool iapTimerRecorded = SaveManager.Instance.Load("IAPTimerRecorded", false);

        // The first-served IAP timer starts only while the saved IAPTimerRecorded flag is still
        // false (the default when the key is absent).
        if (!iapTimerRecorded)
            LandanoTelemetry.StartTimedEvent("Timer.IAPFirstServed", null);

        LandanoTelemetry.StartTimedEvent("Timer.AppLaunchToHome", null);
    }

    private void LogCustomUserEvents()
    {
        // Defaults to 0 when the key has never been saved, so a fresh install reports "0".
        int giftsAquired = SaveManager.Instance.Load("GiftsAcquiredCountSaveKey", 0);

        LandanoTelemetry.SetUserProperty("count_gifts", giftsAquired.ToString());
        LandanoTelemetry.UpdateUserProperties();
    }

    private void Launch()
    {
        // Clears only the colour buffer to white, leaving depth untouched, before the flow loads
        // its first screen.
        GL.Clear(false, true, Color.white);
        // Hands control to FlowManager, using the XML/Flow resource and starting at the SPLASH
        // state.
        FlowManager.Instance.Launch("XML/Flow", "SPLASH");
    }
}
