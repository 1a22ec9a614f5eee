/// <summary>
/// Supplies the costume props tab of a tab tray with a fixed label key, icon sprite, pattern, tray
/// type and Tetris-style layout, reading items from the shared Decorations folders.
/// </summary>
public class PropTrayData : TabTrayData
{
    private const string TAB_NAME_KEY = "TOY_BOX_COSTUME_PROPS";
    private const string TAB_ICON_SPRITE_NAME = "Icon_Props";

    private const string PREFAB_PATH = "Prefabs/Gameplay/TrayItems/Decorations/";
    private const string ICON_PATH = "Prefabs/Gameplay/TrayItems/Decorations/Visuals/";

    /// <summary>
    /// Uses the same Deco pattern as the decoration, flower and vase, and pet toy trays.
    /// </summary>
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
        // Builds the icon path by appending the item name to the Visuals folder.
        return ICON_PATH + itemName;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.PROPS;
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
