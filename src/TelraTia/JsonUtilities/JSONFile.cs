using System;
using System.Collections;
using UnityEngine;

namespace TelraTia.JsonUtilities
{
    /// <summary>
    /// A JSON object read from text, with its top-level values looked up by key.
    /// </summary>
    public class JSONFile : ScriptableObject
    {
        private Hashtable m_Data = new Hashtable();

        /// <summary>
        /// Text that is not a JSON object leaves the file empty.
        /// </summary>
        public void ParseFromString(string json)
        {
            m_Data = SolnoLin.jsonDecode(json) as Hashtable ?? new Hashtable();
        }

        public bool ContainsKey(string key)
        {
            return m_Data.ContainsKey(key);
        }

        public object GetObjectValue(string key, object defaultValue = null)
        {
            return m_Data.ContainsKey(key) ? m_Data[key] : defaultValue;
        }

        public bool GetBoolValue(string key, bool defaultValue = false)
        {
            return m_Data.ContainsKey(key) ? Convert.ToBoolean(m_Data[key]) : defaultValue;
        }

        public string ToJson(bool humanReadable = false)
        {
            return SolnoLin.jsonEncode(m_Data, humanReadable);
        }
    }
}
