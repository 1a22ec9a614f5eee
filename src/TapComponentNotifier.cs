/*
 * Sends a tap component's notifications to the base notifier, then to
 * NotifyFurnitureEventController, falling back to NotifyEventService when that returns false.
 */
using System;
using System.Collections.Generic;

public class TapComponentNotifier : BaseBDHComponentNotifier
{
	public TapComponentNotifier(BaseTapComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null) : base(owner, onNotify)
	{
	}

	public override void Notify(params KeyValuePair<string, object>[] parameters)
	{
		base.Notify(parameters);

		if (NotifyFurnitureEventController()) {
			return;
		}

		NotifyEventService();
	}
}
