using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Base class for components that need custom Tap support.
/// </summary>
public class BaseTapComponent : BaseInteractiveComponent
{
	#region Delegate

	public Action m_OnTapped = null;

	#endregion

	#region Overriden methods

	/// <summary>
	/// Called when class is going to destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_OnTapped = null;
	}

	#endregion

	#region Methods

	public virtual void OnTapped()
	{
		// Local listeners are called before the notifier, so they run first on each tap.
		if (m_OnTapped != null)
		{
			m_OnTapped();
		}

		// The notifier always reports the tap, even with no listener attached.
		m_ComponentNotifier.Notify (new KeyValuePair<string, object> ("CommonObjectTapped", m_InteractiveObject));
	}

	#endregion
}
