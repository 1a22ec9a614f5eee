using UnityEngine;

/// <summary>
/// Flurry analytics session. No analytics back end is reached in this build: starting the session
/// only reaches the log.
/// </summary>
public class FlurryTracking : Singleton<FlurryTracking>
{
    public bool IsInitialized { get; private set; }

    public void Initialize(string apiKey)
    {
        IsInitialized = true;
        Debug.Log("[Flurry] Session started for key " + apiKey);
    }
}
