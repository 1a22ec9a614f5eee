/*
 * Keeps the catalog of winnable objects: it builds one master list from WinnableObjects, indexes
 * it by name hash, and tracks each object's lock state and tray quantities against the saved
 * house, character, elevator and distributor data. Initialize must run first, because every
 * lookup, reward pick and tray query reads the list and dictionaries it fills, and it fills them
 * in a fixed order. GetNextWinnableObject then picks a reward through a chain of fallbacks: garden
 * seed, fixed progression, locked items in owned packs, locked store items, and finally duplicate
 * decorations. GainWinnableObject records the reward. Quantities and lock flags are stored through
 * SaveManager under keys built from each object's name, and pack and store callbacks unlock items
 * or grant garden amounts as purchases arrive.
 */
using TelraTia.PackDefinitionModule;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Manager that handles setting up and communicating availability of winnable objects for various game functionality.
/// </summary>
public class WinnableObjectManagerService : MonoBehaviour
{
    // ID For the object used to parse player progression on gift box data
    public const string GIFT_BOX_OBJECT_NAME_KEY = "GiftBox";
    /// <summary>
    /// Key of the container hashtable inside a gift box's save data;
    /// UpdateWinnableObjectFromGiftBoxSaveData reads the name of the contained prefab from it.
    /// </summary>
    public const string GIFT_BOX_SAVE_DATA_KEY = "ContainerDataComponent";

    /// <summary>
    /// SaveManager flag set after the first full recount of placed objects; while it is false,
    /// UpdateNumberedWinnableObjectsCountFromSaveFiles rebuilds the default maximums from scratch.
    /// </summary>
    private const string MAX_COUNT_SAVED_ONCE_KEY = "MaxCountSavedOnce";
    /// <summary>
    /// SaveManager flag that makes TryApplyItemExtraQuantity add each object's
    /// ExtraAvailableQuantity only once per save.
    /// </summary>
    private const string EXTRA_QUANTITY_APPLIED_KEY = "ExtraQuantityApplied";
    /// <summary>
    /// SaveManager key holding the index of the last tray category GetRandomLockedWinnableObject
    /// drew from, so the category rotation carries over between sessions.
    /// </summary>
    private const string LAST_RANDOM_LOCKED_TYPE_KEY = "LastRandomLockedTypeKey";

    // ID For the object used to parse player progression on the Sock Distributor data
    private const string HOLIDAY_SOCK_OBJECT_NAME_KEY = "HolidaySock";
    /// <summary>
    /// Key of the distributor hashtable in a holiday sock's save data; its
    /// AttachedObjectFormattedNames list names every object attached to the sock.
    /// </summary>
    private const string HOLIDAY_SOCK_SAVE_DATA_KEY = "SockDistributorComponent";

    /// <summary>
    /// One-time SaveManager flags for the garden starting grants: free-user seeds and produce, VIP
    /// seeds and produce, and fertilizer. Each flag is saved as true once its grant has run.
    /// </summary>
    private const string GARDEN_CONSUMABLES_INITIAL_AMOUNT_FREE_APPLIED_KEY = "GardenConsumablesInitialAmountFreeSavedOnceKey";
    private const string GARDEN_CONSUMABLES_INITIAL_AMOUNT_VIP_APPLIED_KEY = "GardenConsumablesInitialAmountVIPSavedOnceKey";
    private const string GARDEN_FERTILIZER_INITIAL_AMOUNT_FREE_APPLIED_KEY = "GardenFertilizerInitialAmountFreeSavedOnceKey";

    /// <summary>
    /// Remote configuration keys read through ConfigurationManager: how many rewards pass between
    /// seed gifts for basic and VIP users (defaults 5 and 3), and whether seed gifts are on at all
    /// (default false).
    /// </summary>
    private const string SEED_HEART_GIFT_BASIC_FREQUENCY_KEY = "SeedHeartGiftFrequencyBasic";
    private const string SEED_HEART_GIFT_VIP_FREQUENCY_KEY = "SeedHeartGiftFrequencyVIP";
    private const string SEED_HEART_GIFT_ENABLED_KEY = "SeedHeartGiftEnabled";

    /// <summary>
    /// Pack whose items receive OnPackUnlocked whenever any registered pack's purchase callback
    /// fires, no matter which pack was bought.
    /// </summary>
    public static readonly string UNLOCK_ITEMS_WHEN_SUBSCRIBED_PACK = "SubscriptionExclusiveUnlock";
    /// <summary>
    /// Packs whose items OnPackUnlocked also notifies when BDHHelper.IsUnlockAllPurchased() is
    /// true.
    /// </summary>
    public static readonly List<string> EXCLUSIVE_PACKS_IF_SUBSCRIPTION_AB_ENABLED = new List<string>() { "PainterBox", "PainterBoxUnlock", "DecoratorBox", "DecoratorBoxUnlock" };    
    /// <summary>
    /// Unlock packs that UnlockItemInBoughtPacks grants item by item once their base pack, found
    /// through UNLOCK_ITEMS_PACK_TO_PACK_DICTIONARY, counts as unlocked.
    /// </summary>
    public static readonly List<string> UNLOCK_ITEMS_WHEN_BOUGHT_PACKS = new List<string>() { "PainterBoxUnlock", "DecoratorBoxUnlock" };

    /// <summary>
    /// Maps each unlock pack to its base pack. For example, "PainterBoxUnlock" maps to
    /// "PainterBox", and the unlocked state of "PainterBox" decides whether the unlock pack's items
    /// are granted.
    /// </summary>
    public static readonly Dictionary<string, string> UNLOCK_ITEMS_PACK_TO_PACK_DICTIONARY = new Dictionary<string, string>()
    {
        { "DecoratorBoxUnlock", "DecoratorBox" },
        { "PainterBoxUnlock", "PainterBox" }
    };

    /// <summary>
    /// Holds the same pairs as UNLOCK_ITEMS_PACK_TO_PACK_DICTIONARY in reverse, from base pack to
    /// unlock pack.
    /// </summary>
    public static readonly Dictionary<string, string> PACK_TO_UNLOCK_ITEMS_PACK_DICTIONARY = new Dictionary<string, string>()
    {
        { "DecoratorBox", "DecoratorBoxUnlock" },
        { "PainterBox", "PainterBoxUnlock" }
    };

    public static readonly List<string> ACCESSORIES_GLASSES = new List<string>()
    {
        "GlassesBarbie01InteractiveObject", "GlassesBarbie02InteractiveObject",
        "KenGlasses01Tex01InteractiveObject", "KenGlasses01Tex02InteractiveObject",
        "KenGlasses02Tex01InteractiveObject",
    };

    public static readonly List<string> ACCESSORIES_HATS = new List<string>()
    {
        "Acc01_Tex01InteractiveObject", "Acc01_Tex02InteractiveObject", "Acc01_Tex03InteractiveObject","Acc01_Tex04InteractiveObject",
        "Acc02_Tex01InteractiveObject", "Acc02_Tex02InteractiveObject", "Acc02_Tex03InteractiveObject","Acc02_Tex04InteractiveObject",
        "Acc03_Tex01InteractiveObject", "Acc03_Tex02InteractiveObject", "Acc03_Tex03InteractiveObject","Acc03_Tex04InteractiveObject",
        "Acc05_Tex01InteractiveObject", "Acc05_Tex02InteractiveObject", "Acc05_Tex03InteractiveObject", "Acc05_Tex04InteractiveObject","Acc05_Tex05InteractiveObject", 
        "Acc06_Tex01InteractiveObject", "Acc06_Tex02InteractiveObject", "Acc06_Tex03InteractiveObject","Acc06_Tex04InteractiveObject","Acc06_Tex05InteractiveObject","Acc06_Tex06InteractiveObject","Acc06_Tex07InteractiveObject",
        "HatBarbie01InteractiveObject", "HatBarbie02InteractiveObject", "HatBarbie03InteractiveObject","HatBarbie04InteractiveObject",
        "Hat05_Tex01InteractiveObject", "Hat05_Tex02InteractiveObject", "Hat05_Tex03InteractiveObject","Hat05_Tex04InteractiveObject","Hat05_Tex05InteractiveObject",
        "Hat06_Tex01InteractiveObject",
        "Hat08_Tex01InteractiveObject", "Hat08_Tex02InteractiveObject", "Hat08_Tex03InteractiveObject",
        "Hat09_Tex01InteractiveObject", "Hat09_Tex02InteractiveObject", "Hat09_Tex03InteractiveObject",
        "Hat10_Tex01InteractiveObject", "Hat10_Tex02InteractiveObject", "Hat10_Tex03InteractiveObject",
        "Hat11_Tex01InteractiveObject", "Hat11_Tex02InteractiveObject", "Hat11_Tex03InteractiveObject",
        "Hat12_Tex01InteractiveObject", "Hat12_Tex02InteractiveObject", "Hat12_Tex03InteractiveObject",
        "KenHat01_Tex01InteractiveObject", "KenHat01_Tex02InteractiveObject", "KenHat02_Tex01InteractiveObject","KenHat02_Tex02InteractiveObject",
        "KenHat03_Tex01InteractiveObject", "KenHat04_Tex01InteractiveObject", "KenHat05_Tex01InteractiveObject", "KenHat06_Tex01InteractiveObject",
        "KenHat08_Tex01InteractiveObject",
        "Headphone02_Tex01InteractiveObject", "Headphone02_Tex02InteractiveObject", "Headphone02_Tex03InteractiveObject",
        "Headphone03_Tex01InteractiveObject", "Headphone03_Tex02InteractiveObject", "Headphone03_Tex03InteractiveObject",
        "FaceMaskBag001", "FaceMaskBag002", "FaceMaskBag003", "FaceMaskBag005",        
    };

    /// <summary>
    /// Tray types kept in a fixed order; SUBSCRPTION_LAPSABLE_TRAY_TYPES below holds the same
    /// entries as a set for constant-time Contains checks.
    /// </summary>
    public static readonly List<GameEnums.eTrayType> SUBSCRIPTION_ELAPSED_TRAY_TYPES = new List<GameEnums.eTrayType>()
    {
        GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_KEN_MAIN_COLOR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_KEN_SECONDARY_COLOR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY,
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY,
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY,
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY,
    };

    public static readonly HashSet<GameEnums.eTrayType> SUBSCRPTION_LAPSABLE_TRAY_TYPES = new HashSet<GameEnums.eTrayType>()
    {
        GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_KEN_MAIN_COLOR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_KEN_SECONDARY_COLOR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY,
        GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY,
        GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY,
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY,
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY,
        GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY,
    };

    /// <summary>
    /// Object names that the random reward paths filter out:
    /// IsAnyCustomizationItemLockedAndWinnable, GetRandomLockedWinnableObject,
    /// GetRandomStoreLockedWinnableObject and TryGetRandomRarityDecoration.
    /// GetNextWinnableObjectInFixedProgression and the seed gift path do not check this set.
    /// </summary>
    public static readonly HashSet<string> NON_GIFTABLE_OBJECTS = new HashSet<string>()
    {
        "BlueBunnyEars", "PinkBunnyEars", "RockingRudolph", "RedSledPetBed"
    };

    /// <summary>
    /// Seed objects gathered by InitializeSeedGiftProcess; the list stays empty until Initialize
    /// has run.
    /// </summary>
    public List<WinnableObject> WinnableSeedObjectList => m_WinnableSeedObjectList;

