/*
 * Gives a tappable button a pressed-then-released look. A tap sets the visual handler to its
 * pressed state and restarts a short timer. When that timer finishes, the handler is set back to
 * released. The timer is advanced from Update. Its done callback is attached in Initialize and
 * cleared in StartPreDestruction, so Initialize has to run before taps can release the button
 * visually.
 */
using UnityEngine;

public class BaseTapActivityButtonComponent : BaseTapComponent
{
    [Header("Activity Button BTABC - Components")]
    [SerializeField] protected bool m_UseActivityButtonVisuals = false;
    [SerializeField] protected ActivityButtonVisualHandler m_ActivityButtonVisualHandler;

    /// <summary>
    /// The pressed look lasts for this many seconds after a tap before the released state is
    /// applied.
    /// </summary>
    private const float BUTTON_PRESS_RESET_WAIT_TIME = 0.30f;

    private Timer m_ButtonPressResetWaitTimer = new Timer(BUTTON_PRESS_RESET_WAIT_TIME);

    protected override void Update()
    {
        base.Update();

        m_ButtonPressResetWaitTimer.Update();
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        if (m_UseActivityButtonVisuals)
        {
            m_ActivityButtonVisualHandler.Initialize(true);
        }

        m_ButtonPressResetWaitTimer.IsHandlingPauseManager = true;
        m_ButtonPressResetWaitTimer.m_OnDone += OnButtonPressResetWaitTimerDone;
    }

    public override void OnTapped()
    {
        base.OnTapped();

        if (m_UseActivityButtonVisuals)
        {
            TriggerActivityButtonPressedLogic();
        }
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        if (m_UseActivityButtonVisuals)
        {
            m_ActivityButtonVisualHandler.CleanUp();
        }

        // The timer is stopped and every m_OnDone subscriber is dropped, so the released-state
        // callback cannot fire on a component that is being torn down.
        m_ButtonPressResetWaitTimer.Stop();
        m_ButtonPressResetWaitTimer.m_OnDone = null;
    }

    private void TriggerActivityButtonPressedLogic()
    {
        if (m_UseActivityButtonVisuals)
        {
            m_ActivityButtonVisualHandler.SetToPressedState();
        }

        m_ButtonPressResetWaitTimer.Restart();
    }

    private void OnButtonPressResetWaitTimerDone()
    {
        if (m_UseActivityButtonVisuals)
        {
            m_ActivityButtonVisualHandler.SetToReleasedState();
        }
    }
}
