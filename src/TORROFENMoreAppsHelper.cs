using Pelsavia;
using TelraTia.MoreApps;

public static class BDHMoreAppsHelper
{
	public static void ShowMoreAppsButton(string location, string prefabPath = null, UnityEngine.Transform parentObject = null)
	{
		if(MoreAppsManager.IsInstanceNull == false && IsMoreAppsEnabledForThisDevice())
		{
			MoreAppsManager.Instance.ShowMoreAppsButton(location, prefabPath, parentObject);
		}
	}

	public static void HideMoreAppsButton()
	{
		if(MoreAppsManager.IsInstanceNull == false )
		{
			MoreAppsManager.Instance.HideMoreAppsButton();
		}
	}

	public static void HideMoreAppsImmediately()
	{
		if(MoreAppsManager.IsInstanceNull == false )
		{
			MoreAppsManager.Instance.HideMoreAppsButtonImmediately(true);
		}
	}

	static bool IsMoreAppsEnabledForThisDevice()
	{
		bool allowMoreApps = false;
		
		// Make sure for old devices that we only show more apps in the main menu. If the player bought a loot box while in the game play it may hide other objects and cause scene
		// cleanup issues. It causes more instability in terms of buying loot boxes.
		if(ApplicationServices.IsInstanceNull == false && ApplicationServices.Instance.BDHTierSystem != null)
		{
			BDHTierSystemService.eFeatureStatus tierSystemStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.MORE_APPS);
			// MID and HIGH tiers may show it anywhere.
			if(tierSystemStatus == BDHTierSystemService.eFeatureStatus.MID || tierSystemStatus == BDHTierSystemService.eFeatureStatus.HIGH)
			{
				allowMoreApps = true;
			}
			else if(FlowManager.IsInstanceNull == false && FlowManager.Instance.CurrentView is MainMenuView)
			{
				// Tier system is not allowing it. However, someone might of seen the more apps button if it was on during the main menu screen. Until
				// we restart the game it is ok to show.
				allowMoreApps = true;
			}
		}

		// Disabled in video mode unless Chartboost should be shown.
		if(SingletonComponent<BDHVideoMode>.IsInstanceNull == false && GenericFunctions.ShouldShowChartboost() == false)
		{
			allowMoreApps = false;
		}
		return allowMoreApps;
	}
};
