/// <summary>

/// Defines the CANCEL state independent from the Context

/// </summary>

public class ProcessorCancelState : ProcessorBaseState

{

}
