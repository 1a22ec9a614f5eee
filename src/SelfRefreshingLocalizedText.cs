/*
 * Localized text that remembers the language from Start and, when it is re-enabled after the
 * language has changed, stores the new language and refreshes. An OnEnable before the first Start
 * finds nothing cached and does nothing.
 */
using UnityEngine;

public class SelfRefreshingLocalizedText : LocalizedText
{
    private string m_CachedLanguage;

    protected override void Start()
    {
        base.Start();
        m_CachedLanguage = LocalizationManager.Instance.Language;
    }

    protected void OnEnable()
    {
        if(!string.IsNullOrEmpty(m_CachedLanguage) && !m_CachedLanguage.Equals(LocalizationManager.Instance.Language))
        {
            m_CachedLanguage = LocalizationManager.Instance.Language;
            RefreshText();
        }
    }
}
