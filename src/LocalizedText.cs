using UnityEngine;

/// <summary>
/// Shows the string of its localization key in the TextMesh on its object, set on Start and on
/// each SetKey or refresh; a key with no string shows the default text when one is given.
/// </summary>
public class LocalizedText : MonoBehaviour
{
	public string m_LocalizedKey = string.Empty;
	[SerializeField] protected string m_DefaultText = string.Empty;

	/// <summary>
	/// The text shown now.
	/// </summary>
	public string CurrentText { get; private set; }

	protected virtual void Start()
	{
		RefreshText();
	}

	public void SetKey(string key)
	{
		m_LocalizedKey = key;
		RefreshText();
	}

	public void ForceRefresh()
	{
		RefreshText();
	}

	public virtual void RefreshText()
	{
		if (string.IsNullOrEmpty(m_LocalizedKey))
			return;
		string text = LocalizationManager.Instance.GetLocalizedString(m_LocalizedKey);
		UpdateText(text == m_LocalizedKey && !string.IsNullOrEmpty(m_DefaultText) ? m_DefaultText : text);
	}

	public virtual void UpdateText(string text)
	{
		CurrentText = text;
		TextMesh textMesh = GetComponent<TextMesh>();
		if (textMesh != null)
			textMesh.text = text;
	}
}
