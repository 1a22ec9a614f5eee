/*
 * Extends the store buy button for subscription packs. Awake caches the transforms of the
 * per-month and cancel-anytime lines and registers for internet reachability changes; OnDestroy
 * unregisters. UpdateBuyText shows either a free-trial label plus a per-month line or a price with
 * a localized suffix, and pushes the price to the subscribed or trial visual when one exists.
 * ToggleButtonVisibility chooses the legal description, hides the buy button and price tag and
 * shows the checkmark once a subscription is active, raises OnButtonVisibilityToggled, then
 * refreshes the texts that depend on connectivity.
 */
using System;
using GardeTro;
using TelraTia.Extensions;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using UnityEngine;

/// <summary>
/// Additionally to the standard single pack button, the subscription variant includes a trial for the user (optional)
/// and has additional providers like a text description of the pack cost per month. Finally, when the user buys 
/// the subscription, a subscribed tag will replace the pack button. This tag has the text: "Subscribed".
/// </summary>
public class RalvovikSubscriptionSinglePackStoreBuyButton : RalvovikStoreBuyButton
{
    private const string PER_MONTH_TEXT_KEY = "1.6_VIP_PER_MONTH";
    private const string FREE_TRIAL_KEY = "1.6_VIP_PRICE_BTN";

    /// <summary>
    /// Adding first removes the same delegate, so a handler subscribed repeatedly is still invoked
    /// once per toggle.
    /// </summary>
    public event Action<bool> OnButtonVisibilityToggled
    {
        add
        {
            m_OnButtonVisibilityToggled -= value;
            m_OnButtonVisibilityToggled += value;
        }
        remove { m_OnButtonVisibilityToggled -= value; }
    }

    [SerializeField]
    protected BoundedText m_FreeTrialText;
    [SerializeField]
    protected BoundedText m_FreeTrialTextShadow;

    [Header("Legal descriptions")]
    [SerializeField]
    protected TextMesh m_SubTrialText;
    [SerializeField]
    protected TextMesh m_SubMonthlyText;
    [SerializeField]
    protected TextMesh m_SubYearlyText;

    [Header("Subscription Variant Parameters")]
    [SerializeField]
    protected BoundedText m_PricePerMonthLine;
    [SerializeField]
    protected LocalizedText m_CancelAnytimeLine;
    [SerializeField]
    protected BoundedText m_PriceWithTrial;
    [SerializeField]
    protected TextMesh m_EnabledTextWithoutInternet;

    protected SubscriptionButtonVisual m_PurchasedButtonVisual;
    private Action<bool> m_OnButtonVisibilityToggled;

    private Transform m_PricePerMonthAnchor;
    private Transform m_CancelAnytimeAnchor;

    [SerializeField]
    [Header("Subscription Only Elements")]
    protected string m_PriceSuffix = "SUB_MONTH";

    protected override void Awake()
    {
        base.Awake();
        // These are the lines' own transforms, so the anchors report wherever those lines
        // currently are.
        m_PricePerMonthAnchor = m_PricePerMonthLine.gameObject.transform;
        m_CancelAnytimeAnchor = m_CancelAnytimeLine.gameObject.transform;

        // The object the button treats as its icon follows the trial setting: the free-trial label
        // when trials are enabled, otherwise the price tag.
        if (BDHPackAvailability.SubscriptionFreeTrialEnabled)
        {
            m_Button.m_IconObject = m_FreeTrialText.gameObject.transform;
        }
        else
        {
            m_Button.m_IconObject = m_PriceTagText.gameObject.transform;
        }

        LandanoInternetReachability.Instance.RegisterCallback(UpdateInternetDependantText);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // In case the app closes, LandanoInternetReachability might have been destroyed already.
        if (!LandanoInternetReachability.IsInstanceNull)
        {
            LandanoInternetReachability.Instance.UnRegisterCallback(UpdateInternetDependantText);
        }
    }

