/*
 * Ties a store button to one product id. Start and the store's purchase, restore and
 * product-update events all refresh the price text and lock state, and a tap passes through the
 * checks in OnButtonFired. Store events are joined in Awake and the button and parent store view
 * in Start, and OnDestroy undoes all of them and drops every listener held here.
 */
using System;
using TelraTia.AgeGates;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using UnityEngine;

/// <summary>
/// Buy button of a store box. It shows the product's price while the product is locked and a
/// checkmark, or the subscribed or trial tag, once owned. A tap is offered to the validators
/// first (the store scroll only accepts taps on the centred box); an accepted tap on a pack that is
/// not sold alone snaps the store to the subscription, any other goes through the age gate to the
/// purchase.
/// </summary>
public class RalvovikStoreBuyButton : MonoBehaviour
{
    [SerializeField] protected string m_ProductId = string.Empty;
    [SerializeField] protected UIButton m_Button = null;
    [SerializeField] protected LocalizedText m_PriceTagText = null;
    [SerializeField] protected GameObject m_PriceTag = null;
    [SerializeField] protected GameObject m_OriginalPriceTag = null;
    [SerializeField] protected GameObject m_Checkmark = null;
    [SerializeField] protected Transform m_PurchasedAnchor = null;

    /// <summary>
    /// Prefabs of the tags shown under the purchased anchor once owned; set by subclasses in Awake.
    /// </summary>
    protected string SUBSCRIBED_TAG_OBJECT_PATH = string.Empty;
    protected string TRIAL_TAG_OBJECT_PATH = string.Empty;

    protected GameObject m_SubscribedTagObject = null;
    protected GameObject m_TrialTagObject = null;

    public event Action<RalvovikStoreBuyButton> OnValidTap;
    /// <summary>
    /// OnButtonFired calls each validator in turn, and the first false cancels the tap.
    /// </summary>
    public event Func<RalvovikStoreBuyButton, bool> OnTappedAcceptable;
    private Action m_OnSnapToSubscription;
    private BarbieStoreView m_StoreView;

    protected virtual void Awake()
    {
        // These are static store events; the matching removals in OnDestroy stop the store from
        // calling a destroyed button.
        Store.PurchaseSucceeded += OnPurchaseSucceeded;
        Store.PurchaseRestoreSucceeded += ForceRefreshButtonVisuals;
        Store.ProductsUpdated += ForceRefreshButtonVisuals;
    }

    protected virtual void Start()
    {
        if (m_Button != null)
        {
            m_Button.ButtonFiredResponse += OnButtonFired;
        }

        m_StoreView = GetComponentInParent<BarbieStoreView>();
        if (m_StoreView != null)
        {
            m_StoreView.RegisterStoreBuyButton(this);
        }

        // Shows the product's state before any store event arrives.
        ForceRefreshButtonVisuals();
    }

    protected virtual void OnDestroy()
    {
        Store.PurchaseSucceeded -= OnPurchaseSucceeded;
        Store.PurchaseRestoreSucceeded -= ForceRefreshButtonVisuals;
        Store.ProductsUpdated -= ForceRefreshButtonVisuals;

        if (m_Button != null)
        {
            m_Button.ButtonFiredResponse -= OnButtonFired;
        }
        if (m_StoreView != null)
        {
            m_StoreView.UnRegisterStoreBuyButton(this);
            m_StoreView = null;
        }

        OnValidTap = null;
        OnTappedAcceptable = null;
        m_OnSnapToSubscription = null;
    }

    public void AddOnSnapToSubscription(Action onSnapToSubscription)
    {
        // Removing before adding keeps at most one copy of the same callback; removing a callback
        // that is not present does nothing.
        m_OnSnapToSubscription -= onSnapToSubscription;
        m_OnSnapToSubscription += onSnapToSubscription;
    }

    public void RemoveOnSnapToSubscription(Action onSnapToSubscription)
    {
        m_OnSnapToSubscription -= onSnapToSubscription;
    }

    /// <summary>
    /// Writes the product's price and shows the button for its current lock state.
    /// </summary>
    public void ForceRefreshButtonVisuals()
    {
        StoreProduct product = GetProduct();
        // The price is empty when the product or its platform product is missing.
        string price = product != null && product.Product != null ? product.Product.metadata.localizedPriceString : string.Empty;
        // The price is passed as both text and original with a discount of 0, so the original
        // price tag is hidden here.
        UpdateBuyText(price, price, 0);
        // An unknown product counts as locked, so the buy button stays visible.
        ToggleButtonVisibility(product == null || !product.IsPurchased);
    }

    protected StoreProduct GetProduct()
    {
        // Returns null when no store instance exists, without going through Store.Instance.
        return SingletonComponent<Store>.IsInstanceNull ? null : Store.Instance.GetProduct(m_ProductId);
    }

    protected virtual void UpdateBuyText(string text, string originalPrice, int discount)
    {
        if (m_PriceTagText != null)
        {
            m_PriceTagText.UpdateText(text);
        }
        SetOriginalPriceActive(discount > 0);
    }

