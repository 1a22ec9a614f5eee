/*
 * GameServices is a single scene component that holds Inspector-assigned references to the game's
 * service components and exposes each through a read-only property. It starts them in three phases
 * that callers run in order: Init during the lightweight loading screen, InitDependanciesOnHouse,
 * then InitDependanciesOnHouseContent once the house is loaded. Each public phase first starts the
 * house-level services, then calls a private On* method that starts the direct services in that
 * phase. CleanUp tears the services down, clears the static reference and destroys the game
 * object. Instance finds the object lazily with FindObjectOfType and skips one already flagged as
 * destroyed.
 */
using UnityEngine;

/// <summary>
/// Class <c>GameServices</c> contains all the sevices used in game
/// This is SINGLETON
/// </summary>
public partial class GameServices : MonoBehaviour
{
	//Direct Services
	[SerializeField]
	[Header("BDH-GS - Services")]
	protected StainsProviderService m_StainProviderService = null;

	[SerializeField]
	protected WishManagerService m_WishManagerService;

	[SerializeField]
	protected UIService m_UIService;

	[SerializeField]
	protected MirrorReflectionService m_MirrorReflectionService;

	[SerializeField]
	protected GameVFXService m_GameVFXService;

	[SerializeField]
	protected WishHintService m_WishHintService;

	[SerializeField]
	protected FTUXService m_FTUXService;

	[SerializeField]
	protected EventService m_EventService;

	[SerializeField]
	protected BurningParticlesProviderService m_BurningParticlesProviderService;

	[SerializeField]
	protected RestockingService m_RestockingService;

	[SerializeField]
	protected ArrowHintService m_ArrowHintService;

	[SerializeField]
	protected VideoService m_VideoService;

	[SerializeField]
	protected ConsumableUpsellService m_ConsumableUpsellService;

	#region PUBLIC_FIELDS

	/// <summary>
	/// Each property returns the serialized reference as assigned in the Inspector, with no null
	/// check.
	/// </summary>
	public StainsProviderService StainsProviderService { get { return m_StainProviderService; } }
	public ArrowHintService ArrowGameHintService { get { return m_ArrowHintService; } }
	public WishManagerService WishManagerService { get { return m_WishManagerService; } }
	public UIService UIService { get { return m_UIService; } }
	public MirrorReflectionService MirrorReflectionService { get { return m_MirrorReflectionService; } }
	public GameVFXService GameVFXService { get { return m_GameVFXService; } }
	public WishHintService WishHintService { get { return m_WishHintService; } }
	public FTUXService FTUXService { get { return m_FTUXService; } }
    public EventService EventService { get { return m_EventService; } }
	public BurningParticlesProviderService BurningParticlesProviderService { get { return m_BurningParticlesProviderService; } }
	public RestockingService RestockingService { get { return m_RestockingService; } }
	public VideoService VideoService { get { return m_VideoService; } }
	public ConsumableUpsellService ConsumableUpsellService { get { return m_ConsumableUpsellService; } }

	#endregion

	/// <summary>
	/// Runs as the last step of Init, so these services start only after the material provider,
	/// interaction manager, house and other house-level services.
	/// </summary>
	private void OnInit()
	{
		m_StainProviderService.Init();
		m_GameVFXService.Init();
		m_EventService.Init();
		m_BurningParticlesProviderService.Init();
		m_RestockingService.Init();
		m_ArrowHintService.Init();
		m_ConsumableUpsellService.Init();
	}

	/// <summary>
	/// Runs from InitDependanciesOnHouse after ElevatorService.Init.
	/// </summary>
	private void OnInitDependanciesOnHouse()
	{
		m_FTUXService.Init();
		m_WishManagerService.Init();
	}

	/// <summary>
	/// Runs from InitDependanciesOnHouseContent after house lighting is set to the initial room
	/// lights and tray lighting is initialized.
	/// </summary>
	private void OnInitDependanciesOnHouseContent()
	{
		m_MirrorReflectionService.Init();
		m_UIService.Init();
	}

