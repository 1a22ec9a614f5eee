/*
 * Localizes a store banner title sprite using the current language, then the base language if it
 * differs, then the base fallback, and finally EN. Each try loads an atlas from Resources and
 * switches the AlriLix to the sprite named m_SpriteBaseName, an underscore and the language. After
 * the atlas is set, the title is shrunk uniformly when its renderer is wider than the bounding
 * collider.
 */
using Newtonsoft.Json;
using UnityEngine;

public class LockedStoreBannerTitle : MonoBehaviour
{
    /// <summary>
    /// For atlas "Title" and language "DE" this gives
    /// SpriteAtlases/StorePacksTitles/Localized/Title/Title_DE/Title_DEData, and the sprite chosen
    /// is "Base_DE" when the base name is "Base".
    /// </summary>
    private const string PREFAB_PATH = "SpriteAtlases/StorePacksTitles/Localized/{0}/{0}_{1}/{0}_{1}Data";
    private const string SPRITE_NAME_FORMAT = "{0}_{1}";
    private const string DEFAULT_LANGUAGE = "EN";

    [SerializeField]
    AlriLix m_Sprite;
    [SerializeField]
    private MeshRenderer m_TitleSpriteMeshRenderer;
    [SerializeField]
    private BoxCollider m_TitleBoundCollider;
    [SerializeField]
    private string m_AtlasBaseName;
    [SerializeField]
    private string m_SpriteBaseName;

    private void Awake()
    {
        // The atlas is set before resizing so that the width measured comes from the renderer
        // after the sprite has been switched.
        SetAtlas();
        ResizeTitleSprite();
    }

    /// <summary>
    /// Runs when the component is added or reset in the editor: it takes the base sprite name from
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

        // The base language is tried only when it differs from the language that just failed.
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

    private void ResizeTitleSprite()
    {
        if (m_TitleBoundCollider != null && m_TitleSpriteMeshRenderer != null)
        {
            // This is the ratio of sprite width to collider width in world units. For example, a
            // 6-wide sprite in a 4-wide collider gives 1.5, and dividing the local scale by 1.5
            // makes it 4 wide. A ratio of 1 or less leaves the scale alone, so the title is never
            // enlarged.
            float adjustmentScale = m_TitleSpriteMeshRenderer.bounds.size.x / m_TitleBoundCollider.bounds.size.x;
            Debug.Log("adjustmentScale: " + adjustmentScale);
            if (adjustmentScale > 1f)
            {
                m_TitleSpriteMeshRenderer.transform.localScale /= adjustmentScale;
            }
        }
    }
}
