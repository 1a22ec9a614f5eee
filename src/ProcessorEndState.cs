/*
 * A terminal processor state with no behaviour beyond ProcessorBaseState.
 */
#region Namespaces
using UnityEngine;
#endregion

public class ProcessorEndState : ProcessorBaseState
{
}
