/*
 * Starts the launch and benchmark scenes from nothing and checks what they leave behind: the names
 * of loaded scenes, the flow's last view, the save file, log messages and the stored benchmark
 * score. The first test deletes the save file so the run has to write it afresh. The second runs
 * the benchmark with no stored score and checks the tier against the score thresholds. It then
 * destroys every object and starts again, expecting no new benchmark and an unchanged score.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class StartTests : EngineTest
{
    [Fact]
    public void TheLauncherStartsItsServicesSavesAndTheFlowGoesFromSplashToItsNextView()
    {
        string saveFile = Path.Combine(Application.persistentDataPath, "SaveManager.json");
        File.Delete(saveFile);
        List<string> loaded = new List<string>();
        System.Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.name);
        SceneManager.sceneLoaded += onLoaded;

        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 10);
        SceneManager.sceneLoaded -= onLoaded;

        Assert.Equal(new[] { "Splash", "MainMenu" }, loaded);
        Assert.Equal("SPLASH", FlowManager.Instance.LastActiveViewKey);
        Assert.Contains("\"LastLaunchedVersion\"", File.ReadAllText(saveFile));
    }

    [Fact]
    public void TheFirstStartRatesTheDeviceBeforeTheLauncherAndTheSecondSkipsTheTest()
    {
        SaveManager.Instance.Remove(GameConstants.ANDROID_BENCHMARK_KEY);
        List<string> log = new List<string>();
        Application.LogCallback onLog = (message, stackTrace, type) => log.Add(message);
        Application.logMessageReceived += onLog;

        Program.BuildBenchmarkScene();
        EngineLoop.Run(1f / 30f, 12);
        float score = SaveManager.Instance.Load(GameConstants.ANDROID_BENCHMARK_KEY, -1f);
        Assert.True(score > 0f);
        // Traced thresholds: a score of 1500 gives MID, 2000 or more gives HIGH, and anything
        // below 1100 gives LOW.
        Assert.Equal(score >= 2000f ? BDHTierSystemService.eMemoryTier.HIGH : score >= 1100f ? BDHTierSystemService.eMemoryTier.MID : BDHTierSystemService.eMemoryTier.LOW, ApplicationServices.Instance.BDHTierSystem.CurrentMemoryTier);

        // Destroying every game object makes the next build a fresh start, while the score stays
        // saved in the save manager.
        foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
            Object.DestroyImmediate(gameObject);
        log.Clear();
        Program.BuildBenchmarkScene();
        EngineLoop.Run(1f / 30f, 3);
        Application.logMessageReceived -= onLog;

        Assert.DoesNotContain("Starting benchmark test", log);
        Assert.Equal(score, SaveManager.Instance.Load(GameConstants.ANDROID_BENCHMARK_KEY, -1f));
        Assert.False(ApplicationServices.IsInstanceNull);
    }
}
