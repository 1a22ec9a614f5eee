using static GameEnums;
using UnityEngine;

public class MixerEndState : ProcessorEndState
{
    #region Public Methods

    /// <summary>
    /// Called when this state is entered.
    /// </summary>
    public override void OnBegin()
    {
        // The end state finishes as soon as it is entered, after the base entry logic has run.
        base.OnBegin();
        m_IsDone = true;
    }

    #endregion
}