	/// <summary>
	/// Runs from CleanUp after the house-level teardown. It also cleans m_InteractionManager, which
	/// is declared with the house services, because all partial declarations share one set of
	/// fields.
	/// </summary>
	private void OnCleanUp()
	{
		m_FTUXService.CleanUp();
		m_GameVFXService.CleanUp();
		m_MirrorReflectionService.CleanUp();
		m_EventService.CleanUp();
		m_WishManagerService.CleanUp();
		m_BurningParticlesProviderService.CleanUp();
		m_UIService.CleanUp();
		m_RestockingService.CleanUp(false);
		m_InteractionManager.CleanUp();
		m_ArrowHintService.CleanUp();
		m_VideoService.CleanUp();
	}
}

public partial class GameServices : MonoBehaviour //partial definition
{
	/// <summary>
	/// Cached instance, filled lazily by Instance and cleared by CleanUp.
	/// </summary>
	protected static GameServices m_Instance = null;

	/// <summary>
	/// Set by OnDestroy and by CleanUp, so Instance can reject an object that is still in the scene
	/// but is being torn down.
	/// </summary>
	private bool m_IsDestroyed;

	/// <summary>
	/// Singleton found with FindObjectOfType
    /// </summary>
	public static GameServices Instance
	{
		get
		{
			// Unity's == also reports a destroyed object as null, so a destroyed cached instance
			// triggers a fresh search.
			if (m_Instance == null)
			{
				// Returns null when no GameServices exists in the loaded scenes.
				m_Instance = FindObjectOfType<GameServices>();
				if (m_Instance != null)
				{
					// Destroy only takes effect at the end of the frame, so after CleanUp the
					// object can still be found in the same frame. This flag makes Instance return
					// null instead of reviving it.
					if (m_Instance.m_IsDestroyed == true)
					{
                        //Check if it is not queued for destruction
                        m_Instance = null;
					}
				}
			}
			
			return m_Instance;
		}
	}

    /// <summary>
    /// Checks only the cached field and never searches, so it is true before the first Instance
    /// access even if a GameServices exists in the scene.
    /// </summary>
    public static bool IsInstanceNull { get { return m_Instance == null; } }
}

public partial class GameServices : MonoBehaviour //House Services
{
    [SerializeField]
	[Header("Game Services - Services")]
    protected HouseService m_HouseService = null;

    [SerializeField]
    protected CameraInteractiveObjectService m_CameraInteractiveObjectService = null;

    [SerializeField]
    protected HouseLightingService m_HouseLightingService;

	[SerializeField]
    protected HighlightProviderService m_HighlightProviderService = null;

    [SerializeField]
    protected ShadowService m_ShadowService = null;

    [SerializeField]
    protected InteractionManagerService m_InteractionManager = null;

    [SerializeField]
	protected ResetDragService m_ResetDragService = null;

	[SerializeField]
	protected InteractiveObjectManagerService m_InteractiveObjectManagerService = null;
	
    [SerializeField]
	protected FloorChangeService m_FloorChangeService = null;

	[SerializeField]
    protected ElevatorService m_ElevatorService = null;
    
	[SerializeField]
	protected MaterialProviderService m_MaterialProviderService;
	
	[SerializeField]
    protected HighlightManagerService m_HighLightManagerService = null;

    [SerializeField]
    protected BandMusicControllerService m_BandMusicControllerService = null;
    
	[SerializeField]
    protected CharacterAnchorService m_CharacterAnchorService = null;

    [SerializeField]
    protected ItemPerformanceService m_ItemPerformanceService = null;

    #region house services accessors

