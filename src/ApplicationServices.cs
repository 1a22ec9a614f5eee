/*
 * Holds one persistent instance that exposes the scene's service components and starts them in a
 * fixed order. It also runs a "more apps" button timer whose durations depend on whether the
 * player has bought anything. Init must be called explicitly: it claims the static instance,
 * initialises the services, reads purchase and subscription state, loads the show and hide
 * durations from configuration and starts the timer toward showing the button. A first successful
 * purchase switches the durations to the paid values. Update ticks the timer each frame, and
 * OnDestroy releases services and the purchase subscription.
 */
using UnityEngine;
using TelraTia.Extensions;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

public class ApplicationServices : MonoBehaviour 
{
    /// <summary>
    /// Set only by CreateInstance during Init, so Instance stays null until some caller has run
    /// Init.
    /// </summary>
    protected static ApplicationServices m_Instance = null;

	// [Services In Scenes]
    [SerializeField][Header("Services In Scenes")]
    protected HouseDataService m_HouseDataService;
    [SerializeField]
    protected WinnableObjectManagerService m_WinnableObjectManagerService;
	[SerializeField]
    protected BDHSaveManagerService m_SaveManagerService;
    [SerializeField]
    protected CharactersService m_CharactersService;
    [SerializeField]
    protected ThemedItemLoadingService m_ThemedItemLoadingService;
	[SerializeField]
    protected AudioService m_AudioService;
    [SerializeField]
    protected BDHTierSystemService m_TierSystem;
	[SerializeField]
    protected LoadingScreenService m_LoadingScreenService;
	[SerializeField]
	protected StoreService m_StoreService;
    [SerializeField]
    protected ColorationService m_ColorationService;
    [SerializeField]
	protected AndroidBackButtonService m_AndroidBackButtonService;
    [SerializeField]
	protected FeatureByPlatformService m_FeatureByPlatformService;
    [SerializeField]
    protected CharacterHairColorationService m_CharacterHairColorationService;
    [SerializeField]
    protected Pelsavia.LifeEvents.LifeEventService m_LifeEventService;
    [SerializeField]
	protected ApplicationStatsService m_ApplicationStatsService;
    [SerializeField]
    protected RecipeService m_RecipeService;
    [SerializeField]
    protected PlantEvolutionService m_PlantEvolutionService;
    [SerializeField]
    protected ScriptableObjectAccessService m_ScriptableObjectAccessService;
    [SerializeField]
    protected SeedSpotlightService m_SeedSpotlightService;
	/// <summary>
	/// The button may show only while this timer is not running (see CanShowMoreApps).
	/// RestartMoreAppsTimer starts it with the show or hide duration.
	/// </summary>
	Timer m_CanShowMoreAppsButtonTimer = new Timer(0, false);

    // [Service Prefabs]
    [SerializeField][Header("Service Prefabs")]
	protected WinnableObjectManagerService m_WinnableObjectManagerServicePrefab;
	ApplicationVersionUpdateHelper m_ApplicationVersionUpdateHelper;

    // [More Apps Timers]
    bool m_IsAnyProductPurchased = false;
    float m_MoreAppsShowTime;
    float m_MoreAppsHideTime;

    /// <summary>
    /// Fallback durations in seconds, used when configuration has no value for the key. A free
    /// player waits 120 s before the button can show and a paying one 240 s; both use 10 s for the
    /// hide delay.
    /// </summary>
    const float MORE_APPS_TIMER_SHOW_FREE_DEFAULT = 120f;
    const float MORE_APPS_TIMER_SHOW_PAID_DEFAULT = 240f;
    const float MORE_APPS_TIMER_HIDE_FREE_DEFAULT = 10f;
    const float MORE_APPS_TIMER_HIDE_PAID_DEFAULT = 10f;
    /// <summary>
    /// Base keys that SetMoreAppsTimers joins with FREE_KEY or PAID_KEY, e.g.
    /// "MoreApps_TimeBeforeShow" + "_Paid" gives "MoreApps_TimeBeforeShow_Paid".
    /// </summary>
    const string MORE_APPS_TIME_BEOFRE_SHOW_KEY = "MoreApps_TimeBeforeShow";
    const string MORE_APPS_TIME_BEOFRE_HIDE_KEY = "MoreApps_TimeBeforeHide";
    const string FREE_KEY = "_Free";
    const string PAID_KEY = "_Paid";

    public static ApplicationServices Instance
    {
        get { return m_Instance; }
    }

    public static bool IsInstanceNull { get { return (m_Instance == null); } }

	public HouseDataService HouseDataService
	{
		get{ return m_HouseDataService; }
	}

    public WinnableObjectManagerService WinnableObjectManagerService
    {
        get { return m_WinnableObjectManagerService; }
    }

	public BDHSaveManagerService SaveManagerService
	{
		get{ return m_SaveManagerService; }
	}

    public CharactersService CharactersService
    {
        get { return m_CharactersService; }
    }

	public ThemedItemLoadingService ThemedItemLoadingService
	{
		get{ return m_ThemedItemLoadingService; }
	}

