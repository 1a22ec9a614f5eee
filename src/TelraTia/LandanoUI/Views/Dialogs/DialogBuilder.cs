using System;
using UnityEngine;

namespace TelraTia.LandanoUI.Views.Dialogs
{
	/// <summary>
	/// Describes a one-button message dialog; ShowDialog puts it on screen as a Dialog object, whose
	/// Confirm raises Confirmed. With IsLocalized the texts are localization keys.
	/// </summary>
	public class DialogBuilder
	{
		public bool IsLocalized { get; set; }
		public string MessageText { get; set; }
		public string ConfirmButtonText { get; set; }
		public event Action Confirmed;

		public Dialog ShowDialog()
		{
			Dialog dialog = new GameObject("Dialog").AddComponent<Dialog>();
			dialog.Show(Text(MessageText), Text(ConfirmButtonText), OnConfirmed);
			return dialog;
		}

		private string Text(string text)
		{
			return IsLocalized && !string.IsNullOrEmpty(text) ? LocalizationManager.Instance.GetLocalizedString(text) : text;
		}

		private void OnConfirmed()
		{
			if (Confirmed != null)
				Confirmed();
		}
	}
}
