using DG.Tweening;
using UnityEngine;
using TelraTia.MoreApps;

public class UIService : MonoBehaviour
{
    private const float FADE_SCREEN_TRANSPARENCY = 0.75f;
    private const float FADE_SCREEN_DURATION = 0.4f;

    [SerializeField] protected HeartMeter m_HeartMeter;
    [SerializeField] protected TrayHandler m_TrayHandler;
    [SerializeField] protected HintManager m_HintManager;
    [SerializeField] protected GardenStatusPanel m_GardenStatusPanel;
    [SerializeField] protected InvalidContextualStoragePanelController m_InvalidContextualStoragePanelController;
    [SerializeField] protected Renderer m_PayoffFadeScreen;
    [SerializeField] protected EliteUIPanel m_HomeButtonPanel;
    [SerializeField] protected EliteUIPanel m_HeartMeterPanel;
    [SerializeField] protected TouchBlocker m_GameTouchBlocker;

    /// <summary>
    /// Game scene only UI elements
    /// </summary>
    [SerializeField] protected UIButton m_CloseButton;

    private Tweener m_FadeTweener;
    private bool m_MoreAppsButtonShown;
    private bool m_LockDefaultPanelsFromShowing;
    private bool m_IsShowingUpsellPopup;

    private CookingInterfaceComponent m_CurrentActiveCookingInterface;
    private BaseInterfaceComponent m_CurrentActiveInterface;

    /// <summary>
    /// Referencing controlers and intangible items that outside components may need to access.
    /// </summary>
    public HeartMeter HeartMeter { get { return m_HeartMeter; } }
    public TrayHandler TrayHandler { get { return m_TrayHandler; } }
    public HintManager HintManager { get { return m_HintManager; } }
    public InvalidContextualStoragePanelController InvalidContextualStoragePanelController { get { return m_InvalidContextualStoragePanelController; } }

    public bool LockDefaultPanelsFromShowing
    {
        get { return m_LockDefaultPanelsFromShowing; }
        set { m_LockDefaultPanelsFromShowing = value; }
    }

    public CookingInterfaceComponent CurrentActiveCookingInterface
    {
        get { return m_CurrentActiveCookingInterface; }
    }
    public BaseInterfaceComponent CurrentActiveInterface
    {
        set { m_CurrentActiveInterface = value; }
        get { return m_CurrentActiveInterface; }
    }

    public bool CanShowGardenStatusPanel
    {
        get
        {
            bool canShow = true;
            // All conditions must hold. Any single false value keeps the garden panel hidden. Both
            // HUD panels must be shown and active, the garden FTUX must be finished, no loading
            // screen may be up, and the current view must be the game scene.
            canShow &= !m_HeartMeterPanel.IsHidden && !m_HomeButtonPanel.IsHidden;
            canShow &= m_HeartMeterPanel.gameObject.activeSelf && m_HomeButtonPanel.gameObject.activeSelf;
            canShow &= GameServices.Instance.FTUXService.RoomFTUXController.IsRoomFtuxCompleted("RoomGarden");
            canShow &= (!ApplicationServices.Instance.LoadingScreenService.IsShowing);
            canShow &= (FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView is GameSceneView);

            return canShow;
        }
    }

    public bool IsShowingUpsellPopup
    {
        get { return m_IsShowingUpsellPopup; }
        set { m_IsShowingUpsellPopup = value; }
    }

    private void OnDestroy()
    {
        // Killing the tween stops it from writing to the material, or running OnFadeScreenFaded,
        // after this object is gone.
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
            m_FadeTweener = null;
        }

        // MoreAppsManager can be gone before this object is destroyed. The null check stops the
        // unsubscribe from reaching a destroyed singleton.
        if (!MoreAppsManager.IsInstanceNull)
        {
            MoreAppsManager.Instance.OnMoreAppsStatusChanged -= MoreAppsStatusChanged;
        }

