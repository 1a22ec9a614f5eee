/// <summary>
/// Supplies the kitchen tools tab directly from TabTrayData, with its own Tools prefab folder and
/// KitchenTools icon folder instead of the recipe-aware paths of KitchenRelatedTrayData. It also
/// returns a fixed label key, icon sprite, pattern, tray type and Tetris-style layout.
/// </summary>
public class KitchenToolTrayData : TabTrayData
{
    private const string TAB_NAME_KEY = "KITCHEN_CABINET";
    private const string TAB_ICON_SPRITE_NAME = "Icon_Pantry_Tools";
    private const string PREFAB_PATH = "Prefabs/Gameplay/Kitchen/Tools/";
    /// <summary>
    /// Icons live under TrayItems, not beside the prefabs in Kitchen/Tools.
    /// </summary>
    private const string ICON_PATH = "Prefabs/Gameplay/TrayItems/KitchenTools/";

    public override string PatternPath => "Textures/ContextualTrays/Patterns/Ingredient_Tray_Pattern";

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
        return ICON_PATH + itemName;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.KITCHEN_TOOLS;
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
