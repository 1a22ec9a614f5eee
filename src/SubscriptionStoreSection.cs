/*
 * Collection store section that only becomes initialized when subscriptions are enabled. It then
 * takes its pack name from BDHSubscriptionHelper and sets the back button from how the store was
 * entered.
 */
using TelraTia.PackDefinitionModule;

public class SubscriptionStoreSection : CollectionStoreSection
{
    public override void Initialize(string entryPackId)
    {
        base.Initialize(entryPackId);

        string subscriptionPackId = BDHSubscriptionHelper.GetSubscriptionPackId();

        if (BDHPackAvailability.SubscriptionEnabled)
        {
            m_IsInitialized = true;

            ChangePackName(subscriptionPackId);

            // Passes true when the store was opened straight from the subscription pack or when
            // the only-in-single-pack-store flag is set.
            SetBackButtonFunctionality(entryPackId == subscriptionPackId || BDHPackAvailability.SubscriptionUnlockAllOnlyInSinglePackStore);
        }
    }
}
