/*
 * Sets the inherited store pack's name to the subscription pack id right after base Awake.
 */
using TelraTia.StoreFront;

public class BDHStorePackController : StorePackController
{
	protected override void Awake()
	{
		base.Awake();
		PackName = BDHSubscriptionHelper.GetSubscriptionPackId();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
