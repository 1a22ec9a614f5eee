/*
 * Passes a transformation component's notifications to the base notifier and then calls
 * NotifyEventService, skipping any furniture-controller step.
 */
using System;
using System.Collections.Generic;

public class TransformationComponentNotifier : BaseBDHComponentNotifier
{
	public TransformationComponentNotifier(TransformationComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null) : base(owner, onNotify)
	{
	}

	public override void Notify(params KeyValuePair<string, object>[] parameters)
	{
		base.Notify(parameters);

		NotifyEventService();
	}
}
