/*
 * Shows an upsell prompt for one tray. Refresh looks up the tray set through AssociatedTrayType in
 * two static tables, then pushes a text key to both text components and a sprite name to
 * m_UpsellTypeSprite. A button press opens the store, tagged with an upsell type looked up in a
 * third table. The expected order is Init to subscribe the button handler, then set
 * AssociatedTrayType, then call Refresh; OnDestroy removes the subscription. A tray absent from a
 * table leaves that visual as it was, and a tray absent from m_TrayToUpsellType sends NONE to the
 * store.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;


public class ContextualTrayUpsell: MonoBehaviour
{
    /// <summary>
    /// Keyed by eight trays. PET_TOYS, PROPS, FLOWERS_AND_VASES and TEXTURE_TRAY appear in the
    /// other tables but not here, so ConvertTrayTypeToUpsellPopupType returns NONE for them. The
    /// three seed trays all share SEED_TRAY.
    /// </summary>
    readonly Dictionary<GameEnums.eTrayType, GameEnums.eUpsellType> m_TrayToUpsellType = new Dictionary<GameEnums.eTrayType, GameEnums.eUpsellType>
    {
        {GameEnums.eTrayType.DECORATIONS, GameEnums.eUpsellType.DECORATION},
        {GameEnums.eTrayType.CROP_SEEDS, GameEnums.eUpsellType.SEED_TRAY},
        {GameEnums.eTrayType.FLOWER_SEEDS, GameEnums.eUpsellType.SEED_TRAY},
        {GameEnums.eTrayType.TREE_SEEDS, GameEnums.eUpsellType.SEED_TRAY},
        {GameEnums.eTrayType.GARDEN_TOOLS, GameEnums.eUpsellType.GARDEN_TOOLS},
        {GameEnums.eTrayType.PRODUCE, GameEnums.eUpsellType.GARDEN_INGREDIENTS},
        {GameEnums.eTrayType.POOL, GameEnums.eUpsellType.POOL_TRAY},
        {GameEnums.eTrayType.COLOR_TRAY, GameEnums.eUpsellType.CUSTOMIZATION_TRAY},
    };


    /// <summary>
    /// Holds the same twelve tray types that key s_TrayToUpsellLocalizedText and
    /// s_TrayToUpsellSprite, so every tray in this list gets both a text key and a sprite from
    /// Refresh.
    /// </summary>
    public static readonly List<GameEnums.eTrayType> s_TrayTypeWithUpsell = new List<GameEnums.eTrayType>
    {
        GameEnums.eTrayType.GARDEN_TOOLS,
        GameEnums.eTrayType.PRODUCE,
        GameEnums.eTrayType.CROP_SEEDS,
        GameEnums.eTrayType.FLOWER_SEEDS,
        GameEnums.eTrayType.TREE_SEEDS,
        GameEnums.eTrayType.DECORATIONS,
        GameEnums.eTrayType.PET_TOYS,
        GameEnums.eTrayType.PROPS,
        GameEnums.eTrayType.FLOWERS_AND_VASES,
        GameEnums.eTrayType.COLOR_TRAY,
        GameEnums.eTrayType.TEXTURE_TRAY,
        GameEnums.eTrayType.POOL
    };

    [SerializeField]
    protected Transform m_VisualContainer = null;
    [SerializeField]
    protected LocalizedText m_LocalizedText = null;
    [SerializeField]
    protected LocalizedText m_LocalizedTextShadow = null;
    [SerializeField]
    protected AlriLix m_UpsellTypeSprite = null;
    [SerializeField]
    protected UIButton m_UIButton = null;

    //runtime data
    private GameEnums.eTrayType m_AssociatedTrayType;

    /// <summary>
    /// Text keys used by Refresh. One key can serve many trays; for example, all three seed trays
    /// give TRAY_UPSELL_SEEDS_TEXT_02.
    /// </summary>
    static readonly Dictionary<GameEnums.eTrayType, string> s_TrayToUpsellLocalizedText = new Dictionary<GameEnums.eTrayType, string>
    {
        {GameEnums.eTrayType.GARDEN_TOOLS, "TRAY_UPSELL_FERTILIZER_TEXT_02"},
        {GameEnums.eTrayType.PRODUCE, "INGREDIENTS_VIP_INGREDIENT_UPSELL_TEXT_02"},
        {GameEnums.eTrayType.CROP_SEEDS, "TRAY_UPSELL_SEEDS_TEXT_02"},
        {GameEnums.eTrayType.FLOWER_SEEDS, "TRAY_UPSELL_SEEDS_TEXT_02"},
        {GameEnums.eTrayType.TREE_SEEDS, "TRAY_UPSELL_SEEDS_TEXT_02"},
        {GameEnums.eTrayType.DECORATIONS, "TRAY_UPSELL_DECORATION_TEXT_02"},
        {GameEnums.eTrayType.PET_TOYS, "TRAY_UPSELL_DECORATION_TEXT_02"},
        {GameEnums.eTrayType.PROPS, "TRAY_UPSELL_DECORATION_TEXT_02"},
        {GameEnums.eTrayType.FLOWERS_AND_VASES, "TRAY_UPSELL_DECORATION_TEXT_02"},
        {GameEnums.eTrayType.COLOR_TRAY, "TRAY_UPSELL_DECORATION_TEXT_02"},
        {GameEnums.eTrayType.TEXTURE_TRAY, "TRAY_UPSELL_DECORATION_TEXT_02"},
        {GameEnums.eTrayType.POOL, "TRAY_UPSELL_DECORATION_TEXT_02"}
    };

    static readonly Dictionary<GameEnums.eTrayType, string> s_TrayToUpsellSprite = new Dictionary<GameEnums.eTrayType, string>
    {
        {GameEnums.eTrayType.GARDEN_TOOLS, "Upsell_tray_Fertilizer"},
        {GameEnums.eTrayType.PRODUCE, "Upsell_tray_Consumables"},
        {GameEnums.eTrayType.CROP_SEEDS, "Upsell_tray_Seeds"},
        {GameEnums.eTrayType.FLOWER_SEEDS, "Upsell_tray_Seeds"},
        {GameEnums.eTrayType.TREE_SEEDS, "Upsell_tray_Seeds"},
        {GameEnums.eTrayType.DECORATIONS, "Upsell_tray_GiftBoxes"},
        {GameEnums.eTrayType.PET_TOYS, "Upsell_tray_GiftBoxes"},
        {GameEnums.eTrayType.PROPS, "Upsell_tray_GiftBoxes"},
        {GameEnums.eTrayType.FLOWERS_AND_VASES, "Upsell_tray_GiftBoxes"},
        {GameEnums.eTrayType.COLOR_TRAY, "Upsell_tray_GiftBoxes"},
        {GameEnums.eTrayType.TEXTURE_TRAY, "Upsell_tray_GiftBoxes"},
        {GameEnums.eTrayType.POOL, "Upsell_tray_GiftBoxes"}
    };

    /// <summary>
    /// Setting this changes no visuals by itself; Refresh must follow for the text and sprite to
    /// match the new tray.
    /// </summary>
    public GameEnums.eTrayType AssociatedTrayType { get { return m_AssociatedTrayType; } set { m_AssociatedTrayType = value; } }

    protected void OnDestroy()
    {
        m_UIButton.ButtonFiredResponse -= OnUpsellButtonFired;
    }

    /// <summary>
    /// Each call adds one more subscription, so calling it twice makes one press open the store
    /// twice, while OnDestroy removes only one. m_UIButton must be assigned in the inspector before
    /// this runs.
    /// </summary>
    public void Init()
    {
        m_UIButton.ButtonFiredResponse += OnUpsellButtonFired;
    }

    public void Refresh()
    {
        // A tray missing from the table skips this block, so the text components keep whatever key
        // they already had.
        string localizedTextKey;
        if (s_TrayToUpsellLocalizedText.TryGetValue(m_AssociatedTrayType, out localizedTextKey))
        {
            // The shadow gets the same key so both layers show the same string.
            m_LocalizedText.SetKey(localizedTextKey);
            m_LocalizedTextShadow.SetKey(localizedTextKey);
        }

        string spriteKey;
        if (s_TrayToUpsellSprite.TryGetValue(m_AssociatedTrayType, out spriteKey))
        {
            m_UpsellTypeSprite.CurrentSprite = spriteKey;
        }
    }

    protected void OnUpsellButtonFired()
    {
        // Example: FLOWER_SEEDS is stored under FROM_POPUP_TYPE as SEED_TRAY, and POOL as
        // POOL_TRAY.
        Dictionary<string, object> customDataDictionary = new Dictionary<string, object>();
        customDataDictionary.Add("FROM_POPUP_TYPE", ConvertTrayTypeToUpsellPopupType(m_AssociatedTrayType));

        ApplicationServices.Instance.StoreService.OpenStore(customDataDictionary, StoreService.eStoreForcedPopupType.NONE, null);
    }


    private GameEnums.eUpsellType ConvertTrayTypeToUpsellPopupType(GameEnums.eTrayType trayType)
    {
        // Returns NONE rather than throwing for a tray missing from m_TrayToUpsellType.
        if (m_TrayToUpsellType.ContainsKey(trayType))
        {
            return m_TrayToUpsellType[trayType];
        }

        return GameEnums.eUpsellType.NONE;
    }
}
