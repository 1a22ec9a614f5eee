using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// First screen of the Android build: it stands while the expansion files are fetched, then goes
/// on to the targeted scene. The game's data ships inside the build, so it goes on at its start.
/// </summary>
public class OBBDownloaderView : MonoBehaviour
{
    [SerializeField] protected string m_TargetedSceneName = string.Empty;

    protected virtual void Start()
    {
        ContinueToTargetedView();
    }

    protected virtual void ContinueToTargetedView()
    {
        SceneManager.LoadScene(m_TargetedSceneName);
    }
}
