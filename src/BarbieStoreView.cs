/*
 * Drives the store screen. On load it positions the camera, wires the buy buttons and scroller
 * clicks, and picks the pack the scroller opens on, either from the view parameters or from pack
 * availability. A purchase is handled in two steps: OnPurchaseSuccess works out which store box
 * was bought, then OnPurchaseSucessful either plays that box's character payoff and closes when it
 * ends, or closes straight away. Touch blocking, the payoff flag and subscription updates link
 * focus changes to the buy buttons' visuals. Every handler added in Awake, Start and
 * RegisterStoreBuyButton is removed again in OnDestroy.
 */
using TelraTia.StoreFront;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;
using GardeTro;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BarbieStoreView : BaseRalvovikStoreView
{
    [Header("BSV - Camera")]
    [SerializeField] private Transform m_PerspectiveCameraTransform;

    [Header("BSV - UI Components")]
    [SerializeField] private UIButton m_UnlockAllButton;
    [SerializeField] private EliteUIPanel m_UnlockAllPanel;

    [Header("BSV - Scroller Components")]
    [SerializeField] private ScrollItemController m_ScrollItemController;
    [SerializeField] private ScrollTouchController m_ScrollTouchController;
    [SerializeField] private BarbieStoreScrollData m_ScrollData;
    /// <summary>
    /// Fraction in the 0 to 1 range that InitializeScrollBehaviour passes to ScaleScrollBehaviour
    /// when it builds the scroll behaviour.
    /// </summary>
    [SerializeField] [Range(0, 1)] private float m_ScrollDownSize = 0.5f;

    [Header("BSV - Other Components")]
    [SerializeField] protected RalvovikStoreBox m_UnlockAllStoreBox;
    [SerializeField] protected RalvovikStoreBox m_SubscriptionStoreBox;
    [SerializeField] protected ExclusivePacksActivator m_ExclusivePacksActivator;

    /// <summary>
    /// Box whose payoff runs after a purchase. OnPurchaseSuccess sets it and OnPurchaseSucessful
    /// reads it, so the first must run before the second for any payoff to play.
    /// </summary>
    private RalvovikStoreBox m_PurchasedStoreBox;
    private BarbieStoreScrollItemController m_BarbieScrollItemController;

    /// <summary>
    /// Buy buttons whose OnValidTap event is hooked to OnStoreButtonTapped. Each button appears
    /// once, and after OnDestroy the list is null, so registering or unregistering then does
    /// nothing.
    /// </summary>
    protected List<RalvovikStoreBuyButton> m_RegisteredStoreBuyButtons = new List<RalvovikStoreBuyButton>();

    protected override void Awake()
    {
        base.Awake();

        // The camera position depends on device type and on which offer is enabled. Unlock-all
        // wins over subscription, and with neither enabled the camera keeps its scene position.
        if (GenericFunctions.DeviceType == GameEnums.eDeviceType.IPAD)
        {
            if (BDHPackAvailability.UnlockAllEnabled)
            {
                m_PerspectiveCameraTransform.localPosition = UNLOCK_ALL_IPAD_CAMERA_LOCAL_POSITION;
            }
            else if (BDHPackAvailability.SubscriptionEnabled)
            {
                m_PerspectiveCameraTransform.localPosition = IPAD_CAMERA_LOCAL_POSITION;
            }
        }
        else
        {
            if (BDHPackAvailability.UnlockAllEnabled)
            {
                m_PerspectiveCameraTransform.localPosition = UNLOCK_ALL_IPHONE_CAMERA_LOCAL_POSITION;
            }
            else if (BDHPackAvailability.SubscriptionEnabled)
            {
                m_PerspectiveCameraTransform.localPosition = IPHONE_CAMERA_LOCAL_POSITION;
            }
        }

        if (m_UnlockAllButton != null)
        {
            m_UnlockAllButton.ButtonFiredResponse += OnUnlockAllPanelButtonFired;
        }

        // The unlock-all panel always starts inactive; the unlock-all button later toggles it
        // through Show and Hide.
        bool shouldActivatePanel = false;

        if (m_UnlockAllPanel != null)
        {
            m_UnlockAllPanel.gameObject.SetActive(shouldActivatePanel);
        }
    }

    protected override void Start()
    {
        base.Start();

        // The click hook exists only on the Barbie-specific controller, so with any other
        // controller type no flash is wired.
        m_BarbieScrollItemController = m_ScrollItemController as BarbieStoreScrollItemController;

        if (m_BarbieScrollItemController != null)
        {
            m_BarbieScrollItemController.m_OnScrollItemClicked += PlaySubscriptionFlashEffect;
        }
    }

    /// <summary>
    /// Flashes the subscription buy button when the clicked scroller item is one of the VIP pack
    /// ids. This happens only while the subscription box is active and enabled and the activator
    /// has a buy button; if no active mask is found, the flash is skipped.
    /// </summary>
    private void PlaySubscriptionFlashEffect(string itemID)
    {
        if (!string.IsNullOrEmpty(itemID) && GameConstants.Store.VIP_STORE_BOX_PACK_IDS.Contains(itemID) && 
            m_SubscriptionStoreBox != null && (m_SubscriptionStoreBox.isActiveAndEnabled) && 
            m_ExclusivePacksActivator != null && m_ExclusivePacksActivator.SubscriptionStoreBuyButton != null)
        {
            WorldSpaceMask mask = m_ExclusivePacksActivator.SubscriptionStoreBuyButton.GetActiveButtonWorldSpaceMask();

            if (mask != null)
            {
                mask.PlayButtonFlashAnimation();
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_PurchasedStoreBox = null;

        if (m_UnlockAllButton != null)
        {
            m_UnlockAllButton.ButtonFiredResponse -= OnUnlockAllPanelButtonFired;
        }

        // Unsubscribing from the static Store event is skipped when no Store instance exists.
        if (!SingletonComponent<Store>.IsInstanceNull)
        {
            Store.PurchaseSucceeded -= OnPurchaseSuccess;
        }

        if (m_RegisteredStoreBuyButtons != null)
        {
            // Detaches every registered buy button before the list is dropped, so a destroyed view
            // is no longer hooked to any button's tap event.
            for (int i = 0; i < m_RegisteredStoreBuyButtons.Count; i++)
            {
                if (m_RegisteredStoreBuyButtons[i] != null)
                {
                    m_RegisteredStoreBuyButtons[i].OnValidTap -= OnStoreButtonTapped;
                }
            }

            m_RegisteredStoreBuyButtons.Clear();
            m_RegisteredStoreBuyButtons = null;
        }

        if (m_BarbieScrollItemController != null)
        {
            m_BarbieScrollItemController.m_OnScrollItemClicked -= PlaySubscriptionFlashEffect;
        }
    }

    public override void CloseView(Dictionary<string, object> parameters)
    {
        base.CloseView(parameters);

        // Any voiceover still playing is stopped as the view closes, so it does not carry over.
        if (VoiceoverManager.Instance.IsPlaying)
        {
            VoiceoverManager.Instance.Stop();
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        m_ExclusivePacksActivator.Init();
    }

    public override void GainFocus(Dictionary<string, object> parameters)
    {
        base.GainFocus(parameters);

        CameraManager.Instance.SetGUICameraAudioListenerStatus(true);

        // On regaining focus, button visuals are refreshed only when the last purchase did not
        // succeed and a subscription was cancelled.
        if (!m_WasPurchaseSuccessful && m_WasSubscriptionCancelled)
        {
            ForceRefreshStoreButtonVisuals();
        }

        // While a payoff animation runs, touch stays blocked even if the view regains focus;
        // OnPurchaseSucessful sets this flag.
        if (!m_IsInPayoffAnimation)
        {
            SetTouchBlockingStatus(false);
        }
    }

    public void RegisterStoreBuyButton(RalvovikStoreBuyButton storeBuyButton)
    {
        // Null buttons and duplicates are ignored, so each button's tap handler is attached at
        // most once.
        if (storeBuyButton != null && m_RegisteredStoreBuyButtons != null && 
            !m_RegisteredStoreBuyButtons.Contains(storeBuyButton))
        {
            m_RegisteredStoreBuyButtons.Add(storeBuyButton);
            storeBuyButton.OnValidTap += OnStoreButtonTapped;
        }
    }

    public void UnRegisterStoreBuyButton(RalvovikStoreBuyButton storeBuyButton)
    {
        // Removing a button that was never registered does nothing and leaves its events
        // untouched.
        if (storeBuyButton != null && m_RegisteredStoreBuyButtons != null &&
            m_RegisteredStoreBuyButtons.Contains(storeBuyButton))
        {
            m_RegisteredStoreBuyButtons.Remove(storeBuyButton);
            storeBuyButton.OnValidTap -= OnStoreButtonTapped;
        }
    }

    protected override void ViewLoadedBehaviour(Dictionary<string, object> parameters)
    {
        base.ViewLoadedBehaviour(parameters);

        // Scroll data is initialized before the scroll behaviour is built and before any snap
        // looks up an item by key.
        if (m_ScrollData != null)
        {
            m_ScrollData.Init();
        }

        if (m_ScrollItemController != null)
        {
            InitializeScrollBehaviour();

            // A snap key takes precedence over a scroll key. With neither present, the scroller
            // snaps to whichever offer is enabled and then notifies observers that an item has
            // snapped.
            if (parameters.ContainsKey(SNAP_KEY))
            {
                string itemKey = parameters[SNAP_KEY].ToString();

                if (!string.IsNullOrEmpty(itemKey))
                {
                    // GetIndex returns -1 for an unknown key, and in that case no snap happens.
                    if (m_ScrollItemController.ScrollData.GetIndex(itemKey) != -1)
                    {
                        m_ScrollItemController.SnapToItem(itemKey);
                    }
                }
            }
            else if (parameters.ContainsKey(SCROLL_KEY))
            {
                // Unlike the snap path, the scroll path does not check that the key exists in the
                // scroll data.
                string itemKey = parameters[SCROLL_KEY].ToString();

                if (!string.IsNullOrEmpty(itemKey))
                {
                    m_ScrollItemController.ScrollTo(1000f, itemKey);
                }
            }
            else
            {
                if (BDHPackAvailability.SubscriptionEnabled)
                {
                    m_ScrollItemController.SnapToItem(BDHSubscriptionHelper.GetSubscriptionPackId());
                }
                // When both offers are enabled, both snaps run and the unlock-all snap is issued
                // last.
                if (BDHPackAvailability.UnlockAllEnabled)
                {
                    m_ScrollItemController.SnapToItem("UnlockAll");
                }

                m_ScrollItemController.NotifyObservers(BaseItemController.eNotifyState.ITEM_SNAPPED);
            }
        }
    }

    protected void OnStoreButtonTapped(RalvovikStoreBuyButton storeBuyButton)
    {
        // A valid tap on any registered buy button calls CancelButton on the close button.
        m_CloseButton.CancelButton();
    }

    protected override void TriggerClose()
    {
        base.TriggerClose();

        (m_ScrollItemController as BarbieStoreScrollItemController).CleanUp();
    }

    protected override void OnSubscriptionStatusUpdated(SubscriptionUpdateEventData updateEventData)
    {
        base.OnSubscriptionStatusUpdated(updateEventData);

        // Buy buttons are redrawn whenever the subscription status changes, not only when the view
        // regains focus.
        ForceRefreshStoreButtonVisuals();
    }

    protected void ForceRefreshStoreButtonVisuals()
    {
        for (int i = 0; i < m_RegisteredStoreBuyButtons.Count; i++)
        {
            if (m_RegisteredStoreBuyButtons[i] != null)
            {
                m_RegisteredStoreBuyButtons[i].ForceRefreshButtonVisuals();
            }
        }
    }

    protected override void OnPurchaseSuccess(StoreProduct storeProduct)
    {
        base.OnPurchaseSuccess(storeProduct);

        if (m_ScrollData != null)
        {
            // Boxes are matched by exact PackName against the product id. For example, a product
            // id that contains the subscription keyword but has no exact match falls back to the
            // scroll data's "SubscriptionExclusive" box.
            m_PurchasedStoreBox = m_ScrollData.BarbieStoreBoxes.Find((RalvovikStoreBox box) => { return box.PackName.Equals(storeProduct.ID); });

            if (m_PurchasedStoreBox == null && storeProduct.ID.Contains(SUBSCRIPTION_ALL_AROUND_KEY_WORD))
            {
                m_PurchasedStoreBox = m_ScrollData.BarbieStoreBoxes.Find((RalvovikStoreBox box) => { return box.PackName.Equals("SubscriptionExclusive"); });
            }
        }

        // If the scroll data gives no box, a product id containing the subscription keyword maps
        // to the serialized subscription box, and an id exactly equal to the unlock-all pack name
        // maps to the unlock-all box.
        if (m_PurchasedStoreBox == null)
        {
            if (storeProduct.ID.Contains(SUBSCRIPTION_ALL_AROUND_KEY_WORD))
            {
                m_PurchasedStoreBox = m_SubscriptionStoreBox;
            }
            else if (m_UnlockAllStoreBox.PackName.Equals(storeProduct.ID))
            {
                m_PurchasedStoreBox = m_UnlockAllStoreBox;
            }
        }

        VOController.StopCurrentVoiceOver();

        AudioManager.Instance.PlaySFX("BDH_Store_PurchaseSuccess", false);
    }

    protected override void OnPurchaseSucessful()
    {
        base.OnPurchaseSucessful();

        if (m_PurchasedStoreBox != null)
        {
            // The payoff runs only for boxes that have a special payoff or at least one character
            // component; any other box closes the view at once.
            if (m_PurchasedStoreBox.HasSpecialPurchasePayoff || m_PurchasedStoreBox.CharacterComponents.Count > 0)
            {
                // Setting the payoff flag stops GainFocus from unblocking touch while the
                // animation plays.
                m_IsInPayoffAnimation = true;
                SetTouchBlockingStatus(true);

                BarbieStoreScrollItemController barbieScrollItemController = m_ScrollItemController as BarbieStoreScrollItemController;

                if (barbieScrollItemController != null)
                {
                    // The scroller's inactivity timer is stopped for the length of the payoff.
                    barbieScrollItemController.StopInactivityTimer();
                }

                if (m_CloseButton != null)
                {
                    m_CloseButton.gameObject.SetActive(false);
                }

                // Every other store box, from the scroll data and the two serialized ones, is
                // hidden, so the purchased box is the only store box left visible.
                for (int i = 0; i < m_ScrollData.BarbieStoreBoxes.Count; i++)
                {
                    RalvovikStoreBox mBox = m_ScrollData.BarbieStoreBoxes[i];

                    if (mBox != m_PurchasedStoreBox)
                    {
                        mBox.gameObject.SetActive(false);
                    }
                }

                if (m_UnlockAllStoreBox != m_PurchasedStoreBox)
                {
                    m_UnlockAllStoreBox.gameObject.SetActive(false);
                }

                if (m_SubscriptionStoreBox != m_PurchasedStoreBox)
                {
                    m_SubscriptionStoreBox.gameObject.SetActive(false);
                }

                for (int i = 0; i < m_PurchasedStoreBox.ObjectsToHideInPurchaseSuccess.Count; i++)
                {
                    m_PurchasedStoreBox.ObjectsToHideInPurchaseSuccess[i].SetActive(false);
                }

                // TriggerClose is passed as the completion callback, so the view closes only once
                // the box's character animations finish.
                m_PurchasedStoreBox.TriggerCharacterPurchaseAnimations(TriggerClose);
            }
            else
            {
                TriggerClose();
            }
        }
        else
        {
            TriggerClose();
        }
    }

    private void InitializeScrollBehaviour()
    {
        // A new ScaleScrollBehaviour is built on each view load, and the controller is reset
        // afterwards so it runs with the new behaviour.
        m_ScrollItemController.ScrollBehaviour = new ScaleScrollBehaviour(m_ScrollItemController, m_ScrollDownSize);
        m_ScrollItemController.ResetScrollController();
    }

    private void OnUnlockAllPanelButtonFired()
    {
        AudioManager.Instance.PlaySFX("BDH_UI_GenericButton", false);

        if (m_UnlockAllPanel != null)
        {
            // Each press toggles the panel between shown and hidden.
            if (m_UnlockAllPanel.IsHidden)
            {
                m_UnlockAllPanel.Show(true, true);
            }
            else
            {
                m_UnlockAllPanel.Hide(true, true);
            }
        }
    }

    protected override void SetTouchBlockingStatus(bool isBlockingTouch)
    {
        base.SetTouchBlockingStatus(isBlockingTouch);

        if (m_ScrollTouchController != null && m_ScrollTouchController.gameObject != null)
        {
            // The scroll touch controller is active exactly when touch is not blocked, so blocking
            // touch also disables touch input on the scroller.
            m_ScrollTouchController.gameObject.SetActive(!isBlockingTouch);
        }
    }
}
