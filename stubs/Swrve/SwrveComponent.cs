// Stands in for the Swrve SDK's SwrveComponent (engagement and messaging). It keeps nothing and
// sends nothing: initialising writes to the engine log, and the initialised callback fires once
// initialisation is done, on the next engine frame.
using System;
using UnityEngine;

public class SwrveComponent : MonoBehaviour
{
    public static Action m_OnSwrveInitialized;

    private static SwrveComponent s_Instance;

    private bool m_Initializing;

    public static SwrveComponent Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject host = new GameObject("SwrveComponent");
                DontDestroyOnLoad(host);
                s_Instance = host.AddComponent<SwrveComponent>();
            }
            return s_Instance;
        }
    }

    public void Initialize()
    {
        Debug.Log("[Swrve] Initialize");
        m_Initializing = true;
    }

    private void Update()
    {
        if (m_Initializing)
        {
            m_Initializing = false;
            Debug.Log("[Swrve] Initialized");
            m_OnSwrveInitialized?.Invoke();
        }
    }
}
