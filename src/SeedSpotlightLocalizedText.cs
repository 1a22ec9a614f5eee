/// <summary>
/// Replaces the first space of the localized string with a newline and uppercases the result, so
/// "new item" becomes "NEW\nITEM". Strings without a space stay unchanged, and an empty result or
/// one equal to the key falls back to the default text.
/// </summary>
public class SeedSpotlightLocalizedText : LocalizedText
{
	private const char SPACE_KEY = ' ';

	private const string NEWLINE_KEY = "\n";

	public override void RefreshText()
	{
		string text = LocalizationManager.Instance.GetLocalizedString(m_LocalizedKey);
		int spaceIndex = text.IndexOf(' ');
		if (spaceIndex > -1)
		{
			text = text.Insert(spaceIndex, "\n");
			text = text.Remove(spaceIndex + 1, 1);
			text = text.ToUpper();
		}
		if (string.IsNullOrEmpty(text) || m_LocalizedKey == text)
		{
			UpdateText(m_DefaultText);
		}
		else
		{
			UpdateText(text);
		}
	}
}