    /// <summary>
    /// Read-only access to the house-level services, returning the Inspector references unchanged.
    /// </summary>
    public HouseService HouseService { get { return m_HouseService; } }
    public CameraInteractiveObjectService CameraInteractiveObjectService { get { return m_CameraInteractiveObjectService; } }
    public ElevatorService ElevatorService { get { return m_ElevatorService; } }
    public HouseLightingService HouseLightingService { get { return m_HouseLightingService; } }
    public HighlightProviderService HighlightProviderService { get { return m_HighlightProviderService; } }
    public ShadowService ShadowService { get { return m_ShadowService; } }
    public ResetDragService ResetDragService { get { return m_ResetDragService; } }
    public InteractiveObjectManagerService InteractiveObjectManagerService { get { return m_InteractiveObjectManagerService; } }
    public FloorChangeService FloorChangeService { get { return m_FloorChangeService; } }
    public InteractionManagerService InteractionManagerService { get { return m_InteractionManager; } }
	public MaterialProviderService MaterialProviderService { get { return m_MaterialProviderService; } }
	public HighlightManagerService HighlightManagerService { get { return m_HighLightManagerService; } }
	public BandMusicControllerService BandMusicControllerService { get { return m_BandMusicControllerService; } }
    public CharacterAnchorService CharacterAnchorService { get { return m_CharacterAnchorService; } }
    public ItemPerformanceService ItemPerformanceService { get { return m_ItemPerformanceService; } }
    #endregion
}

public partial class GameServices : MonoBehaviour //Initialization and cleanup
{
    /// <summary>
    /// Covers destruction that does not go through CleanUp, such as a scene unload.
    /// </summary>
    protected void OnDestroy()
    {
        m_IsDestroyed = true;
    }

    /// <summary>
    /// Inits when in lightweight loading screen
    /// </summary>
    public void Init()
    {
        // The material provider uses Initialize rather than Init and is started before every other
        // service here. OnInit runs last.
        m_MaterialProviderService.Initialize();

        m_InteractionManager.Init();

        m_HouseService.Init();
        m_CameraInteractiveObjectService.InitService();
        m_HighlightProviderService.Init();
        m_ResetDragService.Init();
        m_InteractiveObjectManagerService.Init();
        m_FloorChangeService.Init();
		m_ShadowService.Init();
		m_HighLightManagerService.Init();
		m_BandMusicControllerService.Init();
        m_ItemPerformanceService.Init();

		OnInit();
    }

    /// <summary>
    /// Init content of house and dependances like lighitng and room loadings
    /// </summary>
    public void InitDependanciesOnHouse()
    {
        // The elevator starts before the FTUX and wish manager services in
        // OnInitDependanciesOnHouse.
        m_ElevatorService.Init();

        OnInitDependanciesOnHouse();
    }

    /// <summary>
    /// (Re)Inits when house is loaded
    /// </summary>
    public void InitDependanciesOnHouseContent()
    {
        m_HouseLightingService.Init();
        // Runs after the lighting Init on the line above, then tray lighting is set up.
        m_HouseLightingService.SetToInitialRoomLights();
        m_MaterialProviderService.InitializeTrayLighting();


        OnInitDependanciesOnHouseContent();
    }

    //cleanUp all services
    public void CleanUp()
    {
        // Set first so that, once m_Instance is cleared below, a lookup in the same frame skips
        // this object even though Destroy has not run yet.
        m_IsDestroyed = true;
        
        // Item performance is paused before the other services are torn down. Its Cleanup comes
        // later in this sequence.
        m_ItemPerformanceService.Pause(true);
        m_InteractiveObjectManagerService.CleanUp();
        m_HighLightManagerService.CleanUp();
        m_MaterialProviderService.TryCleanUp();
        // Static call, not a serialized service reference.
        WishItemVisual.CleanUp();
        m_HighlightProviderService.CleanUp();
        m_CharacterAnchorService.CleanUp();
        m_ItemPerformanceService.Cleanup();
        OnCleanUp();

        // Character cleanup runs only when an ApplicationServices instance is available.
        if(!ApplicationServices.IsInstanceNull)
            ApplicationServices.Instance.CharactersService.CleanUpOnGameSceneExit();

        // Clears the cache so the next Instance access searches again. The m_IsDestroyed flag
        // stops that search from returning this object.
        m_Instance = null;//Destroys singleton ref
        // Destroys the whole game object, which also triggers OnDestroy.
        Destroy(this.gameObject);
    }

 }
