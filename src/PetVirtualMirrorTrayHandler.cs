/*
 * Drives the pet virtual mirror's three trays: clothing, head accessories and neck accessories.
 * Initialize binds the per-character tray data and tap handlers, builds the selected-item map, and
 * caches the unlocked items of each slot, with head accessories split into hats and eyewear.
 * Tapping an item wears or removes it when its pack is unlocked, and opens the store otherwise.
 * RandomizeClothing draws from the cached pools, then snaps each tray to the chosen item. Hiding
 * the panels clears the new flag on every cached item.
 */
using System.Collections.Generic;
using System.Linq;

using TelraTia.PackDefinitionModule;
using TelraTia.UnityIAP.Products;

using UnityEngine;

public class PetVirtualMirrorTrayHandler : BaseVirtualTrayHandler
{
    /// <summary>
    /// Cached unlocked items per slot, built once by FillTempClothesList and used as the random
    /// pools; eyewear is moved out of the head list by SeparateHeadAccessories.
    /// </summary>
    protected List<WinnableObject> m_TempPossibleClothes = new List<WinnableObject>();
    protected List<WinnableObject> m_TempPossibleHeadAccessories = new List<WinnableObject>();
    protected List<WinnableObject> m_TempPossibleEyeWearAccessories = new List<WinnableObject>();
    protected List<WinnableObject> m_TempPossibleNeckAccessories = new List<WinnableObject>();

    [SerializeField]
    protected Tray m_PetHeadAccessoriesTray;
    [SerializeField]
    protected Tray m_PetNeckAccessoriesTray;
    [SerializeField]
    protected Tray m_PetClothingTray;

    private const float SCROLL_TO_VELOCITY = 2750;
    private const float SELECTED_ICON_OFFSET_Z = 0.5f;

    /// <summary>
    /// Tray data per pet character; InitializeTrays reads these with the indexer, so a character
    /// missing here throws there.
    /// </summary>
    private readonly Dictionary<GameEnums.eCharacters, TrayData> PetHeadAccessoriesTrayDataDictionary = new()
    {
        { GameEnums.eCharacters.BLISSA, new PetsHeadAccessoriesTrayData() },
        { GameEnums.eCharacters.DJ, new PetsHeadAccessoriesTrayData() },
        { GameEnums.eCharacters.DAISY, new PetsHeadAccessoriesTrayData() },
        { GameEnums.eCharacters.HONEY, new PetsHeadAccessoriesTrayData() },
        { GameEnums.eCharacters.ROOKIE, new PetsHeadAccessoriesTrayData() },
        { GameEnums.eCharacters.TAFFY, new PetsHeadAccessoriesTrayData() },
    };

    private readonly Dictionary<GameEnums.eCharacters, TrayData> PetNeckAccessoriesTrayDataDictionary = new()
    {
        { GameEnums.eCharacters.BLISSA, new PetsNeckAccessoriesTrayData() },
        { GameEnums.eCharacters.DJ, new PetsNeckAccessoriesTrayData() },
        { GameEnums.eCharacters.DAISY, new PetsNeckAccessoriesTrayData() },
        { GameEnums.eCharacters.HONEY, new PetsNeckAccessoriesTrayData() },
        { GameEnums.eCharacters.ROOKIE, new PetsNeckAccessoriesTrayData() },
        { GameEnums.eCharacters.TAFFY, new PetsNeckAccessoriesTrayData() },
    };

    /// <summary>
    /// Clothing data takes a flag per character; BLISSA is the only entry created with false.
    /// </summary>
    private readonly Dictionary<GameEnums.eCharacters, TrayData> PetClothingTrayDataDictionary = new()
    {
        { GameEnums.eCharacters.BLISSA, new PetsClothingTrayData(false) },
        { GameEnums.eCharacters.DJ, new PetsClothingTrayData(true) },
        { GameEnums.eCharacters.DAISY, new PetsClothingTrayData(true) },
        { GameEnums.eCharacters.HONEY, new PetsClothingTrayData(true) },
        { GameEnums.eCharacters.ROOKIE, new PetsClothingTrayData(true) },
        { GameEnums.eCharacters.TAFFY, new PetsClothingTrayData(true) },
    };

