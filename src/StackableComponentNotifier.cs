/*
 * Sends a stackable component's notifications to the base notifier, then to
 * NotifyFurnitureEventController, and calls NotifyEventService only when that call returns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StackableComponentNotifier : BaseBDHComponentNotifier
{
	public StackableComponentNotifier(StackableComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null) : base(owner, onNotify)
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
