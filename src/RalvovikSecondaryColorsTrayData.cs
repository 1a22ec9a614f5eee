/*
 * Tray data for secondary hair colors that builds every item from one shared generic bottle
 * prefab. A passed generic holder is cloned; otherwise the loaded prefab is instantiated. The copy
 * is named after the item id, and then its HairBottleColorUI is initialized with the ramp for that
 * name.
 */
using UnityEngine;

public class RalvovikSecondaryColorsTrayData : ClothingTrayData
{
    protected const string GENERIC_PREFAB = "GenericSecondaryHairColorBottle";

    protected readonly Vector3 LOCK_OFFSET = new Vector3(42f, -31.7f, -1f);
    //####################### PUBLIC METHODS ##########################//
    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY;
    }

    public override ItemDataHolder CreateVisual(ItemDataHolder genericDataHolder, string itemId)
    {
        ItemDataHolder newHolder = (genericDataHolder == null) ? Object.Instantiate(GetGenericItemDataHolderResource()) : HouseItemLoader.CloneItemDataHolder(genericDataHolder);
        // Init runs after this rename, so the ramp lookup sees the item id rather than the
        // prefab's name.
        newHolder.name = itemId;
        HairBottleColorUI colorUI = newHolder.GetComponent<HairBottleColorUI>();
        if (colorUI != null)
        {
            colorUI.Init(true);
        }
        return newHolder;
    }

    public override ItemDataHolder GetGenericItemDataHolderResource()
    {
        ItemDataHolder prefabToLoad = Resources.Load<ItemDataHolder>(ICON_PATH + GENERIC_PREFAB);
        return prefabToLoad;
    }

    public override void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
        base.TryApplyLockIconOffset(itemDataHolder);
        if (itemDataHolder.LockSprite != null)
        {
            itemDataHolder.LockSprite.transform.localPosition = LOCK_OFFSET;
        }
    }
}
