using UnityEngine;

/// <summary>
/// One component of type T for the whole app: the first one to wake is kept across scene loads
/// and later ones destroy themselves. Instance creates it on its own GameObject when none exists.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                T instance = FindObjectOfType<T>();
                if (instance == null)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                instance.Register();
            }
            return s_Instance;
        }
    }

    public static bool IsInstanceNull { get { return s_Instance == null; } }

    public static void PrewarmInstance()
    {
        T instance = Instance;
    }

    protected virtual void Awake()
    {
        Register();
    }

    private void Register()
    {
        if (s_Instance == null)
        {
            s_Instance = (T)this;
            DontDestroyOnLoad(gameObject);
            Initialize();
        }
        else if (s_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    protected virtual void Initialize()
    {
    }

    protected virtual void OnDestroy()
    {
        if (s_Instance == this)
            s_Instance = null;
    }
}
