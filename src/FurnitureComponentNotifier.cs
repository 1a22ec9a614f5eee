/*
 * Passes a furniture component's notifications to the base notifier and then to
 * NotifyFurnitureEventController; unlike the surface, tap and stackable notifiers, it never falls
 * back to NotifyEventService.
 */
using System;
using System.Collections.Generic;

public class FurnitureComponentNotifier : BaseBDHComponentNotifier
{
	public FurnitureComponentNotifier(FurnitureComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null) : base(owner, onNotify)
	{
	}

	public override void Notify(params KeyValuePair<string, object>[] parameters)
	{
		base.Notify(parameters);

		if (NotifyFurnitureEventController()) {
			return;
		}
	}
}