	public AudioService AudioService{
		get{ return m_AudioService; }
	}

    public BDHTierSystemService BDHTierSystem{
		get{ return m_TierSystem; }
	}

	public LoadingScreenService LoadingScreenService{
		get{ return m_LoadingScreenService; }
	}

    public StoreService StoreService
    {
        get { return m_StoreService; }
    }

    public ColorationService ColorationService
    {
        get { return m_ColorationService; }
    }

    public AndroidBackButtonService AndroidBackButtonService
    {
        get { return m_AndroidBackButtonService; }
    }

	public CharacterHairColorationService CharacterHairColorationService
	{
		get { return m_CharacterHairColorationService; }
	}

    /// <summary>
    /// Update skips ticking when this is null; CanShowMoreApps and RestartMoreAppsTimer use it
    /// without a null check.
    /// </summary>
    public Timer MoreAppsButtonsTimer
    {
        get { return m_CanShowMoreAppsButtonTimer; }
        set { m_CanShowMoreAppsButtonTimer = value; }
    }

    public FeatureByPlatformService FeatureByPlatformService
    {
        get { return m_FeatureByPlatformService; }
    }

    public Pelsavia.LifeEvents.LifeEventService LifeEventService
    {
        get { return m_LifeEventService; }
    }

    public ApplicationStatsService ApplicationStatsService
    {
        get { return m_ApplicationStatsService; }
    }

    public PlantEvolutionService PlantEvolutionService { get { return m_PlantEvolutionService; } }

    public RecipeService RecipeService { get { return m_RecipeService; } }

    public ScriptableObjectAccessService ScriptableObjectAccessService { get { return m_ScriptableObjectAccessService; } }

    public SeedSpotlightService SeedSpotlightService
    {
        get { return m_SeedSpotlightService; }
    }

    /// <summary>
    /// A duplicate destroys itself, and Init returns right after this call, so its services are
    /// not initialised.
    /// </summary>
    void CreateInstance()
    {
        if(m_Instance == null)
        {
            m_Instance = this;
	        DontDestroyOnLoad(m_Instance.gameObject );
        }
        else
            Destroy(gameObject);
    }

    void Update()
    {
        // CleanUp sets the timer to null, and so can the public setter, hence the check.
        if (m_CanShowMoreAppsButtonTimer != null)
            m_CanShowMoreAppsButtonTimer.Update();
    }

    void OnDestroy()
    {
        // Also runs for a duplicate destroyed in CreateInstance, whose Init stopped before
        // subscribing or initialising anything.
        CleanUp();
    }

    public void Init()
    {
        CreateInstance();
        if (m_Instance != this)
            return;
        // Services start in this fixed sequence. The purchase check below comes after
        // StoreService.Init, and the winnable-object manager and seed spotlight start only after
        // the timers are configured.
        m_LifeEventService.Init();
        m_AudioService.Init();
        m_ThemedItemLoadingService.Init();
        m_TierSystem.Initialize();
        m_SaveManagerService.Init();
        m_FeatureByPlatformService.Init();
        m_HouseDataService.Init();
        m_CharactersService.Init();
        m_LoadingScreenService.Init();
        m_ColorationService.Init();
        m_StoreService.Init();
        m_AndroidBackButtonService.Init();
        m_CharacterHairColorationService.Init();
		m_ApplicationStatsService.Init();
        m_RecipeService.Init();
        m_PlantEvolutionService.Init();
        m_ScriptableObjectAccessService.Init();

        Store.PurchaseSucceeded += OnPurchaseSucceeded;
        // A player counts as paying if any product was bought or, when subscriptions are enabled,
        // a subscription is active; this picks the paid or free timer values.
        m_IsAnyProductPurchased = StoreUtility.IsAnyProductPurchased() || (BDHPackAvailability.SubscriptionEnabled && GardeTro.SubscriptionManager.Instance.IsSubscriptionActive);

        // Must run before RestartMoreAppsTimer, which starts the timer with m_MoreAppsShowTime;
        // until this call that field is still 0.
        SetMoreAppsTimers();

        m_WinnableObjectManagerService.Initialize();
        m_SeedSpotlightService.Init();

        ApplyApplicationLevelTier();

        m_CanShowMoreAppsButtonTimer.IsHandlingPauseManager = true;
        // Starts the first countdown with the show duration, so the button stays hidden that long
        // (120 s by default for a free player).
        RestartMoreAppsTimer();

		// Created last, after every service above has been initialised.
		m_ApplicationVersionUpdateHelper = new ApplicationVersionUpdateHelper ();
		m_ApplicationVersionUpdateHelper.TryProcessAppVersionUpdate ();
    }

    /// <summary>
    /// Call once GameServices is available; CleanUpDependanciesOnGameServices undoes the character
    /// registration and the life-event setup.
    /// </summary>
    public void InitDependenciesOnGameServices()
    {
        m_CharactersService.RegisterToInteractionManager();
        m_LifeEventService.InitDependenciesOnGameServices();
    }

    public void InitDependanciesOnHouseContent()
    {
        m_LifeEventService.InitDependenciesOnHouseContent();
    }

