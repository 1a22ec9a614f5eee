/*
 * Builds the single-pack store page. On Initialize it turns the entry pack into a pack or bundle
 * name to show, loads that name's RalvovikStoreBox prefab from Resources, and places the box and
 * the button row on either normal or offset anchors. It also wires a button that leads to the
 * subscription or unlock-all section. BDHPackAvailability flags decide whether the entry pack is
 * shown as it is or replaced by the first bundle in BUNDLE_PACK_IDS whose product tree holds it,
 * using the Store's parent and child product links. m_IsInitialized gates IsPackIdCompatible, and
 * m_UIPanel slides in and out with the section.
 */
using System.Collections.Generic;

using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.PackDefinitionModule;

using UnityEngine;

public class SinglePackStoreSection : StoreSection
{
    /// <summary>
    /// Bundles tried in this order in bundle mode; the first one whose product tree holds the entry
    /// pack is the one shown.
    /// </summary>
    private static readonly List<string> BUNDLE_PACK_IDS = new List<string>()
    {
        "SplashParty", "FashionParty",
        "RockParty", "PuppyParty"
    };
    /// <summary>
    /// Names whose box and button row go on the offset anchors instead of the normal ones; matching
    /// is exact and case-sensitive.
    /// </summary>
    private readonly List<string> OFFSET_PACK_IDS = new List<string>()
    {
        "Chelsea", "FashionPhotoshoot", "DanceParty",
        "HairSalon", "PoolParty", "PuppyPack",
        "Renee", "RockBand", "Stacie",
        "Teresa"
    };
    /// <summary>
    /// The full path is this prefix plus the pack or bundle name, so every name that can be shown
    /// needs a RalvovikStoreBox prefab under Resources with exactly that name.
    /// </summary>
    private const string PACK_PREFABS_PATH_PREFIX = "Prefabs/Store/SinglePackStore_PackVisuals/";

    /// <summary>
    /// Text key used when only unlock-all is enabled; chosen in
    /// GetCollectionStorebuttonLocalizationKey.
    /// </summary>
    private const string GO_TO_UNLOCK_ALL_LOCALIZATION_KEY = "1.6_STORE_UNLOCK_EVERYTHING";
    private const string GO_TO_SUBSCRIPTION_LOCALIZATION_KEY = "START_YOUR_FREE_TRIAL";
    private const string GO_TO_SUBSCRIPTION_FREE_TRIAL_LOCALIZATION_KEY = "START_YOUR_FREE_TRIAL";

    /// <summary>
    /// The anchor pairs are alternatives: InstantiatePack reparents the box and m_UIButtons onto
    /// either the normal or the offset pair.
    /// </summary>
    [Header("SinglePackStoreSection - Components")]
    [SerializeField] Transform m_PackAnchor;
    [SerializeField] Transform m_PackOffsetAnchor;
    [SerializeField] Transform m_UIPanelAnchor;
    [SerializeField] Transform m_UIPanelOffsetAnchor;
    [SerializeField] Transform m_UIButtons;
    [SerializeField] UIPanelWithButtons m_UIPanel;
    [SerializeField] UIButton m_GoToCollectionStoreSectionButton;
    [SerializeField] BoundedText m_GoToCollectionStoreSectionBoundedText;
    [SerializeField] BoundedText m_GoToCollectionStoreSectionBoundedTextShadow;
    [SerializeField] AlriLix m_VIPIconSprite;
    [SerializeField] AlriLix m_KeyIconSprite;
    [SerializeField] AlriLix m_OrSprite;

    /// <summary>
    /// Null until InstantiatePack runs, so it stays null when Initialize finds no pack to show.
    /// </summary>
    protected RalvovikStoreBox m_RalvovikStoreBox;

    public RalvovikStoreBox RalvovikStoreBox 
    {
        get { return m_RalvovikStoreBox; }
    }
    
