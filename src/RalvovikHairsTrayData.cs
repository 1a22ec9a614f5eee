using UnityEngine;

/// <summary>
/// Hair tray, single row. Hair items without a lock sprite keep the base offset.
/// </summary>
public class RalvovikHairsTrayData : ClothingTrayData
{
    protected readonly Vector3 LOCK_OFFSET = new Vector3(42f, -31.7f, -1f);
    //####################### PUBLIC METHODS ##########################//
    public override GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.SINGLE_ROW_STYLE;
    }

    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY;
    }

    public override void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
        // The base runs first, and its position stays for holders with no lock.
        base.TryApplyLockIconOffset(itemDataHolder);
        if (itemDataHolder.LockSprite != null)
        {
            itemDataHolder.LockSprite.transform.localPosition = LOCK_OFFSET;
        }
        else
        {
            // not all hair items have a lock item...Pony hair is sometimes split into two hair items that has a lock and one that doesn't
        }
    }
}
