/*
 * Builds the single-row pet clothing tray from the Customizations folders. Each visual is cloned
 * and switched to a dog or non-dog pet icon according to the constructor flag, and lock icons sit
 * at a fixed offset.
 */
using UnityEngine;

public class PetsClothingTrayData : PetsBaseClothingTrayData
{
    protected const string PREFAB_PATH = "Prefabs/Gameplay/Characters/Customizations/";
    protected const string ICON_PATH = "Prefabs/Gameplay/Characters/Customizations/Visuals/";
    /// <summary>
    /// Set once by the constructor and read in CreateVisual to pick the pet icon.
    /// </summary>
    protected bool m_IsDog;

    protected readonly Vector3 LOCK_OFFSET = new Vector3(34.1f, -18.3f, -1);

    public PetsClothingTrayData(bool isDog = true)
    {
        m_IsDog = isDog;
    }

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
        return GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY;
    }

    public override ItemDataHolder CreateVisual(ItemDataHolder genericDataHolder, string itemID)
    {
        ItemDataHolder dataHolder = genericDataHolder;
        if (dataHolder == null)
        {
            // Without a generic holder, the item's own holder is loaded from the Visuals folder by
            // item ID.
            dataHolder = Resources.Load<PetClothingItemDataHolder>(ICON_PATH + itemID);
        }

        dataHolder = HouseItemLoader.CloneItemDataHolder(dataHolder);
        (dataHolder as PetClothingItemDataHolder).ChangePetIcon(m_IsDog);

        return dataHolder;
    }

    public override void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
        // The base runs first; LOCK_OFFSET then replaces the lock position when a lock sprite
        // exists.
        base.TryApplyLockIconOffset(itemDataHolder);
        if (itemDataHolder.LockSprite != null)
        {
            itemDataHolder.LockSprite.transform.localPosition = LOCK_OFFSET;
        }
    }

    protected ItemDataHolder GetItemDataHolderResource(string itemID)
    {
        ItemDataHolder dataHolder = Resources.Load<ItemDataHolder>(ICON_PATH + itemID);
        return dataHolder;
    }
}
