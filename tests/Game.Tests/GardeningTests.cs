/*
 * Tests gardening: plants growing on the plant evolution timer, parsing of the plant stats
 * configuration, shears on trees and rotten plots, the garden status panel, the status display
 * pool, wet soil, seeding a pot, vases and growth-stage animation. Helpers build states, soils and
 * plants as prefabs would, setting private fields by reflection. The tests then drive time through
 * EngineLoop or the growth data, and assert on state IDs, needs and visuals. Growth data is loaded
 * from hashtables that name a category, a plant type and a total adjusted lifetime in hours,
 * minutes and seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class GardeningTests : EngineTest
{
    /// <summary>
    /// Reads a non-public instance field by name and casts it to T; the field must be declared on
    /// the object's runtime type itself, since this lookup does not return private fields declared
    /// on base classes.
    /// </summary>
    private static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    private static T State<T>(string id) where T : GardeningState
    {
        // The state's object is named after the id, and the id is also stored as its m_StateID, so
        // the two match.
        T state = new GameObject(id).AddComponent<T>();
        SetDeclared(state, "m_StateID", id);
        return state;
    }

    // A plant on the garden plot soilId in the given states, started in the first, as its prefab would be.
    private static PlantComponent Plant(string soilId, GameEnums.ePlantType type, params PlantState[] states)
    {
        SoilComponent soil = new GameObject("Soil").AddComponent<SoilComponent>();
        SetDeclared(soil, "m_SoilID", soilId);
        Program.Fill(soil, soil.transform, 0);
        PlantComponent plant = soil.gameObject.AddComponent<PlantComponent>();
        SetDeclared(plant, "m_PlantType", type);
        PlantGardeningContext context = plant.gameObject.AddComponent<PlantGardeningContext>();
        SetDeclared(plant, "m_PlantGardeningContext", context);
        Program.Fill(plant, plant.transform, 0);
        // The plant and its soil share one object, and the soil is also linked to the plant
        // explicitly.
        plant.SoilComponent = soil;
        // The given states are copied into a new list, and states[0] becomes the initial state, so
        // at least one state must be passed.
        SetDeclared(context, "m_States", new List<GardeningState>(states));
        SetDeclared(context, "m_InitialState", states[0]);
        // State-start effects are switched off before Initialize enters the first state.
        context.PlayStateStartVFX = false;
        context.Initialize(plant);
        return plant;
    }

    [Fact]
    public void APlantGrowsOnTheGardenTimerAndAsksForWaterUntilItIsRipeForHarvest()
    {
        LaunchScene();
        PlantEvolutionService garden = new GameObject("PlantEvolutionService").AddComponent<PlantEvolutionService>();
        // The stats handler is attached by reflection before Init.
        typeof(PlantEvolutionService).GetField("m_PlantsStatsHandler", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(garden, garden.gameObject.AddComponent<PlantStatsDataHandler>());
        garden.Init();
        GrowthData bed = garden.GetGrowthData("GardeningTestBed");
        // The carrot starts with zero adjusted lifetime, so it grows from the first frame spent in
        // the garden.
        bed.Load(new Hashtable { { "PlantCategory", "CROPS" }, { "PlantGrowthData", new Hashtable { { "PlantType", "CARROT" }, { "PlantTotalAdjustedLifetime", "00:00:00" } } } });

        garden.SetCurrentlyInGarden(true);
        // 120 steps of 0.25 s give 30 s in the garden, by which the carrot has leaves and needs
        // water but is not ripe.
        EngineLoop.Run(0.25f, 120);
        Assert.Equal("Leaves", bed.PlantGrowthData.CurrentState);
        Assert.False(garden.IsOnePlantRipe());
        Assert.Equal(GameEnums.ePlantNeedsType.WATER, bed.GeneratePlantStatsInfo().PlantNeeds);

        // 140 more steps add 35 s, 65 s in all, by which the carrot is ripe and harvesting is the
        // most urgent need.
        EngineLoop.Run(0.25f, 140);
        Assert.Equal("Ripe", bed.PlantGrowthData.CurrentState);
        Assert.True(garden.IsOnePlantRipe());
        Assert.Equal(GameEnums.ePlantNeedsType.HARVEST, garden.GetMostUrgentPlantStatusInfo().PlantNeeds);
        // The service is destroyed, and one more step lets the destruction take effect, as Unity
        // destroys objects at the end of the frame.
        Object.Destroy(garden.gameObject);
        EngineLoop.Step(0.1f);
    }

    [Fact]
    public void APlantStatsFileNamingFastGrowingCropsListsThemAsFastGrowing()
    {
        PlantStatsConfiguration.PlantStatsConfigData stats = TelraTia.JsonUtilities.JsonConvert.Deserialize<PlantStatsConfiguration.PlantStatsConfigData>(
            "{\"CropsBirthToRipeDuration\": \"00:01:00\", \"FastGrowingCropsTypes\": [\"TOMATO\", \"GREEN_PEPPER\"]}");
        // The fast-growing crop names come back as enum values in the order they are listed.
        Assert.Equal(new[] { GameEnums.ePlantType.TOMATO, GameEnums.ePlantType.GREEN_PEPPER }, stats.GetFastGrowingCropPlantTypes());
    }

    [Fact]
    public void ShearsHarvestATreeEachTimeItRipensWithItsBarStartingEmptyAndClearARottenPlotForItsNextReport()
    {
        GameScene();
        PlantEvolutionService garden = ApplicationServices.Instance.PlantEvolutionService;
        GrowthData data = garden.GetGrowthData("GardeningTestTree");
        // The apple tree's growth data is loaded with nine hours of adjusted lifetime.
        data.Load(new Hashtable { { "PlantCategory", "TREES" }, { "PlantGrowthData", new Hashtable { { "PlantType", "APPLE_TREE" }, { "PlantTotalAdjustedLifetime", "09:00:00" } } } });
        garden.SetCurrentlyInGarden(true);
        TreeRipePlantState ripe = State<TreeRipePlantState>("OldRipe");
        SetDeclared(ripe, "m_FruitAnimationSpawnLocations", new List<GameObject>());
        // The ripe state comes first, so the tree starts ripe; its fruit spawn list is empty.
        PlantComponent tree = Plant("GardeningTestTree", GameEnums.ePlantType.APPLE_TREE, ripe, State<TreeLeavesPlantState>("OldLeaves"));
        ShearsTransformationComponent shears = new GameObject("Shears").AddComponent<ShearsTransformationComponent>();

        tree.ProcessPlantTransformation(shears, GameEnums.eActionType.DROPPED_ON);
        // After shearing, the data is back in the leaves state and the time left until ripe equals
        // the whole time to the ripe stage, so the progress bar starts empty.
        Assert.Equal("OldLeaves", data.PlantGrowthData.CurrentState);
        Assert.Equal(data.PlantGrowthData.GetTotalTimeUntilRipeStage(), data.PlantGrowthData.GetTimeUntilRipeState);
        tree.UpdateWithGrowthData(data);
        // Five hours (5 × 3600 s) are added to the growth data; once the plant reads it again it
        // is ripe and can be sheared a second time.
        data.UpdateWithValidatedTimeInterval(5 * 3600, System.DateTime.Now);
        tree.UpdateWithGrowthData(data);
        Assert.Equal("OldRipe", tree.PlantContext.CurrentState.StateID);
        Assert.True(tree.IsPlantTransformationPossible(shears, GameEnums.eActionType.DROPPED_ON));

        // The key names the rotten plot's soil id and is set false first, so the true read after
        // the plant is built comes from entering the rotten state.
        SaveManager.Instance.Save("SOIL_GardeningTestRotten_TELEMETRY_SENT", false);
        PlantComponent rotten = Plant("GardeningTestRotten", GameEnums.ePlantType.CARROT, State<RottenPlantState>("Rotten"));
        Assert.True(rotten.WasRottenTelemetrySent());
        rotten.ProcessPlantTransformation(shears, GameEnums.eActionType.DROPPED_ON);
        // Clearing the rotten plot with shears resets the flag, so that plot's next rotten state
        // can report again.
        Assert.False(rotten.WasRottenTelemetrySent());
    }

    [Fact]
    public void TheGardenPanelTakesThePlantsMostUrgentNeedAfterItsFirstWaitAndAgainSoonWhileTheUIIsBusy()
    {
        GameServices services = GameScene();
        // The panel and its UI panel are reached through private fields, and the UI panel is set
        // to hide on start.
        GardenStatusPanel panel = Get<GardenStatusPanel>(services.UIService, "m_GardenStatusPanel");
        SetDeclared(Get<EliteUIPanel>(panel, "m_UIPanel"), "m_HideOnStart", true);
        AlriLixAtlasData icons = ScriptableObject.CreateInstance<AlriLixAtlasData>();
        // The atlas the needs sprite switches to holds only the two hint icons, so the current
        // sprite names one of them.
        icons.m_SpriteNames.AddRange(new[] { "InGame_HarvestHint_Icon", "InGame_WaterHint_Icon" });
        AlriLix needs = Get<AlriLix>(panel, "m_PlantNeedsSprite");
        needs.SwitchCollection(icons);
        GrowthData carrot = ApplicationServices.Instance.PlantEvolutionService.GetGrowthData("GardeningTestPanel");
        carrot.Load(new Hashtable { { "PlantCategory", "CROPS" }, { "PlantGrowthData", new Hashtable { { "PlantType", "CARROT" }, { "PlantTotalAdjustedLifetime", "00:00:30" } } } });

        // No game view opens in a test, so the UI stays busy: the panel takes the need, stays hidden and looks again 10 s later.
        panel.Initialize();
        // 84 steps of 0.25 s give 21 s, past the panel's first wait, while the carrot still needs
        // water.
        EngineLoop.Run(0.25f, 84);
        Assert.Equal("InGame_WaterHint_Icon", needs.CurrentSprite);
        Assert.False(panel.IsShowing);
        // Reloading the data with 70 s of lifetime makes the carrot ripe; the 40 steps of 0.25 s
        // that follow cover the 10 s until the panel looks again.
        carrot.Load(new Hashtable { { "PlantCategory", "CROPS" }, { "PlantGrowthData", new Hashtable { { "PlantType", "CARROT" }, { "PlantTotalAdjustedLifetime", "00:01:10" } } } });
        EngineLoop.Run(0.25f, 40);
        Assert.Equal("InGame_HarvestHint_Icon", needs.CurrentSprite);
    }

    [Fact]
    public void TheStatusDisplayPoolIsBuiltWithItsFallbackCountWithoutApplicationServices()
    {
        PlantStatusDisplayManager pool = new GameObject("PlantStatusDisplayManager").AddComponent<PlantStatusDisplayManager>();
        SetDeclared(pool, "m_AnchorTransform", pool.transform);
        // No scene is launched, so ApplicationServices is absent and the pool falls back to
        // building five displays.
        pool.Initialize();
        Assert.Equal(5, Get<List<PlantStatusInGameDisplay>>(pool, "m_StatusDisplayPool").Count);
    }

    [Fact]
    public void AWetPotKeepsItsWetSoilWhenAnotherPotIsThrownAway()
    {
        GameScene();
        MeshRenderer wetSoil = null;
        SoilContext[] pots = new SoilContext[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject pot = new GameObject("Pot");
            InteractiveObject potObject = pot.AddComponent<InteractiveObject>();
            SoilComponent soil = pot.AddComponent<SoilComponent>();
            Program.Fill(soil, pot.transform, 0);
            SoilCleanState clean = State<SoilCleanState>("CLEAN");
            // wetSoil is reassigned on each pass, so after the loop it is the second pot's
            // renderer, the pot made wet below.
            wetSoil = pot.AddComponent<MeshRenderer>();
            Get<List<MeshRenderer>>(clean, "m_SoilMeshRenderers").Add(wetSoil);
            SetDeclared(soil.SoilContext, "m_States", new List<GardeningState> { clean });
            SetDeclared(soil.SoilContext, "m_InitialState", clean);
            Program.Fill(potObject, pot.transform, 0);
            SetDeclared(potObject, "m_InteractiveComponents", new List<BaseInteractiveComponent> { soil });
            potObject.Initialize();
            pots[i] = soil.SoilContext;
        }

        // Only the second pot is made wet, and 2 s pass (8 steps of 0.25 s) before the first pot
        // is destroyed.
        pots[1].SetWetSoilState(true, false, false);
        EngineLoop.Run(0.25f, 8);
        Object.Destroy(pots[0].gameObject);
        EngineLoop.Step(0.1f);
        // The second pot's soil renderer must still have a material after the other pot's
        // destruction has been processed.
        Assert.True(wetSoil.sharedMaterial != null);
    }

    [Fact]
    public void ACarrotSeedDroppedOnACleanPotLoadsThePlantItsDataNames()
    {
        GameScene();
        GameObject pot = new GameObject("Pot");
        InteractiveObject potObject = pot.AddComponent<InteractiveObject>();
        SoilComponent soil = pot.AddComponent<SoilComponent>();
        Program.Fill(soil, pot.transform, 0);
        SoilCleanState clean = State<SoilCleanState>("CLEAN");
        SoilPlantState planted = State<SoilPlantState>("PLANT");
        // A PLANT trigger on clean soil leads to the planted state.
        Get<List<SoilState.SoilStateTransition>>(clean, "m_PossibleNextStates").Add(new SoilState.SoilStateTransition { m_SoilTriggerType = GameEnums.eGardenSoilType.PLANT, m_DestinationState = planted });
        SetDeclared(soil.SoilContext, "m_States", new List<GardeningState> { clean, planted });
        SetDeclared(soil.SoilContext, "m_InitialState", clean);
        Program.Fill(potObject, pot.transform, 0);
        // The pot also carries a stackable component next to its soil.
        SetDeclared(potObject, "m_InteractiveComponents", new List<BaseInteractiveComponent> { soil, pot.AddComponent<StackableComponent>() });
        potObject.Initialize();
        // The seed object is set up as a carrot seed, and its transformation component is pointed
        // back at the seed object.
        InteractiveObject seed = new GameObject("GardenSeed_CARROT").AddComponent<InteractiveObject>();
        SeedComponent carrot = seed.gameObject.AddComponent<SeedComponent>();
        SetDeclared(carrot, "m_PlantType", GameEnums.ePlantType.CARROT);
        SeedTransformationComponent seedTransformation = seed.gameObject.AddComponent<SeedTransformationComponent>();
        SetDeclared(seed, "m_InteractiveComponents", new List<BaseInteractiveComponent> { carrot, seedTransformation });
        SetDeclared(seedTransformation, "m_InteractiveObject", seed);

        soil.ProcessTransformation(seedTransformation, GameEnums.eActionType.DROPPED_ON);
        // The plant loaded for the seed is found by its object name among all interactive objects
        // in the scene.
        Assert.Contains(Object.FindObjectsOfType<InteractiveObject>(), plant => plant.name == "Carrot");
        Assert.Equal("PLANT", soil.SoilContext.CurrentState.StateID);
    }

    [Fact]
    public void AFlowerPutBackInAVaseWhileItsFoliageShrinksKeepsTheFoliage()
    {
        LaunchScene();
        VaseAnchorGroupStackableComponent vase = new GameObject("Vase").AddComponent<VaseAnchorGroupStackableComponent>();
        SetDeclared(vase, "m_Anchors", new List<Transform> { vase.transform });
        SetDeclared(vase, "m_AnchorBounds", new List<BoxCollider> { vase.gameObject.AddComponent<BoxCollider>() });
        SetDeclared(vase, "m_IsInterfaceAnchorGroupStackable", false);
        StackableComponent flower = new GameObject("Rose").AddComponent<StackableComponent>();
        foreach (StackableComponent stackable in new[] { vase, flower })
        {
            // Each item gets its own collider set on it, is filled, registers its stackable and is
            // initialised.
            InteractiveObject item = stackable.gameObject.AddComponent<InteractiveObject>();
            SetDeclared(item, "m_Collider", stackable.gameObject.AddComponent<BoxCollider>());
            Fill(stackable);
            Fill(item);
            item.InteractiveComponents.Add(stackable);
            item.Initialize();
        }

        // The flower is stacked and left 1.5 s, unstacked and left only 0.2 s while the foliage
        // shrinks, then stacked again and left 1.5 s before the foliage is checked.
        vase.StackChild(flower, true, 0f, 0);
        EngineLoop.Run(0.1f, 15);
        vase.UnStackChild(flower);
        EngineLoop.Run(0.1f, 2);
        vase.StackChild(flower, true, 0f, 0);
        EngineLoop.Run(0.1f, 15);

        Assert.True(((GameObject)GetDeclared(vase, "m_VaseFoliageOnStack")).activeSelf);
    }

    // A growth stage that animates the given nodes and shows one mesh of its own.
    private static PlantAnimationController.PlantAnimationDictionary Stage(GameEnums.eCropsState state, params PlantAnimationNode[] nodes)
    {
        // Every other mesh list is empty, and the single mesh shown is a new renderer named after
        // the stage.
        return new PlantAnimationController.PlantAnimationDictionary { StateID = state, AnimationNodes = new List<PlantAnimationNode>(nodes),
            MeshesToShow = new List<MeshRenderer> { new GameObject(state + "Mesh").AddComponent<MeshRenderer>() }, MeshesToHide = new List<MeshRenderer>(),
            MeshFiltersToShow = new List<MeshFilter>(), MeshFiltersToHide = new List<MeshFilter>() };
    }

    [Fact]
    public void AGrowthStageThatOnlySwapsMeshesBecomesThePlantsCurrentStage()
    {
        PlantAnimationController plant = new GameObject("Plant").AddComponent<PlantAnimationController>();
        SetDeclared(plant, "m_VisualBehaviorComponent", plant.gameObject.AddComponent<VisualBehaviourComponent>());
        PlantAnimationNode seedlingNode = new GameObject("SeedlingNode").AddComponent<PlantAnimationNode>();
        // The seedling node has no animation data.
        SetDeclared(seedlingNode, "m_AnimationDatas", new List<PlantAnimationNode.AnimationData>());
        // The sprout stage has no nodes, so moving to it only swaps meshes.
        SetDeclared(plant, "m_AnimationDictionary", new List<PlantAnimationController.PlantAnimationDictionary>
            { Stage(GameEnums.eCropsState.SEEDLING, seedlingNode), Stage(GameEnums.eCropsState.TREE_SPROUT) });

        plant.AnimateState(GameEnums.eCropsState.SEEDLING);
        plant.AnimateState(GameEnums.eCropsState.TREE_SPROUT);
        Assert.Equal(GameEnums.eCropsState.TREE_SPROUT, plant.CurrentState);

        // A tree's leaves coming back after the ripe stage take the tree's own path, which records the stage too.
        TreePlantAnimationController tree = new GameObject("Tree").AddComponent<TreePlantAnimationController>();
        SetDeclared(tree, "m_VisualBehaviorComponent", tree.gameObject.AddComponent<VisualBehaviourComponent>());
        SetDeclared(tree, "m_AnimationDictionary", new List<PlantAnimationController.PlantAnimationDictionary>
            { Stage(GameEnums.eCropsState.RIPE), Stage(GameEnums.eCropsState.TREE_MATURE_LEAVES) });
        tree.AnimateState(GameEnums.eCropsState.RIPE);
        tree.AnimateState(GameEnums.eCropsState.TREE_MATURE_LEAVES);
        Assert.Equal(GameEnums.eCropsState.TREE_MATURE_LEAVES, tree.CurrentState);
    }

    [Fact]
    public void AStatusDisplayReturnedToThePoolWhileItsProgressBarShowsHidesTheBar()
    {
        LaunchScene();
        PlantStatusInGameDisplay display = new GameObject("StatusDisplay").AddComponent<PlantStatusInGameDisplay>();
        PlantStatusDisplayElement bar = new GameObject("ProgressBar").AddComponent<PlantStatusDisplayElement>();
        SetDeclared(bar, "m_DisplayType", GameEnums.ePlantStatusInGameDisplayType.PROGRESS_BAR);
        // The bar's animation, show and hide anchors are fresh transforms named after their
        // fields.
        foreach (string field in new[] { "m_AnimationTransform", "m_ShowTransformAnchor", "m_HideTransformAnchor" })
            SetDeclared(bar, field, new GameObject(field).transform);
        SetDeclared(display, "m_PlantStatusDisplayElements", new List<PlantStatusDisplayElement> { bar });
        display.Initialize();
        // The pool gets only its anchor transform and is not initialised before a display is
        // returned to it.
        PlantStatusDisplayManager pool = new GameObject("PlantStatusDisplayManager").AddComponent<PlantStatusDisplayManager>();
        SetDeclared(pool, "m_AnchorTransform", pool.transform);

        display.Show(GameEnums.ePlantStatusInGameDisplayType.PROGRESS_BAR);
        Assert.True(bar.IsShowing);
        // Returning the display while its bar shows must hide the bar.
        pool.ReturnDisplay(display);
        Assert.False(bar.IsShowing);
    }
}
