/*
 * Each time the component is enabled, sets the attached text's localization key. It uses the
 * subscribed key when subscriptions are enabled and active, and otherwise the unsubscribed key.
 */
using GardeTro;
using TelraTia.LandanoUI;
using UnityEngine;

[RequireComponent(typeof(BUIText))]
public class SettingsStoreTextUpdater : MonoBehaviour
{
	[SerializeField]
	private BUIText m_Text;

	[SerializeField]
	private string m_UnsubscribedKey;

	[SerializeField]
	private string m_SubscribedKey;

	private void OnEnable()
	{
		string value = m_UnsubscribedKey;
		// The short-circuit means the subscription manager is never queried when subscriptions are
		// disabled.
		if (BDHPackAvailability.SubscriptionEnabled && SingletonComponent<SubscriptionManager>.Instance.IsSubscriptionActive)
		{
			value = m_SubscribedKey;
		}
		if (m_Text != null)
		{
			m_Text.LocalizationKey = value;
		}
	}
}
