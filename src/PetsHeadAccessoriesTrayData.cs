/*
 * Configures a single-row pet head accessories tray, loading items from the Customizations folders
 * and excluding locked items through PetsBaseClothingTrayData. Lock icons move to a fixed
 * position.
 */
using UnityEngine;

public class PetsHeadAccessoriesTrayData : PetsBaseClothingTrayData
{
    protected const string PREFAB_PATH = "Prefabs/Gameplay/Characters/Customizations/";
    protected const string ICON_PATH = "Prefabs/Gameplay/Characters/Customizations/Visuals/";

    protected readonly Vector3 LOCK_OFFSET = new Vector3(34.1f, -18.3f, -1);

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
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
        return GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY;
    }

    public override void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
        // The base offset runs first, then LOCK_OFFSET overwrites the lock sprite position;
        // holders without a lock sprite are left alone.
        base.TryApplyLockIconOffset(itemDataHolder);
        if (itemDataHolder.LockSprite != null)
        {
            itemDataHolder.LockSprite.transform.localPosition = LOCK_OFFSET;
        }
    }
}