    /// <summary>
    /// Master list of all winnable objects, built by CreateWinnableObjectList and extended with
    /// life-event exclusives. Its order, set by ReorderWinnableObjectList, is the order in which
    /// the tray queries return results.
    /// </summary>
    private List<WinnableObject> m_WinnableObjectList = null;
    /// <summary>
    /// Life-event sources that may unlock their objects and append exclusive objects to the master
    /// list during Initialize.
    /// </summary>
    private List<LifeEventExclusiveObjectsDatabase> m_LifeEventDatabase = new List<LifeEventExclusiveObjectsDatabase>();
    /// <summary>
    /// Shared result buffer for GetWinnableObjects and the other query methods. Each call clears
    /// and refills it, so a list returned earlier changes on the next query; copy it (ConvertAll,
    /// AddRange) before querying again.
    /// </summary>
    private List<WinnableObject> m_TrayTypeSearchList = new List<WinnableObject>();
    /// <summary>
    /// Candidate buffer for the random locked and store-locked picks; it is cleared at the start of
    /// each pick.
    /// </summary>
    private List<WinnableObject> m_NextWinnableSearchList = new List<WinnableObject>();
    /// <summary>
    /// Working deck for TryGetRandomRarityDecoration, rebuilt on every call.
    /// </summary>
    private List<string> m_RandomRaritySearchList = new List<string>();
    /// <summary>
    /// Names of common decorations, filled by InitializeStandardObjectLists and used as the
    /// fallback deck for duplicate rewards.
    /// </summary>
    private List<string> m_StandardDecorationList = new List<string>();
    /// <summary>
    /// Numbered objects keyed by the string hash of their name. Only these have tracked tray
    /// counts, so every count update silently ignores names that are not in this dictionary.
    /// </summary>
    private Dictionary<int, WinnableObject> m_NumberedWinnableObjectDictionary = new Dictionary<int, WinnableObject>();
    /// <summary>
    /// Key set that mirrors m_NumberedWinnableObjectDictionary; it serves membership tests and the
    /// walk over all numbered objects.
    /// </summary>
    private HashSet<int> m_NumberedWinnableObjectKeyHashSet = new HashSet<int>();
    /// <summary>
    /// All objects keyed by name hash. When two objects share a name, the first one in the master
    /// list is indexed and later ones are not.
    /// </summary>
    private Dictionary<int, WinnableObject> m_CompleteWinnableObjectDictionary = new Dictionary<int, WinnableObject>();
    private HashSet<int> m_CompleteWinnableObjectKeyHashSet = new HashSet<int>();
    /// <summary>
    /// Packs whose purchase callbacks were registered, kept so OnDestroy can unregister each one.
    /// </summary>
    private List<Pack> m_PacksInPackDefinition = new List<Pack>();
    /// <summary>
    /// Index into GameConstants.WINNABLE_TRAY_CATEGORIES. It is reloaded from save at the start of
    /// each random locked pick and advanced as empty categories are skipped.
    /// </summary>
    private int m_LastRandomLockedTypeKey = 0;
    /// <summary>
    /// Rewards handed out since the last seed gift attempt. It is held in memory only, so it starts
    /// at zero each session.
    /// </summary>
    private int m_GiftUnlockedCounter = 0;
    /// <summary>
    /// Set from remote config in InitializeSeedGiftProcess; while it is false,
    /// GetNextWinnableObject never tries a seed gift.
    /// </summary>
    private bool m_SeedHeartGiftEnabled = false;
    private List<WinnableObject> m_WinnableSeedObjectList = new List<WinnableObject>();

    /// <summary>
    /// Detaches from store and pack callbacks before dropping the collections, so no callback
    /// reaches this object once it is destroyed.
    /// </summary>
    protected void OnDestroy()
    {
        // Only TryApplyGardenConsumablesVIPAmount attaches the store handlers. They are removed
        // here only while the Store singleton still exists.
        if (!SingletonComponent<Store>.IsInstanceNull)
        {
            Store.PurchaseSucceeded -= OnStorePurchaseSucceeded;
            Store.PurchaseRestoreSucceeded -= OnStoreRestorePurchasesSucceeded;
        }

        for (int i = 0; i < m_PacksInPackDefinition.Count; i++)
        {
            Pack pack = m_PacksInPackDefinition[i];
            if (!Singleton<PackHelper>.IsInstanceNull)
            {
                // Making sure the game is not shutting down
                Singleton<PackHelper>.Instance.UnregisterPackPurchased(pack.Name, OnPackUnlocked);
            }
        }
        m_PacksInPackDefinition.Clear();
        m_PacksInPackDefinition = null;

        // Releases the catalog collections; after this, any query into the service would fail on
        // the nulled fields.
        m_WinnableObjectList.Clear();
        m_WinnableObjectList = null;
        m_NumberedWinnableObjectDictionary.Clear();
        m_NumberedWinnableObjectDictionary = null;
        m_NumberedWinnableObjectKeyHashSet.Clear();
        m_NumberedWinnableObjectKeyHashSet = null;
        m_StandardDecorationList.Clear();
        m_StandardDecorationList = null;
        m_CompleteWinnableObjectDictionary.Clear();
        m_CompleteWinnableObjectDictionary = null;
        m_CompleteWinnableObjectKeyHashSet.Clear();
        m_CompleteWinnableObjectKeyHashSet = null;
        m_NextWinnableSearchList.Clear();
        m_NextWinnableSearchList = null;
        m_TrayTypeSearchList.Clear();
        m_TrayTypeSearchList = null;

        m_WinnableSeedObjectList.Clear();
        m_WinnableSeedObjectList = null;
    }

    /// <summary>
    /// Initializing Manager service to setup all of the item relevant logic to check if winnable objects are unlocked via various ways.
    /// </summary>
    public void Initialize()
    {
        // Order matters here. The list must exist and include the life-event exclusives before the
        // dictionaries index it, and the dictionaries must exist before the reorder, the save-file
        // counting and every later step that looks objects up by name.
        CreateWinnableObjectList();
        InitializeLifeEventDatabase();
        TryUnlockLifeEventObjects();
        PopulateWinnableObjectDictionaries();
        ReorderWinnableObjectList();
        // The extra-quantity grant that follows adds to the counts built here, so it must run
        // after them.
        UpdateNumberedWinnableObjectsCountFromSaveFiles();
        TryApplyItemExtraQuantity();
        // The standard decoration deck must exist before any duplicate reward is drawn.
        InitializeStandardObjectLists();
        // This step only logs mismatches between pack contents and the DailyGiftProgressionHelper
        // lists; it changes no state.
        ValidateSubscriptionExclusiveStatus();

        // Unlock all objects in any newly purchased packs.
        UnlockItemInBoughtPacks();

        // UpdateAllObjectsCountInRestockSaveFiles increments the restock counters; nothing in this
        // method resets them.
        UpdateAllObjectsCountInRestockSaveFiles();
        // Pack callbacks and the seed gift setup come last, after every object they touch is in
        // place.
        RegisterPackCallbacks();
        InitializeSeedGiftProcess();
    }

    /// <summary>
    /// Resets the Manager service back to default settings and reinitializes to update with new data.
    /// </summary>
    public void Reset()
    {
        // Empties the master list first. Initialize then rebuilds it, clears the dictionaries
        // again and registers the pack callbacks again.
        m_WinnableObjectList.Clear();
        Initialize();
    }

    /// <summary>
    /// Gets the next winnable object from the fixed progression list.
    /// </summary>
    public WinnableObject GetNextWinnableObject()
    {
        WinnableObject winnableObject = null;
        // A seed gift comes every Nth call, where N comes from config (3 for VIP, 5 otherwise, by
        // default). With N = 3, calls one and two only count up; call three resets the counter and
        // tries a seed. If no seed comes back, because the daily limit is used up or the pool is
        // empty, the counter stays at zero and this call continues down the normal chain.
        if (m_SeedHeartGiftEnabled)
        {
            m_GiftUnlockedCounter++;
            int customerFrequencyGift = BDHHelper.IsUserVIP() ? ConfigurationManager.Instance.GetIntValue(SEED_HEART_GIFT_VIP_FREQUENCY_KEY, 3)
                                                              : ConfigurationManager.Instance.GetIntValue(SEED_HEART_GIFT_BASIC_FREQUENCY_KEY, 5);
            if (m_GiftUnlockedCounter >= customerFrequencyGift)
            {
                m_GiftUnlockedCounter = 0;
                winnableObject = GetGardenSeedWinnableObject();
            }
        }
        // The fallback chain: first the first locked item of the fixed progression list, then a
        // random locked item from an owned pack, then a random locked item from a pack not yet
        // owned, then an already unlocked decoration as a duplicate. The result is null only if
        // every step finds nothing.
        if (winnableObject == null)
        {
            winnableObject = GetNextWinnableObjectInFixedProgression();
        }
        if (winnableObject == null)
        {
            winnableObject = GetRandomLockedWinnableObject();
        }
        if (winnableObject == null)
        {
            winnableObject = GetRandomStoreLockedWinnableObject();
        }
        if (winnableObject == null)
        {
            winnableObject = GetRandomDuplicateWinnableObject();
        }
        return winnableObject;
    }

    /// <summary>
    /// Unlocks the object and, if it is numbered, raises both its saved progression maximum and its
    /// tray count by count. For an object that is not numbered, only the lock flag changes, because
    /// both updates ignore names outside the numbered dictionary. The unlock runs first so that
    /// SetWinnableObjectUnlocked sees the progression maximum from before this gain.
    /// </summary>
    public void GainWinnableObject(WinnableObject winnableObject, int count = 1)
    {
        SetWinnableObjectUnlocked(winnableObject);
        UpdateNumberedWinnableObjectMaxAmountPlayerProgression(winnableObject.WinnableObjectName, count);
        UpdateNumberedWinnableObjectAvailableAmount(winnableObject.WinnableObjectName, count, true);
    }

    /// <summary>
    /// Returns the shared m_TrayTypeSearchList buffer holding one tray's objects in master-list
    /// order; the next query of any kind overwrites it.
    /// </summary>
    public List<WinnableObject> GetWinnableObjects(GameEnums.eTrayType trayType)
    {
        m_TrayTypeSearchList.Clear();
        for (int i = 0; i < m_WinnableObjectList.Count; i++)
        {
            WinnableObject winnableObject = m_WinnableObjectList[i];
            if (winnableObject.TrayType == trayType)
            {
                m_TrayTypeSearchList.Add(winnableObject);
            }
        }
        return m_TrayTypeSearchList;
    }

    /// <summary>
    /// Same as GetWinnableObjects, narrowed to objects flagged RevealInNextPayoff; it also returns
    /// the shared buffer.
    /// </summary>
    public List<WinnableObject> GetWinnableObjectsToRevealInNextPayoff(GameEnums.eTrayType trayType)
    {
        m_TrayTypeSearchList.Clear();
        for (int i = 0; i < m_WinnableObjectList.Count; i++)
        {
            WinnableObject winnableObject = m_WinnableObjectList[i];
            if (winnableObject.TrayType == trayType && winnableObject.RevealInNextPayoff)
            {
                m_TrayTypeSearchList.Add(winnableObject);
            }
        }
        return m_TrayTypeSearchList;
    }

