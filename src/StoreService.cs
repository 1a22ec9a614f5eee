/*
 * Connects in-app purchase events to the game's pack catalogue and manages the transition into the
 * store views. While the component is enabled it listens to store and pack-utility events. On
 * those events it writes a saved, encrypted flag for each unlocked pack, and it records each
 * purchase for the session and for telemetry. OpenStore and OpenStoreToPack choose a flow action
 * and its parameters, then start a transition intro. Only when that intro finishes does
 * OpenStoreAfterFade clean up the boxes and fire the action. In the game scene, registered boxes
 * report when they are seen, and a half-second timer keeps choosing the nearest locked seen box to
 * animate as the main box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP;
using TelraTia.PackDefinitionModule;
using TelraTia.Telemetry;

public class StoreService : MonoBehaviour
{
    /// <summary>
    /// A product id containing this substring goes through GetSubscriptionPackName instead of the
    /// pack definition lookup in GetPacksIncludedInPack.
    /// </summary>
    private const string SUBSCRIPTION_ALL_AROUND_KEY_WORD = "Month";
    /// <summary>
    /// GetSubscriptionPackName tests these as substrings and checks "12" before "1", because every
    /// id containing "12" also contains "1".
    /// </summary>
    private const string SUB_12_KEY = "12";
    private const string SUB_1_KEY = "1";
    private const string SUB_TRIAL_KEY = "Trial";
    private const string OPEN_STORE_POPUP = "GO_TO_STORE_POPUP";
    public const string OPEN_STORE = "GO_TO_STORE";
    private const string OPEN_STORE_LOADING = "GO_TO_STORE_LOADING";
    private const string OPEN_STORE_FROM_GAME_SCENE_LOADING = "GO_TO_STORE_FROM_GAME_SCENE_LOADING";
    private const string OPEN_STORE_FROM_GAME_SCENE_POPUP = "GO_TO_STORE_FROM_GAME_SCENE_POPUP";
    private const string GO_TO_STORE_FROM_GAME_SCENE_POPUP = "GO_TO_STORE_FROM_GAME_SCENE_POPUP";
    private const string GO_TO_STORE_FROM_GAME_SCENE_LOADING = "GO_TO_STORE_FROM_GAME_SCENE_LOADING";

    private const string OPEN_SINGLE_PACK_STORE_POPUP = "GO_TO_SINGLE_PACK_STORE_POPUP";
    public const string OPEN_SINGLE_PACK_STORE = "GO_TO_SINGLE_PACK_STORE";
    private const string OPEN_SINGLE_PACK_STORE_LOADING = "GO_TO_SINGLE_PACK_STORE_LOADING";
    /// <summary>
    /// Holds the same string as GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_LOADING. This is why
    /// OpenStore's Equals check against this constant matches the action it picks in the game
    /// scene.
    /// </summary>
    private const string OPEN_SINGLE_PACK_STORE_FROM_GAME_SCENE_LOADING = "GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_LOADING";
    private const string OPEN_SINGLE_PACK_STORE_FROM_GAME_SCENE_POPUP = "GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_POPUP";
    private const string GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_POPUP = "GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_POPUP";
    private const string GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_LOADING = "GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_LOADING";

    /// <summary>
    /// Seconds between a box being seen and StartBoxAnimation running. It is also the interval
    /// between re-picks while more than one box is seen.
    /// </summary>
    private const float REFRESH_BOX_TIMER_DURATION = 0.5f;
    
    public enum eStoreBehaviour
    {
        Snap,
        Scroll,
    }

    private const eStoreBehaviour STORE_BEHAVIOUR = eStoreBehaviour.Snap;
    /// <summary>
    /// The recently purchased names are saved under this key as one string joined with ';'.
    /// </summary>
    private const string RECENTLY_PURCHASED_STRING_SAVE_KEY = "RecentlyPurchasedPacksNames";

    public const string VIDEO_UPSELL_PURCHASE_KEY = "VideoUpsell_Purchase";
    public const string VIDEO_UPSELL_TIMESTAMP_KEY = "VideoUpsell_Timestamp";

    public const string DAILY_REWARD_CONVERSION_ITEM_KEY = "DailyRewardConversionItem";
    public const string DAILY_REWARD_CONVERSION_TIMESTAMP_KEY = "DailyRewardConversionTimestamp";

    public enum eStoreForcedPopupType
    {
        NONE = 0,
        POPUP = 1,
        NON_POPUP = 2
    }

    public StorePayoffController StorePayoffController { get { return m_StorePayoffController; } }
    /// <summary>
    /// Becomes true after any PurchaseSucceeded in this session, because the purchased product's id
    /// and its child ids are added to the list.
    /// </summary>
    public bool PurchaseMadeThisSession { get { return m_PurchasedItems.Count > 0; } }
    public List<RalvovikStoreBox> RegisteredBoxesInGameScene { get { return m_RegisteredBoxesInGameScene; } }
    /// <summary>
    /// OpenStoreAfterFade sets this to false, so boxes reported during the store transition are
    /// ignored. Outside code uses the setter to accept them again.
    /// </summary>
    public bool AcceptNewlySeenBoxes { get { return m_AcceptNewlySeenBoxes; } set { m_AcceptNewlySeenBoxes = value; } }
    public string LastSnappedToPack { get { return m_LastSnappedToPack; } }
    public string PackTappedToGetToStore { get { return m_PackTappedToGetToStore; } set { m_PackTappedToGetToStore = value; } }
    public List<string> RecentlyPurchasedPacksNames { get { return m_RecentlyPurchasedPackNames; } }

    [SerializeField]
    private StorePayoffController m_StorePayoffController;
    /// <summary>
    /// The box that has had ActivateAsMainBox called. m_NextAnimatedBox only holds a choice until
    /// ActivateNextBox moves it here, and UnregisterBoxFromGameScene clears both.
    /// </summary>
    private RalvovikStoreBox m_CurrentAnimatedBox;
    private RalvovikStoreBox m_NextAnimatedBox;

    /// <summary>
    /// OpenStore writes the action and m_ParametersForAction, and OpenStoreCoroutine reads them
    /// after the intro ends. A second OpenStore call before then overwrites both.
    /// </summary>
    private string m_ActionToFire;
    private Dictionary<string, object> m_ParametersForAction;

    protected List<string> m_RecentlyPurchasedPackNames = new List<string>();

    private readonly char[] RECENTLY_PURCHASED_STRING_SEPARATOR = new char[1] { ';' };
    /// <summary>
    /// Kept only in memory: the ids of products bought this session, plus the child product ids of
    /// any bundle bought.
    /// </summary>
    private List<string> m_PurchasedItems = new List<string>();
    private List<RalvovikStoreBox> m_RegisteredBoxesInGameScene = new List<RalvovikStoreBox>();
    private List<RalvovikStoreBox> m_CurrentlySeenBoxes = new List<RalvovikStoreBox>();
    /// <summary>
    /// Awake hooks this timer's m_OnDone to StartBoxAnimation, and only Update ticks it.
    /// </summary>
    private Timer m_CurrentlySeenBoxesRefreshTimer = new Timer(REFRESH_BOX_TIMER_DURATION);
    private bool m_AcceptNewlySeenBoxes = true;

    /// <summary>
    /// Set when the store is opened from the game scene. PurchaseSucceeded reports it to the
    /// funnel, or "MainMenu" when it is empty.
    /// </summary>
    private string m_CurrentRoomID = string.Empty;

    private string m_LastSnappedToPack = string.Empty;
    private string m_PackTappedToGetToStore = string.Empty;
    [SerializeField] private bool m_ShouldUseLoadingScreen;
    /// <summary>
    /// OpenStore captures this flag, and the next PurchaseSucceeded reports it and resets it to
    /// false.
    /// </summary>
    private bool m_CameFromGiftUpsell = false;

    private void Awake()
    {
        m_CurrentlySeenBoxesRefreshTimer.IsHandlingPauseManager = true;
        m_CurrentlySeenBoxesRefreshTimer.m_OnDone = StartBoxAnimation;
    }

    private void OnEnable()
    {
        // @NOTE : Because we want the StorePayoffController to listen to
        // the "OnCurrencyBalanceChanged" event first.
        if (m_StorePayoffController != null)
        {
            m_StorePayoffController.Initialize(this);
        }

        Store.PurchaseSucceeded += PurchaseSucceeded;
        // OnPurchaseStatusUpdated is attached to initialization, product retrieval, product
        // updates, validation and the pack utility's status event, so the saved pack flags are
        // re-synced after each of them.
        Store.Initialized += OnPurchaseStatusUpdated;
        Store.ProductRetrievalSuccess += OnPurchaseStatusUpdated;
        Store.ProductRetrievalSuccess += OnProductsFirstServed;
        Store.ProductsUpdated += OnPurchaseStatusUpdated;

        Store.PurchaseValidationCompleted += OnProductValidationComplete;

        Store.PurchaseRestoreSucceeded += OnRestoreComplete;

        PackStoreUtility.Instance.PurchaseStatusUpdated += OnPurchaseStatusUpdated;
    }

    private void OnDisable()
    {
        // Checks the singletons with IsInstanceNull before touching Instance, so unsubscribing is
        // skipped when a singleton is already gone.
        if (!Store.IsInstanceNull)
        {
            Store.PurchaseSucceeded -= PurchaseSucceeded;
            Store.Initialized -= OnPurchaseStatusUpdated;
            Store.ProductRetrievalSuccess -= OnPurchaseStatusUpdated;
            Store.ProductRetrievalSuccess -= OnProductsFirstServed;
            Store.ProductsUpdated -= OnPurchaseStatusUpdated;

            Store.PurchaseValidationCompleted -= OnProductValidationComplete;

            Store.PurchaseRestoreSucceeded -= OnRestoreComplete;
        }

        if (!PackStoreUtility.IsInstanceNull)
        {
            PackStoreUtility.Instance.PurchaseStatusUpdated -= OnPurchaseStatusUpdated;
        }
    }

    private void Update()
    {
        if (m_CurrentlySeenBoxesRefreshTimer != null)
        {
            m_CurrentlySeenBoxesRefreshTimer.Update();
        }
    }

    /// <summary>
    /// The validated product is ignored: any completed validation triggers the same full re-sync.
    /// </summary>
    private void OnProductValidationComplete(StoreProduct product)
    {
        OnPurchaseStatusUpdated();
    }

    /// <summary>
    /// Ends the first-served timer that AppLauncher starts, once: the save flag keeps later starts
    /// from starting it again.
    /// </summary>
    private void OnProductsFirstServed()
    {
        if (!SaveManager.Instance.Load("IAPTimerRecorded", false))
        {
            LandanoTelemetry.EndTimedEvent("Timer.IAPFirstServed", null);
            SaveManager.Instance.Save("IAPTimerRecorded", true);
        }
    }

    /// <summary>
    /// Only ever writes true. A pack that reads as locked now keeps any saved true flag from
    /// earlier, and nothing happens while PackDefinition has no instance.
    /// </summary>
    private void OnPurchaseStatusUpdated()
    {
        if (!PackDefinition.IsInstanceNull)
        {
            var packs = PackDefinition.Instance.Packs;
            foreach (Pack pack in packs)
            {
                bool isUnlocked = BDHHelper.IsPackUnlocked(pack.Name);
                if (isUnlocked)
                {
                    SaveManager.Instance.AddEncryptedKey(pack.Name);
                    SaveManager.Instance.Save(pack.Name, true);
                }
            }
        }
    }


    #region Public Methods
    /// <summary>
    /// Must run before the recently purchased list reflects saved data; until then the list starts
    /// empty.
    /// </summary>
    public void Init()
    {
        LoadRecentlyPurchasedPacksNames();
    }

	/// <summary>
	/// Expands the product into its own pack name plus every descendant product id. It appends them
	/// to the recently purchased list, without de-duplicating against earlier entries, and saves
	/// each one as an unlocked encrypted flag. For example, a bundle with children A and B yields
	/// [bundle, A, B].
	/// </summary>
	public void OnNewProductPurchased(string productId)
	{
		List<string> packsIncluded = GetPacksIncludedInPack(productId);
		if(packsIncluded != null && packsIncluded.Count > 0)
			AddRecentlyPurchasedPacks(packsIncluded);

        for (int i = 0; i < packsIncluded.Count; i++)
        {
            string packName = packsIncluded[i];
            
            SaveManager.Instance.AddEncryptedKey(packName);
            SaveManager.Instance.Save(packName, true);
        }
	}

    public void ClearRecentlyPurchasedPacksNames()
    {
        m_RecentlyPurchasedPackNames.Clear ();
        SaveManager.Instance.Save (RECENTLY_PURCHASED_STRING_SAVE_KEY, "");
    }

    /// <summary>
    /// Uses the loading screen only when the POPUP feature status is LOW or MID; every other status
    /// means a popup.
    /// </summary>
    public bool ShouldUseLoadingScreen()
    {
        BDHTierSystemService.eFeatureStatus popupStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.POPUP);

        return popupStatus == BDHTierSystemService.eFeatureStatus.LOW || popupStatus == BDHTierSystemService.eFeatureStatus.MID;
    }

    public bool WasPackPurchasedThisSession(string packName)
    {
        return m_PurchasedItems.Contains(packName);
    }

    public void ClearLastLocation()
    {
        m_CurrentRoomID = string.Empty;
    }

    public void ClearLastSnappedToPack()
    {
        m_LastSnappedToPack = string.Empty;
    }

    public void OpenStore(Dictionary<string, object> parameters = null, eStoreForcedPopupType storeForcedPopupType = eStoreForcedPopupType.NONE, Dictionary<string, object> passedParams = null)
    {
        if (!GameServices.IsInstanceNull && GameServices.Instance.HouseService != null)
        {
            GameServices.Instance.HouseService.SaveWholeHouse();
        }

        m_CameFromGiftUpsell = ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell();

        // Order of precedence: first the tier default, then the forced type overrides it, and
        // finally the buffer-scene check forces non-popup. For example, a forced POPUP with a LOW
        // loading status still ends up as non-popup.
        bool shouldUsePopup = !ShouldUseLoadingScreen();
        switch (storeForcedPopupType)
        {
            case eStoreForcedPopupType.POPUP:
                shouldUsePopup = true;
                break;
            case eStoreForcedPopupType.NON_POPUP:
                shouldUsePopup = false;
                break;
        }
       
        if(ShouldGoToBufferScene())
            shouldUsePopup = false;
        
        string actionToFire = string.Empty;

        // An existing GameServices instance means the call comes from the game scene, so the
        // from-game-scene action variants are used.
        if (!GameServices.IsInstanceNull)
        {
            actionToFire = shouldUsePopup ? GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_POPUP : GO_TO_SINGLE_PACK_STORE_FROM_GAME_SCENE_LOADING;
        }
        else
        {
            actionToFire = shouldUsePopup ? OPEN_SINGLE_PACK_STORE_POPUP : OPEN_SINGLE_PACK_STORE;
        }

        // Only the non-popup path records the currently seen room under ROOM_ID_TO_LOAD_KEY.
        // UpdateParameters also creates the dictionary if it is null.
        if(!shouldUsePopup)
            parameters = UpdateParameters(parameters);

        // Both conditions imply shouldUsePopup is false, so UpdateParameters has already run and
        // parameters is not null here. For example, in the game scene with a MID loading status,
        // the action becomes GO_TO_BUFFER with NEXT_ACTION set to the single-pack loading action.
        if(ShouldGoToBufferScene() || actionToFire.Equals(OPEN_STORE_FROM_GAME_SCENE_LOADING) || actionToFire.Equals(OPEN_SINGLE_PACK_STORE_FROM_GAME_SCENE_LOADING))
        {
            parameters.Add("NEXT_ACTION", actionToFire);
            actionToFire = "GO_TO_BUFFER";
        }

        if (passedParams != null)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>();
            }

            // The caller's entries are merged last with Dictionary.Add. A key that is already
            // present, such as NEXT_ACTION or ROOM_ID_TO_LOAD_KEY, throws ArgumentException.
            for (int i = 0; i < passedParams.Count; ++i)
            {
                parameters.Add(passedParams.ElementAt(i).Key, passedParams.ElementAt(i).Value);
            }
        }

        m_ActionToFire = actionToFire;

        // Only the popup path pauses the game, because the non-popup path leaves the current view.
        if (shouldUsePopup)
        {
            PauseManager.Instance.Pause();
        }

        // In the game scene, this hides the UI, pauses the gift hint timer, records the room and
        // plays the house transition intro for that room's floor. Otherwise it plays the plain
        // loading intro. Both routes end in OpenStoreAfterFade.
        if (GameServices.Instance != null)
        {
            GameServices.Instance.UIService.ShowUI(false);
            GameServices.Instance.UIService.HeartMeter.PauseGiftHintTimer();

            m_CurrentRoomID = GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition();
            ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone += OpenStoreAfterFade;
            ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionIntro(GameServices.Instance.HouseService.GetFloorOfRoom(m_CurrentRoomID).FloorIndex);
        }
        else
        {
            ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenIntroDone += OpenStoreAfterFade;
            ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenIntro();
        }

        // Assigned after the intro is started. OpenStoreCoroutine reads it only after two yields,
        // so it sees this value.
        m_ParametersForAction = parameters;
    }

    /// <summary>
    /// Records the pack to snap to and the pack that was tapped, and stops touch handling. It
    /// passes SnapToItem plus the merged passedParams to OpenStore as parameters, so OpenStore's
    /// own passedParams argument stays null.
    /// </summary>
    public void OpenStoreToPack(string packName, string packTaped, eStoreForcedPopupType storeForcedPopupType = eStoreForcedPopupType.NONE, Dictionary<string, object> passedParams = null)
    {
        m_LastSnappedToPack = packName;
        m_PackTappedToGetToStore = packTaped;
        TouchManager.Instance.CancelAllTouches();
        TouchManager.Instance.IsHandlingTouches = false;

        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.ShowUI(false);
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        
        string snapToItemKey = "SnapToItem";

        parameters.Add(snapToItemKey, packName);

        if (passedParams != null)
        {
            for (int i = 0; i < passedParams.Count; ++i)
            {
                parameters.Add(passedParams.ElementAt(i).Key, passedParams.ElementAt(i).Value);
            }
        }

        OpenStore(parameters, storeForcedPopupType);
    }

    /// <summary>
    /// Registering the same box twice has no effect.
    /// </summary>
    public void RegisterBoxFromGameScene(RalvovikStoreBox ralvovikStoreBox)
    {
        if (!m_RegisteredBoxesInGameScene.Contains(ralvovikStoreBox))
        {
            m_RegisteredBoxesInGameScene.Add(ralvovikStoreBox);
        }
    }

    /// <summary>
    /// Drops every reference to the box so a later timer callback cannot animate it. Unlike
    /// RemoveFromCurrentlySeenBoxes, it does not call DeactivateAsMainBox.
    /// </summary>
    public void UnregisterBoxFromGameScene(RalvovikStoreBox ralvovikStoreBox)
    {
        m_RegisteredBoxesInGameScene.Remove(ralvovikStoreBox);

        if (m_CurrentlySeenBoxes.Contains(ralvovikStoreBox))
        {
            m_CurrentlySeenBoxes.Remove(ralvovikStoreBox);
        }

        if (m_CurrentAnimatedBox == ralvovikStoreBox)
        {
            m_CurrentAnimatedBox = null;
        }

        if (m_NextAnimatedBox == ralvovikStoreBox)
        {
            m_NextAnimatedBox = null;
        }
    }

    /// <summary>
    /// Does nothing while m_AcceptNewlySeenBoxes is false or the box is already listed. Otherwise
    /// it adds the box and starts the timer, so StartBoxAnimation runs once the timer elapses.
    /// </summary>
    public void AddToCurrentlySeenBoxes(RalvovikStoreBox storeBox)
    {
        if (m_AcceptNewlySeenBoxes)
        {
            if (!m_CurrentlySeenBoxes.Contains(storeBox))
            {
                m_CurrentlySeenBoxes.Add(storeBox);
                m_CurrentlySeenBoxesRefreshTimer.Start();
            }
        }
    }
    /// <summary>
    /// Deactivates the box first if it is the current main box. The timer stops once no seen boxes
    /// remain, so no pick runs on an empty list.
    /// </summary>
    public void RemoveFromCurrentlySeenBoxes(RalvovikStoreBox storeBox)
    {
        if (m_CurrentAnimatedBox == storeBox)
        {
            m_CurrentAnimatedBox.DeactivateAsMainBox();
            m_CurrentAnimatedBox = null;
        }

        if (m_CurrentlySeenBoxes.Contains(storeBox))
        {
            m_CurrentlySeenBoxes.Remove(storeBox);
        }

        if (m_CurrentlySeenBoxes.Count <= 0)
        {
            m_CurrentlySeenBoxesRefreshTimer.Stop();
        }
    }

    /// <summary>
    /// Calls CleanUp(false) on each non-null registered box and on the current animated box. It
    /// empties the seen list but keeps the registered list, so GainFocus can rebuild the seen list
    /// from it later.
    /// </summary>
    public void CleanUp()
    {
        for (int i = 0; i < m_RegisteredBoxesInGameScene.Count; i++)
        {
            if (m_RegisteredBoxesInGameScene[i] != null)
            {
                m_RegisteredBoxesInGameScene[i].CleanUp(false);
            }
        }

        if (m_CurrentAnimatedBox != null)
        {
            m_CurrentAnimatedBox.CleanUp(false);
        }

        m_CurrentAnimatedBox = null;
        m_NextAnimatedBox = null;

        m_CurrentlySeenBoxesRefreshTimer.Stop();
        m_CurrentlySeenBoxes.Clear();
    }

    /// <summary>
    /// Re-adds every registered box whose IsCurrentlySeen is true. Because it goes through
    /// AddToCurrentlySeenBoxes, it has an effect only while m_AcceptNewlySeenBoxes is true.
    /// </summary>
    public void GainFocus(Dictionary<string, object> parameters)
    {
        for (int i = 0; i < m_RegisteredBoxesInGameScene.Count; i++)
        {
            if (m_RegisteredBoxesInGameScene[i].IsCurrentlySeen)
            {
                AddToCurrentlySeenBoxes(m_RegisteredBoxesInGameScene[i]);
            }
        }
    }

    /// <summary>
    /// "UnlockAll" and "SubscriptionExclusive" are decided before the PacksVisible check, so they
    /// can still be shown when other packs are hidden. Every other pack is hidden when PacksVisible
    /// is false.
    /// </summary>
    public bool ShouldShowPackInStore(string packName)
    {
        if (packName.Equals("UnlockAll"))
        {
            return BDHPackAvailability.UnlockAllEnabled;
        }

        bool subscriptionEnabled = BDHPackAvailability.SubscriptionEnabled;
        bool packsVisible = BDHPackAvailability.PacksVisible;

        if (packName == "SubscriptionExclusive")
        {
            return subscriptionEnabled;
        }

        if (!packsVisible)
        {
            return false;
        }

        // With the subscription enabled, these three named packs are always hidden.
        if (subscriptionEnabled)
        {
            if (packName == "DecoratorBox" || 
                packName == "PainterBox" || 
                packName == "MasterDecoratorBundle")
            {
                return false;
            }
        }

        bool packsEnabled = BDHPackAvailability.PacksEnabled;
        bool isBundle = IsPackABundle(packName);
        List<string> availablePacks = BDHPackAvailability.AvailablePacks;

        // Three cases. With the subscription on and packs enabled, a pack must be in
        // AvailablePacks and a bundle must also be completely available. With the subscription on
        // and packs disabled, bundles are hidden and other packs are shown without the
        // AvailablePacks check. With the subscription off, the first rule applies.
        if (subscriptionEnabled)
        {
            if (packsEnabled)
            {
                if (!availablePacks.Contains(packName))
                {
                    return false;
                }
                else if (isBundle)
                {
                    return IsBundleCompletelyAvailable(packName);
                }
            }
            else if (isBundle)
            {
                return false;
            }
        }
        else
        {
            if (!availablePacks.Contains(packName))
            {
                return false;
            }
            else if (isBundle)
            {
                return IsBundleCompletelyAvailable(packName);
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the subscription id when the subscription is enabled and allowed. Otherwise it
    /// returns the first completely available bundle that directly contains the pack, and otherwise
    /// the pack itself.
    /// </summary>
    public string GetBiggestPackIncludingPack(string pack, bool includeSubscription = true)
    {
        if (BDHPackAvailability.SubscriptionEnabled && includeSubscription)
        {
            return BDHSubscriptionHelper.GetSubscriptionPackId();
        }

        string bundle = GetBundleIncludingPack(pack);

        if (!string.IsNullOrEmpty(bundle))
        {
            return bundle;
        }

        return pack;
    }

    /// <summary>
    /// The first pack that is available, shown and a bundle is returned at once. Otherwise the last
    /// matching non-bundle wins, and null is returned if none match. For example, [A, C, BundleX]
    /// with all three qualifying returns BundleX, while [A, C] returns C.
    /// </summary>
    public string GetBiggestPackIncludingItem(string itemId, bool includeSubOrUnlockall = true, bool excludeSinglePackStoreBundles = false)
    {
        if (BDHPackAvailability.SubscriptionEnabled && includeSubOrUnlockall)
        {
            return BDHSubscriptionHelper.GetSubscriptionPackId();
        }

        string packToPurchase = null;

        List<string> packNames = GetPacksIncludingItem(itemId, excludeSinglePackStoreBundles);
        List<string> availablePacks = BDHPackAvailability.AvailablePacks;


        // Reached with includeSubOrUnlockall false, or with the subscription disabled. The
        // removals happen only in the first case.
        if (!includeSubOrUnlockall)
        {
            packNames.Remove(BDHSubscriptionHelper.GetSubscriptionPackId());
            packNames.Remove("UnlockAll");
        }

        for (int i = 0; i < packNames.Count; i++)
        {
            string packName = packNames[i];
            if (availablePacks.Contains(packName) && ApplicationServices.Instance.StoreService.ShouldShowPackInStore(packName))
            {
                if (GameConstants.Store.BUNDLE_PACKS_IDS.Contains(packName))
                {
                    return packName;
                }
                
                packToPurchase = packName;
            }
        }

        return packToPurchase;
    }

    /// <summary>
    /// The three names at the end are appended without the exclude or visibility checks, after the
    /// filtered PackDefinition packs.
    /// </summary>
    public List<string> GetShownPacksInStore()
    {
        List<string> shownPacks = new List<string>();
        List<Pack> allPacks = new List<Pack>(PackDefinition.Instance.Packs);
        for (int i = 0; i < allPacks.Count; i++)
        {
            if (!GameConstants.Store.PACKS_TO_EXCLUDE.Contains(allPacks[i].Name) && ShouldShowPackInStore(allPacks[i].Name))
            {
                shownPacks.Add(allPacks[i].Name);
            }
        }
        
        shownPacks.Add("Dreamtopia");
        shownPacks.Add("Blissa");
        shownPacks.Add("DailyGifts");

        return shownPacks;
    }

    /// <summary>
    /// Like GetShownPacksInStore, but it also drops purchased packs and does not append the three
    /// fixed names.
    /// </summary>
    public List<string> GetAvailableToPurchasePacksInStore()
    {
        List<string> shownPacks = new List<string>();
        List<Pack> allPacks = new List<Pack>(PackDefinition.Instance.Packs);
        for (int i = 0; i < allPacks.Count; i++)
        {
            if (!GameConstants.Store.PACKS_TO_EXCLUDE.Contains(allPacks[i].Name) && ShouldShowPackInStore(allPacks[i].Name) && !StoreUtility.IsProductPurchased(allPacks[i].Name))
            {
                shownPacks.Add(allPacks[i].Name);
            }
        }

        return shownPacks;
    }

    /// <summary>
    /// A lower index in ORDER_OF_BOX_TO_SNAP_TO_IN_GAMESCENE means a higher priority. Packs not in
    /// that list are ignored, and the result is null if none match. For example, packs at indices 4
    /// and 1 give the pack at index 1.
    /// </summary>
    public string GetBestPackToSnapToInGameScene(List<string> packs)
    {
        string bestPackToSnapTo = null;
        int bestPriority = int.MaxValue;

        for (int i = 0; i < packs.Count; i++)
        {
            var pack = packs[i];

            if (GameConstants.Store.ORDER_OF_BOX_TO_SNAP_TO_IN_GAMESCENE.Contains(pack))
            {
                int index = GameConstants.Store.ORDER_OF_BOX_TO_SNAP_TO_IN_GAMESCENE.IndexOf(pack);
                if (index < bestPriority)
                {
                    bestPackToSnapTo = pack;
                    bestPriority = index;
                }
            }
        }
        return bestPackToSnapTo;
    }

    /// <summary>
    /// Compares the current flow view key with the two store view keys.
    /// </summary>
    public bool IsCurrentlyInStore()
    {
        return FlowManager.Instance.CurrentView.Key == "STORE" || FlowManager.Instance.CurrentView.Key == "SINGLE_PACK_STORE";
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Uses the buffer scene when the LOADING feature status is LOW or MID. It returns false when
    /// the services or the tier system are missing.
    /// </summary>
    protected bool ShouldGoToBufferScene()
    {
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null)
        {
            BDHTierSystemService.eFeatureStatus loadingStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.LOADING);
            return loadingStatus == BDHTierSystemService.eFeatureStatus.LOW || loadingStatus == BDHTierSystemService.eFeatureStatus.MID;
        }
        return false;
    }

    #endregion

    #region Private Methods

    private void OnRestoreComplete()
    {
        BDHPackAvailability.ForceValidateCurrentConfiguration();
    }

    /// <summary>
    /// Reports the gift-upsell flag and resets it first. It then records the product and its direct
    /// child ids, reports the funnel with the room, and updates the saved counters and the
    /// availability flags.
    /// </summary>
    private void PurchaseSucceeded(StoreProduct product)
    {
        Telemetry.Purchase_GiftUpsellReached(product.ID, m_CameFromGiftUpsell.ToString());
        m_CameFromGiftUpsell = false;

        m_PurchasedItems.Add(product.ID);
        Telemetry.PurchaseFunnel(string.IsNullOrEmpty(m_CurrentRoomID) ? "MainMenu" : m_CurrentRoomID);

        if (product.ChildProducts.Count > 0)
        {
            List<string> ids = GetProductIDs(product.ChildProducts);
            m_PurchasedItems.AddRange(ids);
        }

        SaveNewPurchase();
        SaveTimeToFirstPurchase();
        BDHPackAvailability.RefreshOnPurchaseComplete();
    }

    /// <summary>
    /// Reads the saved total, adds one, publishes it as a user property and saves it. For example,
    /// a saved 2 becomes 3.
    /// </summary>
    private void SaveNewPurchase()
    {
        int numPurchases = SaveManager.Instance.Load("SAVED_TOTAL_PURCHASES", 0);

        numPurchases++;
        LandanoTelemetry.SetUserProperty("count.iap", numPurchases.ToString());
        LandanoTelemetry.UpdateUserProperties();

        SaveManager.Instance.Save("SAVED_TOTAL_PURCHASES", numPurchases);
    }

    /// <summary>
    /// Adds the saved game seconds to Time.time and formats the result from the TimeSpan's Hours,
    /// Minutes and Seconds, which drops whole days. For example, 90061 seconds is 1 day, 1 hour, 1
    /// minute and 1 second, and becomes "01:01:01". The flag then makes this run only once.
    /// </summary>
    private void SaveTimeToFirstPurchase()
    {
        bool isFirstTimePurchase = SaveManager.Instance.Load("SAVED_FIRST_TIME_PURCHASE", true);

        if (isFirstTimePurchase)
        {
            int seconds = SaveManager.Instance.Load("SAVED_GAME_TIME_SECONDS", 0) + (int)Time.time;
            System.TimeSpan timer = System.TimeSpan.FromSeconds(seconds);
            string timerString = string.Format("{0:D2}:{1:D2}:{2:D2}", timer.Hours, timer.Minutes, timer.Seconds);
            LandanoTelemetry.SetUserProperty("timer.firstpurchase", timerString);
            LandanoTelemetry.UpdateUserProperties();
            SaveManager.Instance.Save("SAVED_FIRST_TIME_PURCHASE", false);
        }
    }

    /// <summary>
    /// Turns a set of products into a list of their ids, in the set's enumeration order.
    /// </summary>
    private static List<string> GetProductIDs(HashSet<StoreProduct> products)
    {
        List<string> productIDs = new List<string>();

        foreach (StoreProduct storeProduct in products)
        {
            productIDs.Add(storeProduct.ID);
        }

        return productIDs;
    }

    /// <summary>
    /// With one seen box, that box is used. With several, the closest locked box is used, which can
    /// be null. A change of box deactivates the old one before the new one is activated, and the
    /// timer restarts only with several boxes, so the choice is checked again as the camera moves.
    /// </summary>
    private void StartBoxAnimation()
    {
        if (m_CurrentlySeenBoxes.Count > 0)
        {
            RalvovikStoreBox boxToAnimate = null;
            if (m_CurrentlySeenBoxes.Count == 1)
            {
                boxToAnimate = m_CurrentlySeenBoxes[0];
            }
            else
            {
                boxToAnimate = GetClosestBox();
            }

            if (boxToAnimate != m_CurrentAnimatedBox)
            {
                m_NextAnimatedBox = boxToAnimate;

                if (m_CurrentAnimatedBox != null)
                {
                    m_CurrentAnimatedBox.DeactivateAsMainBox();
                }

                ActivateNextBox();
            }

            if (m_CurrentlySeenBoxes.Count > 1)
            {
                m_CurrentlySeenBoxesRefreshTimer.Start();
            }
        }
    }

    private void ActivateNextBox()
    {
        if (m_NextAnimatedBox != null)
        {
            m_CurrentAnimatedBox = m_NextAnimatedBox;
            m_CurrentAnimatedBox.ActivateAsMainBox();
            m_NextAnimatedBox = null;
        }
    }

    /// <summary>
    /// Sets the box's z to the camera's z, so only the x-y offset counts. For example, a camera at
    /// (0,0,-10) and a box at (3,4,5) give a distance of 5. Only boxes with IsLocked true are
    /// considered, and the result is null if none are.
    /// </summary>
    private RalvovikStoreBox GetClosestBox()
    {
        Vector3 cameraPos = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;
        float closestDistance = float.MaxValue;
        RalvovikStoreBox closestBox = null;

        for (int i = 0; i < m_CurrentlySeenBoxes.Count; i++)
        {
            Vector3 boxPosInLine = m_CurrentlySeenBoxes[i].WorldAnchor.position;
            boxPosInLine.z = cameraPos.z;

            float distance = Vector3.Distance(boxPosInLine, cameraPos);

            if (distance < closestDistance && m_CurrentlySeenBoxes[i].IsLocked)
            {
                closestDistance = distance;
                closestBox = m_CurrentlySeenBoxes[i];
            }
        }

        return closestBox;
    }

    /// <summary>
    /// Unsubscribes from both intro events because OpenStore subscribed to only one of them. It
    /// stops accepting seen boxes and cleans them up before the coroutine fires the action.
    /// </summary>
    private void OpenStoreAfterFade()
    {
        ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenIntroDone -= OpenStoreAfterFade;
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone -= OpenStoreAfterFade;
        m_AcceptNewlySeenBoxes = false;
        CleanUp();
        StartCoroutine(OpenStoreCoroutine());
    }

    /// <summary>
    /// Waits for the unused assets to unload and for the end of the frame, then loads the action's
    /// scene additively.
    /// </summary>
    private IEnumerator OpenStoreCoroutine()
    {
        yield return Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
        FlowManager.Instance.TriggerAction(m_ActionToFire, m_ParametersForAction, null, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Creates the dictionary when it is null. In the game scene it adds the RoomId of the first
    /// currently seen room, unless the key is already present or no room or room id is found.
    /// </summary>
    private static Dictionary<string, object> UpdateParameters(Dictionary<string, object> parameters)
    {
        if (parameters == null)
        {
            parameters = new Dictionary<string, object>();
        }

        if (!GameServices.IsInstanceNull
            && !parameters.ContainsKey("ROOM_ID_TO_LOAD_KEY"))
        {
            string currentRoomId = string.Empty;
            Room currentRoom = null;
            List<Room> currentRooms = GameServices.Instance.CameraInteractiveObjectService.CurrentlySeenRooms;
            if (currentRooms != null && currentRooms.Count > 0)
            {
                currentRoom = currentRooms[0];
            }

            if (currentRoom != null)
            {
                RoomData roomData = currentRoom.RoomData;
                if (roomData != null)
                {
                    currentRoomId = roomData.RoomId;
                }
            }

            if (!string.IsNullOrEmpty(currentRoomId))
            {
                parameters.Add("ROOM_ID_TO_LOAD_KEY", currentRoomId);
            }
        }

        return parameters;
    }

    private bool IsPackABundle(string packName)
    {       
        if (string.IsNullOrEmpty(packName))
        {
            return false;
        }

        return GameConstants.Store.BUNDLE_PACKS_IDS.Contains(packName);
    }

    /// <summary>
    /// A bundle is completely available when it is in AvailablePacks, the store has it, it is not
    /// purchased and none of its direct children are purchased. Grandchildren are not checked.
    /// </summary>
    private bool IsBundleCompletelyAvailable(string bundleName)
    {
        var bundle = Store.Instance.GetProduct(bundleName);

        if (!BDHPackAvailability.AvailablePacks.Contains(bundleName))
        {
            return false;
        }

        if (bundle == null)
        {
            return false;
        }

        List<StoreProduct> purchasedProducts = StoreUtility.GetAllPurchasedProducts();

        if (purchasedProducts.Contains(bundle))
        {
            return false;
        }

        HashSet<StoreProduct> products = bundle.ChildProducts;
        if (products != null)
        {
            foreach (StoreProduct product in products)
            {
                if (purchasedProducts.Contains(product))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Walks BUNDLE_PACKS_IDS in list order and returns the first completely available bundle that
    /// has the pack as a direct child, or null.
    /// </summary>
    private string GetBundleIncludingPack(string pack)
    {
        List<string> bundles = GameConstants.Store.BUNDLE_PACKS_IDS;

        for (int i = 0; i < bundles.Count; i++)
        {
            if (IsBundleCompletelyAvailable(bundles[i]))
            {
                StoreProduct bundle = Store.Instance.GetProduct(bundles[i]);

                HashSet<StoreProduct> products = bundle.ChildProducts;
                if (products != null)
                {
                    foreach (StoreProduct product in products)
                    {
                        if (product.ID == pack)
                        {
                            return bundles[i];
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Lists each pack that holds the item, followed by all of its ancestor product ids, with no
    /// duplicates. Single-pack bundles can be left out of the ancestors. For example, pack A inside
    /// BundleX inside BundleY gives [A, BundleX, BundleY].
    /// </summary>
    protected List<string> GetPacksIncludingItem(string itemId, bool excludeSinglePackStoreBundles = false)
    {
        List<string> packs = new List<string>();

        IList<Pack> packInItem = PackDefinition.Instance.GetPacksForItem(itemId);
        for (int i = 0; i < packInItem.Count; i++)
        {
            string packId = packInItem[i].Name;
            
            if (!packs.Contains(packId))
            {
                packs.Add(packId);
            }

            StoreProduct childProduct = Store.Instance.GetProduct(packId);

            if (childProduct != null)
            {
                List<string> parentProductIds = GetParentProductsIdsRecursively(childProduct);
                if (excludeSinglePackStoreBundles)
                {
                    for (int j = 0; j < GameConstants.Store.SINGLE_PACK_BUNDLES.Length; j++)
                    {
                        parentProductIds.Remove(GameConstants.Store.SINGLE_PACK_BUNDLES[j]);
                    }
                }
                
                for (int j = 0; j < parentProductIds.Count; j++)
                {
                    if (!packs.Contains(parentProductIds[j]))
                    {
                        packs.Add(parentProductIds[j]);
                    }
                }
            }
        }

        return packs;
    }

    /// <summary>
    /// Depth-first: each parent id comes before that parent's own ancestors. An id reachable
    /// through several paths appears once per path.
    /// </summary>
    private List<string> GetParentProductsIdsRecursively(StoreProduct storeProduct)
    {
        List<string> parentProducts = new List<string>();

        HashSet<StoreProduct> products = storeProduct.ParentProducts;
        if (products != null)
        {
            foreach (StoreProduct product in products)
            {
                parentProducts.Add(product.ID);
                parentProducts.AddRange(GetParentProductsIdsRecursively(product));
            }
        }

        return parentProducts;
    }

    /// <summary>
    /// Appends without checking for duplicates and saves the whole list at once.
    /// </summary>
    protected void AddRecentlyPurchasedPacks(List<string> packNames)
    {
        m_RecentlyPurchasedPackNames.AddRange(packNames);
        SaveRecentlyPurchasedPacksNames ();
    }

    /// <summary>
    /// RemoveEmptyEntries turns a saved "" into an empty list. For example, "A;B" loads as [A, B].
    /// </summary>
    protected void LoadRecentlyPurchasedPacksNames()
    {
        string serializedPackNames = SaveManager.Instance.Load(RECENTLY_PURCHASED_STRING_SAVE_KEY, "");
        m_RecentlyPurchasedPackNames = new List<string>(serializedPackNames.Split(RECENTLY_PURCHASED_STRING_SEPARATOR, System.StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>
    /// Joins the names with ';' and no trailing separator. A name that contains ';' would load back
    /// as two entries.
    /// </summary>
    protected void SaveRecentlyPurchasedPacksNames()
    {
        string serializedPackNames = "";

        for(int i = 0; i < m_RecentlyPurchasedPackNames.Count; i++)
        {
            if(i != 0)
            {
                serializedPackNames += RECENTLY_PURCHASED_STRING_SEPARATOR[0];
            }

            serializedPackNames += m_RecentlyPurchasedPackNames[i];
        }

        SaveManager.Instance.Save(RECENTLY_PURCHASED_STRING_SAVE_KEY, serializedPackNames);
    }
	
	/// <summary>
	/// Maps a subscription id to its pack name, or otherwise looks the pack up in PackDefinition.
	/// It then adds that store product's descendant ids, without duplicates. For example, a bundle
	/// with child A, which itself has child B, gives [bundle, A, B].
	/// </summary>
	protected List<string> GetPacksIncludedInPack(string packId)
	{
		List<string> packs = new List<string>();
		string packName = string.Empty;

		if(packId.Contains(SUBSCRIPTION_ALL_AROUND_KEY_WORD))
		{
			packName = GetSubscriptionPackName(packId);
		}
		else
		{
			Pack pack = PackDefinition.Instance.GetPack(packId);
			packName = pack.Name;
		}

		if(!packs.Contains(packName))
		{
			packs.Add(packName);
		}

		var grandparentProduct = Store.Instance.GetProduct(packName);
		List<string> packIds  = GetChildProductsIdsRecursively(grandparentProduct);

		for(int i = 0; i < packIds.Count; i++)
		{
			if(!packs.Contains(packIds[i]))
			{
				packs.Add(packIds[i]);
			}
		}

		return packs;
	}

	/// <summary>
	/// "12" is tested before "1". An id containing "12" and "Trial" maps to "12MonthsTrial7". An id
	/// containing neither "12" nor "1" returns an empty string.
	/// </summary>
	string GetSubscriptionPackName(string packID)
	{
		if(packID.Contains(SUB_12_KEY))
		{
			if(packID.Contains(SUB_TRIAL_KEY))
			{
				return "12MonthsTrial7";
			}
			else
			{
				return "12Months";
			}
		}
		else if(packID.Contains(SUB_1_KEY))
		{
			if(packID.Contains(SUB_TRIAL_KEY))
			{
				return "1MonthTrial7";
			}
			else
			{
				return "1Month";
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Depth-first: each child id comes before that child's own descendants, and the list is empty
	/// when ChildProducts is null.
	/// </summary>
	private List<string> GetChildProductsIdsRecursively(StoreProduct storeProduct)
	{
		List<string> childProducts = new List<string>();

		HashSet<StoreProduct> products = storeProduct.ChildProducts;
		if (products != null)
		{
			foreach (StoreProduct product in products)
			{
				childProducts.Add(product.ID);
				childProducts.AddRange(GetChildProductsIdsRecursively(product));
			}
		}

		return childProducts;
	}
    #endregion
}
