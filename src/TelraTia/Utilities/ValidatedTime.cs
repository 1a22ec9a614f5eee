using System;

namespace TelraTia.Utilities
{
    /// <summary>
    /// The time checked against a time server. No time server is reached in this build, so the
    /// time is never trusted and the local time is the device's.
    /// </summary>
    public class ValidatedTime : SingletonComponent<ValidatedTime>
    {
        public static bool IsTrusted
        {
            get { return false; }
        }

        public static DateTime LocalTime
        {
            get { return DateTime.Now; }
        }
    }
}
