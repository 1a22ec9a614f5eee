/// <summary>
/// Stove top begin state. Takes in an item.
/// </summary>
public class StoveTopBeginState : ProcessorBaseState
{
    #region Constants

    private const float START_STATE_WAIT_TIME = 0.0f;
    private const float END_STATE_WAIT_TIME = 0.0f;

    #endregion

    #region Fields

    private Timer m_WaitTimer = null;

    #endregion

    #region Public Methods

    public StoveTopProcessorContext CurrentStoveTopContext
    {
        get { return m_CurrentContext as StoveTopProcessorContext; }
    }

    /// <summary>
    /// OnDestroy method.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_WaitTimer != null)
        {
            m_WaitTimer.Stop();
            m_WaitTimer.m_OnDone = null;
        }
    }

    /// <summary>
    /// Called when this state begins.
    /// </summary>
    public override void OnBegin()
    {
        base.OnBegin();

        if (m_WaitTimer == null)
        {
            // Both wait times are zero, so the timer only orders the callbacks and adds no delay.
            m_WaitTimer = new Timer(START_STATE_WAIT_TIME);
            m_WaitTimer.IsHandlingPauseManager = true;
        }

        // The callback is assigned on every entry because the chain below replaces it with the end
        // callback.
        m_WaitTimer.m_OnDone = OnStartWaitTimerDone;

        m_WaitTimer.Start(START_STATE_WAIT_TIME);
    }

    /// <summary>
    /// Updates the current state.
    /// </summary>
    public override void UpdateState()
    {
        base.UpdateState();

        if (m_WaitTimer != null)
        {
            m_WaitTimer.Update();
        }
    }

    /// <summary>
    /// Method called when state is done.
    /// </summary>
    private void OnStartWaitTimerDone()
    {
        CurrentStoveTopContext.ShakeCookingItems();
        
        // The callback is swapped before the timer restarts, so the second expiry reaches the end
        // handler instead of shaking the items again.
        m_WaitTimer.m_OnDone = OnEndStateWaitTimerDone;
        m_WaitTimer.Start(END_STATE_WAIT_TIME);
    }

    private void OnEndStateWaitTimerDone()
    {
        m_IsDone = true;
    }

    #endregion
}
