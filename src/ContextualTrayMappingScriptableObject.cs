/*
 * Holds a designer-edited list that links each contextual tray to its tab tray types, and builds
 * two lookup maps from it: tray to tabs, and tab back to tray. Init must be called once before
 * either lookup, since both maps start empty; ScriptableObjectAccessService.Init does this.
 * GetAssociatedTabs returns one reused list, so its contents change on the next call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ContextualTrayMapping", menuName = "ScriptableObjects/Barbie/ContextualTrayMapping")]
public class ContextualTrayMappingScriptableObject : ScriptableObject 
{
    [System.Serializable]
    public class ContextualTrayMapEntry
    {
        public GameEnums.eContextualTray m_ContextualTray;
        public List<GameEnums.eTrayType> m_TrayTabs;
    }

    [SerializeField]
    protected List<ContextualTrayMapEntry> m_ContextualTrayMapping;

    /// <summary>
    /// Filled by Init. The tab-list values are the serialized lists themselves.
    /// </summary>
    private Dictionary<GameEnums.eContextualTray, List<GameEnums.eTrayType>> m_TrayToTabMap = new Dictionary<GameEnums.eContextualTray, List<GameEnums.eTrayType>>();
    private Dictionary<GameEnums.eTrayType, GameEnums.eContextualTray> m_TabToTrayMap = new Dictionary<GameEnums.eTrayType, GameEnums.eContextualTray>();
    /// <summary>
    /// Shared result buffer for GetAssociatedTabs, reused so each call does not allocate a new
    /// list.
    /// </summary>
    private List<GameEnums.eTrayType> m_SearchList = new List<GameEnums.eTrayType>();

    protected void OnDestroy()
    {
        if (m_TrayToTabMap != null)
        {
            m_TrayToTabMap.Clear();
            m_TrayToTabMap = null;
        }

        if (m_TabToTrayMap != null)
        {
            m_TabToTrayMap.Clear();
            m_TabToTrayMap = null;
        }

        if (m_SearchList != null)
        {
            m_SearchList.Clear();
            m_SearchList = null;
        }
    }

    public void Init()
    {
        // Dictionary.Add throws on a repeated key. So each contextual tray may appear in one entry
        // only, each tab may belong to at most one tray, and a second Init call throws as well.
        for (int i = 0; i < m_ContextualTrayMapping.Count; i++)
        {
            ContextualTrayMapEntry entry = m_ContextualTrayMapping[i];
            m_TrayToTabMap.Add(entry.m_ContextualTray, entry.m_TrayTabs);
            for (int j = 0; j < entry.m_TrayTabs.Count; j++)
            {
                m_TabToTrayMap.Add(entry.m_TrayTabs[j], entry.m_ContextualTray);
            }
        }
    }

    public GameEnums.eContextualTray GetContextualTray(GameEnums.eTrayType trayType)
    {
        GameEnums.eContextualTray returnValue = GameEnums.eContextualTray.NONE;
        // For a tab missing from the map, TryGetValue sets returnValue to the enum's default
        // value, overwriting the NONE initializer.
        m_TabToTrayMap.TryGetValue(trayType, out returnValue);
        return returnValue;
    }

    public List<GameEnums.eTrayType> GetAssociatedTabs(GameEnums.eContextualTray contextualTray)
    {
        // Copying into the buffer keeps callers from editing the map's own list. A caller that
        // needs the result after another call must copy it first.
        m_SearchList.Clear();
        List<GameEnums.eTrayType> returnValue = null;
        if (m_TrayToTabMap.TryGetValue(contextualTray, out returnValue))
        {
            m_SearchList.AddRange(returnValue);
        }
        // An unmapped tray yields an empty list, not null.
        return m_SearchList;
    }
}                                                                       
