/*
 * Keeps one registry of cameras keyed by name for the whole process. The manager creates itself on
 * first access to Instance, and its Awake loads the main and GUI cameras from Resources prefabs.
 * Every camera takes its size from one shared CameraSizeCalculator: RecalculateAspect recomputes
 * the size and reapplies it to every camera in the dictionary, while RegisterCamera applies it to
 * a single new camera. The manager and its two cameras survive scene loads, and each frame the
 * manager clears the screen to CLEAR_COLOR.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    private const string MAIN_CAMERA_PATH = "Prefabs/Cameras/MainCamera";
    private const string GUI_CAMERA_PATH = "Prefabs/Cameras/GUICamera";

    public static Color CLEAR_COLOR = new Color(0f, 0f, 0f, 1f);

    /// <summary>
    /// The first instance sets this in Awake, and only that same instance clears it in OnDestroy,
    /// so destroying a duplicate never nulls it.
    /// </summary>
    private static CameraManager m_Instance;
    private Camera m_MainCamera;
    protected AudioListener m_GUICameraAudioListener;
    private Dictionary<string, Camera> m_Cameras = new Dictionary<string, Camera>();
    private CameraSizeCalculator m_CameraResizer = new CameraSizeCalculator();

    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }

    public static CameraManager Instance
    {
        get
        {
            // Init adds the component to a new GameObject, and Unity runs Awake during
            // AddComponent, so m_Instance is already set when this returns.
            Init();
            return m_Instance;
        }
    }

    public Camera this[string key]
    {
        get
        {
            // A key that was never registered throws KeyNotFoundException from the dictionary. A
            // registered camera that is null or destroyed only logs an error and is still
            // returned.
            if (m_Cameras[key] == null)
            {
                Debug.LogError("Camera is not registered");
            }
            return m_Cameras[key];
        }
    }

    public Camera MainCamera
    {
        get { return m_MainCamera; }
    }

    public Camera GUICamera
    {
        get { return this["GUICamera"]; }
    }

    public List<string> RegisteredKeys
    {
        get
        {
            if (m_Cameras.Keys == null)
            {
                return new List<string>();
            }
            return m_Cameras.Keys.ToList();
        }
    }

    protected void Awake()
    {
        // A second manager logs a warning and then does nothing more: it registers no cameras and
        // does not destroy itself.
        if (m_Instance != null)
        {
            Debug.LogWarning("CameraManager has already been initialized.");
            return;
        }

        m_Instance = this;
        m_CameraResizer.CalculateAspect();

        m_MainCamera = CreateCamera(MAIN_CAMERA_PATH);
        m_Cameras.Add("MainCamera", m_MainCamera);

        Camera guiCamera = CreateCamera(GUI_CAMERA_PATH);
        m_Cameras.Add("GUICamera", guiCamera);

        RecalculateAspect();
    }

    protected void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    private void Update()
    {
        GL.Clear(true, true, CLEAR_COLOR);
    }

    private static Camera CreateCamera(string prefabPath)
    {
        GameObject prefab = Resources.Load(prefabPath, typeof(GameObject)) as GameObject;
        Transform prefabTransform = prefab.transform;
        Vector3 position = new Vector3(prefabTransform.position.x, prefabTransform.position.y, prefabTransform.localPosition.z);

        Camera cam = Instantiate(prefab).GetComponent<Camera>();
        cam.transform.localPosition = position;
        DontDestroyOnLoad(cam);
        return cam;
    }

    public static void Init()
    {
        if (m_Instance == null)
        {
            GameObject managerObject = new GameObject("CameraManager");
            managerObject.AddComponent<CameraManager>();
            DontDestroyOnLoad(managerObject);
        }
    }

    public void RegisterCamera(string cameraName, Camera cam, bool applyAspect = true)
    {
        // A duplicate name is rejected with an error, and the camera already stored under that
        // name stays in place.
        if (m_Cameras.ContainsKey(cameraName))
        {
            Debug.LogError("Camera with this name already exists!");
            return;
        }
        if (applyAspect)
        {
            ApplyAspect(cam);
        }
        m_Cameras.Add(cameraName, cam);
    }

    public void ApplyAspect(Camera cam)
    {
        m_CameraResizer.ApplyAspect(cam);
    }

    public void RecalculateAspect()
    {
        m_CameraResizer.CalculateAspect();
        foreach (Camera cam in m_Cameras.Values)
        {
            m_CameraResizer.ApplyAspect(cam);
        }
    }

    public void UnregisterCamera(string cameraName)
    {
        if (!m_Cameras.ContainsKey(cameraName))
        {
            Debug.LogWarning("Camera already removed!");
            return;
        }
        m_Cameras.Remove(cameraName);
    }

    public bool HasCamera(string cameraKey)
    {
        return m_Cameras.ContainsKey(cameraKey) && m_Cameras[cameraKey] != null;
    }

    public void SetGUICameraAudioListenerStatus(bool enable)
    {
        if (m_GUICameraAudioListener == null)
        {
            m_GUICameraAudioListener = GUICamera.gameObject.GetComponent<AudioListener>();
        }
        // If the GUI camera has no AudioListener, the field stays null and the lookup runs again
        // on the next call.
        if (m_GUICameraAudioListener != null)
        {
            m_GUICameraAudioListener.enabled = enable;
        }
    }
}
