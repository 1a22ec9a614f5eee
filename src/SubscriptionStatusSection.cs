/*
 * Settings section, visible whenever subscriptions are enabled, that shows a localized status
 * label followed by the status string. The status is green when the subscription is active and red
 * otherwise. The text is rebuilt on enable, and again whenever the subscription manager raises a
 * status change or the locale changes. Both handlers are subscribed in OnEnable and removed in
 * OnDisable. OnDestroy removes the locale handler again only if a localization manager instance
 * still exists.
 */
using GardeTro;
using TelraTia.LandanoUI;
using TelraTia.Settings.Views.Sections;
using UnityEngine;

public class SubscriptionStatusSection : SettingsSection
{
	private static class Colors
	{
		public const string GREEN = "#0AEA89FF";

		public const string RED = "#FF0000FF";
	}

	private const string SUBSCRIPTION_STATUS_KEY = "SUBSCRIPTION_STATUS";

	/// <summary>
	/// Rich-text template. A label "Status", an active subscription and a status "On" give "Status
	/// &lt;color=#0AEA89FF&gt;On&lt;/color&gt;".
	/// </summary>
	private const string SUBSCRIPTION_STATUS_FORMAT = "{0} <color={1}>{2}</color>";

	[SerializeField]
	private BUIText m_Text;

	protected override void OnEnable()
	{
		base.OnEnable();
		SetSubscriptionStatus();
		SingletonComponent<SubscriptionManager>.Instance.SubscriptionStatusChanged += OnSubscriptionStatusChanged;
		LocalizationManager.Instance.LocaleChanged += SetSubscriptionStatus;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		SingletonComponent<SubscriptionManager>.Instance.SubscriptionStatusChanged -= OnSubscriptionStatusChanged;
		LocalizationManager.Instance.LocaleChanged -= SetSubscriptionStatus;
	}

	protected void OnDestroy()
	{
		if (!LocalizationManager.IsInstanceNull)
		{
			LocalizationManager.Instance.LocaleChanged -= SetSubscriptionStatus;
		}
	}

	protected override bool IsSectionEnabled()
	{
		if (base.IsSectionEnabled() && BDHPackAvailability.SubscriptionEnabled)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The event data is ignored, and the text is rebuilt from the manager's current state.
	/// </summary>
	protected void OnSubscriptionStatusChanged(SubscriptionUpdateEventData data)
	{
		SetSubscriptionStatus();
	}

	protected void SetSubscriptionStatus()
	{
		if (!(m_Text == null))
		{
			string localizedString = LocalizationManager.Instance.GetLocalizedString("SUBSCRIPTION_STATUS");
			string arg = (SingletonComponent<SubscriptionManager>.Instance.IsSubscriptionActive ? "#0AEA89FF" : "#FF0000FF");
			string statusString = SubscriptionManager.GetStatusString();
			m_Text.Value = string.Format("{0} <color={1}>{2}</color>", localizedString, arg, statusString);
		}
	}
}
