/*
 * A single-pack store view that owns a list of store sections, shows one at a time and plays a
 * purchase payoff before closing. On load it picks an entry pack id from the pack availability
 * flags, initializes every section, then shows the first one that accepts that id. Sections ask to
 * move elsewhere through their transition event, and the view listens only to the current section.
 * A purchase is handled in two steps: OnPurchaseSuccess records which payoff to play, and
 * OnPurchaseSucessful plays it with touches and the Android back button blocked until TriggerClose
 * restores the button.
 */
using TelraTia.AgeGates;
using TelraTia.Extensions;
using TelraTia.StoreFront;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class RalvovikSinglePackStoreView : BaseRalvovikStoreView
{
    /// <summary>
    /// Resources path of the payoff prefab used when the purchase came from a section other than a
    /// single-pack section.
    /// </summary>
    protected const string STORE_SPECIAL_PAYOFF_CONTROLLER_PREFAB_PATH = "Prefabs/Store/StoreSpecialPayoffController";

    [SerializeField]
    [Header("RalvovikSinglePackStoreView - Components")]
    private List<StoreSection>      m_StoreSections = new List<StoreSection>();

    private StoreSection                m_CurrentStoreSection;
    /// <summary>
    /// Set on purchase success; when false, OnPurchaseSucessful closes the view immediately.
    /// </summary>
    private bool                        m_PlayPayoff;
    private StoreSpecialPayoffController m_StoreSpecialPayoffController;
    /// <summary>
    /// The current single-pack section's box, kept only when its pack name equals the purchased
    /// product id.
    /// </summary>
    private RalvovikStoreBox              m_PurchasedStoreBox;

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        InitializeSinglePackStore(parameters);
        
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        VOController.PlayVoiceOver("STORE_NEW_SUBSCRIPTION_SEQUENCE");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_PurchasedStoreBox = null;
        // Detaching from the current section stops it from calling back into a destroyed view.
        if (m_CurrentStoreSection != null)
        {
            m_CurrentStoreSection.OnTransitionToNextSection -= OnTransitionToNextSectionCallbackTriggered;
        }
        if (m_StoreSpecialPayoffController != null)
        {
            m_StoreSpecialPayoffController.CleanUp();
        }
    }


    protected override void OnPurchaseSuccess(StoreProduct storeProduct)
    {
        base.OnPurchaseSuccess(storeProduct);

        m_PlayPayoff = true;

        if (m_CurrentStoreSection != null)
        {
            // For a single-pack section the payoff comes from its own store box, but only if the
            // box's pack name matches the product id; a mismatch leaves no payoff target.
            SinglePackStoreSection singlePackStoreSection = m_CurrentStoreSection as SinglePackStoreSection;
            if (singlePackStoreSection != null)
            {
                if (singlePackStoreSection.RalvovikStoreBox != null &&
                    singlePackStoreSection.RalvovikStoreBox.PackName.Equals(storeProduct.ID))
                {
                    m_PurchasedStoreBox = singlePackStoreSection.RalvovikStoreBox;
                }
            }
            else
            {
                // Any other section type gets a special payoff controller loaded from Resources,
                // parented to the current view and initialized for UnlockAll.
                m_StoreSpecialPayoffController = GameObject.Instantiate(Resources.Load<StoreSpecialPayoffController>(STORE_SPECIAL_PAYOFF_CONTROLLER_PREFAB_PATH));
                m_StoreSpecialPayoffController.transform.parent = FlowManager.Instance.CurrentView.transform;
                m_StoreSpecialPayoffController.transform.ResetLocalValues();
                m_StoreSpecialPayoffController.Initialize("UnlockAll");
            }
        }

        VOController.StopCurrentVoiceOver();
        
        AudioManager.Instance.PlaySFX("BDH_Store_PurchaseSuccess");
    }

    protected override void OnPurchaseSucessful()
    {
        base.OnPurchaseSucessful();

        if (m_PlayPayoff)
        {
            // Input and the Android back button stay blocked until a payoff calls TriggerClose,
            // which re-enables the back button.
            m_IsInPayoffAnimation = true;

            SetTouchBlockingStatus(true);
            FlowManager.Instance.IsAndroidBackButtonEnabled = false;

            if (m_CloseButton != null)
            {
                m_CloseButton.gameObject.SetActive(false);
            }

            if (m_CurrentStoreSection != null)
            {
                m_CurrentStoreSection.OnPurchaseSuccesful();
            }

            // The special payoff controller takes precedence over the purchased box; each is given
            // TriggerClose as its completion callback.
            if (m_StoreSpecialPayoffController != null)
            {
                m_StoreSpecialPayoffController.SetupPayOffElements();
                m_StoreSpecialPayoffController.PlayPayoffSequence(TriggerClose);
            }
            else if (m_PurchasedStoreBox != null)
            {
                // The box animates only when it has a special payoff or at least one character
                // component; its listed objects are hidden first.
                if (m_PurchasedStoreBox.HasSpecialPurchasePayoff ||
                    m_PurchasedStoreBox.CharacterComponents.Count > 0)
                {
                    for (int i = 0; i < m_PurchasedStoreBox.ObjectsToHideInPurchaseSuccess.Count; i++)
                    {
                        m_PurchasedStoreBox.ObjectsToHideInPurchaseSuccess[i].SetActive(false);
                    }
                    m_PurchasedStoreBox.TriggerCharacterPurchaseAnimations(TriggerClose);
                }
            }
        }
        else
        {
            TriggerClose();
        }
    }

    protected override void TriggerClose()
    {
        base.TriggerClose();
        FlowManager.Instance.IsAndroidBackButtonEnabled = true;
    }

    private void InitializeSinglePackStore(Dictionary<string, object> parameters)
    {
        string selectedStorePackId = GetEntryPackId(parameters);

        // All sections are initialized before any is chosen, so each starts hidden and snapped
        // through the base Initialize.
        for (int i = 0; i < m_StoreSections.Count; i++)
        {
            m_StoreSections[i].Initialize(selectedStorePackId);
        }

        for (int i = 0; i < m_StoreSections.Count; i++)
        {
            StoreSection storeSection = m_StoreSections[i];
            // The first compatible section in list order wins; if none accepts the id, no section
            // is shown.
            if (storeSection.IsPackIdCompatible(selectedStorePackId))
            {
                SetCurrentStoreSection(m_StoreSections[i]);
                storeSection.ShowSection();
                break;
            }
        }
    }

    private string GetEntryPackId(Dictionary<string, object> flowParameters)
    {
        string entryPackId = string.Empty;

        // UnlockAll is checked last, so it overrides the subscription pack when both are enabled;
        // with neither enabled the id stays an empty string.
        if (BDHPackAvailability.SubscriptionEnabled)
        {
            entryPackId = BDHSubscriptionHelper.GetSubscriptionPackId();
        }
        if (BDHPackAvailability.UnlockAllEnabled)
        {
            entryPackId = "UnlockAll";
        }
        return entryPackId;
    }

    private void SetCurrentStoreSection(StoreSection newStoreSection)
    {
        if (m_CurrentStoreSection != null)
        {
            // Detaching first means only the current section can trigger transitions; the event's
            // add accessor also prevents duplicate subscriptions.
            m_CurrentStoreSection.OnTransitionToNextSection -= OnTransitionToNextSectionCallbackTriggered;
        }
        m_CurrentStoreSection = newStoreSection;
        m_CurrentStoreSection.OnTransitionToNextSection += OnTransitionToNextSectionCallbackTriggered;
    }

    private void OnTransitionToNextSectionCallbackTriggered(GameEnums.eStoreSectionType storeSectionType)
    {
        SingletonComponent<TouchManager>.Instance.CancelAllTouches();


        StoreSection nextStoreSection = GetStoreSectionById(storeSectionType);
        // An unknown target, or one whose section reports itself invalid, closes the store rather
        // than leaving the view without a section.
        if (nextStoreSection == null || !nextStoreSection.IsStoreSectionValid)
        {
            StartTriggeringStoreClose();
            return;
        }

        if (m_CurrentStoreSection != null)
        {
            // Requesting the section already shown does nothing, so it isn't hidden and reshown.
            if (m_CurrentStoreSection.StoreSectionId == storeSectionType)
            {
                return;
            }
            m_CurrentStoreSection.HideSection();
        }

        nextStoreSection = GetStoreSectionById(storeSectionType);
        if (nextStoreSection != null)
        {
            SetCurrentStoreSection(nextStoreSection);
            nextStoreSection.ShowSection();
        }
    }

    private StoreSection GetStoreSectionById(GameEnums.eStoreSectionType storeSectionId)
    {
        // Linear search returning the first section with that id; later sections sharing the id
        // are never reached.
        for (int i = 0; i < m_StoreSections.Count; ++i)
        {
            if (m_StoreSections[i].StoreSectionId == storeSectionId)
            {
                return m_StoreSections[i];
            }
        }
        return null;
    }
}
