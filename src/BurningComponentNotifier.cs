using System;
using System.Collections.Generic;
using UnityEngine;

public class BurningComponentNotifier : BaseBDHComponentNotifier
{
	/// <summary>
	/// The owner passed up to the base is null, so this notifier has no owner component.
	/// </summary>
	public BurningComponentNotifier(BurningComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null) : base(null, onNotify)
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
