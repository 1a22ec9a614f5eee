// Stands in for the Vungle ads SDK (the global Vungle class and AdFinishedEventArgs). It
// initialises, but no ad ever loads or fills: each load reports its placement as not playable
// and the request as failed for want of an ad, and so does each play. Its answers come on the
// next engine frame, as an SDK's callbacks do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; private set; }
}

public static class Vungle
{
    private const string NO_AD = "No ad available";

    public static event Action onInitializeEvent;
    public static event Action<string> OnPlayAdEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string> onLogEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string, string> OnAdFailedEvent;

    public static void init(string appId, string[] placements)
    {
        VungleCallbacks.Post(() => onInitializeEvent?.Invoke());
    }

    public static bool isAdvertAvailable(string placementID)
    {
        return false;
    }

    public static void loadAd(string placementID)
    {
        VungleCallbacks.Post(() =>
        {
            adPlayableEvent?.Invoke(placementID, false);
            OnAdFailedEvent?.Invoke(placementID, NO_AD);
        });
    }

    public static void playAd(string placementID)
    {
        VungleCallbacks.Post(() => OnAdFailedEvent?.Invoke(placementID, NO_AD));
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }

    /// <summary>Runs the SDK's answers on the next engine frame.</summary>
    private class VungleCallbacks : MonoBehaviour
    {
        private static VungleCallbacks s_Instance;
        private readonly Queue<Action> m_Pending = new Queue<Action>();

        internal static void Post(Action callback)
        {
            if (s_Instance == null)
            {
                GameObject host = new GameObject("VungleManager");
                DontDestroyOnLoad(host);
                s_Instance = host.AddComponent<VungleCallbacks>();
            }
            s_Instance.m_Pending.Enqueue(callback);
        }

        private void Update()
        {
            for (int count = m_Pending.Count; count > 0; count--)
            {
                m_Pending.Dequeue()();
            }
        }
    }
}
