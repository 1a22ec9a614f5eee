using UnityEngine;

namespace TelraTia.LandanoUI.Views
{
	/// <summary>
	/// Flow view of the framework's own screens; carries the style the screen is shown with.
	/// </summary>
	public class BUIView : View
	{
		[SerializeField] protected Object m_Style = null;

		protected virtual void SetStyle(Object style)
		{
			m_Style = style;
		}
	}
}
