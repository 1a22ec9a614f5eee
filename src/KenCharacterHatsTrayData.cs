/*
 * Configures a single-row clothing tray of hats. Once the base offset runs, each item's lock icon
 * is placed at a fixed local position.
 */
using UnityEngine;

public class KenCharacterHatsTrayData : ClothingTrayData
{
    protected readonly Vector3 LOCK_OFFSET = new Vector3(44.3f, -26.9f, -1);

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY;
    }

    public override void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
        // The base runs first so that LOCK_OFFSET below overrides any lock position it set.
        base.TryApplyLockIconOffset(itemDataHolder);
        if (itemDataHolder.LockSprite != null)
        {
            itemDataHolder.LockSprite.transform.localPosition = LOCK_OFFSET;
        }
    }
}
