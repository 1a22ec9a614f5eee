/*
 * Checks the seed spotlight service as the launch scene sets it up. The helper moves the test
 * clock to a day inside the shipped spotlight's window, builds the launch scene, runs five frames
 * of 1/30 s and returns the service. Each test then changes the date or the active seed and calls
 * Refresh. Each test sets the clock back to the real time at its end, because the "Engine"
 * collection shares that clock with later tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SeedSpotlightTests : EngineTest
{
    // The launch scene's spotlight service on a day inside the shipped spotlight's window.
    private static SeedSpotlightService LaunchSceneOnTheShippedSpotlight()
    {
        TestScene.MoveClockTo(new System.DateTime(2026, 12, 20));
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        return ApplicationServices.Instance.SeedSpotlightService;
    }

    [Fact]
    public void TheShippedSpotlightFreesItsVipSeedInsideItsWindowAndTheDailyGiftCalendarFillsFromTheSeedPools()
    {
        SeedSpotlightService spotlight = LaunchSceneOnTheShippedSpotlight();

        Assert.Equal("LemonTree", spotlight.ActiveSpotlightSeed.Data.PlantType);
        Assert.True(spotlight.ActiveSeedData.IsVIPOnly);
        Assert.False(spotlight.ActiveSeedData.IsLocked);
        Assert.False(spotlight.IsLastDayForSpotlight);
        List<DailyGiftProgressionHelper.CalendarSlotWinnableObjects> calendar = DailyGiftProgressionHelper.GetFullCalendarWinnableObjects();
        Assert.Equal(9, calendar.Count);
        Assert.All(calendar, slot =>
        {
            Assert.StartsWith("GardenSeed_", slot.m_BasicSeedName);
            Assert.Equal(2, slot.m_VIPSeedNames.Count);
            Assert.Equal(2, slot.m_ConsumableNames.Count);
        });

        // Mid-February 2027 lies outside the shipped window, so Refresh reports a change and
        // leaves no active spotlight.
        TestScene.MoveClockTo(new System.DateTime(2027, 2, 15));
        Assert.True(spotlight.Refresh());
        Assert.Null(spotlight.ActiveSpotlightSeed);
        TestScene.MoveClockTo(System.DateTime.Now);
    }

    [Fact]
    public void ASpotlightForAPlantMissingFromTheSeedDataIsNotTakenAsActive()
    {
        SeedSpotlightService spotlight = LaunchSceneOnTheShippedSpotlight();

        // The active spotlight is renamed to a plant the seed data lacks, so the next Refresh
        // finds no matching seed and clears it.
        spotlight.ActiveSpotlightSeed.Data.PlantType = "Coconut";
        Assert.True(spotlight.Refresh());
        Assert.Null(spotlight.ActiveSpotlightSeed);
        TestScene.MoveClockTo(System.DateTime.Now);
    }
}
