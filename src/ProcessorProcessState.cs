/// <summary>

/// Defines the PROCESS state independent from the Context

/// </summary>

public class ProcessorProcessState : ProcessorBaseState

{

}
