using UnityEngine;

namespace TelraTia.LandanoUI
{
	/// <summary>
	/// Text shown through the TextMesh on its object: set Value directly, or LocalizationKey to show
	/// that key's string in the current language (refreshed when the language changes).
	/// </summary>
	public class BUIText : MonoBehaviour
	{
		[SerializeField] private string m_LocalizationKey = string.Empty;
		private string m_Value = string.Empty;

		public string Value
		{
			get { return m_Value; }
			set
			{
				m_Value = value;
				TextMesh textMesh = GetComponent<TextMesh>();
				if (textMesh != null)
					textMesh.text = value;
			}
		}

		public string LocalizationKey
		{
			get { return m_LocalizationKey; }
			set { m_LocalizationKey = value; Localize(); }
		}

		private void OnEnable()
		{
			LocalizationManager.Instance.LocaleChanged += Localize;
			Localize();
		}

		private void OnDisable()
		{
			if (!LocalizationManager.IsInstanceNull)
				LocalizationManager.Instance.LocaleChanged -= Localize;
		}

		private void Localize()
		{
			if (!string.IsNullOrEmpty(m_LocalizationKey))
				Value = LocalizationManager.Instance.GetLocalizedString(m_LocalizationKey);
		}
	}
}
