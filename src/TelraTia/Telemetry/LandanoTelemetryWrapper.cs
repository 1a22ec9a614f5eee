/*
 * Component singleton that builds the telemetry services on its own GameObject and passes the
 * static front's calls to them. Initialize has to run before any call except an untimed LogEvent,
 * because every other method goes through m_Services.
 */
using System.Collections.Generic;
using TelraTia.Telemetry.Services;
using UnityEngine;

namespace TelraTia.Telemetry
{
    /// <summary>
    /// Owns the telemetry services. No analytics back end is reached in this build: events, timed
    /// events and user properties only reach the log.
    /// </summary>
    public class LandanoTelemetryWrapper : SingletonComponent<LandanoTelemetryWrapper>
    {
        private TelemetryServices m_Services;

        protected override void Initialize()
        {
            base.Initialize();
            // The services container is added to the wrapper's GameObject, and the log service is
            // the one service created in it.
            m_Services = gameObject.AddComponent<TelemetryServices>();
            m_Services.CreateService<LogTelemetryService>();
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
        {
            if (isTimed)
            {
                StartTimedEvent(eventName, parameters);
            }
            else
            {
                // Untimed events go straight to the log instead of through the services, in the
                // same format as the log service's lines, e.g. "[Telemetry] level_start {level:
                // 3}".
                Debug.Log("[Telemetry] " + eventName + LogTelemetryService.Format(parameters));
            }
        }

        public void StartTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            m_Services.StartTimedEvent(eventName, parameters);
        }

        public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            m_Services.EndTimedEvent(eventName, parameters);
        }

        public void SetUserProperty(string key, string value)
        {
            m_Services.SetUserProperty(key, value);
        }

        public void UpdateUserProperties()
        {
            m_Services.UpdateUserProperties();
        }
    }
}