    /// <summary>
    /// Removing a handler that was never added is a no-op for C# events, so this is harmless when
    /// Initialize did not subscribe.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_GoToCollectionStoreSectionButton != null)
        {
            m_GoToCollectionStoreSectionButton.ButtonFiredResponse -= OnGotoCollectionButtonFired;
        }
    }

    /// <summary>
    /// Calls base first, then only builds the page when SubscriptionUnlockAllOnlyInSinglePackStore
    /// is off and a pack name resolves. With that flag on, this section never shows a box.
    /// </summary>
    public override void Initialize(string entryPackId) 
    {
        base.Initialize(entryPackId);

        string packToEnable = string.Empty;
        if (!BDHPackAvailability.SubscriptionUnlockAllOnlyInSinglePackStore &&
            TryGetValidPackNameFromEntryPackName(entryPackId, out packToEnable))
        {
            ChangePackName(packToEnable);
            InstantiatePack(packToEnable);
            SetGoToCollectionStoreText();
            SetVIPIcon();

            // Subscribed only on the success path, so the button does nothing on a page that
            // failed to resolve a pack.
            m_GoToCollectionStoreSectionButton.ButtonFiredResponse += OnGotoCollectionButtonFired;

            m_IsInitialized = true;
        }

        // Checked after the success branch, so any path that leaves the flag false hides the
        // button container.
        if (!m_IsInitialized)
        {
            DisableVisuals();
        }
    }

    /// <summary>
    /// True only after a successful Initialize, and only when packName equals m_PackName, is a
    /// direct child of it, or has it among its transitive parents. For example, a pack inside a
    /// shown bundle counts.
    /// </summary>
    public override bool IsPackIdCompatible(string packName)
    {
        if (m_IsInitialized && DoesPackBundleContainsSinglePack(m_PackName, packName))
        {
            return true;
        }
        return false;
    }

    public override void ShowSection(bool snap = false)
    {
        base.ShowSection(snap);
        
        // The panel uses its default animation duration on show.
        m_UIPanel.Show(playSFX: false, triggerCallback: true);
    }

    public override void HideSection(bool snap = false)
    {
        base.HideSection(snap);

        // A snapped hide passes duration 0, which UIPanelWithButtons treats as an instant move
        // even if the panel is already hidden.
        if (snap)
        {
            m_UIPanel.Hide(duration: 0f, playSFX: false, triggerCallback: true);
        }
        else
        {
            m_UIPanel.Hide(playSFX: false, triggerCallback: true);
        }
    }

    public override void OnPurchaseSuccesful()
    {
        base.OnPurchaseSuccesful();

        // After a purchase both the link button and the "or" sprite between the options are
        // hidden; each is null-checked first.
        if (m_GoToCollectionStoreSectionButton != null)
        {
            m_GoToCollectionStoreSectionButton.gameObject.SetActive(false);
        }
        
        if (m_OrSprite != null)
        {
            m_OrSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The prefab path is PACK_PREFABS_PATH_PREFIX plus packName. Resources.Load returns null when
    /// no prefab has that exact name.
    /// </summary>
    protected void InstantiatePack(string packName)
    {
        m_RalvovikStoreBox = Instantiate<RalvovikStoreBox>(Resources.Load<RalvovikStoreBox>(PACK_PREFABS_PATH_PREFIX + packName));

        // One lookup picks the pair: an offset pack puts both the box and the buttons on the
        // offset anchors.
        Transform packTransform = OFFSET_PACK_IDS.Contains(packName) ? m_PackOffsetAnchor : m_PackAnchor;

        if (packTransform == m_PackOffsetAnchor)
        {
            // Setting Transform.parent keeps the world position, so the local position, rotation
            // and scale are reset below to sit the object exactly on its anchor.
            m_UIButtons.transform.parent = m_UIPanelOffsetAnchor;
        }
        else
        {
            m_UIButtons.transform.parent = m_UIPanelAnchor;
        }
        m_UIButtons.transform.localPosition = Vector3.zero;
        m_UIButtons.transform.localEulerAngles = Vector3.zero;
        m_UIButtons.transform.localScale = Vector3.one;

        m_RalvovikStoreBox.transform.parent = packTransform;
        m_RalvovikStoreBox.transform.localPosition = Vector3.zero;
        m_RalvovikStoreBox.transform.localEulerAngles = Vector3.zero;
        m_RalvovikStoreBox.transform.localScale = Vector3.one;

        // Box setup runs only after it is parented and placed.
        m_RalvovikStoreBox.InitializeBox();
        m_RalvovikStoreBox.ActivateAsMainBox();
    }

    private void OnGotoCollectionButtonFired()
    {
        // Subscription takes priority over unlock-all; NONE is sent when neither is enabled.
        GameEnums.eStoreSectionType storeSectionType = GetValidCollectionStoreSectionId();

        m_OnTransitionToNextSection.SafeInvoke(storeSectionType);
    }

    private GameEnums.eStoreSectionType GetValidCollectionStoreSectionId()
    {
        if (BDHPackAvailability.SubscriptionEnabled)
        {
            return GameEnums.eStoreSectionType.SUBSCRIPTION;
        }
        else if (BDHPackAvailability.UnlockAllEnabled)
        {
            return GameEnums.eStoreSectionType.UNLOCK_ALL;
        }
        else
        {
            return GameEnums.eStoreSectionType.NONE;
        }
    }

    /// <summary>
    /// The same localized string goes to the main text and its shadow; the shadow is only touched
    /// when the main text exists.
    /// </summary>
    private void SetGoToCollectionStoreText()
    {
        if (m_GoToCollectionStoreSectionBoundedText != null)
        {
            string collectionStoreButtontext = LocalizationManager.Instance.GetLocalizedString(GetCollectionStorebuttonLocalizationKey());
            m_GoToCollectionStoreSectionBoundedText.UpdateText(collectionStoreButtontext);

            if (m_GoToCollectionStoreSectionBoundedTextShadow != null)
            {
                m_GoToCollectionStoreSectionBoundedTextShadow.UpdateText(collectionStoreButtontext);
            }
        }
    }

    /// <summary>
    /// Uses the same priority as GetValidCollectionStoreSectionId, so the label matches the section
    /// the button opens. Returns null when neither option is enabled.
    /// </summary>
    private string GetCollectionStorebuttonLocalizationKey()
    {
        if (BDHPackAvailability.SubscriptionEnabled)
        {
            if (BDHPackAvailability.SubscriptionFreeTrialEnabled)
            {
                return GO_TO_SUBSCRIPTION_FREE_TRIAL_LOCALIZATION_KEY;    
            }
            else
            {
                return GO_TO_SUBSCRIPTION_LOCALIZATION_KEY;
            }
        }
        else if (BDHPackAvailability.UnlockAllEnabled)
        {
            return GO_TO_UNLOCK_ALL_LOCALIZATION_KEY;
        }
        return null;
    }

    /// <summary>
    /// Only hides icons; nothing here turns them back on, so an enabled option keeps its icon's
    /// prefab state.
    /// </summary>
    private void SetVIPIcon()
    {
        if (!BDHPackAvailability.SubscriptionEnabled)
        {
            m_VIPIconSprite.gameObject.SetActive(false);
        }
        
        if (!BDHPackAvailability.UnlockAllEnabled)
        {
            m_KeyIconSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Two modes. In non-bundled mode (the global flag or a per-pack exception), the entry name is
    /// used as it is unless it is "UnlockAll", contains "Month", or is a VIP box pack. Otherwise
    /// the first bundle in BUNDLE_PACK_IDS containing it is used. For example, "SplashParty"
    /// matches itself through the equality check. On failure the out value is string.Empty.
    /// </summary>
    private bool TryGetValidPackNameFromEntryPackName(string entryPackName, out string validPackName)
    {
        validPackName = string.Empty;

        if (BDHPackAvailability.ShowNonBundledPacksInSinglePackStore || BDHPackAvailability.ShouldShowNonBundledPackException(entryPackName)) 
        {
            if (entryPackName != "UnlockAll" && 
                !entryPackName.Contains("Month") && !GameConstants.Store.VIP_STORE_BOX_PACK_IDS.Contains(entryPackName))
            {
                validPackName = entryPackName;
                return true;
            }
        }
        else
        {
            // Linear scan in list order, so a pack held by two bundles resolves to the one listed
            // first.
            for (int i = 0; i < BUNDLE_PACK_IDS.Count; ++i)
            {
                if (DoesPackBundleContainsSinglePack(BUNDLE_PACK_IDS[i], entryPackName))
                {
                    validPackName = BUNDLE_PACK_IDS[i];
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false when either name is unknown to the Store. Otherwise it tries three checks,
    /// cheapest first: the same product, a direct child of the bundle, and the bundle among all
    /// transitive parents of the pack.
    /// </summary>
    private bool DoesPackBundleContainsSinglePack(string bundleName, string packName)
    {
        StoreProduct bundledStoreProduct = Store.Instance.GetProduct(bundleName);
        StoreProduct checkStoreProduct = Store.Instance.GetProduct(packName);

        if (bundledStoreProduct != null && checkStoreProduct != null)
        {
            bool containsPack = bundledStoreProduct == checkStoreProduct;

            if (!containsPack)
            {
                containsPack = bundledStoreProduct.ChildProducts.Contains(checkStoreProduct);
            }
            if (!containsPack)
            {
                // Walks upward from the pack rather than downward from the bundle; addSelf false
                // keeps the pack itself out of the list.
                List<StoreProduct> allParentProducts = new List<StoreProduct>(GetAllParentStoreProducts(checkStoreProduct, false));

                containsPack = allParentProducts.Contains(bundledStoreProduct);
            }

            return containsPack;
        }
        return false;
    }

    /// <summary>
    /// Checks only the bundle's direct children, not deeper levels, and returns on the first
    /// purchased one. An unknown bundle or null ChildProducts gives false.
    /// </summary>
    private bool DoesBundleContainsAlreadyPurchasedItems(string bundleName)
    {
        StoreProduct bundledStoreProduct = Store.Instance.GetProduct(bundleName);

        if (bundledStoreProduct != null)
        {
            HashSet<StoreProduct> bundledStoreProductChildren = bundledStoreProduct.ChildProducts;

            if (bundledStoreProductChildren != null)
            {
                foreach (StoreProduct checkStoreProduct in bundledStoreProductChildren)
                {
                    if (PackStoreUtility.IsProductPurchased(checkStoreProduct.ID))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Breadth-first closure. The index loop reads Count on each pass, so products appended during
    /// the walk are expanded too, and the Contains check stops duplicates and cycles. Every visited
    /// product needs non-null ChildProducts. Cost grows quadratically with the list because of
    /// Contains.
    /// </summary>
    private List<StoreProduct> GetAllChildStoreProducts(StoreProduct bundleStoreProduct, bool addSelf)
    {
        List<StoreProduct> storeProductList = new List<StoreProduct>(bundleStoreProduct.ChildProducts);
        for (int i = 0; i < storeProductList.Count; ++i)
        {
            StoreProduct checkStoreProduct = storeProductList[i];
            if (checkStoreProduct.ChildProducts.Count > 0)
            {
                foreach (StoreProduct childStoreProduct in checkStoreProduct.ChildProducts)
                {
                    if (!storeProductList.Contains(childStoreProduct))
                    {
                        storeProductList.Add(childStoreProduct);
                    }
                }
            }
        }

        // With addSelf the bundle is appended last, and only if a cycle has not already put it in
        // the list.
        if (addSelf && !storeProductList.Contains(bundleStoreProduct))
        {
            storeProductList.Add(bundleStoreProduct);
        }
        return storeProductList;
    }

    /// <summary>
    /// Mirror of GetAllChildStoreProducts over ParentProducts. For example, pack P under bundle B,
    /// with B under X, gives [B, X], plus P at the end when addSelf is true.
    /// </summary>
    private List<StoreProduct> GetAllParentStoreProducts(StoreProduct baseChildStoreProduct, bool addSelf)
    {
        List<StoreProduct> storeProductList = new List<StoreProduct>(baseChildStoreProduct.ParentProducts);
        for (int i = 0; i < storeProductList.Count; ++i)
        {
            StoreProduct checkStoreProduct = storeProductList[i];
            if (checkStoreProduct.ParentProducts.Count > 0)
            {
                foreach (StoreProduct childStoreProduct in checkStoreProduct.ParentProducts)
                {
                    if (!storeProductList.Contains(childStoreProduct))
                    {
                        storeProductList.Add(childStoreProduct);
                    }
                }
            }
        }

        if (addSelf && !storeProductList.Contains(baseChildStoreProduct))
        {
            storeProductList.Add(baseChildStoreProduct);
        }
        return storeProductList;
    }

    /// <summary>
    /// Only the button container is hidden; the panel and section themselves are left as they are.
    /// </summary>
    private void DisableVisuals()
    {
        m_UIButtons.gameObject.SetActive(false);
    }
}
