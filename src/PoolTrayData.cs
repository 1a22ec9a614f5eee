/// <summary>
/// Supplies the pool tab of a tab tray from the shared Decorations folders. It adds a pool-specific
/// pattern texture, a fixed label key and icon sprite, the tray type and a Tetris-style layout.
/// </summary>
public class PoolTrayData : TabTrayData
{
    private const string TAB_NAME_KEY = "POOL_CONTAINER";
    private const string TAB_ICON_SPRITE_NAME = "Icon_Pool_Items";
    private const string PREFAB_PATH = "Prefabs/Gameplay/TrayItems/Decorations/";
    private const string ICON_PATH = "Prefabs/Gameplay/TrayItems/Decorations/Visuals/";

    /// <summary>
    /// Unlike the other trays that read from the Decorations folders, this one uses its own pool
    /// pattern.
    /// </summary>
    public override string PatternPath => "Textures/ContextualTrays/Patterns/Pool_Tray_Pattern";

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
        // For example, item "Float" maps to
        // "Prefabs/Gameplay/TrayItems/Decorations/Visuals/Float".
        return ICON_PATH + itemName;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.POOL;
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
