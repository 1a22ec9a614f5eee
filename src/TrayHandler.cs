/*
 * Coordinates the in-game tray UI (character tray, contextual tray, garbage panel, phone panel and
 * global access button), mostly by firing buttons through a ButtonToActionUIPanelController rather
 * than showing trays directly. Initialize wires button events, registers as an observer of the
 * contextual tray's scroll controller and hooks up an idle timer; OnDestroy undoes that wiring.
 * Drag input arrives through CheckDragBufferStatus, which hides the current tray when a drag
 * begins, shows or hides the garbage panel while items move, and on drop either reopens the tray
 * or returns to the default panels. Any of these steps may be deferred through the garbage panel's
 * completion callback while that panel is in use. The idle timer is advanced every frame and
 * restarted by tray changes and scroll touches; when it runs out, it closes open trays.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Landano.Advertisements;

public class TrayHandler : SubjectObserver
{
    private const float IDLE_TIMER_TIME = 25.0f;
    /// <summary>
    /// Applied in InitializeScreenRatio to the contextual tray's stored default positions and its
    /// live transform. The scroll controller is moved the opposite way by the next constant.
    /// </summary>
    private const float IPHONE_CUSTOMIZATION_TRAY_DEFAULT_POSITION_X_OFFSET = -146.0f;
    private const float IPHONE_CUSTOMIZATION_SCROLL_CONTROLLER_POSITION_X_OFFSET = 74.0f;
    private const float CUSTOMIZATION_VO_DELAY = 60.0f;

    [Header("Buttons")]
    [SerializeField]
    protected UIButton m_CharacterTrayButton;
    [SerializeField]
    protected UIButton m_GlobalAccessTrayButton;
    [SerializeField]
    protected UIButton m_PhonePanelCloseButton;
    [SerializeField]
    protected UIButton m_CharacterTrayCloseButton;
    [SerializeField]
    protected UIButton m_ContextualTrayCloseButton;
    [SerializeField]
    protected UIButton m_ContextualTrayButton;

    [Header("Trays")]
    [SerializeField]
    protected ContextualTray m_ContextualTrayPanel;
    [SerializeField]
    protected CharacterTray m_CharacterTrayPanel;
    [SerializeField]
    protected TrayHintGenerator m_TrayHintGenerator;

    [Header("Panels")]
    [SerializeField]
    protected EliteUIPanel m_GarbagePanel;
    [SerializeField]
    protected EliteUIPanel m_GlobalAccessTrayButtonPanel;
    [SerializeField]
    protected CharacterButtonPanel m_CharacterButtonPanel;
    [SerializeField]
    protected PhonePanel m_PhonePanel;

    [Header("Panel Controller")]
    [SerializeField]
    protected ButtonToActionUIPanelController m_PanelController;

    [Header("Particle Systems")]
    [SerializeField]
    protected ParticleSystem m_GlobalAccessTrayPulseParticleSystem;
    [SerializeField]
    protected ParticleSystem m_GiftShowerParticleSystem;
    [SerializeField]
    protected ParticleSystem m_GiftShowerSparklesParticleSystem;
    [SerializeField]
    protected ParticleSystem m_GiftShowerGlowCircleParticleSystem;
    [SerializeField]
    protected Transform m_GiftShowerAxisYContainer;
    [SerializeField]
    protected Transform m_GiftShowerAxisXContainer;

    [Header("Anchors")]
    [SerializeField]
    protected Transform m_RightAnchor;
    [SerializeField]
    protected Transform m_GarbageTrayAnchor;

    /// <summary>
    /// Created with IDLE_TIMER_TIME (25.0) at construction. It is only advanced by Update and only
    /// fires OnIdleTimerDone after Initialize subscribes to it.
    /// </summary>
    private Timer m_IdleTimer = new Timer(IDLE_TIMER_TIME);
    /// <summary>
    /// The tray the user is working in. Drag handling reopens it after a drop, and the idle timer
    /// closes it. Code that writes the field directly (ShowDefaultPanels, CloseContextualTray)
    /// skips the idle-timer restart that the property setter performs.
    /// </summary>
    private Tray m_CurrentTray;
    private Sequence m_GiftShowerSequence;
    private Sequence m_PhoneWiggleSequence;
    private Tweener m_ButtonFadeTweener;
    /// <summary>
    /// Set from outside through GarbageTrayInUse. While true, TryHideGarbagePanel leaves the
    /// garbage panel up, and tray or default-panel reopening waits on the garbage panel's
    /// completion callback.
    /// </summary>
    private bool m_GarbageTrayInUse;
    private bool m_IsIdleDisabled;

    public Tray CurrentTray
    {
        get { return m_CurrentTray; }
        set
        {
            // Assigning any tray, including null, restarts the idle countdown unless idle handling
            // is disabled.
            RestartIdleTimer();
            m_CurrentTray = value;
        }
    }

    public ContextualTray CurrentContextualTray
    {
        get { return m_ContextualTrayPanel; }
    }

    public PhonePanel PhonePanel
    {
        get { return m_PhonePanel; }
    }

    public ButtonToActionUIPanelController PanelController
    {
        get { return m_PanelController; }
    }

    public bool GarbageTrayInUse
    {
        get { return m_GarbageTrayInUse; }
        set { m_GarbageTrayInUse = value; }
    }

    public TrayHintGenerator TrayHintGenerator
    {
        get { return m_TrayHintGenerator; }
    }

    public CharacterButtonPanel CharacterButtonPanel
    {
        get { return m_CharacterButtonPanel; }
    }

    public Vector3 GlobalAccessTrayButtonPosition
    {
        get { return m_GlobalAccessTrayButton.transform.position; }
    }

    public bool IsIdleDisabled
    {
        get { return m_IsIdleDisabled; }

        set
        {
            m_IsIdleDisabled = value;

            // Disabling stops the timer at once. Enabling does not restart it; the countdown
            // resumes only at the next RestartIdleTimer call.
            if (value)
            {
                m_IdleTimer.Stop();
            }
        }
    }

    public Transform RightAnchor
    {
        get { return m_RightAnchor; }
    }

    public UIButton CharacterTrayButton
    {
        get { return m_CharacterTrayButton; }
    }

    public UIButton GlobalAccessTrayButton
    {
        get { return m_GlobalAccessTrayButton; }
    }

    protected void Update()
    {
        // The timer keeps no time of its own here, so OnIdleTimerDone can only fire while this
        // component receives Update calls.
        m_IdleTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Killing the tween sequences stops them from running on after this component is
        // destroyed. Each one may still be null if its effect never ran.
        if (m_GiftShowerSequence != null)
        {
            m_GiftShowerSequence.Kill(false);
        }

        if (m_PhoneWiggleSequence != null)
        {
            m_PhoneWiggleSequence.Kill(false);
        }

        if (m_ButtonFadeTweener != null)
        {
            m_ButtonFadeTweener.Kill(false);
        }

        // Mirrors the subscriptions made in InitializeButtons and Initialize. Removing
        // OnCharacterTrayButtonFired is harmless even when it was never added or has already
        // removed itself, because C# ignores removal of a delegate that is not subscribed.
        m_CharacterTrayButton.ButtonDownResponse -= OnCharacterButtonDown;
        m_CharacterTrayButton.ButtonFiredResponse -= OnCharacterTrayButtonFired;
        m_ContextualTrayCloseButton.ButtonFiredResponse -= OnContextualTrayCloseButtonFired;
        m_CharacterTrayCloseButton.ButtonFiredResponse -= CloseCharacterTrayButtonFired;
        m_ContextualTrayPanel.BDHScrollItemController.UnregisterObserver(this);

        m_IdleTimer.m_OnDone -= OnIdleTimerDone;
        m_IdleTimer = null;

        // Checks IsInstanceNull first, so teardown does not touch the audio manager once it is
        // gone.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying("GiftShowerSFX"))
        {
            AudioManager.Instance.StopLoopingSFX("GiftShowerSFX", true);
        }
    }

    /// <summary>
    /// Order matters: button handlers and the panel controller are set up before any tray can be
    /// triggered, and the screen-ratio shift runs before the first show uses the contextual tray's
    /// default positions. Each extra call would subscribe the handlers again and compound the
    /// garbage anchor scale.
    /// </summary>
    public void Initialize()
    {
        InitializeButtons();

        m_PanelController.Initialize();
        m_TrayHintGenerator.Initialize();
        InitializeScreenRatio();

        m_ContextualTrayPanel.BDHScrollItemController.RegisterObserver(this);

        m_IdleTimer.IsHandlingPauseManager = true;
        m_IdleTimer.m_OnDone += OnIdleTimerDone;

        m_CharacterTrayPanel.InitializeCharacterScrollDataItems();

        // Multiplies rather than assigns, so the anchor keeps its authored scale times the item
        // scale factor.
        m_GarbageTrayAnchor.localScale *= BDHScrollDataItem.GetItemScale(1.0f, 1.55f);
    }

    public void CleanUp()
    {
        HideAllPanels(true);
    }

    public void ShowDefaultPanels(bool snap = false)
    {
        // While the UI service holds this lock, the call does nothing at all. Panels stay as they
        // are and m_CurrentTray is not cleared.
        if (GameServices.Instance.UIService.LockDefaultPanelsFromShowing)
        {
            //UI Service or some severe interrupt has locked the UI, do not allow normal UI animations to take place.
            return;
        }

        // The snap branch passes 0 and two false flags to every panel instead of using the
        // defaults. The non-snap branch uses the panels' default Show and Hide.
        if (snap)
        {
            m_CharacterTrayPanel.Hide(0, false, false);
            m_ContextualTrayPanel.Hide(0, false, false);
            m_GarbagePanel.Hide(0, false, false);
            m_PhonePanel.Hide(0, false, false);

            m_GlobalAccessTrayButtonPanel.Show(0, false, false);
            m_CharacterButtonPanel.Show(0, false, false);
        }
        else
        {
            m_CharacterTrayPanel.Hide();
            m_ContextualTrayPanel.Hide();
            m_GarbagePanel.Hide();
            m_PhonePanel.Hide();

            m_GlobalAccessTrayButtonPanel.Show();
            m_CharacterButtonPanel.Show();
        }
        // Cleared directly rather than through CurrentTray, so returning to default panels does
        // not restart the idle timer.
        m_CurrentTray = null;
    }

    public void HideAllPanels(bool snap = false)
    {
        // Same panel set as ShowDefaultPanels, but the global access button panel and character
        // button panel are hidden too, and m_CurrentTray is left untouched.
        if (snap)
        {
            m_CharacterTrayPanel.Hide(0, false, false);
            m_ContextualTrayPanel.Hide(0, false, false);
            m_GarbagePanel.Hide(0, false, false);
            m_PhonePanel.Hide(0, false, false);

            m_GlobalAccessTrayButtonPanel.Hide(0, false, false);
            m_CharacterButtonPanel.Hide(0, false, false);
        }
        else
        {
            m_CharacterTrayPanel.Hide();
            m_ContextualTrayPanel.Hide();
            m_GarbagePanel.Hide();
            m_PhonePanel.Hide();

            m_GlobalAccessTrayButtonPanel.Hide();
            m_CharacterButtonPanel.Hide();
        }
    }

    public void HideCurrentTray(bool triggerCallback, bool clearCurrentTrayRef = false)
    {
        // With a tray, clearCurrentTrayRef picks the tray's Hide over HidePanel. In both cases the
        // garbage panel callback is cleared so that a pending wait-for-garbage reopen cannot fire
        // afterwards.
        if (m_CurrentTray != null)
        {
            if (clearCurrentTrayRef)
            {
                m_CurrentTray.Hide(false, triggerCallback);
            }
            else
            {
                m_CurrentTray.HidePanel(false, triggerCallback);
            }
            m_GarbagePanel.OnCompleteCallback = null;
        }
        else if (!m_PhonePanel.IsHidden || m_PhonePanel.IsShowing)
        {
            // With no tray but the phone panel visible or mid-show, the phone is closed by going
            // back to the default panels.
            ShowDefaultPanels();
        }
    }

    public void ShowCurrentTray(bool triggerCallback)
    {
        // Only shows a tray that is fully hidden and not already animating in, so repeated calls
        // while it opens are ignored.
        if (m_CurrentTray != null && m_CurrentTray.IsHidden && !m_CurrentTray.IsShowing)
        {
            m_CurrentTray.ShowPanel(false, true);
            RestartIdleTimer();
        }
    }

    public void TryShowGarbagePanel(bool force = false)
    {
        // Parsed as (tray exists && tray is not the character tray) || force. With force true the
        // garbage panel shows even with no current tray. Without force, the character tray never
        // gets the garbage panel.
        if (m_CurrentTray != null && m_CurrentTray.TrayData.GetTrayType() != GameEnums.eTrayType.CHARACTER_TRAY || force)
        {
            m_GarbagePanel.Show();
        }
    }

    public void TryHideGarbagePanel()
    {
        // While the garbage tray is in use, the panel stays up even when no dragged item is
        // deletable.
        if (!GarbageTrayInUse)
        {
            m_GarbagePanel.Hide();
        }
    }

    /// <summary>
    /// Shows the contextual tray attached to the specified TabTray type or shows the CharacterTray if the specified TabTray type is 
    /// CHARACTER_TRAY
    /// </summary>
    public void ShowTray(GameEnums.eTrayType trayType, Action<bool, EliteUIPanel> onShown = null)
    {
        // Non-character types must map to TabTrayData; if GetTabTrayData returns null, nothing is
        // shown and onShown is never called.
        if (trayType == GameEnums.eTrayType.CHARACTER_TRAY)
        {
            ShowCharacterTray(trayType, onShown);
        }
        else
        {
            TabTrayData tabTrayData = TabTrayData.GetTabTrayData(trayType);
            if (tabTrayData != null)
            {
                ShowContextualTray(tabTrayData.GetRelatedContextualTray(), trayType, onShown);
            }
        }
    }

    /// <summary>
    /// Hides the currently showing tray panel (if any) and shows the CharacterTray with the specified tab active, if
    /// the tab type is valid, with the given onShown callback
    /// </summary>
    public void ShowCharacterTray(GameEnums.eTrayType trayType, Action<bool, EliteUIPanel> onShown = null)
    {
        // Data is assigned before the controller fires the button, so the tray has its data when
        // it is shown.
        m_CharacterTrayPanel.TrayData = TrayData.GetTrayData(trayType);

        if (onShown != null)
        {
            // Removing before adding keeps one subscription per delegate, so calling this
            // repeatedly with the same onShown does not make it fire several times.
            m_CharacterTrayPanel.OnCompleteCallback -= onShown;
            m_CharacterTrayPanel.OnCompleteCallback += onShown;
        }

        m_PanelController.TriggerActions(m_CharacterTrayButton);
    }

    /// <summary>
    /// Hides the currently showing tray panel (if any) and shows the ContextualTray with the specified tab active, if
    /// the contextual tray type and tab type are valid, with the given onShown callback
    /// </summary>
    public void ShowContextualTray(GameEnums.eContextualTray contextualTray, GameEnums.eTrayType trayType = GameEnums.eTrayType.NONE,
        Action<bool, EliteUIPanel> onShown = null)
    {
        if (onShown != null)
        {
            m_ContextualTrayPanel.OnCompleteCallback -= onShown;
            m_ContextualTrayPanel.OnCompleteCallback += onShown;
        }

        // If this lookup yields null, the default tab is not set, but telemetry and the button
        // trigger still run.
        m_ContextualTrayPanel.ContextualTrayData = ContextualTrayData.GetTrayData(contextualTray);

        // we only want to select the tab if it wasn't NONE. Otherwise this call counts as selecting the contextual tray and we want to
        // keep whatever the previously selected tab was
        if (trayType != GameEnums.eTrayType.NONE && m_ContextualTrayPanel.ContextualTrayData != null)
        {
            m_ContextualTrayPanel.ContextualTrayData.SetDefaultTabToOpen(trayType);
        }

        HandleContextualTrayDisplayedTelemetry(contextualTray);
        m_PanelController.TriggerActions(m_ContextualTrayButton);
    }

    /// <summary>
    /// Hides the currently showing tray panel (if any) and shows the PhonePanel.
    /// </summary>
    public void ShowPhonePanel()
    {
        m_PanelController.TriggerActions(m_GlobalAccessTrayButton);
    }

    public void CloseContextualTray()
    {
        // Cleared before the close fires, so drag drops and the idle timer no longer treat this
        // tray as open.
        m_CurrentTray = null;
        m_PanelController.TriggerActions(m_ContextualTrayCloseButton);
    }

    public void ClosePhonePanel()
    {
        m_PanelController.TriggerActions(m_PhonePanelCloseButton);
    }

    /// <summary>
    /// Branches are tested in order, and only the first match runs. Example: end=1, begin=0,
    /// moved=0 is a drop. With begin=0, moved=0, end=0, a current tray and no pending garbage
    /// callback, the tray is shown again. With begin=2, the current tray is hidden but kept for
    /// reopening. The garbage panel state is updated from the moved buffer on every path.
    /// </summary>
    public void CheckDragBufferStatus(List<InteractionData> dragBeginBuffer, List<InteractionData> dragMovedBuffer, List<InteractionData> dragEndBuffer, List<InteractionData> spawnBuffer)
    {
        if (dragEndBuffer.Count > 0 && dragBeginBuffer.Count == 0 && dragMovedBuffer.Count == 0)
        {
            OnDraggedItemsDropped(dragEndBuffer);
        }
        else if (m_CurrentTray != null && m_GarbagePanel.OnCompleteCallback == null && dragBeginBuffer.Count == 0 && dragMovedBuffer.Count == 0)
        {
            CheckGarbageCanStatusBeforeShowingTray();
        }
        else if (dragBeginBuffer.Count > 0)
        {
            HideCurrentTray(true, false);
        }

        SetGarbagePanelStatus(dragMovedBuffer);
    }

    public void OnPackPurchased()
    {

    }

    public void RestartIdleTimer()
    {
        if (!m_IsIdleDisabled)
        {
            // When idle is disabled, this is a no-op, and the timer stays stopped.
            m_IdleTimer.Restart();
        }
    }

    public void SetEnabledGlobalAccessTrayButton(bool isEnabled, bool fadeAlpha)
    {
        if (fadeAlpha)
        {
            // Sets alpha instantly to 1 or 0. Any running FadeGlobalAccessTrayButton tween can
            // still overwrite it.
            m_GlobalAccessTrayButton.m_Sprite.Alpha = isEnabled ? 1.0f : 0.0f;
        }
        m_GlobalAccessTrayButton.m_IsEnabled = isEnabled;
    }

    public void SetEnabledContextualTrayCloseButton(bool isEnabled)
    {
        m_ContextualTrayCloseButton.m_IsEnabled = isEnabled;
    }

    public void SetEnabledPhonePanelCloseButton(bool isEnabled)
    {
        m_PhonePanelCloseButton.m_IsEnabled = isEnabled;
    }

    public void TriggerGlobalAccessButtonPulse()
    {
        if (m_GlobalAccessTrayPulseParticleSystem != null)
        {
            m_GlobalAccessTrayPulseParticleSystem.Play();
        }
    }

    public void TriggerPhoneWiggle()
    {
        // Stopping first makes sure only one looping sequence drives the button rotation.
        Transform accessButtomTransform = m_GlobalAccessTrayButton.transform;
        StopPhoneWiggle();
        m_PhoneWiggleSequence = DOTween.Sequence();
        // One cycle rotates to -10, 10, -10 and back to 0 degrees on z in 0.1 each (0.4 total),
        // then waits 0.4. That is 0.8 per cycle, and SetLoops(-1) repeats it until StopPhoneWiggle
        // or OnDestroy kills it.
        m_PhoneWiggleSequence.Append(accessButtomTransform
            .DORotate(Vector3.forward * -10, 0.1f, RotateMode.Fast).SetEase(Ease.OutSine))
            .Append(accessButtomTransform.DORotate(Vector3.forward * 10, 0.1f, RotateMode.Fast).SetEase(Ease.InOutSine))
            .Append(accessButtomTransform.DORotate(Vector3.forward * -10, 0.1f, RotateMode.Fast).SetEase(Ease.InOutSine))
            .Append(accessButtomTransform.DORotate(Vector3.forward * 0, 0.1f, RotateMode.Fast).SetEase(Ease.OutSine))
            .AppendInterval(0.4f)
            .SetLoops(-1, LoopType.Restart);
    }

    public void StopPhoneWiggle()
    {
        if (m_PhoneWiggleSequence != null)
        {
            m_PhoneWiggleSequence.Kill(false);
        }
    }

    public void FadeGlobalAccessTrayButton(float fadeTarget, float duration)
    {
        // Kills any earlier fade so that two tweens never write the sprite alpha at once. The new
        // tween starts from whatever alpha the sprite currently has.
        if (m_ButtonFadeTweener != null)
        {
            m_ButtonFadeTweener.Kill(false);
        }
        AlriLix iconSprite = m_GlobalAccessTrayButton.m_Sprite;
        m_ButtonFadeTweener = DOTween.To(() => iconSprite.Alpha, (float a) => iconSprite.Alpha = a, fadeTarget, duration);
    }

    public void ToggleGlobalAccessButtonPanel(bool show, bool snap = false)
    {
        if (show)
        {
            if (snap)
            {
                m_GlobalAccessTrayButtonPanel.Show(0, false, false);
            }
            else
            {
                m_GlobalAccessTrayButtonPanel.Show();
            }
        }
        else
        {
            if (snap)
            {
                m_GlobalAccessTrayButtonPanel.Hide(0, false, false);
            }
            else
            {
                m_GlobalAccessTrayButtonPanel.Hide();
            }
        }
    }

    protected void InitializeButtons()
    {
        m_CharacterTrayButton.ButtonDownResponse += OnCharacterButtonDown;
        m_ContextualTrayCloseButton.ButtonFiredResponse += OnContextualTrayCloseButtonFired;
        m_CharacterTrayCloseButton.ButtonFiredResponse += CloseCharacterTrayButtonFired;
        // The fired handler is only attached while that FTUX flag is set. The handler then
        // detaches itself after the first press.
        if (GameServices.Instance.FTUXService.IsFirstTimeCharacterTrayOpenedFTUX)
        {
            m_CharacterTrayButton.ButtonFiredResponse += OnCharacterTrayButtonFired;
        }
    }

    protected void OnCharacterButtonDown()
    {
        Telemetry.CharacterTray_Tapped();

        //We are opening the character tray - get the data!!!
        m_CharacterTrayPanel.TrayData = TrayData.GetTrayData(GameEnums.eTrayType.CHARACTER_TRAY);
    }

    protected void InitializeScreenRatio()
    {
        bool isTablet = false;
        // Tablet-sized screens keep their authored layout. The shift below applies only to other
        // screens wider than a 1.5 ratio. For example, 16:9 (about 1.78) is shifted, while 4:3
        // (about 1.33) is not.
        if (GenericFunctions.IsTabletSizedScreen(out isTablet) && isTablet)
        {
            return;
        }

        if (HardwareManager.Instance.ScreenRatio > 1.5f)
        {
            // The scroll controller moves +74 on x while the tray moves -146. The tray's stored
            // default local and world positions move together with its live transform, so later
            // shows return to the shifted spot.
            m_ContextualTrayPanel.BDHScrollItemController.transform.localPosition += new Vector3(IPHONE_CUSTOMIZATION_SCROLL_CONTROLLER_POSITION_X_OFFSET, 0, 0);
            m_ContextualTrayPanel.DefaultLocalPosition += new Vector3(IPHONE_CUSTOMIZATION_TRAY_DEFAULT_POSITION_X_OFFSET, 0, 0);
            m_ContextualTrayPanel.DefaultWorldPosition += new Vector3(IPHONE_CUSTOMIZATION_TRAY_DEFAULT_POSITION_X_OFFSET, 0, 0);
            m_ContextualTrayPanel.transform.position += new Vector3(IPHONE_CUSTOMIZATION_TRAY_DEFAULT_POSITION_X_OFFSET, 0, 0);
        }
    }

    private void OnDraggedItemsDropped(List<InteractionData> dragEndBuffer)
    {
        if (TrayCanAutoReopen())
        {
            //Reopen tray if no more pending drags
            //We have to wait for the garbage can to hide before re-opening the tray
            CheckGarbageCanStatusBeforeShowingTray();
        }
        else
        {
            // A drop with a non-reopenable tray returns to the default panels, unless the current
            // tray is the character tray, which is left as it is.
            if (!(m_CurrentTray is CharacterTray)) //Don't trigger default panels if the current tray is character tray re-enabling garbage tray to prevent delete papercut
            {
                CheckGarbageCanStatusBeforeShowingDefaultPanels();
            }
        }
    }

    private bool TrayCanAutoReopen()
    {
        ContextualTray contextualTray = m_CurrentTray as ContextualTray;
        // True only for a non-null tray that is not the character tray panel and that is either
        // not a ContextualTray or a ContextualTray whose data is not GardenShedTrayData.
        return (m_CurrentTray != null && m_CurrentTray != m_CharacterTrayPanel &&
                (contextualTray == null || (contextualTray.ContextualTrayData as GardenShedTrayData) == null));
    }

    private void SetGarbagePanelStatus(List<InteractionData> dragMovedBuffer)
    {
        bool allCanBeDeleted = true;
        // An empty moved buffer counts as nothing deletable, so the garbage panel is asked to
        // hide. One non-deletable item among many also hides it.
        if (dragMovedBuffer.Count <= 0)
        {
            allCanBeDeleted = false;
        }

        for (int i = 0; i < dragMovedBuffer.Count; i++)
        {
            if (!CanShowTrash(dragMovedBuffer[i].m_InteractiveObject))
            {
                allCanBeDeleted = false;
                break;
            }
        }

        if (allCanBeDeleted)
        {
            TryShowGarbagePanel(false);
        }
        else
        {
            TryHideGarbagePanel();
        }
    }

    /// <summary>
    /// Only returns true if the interactive object passed in is deletable and there is no character animating with it
    /// Also checks that the garden FTUX is not enabled on the FTUXService
    /// </summary>
    private bool CanShowTrash(InteractiveObject toTrash)
    {
        // The object must carry DESTRUCTIBLE and the garden FTUX must be off. Even then, an
        // attached animation anchor that currently holds a character blocks deletion. A missing
        // anchor component counts as free.
        if (toTrash.Attributes.Contains(GameEnums.eAttributes.DESTRUCTIBLE) && !GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
        {
            CharacterAnimationAnchorComponent characterAnimationAnchorComponent = toTrash.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
            if (characterAnimationAnchorComponent == null || characterAnimationAnchorComponent.Character == null)
            {
                return true;
            }
        }
        return false;
    }

    private void WaitForGarbageCanHideBeforeShowingTray(bool isHidden, EliteUIPanel panel)
    {
        // The garbage panel calls this on completion. It acts only once the panel reports hidden,
        // and it clears itself so that it runs once.
        if (isHidden)
        {
            panel.OnCompleteCallback = null;
            ShowCurrentTray(true);
        }
    }

    private void WaitForGarbageCanHideBeforeShowingDefaultPanels(bool isHidden, EliteUIPanel panel)
    {
        if (isHidden)
        {
            panel.OnCompleteCallback = null;
            GameServices.Instance.UIService.ShowDefaultPanels();
        }
    }

    private void CheckGarbageCanStatusBeforeShowingDefaultPanels()
    {
        // While the garbage tray is in use, showing waits for the garbage panel's completion
        // callback. Otherwise the default panels show only if no wait is already pending, the
        // service exists and the heart meter is not in its payoff.
        if (m_GarbageTrayInUse)
        {
            m_GarbagePanel.OnCompleteCallback = WaitForGarbageCanHideBeforeShowingDefaultPanels;
        }
        else if (m_GarbagePanel.OnCompleteCallback == null && !GameServices.IsInstanceNull && !GameServices.Instance.UIService.HeartMeter.IsInPayoff())
        {
            GameServices.Instance.UIService.ShowDefaultPanels();
        }
    }

    private void CheckGarbageCanStatusBeforeShowingTray()
    {
        // Same deferral as for default panels. A pending callback also blocks an immediate reshow,
        // so the tray is not shown twice.
        if (m_GarbageTrayInUse)
        {
            m_GarbagePanel.OnCompleteCallback = WaitForGarbageCanHideBeforeShowingTray;
        }
        else if (m_GarbagePanel.OnCompleteCallback == null)
        {
            ShowCurrentTray(true);
        }

    }

    private void OnCharacterTrayButtonFired()
    {
        GameServices.Instance.FTUXService.DoFirstTimeCharacterTrayOpenedFTUX();
        // Unsubscribes itself, so the FTUX step runs on the first press only.
        m_CharacterTrayButton.ButtonFiredResponse -= OnCharacterTrayButtonFired;
    }

    private void OnContextualTrayCloseButtonFired()
    {
        if (m_CurrentTray != null)
        {
            // The interstitial ad is skipped while the room FTUX is active.
            if (GenericFunctions.ShouldShowChartboost() && !GameServices.Instance.FTUXService.RoomFTUXController.IsFtuxActive)
            {
                AdvertisementHelper.ShowInterstitial(GameConstants.CHARTBOOST_CUSTOMIZATION_TRAY_CLOSED);
            }

            if (m_CurrentTray.TrayData != null)
            {
                GameEnums.eContextualTray contextualTray = GameEnums.eContextualTray.NONE;
                TabTrayData tabTrayData = m_CurrentTray.TrayData as TabTrayData;
                if (tabTrayData != null)
                {
                    contextualTray = tabTrayData.GetRelatedContextualTray();
                }

                // The tray-specific close sound is used only when the tray maps to an entry with
                // more than one sound. Trays without TabTrayData use NONE as the key. Every other
                // case falls back to the generic tab-close sound.
                if (GameConstants.ContextualTrayRelated.TRAY_CATEGORY_TO_OPEN_CLOSE_SFX.ContainsKey(contextualTray) && GameConstants.ContextualTrayRelated.TRAY_CATEGORY_TO_OPEN_CLOSE_SFX[contextualTray].Count > 1)
                {
                    AudioManager.Instance.PlaySFX(GameConstants.ContextualTrayRelated.TRAY_CATEGORY_TO_OPEN_CLOSE_SFX[contextualTray][GameConstants.Common.CLOSE_SFX]);
                }
                else
                {
                    AudioManager.Instance.TryPlaySFX("BDH_UI_TabClose");
                }
            }
            else
            {
                AudioManager.Instance.TryPlaySFX("BDH_UI_TabClose");
            }
        }
    }

    private void CloseCharacterTrayButtonFired()
    {
        // Unlike the contextual close, this ad check ignores FTUX state and does not need a
        // current tray.
        if (GenericFunctions.ShouldShowChartboost())
        {
            AdvertisementHelper.ShowInterstitial(GameConstants.CHARTBOOST_CHARACTER_TRAY_CLOSED);
        }

        AudioManager.Instance.TryPlaySFX("BDH_UI_TabClose");
    }

    /// <summary>
    /// Handles TrayHandler idle timer done callback.
    /// </summary>
    private void OnIdleTimerDone()
    {
        // The character tray does not count as an open tray here, so idling does not close it. The
        // phone panel counts while it is visible or animating in.
        bool hasOpenTray = m_CurrentTray != null && !(m_CurrentTray is CharacterTray);
        bool isPhonePanel = m_PhonePanel.IsShowing || !m_PhonePanel.IsHidden;
        // When idle fires with nothing open, nothing happens and the timer is not restarted. It
        // starts again only on the next RestartIdleTimer.
        if (hasOpenTray || isPhonePanel)
        {
            HideCurrentTray(true, false);
            GameServices.Instance.UIService.ShowDefaultPanels(false);
            m_TrayHintGenerator.CancelHint();
        }
    }

    public static class SaveManagerKeys
    {
        /// <summary>
        /// Key under which the pending gift shower count is saved. TryTriggerGiftShower reads it,
        /// and OnGiftShowerDone resets it to 0.
        /// </summary>
        public const string GiftShowerCount = "GiftShowerCount";
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Only touch-down and touch-move reports from a scroll item controller restart the idle
        // timer. Other notifications just pass to the base class.
        if (subject is ScrollItemController)
        {
            if (args is ScrollTouchController)
            {
                if ((args as ScrollTouchController).TouchState == ScrollTouchController.TouchStates.TouchDown || (args as ScrollTouchController).TouchState == ScrollTouchController.TouchStates.TouchMove)
                {
                    RestartIdleTimer();
                }
            }
        }
    }

    private void TryTriggerGiftShower()
    {
        int giftShowerCount = GetGiftShowerCount();
        // A zero count skips all effects but still runs the completion path, which resets the
        // count and stops any looping sound.
        if (giftShowerCount == 0)
        {
            OnGiftShowerDone();
            return;
        }

        // Stopping with StopEmittingAndClear removes leftover particles from an earlier shower
        // before this one plays.
        m_GiftShowerParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        m_GiftShowerSparklesParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        m_GiftShowerGlowCircleParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        var emission = m_GiftShowerParticleSystem.emission;

        //Calculate a rate so that the number of points matches exactly the gift count earned
        float rate = (float)giftShowerCount / m_GiftShowerParticleSystem.main.duration;
        ParticleSystem.MinMaxCurve minMaxCurve = emission.rateOverTime;
        minMaxCurve.constantMin = rate;
        minMaxCurve.constantMax = rate;
        emission.rateOverTime = minMaxCurve;

        // Both containers return to zero before tweening, so each shower starts from the same
        // place. Both moves last the emitter duration, and on completion the count is reset.
        m_GiftShowerAxisXContainer.localPosition = Vector3.zero;
        m_GiftShowerAxisYContainer.localPosition = Vector3.zero;
        m_GiftShowerSequence = DOTween.Sequence();
        m_GiftShowerSequence.Join(m_GiftShowerAxisYContainer.DOMoveY(m_GlobalAccessTrayButton.transform.position.y, m_GiftShowerParticleSystem.main.duration).SetEase(Ease.OutExpo))
            .Join(m_GiftShowerAxisXContainer.DOLocalMoveX(m_GlobalAccessTrayButton.transform.position.x, m_GiftShowerParticleSystem.main.duration))
            .OnComplete(OnGiftShowerDone);

        m_GiftShowerParticleSystem.Play();
        m_GiftShowerSparklesParticleSystem.Play();
        m_GiftShowerGlowCircleParticleSystem.Play();

        // The loop is started only if it is not already playing, so back-to-back showers do not
        // stack sounds. OnGiftShowerDone and OnDestroy stop it.
        if (!AudioManager.Instance.IsLoopingSFXPlaying("GiftShowerSFX"))
        {
            AudioManager.Instance.PlayLoopingSFX("GiftShowerSFX", "BDH_UI_LotsoGiftsFly_START",
            "BDH_UI_LotsoGiftsFly_LOOP", "BDH_UI_LotsoGiftsFly_END", 1.0f, false);
        }
    }

    private void OnGiftShowerDone()
    {
        ResetGiftShowerCount();

        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying("GiftShowerSFX"))
        {
            AudioManager.Instance.StopLoopingSFX("GiftShowerSFX", true);
        }
    }

    private int GetGiftShowerCount()
    {
        // Passes 0 as the default, so a missing key reads as no pending gifts.
        return SaveManager.Instance.Load(SaveManagerKeys.GiftShowerCount, 0);
    }

    private void ResetGiftShowerCount()
    {
        SaveManager.Instance.Save(SaveManagerKeys.GiftShowerCount, 0);
    }

    private void HandleContextualTrayDisplayedTelemetry(GameEnums.eContextualTray trayType)
    {
        // If the user is already a VIP, there's no point in showing them telemetry for upselling to VIP

        if (BDHHelper.IsUserVIP())
        {
            return;
        }

        // Only the decorations and design trays log an upsell view. Other contextual trays log
        // nothing.
        if (trayType == GameEnums.eContextualTray.HOUSE_DECORATIONS)
        {
            Telemetry.Upsell_Decoration_Viewed();
        }
        else if (trayType == GameEnums.eContextualTray.HOUSE_DESIGN)
        {
            Telemetry.Upsell_Customization_Viewed();
        }
    }
}
