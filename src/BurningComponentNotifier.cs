using System;
using System.Collections.Generic;
using UnityEngine;

public class BurningComponentNotifier : BaseBDHComponentNotifier
{
	/// <summary>
	/// The burning component is passed up to the base as the owner of its notifications.
	/// </summary>
	public BurningComponentNotifier(BurningComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null) : base(owner, onNotify)
	{
	}

	/// <summary>
	/// Burning events always go to the general event service.
	/// </summary>
	public override void Notify(params KeyValuePair<string, object>[] parameters)
	{
		base.Notify(parameters);

		NotifyEventService();
	}
}
