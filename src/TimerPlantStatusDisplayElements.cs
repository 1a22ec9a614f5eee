/*
 * Shows the time left until a soil's plant ripens as two-digit hour, minute and second texts. A
 * Timer ticked from Update refreshes them and re-arms itself at TIMER_UPDATE_INTERVAL while the
 * element is shown. Show resets the texts, fills them at once, picks the normal or watered
 * background and starts the timer, and Hide stops it. Growth data is looked up by the owning
 * display's attached soil id on each refresh, so Initialize must have supplied that display before
 * Show. Subclasses replace the text, reset and background steps through the three virtual methods.
 */
using System;
using UnityEngine;

public class TimerPlantStatusDisplayElements : PlantStatusDisplayElement
{
    private const string INITIAL_DIGITS_STRING = "00";
    /// <summary>
    /// Hours are clamped to this value so the hour text never exceeds two digits.
    /// </summary>
    private const int MAX_HOURS_AMOUNT = 99;

    private const string ZERO_DIGIT_STRING_PREFIX = "0";
    private const int FIRST_DOUBLE_DIGIT_NUMBER = 10;

    private const float TIMER_UPDATE_INTERVAL = 0.25f;

    [SerializeField]
    [Header("TimerPlantStatusDisplayElements - Components")]
    private TextMesh m_HoursTextMesh;
    [SerializeField]
    private TextMesh m_MinutesTextMesh;
    [SerializeField]
    private TextMesh m_SecondsTextMesh;
    [SerializeField]
    private AlriLix m_NormalBackgroundSprite;
    [SerializeField]
    private AlriLix m_WateredStateBackgroundSprite;

    private string m_CurrentHoursText;
    private string m_CurrentMinutesText;
    private string m_CurrentSecondsText;

    /// <summary>
    /// Created with the field so Update can tick it even before Initialize, which only adds pause
    /// handling and the callback.
    /// </summary>
    protected Timer m_UpdateTimer = new Timer(TIMER_UPDATE_INTERVAL, false);

    protected override void Update()
    {
        base.Update();
        m_UpdateTimer.Update();
    }

    public override void Initialize(PlantStatusInGameDisplay displayObject)
    {
        base.Initialize(displayObject);
        m_UpdateTimer.IsHandlingPauseManager = true;
        // Assigned with = rather than +=, so repeated Initialize calls leave a single callback.
        m_UpdateTimer.m_OnDone = OnUpdateTimerDone;
    }

    public override void CleanUp()
    {
        base.CleanUp();
        if (m_UpdateTimer != null)
        {
            m_UpdateTimer.Stop();
            m_UpdateTimer.m_OnDone = null;
        }
    }

    public override void Show(bool snap = false)
    {
        base.Show(snap);
        // The texts are reset to 00 first so the cached strings match the meshes, and
        // UpdateDisplayElement then fills in real values; it may call Hide if the soil has no
        // plant.
        ResetTimerDisplay();
        UpdateDisplayElement();
        UpdateBackgroundSprite();
        m_UpdateTimer.Start();
    }

    public override void Hide(bool snap = false)
    {
        base.Hide(snap);
        m_UpdateTimer.Stop();
    }

    protected void OnUpdateTimerDone()
    {
        // While shown, each completion refreshes and restarts the timer; once hidden the chain
        // ends because Restart is no longer called.
        if (m_IsShown)
        {
            UpdateDisplayElement();
            m_UpdateTimer.Restart();
        }
    }

    protected virtual void UpdateDisplayElement()
    {
        GrowthData growthData = ApplicationServices.Instance.PlantEvolutionService.GetGrowthData(m_PlantStatusInGameDisplay.AttachedSoilId);
        if (growthData != null && growthData.PlantGrowthData.HasPlant)
        {
            TimeSpan timeUntilRipeState = growthData.PlantGrowthData.GetTimeUntilRipeState;

            // TotalHours folds days into the hour count: 1 day 2 h 5 m 7 s gives 26.08, shown as
            // 26 with minutes 05 and seconds 07, and 120 hours is clamped to 99.
            int hours = (int)timeUntilRipeState.TotalHours;
            if (hours > MAX_HOURS_AMOUNT) { hours = MAX_HOURS_AMOUNT; }

            string hoursString = (hours < FIRST_DOUBLE_DIGIT_NUMBER) ? ZERO_DIGIT_STRING_PREFIX + hours.ToString() : hours.ToString();
            // The cached strings avoid reassigning TextMesh text when a field did not change
            // between polls.
            if (m_CurrentHoursText != hoursString)
            {
                m_CurrentHoursText = hoursString;
                m_HoursTextMesh.text = m_CurrentHoursText;
            }

            int minutes = timeUntilRipeState.Minutes;
            string minutesString = (minutes < FIRST_DOUBLE_DIGIT_NUMBER) ? ZERO_DIGIT_STRING_PREFIX + minutes.ToString() : minutes.ToString();
            if (m_CurrentMinutesText != minutesString)
            {
                m_CurrentMinutesText = minutesString;
                m_MinutesTextMesh.text = m_CurrentMinutesText;
            }

            int seconds = timeUntilRipeState.Seconds;
            string secondsString = (seconds < FIRST_DOUBLE_DIGIT_NUMBER) ? ZERO_DIGIT_STRING_PREFIX + seconds.ToString() : seconds.ToString();
            if (m_CurrentSecondsText != secondsString)
            {
                m_CurrentSecondsText = secondsString;
                m_SecondsTextMesh.text = m_CurrentSecondsText;
            }
        }
        else
        {
            // With no growth data, or no plant, the element hides with a tween.
            Hide();
        }
    }

    protected virtual void ResetTimerDisplay()
    {
        // The caches and meshes are set together so the change checks in UpdateDisplayElement
        // compare against what is displayed.
        m_CurrentHoursText = INITIAL_DIGITS_STRING;
        m_CurrentMinutesText = INITIAL_DIGITS_STRING;
        m_CurrentSecondsText = INITIAL_DIGITS_STRING;
        m_HoursTextMesh.text = m_CurrentHoursText;
        m_MinutesTextMesh.text = m_CurrentHoursText;
        m_SecondsTextMesh.text = m_CurrentHoursText;
    }

    protected virtual void UpdateBackgroundSprite()
    {
        GrowthData growthData = ApplicationServices.Instance.PlantEvolutionService.GetGrowthData(m_PlantStatusInGameDisplay.AttachedSoilId);

        // Missing growth data counts as unwatered, so the normal background shows.
        bool isInWateredState = growthData != null && growthData.IsInWateringState;

        m_NormalBackgroundSprite.gameObject.SetActive(!isInWateredState);
        m_WateredStateBackgroundSprite.gameObject.SetActive(isInWateredState);
    }
}
