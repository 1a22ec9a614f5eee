using System;

/// <summary>
/// Some extension methods for Date and Time operations & conversions
/// </summary>
public static class DateTimeExtensions
{
    /// <summary>
    /// Convert Unix timestamp to classic datetime
    /// </summary>
    /// <param name="unixTime">given unixtime</param>
    /// <returns>classic datetime</returns>
    public static DateTime FromUnixTime(this long unixTime)
    {
        // The result is in UTC. For example, 86400 becomes 1970-01-02 00:00 UTC.
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)unixTime);
    }

    /// <summary>
    /// Convert classic datetime to Unix timestamp
    /// </summary>
    /// <param name="date">classic datetime</param>
    /// <returns>unixtime</returns>
    public static long ToUnixTime(this DateTime date)
    {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // A DateTime whose Kind is not Utc is subtracted as-is, without conversion. Fractional
        // seconds are rounded to the nearest second, for example 1.5 s gives 2.
        return Convert.ToInt64((date - epoch).TotalSeconds);
    }
}
