/*
 * Maps prefab names to resource paths from a serialized list. Init copies the list into a
 * dictionary, and GetPrefabPath normalizes the requested name with
 * BDHSaveManagerHelper.FormatObjectName before looking it up. Until Init has run, the dictionary
 * is empty and every lookup returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThemedItemLoadingService : MonoBehaviour
{
    private const string DEFAULT_PREFABS_PATH = "Prefabs/Gameplay/TrayItems/Furnitures/";
    private const string DEFAULT_BASE_PREFABS_PATH = "/Resources/Prefabs/Gameplay/TrayItems/Furnitures/";

    [Tooltip("Generated, do not manually modify!")]
    [SerializeField, Header("TILS - Auto Generated Components")]
    private List<PrefabData> m_PrefabDatas = new List<PrefabData>();

    [SerializeField, Header("TILS - Parameters")]
    private string m_PrefabsPath = DEFAULT_PREFABS_PATH;

    [SerializeField]
    private string m_BasePrefabsPath = DEFAULT_BASE_PREFABS_PATH;

    private Dictionary<string, PrefabData> m_PrefabDataDictionary = new Dictionary<string, PrefabData>();

    public void Init()
    {
        // Clearing first lets Init be called again without duplicate-key failures from a previous
        // fill.
        m_PrefabDataDictionary.Clear();

        for (int i = 0; i < m_PrefabDatas.Count; i++)
        {
            // Dictionary.Add throws ArgumentException if two entries share a prefab name.
            m_PrefabDataDictionary.Add(m_PrefabDatas[i].m_PrefabName, m_PrefabDatas[i]);
        }
    }

    /// <summary>
    /// Returns null when the normalized name has no entry.
    /// </summary>
    public string GetPrefabPath(string prefabName)
    {
        string objName = BDHSaveManagerHelper.FormatObjectName(prefabName);

        if (m_PrefabDataDictionary.ContainsKey(objName))
        {
            return m_PrefabDataDictionary[objName].m_PrefabPath;
        }

        return null;
    }

    /// <summary>
    /// Serializable so Unity can store the generated name and path pairs in m_PrefabDatas.
    /// </summary>
    [System.Serializable]
    private class PrefabData
    {
        public string m_PrefabName = string.Empty;
        public string m_PrefabPath = string.Empty;

        public PrefabData(string prefabName, string prefabPath)
        {
            m_PrefabName = prefabName;
            m_PrefabPath = prefabPath;
        }
    }
}
