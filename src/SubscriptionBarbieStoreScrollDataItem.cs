using UnityEngine;
using GardeTro;
using UnityEngine.Assertions;

public class SubscriptionBarbieStoreScrollDataItem : BarbieStoreScrollDataItem
{
	/// <summary>
	/// Binds this store item to the subscription pack id.
	/// </summary>
	protected void Awake()
	{
		ItemId = BDHSubscriptionHelper.GetSubscriptionPackId();
	}
}
