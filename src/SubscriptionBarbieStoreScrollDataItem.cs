/*
 * Sets ItemId in Awake from the subscription pack identifier.
 */
using UnityEngine;
using GardeTro;

public class SubscriptionBarbieStoreScrollDataItem : BarbieStoreScrollDataItem
{
	protected void Awake()
	{
		ItemId = BDHSubscriptionHelper.GetSubscriptionPackId();
	}
}
