/*
 * Static front for telemetry that hands each call unchanged to the wrapper singleton, so callers
 * never hold a reference to it. Timed events opened through StartTimedEvent, or through LogEvent
 * with isTimed, are closed by EndTimedEvent under the same event name.
 */
using System.Collections.Generic;

namespace TelraTia.Telemetry
{
    /// <summary>The game's way into telemetry: every call goes to the telemetry wrapper.</summary>
    public static class LandanoTelemetry
    {
        /// <summary>
        /// With isTimed true the event is not logged here but started as a timed event, and it
        /// needs a later EndTimedEvent to be reported.
        /// </summary>
        public static void LogEvent(string eventName, Dictionary<string, string> parameters = null, bool isTimed = false)
        {
            SingletonComponent<LandanoTelemetryWrapper>.Instance.LogEvent(eventName, parameters, isTimed);
        }

        public static void StartTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            SingletonComponent<LandanoTelemetryWrapper>.Instance.StartTimedEvent(eventName, parameters);
        }

        public static void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            SingletonComponent<LandanoTelemetryWrapper>.Instance.EndTimedEvent(eventName, parameters);
        }

        public static void SetUserProperty(string key, string value)
        {
            SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty(key, value);
        }

        public static void UpdateUserProperties()
        {
            SingletonComponent<LandanoTelemetryWrapper>.Instance.UpdateUserProperties();
        }
    }
}
