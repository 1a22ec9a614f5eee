/*
 * Telemetry back end that writes to the Unity log. It records each open timed event's start time
 * by name, so that EndTimedEvent can report how long it ran. It holds user properties in memory
 * until UpdateUserProperties prints them all at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TelraTia.Telemetry.Services
{
    /// <summary>The telemetry back end of this build: it writes what it receives to the log.</summary>
    public class LogTelemetryService : TelemetryService
    {
        private readonly Dictionary<string, string> m_UserProperties = new Dictionary<string, string>();
        private readonly Dictionary<string, float> m_TimedEventStarts = new Dictionary<string, float>();

        public override string Name
        {
            get { return "LogTelemetryService"; }
        }

        public static string Format(Dictionary<string, string> parameters)
        {
            // Null or empty parameters give an empty string; otherwise a leading space and braces
            // around the pairs in the dictionary's enumeration order, e.g. " {a: 1, b: 2}".
            return parameters == null || parameters.Count == 0 ? string.Empty : " {" + string.Join(", ", parameters.Select(kvp => kvp.Key + ": " + kvp.Value)) + "}";
        }

        public override void StartTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            // Starting an event that is already open replaces its start time, so the reported span
            // counts from the latest start.
            m_TimedEventStarts[eventName] = Time.realtimeSinceStartup;
            Debug.Log("[Telemetry] Started " + eventName + Format(parameters));
        }

        public override void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            float start;
            // An end with no matching start logs nothing, and removing the entry keeps a second
            // end silent. Real time since startup keeps counting when the time scale is zero, e.g.
            // a start at 12.5 and an end at 20 log "after 7.5 s".
            if (m_TimedEventStarts.TryGetValue(eventName, out start))
            {
                m_TimedEventStarts.Remove(eventName);
                Debug.Log("[Telemetry] Ended " + eventName + " after " + (Time.realtimeSinceStartup - start) + " s" + Format(parameters));
            }
        }

        public override void SetUserProperty(string key, string value)
        {
            // Setting an existing key overwrites it, and nothing is logged until
            // UpdateUserProperties.
            m_UserProperties[key] = value;
        }

        public override void RemoveUserProperty(string key)
        {
            m_UserProperties.Remove(key);
        }

        public override void UpdateUserProperties()
        {
            Debug.Log("[Telemetry] User properties" + Format(m_UserProperties));
        }
    }
}
