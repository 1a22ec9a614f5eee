/*
 * Configures a single-row clothing tray of hair styles, moving each item's lock icon, when
 * present, to a fixed local position.
 */
using UnityEngine;

public class KenHairsTrayData : ClothingTrayData
{
    protected readonly Vector3 LOCK_OFFSET = new Vector3(42f, -31.7f, -1);

    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY;
    }

    public override void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
        // Called first so that the assignment below has the last word on the lock position.
        base.TryApplyLockIconOffset(itemDataHolder);
        if (itemDataHolder.LockSprite != null)
        {
            itemDataHolder.LockSprite.transform.localPosition = LOCK_OFFSET;
        }
    }
}
