using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide pause: timers that handle it and pausable coroutines stop counting while IsPaused,
/// and registered pausable components are disabled until Resume.
/// </summary>
public class PauseManager : SingletonComponent<PauseManager>
{
    private bool m_IsPaused;
    private List<PausableComponent> m_Listeners = new List<PausableComponent>();

    public bool IsPaused { get { return m_IsPaused; } }

    public void Pause()
    {
        m_IsPaused = true;
        SetListenersEnabled(false);
    }

    public void Resume()
    {
        m_IsPaused = false;
        SetListenersEnabled(true);
    }

    public void UnregisterListener(PausableComponent listener)
    {
        m_Listeners.Remove(listener);
    }

    private void SetListenersEnabled(bool isEnabled)
    {
        foreach (PausableComponent listener in m_Listeners)
        {
            if (listener.Behaviour != null)
                listener.Behaviour.enabled = isEnabled;
        }
    }
}

/// <summary>
/// Wraps a behaviour so the pause manager can disable it during a pause.
/// </summary>
public class PausableComponent
{
    public PausableComponent(MonoBehaviour behaviour)
    {
        Behaviour = behaviour;
    }

    public MonoBehaviour Behaviour { get; private set; }
}
