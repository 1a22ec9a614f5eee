/*
 * Tray data for primary hair colors, where every item shares one generic bottle prefab instead of
 * a per-item icon. CreateVisual clones the passed generic holder, or instantiates the loaded
 * prefab when none is passed. It names the copy after the item id and initializes its
 * HairBottleColorUI with colors, which reads the ramp by that name.
 */
using UnityEngine;

public class RalvovikPrimaryColorsTrayData : ClothingTrayData
{
    protected const string GENERIC_PREFAB = "GenericPrimaryHairColorBottle";

    protected readonly Vector3 LOCK_OFFSET = new Vector3(42f, -31.7f, -1f);
    //####################### PUBLIC METHODS ##########################//
    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY;
    }

    public override ItemDataHolder CreateVisual(ItemDataHolder genericDataHolder, string itemId)
    {
        ItemDataHolder newHolder = (genericDataHolder == null) ? Object.Instantiate(GetGenericItemDataHolderResource()) : HouseItemLoader.CloneItemDataHolder(genericDataHolder);
        // The name must be set before Init, because the bottle looks up its ramp texture by
        // GameObject name.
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
