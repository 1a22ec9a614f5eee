/*
 * Contract that each telemetry back end implements as a component: a name, timed-event calls and
 * user-property calls. LogTelemetryService is the back end the wrapper creates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Telemetry.Services
{
    /// <summary>One telemetry back end under TelemetryServices.</summary>
    public abstract class TelemetryService : MonoBehaviour
    {
        public abstract string Name { get; }

        public abstract void StartTimedEvent(string eventName, Dictionary<string, string> parameters);

        public abstract void EndTimedEvent(string eventName, Dictionary<string, string> parameters);

        public abstract void SetUserProperty(string key, string value);

        public abstract void RemoveUserProperty(string key);

        public abstract void UpdateUserProperties();
    }
}
