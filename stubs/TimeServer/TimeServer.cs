// Stands in for the time server that the validated time asks for the time. No time server can be had here, so it
// answers with this machine's clock, in UTC as a server would.
using System;

public static class TimeServer
{
    public static void RequestTime(Action<DateTime> onAnswer)
    {
        onAnswer(DateTime.UtcNow);
    }
}