    /// <summary>
    /// Combines the tray filter with the caller's predicate; the predicate runs only for objects in
    /// that tray. Returns the shared buffer.
    /// </summary>
    public List<WinnableObject> GetWinnableObjectsInTrayWithPredicate(GameEnums.eTrayType trayType, Predicate<WinnableObject> predicate)
    {
        m_TrayTypeSearchList.Clear();
        for (int i = 0; i < m_WinnableObjectList.Count; i++)
        {
            WinnableObject winnableObject = m_WinnableObjectList[i];
            if (winnableObject.TrayType == trayType && predicate(winnableObject))
            {
                m_TrayTypeSearchList.Add(winnableObject);
            }
        }
        return m_TrayTypeSearchList;
    }

    /// <summary>
    /// Filters the whole master list. The predicate must not call another query method, because
    /// that would clear the very buffer this loop is filling.
    /// </summary>
    public List<WinnableObject> GetWinnableObjectsWithPredicate(Predicate<WinnableObject> predicate)
    {
        m_TrayTypeSearchList.Clear();
        for (int i = 0; i < m_WinnableObjectList.Count; i++)
        {
            WinnableObject winnableObject = m_WinnableObjectList[i];
            if (predicate(winnableObject))
            {
                m_TrayTypeSearchList.Add(winnableObject);
            }
        }
        return m_TrayTypeSearchList;
    }

    /// <summary>
    /// Collects all exclusive-content objects into the shared buffer.
    /// </summary>
    public List<WinnableObject> GetExclusiveWinnableObjects()
    {
        m_TrayTypeSearchList.Clear();
        for (int i = 0; i < m_WinnableObjectList.Count; i++)
        {
            WinnableObject winnableObject = m_WinnableObjectList[i];
            if (winnableObject.IsExclusiveContent)
            {
                m_TrayTypeSearchList.Add(winnableObject);
            }
        }
        return m_TrayTypeSearchList;
    }

    /// <summary>
    /// True only for numbered objects, matched by the hash of the exact formatted name.
    /// </summary>
    public bool IsObjectNumberedWinnableObject(string formattedObjectName)
    {
        return m_NumberedWinnableObjectKeyHashSet.Contains(formattedObjectName.GetHashCode());
    }

    /// <summary>
    /// A numbered object is available while its tray count is above zero. An object that is not
    /// numbered has no count and is always reported as available.
    /// </summary>
    public bool IsObjectAvailableInTray(string formattedObjectName)
    {
        WinnableObject winnableObject;
        if (m_NumberedWinnableObjectDictionary.TryGetValue(formattedObjectName.GetHashCode(), out winnableObject))
        {
            return winnableObject.AmountAvailableInTray > 0;
        }
        return true;
    }

    public void OnNumberedWinnableObjectDestruction(string formattedObjectName, bool reinitializeTray, bool didPlayerInitiateDestruction)
    {
        WinnableObject winnableObject = GetWinnableObject(formattedObjectName);
        // Unknown objects and objects that are not numbered have no count to update.
        if (winnableObject == null || winnableObject.IsNumbered == false)
        {
            return;
        }

        bool isConsumable = winnableObject != null && winnableObject.Status == GameEnums.eWinnableObjectStatus.CONSUMABLE;

        // A non-consumable object, or a consumable removed by the game rather than by the player,
        // goes back to the tray and its count rises by one. A consumable the player destroyed is
        // used up instead: its maximum drops by one, taken from the progression maximum first and
        // from the default maximum only when progression is zero. For example, progression 2 and
        // default 3 become progression 1, and the tray count is left unchanged.
        if (!isConsumable || !didPlayerInitiateDestruction)
        {
            UpdateNumberedWinnableObjectAvailableAmount(formattedObjectName, 1, reinitializeTray);
        }
        else
        {
            if (winnableObject.MaxAmountPlayerProgression > 0)
            {
                UpdateNumberedWinnableObjectMaxAmountPlayerProgression(formattedObjectName, -1);
            }
            else if (winnableObject.MaxAmountDefault > 0)
            {
                UpdateNumberedWinnableObjectMaxAmountDefault(formattedObjectName, -1);
            }
        }
    }

    /// <summary>
    /// Takes one copy out of the tray. The tray is rebuilt only if the count reaches zero or was
    /// already at or below zero.
    /// </summary>
    public void RequestNumberedWinnableObject(string objectName, bool reinitializeTray)
    {
        UpdateNumberedWinnableObjectAvailableAmount(objectName, -1, reinitializeTray);
    }

    /// <summary>
    /// Reports the upsell state: fixed progression is finished, no locked giftable customization
    /// item remains in an owned pack, and at least one locked item sits in a pack not yet owned. As
    /// a side effect, the last check fills m_NextWinnableSearchList and draws a random index.
    /// </summary>
    public bool IsInUpsell()
    {
        return GetNextWinnableObjectInFixedProgression() == null && !IsAnyCustomizationItemLockedAndWinnable() && GetRandomStoreLockedWinnableObject() != null;
    }

    /// <summary>
    /// Looks up any object by the hash of its formatted name and returns null for unknown names.
    /// formattedName must not be null, since GetHashCode is called on it.
    /// </summary>
    public WinnableObject GetWinnableObject(string formattedName)
    {
        int nameKey = formattedName.GetHashCode();
        if (m_CompleteWinnableObjectKeyHashSet.Contains(nameKey))
        {
            return m_CompleteWinnableObjectDictionary[nameKey];
        }
        return null;
    }

    /// <summary>
    /// Resolves a recipe's reward object name to its winnable object, or returns null if that name
    /// is not in the catalog.
    /// </summary>
    public WinnableObject GetCookingPayoffWinnableObject(Recipe recipe)
    {
        WinnableObject outputWinnableObject = GetWinnableObject(recipe.RecipeReward.RewardObject);
        return outputWinnableObject;
    }

    public void SubscriptionLapsedCheck()
    {
    }

    /// <summary>
    /// Returns the object's contextual tray. Returns NONE when the object is null, the services are
    /// not yet available, or the name is not in the catalog.
    /// </summary>
    public GameEnums.eContextualTray GetContextualTrayType(InteractiveObject interactiveObject)
    {
        if (interactiveObject != null && !ApplicationServices.IsInstanceNull && ApplicationServices.Instance.ScriptableObjectAccessService != null)
        {
            WinnableObject winnableObject = GetWinnableObject(interactiveObject.CachedFormattedName);
            if (winnableObject != null)
            {
                return winnableObject.ContextualTrayType;
            }
        }
        return GameEnums.eContextualTray.NONE;
    }

    /// <summary>
    /// Resets each object of the tray to its full count, default plus progression maximum, with
    /// negative parts counted as zero; for example, default 2 and progression -1 give 2. Copies
    /// already placed in the scene are not subtracted.
    /// </summary>
    public void ReturnAllItemsToTray(GameEnums.eTrayType trayType)
    {
        List<WinnableObject> winnableObjects = GetWinnableObjects(trayType);
        for (int i = 0; i < winnableObjects.Count; i++)
        {
            WinnableObject currentWinnableObject = winnableObjects[i];
            int maxDefaultAmount = Mathf.Max(currentWinnableObject.MaxAmountDefault, 0);
            int maxProgressionAmount = Mathf.Max(currentWinnableObject.MaxAmountPlayerProgression, 0);
            currentWinnableObject.AmountAvailableInTray = maxDefaultAmount + maxProgressionAmount;
        }
    }

    /// <summary>
    /// For each numbered object of the listed trays, compares the copies recorded in restock save
    /// data plus ExtraAvailableQuantity against the current maximum, and grants any surplus one
    /// copy at a time.
    /// </summary>
    public void RefillObjectsUpToDefaultAmount(List<GameEnums.eTrayType> trayTypesToRefill, bool adjustTrayObjectsCounts)
    {
        for (int i = 0; i < trayTypesToRefill.Count; ++i)
        {
            GameEnums.eTrayType currentTrayType = trayTypesToRefill[i];
            List<WinnableObject> winnableObjects = GetWinnableObjects(currentTrayType);

            for (int k = 0; k < winnableObjects.Count; k++)
            {
                WinnableObject currentWinnableObject = winnableObjects[k];
                if (currentWinnableObject.IsNumbered == false)
                {
                    continue;
                }

                int maxAmount = currentWinnableObject.MaxAmountDefault + currentWinnableObject.MaxAmountPlayerProgression;
                int amountInSaveFile = currentWinnableObject.AmountInRestockSaveFiles + currentWinnableObject.ExtraAvailableQuantity;
                // Example: default 2 and progression 1 give a max of 3; restock 4 and extra 1 give
                // 5, so 2 copies are granted, each raising progression and tray count by one. When
                // the saved amount is below the max, nothing is granted.
                int numItemsToRefillInTray = amountInSaveFile >= maxAmount ? amountInSaveFile - maxAmount : 0;

                if (numItemsToRefillInTray > 0)
                {
                    for (int j = 0; j < numItemsToRefillInTray; ++j)
                    {
                        GainWinnableObject(currentWinnableObject);
                    }
                }

                // In the example above, the max after the grants is 5, so the tray count becomes 5
                // - 4 = 1.
                if (adjustTrayObjectsCounts)
                {
                    maxAmount = currentWinnableObject.MaxAmountDefault + currentWinnableObject.MaxAmountPlayerProgression; // MaxAmounts may have changed - GainWinnableObject calls above
                    currentWinnableObject.AmountAvailableInTray = maxAmount - currentWinnableObject.AmountInRestockSaveFiles; // AmountInRestockSaveFiles will be pulled from save at the call site for this
                }
            }
        }
    }

    /// <summary>
    /// Runs the three one-time garden grants. Each checks its own saved flag, so repeated calls
    /// grant nothing more; the VIP grant waits until the user is VIP.
    /// </summary>
    public void TryApplyGardenConsumablesInitialAmount()
    {
        TryApplyGardenConsumablesFreeAmount();
        TryApplyGardenConsumablesVIPAmount();
        TryApplyFertilizers();
    }

    /// <summary>
    /// Marks the object unlocked in memory and in save data, where a saved false under the object's
    /// own name means unlocked. This must run before the progression maximum is updated, because
    /// the IsNewItem test reads the saved progression maximum.
    /// </summary>
    protected void SetWinnableObjectUnlocked(WinnableObject winnableObject)
    {
        // if there are never any progression numbers being added it means the object is unlocked via purchasable, so we label the item as new as it will appear randomly in trays
        if (SaveManager.Instance.Load(winnableObject.WinnableObjectName + "_MaxAmountPlayerProgression", 0) == 0)
            winnableObject.IsNewItem = true;

        SaveManager.Instance.Save(winnableObject.WinnableObjectName, false);
        winnableObject.IsLocked = false;
    }

    /// <summary>
    /// Walks the fixed progression list in order and returns the first entry that exists in the
    /// catalog and is still locked; names missing from the catalog are skipped. Returns null once
    /// every listed object is unlocked.
    /// </summary>
    protected WinnableObject GetNextWinnableObjectInFixedProgression()
    {
        List<string> fixedProgressionList = ProgressionListHelper.FixedProgressionList;
        for (int i = 0; i < fixedProgressionList.Count; ++i)
        {
            WinnableObject nextFixedProgressionObject = GetWinnableObject(fixedProgressionList[i]);
            if (nextFixedProgressionObject != null && nextFixedProgressionObject.IsLocked)
            {
                return nextFixedProgressionObject;
            }
        }
        return null;
    }

