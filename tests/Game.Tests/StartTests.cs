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
}
