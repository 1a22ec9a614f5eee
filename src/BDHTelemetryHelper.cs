using GardeTro;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

/// <summary>
/// The player's paying status that telemetry events are tagged with.
/// </summary>
public static class BDHTelemetryHelper
{
    public enum eUserType
    {
        TRIAL,
        PAID,
        SUBSCRIPTION_TRIAL,
        SUBSCRIPTION_PAID
    }

    /// <summary>
    /// Subscribers by whether their subscription runs in its trial; others are PAID when they own
    /// any product, TRIAL (a free player) otherwise.
    /// </summary>
    public static eUserType GetUserType()
    {
        if (!SubscriptionManager.IsInstanceNull && SubscriptionManager.Instance.IsSubscriptionActive)
        {
            SubscriptionStoreProduct subscription = SubscriptionManager.GetCurrentSubscription();
            return subscription != null && subscription.IsTrialActive ? eUserType.SUBSCRIPTION_TRIAL : eUserType.SUBSCRIPTION_PAID;
        }

        return StoreUtility.IsAnyProductPurchased() ? eUserType.PAID : eUserType.TRIAL;
    }
}