    public void CleanUpDependanciesOnGameServices()
    {
        m_CharactersService.UnregisterFromInteractionManager();
        m_StoreService.CleanUp();
        m_LifeEventService.CleanupDependenciesOnGameServices();
    }

    /// <summary>
    /// True only when the countdown is not running and the player is not in a locked FTUX;
    /// GameServices.Instance must exist.
    /// </summary>
    public bool CanShowMoreApps()
    {
        return !m_CanShowMoreAppsButtonTimer.IsStarted && !GameServices.Instance.FTUXService.IsInLockedFTUX;
    }

    /// <summary>
    /// With showMoreApps true the timer waits the show duration, with false the hide duration; e.g.
    /// a paid player with no configured values gets 240 s or 10 s.
    /// </summary>
    public void RestartMoreAppsTimer(bool showMoreApps = true)
    {
        float time = 0f;
        if (showMoreApps)
            time = m_MoreAppsShowTime;
        else
            time = m_MoreAppsHideTime;

        m_CanShowMoreAppsButtonTimer.Start(time);
    }

    /// <summary>
    /// When Refresh reports a change, the current winnable-object manager is destroyed and replaced
    /// by a new prefab instance. The new instance is parented under this object, given a reset
    /// local transform and initialised.
    /// </summary>
    public void UpdateLifeEventService()
    {
        bool refresh = m_LifeEventService.Refresh();
        if (refresh)
        {
            if(m_WinnableObjectManagerService != null)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old object lingers
                // briefly; clearing the field lets the new copy take its place at once.
                Destroy(m_WinnableObjectManagerService.gameObject);
                m_WinnableObjectManagerService = null;
            }

            m_WinnableObjectManagerService = Instantiate(m_WinnableObjectManagerServicePrefab) as WinnableObjectManagerService;
            m_WinnableObjectManagerService.transform.parent = transform;
            m_WinnableObjectManagerService.transform.ResetLocalValues();
            m_WinnableObjectManagerService.Initialize();
        }
    }

    public void UpdateSeedSpotlightService()
    {
        bool refresh = m_SeedSpotlightService.Refresh();
        if (refresh)
        {
        }
    }

    protected void ApplyApplicationLevelTier()
    {
        BDHGraphicHandler.InitializeGraphics();
    }

    /// <summary>
    /// Unity objects destroyed earlier in the same teardown compare equal to null, so each service
    /// is checked before use.
    /// </summary>
    protected void CleanUp()
    {
        if (m_ColorationService != null)
            m_ColorationService.CleanUp();

        // Unsubscribes only while the Store instance still exists.
        if (!Store.IsInstanceNull)
            Store.PurchaseSucceeded -= OnPurchaseSucceeded;

        if (m_CharacterHairColorationService != null)
            m_CharacterHairColorationService.CleanUp();

        // After this, Update no longer ticks the timer.
        m_CanShowMoreAppsButtonTimer = null;

        if (m_PlantEvolutionService != null)
            m_PlantEvolutionService.CleanUp();

		m_ApplicationVersionUpdateHelper = null;
    }

    /// <summary>
    /// Reacts to the first purchase only: it unsubscribes itself and switches to the paid keys and
    /// defaults. It leaves the running countdown as is, so the new durations apply from the next
    /// RestartMoreAppsTimer.
    /// </summary>
    void OnPurchaseSucceeded(StoreProduct product)
    {
        Store.PurchaseSucceeded -= OnPurchaseSucceeded;
        m_IsAnyProductPurchased = true;
        SetMoreAppsTimers();
    }

    void SetMoreAppsTimers()
    {
        string timeToShow;
        string timeToHide;

        if(m_IsAnyProductPurchased)
        {
            timeToShow = string.Format("{0}{1}", MORE_APPS_TIME_BEOFRE_SHOW_KEY, PAID_KEY);
            timeToHide = string.Format("{0}{1}", MORE_APPS_TIME_BEOFRE_HIDE_KEY, PAID_KEY);
        }
        else
        {
            timeToShow = string.Format("{0}{1}", MORE_APPS_TIME_BEOFRE_SHOW_KEY, FREE_KEY);
            timeToHide = string.Format("{0}{1}", MORE_APPS_TIME_BEOFRE_HIDE_KEY, FREE_KEY);
        }

        // A configured value wins; otherwise purchase state picks the default, e.g. a free player
        // with no entry gets 120 s to show and 10 s to hide.
        m_MoreAppsShowTime = ConfigurationManager.Instance.GetFloatValue(timeToShow, m_IsAnyProductPurchased ? MORE_APPS_TIMER_SHOW_PAID_DEFAULT : MORE_APPS_TIMER_SHOW_FREE_DEFAULT);
        m_MoreAppsHideTime = ConfigurationManager.Instance.GetFloatValue(timeToHide, m_IsAnyProductPurchased ? MORE_APPS_TIMER_HIDE_PAID_DEFAULT : MORE_APPS_TIMER_HIDE_FREE_DEFAULT);
    }
}
