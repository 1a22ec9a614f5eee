/// <summary>
/// Dispatched when the ad cooldown ends, keyed by the view that is current at that moment.
/// </summary>
public class AdTimerFinished : AdTimedEvent
{
	public AdTimerFinished(string currentViewName) : base(currentViewName)
	{

	}
}
