/// <summary>
/// Game event keyed by the view name that is current when a scene has loaded.
/// </summary>
public class OnSceneLoadedGameEvent : BaseGameEvent
{
	public OnSceneLoadedGameEvent(string currentViewName)
	{
		Key = currentViewName;
	}
}