    /// <summary>
    /// True if some locked customization-tray object is giftable: not exclusive, has a pack name,
    /// its pack is already unlocked, and it is not in NON_GIFTABLE_OBJECTS.
    /// GetRandomLockedWinnableObject and IsInUpsell use this as a gate.
    /// </summary>
    protected bool IsAnyCustomizationItemLockedAndWinnable()
    {
        for (int i = 0; i < m_WinnableObjectList.Count; ++i)
        {
            WinnableObject winnableObject = m_WinnableObjectList[i];
            if (winnableObject.IsLocked && GameConstants.CUSTOMIZATION_TRAYS.Contains(winnableObject.TrayType) && !winnableObject.IsExclusiveContent && !string.IsNullOrEmpty(winnableObject.PackName) && BDHHelper.IsPackUnlocked(winnableObject.PackName)
                && !NON_GIFTABLE_OBJECTS.Contains(winnableObject.WinnableObjectName))
            {
                return true;
            }
        }
        return false;
    }

    //Provide one seed object at a time until the daily Seed Heart limit is reached
    protected WinnableObject GetGardenSeedWinnableObject()
    {
        WinnableObject nextGardenSeedObject = null;

        // The daily limit lives in save data, and each gift attempt costs one unit even when the
        // pool then returns no seed. With a saved limit of 2, this call saves 1 and tries a seed;
        // at 0, nothing is tried and null is returned.
        int seedHeartGiftDailyLimit = SaveManager.Instance.Load("SeedHeartGiftDailyLimit", 0);
        if (seedHeartGiftDailyLimit > 0)
        {
            SaveManager.Instance.Save("SeedHeartGiftDailyLimit", --seedHeartGiftDailyLimit);
            // VIP users draw from the total pool and others from the basic pool. The seed's visual
            // name must match a catalog object, otherwise the result is null.
            SeedData.SeedTypeToSeedData seed = BDHHelper.IsUserVIP() ? ApplicationServices.Instance.SeedSpotlightService.GetSeedFromTotalPool() : ApplicationServices.Instance.SeedSpotlightService.GetSeedFromBasicPool();
            if (seed != null)
            {
                nextGardenSeedObject = GetWinnableObject(seed.SeedVisualName);
            }
        }
        return nextGardenSeedObject;
    }

    //the purpose of this is to give the player a variety of locked item types to unlock quicker instead of giving one category a lot of attention
    protected WinnableObject GetRandomLockedWinnableObject()
    {
        m_NextWinnableSearchList.Clear();

        //if no locked customization item exists that means we will have to check duplicates
        if (IsAnyCustomizationItemLockedAndWinnable() == false)
        {
            return null;
        }

        // The rotation index is reloaded from save and advanced by one, wrapping at the category
        // count. The first call ever loads the default -1 and lands on 0; with 4 categories, a
        // saved 3 wraps to 0.
        m_LastRandomLockedTypeKey = SaveManager.Instance.Load(LAST_RANDOM_LOCKED_TYPE_KEY, -1);
        m_LastRandomLockedTypeKey++;
        m_LastRandomLockedTypeKey = m_LastRandomLockedTypeKey % GameConstants.WINNABLE_TRAY_CATEGORIES.Count;

        List<GameEnums.eTrayType> trayCategories = GameConstants.WINNABLE_TRAY_CATEGORIES[m_LastRandomLockedTypeKey];
        // The skip may move the index further when the chosen category holds no locked object from
        // an unlocked pack. The index saved below is the category actually used, so the next call
        // starts after it.
        List<WinnableObject> categoryObjects = GetLockedWinnableObjectsWithRecursiveCategorySkip(trayCategories, 0);
        // The skip's test does not check NON_GIFTABLE_OBJECTS, so this filter can leave no
        // candidates. The method then returns null, and GetNextWinnableObject moves on to
        // store-locked items.
        for (int i = 0; i < categoryObjects.Count; ++i)
        {
            if (categoryObjects[i].IsLocked && !categoryObjects[i].IsExclusiveContent && !string.IsNullOrEmpty(categoryObjects[i].PackName) &&
                BDHHelper.IsPackUnlocked(categoryObjects[i].PackName) && !NON_GIFTABLE_OBJECTS.Contains(categoryObjects[i].WinnableObjectName))
            {
                m_NextWinnableSearchList.Add(categoryObjects[i]);
            }
        }

        // Random.Range with int bounds excludes the upper bound, so the index always falls within
        // the list.
        WinnableObject winnableObject = m_NextWinnableSearchList.Count == 0 ? null : m_NextWinnableSearchList[UnityEngine.Random.Range(0, m_NextWinnableSearchList.Count)];

        SaveManager.Instance.Save(LAST_RANDOM_LOCKED_TYPE_KEY, m_LastRandomLockedTypeKey);
        return winnableObject;
    }

    // Moves on to the next tray category until one holds a locked winnable object
    protected List<WinnableObject> GetLockedWinnableObjectsWithRecursiveCategorySkip(List<GameEnums.eTrayType> startingTrayTypes, int recursiveCount = 0)
    {
        // The guard stops the recursion after one check more than there are categories. With 4
        // categories, depths 0 through 4 each test one category, and depth 5 logs and returns the
        // cleared shared buffer as an empty list.
        if (recursiveCount > GameConstants.WINNABLE_TRAY_CATEGORIES.Count)
        {
            Debug.LogError("[WinnableObjectManager Error] Infinite Recursive loop in GetLockedWinnableObjectsWithRecursiveCategorySkip, logic error as this should never happen.");
            m_TrayTypeSearchList.Clear();
            return m_TrayTypeSearchList;
        }

        // The result is the shared m_TrayTypeSearchList and still includes unlocked objects; the
        // caller does the final filtering.
        List<WinnableObject> categoryObjects = GetWinnableObjectsWithPredicate((WinnableObject w) => w != null && startingTrayTypes.Contains(w.TrayType));
        if (categoryObjects.Exists((WinnableObject w) => w.IsLocked && !w.IsExclusiveContent && !string.IsNullOrEmpty(w.PackName) && BDHHelper.IsPackUnlocked(w.PackName)))
        {
            return categoryObjects;
        }

        // Advances the shared rotation index, which GetRandomLockedWinnableObject saves
        // afterwards.
        m_LastRandomLockedTypeKey++;
        m_LastRandomLockedTypeKey = m_LastRandomLockedTypeKey % GameConstants.WINNABLE_TRAY_CATEGORIES.Count;
        List<GameEnums.eTrayType> nextTrayCategories = GameConstants.WINNABLE_TRAY_CATEGORIES[m_LastRandomLockedTypeKey];
        return GetLockedWinnableObjectsWithRecursiveCategorySkip(nextTrayCategories, recursiveCount + 1);
    }

    /// <summary>
    /// Picks uniformly among locked giftable customization objects whose pack is not yet unlocked;
    /// returns null if there are none.
    /// </summary>
    protected WinnableObject GetRandomStoreLockedWinnableObject()
    {
        m_NextWinnableSearchList.Clear();
        for (int i = 0; i < m_WinnableObjectList.Count; ++i)
        {
            if (m_WinnableObjectList[i].IsLocked && GameConstants.CUSTOMIZATION_TRAYS.Contains(m_WinnableObjectList[i].TrayType) && !m_WinnableObjectList[i].IsExclusiveContent &&
                !string.IsNullOrEmpty(m_WinnableObjectList[i].PackName) && !BDHHelper.IsPackUnlocked(m_WinnableObjectList[i].PackName) && !NON_GIFTABLE_OBJECTS.Contains(m_WinnableObjectList[i].WinnableObjectName))
            {
                m_NextWinnableSearchList.Add(m_WinnableObjectList[i]);
            }
        }
        return m_NextWinnableSearchList.Count == 0 ? null : m_NextWinnableSearchList[UnityEngine.Random.Range(0, m_NextWinnableSearchList.Count)];
    }

    protected WinnableObject GetRandomDuplicateWinnableObject()
    {
        // pull a random object from the deck depending on how common/rare it is
        // this way newly purchased items will have a higher chance to show up

        string randomRarityDecoration = TryGetRandomRarityDecoration();
        // When no deck has any unlocked decoration left, this null becomes the final null of
        // GetNextWinnableObject.
        if (randomRarityDecoration == null)
        {
            return null;
        }
        //we never return locked items for sure
        WinnableObject winnableObject = GetWinnableObject(randomRarityDecoration);
        if (winnableObject != null)
        {
            return winnableObject;
        }
        return null;
    }

    protected void LockSubscriptionExclusiveContent()
    {
        Pack exclusivePack = PackDefinition.Instance.GetPack("SubscriptionExclusive");
        Pack unlockPack = PackDefinition.Instance.GetPack("SubscriptionExclusiveUnlock");
        List<PackItem> allItemsInSubscriptionPack = new List<PackItem>();
        if (exclusivePack != null && exclusivePack.Items != null)
            allItemsInSubscriptionPack.AddRange(exclusivePack.Items);
        if (unlockPack != null && unlockPack.Items != null)
            allItemsInSubscriptionPack.AddRange(unlockPack.Items);
        for (int i = 0; i < allItemsInSubscriptionPack.Count; i++)
        {
            PackItem packItem = allItemsInSubscriptionPack[i];
            if (packItem != null && packItem.Name != null)
            {
                WinnableObject subscriptionExclusiveObject = GetWinnableObject(packItem.Name);
                if (subscriptionExclusiveObject != null)
                {
                    subscriptionExclusiveObject.IsLocked = SaveManager.Instance.Load(subscriptionExclusiveObject.WinnableObjectName, true);
                }
            }
        }
        allItemsInSubscriptionPack.Clear();
    }

    /// <summary>
    /// Builds a fresh master list from WinnableObjects.TabToItemList. Each object is initialized
    /// with its tab's tray type and the contextual tray mapped to that tab, then appended tab by
    /// tab in the dictionary's enumeration order.
    /// </summary>
    protected void CreateWinnableObjectList()
    {
        m_WinnableObjectList = new List<WinnableObject>();
        WinnableObjects.Initialize();

        foreach (var item in WinnableObjects.TabToItemList)
        {
            GameEnums.eContextualTray contextualTray = ApplicationServices.Instance.ScriptableObjectAccessService.ContextualTrayMapping.GetContextualTray(item.Key);
            foreach (var map in item.Value)
            {
                map.Initialize(item.Key, contextualTray);
            }

            m_WinnableObjectList.AddRange(item.Value);
        }
    }

