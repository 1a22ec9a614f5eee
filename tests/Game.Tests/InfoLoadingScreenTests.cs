/*
 * Drives the info loading screen manager through the engine loop and counts its intro and outro
 * done callbacks. The first test saves a benchmark score high enough for a high tier, then runs
 * two intro and outro rounds, each of which must fire its done event and switch the active flag on
 * and then off. The second empties every list of screen data by reflection and expects the intro
 * to report done at once with nothing showing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class InfoLoadingScreenTests : EngineTest
{
    [Fact]
    public void OnAHighTierTheShippedInfoLoadingScreensShowAndGo()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        // 2000 is the lowest score the start tests map to HIGH, and it is saved before the tier
        // system is initialised on the next line.
        SaveManager.Instance.Save(GameConstants.ANDROID_BENCHMARK_KEY, 2000f);
        try
        {
            ApplicationServices.Instance.BDHTierSystem.Initialize();
            InfoLoadingScreenManager screens = new GameObject("InfoLoadingScreenManager").AddComponent<InfoLoadingScreenManager>();
            screens.Init();
            Assert.True(screens.IsFeatureEnabled);
            int intros = 0, outros = 0;
            screens.OnLoadingScreenIntroDoneAction += () => intros++;
            screens.OnLoadingScreenOutroDoneAction += () => outros++;
            // The types take turns: a tip, then an upcoming feature.
            for (int i = 1; i <= 2; i++)
            {
                screens.ShowLoadingScreenIntro();
                // Twenty 0.1 s steps give the intro two seconds of frames before its done count is
                // checked.
                EngineLoop.Run(0.1f, 20);
                Assert.True(intros == i && screens.IsCurrentlyActive);
                screens.ShowLoadingScreenOutro();
                EngineLoop.Run(0.1f, 20);
                Assert.True(outros == i && !screens.IsCurrentlyActive);
            }
        }
        finally
        {
            // Removing the score and initialising again puts the tier back for later tests in the
            // shared Engine collection, even when an assertion fails.
            SaveManager.Instance.Remove(GameConstants.ANDROID_BENCHMARK_KEY);
            ApplicationServices.Instance.BDHTierSystem.Initialize();
        }
    }

    [Fact]
    public void WithEveryPoolEmptyTheIntroIsDoneAtOnceWithNoScreen()
    {
        LaunchScene();
        InfoLoadingScreenManager screens = new GameObject("InfoLoadingScreenManager").AddComponent<InfoLoadingScreenManager>();
        screens.Init();
        foreach (string list in new[] { "m_InitialTipsAndTricksDataList", "m_InitialUpcomingFeaturesDataList", "m_InitialUpsellDataList",
                                        "m_TipsAndTricksDataPool", "m_UpcomingFeaturesDataPool", "m_UpsellDataPool" })
            ((List<InfoLoadingScreenData>)Get(screens, list)).Clear();
        int intros = 0;
        screens.OnLoadingScreenIntroDoneAction += () => intros++;

        screens.ShowLoadingScreenIntro();

        Assert.True(intros == 1 && !screens.IsCurrentlyActive);
    }
}
