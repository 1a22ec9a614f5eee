/*
 * Loads the JSON configuration from Resources into a hashtable and answers typed lookups from it;
 * the table stays empty until Initialize runs, and because Initialize is declared new, a call
 * through a base Singleton reference does not reach it.
 */
using System.Collections;
using TelraTia;
using TelraTia.JsonUtilities;
using UnityEngine;

/// <summary>
/// App-wide tuning values read from Resources/Configs/Configurations.json; a key that the file
/// does not hold gives the caller's default.
/// </summary>
public class ConfigurationManager : Singleton<ConfigurationManager>
{
    private const string CONFIGURATIONS_PATH = "Configs/Configurations";

    private Hashtable m_Values = new Hashtable();

    public new void Initialize()
    {
        TextAsset file = Resources.Load<TextAsset>(CONFIGURATIONS_PATH);
        // A missing file or JSON that is not an object leaves an empty table, so m_Values is never
        // null.
        m_Values = (file != null ? SolnoLin.jsonDecode(file.text) as Hashtable : null) ?? new Hashtable();
    }

    public bool GetBoolValue(string key, bool defaultValue)
    {
        return m_Values.GetValue(key, defaultValue);
    }

    public int GetIntValue(string key, int defaultValue)
    {
        return m_Values.GetValue(key, defaultValue);
    }

    public float GetFloatValue(string key, float defaultValue)
    {
        return m_Values.GetValue(key, defaultValue);
    }

    public object GetObjectValue(string key)
    {
        // An absent key gives null; no default applies here.
        return m_Values[key];
    }
}
