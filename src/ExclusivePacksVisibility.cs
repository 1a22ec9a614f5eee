/*
 * In Awake, shows the subscription pack over the unlock-all pack, with no store box setup;
 * visibility is left unchanged when neither flag is set.
 */
using UnityEngine;

public class ExclusivePacksVisibility : MonoBehaviour
{
	[SerializeField]
	protected GameObject m_UnlockAllPack;
	[SerializeField]
	protected GameObject m_SubscriptionPack;

	protected void Awake()
	{
		if(BDHPackAvailability.SubscriptionEnabled)
		{
			m_SubscriptionPack.SetActive(true);
			m_UnlockAllPack.SetActive(false);
		}
		else if(BDHPackAvailability.UnlockAllEnabled)
		{
			m_UnlockAllPack.SetActive(true);
			m_SubscriptionPack.SetActive(false);
		}
	}
}
