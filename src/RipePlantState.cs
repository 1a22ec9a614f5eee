/*
 * Handles the ripe stage of a plant's state machine. Only shears are accepted, and either a shears
 * drop or a manual trigger harvests the plant. Harvesting flags the gardening context, reports
 * telemetry, may queue a one-time voice line, spawns fruit clones that fly to a storage panel,
 * grants the winnable item, and then switches to the delete-self state. m_InHarvestAnimation
 * blocks further transformations once the fruit visuals start, and EndState clears IsHarvesting on
 * the context again.
 */
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class RipePlantState : PlantState
{
    /// <summary>
    /// Joined with the plant type to form a save key, so the new-ingredient voice line plays only
    /// once per plant type.
    /// </summary>
    protected const string PLANT_VO_SAVED_KEY = "PLANT_HARVESTED_VO_PLAYED_";
    protected const float PLANT_DELAY_VO = 300.0f;

    /// <summary>
    /// Each active entry marks a place where one fruit may spawn. During harvest, every active
    /// entry is shrunk to zero scale.
    /// </summary>
    [SerializeField]
    protected List<GameObject> m_FruitAnimationSpawnLocations = null;
    [SerializeField]
    protected GameObject m_VisualContainer = null;

    protected bool m_InHarvestAnimation;

    protected override GameEnums.eCropsState m_CropsState { get { return GameEnums.eCropsState.RIPE; } }

    public override void StartState()
    {
        base.StartState();
        m_InHarvestAnimation = false;

        // Both branches need the camera to be in RoomGarden. When the garden FTUX is off, a hint
        // voice line is queued after PLANT_DELAY_VO; when it is on, the soil's status display
        // shows the harvest hint instead.
        if (GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition() == "RoomGarden" && !GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
        {                
            DelayCall.BySeconds(PLANT_DELAY_VO, () => VOController.PlayVoiceOver("GARDEN_PLANTS_RIPE_HINT_1"));
        }

        if (GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition() == "RoomGarden" && GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
        {
            PlantGardeningContext gardeningContext = m_GardeningContext as PlantGardeningContext;
            if(gardeningContext != null)
            {
                    PlantStatusDisplayComponent plantStatus = gardeningContext.PlantComponent.SoilComponent.InteractiveObject.GetInteractiveComponent<PlantStatusDisplayComponent>();
                if(plantStatus != null)
                {
                    plantStatus.PlayHintDisplay(GameEnums.ePlantStatusInGameDisplayType.HARVEST);
                }
            }
        }
    }

    /// <summary>
    /// Rejects everything while the harvest animation runs. Otherwise it requires the base check to
    /// pass and the other side to be shears.
    /// </summary>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if(m_InHarvestAnimation)
        {
            return false;
        }

        if(!base.IsTransformationPossible(otherTransformationComponent, actionType))
        {
            return false;
        }
        
        if(otherTransformationComponent is ShearsTransformationComponent)
        {
            return true;
        }

        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if(m_InHarvestAnimation)
        {
            return;
        }

        base.ProcessTransformation(otherTransformationComponent, actionType);

        if (otherTransformationComponent is ShearsTransformationComponent)
        {
            HarvestPlant();
        }
    }

    public override bool OnTapped()
    {
        return false;
    }

    public override void EndState()
    {
        CurrentPlantGardeningContext.IsHarvesting = false;
        base.EndState();
    }

    /// <summary>
    /// Does nothing while IsHarvesting is set. HarvestPlant sets that flag, and EndState, reached
    /// through OnHarvestComplete, clears it.
    /// </summary>
    public void ManualTriggerHarvesting()
    {
        if(!CurrentPlantGardeningContext.IsHarvesting)
        {
            HarvestPlant();
        }
    }

    /// <summary>
    /// Sets IsHarvesting and calls StartHarvesting on the context before anything else.
    /// OnHarvestComplete runs last even when no seed data is found, so the state ends either way.
    /// </summary>
    protected virtual void HarvestPlant()
    {
        CurrentPlantGardeningContext.IsHarvesting = true;
        NotifyEvolutionServiceConcerningHarvest();

        SeedData seedData = SeedDataAccesser.GetSeedData();
        GameEnums.ePlantType plantType = ((PlantGardeningContext)m_GardeningContext).GetPlantType();
        SeedData.SeedTypeToSeedData seedTypeToData = seedData.GetDataForPlantType(plantType);

        if (BDHHelper.IsUserVIP())
        {
            Telemetry.Garden_Plots_VIP_Harvested(plantType.ToString());
        }
        else
        {
            Telemetry.Garden_Plots_NonVIP_Harvested(plantType.ToString());
        }
        // The voice line is skipped for flowers, during the garden FTUX, and once the save key for
        // this plant type has been set.
        if(plantType != GameEnums.ePlantType.NONE
            && seedTypeToData != null
            && seedTypeToData.PlantCategory != GameEnums.ePlantCategory.FLOWERS
            && !(GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
            && !SaveManager.Instance.Load(PLANT_VO_SAVED_KEY + plantType, false))
        {
            DelayCall.BySeconds(PLANT_DELAY_VO, () => VOController.PlayVoiceOver("GARDEN_NEW_INGREDIENT_1"));
            SaveManager.Instance.Save(PLANT_VO_SAVED_KEY + plantType, true);
        }

        // int.MaxValue stands for no known yield limit, so the spawn locations alone cap the fruit
        // count.
        int numYields = int.MaxValue;
        if(plantType != GameEnums.ePlantType.NONE)
        {
            PlantStatsData plantStats = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(plantType);
            if (plantStats != null)
            {
                numYields = plantStats.GetYields(m_StateID);
            }
        }

        if (seedData != null && seedData.HasDataForPlantType(plantType) && seedTypeToData != null)
        {
            string fruitAssetPath = seedTypeToData.FruitVisualPath;

            m_InHarvestAnimation = true;
            HidePlant();

            AudioManager.Instance.PlaySFX("BDH_Garden_TreeHarvest");

            // Example: with five locations, a yield of 3 and location 1 inactive, availableFruits
            // is 3. The index test passes for 0, 1 and 2, but 1 is skipped as inactive, so fruits
            // spawn only at locations 0 and 2.
            int availableFruits = m_FruitAnimationSpawnLocations.Count < numYields ? m_FruitAnimationSpawnLocations.Count : numYields;
            for (int i = 0; i < m_FruitAnimationSpawnLocations.Count; i++)
            {
                if (m_FruitAnimationSpawnLocations[i].activeSelf)
                {
                    if (i < availableFruits)
                    {
                        GameObject clonedPrefab = GameObject.Instantiate(Resources.Load<GameObject>(fruitAssetPath));

                        // Leaf particles attach to the fruit clone only when the performance tier
                        // rates heavy elements above LOW.
                        if(ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS) > BDHTierSystemService.eFeatureStatus.LOW)
                        {
                            ParticleSystem leavesPS = GameServices.Instance.GameVFXService.GetVFX("UILeavesExplosionParticles", false);
                            if (leavesPS != null)
                            {
                                leavesPS.transform.SetParent(clonedPrefab.transform);
                                leavesPS.transform.localScale = Vector3.one;
                                leavesPS.transform.localPosition = Vector3.zero;
                                leavesPS.Play();
                            }
                        }

                        Transform fruitSpawnTransform = m_FruitAnimationSpawnLocations[i].transform;
                        clonedPrefab.transform.position = fruitSpawnTransform.position;
                        // The world position is set before reparenting under the current view, so
                        // the clone starts at the spawn point. Rotation and scale are copied from
                        // the spawn point's world values.
                        clonedPrefab.transform.parent = FlowManager.Instance.CurrentView.transform;
                        clonedPrefab.transform.eulerAngles = fruitSpawnTransform.eulerAngles;
                        clonedPrefab.transform.localScale = fruitSpawnTransform.lossyScale;

                        GameEnums.eContextualTray panelIndex = seedTypeToData.PlantCategory == GameEnums.ePlantCategory.FLOWERS 
                            ? GameEnums.eContextualTray.FLOWERS : GameEnums.eContextualTray.CROPS;
                        GameServices.Instance.UIService.InvalidContextualStoragePanelController.SendFruitToPanel(clonedPrefab.transform, panelIndex);
                    }
                    // Every active spawn object is hidden this way, including those past the yield
                    // that received no clone.
                    m_FruitAnimationSpawnLocations[i].transform.localScale = Vector3.zero;
                }
            }

            PlantStatsData winnableStats = ApplicationServices.Instance.PlantEvolutionService.PlantStatsDataHandler.GetPlantStatsData(plantType);
            // Unlike numYields, a missing stats entry gives zero here, and then no winnable is
            // granted.
            int winnableYield = winnableStats != null ? winnableStats.GetYields(m_StateID) : 0;
            string assetName = string.Empty;

            // Non-flower plants grant their recipe item by name. Flowers use the plant type name
            // passed through EnumToAssetName.
            if(seedTypeToData.PlantCategory != GameEnums.ePlantCategory.FLOWERS)
            {
                assetName = seedTypeToData.RecipeItem.ItemName;
            }
            else
            {
                assetName = plantType.ToString().EnumToAssetName();
            }

            WinnableObject winnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(assetName);
            if (winnableObject != null && winnableYield > 0)
            {
                ApplicationServices.Instance.WinnableObjectManagerService.GainWinnableObject(winnableObject, winnableYield);
            }
        }

        OnHarvestComplete();
    }

    /// <summary>
    /// Only when a visual container is assigned does it hide the plant, refresh the leaves mesh and
    /// set the inherited m_PlayedDeathParticles flag.
    /// </summary>
    protected virtual void HidePlant()
    {
        if(m_VisualContainer != null)
        {
            m_VisualContainer.SetActive(false);

            // Need to update the mesh for the leave particles to fire correctly
            CurrentPlantGardeningContext.LeavesMeshSproutVFX(1f ,1f);

            m_PlayedDeathParticles = true;
        }
    }

    protected virtual void NotifyEvolutionServiceConcerningHarvest()
    {
        CurrentPlantGardeningContext.StartHarvesting();
    }

    /// <summary>
    /// Hands over to the delete-self state. EndState also clears IsHarvesting.
    /// </summary>
    protected virtual void OnHarvestComplete()
    {
        m_NextState = m_DeleteSelfPlantState;
        EndState();
    }

    protected override void PlayStartStateVFX()
    {
        base.PlayStartStateVFX();
    }
}
