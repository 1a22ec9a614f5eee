/* Event HANDLER Interface */
public interface IGameEvent
{
    /// <summary>
    /// Key has a setter, so an event's key can change after creation.
    /// </summary>
    string Key {get; set; }
}
