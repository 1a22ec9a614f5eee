/*
 * Describes each tray type through a shared descriptor object kept in one of two static tables
 * keyed by tray type. GetTrayData looks in TrayData's table, then falls back to TabTrayData's
 * table, and returns null if neither has the type. Virtual members supply defaults (empty paths,
 * NONE styles, no interactive object) that subclasses override, and data lists come from the
 * winnable object manager service by tray type. TabTrayData adds tab appearance, resolves its
 * contextual tray through the mapping asset, and narrows its data list for FTUX. Because
 * descriptors are shared, per-type state such as LastKnowPositionIndex persists across every tray
 * showing that type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class TabTrayData : TrayData
{
    /// <summary>
    /// Holds one shared instance per tab tray type, created when the class is first used. Every
    /// lookup returns the same object, so state stored on it persists across trays of that type.
    /// </summary>
    private readonly static Dictionary <GameEnums.eTrayType,TabTrayData> m_TrayTabDataDictionary = new Dictionary<GameEnums.eTrayType, TabTrayData>()
    {
        {GameEnums.eTrayType.PRODUCE, new ProduceTrayData()},
        {GameEnums.eTrayType.GARDEN_TOOLS, new GardenToolsTrayData()},
        {GameEnums.eTrayType.CROP_SEEDS, new CropSeedTrayData()},
        {GameEnums.eTrayType.FLOWER_SEEDS, new FlowerSeedTrayData()},
        {GameEnums.eTrayType.TREE_SEEDS, new TreeSeedTrayData()},
        {GameEnums.eTrayType.KITCHEN_TOOLS, new KitchenToolTrayData()},
        {GameEnums.eTrayType.TEXTURE_TRAY, new TextureTrayData()},
        {GameEnums.eTrayType.COLOR_TRAY, new ColorTrayData()},
        {GameEnums.eTrayType.DECORATIONS, new DecorationTrayData()},
        {GameEnums.eTrayType.PET_TOYS, new PetToysTrayData()},
        {GameEnums.eTrayType.PROPS, new PropTrayData()},
        {GameEnums.eTrayType.FLOWERS_AND_VASES, new FlowerAndVaseTrayData()},
        {GameEnums.eTrayType.POOL, new PoolTrayData()},
    };

    public virtual bool IsLoopable
    {
        get
        {
            return false;
        }
    }

    public virtual bool ReorderZeroQuantityItems
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// the path the tab bg texture
    /// </summary>
    public virtual string PatternPath
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns null for types not in the table.
    /// </summary>
    public static TabTrayData GetTabTrayData(GameEnums.eTrayType trayType)
    {
        TabTrayData trayTabData = null;
        m_TrayTabDataDictionary.TryGetValue(trayType, out trayTabData);
        return trayTabData;
    }

    public virtual GameEnums.eContextualTrayStyle GetContextualTrayStyle()
    {
        return GameEnums.eContextualTrayStyle.NONE;
    }

    /// <summary>
    /// the localized key name of the tab. See <see cref="EliteLocalizedText"/>
    /// </summary>
    public virtual string GetTabNameLocalizedKey()
    {
        return string.Empty;
    }

    /// <summary>
    /// The sprite of the tab button icon
    /// </summary>
    public virtual string GetTabIconSprite()
    {
        return string.Empty;
    }

    /// <summary>
    /// the item container prefab path
    /// </summary>
    public virtual string GetItemContainerVisualPrefabPath()
    {
        return string.Empty;
    }

    /// <summary>
    /// Non-virtual wrapper; subclasses change its result by overriding PatternPath.
    /// </summary>
    public string GetTrayPatternTexturePath()
    {
        return PatternPath;
    }

    public GameEnums.eContextualTray GetRelatedContextualTray()
    {
        // Resolves through the contextual tray mapping asset, whose Init must already have run. An
        // unmapped tray type yields that lookup's default value.
        return ApplicationServices.Instance.ScriptableObjectAccessService.ContextualTrayMapping.GetContextualTray(GetTrayType());
    }

    public override List<WinnableObject> GetFTUXDataList()
    {
        // base.GetDataList calls TrayData's version directly, so a subclass override of
        // GetDataList is not used here.
        List<WinnableObject> dataList = base.GetDataList();
        List<string> itemsToShow = GameServices.Instance.FTUXService.GetItemsToShowForFTUXTray();
        // An empty list means no filtering. Example: data A, B and C with items to show [B] leaves
        // [B]; RemoveAll edits the list in place.
        if (itemsToShow.Count > 0)
        {
            dataList.RemoveAll(x => !itemsToShow.Contains(x.WinnableObjectName));
        }
        return dataList;
    }
}

public abstract class TrayData
{
    private const string PREFAB_PATH = "";
    private const string ICON_PATH = "";

    /// <summary>
    /// Maps non-tab tray types, each to one shared instance. GetTrayData checks this table before
    /// the tab table.
    /// </summary>
    private static readonly Dictionary<GameEnums.eTrayType, TrayData> m_TrayDataDictionary = new Dictionary<GameEnums.eTrayType, TrayData>()
    {
        {GameEnums.eTrayType.CHARACTER_TRAY, new CharacterTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY, new RalvovikAccessoriesTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY, new RalvovikTopsTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY, new RalvovikBottomsTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY, new RalvovikShoesTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY, new KenAccessoriesTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY, new KenTopsTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY, new KenBottomsTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY, new KenShoesTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY, new RalvovikHairsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY, new RalvovikPrimaryColorsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY, new RalvovikSecondaryColorsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY, new KenHairsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY, new ChelseaHairsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY, new DaisyHairsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY, new NikkiHairsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY, new ReneeHairsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY, new SkipperHairsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY, new StacieHairsTrayData()},
        {GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY, new TeresaHairsTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY, new CharacterHatsTrayData()},
        {GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY, new KenCharacterHatsTrayData()},
        {GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY, new PetsClothingTrayData(true)},
        {GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY, new PetsHeadAccessoriesTrayData()},
        {GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY, new PetsNeckAccessoriesTrayData()},
    };

    /// <summary>
    /// Stays -1 until a tray hide or reinitialization saves the selected index.
    /// </summary>
    protected int m_LastKnowPositionIndex = -1;
    
    public int LastKnowPositionIndex
    {
        get { return m_LastKnowPositionIndex; }
        set { m_LastKnowPositionIndex = value; }
    }

    public static TrayData GetTrayData(GameEnums.eTrayType trayType)
    {
        // A type in neither table yields null, so callers must handle a missing entry.
        if (TrayData.m_TrayDataDictionary.ContainsKey(trayType))
        {
            return TrayData.m_TrayDataDictionary[trayType];
        }
        else
        {
            return TabTrayData.GetTabTrayData(trayType);
        }        
    }

    public virtual GameEnums.eTrayStyle GetTrayStyle()
    {
        return GameEnums.eTrayStyle.NONE;
    }

    public virtual string GetPrefabPath()
    {
        return string.Empty;
    }

    public virtual string GetIconPath(string itemName)
    {
        // Forms the Resources path that CreateVisual loads from.
        return TrayData.ICON_PATH + itemName;
    }

    public virtual GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.NONE;
    }

    //Data
    public virtual List<WinnableObject> GetDataList()
    {
        // Default data source: the winnable objects the manager service holds for this tray type.
        return ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObjects(GetTrayType());
    }
    
    //Behaviour
    public virtual InteractiveObject CreateInteractiveObject(string itemID)
    {
        // The base behaviour plays a snap sound and creates nothing; subclasses that spawn objects
        // override it.
        AudioManager.Instance.PlaySFX("BDH_UI_TabFingerSnap", false, 0, 1);
        return null;
    }

    public virtual ItemDataHolder CreateVisual(ItemDataHolder genericDataHolder, string itemID)
    {
        ItemDataHolder visualDataHolder = null;
        // Loads the prefab at GetIconPath(itemID). A missing resource returns null rather than
        // throwing.
        ItemDataHolder genericIconDataHolder = UnityEngine.Resources.Load<ItemDataHolder>(GetIconPath(itemID));
        if (genericIconDataHolder != null)
        {
            // Each item gets its own instantiated copy, renamed to the item ID.
            visualDataHolder = UnityEngine.Object.Instantiate(genericIconDataHolder);
            visualDataHolder.gameObject.name = itemID;
        }
        return visualDataHolder;
    }

    public virtual ItemDataHolder CreateGiftPayoffVisual(string itemID)
    {        
        return null;
    }

    public virtual ItemDataHolder GetGenericItemDataHolderResource()
    {
        return null;
    }

    public virtual void TryApplyVisualOffset(ItemDataHolder itemDataHolder)
    {
    }

    public virtual void TryApplyLockIconOffset(ItemDataHolder itemDataHolder)
    {
    }

    public virtual List<WinnableObject> GetWinnableObjectsToRevealInNextPayoff()
    {
        // Delegates to the manager service by tray type.
        return ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObjectsToRevealInNextPayoff(GetTrayType());
    }

    public virtual List<WinnableObject> GetFTUXDataList()
    {
        // TabTrayData overrides this to filter by the FTUX item list; TrayData's default returns
        // the full data list.
        return GetDataList();
    }
}