    /// <summary>
    /// Locked: the button and its price. Owned: the checkmark, tags hidden until shown again.
    /// </summary>
    protected virtual void ToggleButtonVisibility(bool isLocked)
    {
        if (m_Button != null)
        {
            m_Button.gameObject.SetActive(isLocked);
        }
        if (m_PriceTag != null)
        {
            m_PriceTag.SetActive(isLocked);
        }
        if (m_Checkmark != null)
        {
            m_Checkmark.SetActive(!isLocked);
        }
        // Both tags are hidden on every refresh, owned or not; only ShowSubscribedTag turns one
        // back on.
        SetSubscribedTagActive(false);
        SetTrialTagActive(false);
    }

    /// <summary>
    /// Shows the trial tag while the subscription runs in its trial, the subscribed tag otherwise.
    /// </summary>
    protected void ShowSubscribedTag()
    {
        SubscriptionStoreProduct subscription = GetProduct() as SubscriptionStoreProduct;
        bool isTrial = subscription != null && subscription.IsTrialActive;

        // Each tag is loaded once and kept. An empty path or a prefab that is not found leaves the
        // field null, so loading is tried again on the next call.
        if (m_SubscribedTagObject == null)
        {
            m_SubscribedTagObject = LoadTag(SUBSCRIBED_TAG_OBJECT_PATH);
        }
        if (m_TrialTagObject == null)
        {
            m_TrialTagObject = LoadTag(TRIAL_TAG_OBJECT_PATH);
        }

        // A subscription in its trial shows the trial tag only; any other product, including one
        // that is not a subscription, shows the subscribed tag.
        SetTrialTagActive(isTrial);
        SetSubscribedTagActive(!isTrial);
    }

    protected GameObject LoadTag(string prefabPath)
    {
        GameObject prefab = string.IsNullOrEmpty(prefabPath) ? null : Resources.Load<GameObject>(prefabPath);
        if (prefab == null)
        {
            return null;
        }

        // Placed under the anchor, or under this object when there is none, with its local
        // transform reset so it sits on that parent; it starts hidden.
        GameObject tag = Instantiate(prefab, m_PurchasedAnchor != null ? m_PurchasedAnchor : transform);
        tag.transform.localPosition = Vector3.zero;
        tag.transform.localRotation = Quaternion.identity;
        tag.transform.localScale = Vector3.one;
        tag.SetActive(false);
        return tag;
    }

    protected virtual void SetSubscribedTagActive(bool isActive)
    {
        if (m_SubscribedTagObject != null)
        {
            m_SubscribedTagObject.SetActive(isActive);
        }
    }

    protected virtual void SetTrialTagActive(bool isActive)
    {
        if (m_TrialTagObject != null)
        {
            m_TrialTagObject.SetActive(isActive);
        }
    }

    protected virtual void SetOriginalPriceActive(bool isActive)
    {
        if (m_OriginalPriceTag != null)
        {
            m_OriginalPriceTag.SetActive(isActive);
        }
    }

    protected void OnButtonFired()
    {
        StoreProduct product = GetProduct();
        // Taps on an unknown or owned product do nothing, and the validators are not asked.
        if (product == null || product.IsPurchased)
        {
            return;
        }

        if (OnTappedAcceptable != null)
        {
            // The invocation list is walked by hand because invoking a multicast Func returns only
            // the last result; this way any validator can veto.
            foreach (Func<RalvovikStoreBuyButton, bool> validator in OnTappedAcceptable.GetInvocationList())
            {
                if (!validator(this))
                {
                    return;
                }
            }
        }

        // Fires before the snap check, so it fires whether the tap snaps or purchases.
        if (OnValidTap != null)
        {
            OnValidTap(this);
        }

        // Snaps only when the pack cannot be bought alone, subscriptions are on and a snap
        // callback is registered; otherwise the tap goes on to the purchase.
        if (!BDHPackAvailability.IsPackPurchasable(m_ProductId) && BDHPackAvailability.SubscriptionEnabled && m_OnSnapToSubscription != null)
        {
            m_OnSnapToSubscription();
            return;
        }

        // The purchase runs only if the age gate succeeds, and it uses the product fetched at the
        // tap.
        TriggerAgeGate(() => Store.Instance.Purchase(product));
    }

    protected void TriggerAgeGate(Action onSuccess)
    {
        AgeGateBuilder ageGateBuilder = new AgeGateBuilder();
        ageGateBuilder.Succeeded += onSuccess;
        ageGateBuilder.ShowAgeGate();
    }

    protected void ShowInternetUnreachableNotification()
    {
        IStoreEventNotification internetUnreachableNotification = StoreEventNotifications.InternetUnreachable;
        if (internetUnreachableNotification != null && internetUnreachableNotification.ShouldBeDisplayed)
        {
            internetUnreachableNotification.Show();
        }
    }

    private void OnPurchaseSucceeded(StoreProduct product)
    {
        // The argument is ignored: every button refreshes on any purchase and reads its own
        // product.
        ForceRefreshButtonVisuals();
    }
}
