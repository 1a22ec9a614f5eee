/// <summary>
/// Processor idle state that adds nothing to ProcessorBaseState.
/// </summary>
public class ProcessorIdleState : ProcessorBaseState
{
}
