/*
 * Passes a character component's notifications to the base notifier and then calls
 * NotifyEventService, with no furniture-controller step.
 */
using System;
using System.Collections.Generic;

public class CharacterComponentNotifier : BaseBDHComponentNotifier
{
	public CharacterComponentNotifier(CharacterComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null) : base(owner, onNotify)
	{
	}

	public override void Notify(params KeyValuePair<string, object>[] parameters)
	{
		base.Notify(parameters);

		NotifyEventService();
	}
}