        m_CurrentActiveCookingInterface = null;
        m_CurrentActiveInterface = null;
    }

    /// <summary>
    /// // Setup the UI Overlay and its draggable components to reflect tutorial and save states.
    /// Also registers HUD buttons with MoreApps.
    /// </summary>
    public void Init()
    {
        TrayHandler.Initialize();
        HeartMeter.Initialize();
        HintManager.Initialize();
        InvalidContextualStoragePanelController.Initialize();
        m_GardenStatusPanel.Initialize();

        // The tray is notified of drag buffer changes so it can react to items being dragged.
        GameServices.Instance.InteractionManagerService.RegisterToDragBufferStatusNotification(m_TrayHandler.CheckDragBufferStatus);

        // Listen for MA Button changes to track whether the button is showing.
        MoreAppsManager.Instance.OnMoreAppsStatusChanged += MoreAppsStatusChanged;

        ShowCookbookQuickAccessButton(false);

        ShowMoreAppsWithTimer();

        m_CurrentActiveCookingInterface = null;
        m_CurrentActiveInterface = null;
    }

    public void CleanUp()
    {
        // The hide call only runs while the button is tracked as visible and the MoreApps and
        // audio singletons still exist. This lets CleanUp run during teardown without touching
        // destroyed instances.
        if (m_MoreAppsButtonShown && !MoreAppsManager.IsInstanceNull && AudioManager.IsInstanceNull == false)
        {
            BDHMoreAppsHelper.HideMoreAppsButton();

            // Force MA timer restart if the button was still showing.
            ApplicationServices.Instance.RestartMoreAppsTimer(true);
        }

        // Remove the active MA timer callback.
        ApplicationServices.Instance.MoreAppsButtonsTimer.m_OnDone = null;

        HeartMeter.CleanUp();
        TrayHandler.CleanUp();
        InvalidContextualStoragePanelController.CleanUp();
    }

    #region Show/Hide Panels & functions

    /// <summary>
    /// Fades the screen with the given transparency and duration.
    /// </summary>
    public void ShowFadeScreen(float transparency = FADE_SCREEN_TRANSPARENCY, float duration = FADE_SCREEN_DURATION)
    {
        // Both objects are activated before the tween starts, so the fade is visible and touches
        // are blocked from the first frame.
        m_PayoffFadeScreen.gameObject.SetActive(true);
        m_GameTouchBlocker.gameObject.SetActive(true);

        // Killing the running fade before starting a new one stops two tweens from fighting over
        // the material alpha. It also drops a pending hide's OnComplete, so a fade-out that gets
        // interrupted never deactivates a screen that is being shown again.
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
        }

        m_FadeTweener = m_PayoffFadeScreen.material.DOFade(transparency, duration);
    }

    /// <summary>
    /// Hides the fade screen.
    /// </summary>
    public void HideFadeScreen(float duration = FADE_SCREEN_DURATION)
    {
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
        }

        // The fade screen object is deactivated only when the fade-out completes, so the fade
        // stays visible as it animates to transparent.
        m_FadeTweener = m_PayoffFadeScreen.material.DOFade(0.0f, duration)
            .OnComplete(OnFadeScreenFaded);

        // Touch input is unblocked right away instead of after the fade finishes, so the player
        // can interact while the screen clears.
        m_GameTouchBlocker.gameObject.SetActive(false);
    }


    /// <summary>
    /// Shows the HUD Ui Panels
    /// </summary>
    public void ShowDefaultPanels(bool snap = false)
    {
        // A lock set by other systems, or video mode hiding the UI, overrides every show request.
        // Callers can't force the HUD back in while either is active.
        if (m_LockDefaultPanelsFromShowing == true ||
            (!BDHVideoMode.IsInstanceNull && BDHVideoMode.Instance.IsHidingUI))
        {
            return;
        }

        if (snap)
        {
            TrayHandler.ShowDefaultPanels(snap);
            HeartMeter.TryShowHeartPanel(snap);
            ShowHomePanel(snap);
        }
        else
        {
            TrayHandler.ShowDefaultPanels(false);
            HeartMeter.TryShowHeartPanel(snap);
            ShowHomePanel(snap);
        }
    }

    /// <summary>
    /// Hides all panels.
    /// </summary>
    /// <param name="snap">If set to <c>true</c> snap.</param>
    public void HideAllPanels(bool snap = false)
    {
        if (snap)
        {
            // In the snapping case, zero duration is passed so the panel hides instantly with no
            // animation.
            m_HomeButtonPanel.Hide(0.0f, false, false);
            TrayHandler.HideAllPanels(true);
            HeartMeter.HideHeartPanel(snap);
        }
        else
        {
            m_HomeButtonPanel.Hide();
            TrayHandler.HideAllPanels(false);
            HeartMeter.HideHeartPanel(snap);
        }
    }

    /// <summary>
    /// Shows the home panel.
    /// </summary>
    /// <param name="snap">If set to <c>true</c> snap.</param>
    public void ShowHomePanel(bool snap = false)
    {
        if (snap)
        {
            m_HomeButtonPanel.Show(0.0f, false, false);
        }
        else
        {
            m_HomeButtonPanel.Show();
        }
    }

    /// <summary>
    /// Hides the home panel.
    /// </summary>
    /// <param name="snap">If set to <c>true</c> snap.</param>
    public void HideHomePanel(bool snap = false)
    {
        if (snap)
        {
            m_HomeButtonPanel.Hide(0.0f, false, false);
        }
        else
        {
            m_HomeButtonPanel.Hide();
        }
    }

    /// <summary>
    /// Shows/Hides the heart meter panel.
    /// </summary>
    public void ToggleHeartPanel(bool show, bool snap = false)
    {
        if (show)
        {
            if (snap)
            {
                HeartMeter.TryShowHeartPanel(true);
            }
            else
            {
                HeartMeter.TryShowHeartPanel(false);
            }
        }
        else
        {
            if (snap)
            {
                HeartMeter.HideHeartPanel(true);
            }
            else
            {
                HeartMeter.HideHeartPanel(false);
            }
        }
    }

    /// <summary>
    /// Tries to queue the recipe discovered panel to be shown.
    /// </summary>
    /// <param name="recipe">Recipe.</param>
    public void TryShowRecipeDiscoveredPanel(Recipe recipe)
    {
    }
    #endregion

    /// <summary>
    /// Shows the home panel and the heart meter panel, used when exiting the closet and other rooms.
    /// Also sets the active state of the backdrop's close button.
    /// </summary>
    public void ShowUI(bool active)
    {
        // This toggles active state rather than animating. Deactivated panels also make
        // CanShowGardenStatusPanel return false.
        m_HeartMeterPanel.gameObject.SetActive(active);
        m_TrayHandler.gameObject.SetActive(active);
        m_HomeButtonPanel.gameObject.SetActive(active);

        m_CloseButton.gameObject.SetActive(active);
    }

    #region MoreApps

    /// <summary>
    /// Shows the more apps button.
    /// </summary>
    public void ShowMoreAppsWithTimer()
    {
        // Assigning null, instead of only removing one delegate, drops every earlier done handler.
        // Because of this, repeated calls never stack up ShowMoreAppsWithTimer or
        // HideMoreAppsAndRestartTimer on the shared timer.
        ApplicationServices.Instance.MoreAppsButtonsTimer.m_OnDone = null;

        //show the button if the timer is not done
        if (ApplicationServices.Instance.CanShowMoreApps())
        {
            // While the button is up, the timer's completion hides it. HideMoreAppsAndRestartTimer
            // then hands the callback back to ShowMoreAppsWithTimer, so the button alternates
            // between shown and hidden on each timer cycle.
            ApplicationServices.Instance.MoreAppsButtonsTimer.m_OnDone += HideMoreAppsAndRestartTimer;
            BDHMoreAppsHelper.ShowMoreAppsButton(GameConstants.MORE_APPS_INGAME, "Prefabs/MoreApps/MoreAppsButtonInGame", null);

            // Start/Restart the timer.
            ApplicationServices.Instance.RestartMoreAppsTimer(false);
        }
        //the timer is done (done means complete the time duration - 1 or has been deactived)
        else if(GameServices.Instance.FTUXService.IsInLockedFTUX == false)//never show more apps in FTUX
        {
            //prepare to call this function when the timer is triggered in the future
            ApplicationServices.Instance.MoreAppsButtonsTimer.m_OnDone += ShowMoreAppsWithTimer;

            // If the MA Timer hasn't started, start it.
            if (!ApplicationServices.Instance.MoreAppsButtonsTimer.IsStarted)
            {
                ApplicationServices.Instance.RestartMoreAppsTimer(true);
            }
        }
    }

    public void HideMoreApps()
    {
        ApplicationServices.Instance.MoreAppsButtonsTimer.m_OnDone = null;
        ApplicationServices.Instance.MoreAppsButtonsTimer.Stop();

        if (m_MoreAppsButtonShown)
        {
            BDHMoreAppsHelper.HideMoreAppsButton();
            m_MoreAppsButtonShown = false;
        }
    }

    /// <summary>
    /// Restarts the more apps timer
    /// </summary>
    public void RestartMoreApps()
    {
        ApplicationServices.Instance.MoreAppsButtonsTimer.Stop();

        // Stopping first means the timer's IsStarted check in ShowMoreAppsWithTimer sees a stopped
        // timer, so the show path restarts it from the beginning.
        ShowMoreAppsWithTimer();
    }
    #endregion

    public void ShowCookbookQuickAccessButton(bool isActive)
    {
    }

    public void SetCurrentActiveCookingInterface(CookingInterfaceComponent cookingInterface)
    {
        m_CurrentActiveCookingInterface = cookingInterface;
    }

    public void RemoveCurrentActiveCookingInterface()
    {
        m_CurrentActiveCookingInterface = null;
    }

    #region Callbacks
    void OnFadeScreenFaded()
    {
        m_PayoffFadeScreen.gameObject.SetActive(false);
    }

    void MoreAppsStatusChanged(MoreAppsService.eMoreAppsButtonStatus status)
    {
        // Track whether the MA Button is showing for cleanup purposes.
        if (status == MoreAppsService.eMoreAppsButtonStatus.SLIDING_IN)
        {
            m_MoreAppsButtonShown = true;
        }
        // SLIDING_OUT counts as not shown as soon as it begins. A later cleanup or hide will
        // therefore not ask an exiting button to hide a second time.
        if (status == MoreAppsService.eMoreAppsButtonStatus.SLIDING_OUT || status == MoreAppsService.eMoreAppsButtonStatus.HIDDEN)
        {
            m_MoreAppsButtonShown = false;
        }
    }

    /// <summary>
    /// Called when the MA timer is done - Hides the MA button and then restarts the timer.
    /// </summary>
    void HideMoreAppsAndRestartTimer()
    {
        // Clearing the timer callback first makes sure this method does not stay registered as the
        // done handler. If it stayed, the next timer completion would hide the button again rather
        // than bring it back.
        ApplicationServices.Instance.MoreAppsButtonsTimer.m_OnDone = null;

        if (m_MoreAppsButtonShown)
        {
            BDHMoreAppsHelper.HideMoreAppsButton();
            m_MoreAppsButtonShown = false;
        }

        // Take the original MA callback back.
        ApplicationServices.Instance.MoreAppsButtonsTimer.m_OnDone += ShowMoreAppsWithTimer;

        // Start/Restart the MA Button Timer.
        ApplicationServices.Instance.RestartMoreAppsTimer(true);
    }

    void OnCookbookQuickAccessTapped()
    {
        ApplicationServices.Instance.RecipeService.ShowCookBook(true, true);
    }
    #endregion
}
