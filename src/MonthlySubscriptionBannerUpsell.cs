/*
 * Sets up the monthly subscription banner before the base banner setup runs: the exclusive banner
 * object is shown only while packs are enabled, and one call-to-action text is chosen for both the
 * button and its shadow.
 */
using System;
using UnityEngine;

public class MonthlySubscriptionBannerUpsell : BannerUpsell
{
    protected const string FREE_TRIAL_LOCALIZE_KEY = "FREE_TRIAL";
    protected const string CHECK_IT_OUT_LOCALIZE_KEY = "SUB_CHECK_IT_OUT";

    [SerializeField]
    protected TextMesh m_ButtonText = null;
    [SerializeField]
    protected TextMesh m_ButtonTextShadow = null;

    [SerializeField]
    protected GameObject m_ExclusiveBannerObject = null;

    public override void Initialize(Action<bool> onBannerClosed, string packName)
    {
        m_ExclusiveBannerObject.SetActive(BDHPackAvailability.PacksEnabled);

        // Set our "CTA" text
        string buttonText = string.Empty;
        // The free-trial text appears only when free trials are enabled and no subscription was
        // ever active. Otherwise the check-it-out text is used.
        if (BDHPackAvailability.SubscriptionFreeTrialEnabled && SingletonComponent<GardeTro.SubscriptionManager>.Instance.WasSubscriptionActive == false)
        {
            buttonText = LocalizationManager.Instance.GetLocalizedString(FREE_TRIAL_LOCALIZE_KEY);
        }
        else
        {
            buttonText = LocalizationManager.Instance.GetLocalizedString(CHECK_IT_OUT_LOCALIZE_KEY);
        }
        m_ButtonText.text = buttonText;
        m_ButtonTextShadow.text = buttonText;

        base.Initialize(onBannerClosed, packName);
    }
}
