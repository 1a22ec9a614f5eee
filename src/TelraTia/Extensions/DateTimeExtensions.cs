/*
 * Date helpers: inclusive range tests, optionally widened by a grace period at both ends, and
 * conversion from milliseconds since the UTC Unix epoch.
 */
using System;

namespace TelraTia.Extensions
{
    public static class DateTimeExtensions
    {

        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static bool IsContainedIn(this DateTime self, DateTime startTime, DateTime endTime)
        {
            // Both ends are inclusive. DateTime comparison uses ticks only, so Kind is not
            // reconciled.
            return self >= startTime && self <= endTime;
        }

        public static bool IsContainedIn(this DateTime self, DateTime startTime, DateTime endTime, TimeSpan gracePeriod)
        {
            startTime -= gracePeriod;
            endTime += gracePeriod;

            return IsContainedIn(self, startTime, endTime);
        }

        public static DateTime MillisecondsFromEpoch(double milliseconds)
        {
            // For example, 86400000 gives exactly one day after the epoch, with Kind Utc.
            return EPOCH.AddMilliseconds(milliseconds);
        }
    }
}
