using static GameEnums;

/// <summary>
/// Auto end state.
/// </summary>
public class ProcessorAutoEndState : ProcessorBaseState
{
	#region Public Methods

	/// <summary>
	/// Called when this state is entered.
	/// </summary>
	public override void OnBegin()
    {
        // The state marks itself done on entry, so it ends after a single pass.
        base.OnBegin();
        m_IsDone = true;
    }

    #endregion
}
