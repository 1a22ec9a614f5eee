/// <summary>
/// Started with the configurations at launch. No item in the game is switched on or off through
/// it, so starting it sets up nothing further.
/// </summary>
public class ActiveItemManager : Singleton<ActiveItemManager>
{
    public new void Initialize()
    {
    }
}
