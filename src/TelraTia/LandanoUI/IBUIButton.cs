using UnityEngine;

namespace TelraTia.LandanoUI
{
	/// <summary>
	/// A button that button effects react to.
	/// </summary>
	public interface IBUIButton
	{
		GameObject gameObject { get; }
	}
}
