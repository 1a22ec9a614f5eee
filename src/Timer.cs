using UnityEngine;

/// <summary>
/// Countdown ticked by its owner's Update: counts StartTime seconds down to zero, then stops and
/// calls m_OnDone (stopped first, so the callback may start it again). With
/// IsHandlingPauseManager set it does not count while PauseManager is paused.
/// </summary>
public class Timer
{
    public delegate void OnDone();

    public OnDone m_OnDone;

    private float m_StartTime;
    private float m_TimeLeft;
    private bool m_IsStarted;
    private bool m_IsPaused;

    public Timer(float startTime = 0f, bool isHandlingPauseManager = true)
    {
        m_StartTime = startTime;
        m_TimeLeft = startTime;
        IsHandlingPauseManager = isHandlingPauseManager;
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
        if (m_TimeLeft <= 0f)
        {
            m_TimeLeft = 0f;
            m_IsStarted = false;
            if (m_OnDone != null)
                m_OnDone();
        }
    }
}
