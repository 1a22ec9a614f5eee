/*
 * Shows the settings section only if the base check passes, subscriptions are enabled, and a
 * subscription is active.
 */
using TelraTia.Settings.Views.Sections;

public class ManageSubscriptionSection : SettingsSection
{
	protected override bool IsSectionEnabled()
	{
		if (base.IsSectionEnabled() && BDHPackAvailability.SubscriptionEnabled)
		{
			return SingletonComponent<GardeTro.SubscriptionManager>.Instance.IsSubscriptionActive;
		}
		return false;
	}
}
