/// <summary>
/// Describes the dry ingredients tab of a kitchen tray with a fixed label key, icon sprite, tray
/// type and Tetris-style layout. Prefab and icon paths come from KitchenRelatedTrayData, including
/// its recipe lookup.
/// </summary>
public class IngredientTrayData : KitchenRelatedTrayData
{
    private const string TAB_NAME_KEY = "KITCHEN_CABINET_DRY_INGREDIENTS";
    private const string TAB_ICON_SPRITE_NAME = "KitchenCabinet_Ingredients_Icon";

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.NONE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.INGREDIENTS;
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
