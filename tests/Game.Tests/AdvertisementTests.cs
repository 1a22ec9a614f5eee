/*
 * Checks that a timed ad for the game scene asks each ad network once and reports a single result,
 * and that no ad is still being shown afterwards. The launch scene is built and run first. A log
 * listener and an ad-result counter are then attached around the timer and display calls. Both are
 * detached in the finally block so that later tests do not inherit them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landano.Advertisements;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AdvertisementTests : EngineTest
{
    [Fact]
    public void ATimedAdInTheGameSceneAsksEachAdNetworkForItsPlacementAndEndsWithNoFill()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        List<string> asked = new List<string>();
        Application.LogCallback onLog = (message, stackTrace, type) => { if (message.Contains(" asked for ")) asked.Add(message); };
        int results = 0;
        Action onResult = () => results++;
        Application.logMessageReceived += onLog;
        AdvertisementHelper.OnAdResult += onResult;
        try
        {
            Assert.True(AdTimedEventHandler.CurrentConfiguration.Data.Enabled);
            AdTimedEventHandler.StartTimer(new OnSceneLoadedGameEvent("GameScene"));
            TimedAdDisplayer.DisplayAd(new AdTimerFinished("GameScene"));
            EngineLoop.Run(1f / 30f, 10);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            AdvertisementHelper.OnAdResult -= onResult;
        }

        // The networks' log lines arrive in no fixed order, so they are sorted before comparing;
        // each network must appear exactly once, asking for one ad.
        Assert.Equal(new[] { "AppLovinWrapper", "CBWrapper", "MoPubWrapper", "VungleWrapper" }.Select(name => "[Ads] " + name + " asked for 1 ads"), asked.OrderBy(message => message));
        Assert.Equal(1, results);
        Assert.False(AdvertisementHelper.IsAttemptingToShowAd);
    }
}
