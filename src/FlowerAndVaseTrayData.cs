/// <summary>
/// Supplies the flowers and vases tab of a tab tray with fixed strings for the label key, icon
/// sprite, pattern texture and resource folders, plus its tray type and a Tetris-style layout.
/// </summary>
public class FlowerAndVaseTrayData : TabTrayData
{
    private const string TAB_NAME_KEY = "CUSTOMIZATION_TRAY_FLOWERS_VASES";
    private const string TAB_ICON_SPRITE_NAME = "Icon_Pots_Flowers";
    /// <summary>
    /// Shares the Decorations folders with the decoration, prop, pet toy and pool trays, so its
    /// items are looked up there.
    /// </summary>
    private const string PREFAB_PATH = "Prefabs/Gameplay/TrayItems/Decorations/";
    private const string ICON_PATH = "Prefabs/Gameplay/TrayItems/Decorations/Visuals/";

    public override string PatternPath => "Textures/ContextualTrays/Patterns/Deco_Tray_Pattern";

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.NONE;
    }

    public override string GetPrefabPath()
    {
        return PREFAB_PATH;
    }

    public override string GetIconPath(string itemName)
    {
        // The icon path is the Visuals folder followed by the bare item name.
        return ICON_PATH + itemName;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.FLOWERS_AND_VASES;
    }

    public override string GetTabNameLocalizedKey()
    {
        return TAB_NAME_KEY;
    }

    public override string GetTabIconSprite()
    {
        return TAB_ICON_SPRITE_NAME;
    }

    public override GameEnums.eContextualTrayStyle GetContextualTrayStyle()
    {
        return GameEnums.eContextualTrayStyle.TETRIS_STYLE;
    }
}
