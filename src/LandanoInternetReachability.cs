/*
 * Polls Unity's internet reachability every frame and calls the registered listeners with the new
 * value only when it differs from the last value seen. The starting value is taken in Initialize,
 * so no call fires for the state at start.
 */
using System;
using UnityEngine;

/// <summary>Whether the internet can be reached, and a call to each listener when that changes.</summary>
public class LandanoInternetReachability : SingletonComponent<LandanoInternetReachability>
{
    private event Action<bool> m_ReachabilityChanged;
    private bool m_WasReachable;

    public bool IsInternetReachable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    protected override void Initialize()
    {
        base.Initialize();
        m_WasReachable = IsInternetReachable;
    }

    public void RegisterCallback(Action<bool> callback)
    {
        m_ReachabilityChanged += callback;
    }

    public void UnRegisterCallback(Action<bool> callback)
    {
        m_ReachabilityChanged -= callback;
    }

    private void Update()
    {
        bool isReachable = IsInternetReachable;
        if (isReachable != m_WasReachable)
        {
            // Stored before the call so each change is reported only once.
            m_WasReachable = isReachable;
            m_ReachabilityChanged?.Invoke(isReachable);
        }
    }
}
