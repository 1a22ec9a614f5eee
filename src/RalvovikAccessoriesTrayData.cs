/*
 * Single-row tray data for accessory items. After the base lock-icon handling, it moves the lock
 * sprite, when there is one, to a fixed local offset.
 */
using UnityEngine;

public class RalvovikAccessoriesTrayData : ClothingTrayData
{
    /// <summary>
    /// Local position given to the lock sprite, overriding whatever the base call set.
    /// </summary>
    protected readonly Vector3 LOCK_OFFSET = new Vector3(44.3f, -26.9f, -1f);
    //####################### PUBLIC METHODS ##########################//
    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY;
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
