/// <summary>
/// One plain object of type T for the whole app, created and initialised on first use.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new T();
                s_Instance.Initialize();
            }
            return s_Instance;
        }
    }

    public static bool IsInstanceNull { get { return s_Instance == null; } }

    protected virtual void Initialize()
    {
    }
}
