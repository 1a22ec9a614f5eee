using UnityEngine;

/// <summary>
/// Countdown ticked by its owner's Update: counts StartTime seconds down to zero, calling
/// m_OnUpdate on each tick before the last; at zero it stops (or, looping, starts over) and calls
/// m_OnDone, then m_OnTimerDone, so a callback may start it again. With IsHandlingPauseManager set
/// it does not count while PauseManager is paused.
/// </summary>
public class Timer
{
    public delegate void OnDone();
    public delegate void OnUpdate();
    public delegate void OnTimerDone(Timer timer);

    public OnDone m_OnDone;
    public OnUpdate m_OnUpdate;
    public OnTimerDone m_OnTimerDone;

    private float m_StartTime;
    private float m_TimeLeft;
    private bool m_IsStarted;
    private bool m_IsPaused;
    private bool m_Loop;

    public Timer(float startTime = 0f, bool loop = false)
    {
        m_StartTime = startTime;
        m_TimeLeft = startTime;
        m_Loop = loop;
    }

    public bool IsHandlingPauseManager { get; set; }

    /// <summary>
    /// Duration in seconds used by Start, Restart and Reset.
    /// </summary>
    public float StartTime { get { return m_StartTime; } set { m_StartTime = value; } }

    public float TimeLeft { get { return m_TimeLeft; } }

    public float TimeSpent { get { return m_StartTime - m_TimeLeft; } }

    /// <summary>
    /// Share of the duration spent, from 0 to 1; 1 for a zero duration.
    /// </summary>
    public float Ratio { get { return m_StartTime <= 0f ? 1f : Mathf.Clamp01(TimeSpent / m_StartTime); } }

    public bool IsStarted { get { return m_IsStarted; } }

    public bool IsDone { get { return m_TimeLeft <= 0f; } }

    public void Start()
    {
        m_TimeLeft = m_StartTime;
        m_IsStarted = true;
        m_IsPaused = false;
    }

    public void Start(float startTime)
    {
        m_StartTime = startTime;
        Start();
    }

    public void Restart()
    {
        Stop();
        Start();
    }

    public void Stop()
    {
        m_IsStarted = false;
        m_IsPaused = false;
    }

    /// <summary>
    /// Stops the timer and rewinds it to the full duration.
    /// </summary>
    public void Reset()
    {
        Stop();
        m_TimeLeft = m_StartTime;
    }

    public void Pause()
    {
        m_IsPaused = true;
    }

    public void Resume()
    {
        m_IsPaused = false;
    }

    public void Update()
    {
        if (!m_IsStarted || m_IsPaused)
            return;

        if (IsHandlingPauseManager && !PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused)
            return;

        m_TimeLeft -= Time.deltaTime;
        if (m_TimeLeft > 0f)
        {
            if (m_OnUpdate != null)
                m_OnUpdate();
            return;
        }

        m_TimeLeft = 0f;
        if (m_Loop)
            Start();
        else
            m_IsStarted = false;
        if (m_OnDone != null)
            m_OnDone();
        if (m_OnTimerDone != null)
            m_OnTimerDone(this);
    }
}
