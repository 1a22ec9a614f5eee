/// <summary>
/// Sets up the crop seeds tab of a garden tray with a fixed tab label key, icon sprite, pattern
/// path, tray type and Tetris-style layout. Its prefab and icon folders come from
/// GardenRelatedTrayData.
/// </summary>
public class CropSeedTrayData : GardenRelatedTrayData
{
    private const string TAB_NAME_KEY = "GARDEN_SHED_PLANTS_SEEDS";
    private const string TAB_ICON_SPRITE_NAME = "Icon_Garden_Veggies";

    /// <summary>
    /// Uses the same pattern texture as the flower seed and garden tool trays.
    /// </summary>
    public override string PatternPath => "Textures/ContextualTrays/Patterns/Garden_Tray_Pattern";

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.NONE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.CROP_SEEDS;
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
