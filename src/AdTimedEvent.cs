/// <summary>
/// Game event whose Key holds the view name that was current when the event was raised.
/// </summary>
public class AdTimedEvent : BaseGameEvent
{
	public AdTimedEvent(string currentViewName)
	{
		Key = currentViewName;
	}
}
