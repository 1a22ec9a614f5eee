/*
 * On Awake, loads a localized store-pack atlas into the sibling AlriLix. It tries the current
 * language, then the base language if it differs, then the base fallback, and finally EN, stopping
 * at the first atlas found in Resources. Each attempt switches the collection and then selects the
 * sprite named m_SpriteBaseName followed by the language.
 */
using Newtonsoft.Json;
using UnityEngine;

[RequireComponent(typeof(AlriLix))]
public class InStorePackLocalization : MonoBehaviour
{
    /// <summary>
    /// With atlas "Pack" and language "FR" this gives
    /// SpriteAtlases/StorePacks/Localized/Pack/Pack_FR/Pack_FRData, and the sprite chosen is
    /// "PackFR".
    /// </summary>
    private const string PREFAB_PATH = "SpriteAtlases/StorePacks/Localized/{0}/{0}_{1}/{0}_{1}Data";
    private const string SPRITE_NAME_FORMAT = "{0}{1}";
    private const string DEFAULT_LANGUAGE = "EN";

    [SerializeField]
    private AlriLix m_Sprite;
    [SerializeField]
    private string m_SpriteBaseName;
    [SerializeField]
    private string m_AtlasBaseName;


    /// <summary>
    /// Runs when the component is added or reset in the editor: it copies the base sprite name from
    /// a LocalizedSprite on the same object, removes that component, and fills m_Sprite if it is
    /// empty.
    /// </summary>
    private void Reset()
    {
        LocalizedSprite textToLocalizeFrom = GetComponent<LocalizedSprite>();

        if (textToLocalizeFrom != null)
        {
            m_SpriteBaseName = textToLocalizeFrom.m_SpriteBaseName;
            DestroyImmediate(textToLocalizeFrom);
        }

        if (m_Sprite == null)
        {
            m_Sprite = GetComponent<AlriLix>();
        }
    }

    private void Awake()
    {
        SetAtlas();
    }

    [ContextMenu("Set Atlas")]
    private void SetAtlas()
    {
        string language = string.Empty;
        bool success = false;
        if (!LocalizationManager.IsInstanceNull)
        {
            language = LocalizationManager.Instance.Language;
            success = TrySwitchSprite(language);
        }

        // The base language is skipped when it equals the language that just failed, so the same
        // path is not loaded twice.
        if (!success && !LocalizationManager.IsInstanceNull && !language.Equals(LocalizationManager.Instance.BaseLanguage))
        {
            language = LocalizationManager.Instance.BaseLanguage;
            success = TrySwitchSprite(language);
        }

        if (!success && !LocalizationManager.IsInstanceNull)
        {
            language = LocalizationManager.Instance.BaseLanguageFallback;
            success = TrySwitchSprite(language);
        }

        // Also reached when no LocalizationManager exists; the result of this last try is ignored,
        // so a missing EN atlas leaves the sprite unchanged.
        if (!success)
        {
            language = DEFAULT_LANGUAGE;
            TrySwitchSprite(language);
        }
    }

    private bool TrySwitchSprite(string language)
    {
        if (!string.IsNullOrEmpty(language))
        {
            string result = string.Format(PREFAB_PATH, m_AtlasBaseName, language);

            if (!string.IsNullOrEmpty(result))
            {
                AlriLixAtlasData prefabData = Resources.Load<AlriLixAtlasData>(result);
                if (prefabData != null)
                {
                    m_Sprite.SwitchCollection(prefabData);

                    string spriteNameResult = string.Format(SPRITE_NAME_FORMAT, m_SpriteBaseName, language);
                    if (!string.IsNullOrEmpty(spriteNameResult))
                    {
                        m_Sprite.SwitchSprite(spriteNameResult);
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