    /// <summary>
    /// Moves each object named in TrayItemOrderList to the end of the list, in that order, so the
    /// named objects end up last, behind every unnamed one. Example: [A,B,C,D] with order [C,A]
    /// becomes [A,B,D,C] and then [B,D,C,A]. Names not in the catalog are skipped. It needs the
    /// dictionaries, because it looks objects up by name.
    /// </summary>
    protected void ReorderWinnableObjectList()
    {
        List<string> trayItemOrderList = ProgressionListHelper.TrayItemOrderList;
        for (int i = 0; i < trayItemOrderList.Count; ++i)
        {
            string winnableObjectName = trayItemOrderList[i];
            WinnableObject winnableObject = GetWinnableObject(winnableObjectName);
            if (winnableObject != null)
            {
                m_WinnableObjectList.Remove(winnableObject);
                m_WinnableObjectList.Add(winnableObject);
            }
        }
    }
    /// <summary>
    /// Rebuilds both indexes from the master list, keyed by the string hash of each name. A
    /// duplicate numbered name is logged and its first entry kept; a duplicate in the complete
    /// index is skipped without a log.
    /// </summary>
    private void PopulateWinnableObjectDictionaries()
    {
        m_NumberedWinnableObjectDictionary.Clear();
        m_NumberedWinnableObjectKeyHashSet.Clear();
        m_CompleteWinnableObjectDictionary.Clear();
        m_CompleteWinnableObjectKeyHashSet.Clear();

        for (int i = 0; i < m_WinnableObjectList.Count; ++i)
        {
            int nameKey = m_WinnableObjectList[i].WinnableObjectName.GetHashCode();
            if (m_WinnableObjectList[i].IsNumbered)
            {
                if (m_NumberedWinnableObjectKeyHashSet.Contains(nameKey))
                {
                    Debug.LogError("[Winnable Object Manager] There is a duplicate item in limited winnable object list: " + m_WinnableObjectList[i].WinnableObjectName + ".");
                }
                else
                {
                    m_NumberedWinnableObjectDictionary.Add(nameKey, m_WinnableObjectList[i]);
                    m_NumberedWinnableObjectKeyHashSet.Add(nameKey);
                }
            }

            if (!m_CompleteWinnableObjectKeyHashSet.Contains(nameKey))
            {
                m_CompleteWinnableObjectKeyHashSet.Add(nameKey);
                m_CompleteWinnableObjectDictionary.Add(nameKey, m_WinnableObjectList[i]);
            }
        }
    }

    private void UpdateNumberedWinnableObjectAvailableAmount(string objectName, int amountGainedOrLost, bool reinitializeTray = true)
    {
        // A null name makes this method do nothing.
        if(objectName == null)
        {
            return;
        }

        WinnableObject winnableObject;
        if (m_NumberedWinnableObjectDictionary.TryGetValue(objectName.GetHashCode(), out winnableObject))
        {
            // The tray is rebuilt only when the object appears or disappears, meaning it had no
            // copies or will have none after this change. Examples: 1 minus 1 gives 0 and
            // rebuilds; 3 minus 1 gives 2 and does not; 0 plus 1 rebuilds.
            reinitializeTray = reinitializeTray && (winnableObject.AmountAvailableInTray <= 0 || winnableObject.AmountAvailableInTray + amountGainedOrLost <= 0);
            winnableObject.AmountAvailableInTray += amountGainedOrLost;

            // The count has already changed at this point; the view updates below run only while a
            // tray with a scroll controller is open.
            if (!GameServices.IsInstanceNull && GameServices.Instance.UIService.TrayHandler.CurrentTray != null && GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController != null)
            {
                // Try updating tray view (composite view e.g. scroll item) if being viewed
                HouseScrollData trayScrollData = GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.ScrollData as HouseScrollData;
                if (trayScrollData != null)
                {
                    ItemDataHolder itemDataHolder = trayScrollData.GetItemDataHolder(winnableObject.WinnableObjectName);
                    if (itemDataHolder != null)
                    {
                        itemDataHolder.TryUpdateItemVisuals(winnableObject);
                    }
                }
                // Reinitialize tray
                if (reinitializeTray)
                {
                    GameServices.Instance.UIService.TrayHandler.CurrentTray.ReinitializeTray();
                }
            }
        }
    }

    /// <summary>
    /// Adds to the object's progression maximum and saves it under name +
    /// "_MaxAmountPlayerProgression", the same key SetWinnableObjectUnlocked reads. Negative
    /// amounts are accepted and used when a consumable is used up.
    /// </summary>
    private void UpdateNumberedWinnableObjectMaxAmountPlayerProgression(string objectName, int amountGained)
    {
        WinnableObject winnableObject;
        if (m_NumberedWinnableObjectDictionary.TryGetValue(objectName.GetHashCode(), out winnableObject))
        {
            winnableObject.MaxAmountPlayerProgression += amountGained;
            winnableObject.MaxAmountPlayerProgression = Mathf.Min(winnableObject.MaxAmountPlayerProgression, Int32.MaxValue);
            SaveManager.Instance.Save(winnableObject.WinnableObjectName + "_MaxAmountPlayerProgression", winnableObject.MaxAmountPlayerProgression);
        }
    }

    /// <summary>
    /// Does the same for the default maximum, saved under name + "_MaxAmountDefault"; one-time
    /// grants and consumable use call it.
    /// </summary>
    private void UpdateNumberedWinnableObjectMaxAmountDefault(string objectName, int amountGained)
    {
        WinnableObject winnableObject;
        if (m_NumberedWinnableObjectDictionary.TryGetValue(objectName.GetHashCode(), out winnableObject))
        {
            winnableObject.MaxAmountDefault += amountGained;
            winnableObject.MaxAmountDefault = Mathf.Min(winnableObject.MaxAmountDefault, Int32.MaxValue);
            SaveManager.Instance.Save(winnableObject.WinnableObjectName + "_MaxAmountDefault", winnableObject.MaxAmountDefault);
        }
    }

    private void UpdateNumberedWinnableObjectsCountFromSaveFiles()
    {
        // First, reset all the counts in this session before trying to from save files
        bool isFirstLoadOrUpdate = SaveManager.Instance.Load(MAX_COUNT_SAVED_ONCE_KEY, false) == false;
        // On the first run, or whenever the flag is missing, the default maximums are rebuilt.
        // They are zeroed, then raised by one for each copy found in rooms, on characters, in the
        // elevator and in distributors, including objects held inside gift boxes and holiday
        // socks.
        if (isFirstLoadOrUpdate)
        {
            ResetAllDefaultMaxCount();
            UpdateNumberedWinnableObjectsCountFromAllRooms(isFirstLoadOrUpdate);
            UpdateNumberedWinnableObjectsCountFromCharacters(isFirstLoadOrUpdate);
            UpdateNumberedWinnableObjectsCountFromElevator(isFirstLoadOrUpdate);
            UpdateNumberedWinnableObjectCountFromDistributor(isFirstLoadOrUpdate);

            // Once this flag is saved, the rebuild above is skipped in all later calls for this
            // save.
            SaveManager.Instance.Save(MAX_COUNT_SAVED_ONCE_KEY, true);
            // save data gets messed up during first run of the game so we need to overwrite it in the first go around
            SaveAllMaxCount();
        }

        // THEN update the counts again from save files on each play session
        UpdateNumberedWinnableObjectsCountFromAllRooms(false);
        // This second pass subtracts one from the tray count for each placed copy. Example, first
        // run: two copies of a numbered vase in rooms give default 2, SaveAllMaxCount sets the
        // count to 2, and this pass brings it to 0, since both copies are out in the house.
        UpdateNumberedWinnableObjectsCountFromCharacters(false);
        UpdateNumberedWinnableObjectsCountFromElevator(false);
        UpdateNumberedWinnableObjectCountFromDistributor(false);
    }

    /// <summary>
    /// Saves both maximums of every object, resets each tray count to default plus progression, and
    /// unlocks numbered objects whose count is positive. Any earlier subtraction for placed copies
    /// is overwritten, so counts need recounting afterwards.
    /// </summary>
    private void SaveAllMaxCount()
    {
        for (int i = 0; i < m_WinnableObjectList.Count; i++)
        {
            var winnableObject = m_WinnableObjectList[i];
            SaveManager.Instance.Save(winnableObject.WinnableObjectName + "_MaxAmountPlayerProgression", winnableObject.MaxAmountPlayerProgression);
            SaveManager.Instance.Save(winnableObject.WinnableObjectName + "_MaxAmountDefault", winnableObject.MaxAmountDefault);

            winnableObject.AmountAvailableInTray = winnableObject.MaxAmountDefault + winnableObject.MaxAmountPlayerProgression;

            if (IsObjectNumberedWinnableObject(winnableObject.WinnableObjectName) && winnableObject.AmountAvailableInTray > 0)
            {
                winnableObject.IsLocked = false;
                SaveManager.Instance.Save(winnableObject.WinnableObjectName, false);
            }
        }
    }

