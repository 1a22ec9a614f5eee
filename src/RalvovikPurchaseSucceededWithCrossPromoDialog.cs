/*
 * Purchase-success dialog with the FULL_NO_ADS_SUCCESS_POP_UP message, also shown on Amazon. It
 * caches whether a paid pack is owned at construction and re-caches on each
 * Store.PurchaseSucceeded. ShouldDisplayDialog adds three conditions to the base check: at least
 * one product purchased, no ads SDK in use, and the cached flag false while a fresh
 * HasPurchasedPaidPack check returns true.
 */
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.UnityIAP.UI;
using Landano.Advertisements;

internal class RalvovikPurchaseSucceededWithCrossPromoDialog : StoreEventDialog
{
    private const string FULL_NO_ADS_SUCCESS_POP_UP = "FULL_NO_ADS_SUCCESS_POP_UP";
    private bool m_HasPurchasedPaidPack;

    internal RalvovikPurchaseSucceededWithCrossPromoDialog()
    {
        m_ConfirmButtonText = "CONFIRM_BUTTON_MSG";
        m_MessageText = FULL_NO_ADS_SUCCESS_POP_UP;
        m_DisplayOnAmazon = true;

        m_HasPurchasedPaidPack = CharacterSelectPopupUtility.HasPurchasedPaidPack();

        Store.PurchaseSucceeded += (StoreProduct product) => { m_HasPurchasedPaidPack = CharacterSelectPopupUtility.HasPurchasedPaidPack(); };
    }

    protected override bool ShouldDisplayDialog()
    {
        var shouldDisplayDialog = base.ShouldDisplayDialog();
        shouldDisplayDialog &= StoreUtility.ProductsPurchased() > 0;
        shouldDisplayDialog &= !AdvertisementHelper.IsUsingAdsSDKs(true);
        shouldDisplayDialog &= !m_HasPurchasedPaidPack && CharacterSelectPopupUtility.HasPurchasedPaidPack();

        return shouldDisplayDialog;
    }
}
