using UnityEngine;

/// <summary>
/// Lets plain objects tick every frame: UpdateCallback runs in the Update of a hidden component
/// created on the first subscription.
/// </summary>
public class UpdateRunner : MonoBehaviour
{
    private static UpdateRunner s_Runner;
    private static System.Action s_UpdateCallback;

    public static event System.Action UpdateCallback
    {
        add
        {
            if (s_Runner == null)
            {
                GameObject runnerObject = new GameObject("UpdateRunner");
                DontDestroyOnLoad(runnerObject);
                s_Runner = runnerObject.AddComponent<UpdateRunner>();
            }
            s_UpdateCallback += value;
        }
        remove { s_UpdateCallback -= value; }
    }

    private void Update()
    {
        if (s_UpdateCallback != null)
            s_UpdateCallback();
    }
}
