using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide pause: timers that handle it and pausable coroutines stop counting while IsPaused,
/// and registered pausable components are told to pause (IPausable.OnPause) until Resume.
/// </summary>
public class PauseManager : SingletonComponent<PauseManager>
{
    private bool m_IsPaused;
    private List<PausableComponent> m_Listeners = new List<PausableComponent>();

    public bool IsPaused { get { return m_IsPaused; } }

    public void Pause()
    {
        m_IsPaused = true;
        SetListenersPaused(true);
    }

    public void Resume()
    {
        m_IsPaused = false;
        SetListenersPaused(false);
    }

    internal void RegisterListener(PausableComponent listener)
    {
        m_Listeners.Add(listener);
    }

    public void UnregisterListener(PausableComponent listener)
    {
        m_Listeners.Remove(listener);
    }

    private void SetListenersPaused(bool isPaused)
    {
        foreach (PausableComponent listener in m_Listeners)
        {
            IPausable pausable = listener.Behaviour != null ? listener.Behaviour as IPausable : null;
            if (pausable == null)
                continue;
            if (isPaused)
                pausable.OnPause();
            else
                pausable.OnResume();
        }
    }
}

/// <summary>
/// Wraps an IPausable behaviour so the pause manager can pause and resume it; it registers itself
/// on creation.
/// </summary>
public class PausableComponent
{
    public PausableComponent(MonoBehaviour behaviour)
    {
        Behaviour = behaviour;
        PauseManager.Instance.RegisterListener(this);
    }

    public MonoBehaviour Behaviour { get; private set; }
}
