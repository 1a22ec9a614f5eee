/*
 * Returns the validated local time, falling back to the device clock when the validated year is
 * earlier than 2018.
 */
using System;
using TelraTia.Utilities;

public static class ValidatedTimeHelper
{
    const int DEFAULT_YEAR = 2018;
    public static DateTime CurrentTime
    {
        get
        {
            return (ValidatedTime.LocalTime.Year < DEFAULT_YEAR) ? DateTime.Now : ValidatedTime.LocalTime;
        }
    }
}
