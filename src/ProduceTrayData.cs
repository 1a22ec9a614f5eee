/// <summary>
/// Describes the fridge produce tab of a kitchen tray with a fixed label key, icon sprite, food
/// pattern texture, tray type and Tetris-style layout. It inherits the recipe-aware icon paths.
/// </summary>
public class ProduceTrayData : KitchenRelatedTrayData
{
    private const string TAB_NAME_KEY = "FRIDGE_PRODUCE_TAB";
    private const string TAB_ICON_SPRITE_NAME = "Icons_Fruits_Veggies";

    /// <summary>
    /// Set to false, as in the bakery tray.
    /// </summary>
    public override bool ReorderZeroQuantityItems => false;

    /// <summary>
    /// Gives this tab the food pattern; the bakery tab doesn't override this property.
    /// </summary>
    public override string PatternPath => "Textures/ContextualTrays/Patterns/Food_Tray_Pattern";

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.NONE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.PRODUCE;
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
