/*
 * After the age gate passes, opens the store's subscription management if the internet is
 * reachable. Otherwise it shows a localized no-internet dialog, and confirming that dialog
 * triggers the CLOSE flow action.
 */
using TelraTia.LandanoUI.Views.Dialogs;
using TelraTia.UnityIAP;
using UnityEngine.SceneManagement;

namespace TelraTia.Settings.ButtonEffects
{
	public class ManageSubscriptionButtonEffect : AgeGateButtonEffect
	{
		private const string NO_INTERNET_POPUP_MSG_KEY = "NO_INTERNET_POPUP_MSG";

		private const string CONFIRM_MSG_KEY = "CONFIRM_BUTTON_MSG";

		private const string CLOSE_KEY = "CLOSE";

		protected override void OnAgeGateSuccess()
		{
			if (LandanoInternetReachability.Instance.IsInternetReachable)
			{
				SingletonComponent<Store>.Instance.OpenSubscriptionManagement();
			}
			else
			{
				ShowNoInternetPopup();
			}
		}

		private static void ShowNoInternetPopup()
		{
			DialogBuilder dialogBuilder = new DialogBuilder
			{
				IsLocalized = true,
				MessageText = "NO_INTERNET_POPUP_MSG",
				ConfirmButtonText = "CONFIRM_BUTTON_MSG"
			};
			// The confirm handler is attached before the dialog is shown, so it is in place for
			// the first confirmation.
			dialogBuilder.Confirmed += TriggerCloseFlowAction;
			dialogBuilder.ShowDialog();
		}

		private static void TriggerCloseFlowAction()
		{
			// Skips the CLOSE action when no FlowManager instance exists at confirm time.
			if (!FlowManager.IsInstanceNull)
			{
				FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
			}
		}
	}
}
