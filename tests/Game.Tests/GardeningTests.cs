using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GardeningTests : EngineTest
{
    [Fact]
    public void APlantGrowsOnTheGardenTimerAndAsksForWaterUntilItIsRipeForHarvest()
    {
        if (ApplicationServices.IsInstanceNull)
            Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 3);
        PlantEvolutionService garden = new GameObject("PlantEvolutionService").AddComponent<PlantEvolutionService>();
        typeof(PlantEvolutionService).GetField("m_PlantsStatsHandler", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(garden, garden.gameObject.AddComponent<PlantStatsDataHandler>());
        garden.Init();
        GrowthData bed = garden.GetGrowthData("GardeningTestBed");
        bed.Load(new Hashtable { { "PlantCategory", "CROPS" }, { "PlantGrowthData", new Hashtable { { "PlantType", "CARROT" }, { "PlantTotalAdjustedLifetime", "00:00:00" } } } });

        garden.SetCurrentlyInGarden(true);
        EngineLoop.Run(0.25f, 120);
        Assert.Equal("Leaves", bed.PlantGrowthData.CurrentState);
        Assert.False(garden.IsOnePlantRipe());
        Assert.Equal(GameEnums.ePlantNeedsType.WATER, bed.GeneratePlantStatsInfo().PlantNeeds);

        EngineLoop.Run(0.25f, 140);
        Assert.Equal("Ripe", bed.PlantGrowthData.CurrentState);
        Assert.True(garden.IsOnePlantRipe());
        Assert.Equal(GameEnums.ePlantNeedsType.HARVEST, garden.GetMostUrgentPlantStatusInfo().PlantNeeds);
        Object.Destroy(garden.gameObject);
        EngineLoop.Step(0.1f);
    }
}
