/*
 * Before the base view loads, adds the STORE section ID to the custom-disabled list for VIP users
 * and removes it for everyone else.
 */
using System.Collections.Generic;
using TelraTia.Settings.Configurations;
using TelraTia.Settings.Views;

public class TORROFENSettingsView : SettingsView
{
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		UpdateStoreSectionVisibility();
		base.OnViewLoaded(parameters);
	}

	/// <summary>
	/// The list is reached through the type, so the change stays in place until the next load. The
	/// Contains checks keep the ID from being added twice.
	/// </summary>
	protected void UpdateStoreSectionVisibility()
	{
		if (BDHHelper.IsUserVIP())
		{
			if (!SettingsConfiguration.CustomDisabledSectionIds.Contains("STORE"))
			{
				SettingsConfiguration.CustomDisabledSectionIds.Add("STORE");
			}
		}
		else if (SettingsConfiguration.CustomDisabledSectionIds.Contains("STORE"))
		{
			SettingsConfiguration.CustomDisabledSectionIds.Remove("STORE");
		}
	}
}
