/*
 * Two single-row clothing trays, one for tops and one for hats. Each moves an item's lock sprite,
 * when there is one, to its own fixed local offset after the base lock-icon handling. They differ
 * only in tray type and offset.
 */
using UnityEngine;

public class RalvovikTopsTrayData : ClothingTrayData
{
    protected readonly Vector3 LOCK_OFFSET = new Vector3(34.1f, -18.3f, -1f);
    //####################### PUBLIC METHODS ##########################//
    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY;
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

/// <summary>
/// Hats use the same lock offset as the accessories tray, (44.3, -26.9, -1), but report the hat
/// tray type.
/// </summary>
public class CharacterHatsTrayData : ClothingTrayData
{
    protected readonly Vector3 LOCK_OFFSET = new Vector3(44.3f, -26.9f, -1f);
    //####################### PUBLIC METHODS ##########################//
    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY;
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
