using System;
using UnityEngine;

namespace TelraTia.LandanoUI.Views.Dialogs
{
	/// <summary>
	/// A dialog on screen: holds its message and confirm label until confirmed, then goes away.
	/// </summary>
	public class Dialog : MonoBehaviour
	{
		private Action m_OnConfirmed;

		public string Message { get; private set; }
		public string ConfirmLabel { get; private set; }

		public void Show(string message, string confirmLabel, Action onConfirmed)
		{
			Message = message;
			ConfirmLabel = confirmLabel;
			m_OnConfirmed = onConfirmed;
			Debug.Log("[Dialog] " + message + " [" + confirmLabel + "]");
		}

		public void Confirm()
		{
			Destroy(gameObject);
			if (m_OnConfirmed != null)
				m_OnConfirmed();
		}
	}
}