    /// <summary>
    /// Counts the objects held by each saved character. Names in ObjectsInHandsNames count once
    /// each, and hand objects with a FormattedName also have their contents counted when they are
    /// gift boxes or holiday socks.
    /// </summary>
    private void UpdateNumberedWinnableObjectsCountFromCharacters(bool isFirstLoadOrUpdate)
    {
        Hashtable characterDataHashtable = ApplicationServices.Instance.SaveManagerService.LoadCharacterData(isFirstLoadOrUpdate);

        foreach (DictionaryEntry entry in characterDataHashtable)
        {
            Hashtable characterData = entry.Value as Hashtable;
            //items in hands
            if (characterData != null && characterData.ContainsKey("ObjectsInHandsNames"))
            {
                object[] itemsInHands = ((ArrayList)characterData["ObjectsInHandsNames"]).ToArray();
                for (int i = 0; i < itemsInHands.Length; i++)
                {
                    string objectName = itemsInHands[i].ToString();
                    UpdateWinnableObjectFromSaveFile(objectName, isFirstLoadOrUpdate);
                }
            }

            //items on the body such as the sock distributor, if the respective data exists under character
            List<Hashtable> itemsOnCharacter = SaveFileParsingHelper.GetAllCharacterHandsObjectData(characterData);
            if (itemsOnCharacter != null)
            {
                for (int i = 0; i < itemsOnCharacter.Count; ++i)
                {
                    Hashtable handsObjectDataHashtable = itemsOnCharacter[i];
                    if (handsObjectDataHashtable != null && handsObjectDataHashtable.ContainsKey("FormattedName"))
                    {
                        string currentObjectFormattedName = handsObjectDataHashtable["FormattedName"].ToString();
                        TryUpdateWinnableObjectFromSpecialObjectSaveData(currentObjectFormattedName, handsObjectDataHashtable, isFirstLoadOrUpdate);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts each object saved in the elevator data, plus anything held inside it; each entry is
    /// read through its FormattedName.
    /// </summary>
    private void UpdateNumberedWinnableObjectsCountFromElevator(bool isFirstLoadOrUpdate)
    {
        Hashtable elevatorDataHashtable = ApplicationServices.Instance.SaveManagerService.LoadElevatorData(isFirstLoadOrUpdate);

        foreach (DictionaryEntry entry in elevatorDataHashtable)
        {
            Hashtable objectData = entry.Value as Hashtable;
            if (objectData != null)
            {
                // count the object (e.g. if it's being consumed i.e. flowers, fruits)
                string formattedObjectName = objectData["FormattedName"].ToString();
                UpdateWinnableObjectFromSaveFile(formattedObjectName, isFirstLoadOrUpdate);

                // Count object items with special object data, i.e. items contained in them (e.g. gift box, sock distributor)
                TryUpdateWinnableObjectFromSpecialObjectSaveData(formattedObjectName, objectData, isFirstLoadOrUpdate);
            }
        }
    }

    /// <summary>
    /// Applies the same counting to every distributor save key listed in GameConstants.
    /// </summary>
    private void UpdateNumberedWinnableObjectCountFromDistributor(bool isFirstLoadOrUpdate)
    {
        for (int i = 0; i < GameConstants.HouseInfo.Distributor.DISTRIBUTOR_SAVE_KEYS.Count; ++i)
        {
            Hashtable distributorData = ApplicationServices.Instance.SaveManagerService.LoadDistributorData(GameConstants.HouseInfo.Distributor.DISTRIBUTOR_SAVE_KEYS[i], isFirstLoadOrUpdate);

            foreach (DictionaryEntry entry in distributorData)
            {
                Hashtable objectData = entry.Value as Hashtable;
                if (objectData != null)
                {
                    // count the object (e.g. if it's being consumed i.e. flowers, fruits)
                    string formattedObjectName = objectData["FormattedName"].ToString();
                    UpdateWinnableObjectFromSaveFile(formattedObjectName, isFirstLoadOrUpdate);

                    //update any object with special save data, i.e. gift boxes
                    TryUpdateWinnableObjectFromSpecialObjectSaveData(formattedObjectName, objectData, isFirstLoadOrUpdate);
                }
            }
        }
    }

    /// <summary>
    /// Walks every room of every floor and counts the draggable objects saved there.
    /// </summary>
    private void UpdateNumberedWinnableObjectsCountFromAllRooms(bool isFirstLoadOrUpdate)
    {
        for (int i = 0; i < ApplicationServices.Instance.HouseDataService.FloorDatas.Count; ++i)
        {
            FloorData floorData = ApplicationServices.Instance.HouseDataService.FloorDatas[i];
            for (int j = 0; j < floorData.RoomDatas.Count; ++j)
            {
                RoomData roomData = floorData.RoomDatas[j];
                UpdateNumberedWinnableObjectsCountFromRoom(roomData, isFirstLoadOrUpdate);
            }
        }
    }

    /// <summary>
    /// Only entries with a FormattedName are counted; rooms without DraggableObjectLists are
    /// skipped.
    /// </summary>
    private void UpdateNumberedWinnableObjectsCountFromRoom(RoomData roomData, bool isFirstLoadOrUpdate)
    {
        Hashtable roomDataHashtable = ApplicationServices.Instance.SaveManagerService.LoadRoomData(roomData, isFirstLoadOrUpdate);
        if (roomDataHashtable != null && roomDataHashtable.ContainsKey("DraggableObjectLists"))
        {
            Hashtable roomObjects = roomDataHashtable["DraggableObjectLists"] as Hashtable;
            foreach (DictionaryEntry entry in roomObjects)
            {
                Hashtable objectData = entry.Value as Hashtable;
                if (objectData != null && objectData.ContainsKey("FormattedName"))
                {
                    string formattedObjectName = objectData["FormattedName"].ToString();
                    UpdateWinnableObjectFromSaveFile(formattedObjectName, isFirstLoadOrUpdate);

                    //update any object with special save data, i.e. gift boxes
                    TryUpdateWinnableObjectFromSpecialObjectSaveData(formattedObjectName, objectData, isFirstLoadOrUpdate);
                }
            }
        }
    }

    /// <summary>
    /// Records one placed copy of a numbered object. During the first-run rebuild it adds one to
    /// the default maximum; otherwise it takes one off the tray count. Names outside the numbered
    /// dictionary are ignored.
    /// </summary>
    private void UpdateWinnableObjectFromSaveFile(string formattedName, bool isFirstLoadOrUpdate)
    {
        WinnableObject winnableObject;
        if (m_NumberedWinnableObjectDictionary.TryGetValue(formattedName.GetHashCode(), out winnableObject))
        {
            if (isFirstLoadOrUpdate)
                winnableObject.MaxAmountDefault++;
            else
                winnableObject.AmountAvailableInTray--;
        }
    }

    /// <summary>
    /// Matches by substring, so any name containing "GiftBox" or "HolidaySock" has its contents
    /// counted; the two checks run independently of each other.
    /// </summary>
    private void TryUpdateWinnableObjectFromSpecialObjectSaveData(string formattedName, Hashtable objectSaveData, bool isFirstLoadOrUpdate)
    {
        // For the sake of simplicity, we perform this logic for most Store Rack items, whose save files DO contain ContainerDataComponent hashtable - They have no affect on these objects for other edge cases
        if (formattedName.Contains(GIFT_BOX_OBJECT_NAME_KEY))
        {
            UpdateWinnableObjectFromGiftBoxSaveData(objectSaveData, isFirstLoadOrUpdate);
        }
        if (formattedName.Contains(HOLIDAY_SOCK_OBJECT_NAME_KEY))
        {
            UpdateWinnableObjectFromHolidaySockSaveData(objectSaveData, isFirstLoadOrUpdate);
        }
    }

    /// <summary>
    /// A gift box holds one object, named by PrefabFormattedName in its container data, and that
    /// object is counted as one placed copy. Missing data or an empty name counts nothing.
    /// </summary>
    private void UpdateWinnableObjectFromGiftBoxSaveData(Hashtable giftBoxObjectSaveData, bool isFirstLoadOrUpdate)
    {
        Hashtable containerDataHashtable = null;
        if (giftBoxObjectSaveData.ContainsKey(GIFT_BOX_SAVE_DATA_KEY))
        {
            containerDataHashtable = giftBoxObjectSaveData[GIFT_BOX_SAVE_DATA_KEY] as Hashtable;
        }

        if (containerDataHashtable != null && containerDataHashtable.ContainsKey("PrefabFormattedName"))
        {
            // We only ever want to increment the Max Amount Default here, since no items should be automatically distributed from original amounts when app is first loaded, just populate this hashtable so it is known what the Gift Box WinnableObject should start with by default if they enter and are given gifts for the first time
            string formattedGiftedObjectName = containerDataHashtable["PrefabFormattedName"].ToString();
            if (!string.IsNullOrEmpty(formattedGiftedObjectName))
            {
                UpdateWinnableObjectFromSaveFile(formattedGiftedObjectName, isFirstLoadOrUpdate);
            }
        }
    }

    /// <summary>
    /// A holiday sock can hold several objects; each non-empty name in AttachedObjectFormattedNames
    /// is counted once.
    /// </summary>
    private void UpdateWinnableObjectFromHolidaySockSaveData(Hashtable objectData, bool isFirstLoadOrUpdate)
    {
        Hashtable distributorHashtable = null;
        if (objectData.ContainsKey(HOLIDAY_SOCK_SAVE_DATA_KEY))
        {
            distributorHashtable = objectData[HOLIDAY_SOCK_SAVE_DATA_KEY] as Hashtable;
        }

        if (distributorHashtable != null && distributorHashtable.ContainsKey("AttachedObjectFormattedNames"))
        {
            ArrayList formattedNamesArrayList = distributorHashtable["AttachedObjectFormattedNames"] as ArrayList;
            if (formattedNamesArrayList != null)
            {
                // We only ever want to increment the Max Amount Default here, since no items should be automatically distributed from original amounts when app is first loaded, just populate this hashtable so it is known what the Holiday Sock WinnableObject should start with by default if they enter and are given gifts for the first time
                for (int i = 0; i < formattedNamesArrayList.Count; ++i)
                {
                    string formattedGiftedObjectName = formattedNamesArrayList[i].ToString();
                    if (!string.IsNullOrEmpty(formattedGiftedObjectName))
                    {
                        UpdateWinnableObjectFromSaveFile(formattedGiftedObjectName, isFirstLoadOrUpdate);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Default max counts are set to zero before calling any StoreRack object's script (which parse their save data), and then setting these numbers up. This way we don't see all items for any item ever obtained.
    /// </summary>
    private void ResetAllDefaultMaxCount()
    {
        // Progression maximums and tray counts are left unchanged. The recount that follows relies
        // on every numbered default starting at zero.
        HashSet<int>.Enumerator _enumerator = m_NumberedWinnableObjectKeyHashSet.GetEnumerator();
        while (_enumerator.MoveNext())
        {
            m_NumberedWinnableObjectDictionary[_enumerator.Current].MaxAmountDefault = 0;
        }
    }

    private void InitializeStandardObjectLists()
    {
        // ConvertAll copies the names out of the shared query buffer before the next
        // GetWinnableObjects call clears it. The deck gathers decorations, pet toys, props,
        // flowers and vases, and pool items, then drops every name on the rare, legendary or
        // life-event exclusive lists.
        m_StandardDecorationList = GetWinnableObjects(GameEnums.eTrayType.DECORATIONS).ConvertAll(o => o.WinnableObjectName);
        m_StandardDecorationList.AddRange(GetWinnableObjects(GameEnums.eTrayType.PET_TOYS).ConvertAll(o => o.WinnableObjectName));
        m_StandardDecorationList.AddRange(GetWinnableObjects(GameEnums.eTrayType.PROPS).ConvertAll(o => o.WinnableObjectName));
        m_StandardDecorationList.AddRange(GetWinnableObjects(GameEnums.eTrayType.FLOWERS_AND_VASES).ConvertAll(o => o.WinnableObjectName));
        m_StandardDecorationList.AddRange(GetWinnableObjects(GameEnums.eTrayType.POOL).ConvertAll(o => o.WinnableObjectName));
        m_StandardDecorationList.RemoveAll(ProgressionListHelper.DecorationRare.Contains);
        m_StandardDecorationList.RemoveAll(ProgressionListHelper.DecorationLegendary.Contains);
        m_StandardDecorationList.RemoveAll(ProgressionListHelper.DecorationLifeEventExclusive.Contains);
    }

    private string TryGetRandomRarityDecoration()
    {
        // randomly choose between decoration decks when decking out the player
        float randomNumber = UnityEngine.Random.Range(0f, 100f);
        // The roll runs from 0 to 100: below 10 tries the legendary deck, below 30 the rare deck,
        // and otherwise the standard deck, each limited to unlocked catalog objects. An empty deck
        // falls down one tier: a roll of 5 with no unlocked legendary tries rare, and an empty
        // rare deck falls to standard. Roughly 10%, 20% and 70% of rolls start at each tier.
        m_RandomRaritySearchList.Clear();
        // Legendary 
        if (randomNumber < 10f)
        {
            m_RandomRaritySearchList.AddRange(ProgressionListHelper.DecorationLegendary);
            m_RandomRaritySearchList.RemoveAll(s => IsItemNullOrLocked(s));
        }
        // Rare
        if (randomNumber < 30f && m_RandomRaritySearchList.Count == 0)
        {
            m_RandomRaritySearchList.AddRange(ProgressionListHelper.DecorationRare);
            m_RandomRaritySearchList.RemoveAll(s => IsItemNullOrLocked(s));
        }
        // Standard
        if (m_RandomRaritySearchList.Count == 0)
        {
            m_RandomRaritySearchList.AddRange(m_StandardDecorationList);
            m_RandomRaritySearchList.RemoveAll(s => IsItemNullOrLocked(s));
        }

        // removed all non-giftable objects
        m_RandomRaritySearchList.RemoveAll(s => NON_GIFTABLE_OBJECTS.Contains(s));

        // pull a random object from the deck depending on how common/rare it is
        if (m_RandomRaritySearchList.Count > 0)
        {
            // If removing non-giftable names emptied the chosen deck, no lower tier is tried and
            // null is returned.
            return m_RandomRaritySearchList[UnityEngine.Random.Range(0, m_RandomRaritySearchList.Count)];
        }
        return null;
    }

    /// <summary>
    /// Used as the deck filter; names not in the catalog count as locked.
    /// </summary>
    private bool IsItemNullOrLocked(string itemName)
    {
        WinnableObject winnableObject = GetWinnableObject(itemName);
        return winnableObject == null || winnableObject.IsLocked;
    }
    
    private bool IsAnyNonFreePackBought()
    {
        List<StoreProduct> allPurchasedProducts = TelraTia.UnityIAP.StoreUtility.GetAllPurchasedProducts();
        for (int i = 0; i < allPurchasedProducts.Count; i++)
        {
            StoreProduct product = allPurchasedProducts[i];
            if (PackDefinition.Instance.IsPackFree(product.ID) == false)
                return true;
        }
        return false;
    }

    public void UnlockItemInBoughtPacks()
    {
        if(BDHHelper.IsUnlockAllPurchased())
        {
            return;
        }

        string unlockEquivalentPack;
        // For each unlock pack, its base pack decides: "PainterBoxUnlock" is granted when
        // LockableItem.IsPackUnlocked("PainterBox", false) is true. Packs missing from
        // PackDefinition or from the mapping are skipped.
        for (int i = 0; i < UNLOCK_ITEMS_WHEN_BOUGHT_PACKS.Count; ++i)
        {
            string packNameToUnlock = UNLOCK_ITEMS_WHEN_BOUGHT_PACKS[i];
            Pack packToUnlock = PackDefinition.Instance.GetPack(packNameToUnlock);
            if (packToUnlock != null && UNLOCK_ITEMS_PACK_TO_PACK_DICTIONARY.TryGetValue(packToUnlock.Name, out unlockEquivalentPack)
                && LockableItem.IsPackUnlocked(unlockEquivalentPack, false))
            {
                UnlockItemsInPack(packToUnlock);
            }
        }
    }

    /// <summary>
    /// Grants each still-locked catalog item of the pack once. Items already unlocked are left
    /// alone, so running this on every Initialize does not raise their counts again.
    /// </summary>
    private void UnlockItemsInPack(Pack pack)
    {
        for (int j = 0; j < pack.Items.Count; ++j)
        {
            PackItem item = pack.Items[j];
            WinnableObject itemToUnlock = GetWinnableObject(item.Name);
            if (itemToUnlock != null && itemToUnlock.IsLocked)
            {
                GainWinnableObject(itemToUnlock);
            }
        }
    }

    /// <summary>
    /// Registers OnPackUnlocked for every pack in PackDefinition and keeps the packs so OnDestroy
    /// can unregister them.
    /// </summary>
    private void RegisterPackCallbacks()
    {
        m_PacksInPackDefinition.Clear();
        m_PacksInPackDefinition.AddRange(PackDefinition.Instance.Packs);
        for (int i = 0; i < m_PacksInPackDefinition.Count; i++)
        {
            Pack pack = m_PacksInPackDefinition[i];
            Singleton<PackHelper>.Instance.RegisterPackPurchased(pack.Name, OnPackUnlocked);
        }
    }

    /// <summary>
    /// On its first call for a pack, the callback unregisters itself for that pack.
    /// </summary>
    private void OnPackUnlocked(string packName)
    {
        if (!Singleton<PackHelper>.IsInstanceNull)
        {
            Singleton<PackHelper>.Instance.UnregisterPackPurchased(packName, OnPackUnlocked);
        }

        for (int i = 0; i < m_WinnableObjectList.Count; i++)
        {
            WinnableObject winnableObject = m_WinnableObjectList[i];
            if (winnableObject.PackName != null)
            {
                // An object is notified if it belongs to the bought pack, if it sits in a painter
                // or decorator pack while unlock-all is purchased, or if it belongs to the
                // subscription unlock pack, which is notified on every pack callback.
                if (winnableObject.PackName.Equals(packName) || 
                    (BDHHelper.IsUnlockAllPurchased() && EXCLUSIVE_PACKS_IF_SUBSCRIPTION_AB_ENABLED.Contains(winnableObject.PackName)) ||
                    winnableObject.PackName.Equals(UNLOCK_ITEMS_WHEN_SUBSCRIBED_PACK))
                {
                    winnableObject.OnPackUnlocked();
                }
            }
        }
    }

    /// <summary>
    /// This method is all about validating 3 key pieces of data. The subscription exclusive, painter, and decorator boxes. The subscription exclusive items are very
    /// special. You need to ensure that PackDefinition has all of the entries that DailyGiftProgressionHelper has. This sanity checks that the game is in a valid
    /// state. Not much anyone can do if it's not but rather than fail mysteriously an exception is logged.
    /// </summary>
    private void ValidateSubscriptionExclusiveStatus()
    {
        if (PackDefinition.IsInstanceNull)
        {
            return;
        }

        Pack subscriptionExclusive = PackDefinition.Instance.GetPack("SubscriptionExclusive");
        Pack painterBox = PackDefinition.Instance.GetPack("PainterBox");
        Pack painterBoxUnlock = PackDefinition.Instance.GetPack("PainterBoxUnlock");
        Pack decoratorBox = PackDefinition.Instance.GetPack("DecoratorBox");
        Pack decoratorBoxUnlock = PackDefinition.Instance.GetPack("DecoratorBoxUnlock");

        // Each of the five packs is checked the same way. An item counts as a discrepancy if it is
        // a catalog object yet appears in neither DailyGiftProgressionHelper list. The first
        // discrepancy ends that pack's scan, and items unknown to the catalog are ignored.
        bool throwEx = false;

        if(subscriptionExclusive != null)
        {
            throwEx = false;

            for(int i = 0; i < subscriptionExclusive.Items.Count; i++)
            {
                PackItem item = subscriptionExclusive.Items[i];
                if(item != null && item.Name != null && !DailyGiftProgressionHelper.EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && !DailyGiftProgressionHelper.REJECTED_EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && GetWinnableObject(item.Name) != null)
                {
                    throwEx = true;
                    break;
                }
            }

            if(throwEx)
            {
                // Debug.LogException only logs the exception; Initialize carries on with the data
                // as it is.
                Debug.LogException(new Exception("[DailyGiftProgressionHelper] There is a discrepancy between the 'SubscriptionExclusive' pack in PackDefinition and the DailyGiftProgressionHelper EXCLUSIVE_OBJECTS_LIST list. Make sure both lists contain the same items."));
            }
        }

        if (painterBox != null)
        {
            throwEx = false;

            for (int i = 0; i < painterBox.Items.Count; i++)
            {
                PackItem item = painterBox.Items[i];
                if (item != null && item.Name != null && !DailyGiftProgressionHelper.EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && !DailyGiftProgressionHelper.REJECTED_EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && GetWinnableObject(item.Name) != null)
                {
                    throwEx = true;
                    break;
                }
            }

            if (throwEx)
            {
                Debug.LogException(new Exception("[DailyGiftProgressionHelper] There is a discrepancy between the 'PainterBox' pack in PackDefinition and DailyGiftProgressionHelper EXCLUSIVE_OBJECTS_LIST list. Make sure ORDERED_EXCLUSIVE_LIST contains all items in 'PainterBox'"));
            }
        }

        if (painterBoxUnlock != null)
        {
            throwEx = false;

            for (int i = 0; i < painterBoxUnlock.Items.Count; i++)
            {
                PackItem item = painterBoxUnlock.Items[i];
                if (item != null && item.Name != null && !DailyGiftProgressionHelper.EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && !DailyGiftProgressionHelper.REJECTED_EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && GetWinnableObject(item.Name) != null)
                {
                    throwEx = true;
                    break;
                }
            }

            if (throwEx)
            {
                Debug.LogException(new Exception("[DailyGiftProgressionHelper] There is a discrepancy between the 'PainterBoxUnlock' pack in PackDefinition and DailyGiftProgressionHelper EXCLUSIVE_OBJECTS_LIST list. Make sure ORDERED_EXCLUSIVE_LIST contains all items in 'PainterBoxUnlock'"));
            }
        }

        if (decoratorBox != null)
        {
            throwEx = false;

            for (int i = 0; i < decoratorBox.Items.Count; i++)
            {
                PackItem item = decoratorBox.Items[i];
                if (item != null && item.Name != null && !DailyGiftProgressionHelper.EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && !DailyGiftProgressionHelper.REJECTED_EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && GetWinnableObject(item.Name) != null)
                {
                    throwEx = true;
                    break;
                }
            }

            if (throwEx)
            {
                Debug.LogException(new Exception("[DailyGiftProgressionHelper] There is a discrepancy between the 'DecoratorBox' pack in PackDefinition and DailyGiftProgressionHelper EXCLUSIVE_OBJECTS_LIST list. Make sure ORDERED_EXCLUSIVE_LIST contains all items in 'DecoratorBox'."));
            }
        }

        if (decoratorBoxUnlock != null)
        {
            throwEx = false;

            for (int i = 0; i < decoratorBoxUnlock.Items.Count; i++)
            {
                PackItem item = decoratorBoxUnlock.Items[i];
                if (item != null && item.Name != null && !DailyGiftProgressionHelper.EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && !DailyGiftProgressionHelper.REJECTED_EXCLUSIVE_OBJECTS_LIST.Contains(item.Name) && GetWinnableObject(item.Name) != null)
                {
                    throwEx = true;
                    break;
                }
            }

            if (throwEx)
            {
                Debug.LogException(new Exception("[DailyGiftProgressionHelper] There is a discrepancy between the 'DecoratorBoxUnlock' pack in PackDefinition and DailyGiftProgressionHelper EXCLUSIVE_OBJECTS_LIST list. Make sure ORDERED_EXCLUSIVE_LIST contains all items in 'DecoratorBoxUnlock'."));
            }
        }
    }

    /// <summary>
    /// Initialize the new WinnableObject and dedicate the Garden Seed as Seed Spotlight to Free or VIP users 
    /// at the specific frequency.
    /// </summary>
    private void InitializeSeedGiftProcess()
    {
        // The seed list copies from the shared buffer, since the next query would overwrite it. It
        // holds crop, tree and flower seed objects.
        m_SeedHeartGiftEnabled = ConfigurationManager.Instance.GetBoolValue(SEED_HEART_GIFT_ENABLED_KEY, false);
        m_WinnableSeedObjectList.Clear();
        m_WinnableSeedObjectList.AddRange(GetWinnableObjectsWithPredicate(x =>
             x.TrayType == GameEnums.eTrayType.CROP_SEEDS || x.TrayType == GameEnums.eTrayType.TREE_SEEDS || x.TrayType == GameEnums.eTrayType.FLOWER_SEEDS));
    }

    /// <summary>
    /// Registers a single life-event source.
    /// </summary>
    private void InitializeLifeEventDatabase()
    {
        m_LifeEventDatabase.Clear();
        m_LifeEventDatabase.Add(new CandleNightLifeEvent());
    }

    private void TryUnlockLifeEventObjects()
    {
        if (m_LifeEventDatabase.Count > 0 && m_WinnableObjectList != null)
        {
            for (int i = 0; i < m_LifeEventDatabase.Count; i++)
            {
                // This runs before the dictionaries are built, so any exclusives appended here get
                // indexed and counted like other objects.
                m_LifeEventDatabase[i].TryUnlockEventObjectCollection();
                m_LifeEventDatabase[i].TryAddExclusiveObjectsToWinnableObjectList(m_WinnableObjectList);
            }
        }
    }

    private void LockWinnableObject(string itemToLock)
    {
        if (!string.IsNullOrEmpty(itemToLock))
        {
            SaveManager.Instance.Save(itemToLock, true);
            WinnableObject lockedItem = GetWinnableObject(itemToLock);
            if (lockedItem != null)
            {
                lockedItem.IsLocked = true;
            }
        }
    }

    /// <summary>
    /// Counts every object entry in each room's restock data by name and adds one per entry to
    /// AmountInRestockSaveFiles; this method only ever increases the counter. The lookup goes
    /// through ApplicationServices.Instance.WinnableObjectManagerService rather than through this
    /// instance directly.
    /// </summary>
    private void UpdateAllObjectsCountInRestockSaveFiles()
    {
        List<string> roomIDs = ApplicationServices.Instance.HouseDataService.AllRoomIDs;
        for (int i = 0; i < roomIDs.Count; i++)
        {
            string currentRoomKey = roomIDs[i];
            Hashtable roomData = ApplicationServices.Instance.HouseDataService.GetRoomRestockingData(currentRoomKey);

            if (roomData != null && roomData.ContainsKey("DraggableObjectLists"))
            {
                Hashtable roomObjects = roomData["DraggableObjectLists"] as Hashtable;
                foreach (DictionaryEntry entry in roomObjects)
                {
                    Hashtable objectData = entry.Value as Hashtable;
                    if (objectData != null && objectData.Count > 0 && objectData.ContainsKey("FormattedName"))
                    {
                        string formattedObjectName = objectData["FormattedName"].ToString();
                        WinnableObject restockWinnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(formattedObjectName);
                        if (restockWinnableObject != null)
                            restockWinnableObject.AmountInRestockSaveFiles++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// One-time grant, with the flag saved before the loop. Each object with an
    /// ExtraAvailableQuantity gets that amount added to its default maximum and its tray count, and
    /// is unlocked if the count becomes positive. Counts of objects that are not numbered stay
    /// unchanged, because the update methods ignore them.
    /// </summary>
    private void TryApplyItemExtraQuantity()
    {
        bool extraQuantityHasBeenApplied = SaveManager.Instance.Load(EXTRA_QUANTITY_APPLIED_KEY, false);
        if (extraQuantityHasBeenApplied == false)
        {
            //apply a "quantity fix" in code now instead of in the WinnableObjectManagerService list.
            SaveManager.Instance.Save(EXTRA_QUANTITY_APPLIED_KEY, true);
            List<WinnableObject> WinnableObjectWithExtraQuantity = GetWinnableObjectsWithPredicate(w => w.ExtraAvailableQuantity > 0);
            for (int i = 0; i < WinnableObjectWithExtraQuantity.Count; i++)
            {
                WinnableObject winnableObject = WinnableObjectWithExtraQuantity[i];
                UpdateNumberedWinnableObjectMaxAmountDefault(winnableObject.WinnableObjectName, winnableObject.ExtraAvailableQuantity);
                UpdateNumberedWinnableObjectAvailableAmount(winnableObject.WinnableObjectName, winnableObject.ExtraAvailableQuantity, false);
                if (winnableObject.AmountAvailableInTray > 0)
                    winnableObject.IsLocked = false;
            }
        }
    }

    /// <summary>
    /// Tops up each non-VIP seed, and the produce object its plant type maps to, to the free-user
    /// starting amounts. Flowers and fruits use different produce amounts.
    /// </summary>
    private void TryApplyGardenConsumablesFreeAmount()
    {
        bool freeAmountHasBeenApplied = SaveManager.Instance.Load(GARDEN_CONSUMABLES_INITIAL_AMOUNT_FREE_APPLIED_KEY, false);
        if (!freeAmountHasBeenApplied)
        {
            List<SeedData.SeedTypeToSeedData> freeSeeds = SeedDataAccesser.GetSeedData().SeedTypeToData.FindAll(x => x.IsVIPOnly == false);
            for (int i = 0; i < freeSeeds.Count; i++)
            {
                SeedData.SeedTypeToSeedData freeSeedData = freeSeeds[i];
                WinnableObject seedWinnableObject = GetWinnableObject(freeSeedData.SeedVisualName);
                if (seedWinnableObject != null)
                {
                    ApplyGardenConsumablesInitialAmount(seedWinnableObject, GardenConsumables.InitialAmountData.GetInitialAmount(freeSeedData.PlantCategory, false));
                }

                string plantProduceId = string.Empty;
                if (GameConstants.Garden.PLANT_TYPE_TO_PRODUCE_OBJECT_ID.TryGetValue(freeSeedData.PlantType, out plantProduceId))
                {
                    WinnableObject fruitWinnableObject = GetWinnableObject(plantProduceId);
                    if (fruitWinnableObject != null)
                    {
                        int maxInitialAmount = (freeSeedData.PlantCategory == GameEnums.ePlantCategory.FLOWERS) ? GardenConsumables.InitialAmountData.ConsumablesFlowersInitialAmountFreeUser : GardenConsumables.InitialAmountData.ConsumablesFruitsInitialAmountFreeUser;
                        ApplyGardenConsumablesInitialAmount(fruitWinnableObject, maxInitialAmount);
                    }
                }
            }
            SaveManager.Instance.Save(GARDEN_CONSUMABLES_INITIAL_AMOUNT_FREE_APPLIED_KEY, true);
            freeAmountHasBeenApplied = true;
        }

    }

    /// <summary>
    /// Gives three fertilizers once, added to both the default maximum and the tray count.
    /// </summary>
    private void TryApplyFertilizers()
    {
        bool fertilizersAmountHasBeenApplied = SaveManager.Instance.Load(GARDEN_FERTILIZER_INITIAL_AMOUNT_FREE_APPLIED_KEY, false);
        if (!fertilizersAmountHasBeenApplied)
        {
            WinnableObject fertilizerWinnableObject = GetWinnableObject("GardenFertilizer");
            if (fertilizerWinnableObject != null)
            {
                UpdateNumberedWinnableObjectMaxAmountDefault(fertilizerWinnableObject.WinnableObjectName, 3);
                UpdateNumberedWinnableObjectAvailableAmount(fertilizerWinnableObject.WinnableObjectName, 3, false);
            }
            SaveManager.Instance.Save(GARDEN_FERTILIZER_INITIAL_AMOUNT_FREE_APPLIED_KEY, true);
        }
    }

    /// <summary>
    /// Runs the VIP top-up only while the user is VIP and the saved flag is unset; it covers seeds
    /// that are not locked, plus their produce objects.
    /// </summary>
    private void TryApplyGardenConsumablesVIPAmount()
    {
        bool vipAmounthasBeenApplied = SaveManager.Instance.Load(GARDEN_CONSUMABLES_INITIAL_AMOUNT_VIP_APPLIED_KEY, false);
        bool isUserVIP = BDHHelper.IsUserVIP();
        if (!vipAmounthasBeenApplied && isUserVIP)
        {
            List<SeedData.SeedTypeToSeedData> allSeeds = SeedDataAccesser.GetSeedData().SeedTypeToData.FindAll(x => x.IsLocked == false);
            for (int i = 0; i < allSeeds.Count; i++)
            {
                SeedData.SeedTypeToSeedData freeSeedData = allSeeds[i];
                WinnableObject seedWinnableObject = GetWinnableObject(freeSeedData.SeedVisualName);
                if (seedWinnableObject != null)
                {
                    ApplyGardenConsumablesInitialAmount(seedWinnableObject, GardenConsumables.InitialAmountData.GetInitialAmount(freeSeedData.PlantCategory, true));
                }

                string plantProduceId = string.Empty;
                if (GameConstants.Garden.PLANT_TYPE_TO_PRODUCE_OBJECT_ID.TryGetValue(freeSeedData.PlantType, out plantProduceId))
                {
                    WinnableObject fruitWinnableObject = GetWinnableObject(plantProduceId);
                    if (fruitWinnableObject != null)
                    {
                        int maxInitialAmount = (freeSeedData.PlantCategory == GameEnums.ePlantCategory.FLOWERS) ? GardenConsumables.InitialAmountData.ConsumablesFlowersInitialAmountVIP : GardenConsumables.InitialAmountData.ConsumablesFruitsInitialAmountVIP;
                        ApplyGardenConsumablesInitialAmount(fruitWinnableObject, maxInitialAmount);
                    }
                }
            }
            SaveManager.Instance.Save(GARDEN_CONSUMABLES_INITIAL_AMOUNT_VIP_APPLIED_KEY, true);
            vipAmounthasBeenApplied = true;
        }
        // Handlers are removed first, so repeated calls never attach them twice. They are added
        // back only while the VIP grant is still pending, so a later purchase or restore that
        // makes the user VIP retries it.
        Store.PurchaseSucceeded -= OnStorePurchaseSucceeded;
        Store.PurchaseRestoreSucceeded -= OnStoreRestorePurchasesSucceeded;
        if (!vipAmounthasBeenApplied)
        {
            Store.PurchaseSucceeded += OnStorePurchaseSucceeded;
            Store.PurchaseRestoreSucceeded += OnStoreRestorePurchasesSucceeded;
        }
    }

    /// <summary>
    /// Raises the tray count up to the target but never lowers it. A count of 2 with a target of 5
    /// adds 3 to both the default maximum and the count; a count of 6 changes nothing.
    /// </summary>
    private void ApplyGardenConsumablesInitialAmount(WinnableObject winnableObject, int maxInitialAmount)
    {
        if (winnableObject.AmountAvailableInTray < maxInitialAmount)
        {
            int maxAmount = maxInitialAmount - winnableObject.AmountAvailableInTray;
            UpdateNumberedWinnableObjectMaxAmountDefault(winnableObject.WinnableObjectName, maxAmount);
            UpdateNumberedWinnableObjectAvailableAmount(winnableObject.WinnableObjectName, maxAmount, false);
        }
    }

    /// <summary>
    /// The purchase and restore handlers retry the VIP grant once the user is VIP; after it runs,
    /// both handlers stay detached.
    /// </summary>
    private void OnStorePurchaseSucceeded(StoreProduct storeProduct)
    {
        bool isUserVIP = BDHHelper.IsUserVIP();
        if (isUserVIP)
        {
            TryApplyGardenConsumablesVIPAmount();
        }
    }

    private void OnStoreRestorePurchasesSucceeded()
    {
        bool isUserVIP = BDHHelper.IsUserVIP();
        if (isUserVIP)
        {
            TryApplyGardenConsumablesVIPAmount();
        }
    }

    /// <summary>
    /// Sums the tray counts of the crop, tree and flower seed objects gathered by
    /// InitializeSeedGiftProcess.
    /// </summary>
    public int GetTotalSeedCount()
    {
        int totalCount = 0;
        for (int i = 0; i < m_WinnableSeedObjectList.Count; ++i)
        {
            totalCount += m_WinnableSeedObjectList[i].AmountAvailableInTray;
        }
        return totalCount;
    }

    /// <summary>
    /// Unlocks every object and sets the progression maximum and tray count of each object to 5.
    /// SaveAllMaxCount then saves the maximums and recomputes the count as default plus 5, so an
    /// object with default 2 ends with 7 available.
    /// </summary>
    public void DebugUnlockAllItems()
    {
        UnlockItemInBoughtPacks();

        // Iterate over every single item and make it unlocked! Needed for testing things like BDHUtility.BDHTakePhoto
        foreach (WinnableObject item in m_WinnableObjectList)
        {
            if (item.IsLocked)
            {
                GainWinnableObject(item);
                item.IsStorePackLocked = false;
            }

            item.MaxAmountPlayerProgression = 5;
            item.AmountAvailableInTray = 5;
        }

        SaveAllMaxCount();
    }
}
