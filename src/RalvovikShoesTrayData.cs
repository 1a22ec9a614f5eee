/*
 * Single-row tray data for shoes. When an item has a lock sprite, it places that sprite at a fixed
 * local offset after the base lock-icon handling.
 */
using UnityEngine;

public class RalvovikShoesTrayData : ClothingTrayData
{
    protected readonly Vector3 LOCK_OFFSET = new Vector3(42f, -31.7f, -1f);
    //####################### PUBLIC METHODS ##########################//
    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY;
    }

    public override void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
        // The base call runs first, so the fixed offset below overrides any position it set.
        base.TryApplyLockIconOffset(itemDataHolder);
        if (itemDataHolder.LockSprite != null)
        {
            itemDataHolder.LockSprite.transform.localPosition = LOCK_OFFSET;
        }
    }
}
