/// Purpose: A timer for showing the countdown before the next daily gift.

using UnityEngine;
using System;

/// <summary>
/// Shows an HH:MM:SS countdown to the next daily gift, refreshed each interval through a Timer
/// ticked from Update. Each refresh writes the text to both the label and its shadow. It then
/// either reports the countdown done and stops the timer, or starts the timer again. Initialize
/// must run first to store the callback and hook the refresh. While ValidatedTime is not trusted,
/// the panel is hidden and nothing updates.
/// </summary>
public class DailyGiftTimer : MonoBehaviour
{
  private const float TIMER_UPDATE_TIME = 1f;
  [SerializeField] protected BoundedText m_TimerText;
  [SerializeField] protected BoundedText m_TimerTextShadow;
  [SerializeField] protected EliteUIPanel m_Panel;

  /// <summary>
  /// RefreshTime starts this timer again after each refresh until the gift is available.
  /// </summary>
  private Timer m_UpdateTimer = new Timer(TIMER_UPDATE_TIME, false);

  private Action m_OnCountdownDone;

  protected void OnDestroy()
  {
    m_OnCountdownDone = null;
    m_UpdateTimer.m_OnDone = null;
  }

  protected void Update()
  {
    m_UpdateTimer.Update();
  }

  public void Initialize(Action onCountdownDone)
  {
    m_OnCountdownDone = onCountdownDone;
    m_UpdateTimer.m_OnDone += RefreshTime;
    if (IsTimerEnabled())
    {
      ShowPanel();
    }
  }

  public void ShowPanel()
  {
    if (IsTimerEnabled())
    {
      m_Panel.Show(false, true);
      RefreshTime();
    }
  }
  
  public void HidePanel()
  {
    m_Panel.Hide(false, true);
  }

  public void Pause()
  {
    m_UpdateTimer.Pause();
  }

  public void Resume()
  {
    m_UpdateTimer.Resume();
  }

  protected bool IsTimerEnabled()
  {
    // The check also hides the panel whenever time is untrusted, so every caller gets that side
    // effect.
    bool isValidatedTime = TelraTia.Utilities.ValidatedTime.IsTrusted;
    if (!isValidatedTime) // Disable countdown if time's not validated yet.
    {
      HidePanel();
    }
    return isValidatedTime;
  }

  private void RefreshTime()
  {
    if (IsTimerEnabled())
    {
      TimeSpan timeLeftToNextGift = DailyGiftManager.GetTimeLeftToNextGift();
      // For 3 h 5 min 9 s left, this gives 03:05:09.
      string countdownText = string.Format("{0:D2}:{1:D2}:{2:D2}", timeLeftToNextGift.Hours, timeLeftToNextGift.Minutes, timeLeftToNextGift.Seconds);
      m_TimerText.UpdateText(countdownText);
      m_TimerTextShadow.UpdateText(countdownText);

      bool shouldShowDailyGift = DailyGiftManager.ShouldShowDailyGift();
      if (shouldShowDailyGift)
      {
        m_OnCountdownDone?.Invoke();
        // Stopping here ends the refresh loop; otherwise Start below schedules the next refresh.
        m_UpdateTimer.Stop();
      }
      else
      {
        m_UpdateTimer.Start();
      }
    }
  }
}
