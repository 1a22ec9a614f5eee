using System;

/// <summary>Calls a callback only when something listens to it.</summary>
public static class AdExtensions
{
    public static void SafeInvoke<T>(Action<T> callback, T argument)
    {
        if (callback != null)
        {
            callback(argument);
        }
    }
}
