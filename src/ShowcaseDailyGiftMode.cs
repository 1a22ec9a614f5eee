/*
 * Decides whether the daily gift is due and, if so, dims the screen, blocks touches and the back
 * button, pauses the gift timer, and shows the gift panel after a delay. If the gift is not due,
 * control passes straight to the next mode. When the panel finishes, its callback moves to idle
 * mode, which restores camera touch, the rooms button and the back button. Both exits re-arm the
 * gift timer, so TriggerDailyGiftPanel can later show the panel again without a delay. One shared
 * tweener carries both fades, and each new fade kills the previous one first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowcaseDailyGiftMode : ShowcaseMode
{
    /// <summary>
    /// EnableMode uses 2.5 s when LastView is "GAME_SCENE" and 1 s for any other value, including
    /// empty.
    /// </summary>
    private const float PANEL_DELAY_BEFORE_SHOW_FROM_GAME_SCENE = 2.5f;
    private const float PANEL_DELAY_BEFORE_SHOW_DEFAULT = 1.0f;

    /// <summary>
    /// The dim overlay fades to alpha 0.75 over 0.5 s and fades back to 0 over 2 s.
    /// </summary>
    private const float FADE_SCREEN_TRANSPARENCY = 0.75f;
    private const float FADE_DURATION = 0.5f;
    private const float FADE_DISAPPEARANCE_DURATION = 2.0f;

    private const string DAILY_GIFT_PATH = "Prefabs/UI/DailyGiftPayoff";

    [SerializeField]
    protected ShowcaseMode m_NextMode = null;

    [SerializeField]
    protected ShowcaseMode m_IdleMode = null;

    [SerializeField]
    protected DailyGiftPanel m_DailyGiftPanel = null;

    [SerializeField]
    protected TouchBlocker m_TouchBlocker = null;

    [SerializeField]
    protected Renderer m_FadeScreenRenderer = null;

    [SerializeField]
    protected DailyGiftTimer m_DailyGiftTimer = null;

    private Tweener m_FadeTweener;

    /// <summary>
    /// This one-shot timer only advances in Update, so the panel appears only while this component
    /// keeps updating.
    /// </summary>
    private Timer m_ShowPanelTimer = new Timer(0f, false);

    private bool m_CanShowDebugButton = true;

    private string m_LastView = string.Empty;
    public string LastView { set { m_LastView = value; } }

    protected void OnDestroy()
    {
        // Detaches the callback so a timer still running cannot invoke ShowDailyGiftPanel on a
        // destroyed object.
        m_ShowPanelTimer.m_OnDone = null;

        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
            m_FadeTweener = null;
        }
    }

    protected void Update()
    {
        m_ShowPanelTimer.Update();
    }

    public override void Initialize(ShowcaseHouse showcaseHouse, UITouchHandler touchHandler)
    {
        base.Initialize(showcaseHouse, touchHandler);

        m_ShowPanelTimer.IsHandlingPauseManager = true;
        // Initialize must run before EnableMode; otherwise the timer finishes without showing
        // anything.
        m_ShowPanelTimer.m_OnDone = ShowDailyGiftPanel;

        m_DailyGiftPanel.gameObject.SetActive(false);
    }

    public override void EnableMode(bool snap = false)
    {
        // When no gift is due, base.EnableMode is skipped entirely and the mode hands off at once.
        if (DailyGiftManager.ShouldShowDailyGift())
        {
            base.EnableMode(snap);

            VOController.StopAllVoiceOvers();
            PauseTimer();

            DailyGiftManager.IsDebugInFastSequence = false;

            m_ShowcaseHouse.SetShowcaseRoomsButtonActive(false);

            // Stop handling touches from the camera
            m_ShowcaseHouse.CameraHandler.IsHandlingTouch = false;

            ShowFadeScreen();

            // configure the delay to show the panel
            float panelDelay = (m_LastView == "GAME_SCENE") ? PANEL_DELAY_BEFORE_SHOW_FROM_GAME_SCENE : PANEL_DELAY_BEFORE_SHOW_DEFAULT;
            m_ShowPanelTimer.Start(panelDelay);
        }
        else
        {
            TransitionToNextMode();
        }
    }

    public override void DisableMode()
    {
        base.DisableMode();

        m_ShowcaseHouse.SetShowcaseRoomsButtonActive(true);
        m_ShowcaseHouse.CameraHandler.IsHandlingTouch = true;

        m_ShowcaseHouse.CameraHandler.Resume();

        HideFadeScreen();

        m_TouchBlocker.gameObject.SetActive(false);

        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.MAIN_MENU);

        m_CanShowDebugButton = true;
    }

    public void ResumeTimer()
    {
        m_DailyGiftTimer.Resume();
    }

    public void PauseTimer()
    {
        m_DailyGiftTimer.Pause();
    }

    protected void ShowDailyGiftPanel()
    {
        m_DailyGiftTimer.HidePanel();
        m_DailyGiftPanel.gameObject.SetActive(true);

        // The panel's completion callback is the only route from a shown gift to idle mode.
        m_DailyGiftPanel.Initialize(TransitionToIdleMode);
        m_DailyGiftPanel.Show();

        // The camera stays paused until DisableMode resumes it.
        m_ShowcaseHouse.CameraHandler.Pause();
    }

    protected void ShowFadeScreen()
    {
        // Disable backbutton while showing the daily gift (cause it could lead to some troubles with all the animation handling
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.DISABLED);
        m_CanShowDebugButton = false;

        m_TouchBlocker.gameObject.SetActive(true);
        m_FadeScreenRenderer.gameObject.SetActive(true);

        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
        }

        // Killing the old tween first keeps two tweens from driving the same material alpha.
        m_FadeTweener = m_FadeScreenRenderer.material.DOFade(FADE_SCREEN_TRANSPARENCY, FADE_DURATION);
    }

    protected void HideFadeScreen()
    {
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
        }

        // The overlay is deactivated only when the fade-out completes. If ShowFadeScreen kills
        // this tween earlier, the callback does not run and the overlay stays active.
        m_FadeTweener = m_FadeScreenRenderer.material.DOFade(0f, FADE_DISAPPEARANCE_DURATION).OnComplete(() =>
        {
            m_FadeScreenRenderer.gameObject.SetActive(false);
        });
    }

    private void TransitionToNextMode()
    {
        DisableMode();
        m_NextMode.EnableMode(true);

        // Re-arms the gift timer with TriggerDailyGiftPanel so the gift can fire later while
        // another mode is active.
        m_DailyGiftTimer.Initialize(TriggerDailyGiftPanel);
    }

    private void TransitionToIdleMode()
    {
        BDHAdvertisementHelper.UpdateAdsOverrideTimeStamp();

        DisableMode();
        m_IdleMode.EnableMode(true);

        m_DailyGiftTimer.Initialize(TriggerDailyGiftPanel);
    }

    private void TriggerDailyGiftPanel()
    {
        VOController.StopAllVoiceOvers();
        PauseTimer();

        m_ShowcaseHouse.MainMenuView.HideAllUI();
        m_ShowcaseHouse.SetShowcaseRoomsButtonActive(false);
        m_ShowcaseHouse.CameraHandler.IsHandlingTouch = false;

        // The panel may already have been shown, so it is reset before reuse. It then appears
        // immediately, with no timer delay.
        m_DailyGiftPanel.Reset();
        ShowFadeScreen();
        ShowDailyGiftPanel();
    }

    private void ForceTriggerDailyGift()
    {
        TriggerDailyGiftPanel();
    }
}