    protected override float SelectedIconOffsetZValue { get { return SELECTED_ICON_OFFSET_Z; } }
    /// <summary>
    /// Guards FillTempClothesList so the pools are built only once per handler.
    /// </summary>
    private bool m_IsTempClothesListsFilled;

    //---------------------
    // Public methods
    //---------------------
    public override void Initialize(BaseVirtualRoomCharacterController characterController)
    {
        base.Initialize(characterController);

        // InitializeTrays, the selected-item map and the pools all read the character through this
        // field, so it must be set first.
        m_CharacterController = characterController;
        // Trays must receive their data before FillTempClothesList reads each tray's data list.
        InitializeTrays();
        InitializeSelectedItemsDictionary();
        FillTempClothesList();
        AudioManager.Instance.PlaySFX("BDH_MC_TrayIN");
    }

    public override void ShowPanels()
    {
        base.ShowPanels();
        m_PetNeckAccessoriesTray.Show();
        m_PetHeadAccessoriesTray.Show();
        m_PetClothingTray.Show();
    }

    public override void ShowPanel(GameEnums.eTrayType trayType)
    {
        // Only tray types registered by InitializeTrays are found; any other type is ignored.
        if (m_TrayDictionary.TryGetValue(trayType, out var _Tray))
        {
            _Tray.Show();
        }
    }

    public override void HidePanels()
    {
        base.HidePanels();
        m_PetHeadAccessoriesTray.Hide();
        m_PetNeckAccessoriesTray.Hide();
        m_PetClothingTray.Hide();

        // Closing clears the new-item flag on every cached item, eyewear included.
        SetAllClothingItemsToNotNew();
    }

    public override void HidePanel(GameEnums.eTrayType trayType)
    {
        if (m_TrayDictionary.TryGetValue(trayType, out var _Tray))
        {
            _Tray.Hide();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_TempPossibleClothes != null)
        {
            // The pools are only emptied, not set to null.
            m_TempPossibleClothes.Clear();
        }

        if (m_TempPossibleHeadAccessories != null)
        {
            m_TempPossibleHeadAccessories.Clear();
        }

        if (m_TempPossibleEyeWearAccessories != null)
        {
            m_TempPossibleEyeWearAccessories.Clear();
        }

        if (m_TempPossibleNeckAccessories != null)
        {
            m_TempPossibleNeckAccessories.Clear();
        }
    }

    //---------------------
    // Protected methods
    //---------------------
    protected override void ResetVirtualMirrorTray()
    {
        base.ResetVirtualMirrorTray();

        // Returns early when any tray is unassigned, after the base reset has already run.
        if (m_PetHeadAccessoriesTray == null || m_PetNeckAccessoriesTray == null || m_PetClothingTray == null)
        {
            return;
        }

        // The selected-item map is rebuilt before the trays reinitialize, and icons refresh last
        // so they match the new map.
        DestroySelectedItemDictionary();
        InitializeSelectedItemsDictionary();

        m_PetHeadAccessoriesTray.ReinitializeTray();
        m_PetNeckAccessoriesTray.ReinitializeTray();
        m_PetClothingTray.ReinitializeTray();

        UpdateSelectedItemIcons();
    }

    protected override void PurchaseSucceeded(StoreProduct storeProduct)
    {
        base.PurchaseSucceeded(storeProduct);

        // Only a VIP purchase refreshes the trays and the selected map; other purchases leave them
        // unchanged.
        if (BDHHelper.IsUserVIP())
        {
            m_PetHeadAccessoriesTray.ReinitializeTray();
            m_PetNeckAccessoriesTray.ReinitializeTray();
            m_PetClothingTray.ReinitializeTray();

            m_SelectedItemDictionary.Clear();
            m_SelectedItemDictionary = null;
            InitializeSelectedItemsDictionary();
        }
    }

    protected override void RandomizeClothing()
    {
        base.RandomizeClothing();

        var _CharacterCustomizations = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;

        // These hold indices into the pool passed to WearRandomClothing; -1 means nothing was worn
        // in that slot, and only values of 0 or more trigger a snap below.
        var _HeadAccessoryReturnedIndex = -1;
        var _EyeWearReturnedIndex = -1;

        // A coin flip decides eyewear: half the time one is tried, otherwise glasses are removed.
        // Eyewear and hats both live in the head accessories tray.
        if (Random.Range(0, 2) == 0)
        {
            _EyeWearReturnedIndex = WearRandomClothing(m_PetHeadAccessoriesTray, m_TempPossibleEyeWearAccessories, true);
        }
        else
        {
            _CharacterCustomizations.RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.GLASSES);
        }

