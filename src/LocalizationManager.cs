using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Strings per language, read from Resources/Localization/{LANGUAGE} (a JSON object of key to text).
/// A key missing from the current language is looked up in its base language (FR for FR_CA), then
/// in the fallback language, and at last shown as the key itself. The chosen language is saved.
/// </summary>
public class LocalizationManager : SingletonComponent<LocalizationManager>
{
	private const string LANGUAGE_SAVE_KEY = "LocalizationManager.Language";
	private const string TABLE_PATH = "Localization/";

	private readonly Dictionary<string, Dictionary<string, string>> m_Tables = new Dictionary<string, Dictionary<string, string>>();
	private string m_Language = "EN";

	public event Action LocaleChanged;

	/// <summary>
	/// When set, the device language is taken with its region (FR_CA), else the language alone.
	/// </summary>
	public bool UseCustomLocale { get; set; }

	public string Language { get { return m_Language; } }

	public string BaseLanguage { get { return m_Language.Split('_')[0]; } }

	public string BaseLanguageFallback { get { return "EN"; } }

	public void InitWithSavedLanguage()
	{
		SetLanguage(SaveManager.Instance.Load(LANGUAGE_SAVE_KEY, DeviceLanguage()));
	}

	private void SetLanguage(string language)
	{
		m_Language = language.ToUpperInvariant();
		SaveManager.Instance.Save(LANGUAGE_SAVE_KEY, m_Language);
		if (LocaleChanged != null)
			LocaleChanged();
	}

	public string GetLocalizedString(string key)
	{
		string text;
		if (TryGet(m_Language, key, out text) || TryGet(BaseLanguage, key, out text) || TryGet(BaseLanguageFallback, key, out text))
			return text;
		return key;
	}

	private bool TryGet(string language, string key, out string text)
	{
		Dictionary<string, string> table;
		if (!m_Tables.TryGetValue(language, out table))
		{
			TextAsset asset = Resources.Load<TextAsset>(TABLE_PATH + language);
			table = asset != null ? JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
			m_Tables[language] = table;
		}
		return table.TryGetValue(key ?? string.Empty, out text);
	}

	private string DeviceLanguage()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		string language = culture.TwoLetterISOLanguageName == "iv" ? "en" : culture.TwoLetterISOLanguageName;
		if (UseCustomLocale && culture.Name.Contains("-"))
			language += "_" + culture.Name.Substring(culture.Name.IndexOf('-') + 1);
		return language.ToUpperInvariant();
	}
}
