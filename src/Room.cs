/*
 * Room is a MonoBehaviour that holds one room's bounds, loaders and object lists, and runs its
 * load, save, unload and clean-up lifecycle. Init sets the room data and starts lighting,
 * surfaces, blockers and the exterior. Content then comes from one cached save table
 * (GetLoadedRoomContent) through LoadStaticContent, LoadThemedAndNonThemedContent and
 * LoadDraggableContent. SaveRoomContentToFile writes GenerateSaveContent's table and marks the
 * cache for reload. UpdateObjectsInRoomList keeps m_InteractiveObjects in step with positions
 * inside the room's limits. CleanUpRoom and RestockRoom act on the merged CleanUpRestockingData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Room : MonoBehaviour
{
    /// <summary>
    /// Keys for GetRoomStaticObject. They must equal the DataKey of an entry in
    /// m_StaticObjectDatas.
    /// </summary>
    public const string STATIC_OBJECT_POOL_RESURFACE_CONTROLLER_KEY = "PoolResurfaceController";
    public const string STATIC_OBJECT_WATER_HANDLER_KEY = "WaterHandler";
    public const string STATIC_OBJECT_POOL_WARDROBE_KEY = "PoolWardrobe";
    public const string STATIC_OBJECT_GARDEN_CONTROLLER_KEY = "GardenController";

    /// <summary>
    /// Top-level keys of the room save table. Changing any of them stops existing saves from being
    /// read under the old key.
    /// </summary>
    public const string SAVE_STATIC_OBJECT_SAVE_LOAD_DATA_KEY = "StaticObjects";
    public const string SAVE_DRAGGABLE_OBJECTS_KEY = "DraggableObjectLists";
    public const string SAVE_CHARACTER_DATAS_KEY = "CharacterDatas";
    public const string SAVE_LAST_OPENED_APPLICATION_VERSION = "LastOpenedApplicationVersion";
    public const string SAVE_CLEAN_UP_RESTOCKING_DATA_KEY = "CleanUpRestockingData";
    public const string SAVE_MANAGER_NEED_TO_RESTOCK_SUFFIX = "_NeedToRestock";

    protected const string ROOM_EXTERIOR_PREFABS_PATH = "Prefabs/House/Rooms/RoomExteriors/";
    protected const string EXTERIOR_STRING = "Exterior";

    [Header("Room - Save Load Related")]
    [SerializeField] protected SaveLoadHandler m_StaticObjectsSaveLoadHandler = null;
    [SerializeField] protected List<RoomItemLoader> m_NonThemedRoomItemLoaders = new List<RoomItemLoader>();
    [SerializeField] protected List<RoomItemLoader> m_ThemedRoomItemLoaders = new List<RoomItemLoader>();
    /// <summary>
    /// Rebuilt from scratch by each LoadThemedAndNonThemedContent from the loaded item loaders and
    /// the static distributors, and reused by save and clean-up.
    /// </summary>
    protected List<DistributorComponent> m_DistributorComponents = new List<DistributorComponent>();

    [Header("Room - Static Object Datas")]
    [SerializeField] protected List<StaticObjectData> m_StaticObjectDatas = new List<StaticObjectData>();
    /// <summary>
    /// Distributors placed in the room itself. They are merged into m_DistributorComponents once
    /// each, and UnloadContent destroys their attached objects.
    /// </summary>
    [SerializeField] protected List<DistributorComponent> m_StaticDistributorComponents = new List<DistributorComponent>();
    
    [Header("Room - Life Event Dependent Datas")]
    [SerializeField] protected RoomSurfaceController m_RoomSurfaceController = null;
    [SerializeField] protected RoomInteractionBlockerController m_RoomInteractionBlockerController = null;
    [Header("Room - Feature Dependent Data")]
    [SerializeField] protected List<FeatureDependentData> m_FeatureDependentDatas = new List<FeatureDependentData>();

    [Header("Limits")]
    [SerializeField] protected Transform m_RightLimit = null;
    [SerializeField] protected Transform m_LeftLimit = null;
    [SerializeField] protected Transform m_RightCameraLimit = null;
    [SerializeField] protected Transform m_LeftCameraLimit = null;
    [SerializeField] protected Transform m_TopLimit = null;
    [SerializeField] protected Transform m_BottomLimit = null;
    [SerializeField] protected Transform m_RightLimitForSeenCalculation = null;
    [SerializeField] protected Transform m_LeftLimitForSeenCalculation = null;
    [SerializeField] protected Transform m_FloorPositionIndicator = null;
    [SerializeField] protected Transform m_ZCenterAnchor = null;

    [Header("Camera Anchor")]
    [SerializeField]
	[Tooltip("Only the x of this anchor matters for calculations")]
	protected Transform m_StartCameraAnchor = null;

    [SerializeField, Header("Core Components")]
    protected ResourceAssetLoader.Loader m_ItemsDefaultLoader = null;

    [Header("Room Properties")]
    [SerializeField] protected bool m_IsGenderRestricted = false;

    [Header("Containers")]
    [SerializeField] protected GameObject m_InteractiveObjectsContainer = null;
    [SerializeField] protected Transform m_RoomAnchor = null;

    [Header("Ambience")]
    [SerializeField] protected RoomLighting m_RoomLighting = null;
    [SerializeField] protected bool m_IsAmbientSound3D = true;

    [Header("Exterior Renderers")]
    [SerializeField] protected List<Renderer> m_ExteriorRenderers = null;

    [Header("Pack activities")]
    [SerializeField] protected List<PackActivityData> m_PackActivitiesData = new List<PackActivityData>();

    protected RoomData m_RoomData = null;
    /// <summary>
    /// Objects currently inside this room's bounds, kept up to date by UpdateObjectsInRoomList.
    /// </summary>
    protected List<InteractiveObject> m_InteractiveObjects = new List<InteractiveObject>();
    protected WardrobeDistributorComponent m_AutoStoringWardrobeDistributor = null;
    protected List<CharacterComponent> m_GenderRestrictionCharactersInRoom = new List<CharacterComponent>();
    /// <summary>
    /// Shared scratch buffer for several methods. Each one clears it before and after use.
    /// </summary>
    protected List<InteractiveObject> m_TempInteractiveObjects = new List<InteractiveObject>();
    protected List<InteractiveObject> m_LightingControlObjects = new List<InteractiveObject>();

    /// <summary>
    /// When true, the next GetLoadedRoomContent reloads from file. Init and SaveRoomContentToFile
    /// set it.
    /// </summary>
    protected bool m_ShouldRefreshLoadedRoomContent = false;
    /// <summary>
    /// True when the saved version and the running version both parse as floats and differ.
    /// SpawnContent reads it.
    /// </summary>
    protected bool m_ApplicationUpdatedSinceLastSave = false;

    protected GameEnums.eGender m_CurrentlyRestrictedGender = GameEnums.eGender.NONE;
    protected Action<GameEnums.eGender> m_OnGenderRestrictionChange = null;

    protected Action<Room, bool> m_OnRoomChange = null;
    
    protected Vector2 m_RoomUnitSize = Vector2.zero;

    protected Hashtable m_SaveHashTable = new Hashtable();
    protected Hashtable m_SaveDraggableObjectHashTable = new Hashtable();
    /// <summary>
    /// Cached save table for the room. The clear and restock methods edit it in place.
    /// </summary>
    protected Hashtable m_LoadedHashtable = new Hashtable();
    protected List<InteractiveObject> m_ObjectsToSpawn = new List<InteractiveObject>();

    /// <summary>
    /// Tells InitRoomBoundObjects whether a full initialization has already run. UnloadContent
    /// resets it.
    /// </summary>
    protected bool m_RoomBoundObjectsInitialized = false;

    /// <summary>
    /// Cleared on every themed/non-themed load and read by LoadRoomItem; nothing adds to it, so
    /// LoadRoomItem does nothing.
    /// </summary>
    private Dictionary<string, RoomItemLoader> m_HiddenObjectToLoadAfterFTUX = new Dictionary<string, RoomItemLoader>();
    protected CleanUpRestockingData m_CleanUpRestockingData = null;
    /// <summary>
    /// Restocking of loaded distributors is marked done only after both this flag and
    /// m_RestockedLoadedDistributors are true.
    /// </summary>
    protected bool m_RestockedStaticRoomBoundDistributors = false;
    protected bool m_RestockedLoadedDistributors = false;

    public RoomData RoomData { get { return m_RoomData; } }
    public int RoomIndex { get { return m_RoomData.RoomIndex; } }

    public Vector3 RightLimitPosition { get { return m_RightLimit.position; } }
    public Vector3 LeftLimitPosition { get { return m_LeftLimit.position; } }
    public Vector3 RightCameraLimitPosition { get { return m_RightCameraLimit.position; } }
    public Vector3 LeftCameraLimitPosition { get { return m_LeftCameraLimit.position; } }
    public Vector3 RightLimitForSeenCalculation { get { return m_RightLimitForSeenCalculation.position; } }
    public Vector3 LeftLimitForSeenCalculation { get { return m_LeftLimitForSeenCalculation.position; } }
    public Vector3 BottomLimitPosition { get { return m_BottomLimit.position; } }
    public Vector3 TopLimitPosition { get { return m_TopLimit.position; } }
	/// <summary>
	/// Unrounded width in world units, unlike the rounded width used in CreateRoomUnits.
	/// </summary>
	public float RoomWidth { get { return (m_RightLimit.position.x - m_LeftLimit.position.x); } }
    public RoomLighting RoomLighting { get { return m_RoomLighting; } }
    public List<InteractiveObject> InteractiveObjects { get { return m_InteractiveObjects; } }
    public Vector2 RoomUnitSize {  get { return m_RoomUnitSize; } }
    public Transform RoomAnchor { get { return m_RoomAnchor; } }
    public Transform StartCameraAnchor { get { return m_StartCameraAnchor; } }
    public Transform FloorPositionIndicator { get { return m_FloorPositionIndicator; } }
    public Transform ZCenterAnchor { get { return m_ZCenterAnchor; } }

    public WardrobeDistributorComponent AutoStoringWardrobeDistributorComponent
    {
        get
        {
            // Looks up the wardrobe lazily. A null result is searched for again on every access.
            if (m_AutoStoringWardrobeDistributor == null)
            {
                TryGetAutoStoringWardrobe();
            }
            return m_AutoStoringWardrobeDistributor;
        }
    }

    public GameEnums.eGender CurrentlyRestrictedGender
    {
        get { return m_CurrentlyRestrictedGender; }
    }

    public bool IsGenderRestricted
    {
        get { return m_IsGenderRestricted; }
    }

    public event Action<GameEnums.eGender> OnRestrictedGenderChange
    {
        add
        {
            // Removes the handler before adding it, so subscribing the same handler twice still
            // calls it once per change.
            m_OnGenderRestrictionChange -= value;
            m_OnGenderRestrictionChange += value;
        }
        remove { m_OnGenderRestrictionChange -= value; }
    }

    public event Action<Room,bool> OnRoomChange
    {
        add
        {
            // Same single-subscription guard as the gender event.
            m_OnRoomChange -= value;
            m_OnRoomChange += value;
        }
        remove { m_OnRoomChange -= value; }
    }

    /// <summary>
    /// True while clean-up tray types remain. CleanUpRoom clears them, and SaveRoomContentToFile
    /// waits while this or NeedRestock is true.
    /// </summary>
    public bool NeedCleanUp { get { return (m_CleanUpRestockingData != null && m_CleanUpRestockingData.TrayTypesToCleanUp.Count > 0); } }
    public bool NeedRestock { get { return (m_CleanUpRestockingData != null && m_CleanUpRestockingData.TrayTypesToRestore.Count > 0); } }

    //================================================================
    // MONOBEHAVIOUR METHODS
    //================================================================
    void Start ()
    {

    }

    protected void OnDestroy()
    {
        m_StaticObjectsSaveLoadHandler = null;
        // Lists are cleared and then nulled, so any Room method that uses them after destruction
        // gets null references.
        m_NonThemedRoomItemLoaders.Clear();
        m_NonThemedRoomItemLoaders = null;

        m_ThemedRoomItemLoaders.Clear();
        m_ThemedRoomItemLoaders = null;

        m_DistributorComponents.Clear();
        m_DistributorComponents = null;

        m_InteractiveObjects.Clear();
        m_InteractiveObjects = null;

        m_TempInteractiveObjects.Clear();
        m_TempInteractiveObjects = null;

        m_LightingControlObjects.Clear();
        m_LightingControlObjects = null;

        m_ObjectsToSpawn.Clear();
        m_ObjectsToSpawn = null;

        m_SaveHashTable.Clear();
        m_SaveHashTable = null;

        m_SaveDraggableObjectHashTable.Clear();
        m_SaveDraggableObjectHashTable = null;

        m_LoadedHashtable.Clear();
        m_LoadedHashtable = null;

        m_OnGenderRestrictionChange = null;
        m_OnRoomChange = null;

        m_GenderRestrictionCharactersInRoom.Clear();
        m_GenderRestrictionCharactersInRoom = null;

        m_HiddenObjectToLoadAfterFTUX.Clear();
        m_HiddenObjectToLoadAfterFTUX = null;
    }

    public void CreateRoomUnits()
    {
        // Splits the room into a 4 by 4 grid of units. Example: limits 16 apart give unit width 4.
        // A width of 18 logs the error but still stores 4.5.
        float width = Mathf.Round(m_RightLimit.position.x - m_LeftLimit.position.x);
        float unitWidth = width / 4f;

        float height = Mathf.Round(m_TopLimit.position.y - m_BottomLimit.position.y);
        float unitHeight = height / 4f;

        // The check uses the rounded sizes, so a width of 16.3 rounds to 16 and passes.
        if (width % 4f != 0 || height % 4f != 0)
        {
            Debug.LogError("Room " + this.gameObject.name +
                " is of invalid size, Room height and width must be a multiple of " + 4f + 
                " !, Update BottomLeftAnchor and TopRightAnchor of prefab");
        }

        m_RoomUnitSize = new Vector2(unitWidth, unitHeight);
    }

    public void Init(RoomData roomData)
    {
        // A new room data set means the cached table may belong to another room, so the next read
        // reloads it.
        m_ShouldRefreshLoadedRoomContent = true;
        m_RoomData = roomData;

        if (m_RoomLighting != null)
        {
            m_RoomLighting.Initialize();
        }

        if (m_RoomSurfaceController != null)
        {
            m_RoomSurfaceController.Initialize();
        }

        if (m_RoomInteractionBlockerController != null)
        {
            m_RoomInteractionBlockerController.Initialize();
        }

        // Runs last, after lighting, surfaces and blockers have been initialized.
        InitExterior();
    }

    public void InitRoomBoundObjects(bool isCurrentlySeenRoom = false)
    {
        // After the first full run, passing true only tells each static object that the room
        // became the seen room. Passing false runs the full Initialize again.
        if (m_RoomBoundObjectsInitialized && isCurrentlySeenRoom)
        {
            for (int i=0; i<m_StaticObjectDatas.Count; ++i)
            {
                // Every entry must have its DataObject assigned, because it is called without a
                // null check.
                m_StaticObjectDatas[i].DataObject.ProcessRoomBecomesCurrentlySeenPostInitialization();
            }
            return;
        }

        m_RoomBoundObjectsInitialized = true;

        for (int i = 0; i < m_StaticObjectDatas.Count; ++i)
        {
            m_StaticObjectDatas[i].DataObject.Initialize(isCurrentlySeenRoom);
        }
    }

    public void InitRoomAmbience()
    {
    }

    public void LoadRoomContentFromFile(bool loadBuiltInFileOnly = false)
    {
        // Replaces the whole cache and clears the update flag before the version check sets it
        // again.
        m_LoadedHashtable = ApplicationServices.Instance.SaveManagerService.LoadRoomData(m_RoomData, loadBuiltInFileOnly);
        m_ApplicationUpdatedSinceLastSave = false;

        if (m_LoadedHashtable.ContainsKey(SAVE_LAST_OPENED_APPLICATION_VERSION))
        { 
            float savedVersionNumber = 0.0f;
            float applicationversionNumber = 0.0f;
            // Example: saved "1.4" and running "1.5" differ by 0.1, so the flag is set. A version
            // that does not parse as one float, such as "1.4.2", leaves it false.
            if (float.TryParse(m_LoadedHashtable[SAVE_LAST_OPENED_APPLICATION_VERSION].ToString(), out savedVersionNumber) && 
                float.TryParse(Application.version, out applicationversionNumber) )
            {
                m_ApplicationUpdatedSinceLastSave = Mathf.Abs(savedVersionNumber - applicationversionNumber) >= float.Epsilon;
            }
        }

        if (m_LoadedHashtable.ContainsKey(SAVE_CLEAN_UP_RESTOCKING_DATA_KEY))
        {
            CleanUpRestockingData newData = new CleanUpRestockingData();
            newData.Load(m_LoadedHashtable[SAVE_CLEAN_UP_RESTOCKING_DATA_KEY] as Hashtable);
            // A saved request is merged into any request already held, with isRoomOnCurrentFloor
            // false.
            SetCleanUpRestockData(newData, false);
        }
    }

    public void LoadStaticContent()
    {
        Hashtable loadedHashTable = GetLoadedRoomContent();

        if (m_StaticObjectsSaveLoadHandler != null)
        {
            // A missing section is passed on as an empty table, so the handler always gets a table
            // to load and then initializes.
            Hashtable staticObjects = loadedHashTable.ContainsKey(SAVE_STATIC_OBJECT_SAVE_LOAD_DATA_KEY) ?
                loadedHashTable[SAVE_STATIC_OBJECT_SAVE_LOAD_DATA_KEY] as Hashtable : new Hashtable();
            m_StaticObjectsSaveLoadHandler.Load(staticObjects);
            m_StaticObjectsSaveLoadHandler.Init();
        }

        // Feature checks run after static objects load, so objects listed in them may be destroyed
        // right after they are set up.
        InitializeFeatureDependentContents();
    }

    public void ResetSurfacesGridSpaces()
    {
        if (m_StaticObjectsSaveLoadHandler != null)
        {
            // Only surfaces reachable from the static objects handler are reset. Surfaces inside
            // item loaders are not touched.
            List<SurfaceComponent> surfaceComponents = m_StaticObjectsSaveLoadHandler.GetAllInteractiveComponents<SurfaceComponent>();
            for (int i = 0; i < surfaceComponents.Count; ++i)
            {
                SurfaceComponent surfaceComponent = surfaceComponents[i];
                if (surfaceComponent != null)
                {
                    surfaceComponent.ResetGridSpace();
                }
            }
        }
    }

    public void LoadThemedAndNonThemedContent()
    {
        m_HiddenObjectToLoadAfterFTUX.Clear();
        // The distributor list is rebuilt here, so this must run before save, clean-up or the
        // wardrobe lookup rely on it.
        m_DistributorComponents.Clear();

        Hashtable loadedHashTable = GetLoadedRoomContent();
        for (int i = 0; i < m_NonThemedRoomItemLoaders.Count; ++i)
        {
            RoomItemLoader itemLoader = m_NonThemedRoomItemLoaders[i];

            string itemLoaderName = BDHSaveManagerHelper.FormatObjectName(itemLoader.gameObject.name);
            Hashtable loadedDataForLoader = null;
            // A loader with no saved entry is given null, which matches GenerateSaveContent
            // leaving out empty loaders.
            if (loadedHashTable.ContainsKey(itemLoaderName))
            {
                loadedDataForLoader = loadedHashTable[itemLoaderName] as Hashtable;
            }

            itemLoader.Load(loadedDataForLoader);
            itemLoader.Init();

            // Distributors are gathered only from loaders that finished loading and have a
            // save/load handler.
            if (itemLoader.IsLoaded && itemLoader.SaveLoadHandler != null)
            {
                m_DistributorComponents.AddRange(itemLoader.SaveLoadHandler.GetAllInteractiveComponents<DistributorComponent>());
            }
        }

        for (int i = 0; i < m_ThemedRoomItemLoaders.Count; ++i)
        {
            RoomItemLoader itemLoader = m_ThemedRoomItemLoaders[i];
            string itemLoaderName = BDHSaveManagerHelper.FormatObjectName(itemLoader.gameObject.name);
            Hashtable loadedDataForLoader = null;
            if (loadedHashTable.ContainsKey(itemLoaderName))
            {
                loadedDataForLoader = loadedHashTable[itemLoaderName] as Hashtable;
            }

            itemLoader.Load(loadedDataForLoader);
            itemLoader.Init();
            if (itemLoader.IsLoaded && itemLoader.SaveLoadHandler != null)
            {
                m_DistributorComponents.AddRange(itemLoader.SaveLoadHandler.GetAllInteractiveComponents<DistributorComponent>());
            }
        }

        for (int i=0; i< m_StaticDistributorComponents.Count; ++i)
        {
            // Static distributors may already be found through a loader, so they are added only if
            // missing.
            if (!m_DistributorComponents.Contains(m_StaticDistributorComponents[i]))
            {
                m_DistributorComponents.Add(m_StaticDistributorComponents[i]);
            }
        }

        // If a restock was requested, every distributor restocks instead of loading its saved
        // state.
        bool restockDistributors = (m_CleanUpRestockingData != null && m_CleanUpRestockingData.RestockDistributors);
        for (int i=0; i < m_DistributorComponents.Count; ++i)
        {
            if (restockDistributors)
            {
                m_DistributorComponents[i].RestockDistributor();
            }
            else
            {
                m_DistributorComponents[i].LoadDistributor();
            }
        }
        // The request is cleared only when the static room-bound distributors are also marked
        // restocked. Otherwise RestockDistributors stays set for the next pass.
        m_RestockedLoadedDistributors = true;
        if (restockDistributors && m_RestockedLoadedDistributors && m_RestockedStaticRoomBoundDistributors)
        {
            m_CleanUpRestockingData.RestockDistributors = false;
            m_RestockedLoadedDistributors = false;
            m_RestockedStaticRoomBoundDistributors = false;
        }
    }

    public void LoadRoomItem(string itemName)
    {
        // Loads one loader by name from m_HiddenObjectToLoadAfterFTUX, in the same way as the bulk
        // loader, and appends its distributors.
        if (m_HiddenObjectToLoadAfterFTUX.ContainsKey(itemName))
        {
            Hashtable loadedHashTable = GetLoadedRoomContent();
            RoomItemLoader itemLoader = m_HiddenObjectToLoadAfterFTUX[itemName];

            string itemLoaderName = BDHSaveManagerHelper.FormatObjectName(itemLoader.gameObject.name);
            Hashtable loadedDataForLoader = null;
            if (loadedHashTable.ContainsKey(itemLoaderName))
            {
                loadedDataForLoader = loadedHashTable[itemLoaderName] as Hashtable;
            }

            itemLoader.Load(loadedDataForLoader);
            itemLoader.Init();
            if (itemLoader.IsLoaded && itemLoader.SaveLoadHandler != null)
            {
                m_DistributorComponents.AddRange(itemLoader.SaveLoadHandler.GetAllInteractiveComponents<DistributorComponent>());
            }
        }
    }

	public void LoadDraggableContent()
	{
		Hashtable loadedHashTable = GetLoadedRoomContent();

		// If the room has a saved draggable section, the objects come from it. Otherwise the
		// room's default loader adds its first asset as children of the room.
		if (loadedHashTable.ContainsKey(SAVE_DRAGGABLE_OBJECTS_KEY))
		{
			Hashtable loadedHashtable = loadedHashTable[SAVE_DRAGGABLE_OBJECTS_KEY] as Hashtable;
			foreach (DictionaryEntry entry in loadedHashtable)
			{
				Hashtable draggableDatas = entry.Value as Hashtable;
				if (draggableDatas != null && draggableDatas.ContainsKey("FormattedName"))
				{
					string formattedName = draggableDatas["FormattedName"].ToString();
					bool shouldLoad = false;
					// Locked winnable items are skipped and left in the save table as they are.
					// Unknown items count as unlocked.
					bool isUnlocked = IsItemUnlocked(formattedName);
					shouldLoad |= isUnlocked;

					if (shouldLoad)
					{
						// Every entry that passes must have "PrefabPath", because it is read
						// without a key check.
						string prefabPath = draggableDatas["PrefabPath"].ToString();
						InteractiveObject instance = GameServices.Instance.InteractiveObjectManagerService.LoadInteractiveObject(prefabPath);
						if (instance != null)
						{
                            // New objects are parented to the current view, not to the room.
                            instance.transform.parent = FlowManager.Instance.CurrentView.transform;
                            Vector3 position = Vector3.zero;
                            if (draggableDatas.ContainsKey("ObjectRelativePosition"))
                            {
                                // Positions are normally stored relative to RoomAnchor and rebuilt
                                // by adding its position. Entries that only have "ObjectPosition"
                                // are placed in absolute world space and logged as an error.
                                position = SerializationHelper.DeSerializeVector3(draggableDatas["ObjectRelativePosition"]) + RoomAnchor.position;
                            }
                            else
                            {
                                Debug.LogError(instance.name + " position is loaded in absolute position");
                                position = SerializationHelper.DeSerializeVector3(draggableDatas["ObjectPosition"]);
                            }
                            instance.transform.position = position;
							// The order matters: position first, then Load with the saved data,
							// then Initialize. Spawning waits until SpawnContent.
							instance.Load(draggableDatas);
							instance.Initialize();
							m_ObjectsToSpawn.Add(instance);
						}
					}
				}
			}
		}
		else if (m_ItemsDefaultLoader != null && m_ItemsDefaultLoader.gameObject.activeSelf && m_ItemsDefaultLoader.enabled)
		{
            // Requires at least one entry in m_AssetPathList.
            m_ItemsDefaultLoader.LoadAndAssignAssetAsChildren(m_ItemsDefaultLoader.m_AssetPathList[0].key, transform);
		}

		// Also runs when nothing was loaded, so the room ambience starts in every case.
		SpawnContent();
	}

	/// <summary>
	/// Spawns the room and places all loaded objects in the scene correctly.
    /// Avoids randomizing the objects if a version has been updated since a save
    /// was made, to prevent a direct resetting of objects.
	/// </summary>
	protected void SpawnContent()
	{
		// Passes 0.5 to Spawn when the app version changed since the last save, and -1 otherwise.
		float overrideRandomness = m_ApplicationUpdatedSinceLastSave ? 0.5f : -1.0f;
		for (int i=0; i< m_ObjectsToSpawn.Count; ++i)
		{
			m_ObjectsToSpawn[i].Spawn(overrideRandomness, true);
		}
		
		// The queue is emptied so the next load does not spawn these objects again.
		m_ObjectsToSpawn.Clear();
		HandleRoomAmbience();
	}

    public InteractiveObject GetFirstInteractiveObjectMatchingName(string name)
    {
        for (int i = 0; i < m_InteractiveObjects.Count; ++i)
        {
            // Compares against each object's cached formatted name exactly and returns the first
            // match in list order.
            if (m_InteractiveObjects[i] != null && m_InteractiveObjects[i].CachedFormattedName.Equals(name))
            {
                return m_InteractiveObjects[i];
            }
        }

        return null;
    }

    public void UnloadContent()
    {
        // Stops the ambience loop by the name and anchor used in HandleRoomAmbience.
        AudioManager.Instance.StopLooping3DSFX("RoomAmbienceSFX", m_RoomAnchor.gameObject);
        m_TempInteractiveObjects.Clear();
        m_RoomBoundObjectsInitialized = false;
        for (int i=0; i< m_StaticObjectDatas.Count; ++i)
        {
            m_StaticObjectDatas[i].DataObject.CleanUp();
        }
        
        for (int i = 0; i < m_StaticDistributorComponents.Count; ++i)
        {
            m_StaticDistributorComponents[i].DestroyAllAttachedObjects();
        }

        for (int i = 0; i < m_InteractiveObjects.Count; ++i)
        {
            InteractiveObject currentObject = m_InteractiveObjects[i];
            // Characters are gathered first and destroyed in a separate pass, so
            // m_InteractiveObjects is not modified while it is being read.
            bool isCharacter = InteractiveObjectHelper.IsAttributeContainedInList(currentObject.Attributes, GameEnums.eAttributes.CHARACTER);
            if (isCharacter)
            {
                m_TempInteractiveObjects.Add(currentObject);
            }
        }

        for (int i = 0; i < m_TempInteractiveObjects.Count; ++i)
        {
            // Only characters the room would save are destroyed here.
            if (m_TempInteractiveObjects[i] != null && m_TempInteractiveObjects[i].IsSavableByRoom)
            {
                m_TempInteractiveObjects[i].StartDestruction(false);
            }
        }

        for (int i = 0; i < m_NonThemedRoomItemLoaders.Count; ++i)
        {
            m_NonThemedRoomItemLoaders[i].Unload();
        }
        for (int i = 0; i < m_ThemedRoomItemLoaders.Count; ++i)
        {
            m_ThemedRoomItemLoaders[i].Unload();
        }
        // Called without a null check, so rooms that reach UnloadContent need a static objects
        // handler.
        m_StaticObjectsSaveLoadHandler.UnloadObjectOnSurface();
        m_TempInteractiveObjects.Clear();
    }

    public void SaveRoomContentToFile()
    {
        //Wait until the room is cleaned up and restocked before saving in case the save is triggered in the middle of the operation
        if (NeedCleanUp || NeedRestock)
        {
            return;
        }

        // Containers are snapped shut before the table is generated, so the saved state has them
        // closed.
        SnapCloseAllContainers();

        Hashtable SaveHashTable = GenerateSaveContent();
        ApplicationServices.Instance.SaveManagerService.SaveRoomData(this, SaveHashTable);

        // Each distributor saves itself, separately from the room table.
        for (int i = 0; i < m_DistributorComponents.Count; ++i)
        {
            m_DistributorComponents[i].SaveDistributor();
        }

        // Reset the flag that indicates if the content needs to be reloaded.
        m_ShouldRefreshLoadedRoomContent = true;
    }

    /// <summary>
    /// Gets the file content. Loads it if the room is dirty (cached content is wrong).
    /// </summary>
    /// <returns>The file content.</returns>
    public Hashtable GetLoadedRoomContent()
    {
        // An empty cached table is also reloaded, so a room whose file holds nothing is read from
        // disk on every call.
        if (m_ShouldRefreshLoadedRoomContent || m_LoadedHashtable == null || m_LoadedHashtable.Count == 0)
        {
            m_ShouldRefreshLoadedRoomContent = false;
            bool loadBuiltInFileOnly = false;
            LoadRoomContentFromFile(loadBuiltInFileOnly);
        }

        return m_LoadedHashtable;
    }

    /// <summary>
    /// Does the limits contains the x position.
    /// Checks if the object positioned at x is in the scene. If at least one object
    /// is inside, then it means the object is actually in the scene.
    /// </summary>
    /// <returns><c>true</c>, if limits contains x position, <c>false</c> otherwise.</returns>
    /// <param name="x">The x position.</param>
    public bool DoesLimitsContainsPositionX(float x)
    {
        // Left edge is exclusive and right edge inclusive. An x exactly on the left limit returns
        // false, and one on the right limit returns true.
        return x > m_LeftLimit.position.x && x <= m_RightLimit.position.x;
    }

    /// <summary>
    /// Is the specified point in the room
    /// </summary>
    /// <returns><c>true</c>, if the point is in the room, <c>false</c> otherwise.</returns>
    public bool IsPointInRoom(Vector3 position)
    {
        // Inclusive on all four sides with a 0.001 margin, so a point 0.0005 beyond the right
        // limit still counts as inside. Z is ignored.
        return (position.x >= m_LeftLimit.position.x - 0.001f) &&
            (position.x <= m_RightLimit.position.x + 0.001f) &&
            (position.y >= m_BottomLimit.position.y - 0.001f) &&
            (position.y <= m_TopLimit.position.y + 0.001f);
    }

    /// <summary>
    /// Registers an interactive component's tap component associated to a light switch.
    /// </summary>
    /// <param name="targetInteractiveObject">The Interactive object that you want registered </param>
    public void RegisterLightingControlObject(InteractiveObject targetInteractiveObject, Transform lightTransform)
    {
        // check if light switch is in room and that it is not in list already
        if (IsPointInRoom(lightTransform.position) == true && m_LightingControlObjects.Contains(targetInteractiveObject) == false )
        {
            if (m_RoomLighting != null)
            {
                // Hands the object's BaseTapLightingComponent to the room lighting.
                m_RoomLighting.RegisterLightComponent(targetInteractiveObject.GetInteractiveComponent<BaseTapLightingComponent>());
            }
        }
    }

    /// <summary>
    /// Unregisters an interactive component's tap component associated to a light switch.
    /// </summary>
    /// <param name="targetInteractiveObject">The Interactive object that you want unregistered </param>
    public void UnregisterLightingControlObject(InteractiveObject targetInteractiveObject, Transform lightTransform)
    {
        // check if light switch is in room and that it is not in list already
        if (IsPointInRoom(lightTransform.position) == true && m_LightingControlObjects.Contains(targetInteractiveObject) == false)
        {
            if (m_RoomLighting != null)
            {
                m_RoomLighting.UnregisterLightComponent(targetInteractiveObject.GetInteractiveComponent<BaseTapLightingComponent>());
            }
        }
    }
    
    public void OnLightSwitchTriggered(InteractiveObject targetInteractiveObject, Action onLightUpdating = null)
    {
        // Does nothing when the room has no lighting.
        if (m_RoomLighting != null)
        {
            m_RoomLighting.OnLightSwitchTriggered(targetInteractiveObject, onLightUpdating);
        }
    }

    public void UpdateObjectsInRoomList(InteractiveObject targetInteractiveObject, bool removeObject = false)
    {
        // With removeObject set, the object leaves the list whatever its position. Otherwise its
        // current position decides membership.
        if (removeObject)
        {
            if (m_InteractiveObjects.Contains(targetInteractiveObject))
            {
                m_InteractiveObjects.Remove(targetInteractiveObject);
                // Gender handling runs only when membership actually changes, so a character is
                // tracked at most once per entry into the room.
                if (m_IsGenderRestricted)
                {
                    HandleGenderRestriction(targetInteractiveObject, true);
                }
            }
        }
        else
        {
            if (IsPointInRoom(targetInteractiveObject.transform.position))
            {
                // An object already in the list is not added again, so repeated position updates
                // inside the room are no-ops.
                if (!m_InteractiveObjects.Contains(targetInteractiveObject))
                {
                    m_InteractiveObjects.Add(targetInteractiveObject);
                    if (m_IsGenderRestricted)
                    {
                        HandleGenderRestriction(targetInteractiveObject);
                    }
                }
            }
            else
            {
                if (m_InteractiveObjects.Contains(targetInteractiveObject))
                {
                    m_InteractiveObjects.Remove(targetInteractiveObject);
                    if (m_IsGenderRestricted)
                    {
                        HandleGenderRestriction(targetInteractiveObject, true);
                    }
                }
            }
        }
    }

    public void OnAddedToCameraFrustrum()
    {
        if (m_OnRoomChange != null)
        {
            // Notifies listeners that the room entered the camera view (true) or left it (false,
            // below).
            m_OnRoomChange(this, true);
        }
    }

    public void OnRemovedToCameraFrustrum()
    {
        if (m_OnRoomChange != null)
        {
            m_OnRoomChange(this, false);
        }
    }

    public T GetRoomStaticObject<T>(string objectKey) where T : RoomBoundObject
    {
        for (int i=0; i< m_StaticObjectDatas.Count; ++i)
        {
            StaticObjectData data = m_StaticObjectDatas[i];
            // A matching key whose object is not a T is passed over, and the search continues with
            // later entries.
            if (data.DataKey == objectKey)
            {
                T castedObject = data.DataObject as T;
                if (castedObject != null)
                {
                    return castedObject;
                }
            }
        }

        return null;
    }

    public void CleanUpRoom()
    {
        m_TempInteractiveObjects.Clear();
        // Characters finish eating before any objects are removed.
        ForceCharactersInRoomAutoConsumeFood();

        // Reads m_CleanUpRestockingData directly, so a request must be set before this is called.
        if (m_CleanUpRestockingData.RestockDistributors)
        {
            for (int i = 0; i < m_DistributorComponents.Count; ++i)
            {
                m_DistributorComponents[i].RestockDistributor();
            }
            m_CleanUpRestockingData.RestockDistributors = false;
            m_RestockedLoadedDistributors = false;
            m_RestockedStaticRoomBoundDistributors = false;
        }

        // Walks backwards because matching objects are removed from m_InteractiveObjects inside
        // the loop.
        for (int i= m_InteractiveObjects.Count-1; i >= 0; --i)
        {
            InteractiveObject currentInteractiveObject = m_InteractiveObjects[i];
            if (currentInteractiveObject == null)
            {
                continue;
            }

            WinnableObject winObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(currentInteractiveObject.CachedFormattedName);
            // Non-winnable objects are removed only when they are dynamic and savable and the
            // request includes non-winnables. Otherwise they stay.
            if (winObject == null && (!BDHSaveManagerHelper.IsObjectDynamicAndSavable(currentInteractiveObject, true) || !m_CleanUpRestockingData.RestockNonWinnableObjects))
            {
                continue;
            }

            // Winnable objects are removed only when their tray type is listed for clean-up.
            if (winObject != null && !m_CleanUpRestockingData.TrayTypesToCleanUp.Contains(winObject.TrayType))
            {
                continue;
            }

            m_InteractiveObjects.Remove(currentInteractiveObject);
            // Objects that reset go back to the shared clean-object pool. Those that cannot reset
            // are destroyed, except customization items still attached to a character.
            if (currentInteractiveObject.TryReset())
            {
                GameServices.Instance.InteractiveObjectManagerService.AddObjectToCachedCleanObjectPool(currentInteractiveObject);
            }
            else
            {
                CharacterCustomizationComponent customizationComponent = currentInteractiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
                if (customizationComponent != null)
                {
                    if (customizationComponent.AttachedCharacterComponent == null)
                    {
                        m_TempInteractiveObjects.Add(currentInteractiveObject);
                    }
                }
                else
                {
                    m_TempInteractiveObjects.Add(currentInteractiveObject);
                }
            }
        }

        for (int i = 0; i < m_TempInteractiveObjects.Count; ++i)
        {
            if (m_TempInteractiveObjects[i] != null)
            {
                // ReturnToWinnable is cleared before destruction for every object collected here.
                m_TempInteractiveObjects[i].ReturnToWinnable = false;
                m_TempInteractiveObjects[i].StartDestruction(false);
            }
        }

        m_TempInteractiveObjects.Clear();
        // Containers, stains and limited winnables are handled after removal, so only objects that
        // remain are affected.
        SnapCloseAllContainers();
        CleanStainsInRoom();
        TryReAttachAllLimitedWinnableObjects();

        if (m_CleanUpRestockingData != null)
        {
            // Clearing the tray types makes NeedCleanUp false, which allows SaveRoomContentToFile
            // to save again.
            m_CleanUpRestockingData.TrayTypesToCleanUp.Clear();
        }
    }

    public void RestockRoom()
    {
        // The restocking service does the work with the requested tray types. Clearing the list
        // afterwards makes NeedRestock false.
        GameServices.Instance.RestockingService.RestockRoom(this, m_CleanUpRestockingData.TrayTypesToRestore, m_CleanUpRestockingData.RestockNonWinnableObjects);
        if (m_CleanUpRestockingData != null)
        {
            m_CleanUpRestockingData.TrayTypesToRestore.Clear();
        }
    }

    public void SetCleanUpRestockData(CleanUpRestockingData newData, bool isRoomOnCurrentFloor)
    {
        // The request is created on first use. Later requests are merged into it rather than
        // replacing it.
        if (m_CleanUpRestockingData == null)
        {
            m_CleanUpRestockingData = new CleanUpRestockingData();
        }

        m_CleanUpRestockingData.MergeData(newData, isRoomOnCurrentFloor);
    }	

    public Transform GetPackActivityCenter(string packActivityName)
	{
		// Returns the first pack whose name matches exactly, or null when none do.
		for (int i = 0; i < m_PackActivitiesData.Count; ++i)
		{
			if (m_PackActivitiesData[i].PackName == packActivityName)
			{
				return m_PackActivitiesData[i].ActivityCenter;
			}
		}
		return null;
	}
}
