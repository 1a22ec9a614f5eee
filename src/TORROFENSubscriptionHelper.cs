/// <summary>
/// Returns null when subscriptions are disabled. Otherwise it returns the trial pack ID if the free
/// trial is enabled, else the monthly ID.
/// </summary>
public static class BDHSubscriptionHelper
{
	public static string GetSubscriptionPackId()
	{
		string idKey = null;

		// Subscription is enabled.
		if(BDHPackAvailability.SubscriptionEnabled)
		{
			idKey = GetPlatformSpecificPackName(BDHPackAvailability.SubscriptionFreeTrialEnabled);
		}

		return idKey;
	}

	private static string GetPlatformSpecificPackName(bool isFreeTrialEnabled)
	{
		if(isFreeTrialEnabled)
		{
			return "1MonthTrial7";
		}
		
		return "1Month";
	}
}
