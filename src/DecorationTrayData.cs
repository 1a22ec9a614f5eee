/// <summary>
/// Supplies the decorations tab of a tab tray from constants: resource folders for item prefabs and
/// icons, a pattern texture, a localized tab name key, an icon sprite, the tray type and a
/// Tetris-style layout.
/// </summary>
public class DecorationTrayData : TabTrayData
{
    private const string TAB_NAME_KEY = "CUSTOMIZATION_TRAY_DECORATIONS";
    private const string TAB_ICON_SPRITE_NAME = "Icon_Decorations";
    private const string PREFAB_PATH = "Prefabs/Gameplay/TrayItems/Decorations/";
    /// <summary>
    /// Icons sit in a Visuals subfolder of the prefab folder.
    /// </summary>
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
        // For example, an item name of "Vase" resolves to
        // "Prefabs/Gameplay/TrayItems/Decorations/Visuals/Vase".
        return ICON_PATH + itemName;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.DECORATIONS;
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
