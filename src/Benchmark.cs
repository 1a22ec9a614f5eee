/*
 * Measures device speed once by counting how many prefab copies can be instantiated in a fixed
 * wall-clock window, saves that count as a score, and then loads the AppLauncher scene. Start
 * decides whether to test at all: devices reporting 1024 MB or less get a fixed low score, and a
 * previously saved score skips the test. Otherwise a coroutine waits a few frames, creates the
 * copies, destroys them and raises m_Done. Update consumes that flag on the next frame to save the
 * score and change scene.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Benchmark : View
{
    /// <summary>
    /// DateTime ticks are 100 ns each, so this window is 0.3 seconds of wall-clock time.
    /// </summary>
    private const long SECOND = 3000000; // 3M Ticks.  May need to adjust for faster or slower devices   
    private const float DEFAULT_LOW_END_SCORE = 1000f;
    private const int GIGABYTE = 1024;

    protected string Scene;

    [SerializeField]
    protected GameObject m_PrefabToInstantiate;

    private Transform m_Parent;
    private int m_InitialFrameDelay = 5;
    private int m_InstancesCreated;
    private bool m_Done;
    private float m_PerformanceScore;
    private Stopwatch m_Stopwatch;
    private readonly string SCENE_KEY = "AppLauncher";

    protected override void Start()
    {
        Scene = SCENE_KEY;

        base.Start();

        //Skip the test if max mem is 1GB or below, otherwise check for a saved score.
        if (SystemInfo.systemMemorySize > 0 && SystemInfo.systemMemorySize <= GIGABYTE)
        {
            SaveManager.Instance.Save(GameConstants.ANDROID_BENCHMARK_KEY, DEFAULT_LOW_END_SCORE);
            LoadSpecifiedScene();
        }
        else
        {
            // -1 is the not-yet-saved default, so any stored score, even 0, skips the test.
            if (SaveManager.Instance.Load(GameConstants.ANDROID_BENCHMARK_KEY, -1f) > -1f)
            {
                LoadSpecifiedScene();
            }
            else
            {
                StartTest();
            }
        }
    }

    private void Update()
    {
        if (m_Done)
        {
            UnityEngine.Debug.LogError("Benchmark complete");

            m_PerformanceScore = (float)m_InstancesCreated;

            SaveManager.Instance.Save(GameConstants.ANDROID_BENCHMARK_KEY, m_PerformanceScore);

            // Clearing the flag makes this branch run once per completed test.
            m_Done = false;

            UnityEngine.Debug.LogError("Score: " + m_PerformanceScore);
            UnityEngine.Debug.LogError("Time: " + m_Stopwatch.Elapsed.TotalSeconds);

            LoadSpecifiedScene();
        }
    }

    private void StartTest()
    {
        UnityEngine.Debug.LogError("Starting benchmark test");

        m_Parent = new GameObject("Benchmark").transform;

        StartCoroutine(RunTest());
    }

    private System.Collections.IEnumerator RunTest()
    {
        m_Stopwatch = new Stopwatch();
        m_Stopwatch.Start();


        int i = 0;

        while (i < m_InitialFrameDelay)
        {
            yield return new WaitForEndOfFrame();
            ++i;
        }


        CreateTestObjects();

        yield return new WaitForEndOfFrame();

        DestroyImmediate(m_Parent.gameObject);

        m_Done = true;

        m_Stopwatch.Stop();

    }

    private void CreateTestObjects()
    {
        long startTicks = System.DateTime.Now.Ticks;

        // Runs until the window elapses. The score is the total number of instances made, so 1800
        // copies in the window gives a score of 1800.
        while (System.DateTime.Now.Ticks - startTicks < SECOND)
        {
            GameObject goInstantiated = GameObject.Instantiate(m_PrefabToInstantiate);

            goInstantiated.transform.parent = m_Parent;

            ++m_InstancesCreated;
        }
    }

    private void LoadSpecifiedScene()
    {
        SceneManager.LoadScene(Scene);
    }
}
