using UnityEngine;
using Xunit;

[Collection("Engine")]
public class InfoLoadingScreenTests : EngineTest
{
    [Fact]
    public void OnAHighTierTheShippedScreensTurnTheInfoLoadingScreensOn()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        SaveManager.Instance.Save(GameConstants.ANDROID_BENCHMARK_KEY, 2000f);
        try
        {
            ApplicationServices.Instance.BDHTierSystem.Initialize();
            InfoLoadingScreenManager screens = new GameObject("InfoLoadingScreenManager").AddComponent<InfoLoadingScreenManager>();
            screens.Init();
            Assert.True(screens.IsFeatureEnabled);
        }
        finally
        {
            SaveManager.Instance.Remove(GameConstants.ANDROID_BENCHMARK_KEY);
            ApplicationServices.Instance.BDHTierSystem.Initialize();
        }
    }
}
