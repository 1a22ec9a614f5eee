/*
 * Shows either the subscription pack or the unlock-all pack and initializes the store box of the
 * one shown, while also exposing the subscription buy button.
 */
using UnityEngine;

public class ExclusivePacksActivator : MonoBehaviour
{
	[SerializeField]
	protected GameObject m_UnlockAllPack;
	[SerializeField]
	protected GameObject m_SubscriptionPack;
	[SerializeField]
	protected RalvovikStoreBox m_UnlockAllPackStoreBox;
	[SerializeField]
	protected RalvovikStoreBox m_SubscriptionPackStoreBox;
	[SerializeField]
	protected RalvovikSubscriptionStoreBuyButton m_SubscriptionStoreBuyButton;

	public RalvovikSubscriptionStoreBuyButton SubscriptionStoreBuyButton
	{
		get { return m_SubscriptionStoreBuyButton; }
	}

	public void Init()
	{
		// The subscription flag wins over unlock-all. If neither is set, both objects keep their
		// current active state and no box is initialized.
		if(BDHPackAvailability.SubscriptionEnabled)
		{
			m_SubscriptionPack.SetActive(true);
			m_UnlockAllPack.SetActive(false);
			m_SubscriptionPackStoreBox.InitializeBox();
		}
		else if(BDHPackAvailability.UnlockAllEnabled)
		{
			m_UnlockAllPack.SetActive(true);
			m_SubscriptionPack.SetActive(false);
			m_UnlockAllPackStoreBox.InitializeBox();
		}
	}
}
