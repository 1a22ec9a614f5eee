using UnityEngine;

/// <summary>
/// Cancel state for the mixer.
/// </summary>
public class MixerCancelState : ProcessorCancelState
{

}
