/*
 * Save/load handler for an object gated behind a store pack. While no unlocked objects have been
 * spawned, it behaves as its base handler. Once prefabs listed in m_UnlockedObjectPrefab have been
 * loaded from Resources and parented under their anchors, Load, Unload, Init, SaveContent and the
 * component lookups are delegated to those spawned handlers. Tapping while locked opens the store
 * on the pack. Unlock spawns and initializes the objects from the room's saved data, unlocks the
 * store box, hides the locked visuals and raises OnPayoffComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.PackDefinitionModule;
using DG.Tweening;

public class LockableSaveLoadHandler : SaveLoadHandler
{
    /// <summary>
    /// Pairs a Resources path with the anchor its spawned instance is parented to and reset to zero
    /// position and rotation and unit scale.
    /// </summary>
    [Serializable]
    public class UnlockedPrefab
    {
        [SerializeField] protected string m_SaveLoadHandlerPrefabPath;
        [SerializeField] protected Transform m_Anchor;

        public string SaveLoadHandlerPrefabPath { get { return m_SaveLoadHandlerPrefabPath; } }
        public Transform Anchor { get { return m_Anchor; } }
    }

    [Header("Lockable Specifics")]
    [SerializeField, PackDefinitionPack] protected string m_Pack;
    protected string m_BiggestPackIncludingPack;

    [SerializeField] protected BaseTapComponent m_TapComponent;
    [SerializeField] protected List<UnlockedPrefab> m_UnlockedObjectPrefab = new List<UnlockedPrefab>();
    [SerializeField] protected Transform m_LockedAnchor;
    [SerializeField] protected RalvovikStoreBox m_StoreBox;
    [SerializeField] protected List<GameObject> m_GameObjectToDisableWhenUnlocked = new List<GameObject>();
    
    // Cached
    protected List<SaveLoadHandler> m_UnlockedObjects;
    /// <summary>
    /// This object's entry in the loaded room content, read once by GetInitialLoadHash. It seeds
    /// spawned objects and is written back as is by SaveContent while nothing has been spawned.
    /// </summary>
    protected Hashtable m_InitialHash;

    private event Action m_OnPayoffComplete;
    private Tweener m_PayoffTweener;

    // Properties
    public string PackName {get { return m_Pack; }}
    /// <summary>
    /// Depends on pack state rather than on this object, so it can turn true at runtime before any
    /// unlocked object exists; hence most branches also test IsVisualUnlocked.
    /// </summary>
    public bool IsUnlocked { get { return BDHHelper.IsPackUnlocked(m_Pack); }}
    public bool IsVisualUnlocked { get { return  m_UnlockedObjects != null && m_UnlockedObjects.Count > 0; }}
    private List<SaveLoadHandler> UnlockedObjects { get { return m_UnlockedObjects; } }

    /// <summary>
    /// Added to this object's position when asking which room contains it.
    /// </summary>
    protected readonly Vector3 ROOM_POSITION_OFFSET = Vector3.up * 0.5f;

    // Interface
    public event Action OnPayoffComplete
    {
        add
        {
            m_OnPayoffComplete -= value;
            m_OnPayoffComplete += value;
        }
        remove
        {
            m_OnPayoffComplete -= value;
        }
    }
    // MonoBehaviour Methods
    protected override void Awake()
    {
        base.Awake();

        // The tap handler is attached only if the pack is locked at Awake; Unlock removes it
        // again.
        if ( !IsUnlocked && m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped += OnTapped;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped -= OnTapped;
        }

        if (m_PayoffTweener != null)
        {
            m_PayoffTweener.Kill();
            m_PayoffTweener = null;
        }
    }

    // ISaveData
    public override void Load(Hashtable hashTable)
    {

        PreLoadingInitialize();

        if (IsUnlocked && IsVisualUnlocked)
        {
            for (int i = 0; i < UnlockedObjects.Count; i++)
            {
                // Each spawned object's data is keyed by its formatted name; a missing or null
                // entry leaves that object without a Load call.
                string name = BDHSaveManagerHelper.FormatObjectName(UnlockedObjects[i].name);
                Hashtable coolHash = null;

                if (hashTable.ContainsKey(name))
                {
                    coolHash = (Hashtable)hashTable[name];

                    if (coolHash != null)
                    {
                        UnlockedObjects[i].Load(coolHash);
                    }
                }
            }
        }
        else
        {
            base.Load(hashTable);
        }

        // The box is initialized as locked only when the pack is locked and nothing has been
        // spawned.
        m_BiggestPackIncludingPack = ApplicationServices.Instance.StoreService.GetBiggestPackIncludingPack(m_Pack);

        InitializeStoreBox();
    }

    public override void Unload()
    {
        if (IsUnlocked && IsVisualUnlocked)
        {
            for (int i = 0; i < UnlockedObjects.Count; i++)
            {
                UnlockedObjects[i].Unload();
            }
        }
        else
        {
            base.Unload();
        }
    }

    public override void UnloadObjectOnSurface()
    {
        if (IsUnlocked && IsVisualUnlocked)
        {
            for (int i = 0; i < UnlockedObjects.Count; i++)
            {
                UnlockedObjects[i].UnloadObjectOnSurface();
            }
        }
        else
        {
            base.UnloadObjectOnSurface();
        }
    }

    public override void Init()
    {
        GetInitialLoadHash();

        if (IsUnlocked && IsVisualUnlocked)
        {
            for (int i = 0; i < UnlockedObjects.Count; i++)
            {
                UnlockedObjects[i].Init();
            }
        }
        else
        {
            base.Init();
        }
    }

    public override Hashtable SaveContent()
    {
        // Hashtable.Add requires the formatted names of the spawned objects to be distinct.
        Hashtable retVal = new Hashtable();

        if (IsUnlocked && IsVisualUnlocked)
        {
            for (int i = 0; i < UnlockedObjects.Count; i++)
            {
                string key = BDHSaveManagerHelper.FormatObjectName(UnlockedObjects[i].gameObject.name);
                retVal.Add(key, UnlockedObjects[i].SaveContent());
            }

            return retVal;
        }

        // While nothing is spawned, the data read at load is returned unchanged in preference to
        // the base handler's content.
        if (m_InitialHash != null)
        {
            return m_InitialHash;
        }

        return base.SaveContent();    
    }

    public override string GetInteractiveObjectId<T>()
    {
        // Returns the first non-empty id among the spawned objects, or null when none has one.
        if (IsUnlocked && IsVisualUnlocked)
        {
            for (int i = 0; i < UnlockedObjects.Count; i++)
            {
                string id = UnlockedObjects[i].GetInteractiveObjectId<T>();

                if (!String.IsNullOrEmpty(id))
                {
                    return id;
                }
            }

            return null;
        }

        return base.GetInteractiveObjectId<T>();
    }

    public override T GetInteractiveComponent<T>()
    {
        if (IsUnlocked && IsVisualUnlocked)
        {
            for (int i = 0; i < UnlockedObjects.Count; i++)
            {
                T interactiveComponent = UnlockedObjects[i].GetInteractiveComponent<T>();

                if (interactiveComponent != null)
                {
                    return interactiveComponent;
                }
            }

            return null;
        }

        return base.GetInteractiveComponent<T>();
    }

    public override List<T> GetAllInteractiveComponents<T>()
    {
        if (IsUnlocked && IsVisualUnlocked)
        {
            List<T> components = new List<T>();

            for (int i = 0; i < UnlockedObjects.Count; i++)
            {
                components.AddRange(UnlockedObjects[i].GetAllInteractiveComponents<T>());
            }

            return components;
        }

        return base.GetAllInteractiveComponents<T>();
    }

    // Public Methods
    public void Unlock()
    {
        // The tap handler is removed first, so further taps no longer open the store.
        if (m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped -= OnTapped;
        }

        StartPayoff();
    }

    // Protected Methods
    protected override void ProcessPreLoadingInitialization()
    {
        base.ProcessPreLoadingInitialization();
        GetInitialLoadHash();

        // For a pack bought this session, objects are spawned here only if the payoff controller
        // reports a payoff for it; otherwise they are spawned whenever the pack is unlocked.
        if (ApplicationServices.Instance.StoreService.WasPackPurchasedThisSession(PackName))
        {
            if (ApplicationServices.Instance.StoreService.StorePayoffController.DidPackHavePayoff(PackName))
            {
                LoadObjectIfUnlocked();
            }
        }
        else
        {
            LoadObjectIfUnlocked();
        }
    }

    // Private Methods
    private void StartPayoff()
    {
        // Loads and initializes the spawned objects from the initial hash but leaves anchors
        // active; PayoffComplete below disables them.
        LoadObjectIfUnlocked(true, false);

        if (m_StoreBox != null)
        {           //box slide
            m_StoreBox.UnlockBox();
        }

        PayoffComplete();
    }

    private void PayoffComplete()
    {
        m_LockedAnchor.gameObject.SetActive(false);
        
        for (int i = 0; i < m_GameObjectToDisableWhenUnlocked.Count; i++)
        {
            m_GameObjectToDisableWhenUnlocked[i].SetActive(false);
        }
        
        m_PayoffTweener = null;

        if (m_OnPayoffComplete != null)
        {
            m_OnPayoffComplete.Invoke();
        }
    }

    private void LoadObjectIfUnlocked(bool loadSaveDataAndInitializeUnlockedObjects = false, bool disableAnchor = true)
    {
        // Spawns at most once: after any instance is added, IsVisualUnlocked is true and later
        // calls do nothing. If every prefab load fails, the list stays empty and a later call
        // tries again.
        if (!IsVisualUnlocked && IsUnlocked)
        {
            if (m_UnlockedObjects == null)
            {
                m_UnlockedObjects = new List<SaveLoadHandler>(m_UnlockedObjectPrefab.Count);
            }

            for (int i = 0; i < m_UnlockedObjectPrefab.Count; i++)
            {
                // A path that loads nothing is skipped without an error.
                SaveLoadHandler prefab = Resources.Load<SaveLoadHandler>(m_UnlockedObjectPrefab[i].SaveLoadHandlerPrefabPath);

                if (prefab != null)
                {
                    SaveLoadHandler obj = Instantiate(prefab) as SaveLoadHandler;

                    m_UnlockedObjects.Add(obj);

                    obj.transform.SetParent(m_UnlockedObjectPrefab[i].Anchor);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    // Spawned handlers share this handler's RoomItemLoader.
                    obj.RoomItemLoader = RoomItemLoader;

                    if (loadSaveDataAndInitializeUnlockedObjects && m_InitialHash != null)
                    {
                        // Strips the suffix Instantiate appends, so "Lamp(Clone)" looks up "Lamp".
                        // Load is still called with null when the key is absent.
                        string key = obj.name.Replace("(Clone)", string.Empty);
                        Hashtable loadHash = null;

                        if (m_InitialHash.ContainsKey(key))
                        {
                            loadHash = (Hashtable)m_InitialHash[key];
                        }

                        obj.Load(loadHash);
                        obj.Init();
                    }
                }
            }

            if (disableAnchor)
            {
                m_LockedAnchor.gameObject.SetActive(false);
                for (int i = 0; i < m_GameObjectToDisableWhenUnlocked.Count; i++)
                {
                    m_GameObjectToDisableWhenUnlocked[i].SetActive(false);
                }
            }
        }
    }

    private void InitializeStoreBox()
    {
        bool isLocked = !IsUnlocked && !IsVisualUnlocked;

        if (m_StoreBox != null)
        {
            m_StoreBox.InitializeBox(isLocked);
        }
    }

    /// <summary>
    /// Ignored while game services are gone or the heart meter is in payoff. Otherwise it cancels
    /// touches, sends telemetry and opens the store on m_Pack with the upsell arguments.
    /// </summary>
    private void OnTapped()
    {
        if (!GameServices.IsInstanceNull && !GameServices.Instance.UIService.HeartMeter.IsInPayoff())
        {
            TouchManager.Instance.CancelAllTouches();
            Telemetry.Upsell_Video_StoreOpened(m_Pack);
            Telemetry.Store_Tapped_Box(m_Pack);   ///box telem
            Telemetry.Store_Opened("INGAME_BOX_UPSELL");
            Dictionary<string, object> forcedPopupArgs = new Dictionary<string, object>()
            {
                { "UPSELL_ITEM_ID", m_Pack },
                { "FROM_POPUP_TYPE", GameEnums.eUpsellType.VIDEO }
            };
            ApplicationServices.Instance.StoreService.OpenStoreToPack(m_Pack, m_Pack,
                                                                      StoreService.eStoreForcedPopupType.NONE,
                                                                      forcedPopupArgs);
        }
    }

    private void GetInitialLoadHash()
    {
        if (GameServices.IsInstanceNull)
        {
            return;
        }

        // Cached after the first lookup. The key comes from the RoomItemLoader's object name, not
        // from this object's name.
        if (m_InitialHash == null)
        {
            Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(transform.position + ROOM_POSITION_OFFSET);
            Hashtable roomHash = room.GetLoadedRoomContent();
            string key = BDHSaveManagerHelper.FormatObjectName(RoomItemLoader.gameObject.name);

            if (roomHash.ContainsKey(key))
            {
                m_InitialHash = (Hashtable)roomHash[key];
            }
        }
    }
}
