/// <summary>
/// Sets up the flower seeds tab of a garden tray with a fixed tab label key, icon sprite, pattern
/// texture, tray type and Tetris-style layout. Prefab and icon folders are inherited from
/// GardenRelatedTrayData.
/// </summary>
public class FlowerSeedTrayData : GardenRelatedTrayData
{
    private const string TAB_NAME_KEY = "GARDEN_SHED_FLOWERS_SEEDS";
    private const string TAB_ICON_SPRITE_NAME = "Icon_Garden_Flowers";
    private const float VISUAL_OFFSET = -15;

    /// <summary>
    /// Shares the garden pattern texture with the crop seed and garden tool trays.
    /// </summary>
    public override string PatternPath => "Textures/ContextualTrays/Patterns/Garden_Tray_Pattern";

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.NONE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.FLOWER_SEEDS;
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
