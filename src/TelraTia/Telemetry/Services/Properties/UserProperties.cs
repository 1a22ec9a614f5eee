/*
 * Stores each user property as a function. A property set by value always returns that value,
 * while one set by function is evaluated again on each Get or KeyValuePairs read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Telemetry.Services.Properties
{
    /// <summary>The user properties sent with telemetry; a property may be a value or read anew on each use.</summary>
    public class UserProperties
    {
        private readonly Dictionary<string, Func<string>> m_Properties = new Dictionary<string, Func<string>>();

        public IDictionary<string, string> KeyValuePairs
        {
            get
            {
                // Builds a new dictionary on every read by calling each function, so the result is
                // a snapshot and editing it leaves the properties unchanged.
                Dictionary<string, string> pairs = new Dictionary<string, string>();
                foreach (KeyValuePair<string, Func<string>> kvp in m_Properties)
                {
                    pairs[kvp.Key] = kvp.Value();
                }
                return pairs;
            }
        }

        public void LoadDefaults()
        {
            Set("app_version", Application.version);
            Set("platform", Application.platform.ToString());
            // The language is read through the localization manager on each use, so it follows
            // later language changes; that manager only has to exist when the property is read.
            Set("language", () => LocalizationManager.Instance.Language);
        }

        public string Get(string key)
        {
            Func<string> value;
            // An unknown key returns null instead of throwing.
            return m_Properties.TryGetValue(key, out value) ? value() : null;
        }

        public void Set(string key, string value)
        {
            // The value is captured once, and setting the same key again replaces the earlier
            // entry.
            m_Properties[key] = () => value;
        }

        public void Set(string key, Func<string> value)
        {
            m_Properties[key] = value;
        }

        public void Remove(string key)
        {
            m_Properties.Remove(key);
        }
    }
}