    /// <summary>
    /// Will return the instance from the active text mesh of the subscription. It can be months, one year - with trial and without trial.
    /// Used to update colliders sizes.
    /// </summary>
    public TextMesh GetActiveSubscriptionTextMesh()
    {
        // Checked in order trial, monthly, yearly; activeInHierarchy is false under an inactive
        // parent, so null comes back whenever none is visible in the scene.
        if (m_SubTrialText.gameObject.activeInHierarchy)
        {
            return m_SubTrialText;
        }
        if (m_SubMonthlyText.gameObject.activeInHierarchy)
        {
            return m_SubMonthlyText;
        }
        if (m_SubYearlyText.gameObject.activeInHierarchy)
        {
            return m_SubYearlyText;
        }

        return null;
    }

    protected override void UpdateBuyText(string text, string originalPrice, int discount)
    {
        base.UpdateBuyText(text, originalPrice, discount);

        // Gets the price text as the base call left it, before the suffix or trial changes below.
        if (m_PurchasedButtonVisual != null)
        {
            m_PurchasedButtonVisual.UpdateText(m_PriceTagText.CurrentText);
        }

        // The trial branch needs both the feature flag and the user's eligibility; otherwise the
        // normal priced label is used.
        if (m_PriceTagText != null && BDHPackAvailability.SubscriptionFreeTrialEnabled && SubscriptionManager.Instance.CanPurchaseTrial)
        {
            var trialText = LocalizationManager.Instance.GetLocalizedString(FREE_TRIAL_KEY);
            m_PriceTagText.UpdateText(string.Empty);
            m_FreeTrialText.UpdateText(trialText);
            m_FreeTrialTextShadow.UpdateText(trialText);
            // For a price text of "$4.99" this writes "$4.99 " followed by the localized per-month
            // string, while the main price tag is blanked.
            m_PricePerMonthLine.UpdateText(string.Format("{0} {1}", text, LocalizationManager.Instance.GetLocalizedString(PER_MONTH_TEXT_KEY)));
        }
        else
        {
            // The suffix is a localization key, so the localized string is appended directly to
            // the price with no separator.
            text += LocalizationManager.Instance.GetLocalizedString(m_PriceSuffix);
            m_PriceTagText.UpdateText(text);
        }
    }

    protected override void ToggleButtonVisibility(bool isLocked)
    {
        base.ToggleButtonVisibility(isLocked);
        // Legal text is chosen from the product id on every visibility toggle, before the
        // subscribed state is applied.
        SetupLegalDescription();

        var product = Store.Instance.GetProduct<SubscriptionStoreProduct>(m_ProductId);

        // A missing SubscriptionManager counts as not subscribed, but the trial check below still
        // reads SubscriptionManager.Instance.
        var isUnlocked = !SubscriptionManager.IsInstanceNull && SubscriptionManager.Instance.IsSubscriptionActive;

        if (isUnlocked)
        {
            ShowSubscribedTag();
        }

        if (BDHPackAvailability.SubscriptionFreeTrialEnabled && SubscriptionManager.Instance.CanPurchaseTrial)
        {
            m_FreeTrialText.gameObject.SetActive(true);
        }
        else
        {
            m_FreeTrialText.gameObject.SetActive(false);
        }

        // We don't need the button and price tag, game object is used to show the subscribed emblem
        if (m_Button != null)
        {
            // The button and price tag show only while not subscribed, and the checkmark the
            // reverse.
            m_Button.SetActive(!isUnlocked);
        }

        if (m_PriceTag != null)
        {
            m_PriceTag.SetActive(!isUnlocked);
        }

        if (m_Checkmark != null)
        {
            m_Checkmark.SetActive(isUnlocked);
        }

        m_PurchasedAnchor.gameObject.SetActive(true);

        if (m_OnButtonVisibilityToggled != null)
        {
            // Listeners receive the isLocked argument passed in, not the subscription state
            // computed above.
            m_OnButtonVisibilityToggled(isLocked);
        }

        // Connectivity texts are refreshed last, so they override any visibility set earlier in
        // this method.
        UpdateInternetDependantText(LandanoInternetReachability.Instance.IsInternetReachable);
    }

