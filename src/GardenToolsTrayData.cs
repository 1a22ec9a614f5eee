/*
 * Configures the garden tools tab as a single-item layout with its own container visual and fixed
 * tab strings. After a visual is placed, it shifts the visual downward and moves its collider
 * centre.
 */
using UnityEngine;

public class GardenToolsTrayData : GardenRelatedTrayData
{
    private const string TAB_NAME_KEY = "GARDEN_SHED_TOOLS";
    private const string TAB_ICON_SPRITE_NAME = "Icon_Garden_Tools";
    private const float VISUAL_OFFSET = -21.5f;

    public override string PatternPath => "Textures/ContextualTrays/Patterns/Garden_Tray_Pattern";

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.NONE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.GARDEN_TOOLS;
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
        return GameEnums.eContextualTrayStyle.SINGLE_ITEM_STYLE;
    }

    public override string GetItemContainerVisualPrefabPath()
    {
        return "Prefabs/Trays/ItemContainerVisuals/SeedShedVisualContainer";
    }

    public override void TryApplyVisualOffset(ItemDataHolder itemDataHolder)
    {
        // Adds to the current position, so every call moves the visual down again; the -21.5
        // offset is scaled by the item scale.
        itemDataHolder.transform.localPosition += Vector3.up * VISUAL_OFFSET * BDHScrollDataItem.GetItemScale(1f, 1.55f);
        // Replaces the collider centre outright rather than offsetting it.
        itemDataHolder.BoxCollider.center = new Vector3(0f, 0.15f, 0f);
    }
}
