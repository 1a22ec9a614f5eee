/*
 * Collection store section for the "UnlockAll" pack that only initializes when unlock-all is
 * enabled, then sets the back button from how the store was entered.
 */
using TelraTia.PackDefinitionModule;

public class UnlockAllStoreSection : CollectionStoreSection
{
    public override void Initialize(string entryPackId)
    {
        base.Initialize(entryPackId);

        if (BDHPackAvailability.UnlockAllEnabled)
        {
            m_IsInitialized = true;

            ChangePackName("UnlockAll");

            // Passes true when entered from the "UnlockAll" pack itself or when the
            // only-in-single-pack-store flag is set.
            SetBackButtonFunctionality(entryPackId == "UnlockAll" || BDHPackAvailability.SubscriptionUnlockAllOnlyInSinglePackStore);
        }
    }
}
