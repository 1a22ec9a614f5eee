/// <summary>
/// Stove top end state. Releases the items on top of the container within the context.
/// </summary>
public class StoveTopEndState : ProcessorBaseState
{
    #region Constants

    protected const float STOVE_TOP_COOL_DOWN_TIME = 2.0f;

    #endregion

    #region Public Methods

    public StoveTopProcessorContext CurrentStoveTopContext
    {
        get { return m_CurrentContext as StoveTopProcessorContext; }
    }

    /// <summary>
    /// Processes the state's behaviour when entered.
    /// </summary>
    public override void OnBegin()
    {
        base.OnBegin();

        // Stackables are released before the shake stops, so items are freed even if the shake
        // tween is still running.
        CurrentStoveTopContext.SetStackablesStatus(true, true);

        CurrentStoveTopContext.StopCookingShakeTweener();

        m_IsDone = true;
    }

    #endregion
}
