/// <summary>
/// Describes the bakery tab of a kitchen tray: a fixed tab label key, icon sprite, tray type and
/// Tetris-style layout. Prefab and icon paths come from KitchenRelatedTrayData.
/// </summary>
public class BakeryTrayData : KitchenRelatedTrayData
{
    private const string TAB_NAME_KEY = "FRIDGE_GRAINS_TAB";
    private const string TAB_ICON_SPRITE_NAME = "Refrigerator_Bakery_Icon";

    /// <summary>
    /// Overridden to false here, as ProduceTrayData also does, so this tray opts out of reordering
    /// zero-quantity items.
    /// </summary>
    public override bool ReorderZeroQuantityItems => false;

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.NONE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.BAKERY;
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
