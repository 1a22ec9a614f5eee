using static GameEnums;
using UnityEngine;

/// <summary>
/// Generic Idle state.
/// </summary>
public class MixerIdleState : ProcessorIdleState
{
    #region Classes and Enumerators

    #endregion

    #region Events

    #endregion

    #region Public Properties and Methods

    #endregion

    #region Implementation

    #endregion
}