    /// <summary>
    /// Will show/hide texts which are dependant on an internet connection being available, the state is determined by the <paramref name="isReachable"/> parameter.
    /// </summary>
    protected void UpdateInternetDependantText(bool isReachable)
    {
        if (isReachable)
        {
            // When online the cancel-anytime line is always shown; only its position and the
            // per-month line depend on trial eligibility.
            m_CancelAnytimeLine.gameObject.SetActive(true);

            // Show or hide text when player is eligible or not eligible for a trial
            if (BDHPackAvailability.SubscriptionFreeTrialEnabled && SubscriptionManager.Instance.CanPurchaseTrial)
            {
                // remain in position with trial payment text
                m_PricePerMonthLine.gameObject.transform.position = m_PricePerMonthAnchor.position;
                m_CancelAnytimeLine.gameObject.transform.position = m_CancelAnytimeAnchor.position;  

                if (!m_PricePerMonthLine.gameObject.activeInHierarchy)
                {
                    m_PricePerMonthLine.gameObject.SetActive(true);
                }
            }
            else
            {
                m_PricePerMonthLine.gameObject.SetActive(false);
                // With the per-month line hidden, the cancel line moves onto the per-month line's
                // position.
                m_CancelAnytimeLine.gameObject.transform.position = m_PricePerMonthAnchor.position;
            }
        }
        else
        {
            m_CancelAnytimeLine.gameObject.SetActive(false);
            m_PricePerMonthLine.gameObject.SetActive(false);
        }

        // The offline text is the inverse of reachability, so exactly one of the two states' texts
        // is on.
        m_EnabledTextWithoutInternet.gameObject.SetActive(!isReachable);
    }

    protected void SetupLegalDescription()
    {
        // Any id other than these three, including "1Month", falls through to the monthly
        // description.
        if (m_ProductId == "12MonthsTrial7" || m_ProductId == "1MonthTrial7")
        {
            SetLegalDescriptionText(trial: true);
        }
        else if (m_ProductId == "12Months")
        {
            SetLegalDescriptionText(yearly: true);
        }
        else
        {
            SetLegalDescriptionText(monthly: true);
        }
    }

    /// <summary>
    /// Callers set one flag, so exactly one of the three legal texts stays active.
    /// </summary>
    protected void SetLegalDescriptionText(bool trial = false, bool monthly = false, bool yearly = false)
    {
        m_SubTrialText.gameObject.SetActive(trial);
        m_SubMonthlyText.gameObject.SetActive(monthly);
        m_SubYearlyText.gameObject.SetActive(yearly);
    }

    protected override void SetSubscribedTagActive(bool isActive)
    {
        if (m_SubscribedTagObject != null)
        {
            m_SubscribedTagObject.SetActive(isActive);

            if (isActive)
            {
                // The visual is kept after deactivation, so UpdateBuyText keeps updating it until
                // another tag replaces it.
                m_PurchasedButtonVisual = m_SubscribedTagObject.GetComponent<SubscriptionButtonVisual>();
                if (m_PurchasedButtonVisual != null)
                {
                    // Init reparents the button sprite under the visual, then the button's up/down
                    // sprite names are swapped to the visual's so presses use its art.
                    m_PurchasedButtonVisual.Init(m_PriceTagText.CurrentText, m_Button.m_Sprite);
                    m_Button.m_ButtonUpSpriteName = m_PurchasedButtonVisual.ButtonUpSpriteId;
                    m_Button.m_ButtonDownSpriteName = m_PurchasedButtonVisual.ButtonDownSpriteId;
                    m_Button.SwitchSprite(m_PurchasedButtonVisual.ButtonUpSpriteId);
                }
            }
        }
    }

    protected override void SetTrialTagActive(bool isActive)
    {
        if (m_TrialTagObject != null)
        {
            m_TrialTagObject.SetActive(isActive);
            if (isActive)
            {
                // Same handoff as the subscribed tag; whichever tag was activated last owns
                // m_PurchasedButtonVisual.
                m_PurchasedButtonVisual = m_TrialTagObject.GetComponent<SubscriptionButtonVisual>();
                if (m_PurchasedButtonVisual != null)
                {
                    m_PurchasedButtonVisual.Init(m_PriceTagText.CurrentText, m_Button.m_Sprite);
                    m_Button.m_ButtonUpSpriteName = m_PurchasedButtonVisual.ButtonUpSpriteId;
                    m_Button.m_ButtonDownSpriteName = m_PurchasedButtonVisual.ButtonDownSpriteId;
                    m_Button.SwitchSprite(m_PurchasedButtonVisual.ButtonUpSpriteId);
                }
            }
        }
    }
}