        // A hat is always tried when no eyewear went on; with eyewear on, a second flip chooses
        // between adding a hat and removing it. For example, eyewear index 3 and a flip of 1
        // removes the hat.
        if (_EyeWearReturnedIndex == -1 || Random.Range(0, 2) == 0)
        {
            _HeadAccessoryReturnedIndex = WearRandomClothing(m_PetHeadAccessoriesTray, m_TempPossibleHeadAccessories, true);
        }
        else
        {
            _CharacterCustomizations.RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.HAT);
        }

        // Neck and clothing slots are randomized every time.
        var _NeckAccessoryReturnedIndex = WearRandomClothing(m_PetNeckAccessoriesTray, m_TempPossibleNeckAccessories, true);
        var _ClothingReturnedIndex = WearRandomClothing(m_PetClothingTray, m_TempPossibleClothes, true);

        // FirstItemAtBegin is off while the trays snap and is turned back on after all snaps.
        m_PetClothingTray.BDHScrollItemController.FirstItemAtBegin = false;
        m_PetHeadAccessoriesTray.BDHScrollItemController.FirstItemAtBegin = false;
        m_PetNeckAccessoriesTray.BDHScrollItemController.FirstItemAtBegin = false;

        // This is to snap to pieces of clothing after the randomization
        if (_ClothingReturnedIndex >= 0 && m_PetClothingTray.TrayData.GetDataList().Count > m_MaxTrayItemsBeforeSnap)
        {
            // Snapping happens only when the tray holds more than m_MaxTrayItemsBeforeSnap items,
            // and the name comes from the same pool the index was drawn from.
            m_PetClothingTray.BDHScrollItemController.SnapToItem(m_TempPossibleClothes[_ClothingReturnedIndex].WinnableObjectName);
        }
        if (_HeadAccessoryReturnedIndex >= 0 && m_PetHeadAccessoriesTray.TrayData.GetDataList().Count > m_MaxTrayItemsBeforeSnap)
        {
            m_PetHeadAccessoriesTray.BDHScrollItemController.SnapToItem(m_TempPossibleHeadAccessories[_HeadAccessoryReturnedIndex].WinnableObjectName);
        }
        if (_EyeWearReturnedIndex >= 0 && m_PetHeadAccessoriesTray.TrayData.GetDataList().Count > m_MaxTrayItemsBeforeSnap)
        {
            // Eyewear shares the head tray, so when a hat and eyewear were both chosen this later
            // snap is the one left showing.
            m_PetHeadAccessoriesTray.BDHScrollItemController.SnapToItem(m_TempPossibleEyeWearAccessories[_EyeWearReturnedIndex].WinnableObjectName);
        }
        if (_NeckAccessoryReturnedIndex >= 0 && m_PetNeckAccessoriesTray.TrayData.GetDataList().Count > m_MaxTrayItemsBeforeSnap)
        {
            m_PetNeckAccessoriesTray.BDHScrollItemController.SnapToItem(m_TempPossibleNeckAccessories[_NeckAccessoryReturnedIndex].WinnableObjectName);
        }
        m_PetClothingTray.BDHScrollItemController.FirstItemAtBegin = true;
        m_PetHeadAccessoriesTray.BDHScrollItemController.FirstItemAtBegin = true;
        m_PetNeckAccessoriesTray.BDHScrollItemController.FirstItemAtBegin = true;

        // The spin and sound play once every slot has been updated.
        m_CharacterController.Do720Spin();
        AudioManager.Instance.PlaySFX("BDH_MC_ItemON");
    }

    //---------------------
    // Private methods
    //---------------------
    private void InitializeTrays()
    {
        // Maps each tray type to its tray for ShowPanel and HidePanel; rebuilt on each Initialize.
        m_TrayDictionary = new Dictionary<GameEnums.eTrayType, Tray>
        {
            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY, m_PetClothingTray },
            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY, m_PetHeadAccessoriesTray },
            { GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY, m_PetNeckAccessoriesTray }
        };

        var _CharacterName = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterName;

        // Indexer lookups: a character name absent from these dictionaries throws here.
        m_PetClothingTray.TrayData = PetClothingTrayDataDictionary[_CharacterName];
        m_PetHeadAccessoriesTray.TrayData = PetHeadAccessoriesTrayDataDictionary[_CharacterName];
        m_PetNeckAccessoriesTray.TrayData = PetNeckAccessoriesTrayDataDictionary[_CharacterName];

        // All three trays route taps to the same handler, which tells slots apart by the tapped
        // item's tray data.
        m_PetClothingTray.BDHScrollItemController.AddOnItemContainerTappedAction(OnTrayItemTapped);
        m_PetHeadAccessoriesTray.BDHScrollItemController.AddOnItemContainerTappedAction(OnTrayItemTapped);
        m_PetNeckAccessoriesTray.BDHScrollItemController.AddOnItemContainerTappedAction(OnTrayItemTapped);
    }

    private void InitializeSelectedItemsDictionary()
    {
        m_SelectedItemDictionary = new Dictionary<GameEnums.eTrayType, List<SelectedItem>>();

        var _IsPetCharacter = InteractiveObjectHelper.HasAttribute(m_CharacterController.Character, GameEnums.eAttributes.DOG);
        // The clothing tray's last argument is the DOG attribute, while head and neck trays pass
        // true.
        PopulateItemDictionary(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY, null, true, _IsPetCharacter);
        PopulateItemDictionary(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY, null, true, true);
        PopulateItemDictionary(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY, null, true, true);
    }

    private void OnTrayItemTapped(BDHItemContainer tappedItemContainer, string itemId)
    {
        // The item's data is cast with as and used unchecked below.
        var _TrayData = tappedItemContainer.ScrollDataItem as BDHScrollDataItem;

        // Locked items open the store instead of changing the character.
        if (IsPackUnlockedForItem(itemId))
        {
            // A new instance is loaded from the tray's prefab path on every tap.
            var _SelectedInteractiveObject = HouseItemLoader.LoadInteractiveObject(tappedItemContainer.m_ItemId, _TrayData.TrayData.GetPrefabPath());
            _SelectedInteractiveObject.Initialize();

            var _CharacterCustomizations = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
            var _BodyPartTrayTypeDictionary = GetCurrentBodyTrayType();
            foreach (var _BodyPart in _SelectedInteractiveObject.GetInteractiveComponent<CharacterCustomizationComponent>().BodyParts)
            {
                // Every body part the item covers updates the highlight of its tray; the indexer
                // throws for a body part with no tray mapping.
                UpdateHighlightedItems(_SelectedInteractiveObject, _BodyPartTrayTypeDictionary[_BodyPart], _CharacterCustomizations);
            }

            var _SelectedCustomizationComponent = _SelectedInteractiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();

            if (_CharacterCustomizations != null && _SelectedCustomizationComponent != null)
            {
                // Tapping a worn item toggles it off: it is removed and the freshly loaded
                // instance is destroyed, as nothing wears it. Otherwise it is swapped into its
                // tray's slot.
                if (_CharacterCustomizations.IsWearingCustomization(_SelectedCustomizationComponent))
                {
                    m_CharacterController.RemoveClothingPiece(_SelectedInteractiveObject, _TrayData.TrayData.GetTrayType());

                    _SelectedInteractiveObject.StartDestruction(true);
                }
                else
                {
                    m_CharacterController.SwapClothingPiece(_SelectedInteractiveObject, _TrayData.TrayData.GetTrayType());
                }
            }

            // Icons refresh and the sound plays even when the customization components were null.
            UpdateSelectedItemIcons();
            AudioManager.Instance.PlaySFX("BDH_MC_ItemON");
        }
        else
        {
            OpenStoreForItem(itemId);
        }
    }

    private void OpenStoreForItem(string itemId)
    {
        // Prefers the biggest pack containing the item; a null or empty id falls back to the
        // general store.
        var _PackId = ApplicationServices.Instance.StoreService.GetBiggestPackIncludingItem(itemId);

        if (!string.IsNullOrEmpty(_PackId))
        {
            // Telemetry uses the pack from PackDefinition and is skipped when none is found; the
            // store opens either way.
            var _Pack = PackDefinition.Instance.GetPackForItem(itemId);
            if (_Pack != null)
            {
                Telemetry.Store_Tapped_Clothing(_Pack.Name);
                Telemetry.Store_Opened("CLOTHING_UPSELL");
            }

            ApplicationServices.Instance.StoreService.OpenStoreToPack(_PackId, _PackId, StoreService.eStoreForcedPopupType.POPUP);
        }
        else
        {
            ApplicationServices.Instance.StoreService.OpenStore(null, StoreService.eStoreForcedPopupType.POPUP);
        }
    }

    private void SeparateHeadAccessories()
    {
        if (m_TempPossibleHeadAccessories == null || m_TempPossibleHeadAccessories.Count == 0)
        {
            return;
        }

        // Walks backward so RemoveAt does not shift items not yet visited. Items missing from the
        // ear-removal table move to eyewear: for [hat in table, glasses not in table], the head
        // list keeps [hat] and eyewear gets [glasses]. Eyewear receives items in reverse order.
        for (var _Index = m_TempPossibleHeadAccessories.Count - 1; _Index >= 0; --_Index)
        {
            var _ContainsKey = PetVirtualMirrorHeadAccessoriesList.PET_HEAD_ACCESSORY_ID_TO_EAR_REMOVAL.ContainsKey(m_TempPossibleHeadAccessories[_Index].WinnableObjectName);
            if (!_ContainsKey)
            {
                m_TempPossibleEyeWearAccessories.Add(m_TempPossibleHeadAccessories[_Index]);
                m_TempPossibleHeadAccessories.RemoveAt(_Index);
            }
        }
    }

    private void SetWinnableToNotNew(string itemId)
    {
        var winnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(itemId);

        // The flag is only written when it is currently set.
        if (winnableObject != null && winnableObject.IsNewItem)
        {
            winnableObject.IsNewItem = false;
        }
    }

    private void SetAllClothingItemsToNotNew()
    {
        SetAllListClothingItemsToNotNew(m_TempPossibleClothes);
        SetAllListClothingItemsToNotNew(m_TempPossibleHeadAccessories);
        SetAllListClothingItemsToNotNew(m_TempPossibleEyeWearAccessories);
        SetAllListClothingItemsToNotNew(m_TempPossibleNeckAccessories);
    }

    private void SetAllListClothingItemsToNotNew(List<WinnableObject> tempList)
    {
        if (tempList != null)
        {
            for (var _Index = 0; _Index < tempList.Count; ++_Index)
            {
                SetWinnableToNotNew(tempList[_Index].WinnableObjectName);
            }
        }
    }

    private void FillTempClothesList()
    {
        if (!m_IsTempClothesListsFilled)
        {
            // Each pool is built only when empty, keeping just the items whose pack is unlocked.
            if (m_TempPossibleClothes == null || m_TempPossibleClothes.Count == 0)
            {
                m_TempPossibleClothes = m_PetClothingTray.TrayData.GetDataList().Where((w) =>
                {
                    return IsPackUnlockedForItem(w.WinnableObjectName);
                }).ToList();
            }

            if (m_TempPossibleNeckAccessories == null || m_TempPossibleNeckAccessories.Count == 0)
            {
                m_TempPossibleNeckAccessories = m_PetNeckAccessoriesTray.TrayData.GetDataList().Where((w) =>
                {
                    return IsPackUnlockedForItem(w.WinnableObjectName);
                }).ToList();
            }

            if (m_TempPossibleHeadAccessories == null || m_TempPossibleHeadAccessories.Count == 0)
            {
                m_TempPossibleHeadAccessories = m_PetHeadAccessoriesTray.TrayData.GetDataList().Where((w) =>
                {
                    return IsPackUnlockedForItem(w.WinnableObjectName);
                }).ToList();
                // The split runs right after the head pool is built, so eyewear is filled only
                // when that pool was rebuilt here.
                SeparateHeadAccessories();
            }

            // Set even when a pool ends up empty, so later calls never retry.
            m_IsTempClothesListsFilled = true;
        }
    }
}
