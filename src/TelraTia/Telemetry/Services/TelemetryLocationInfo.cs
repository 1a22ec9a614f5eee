using System;

namespace TelraTia.Telemetry.Services
{
    /// <summary>
    /// Where the player is, as the location service reports it. No location service answers in
    /// this build, so the information never changes.
    /// </summary>
    public static class TelemetryLocationInfo
    {
        public static event Action InfoChanged;
    }
}
