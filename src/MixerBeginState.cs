using UnityEngine;

/// <summary>
/// Begin state for the mixer.
/// </summary>
public class MixerBeginState : ProcessorBeginState
{
	#region Properties

    private MixerContext CurrentMixerContext
    {
        get { return m_CurrentContext as MixerContext; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Updates the begin state.
    /// </summary>
    public override void UpdateState()
    {
        // The base update runs first, then a closed mixer forces the state to finish instead of
        // waiting.
        base.UpdateState();

        // If our mixer is closed, we cannot enter this state.
        if (!CurrentMixerContext.IsMixerOpen)
        {
            m_IsDone = true;
        }
    }

    #endregion
}
