/*
 * Defines per-type settings for contextual trays and a static registry holding one shared instance
 * for each of six tray types. GetTrayData looks an instance up by type, and storage components add
 * and remove themselves from its list over their lifetime. Tabs come from the contextual tray
 * mapping for the type that GetTrayType reports, which subclasses override. The default tab is
 * stored as an index into that tab list, and virtual members give defaults for banner, tabs, label
 * and color ramp paths.
 */
using System.Collections.Generic;
using UnityEngine;

//**********************************************************************
public abstract class ContextualTrayData
{
    /// <summary>
    /// Static and shared, so state such as the default tab index and the registered component list
    /// carries over between every lookup of a type.
    /// </summary>
    private static readonly Dictionary<GameEnums.eContextualTray, ContextualTrayData> m_ContextualTrayDataDictionary = new Dictionary<GameEnums.eContextualTray, ContextualTrayData>
    {
        { GameEnums.eContextualTray.GARDEN_SHED, new GardenShedTrayData() },
        { GameEnums.eContextualTray.HOUSE_DESIGN, new HouseDesignTrayData() },
        { GameEnums.eContextualTray.HOUSE_DECORATIONS, new HouseDecorationTrayData() },
        { GameEnums.eContextualTray.KITCHEN_CABINET, new KitchenCabinetTrayData() },
        { GameEnums.eContextualTray.POOL_STORAGE, new PoolStorageTrayData() },
        { GameEnums.eContextualTray.REFRIGERATOR, new RefrigeratorTrayData() },
    };
    
    private const string ACTIVE_TAB_RAMP_BASE_PATH = "Textures/ContextualTrays/ColorRamps/ActiveTab/";
    private const string INACTIVE_TAB_RAMP_BASE_PATH = "Textures/ContextualTrays/ColorRamps/InactiveTab/";
    private const string SCROLLER_RAMP_BASE_PATH = "Textures/ContextualTrays/ColorRamps/Scroller/";

    /// <summary>
    /// Index into the list returned by GetTabs, not a tab type.
    /// </summary>
    protected int m_DefaultTabIndex = 0;
    public int DefaultTabIndex 
    { 
        get { return m_DefaultTabIndex; }
        set { m_DefaultTabIndex = value; }
    }

    /// <summary>
    /// Storage components of this type currently registered, one entry each.
    /// </summary>
    protected List<ContextualStorageComponent> m_ContextualStorageComponents = new List<ContextualStorageComponent>();
    public List<ContextualStorageComponent> ContextualStorageComponents { get { return m_ContextualStorageComponents; } }

    // Sometimes we have a single tray with multiple panels which contain one set of tabs
    public virtual bool HideTabs { get { return false; } }
    /// <summary>
    /// By default tabs are shown and the label is hidden unless a subclass overrides.
    /// </summary>
    public virtual bool HideLabel { get { return true; } }

    //------------------------------------------------------------------
    public static ContextualTrayData GetTrayData(GameEnums.eContextualTray trayType)
    {
        ContextualTrayData trayData = null;
        // TryGetValue leaves trayData null for NONE or any type missing from the registry, so
        // callers check for null.
        m_ContextualTrayDataDictionary.TryGetValue(trayType, out trayData);

        return trayData;
    }

    //------------------------------------------------------------------
    public List<GameEnums.eTrayType> GetTabs()
    {
        // Read from the mapping on every call, keyed by the subclass's GetTrayType.
        return ApplicationServices.Instance.ScriptableObjectAccessService.ContextualTrayMapping.GetAssociatedTabs(GetTrayType());
    }

    //------------------------------------------------------------------
    public virtual GameEnums.eContextualTray GetTrayType()
    {
        // Base value; each registered subclass returns its own type.
        return GameEnums.eContextualTray.NONE;
    }

    //------------------------------------------------------------------
    public virtual string GetBannerSpriteName()
    {
        return string.Empty;
    }

    //------------------------------------------------------------------
    public virtual GameEnums.eTrayType GetDefaultTabToOpen()
    {
        List<GameEnums.eTrayType> tabMappingList = GetTabs();
        // Maps the stored index to a tab: tabs [A, B, C] with index 2 give C, and a null tab list
        // gives NONE.
        return (tabMappingList != null) ? tabMappingList[m_DefaultTabIndex] : GameEnums.eTrayType.NONE;
    }

    //------------------------------------------------------------------
    public virtual void SetDefaultTabToOpen(GameEnums.eTrayType trayType)
    {
        List<GameEnums.eTrayType> tabMappingList = GetTabs();
        // Types not in the tab list leave the index unchanged; with tabs [A, B, C],
        // SetDefaultTabToOpen(B) stores 1.
        if (tabMappingList != null && tabMappingList.Contains(trayType))
        {
            m_DefaultTabIndex = tabMappingList.IndexOf(trayType);
        }
    }

    //------------------------------------------------------------------
    /// <summary>
    /// Color Ramp Path For Active Tab Icon Buttons
    /// </summary>
    /// <returns>The tab color ramp path.</returns>
    public virtual string GetActiveTabColorRampPath()
    {
        return ACTIVE_TAB_RAMP_BASE_PATH;
    }

    //------------------------------------------------------------------
    /// <summary>
    /// Color Ramp Path For Inactive Tab Icon Buttons
    /// </summary>
    /// <returns>The tab color ramp path.</returns>
    public virtual string GetInactiveTabColorRampPath()
    {
        return INACTIVE_TAB_RAMP_BASE_PATH;
    }

    //------------------------------------------------------------------
    public virtual string GetScrollerColorRampPath()
    {
        return SCROLLER_RAMP_BASE_PATH;
    }

    //------------------------------------------------------------------
    public virtual bool SetBannerText(LocalizedText localizedText)
    {
        //TO OVERRIDE
        return false;
    }

    //------------------------------------------------------------------
    public virtual void AddContextualStorageComponent(ContextualStorageComponent contextualStorageComponent)
    {
        // Duplicates are ignored, so repeated registration keeps one entry.
        if (!m_ContextualStorageComponents.Contains(contextualStorageComponent))
        {
            m_ContextualStorageComponents.Add(contextualStorageComponent);
        }
    }

    //------------------------------------------------------------------
    public virtual void RemoveContextualStorageComponent(ContextualStorageComponent contextualStorageComponent)
    {
        // Removing a component that is not registered does nothing.
        if (m_ContextualStorageComponents.Contains(contextualStorageComponent))
        {
            m_ContextualStorageComponents.Remove(contextualStorageComponent);
        }
    }
}
