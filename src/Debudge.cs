using UnityEngine;

/// <summary>
/// Log helper: forwards to the engine log, exceptions as errors.
/// </summary>
public static class Debudge
{
    public static void Log(object message) { Debug.Log(message); }

    public static void LogWarning(object message) { Debug.LogWarning(message); }

    public static void LogError(object message) { Debug.LogError(message); }

    public static void LogException(string message) { Debug.LogError("Exception: " + message); }

    public static void LogException(System.Exception exception) { Debug.LogException(exception); }
}
