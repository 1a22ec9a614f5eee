/// <summary>

/// Defines the BEGIN state independent from the Context

/// </summary>

public class ProcessorBeginState : ProcessorBaseState

{

}
