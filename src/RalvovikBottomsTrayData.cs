/*
 * Single-row tray data for bottoms. When an item has a lock sprite, it places that sprite at a
 * fixed local offset after the base lock-icon handling.
 */
using UnityEngine;

public class RalvovikBottomsTrayData : ClothingTrayData
{
    protected readonly Vector3 LOCK_OFFSET = new Vector3(18.9f, -10.7f, -1f);
    //####################### PUBLIC METHODS ##########################//
    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY;
    }

    public override void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
        // The base call runs first, so this fixed position wins over anything the base call sets.
        base.TryApplyLockIconOffset(itemDataHolder);
        if (itemDataHolder.LockSprite != null)
        {
            itemDataHolder.LockSprite.transform.localPosition = LOCK_OFFSET;
        }
    }
}
