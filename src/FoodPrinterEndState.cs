/*
 * An empty end state for the food printer; all of its behaviour comes from ProcessorEndState.
 */
#region Namespaces
using UnityEngine;
#endregion

public class FoodPrinterEndState : ProcessorEndState
{
}
