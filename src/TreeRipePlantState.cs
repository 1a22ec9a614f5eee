using UnityEngine;
/// <summary>
/// A plant that can be harvested for its fruit.
/// The following are the legal states that can occur from this instance.
/// 
/// eActionType.DRAGGING_OFF_OBJECT with Shears -> m_LeavesPlantState
/// eActionType.DROPPED_ON with Shears -> m_LeavesPlantState
/// 
/// </summary>
public class TreeRipePlantState : RipePlantState
{
    [SerializeField]
    protected PlantState m_LeavesPlantState;
    /// <summary>
    /// Set on each harvest and read by HarvestPlant, OnHarvestComplete and the evolution notice, so
    /// it must be assigned before HarvestPlant runs.
    /// </summary>
    protected bool m_UsedAxe = false;

    public TreeRipePlantState() { }

    /// <summary>
    /// Overrides the base class to define which Transformation Component Does what in the given Plant State
    /// </summary>
    /// <param name="otherTransformationComponent"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if(base.IsTransformationPossible(otherTransformationComponent, actionType) || 
            (otherTransformationComponent is AxeTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Overrides the base class to define the transitions between states once an action has occurred
    /// </summary>
    /// <param name="otherTransformationComponent"></param>
    /// <param name="actionType"></param>
    /// <returns></returns>
    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // Shears harvest on any action type, but the axe only on a drop.
        if (otherTransformationComponent is ShearsTransformationComponent ||
            (otherTransformationComponent is AxeTransformationComponent && actionType == GameEnums.eActionType.DROPPED_ON))
        {
            //Dirty bool to do tracking when harvest is initiated if we used the axe or not
            m_UsedAxe = otherTransformationComponent is AxeTransformationComponent;

            HarvestPlant();

            // With shears the harvest finishes here, after HarvestPlant; with the axe it finishes
            // inside HarvestPlant instead.
            if(!m_UsedAxe)
            {
                OnHarvestComplete();
            }
        }
    }

    /// <summary>
    /// Immediately update the data and reward, play the animation, particle system, and sound, delaying any
    /// cloning or updating the visuals until the end of the particle's lifetime
    /// </summary>
    protected override void HarvestPlant()
    {
        base.HarvestPlant();
   
        // The fruit particles play only on tiers above MID; lower tiers harvest without them.
        if ((int)ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS) > (int)BDHTierSystemService.eFeatureStatus.MID)
        {
            //Play all fruit particles at the same time
            for (int a = 0; a < m_FruitAnimationSpawnLocations.Count; a++)
            {
                // Inactive spawn points are taken as fruit not shown, so they get no particle.
                if (m_FruitAnimationSpawnLocations[a].activeSelf)
                {
                    ParticleSystem particles = GameServices.Instance.GameVFXService.GetVFX("FruitCollectionParticleSystem");

                    // The VFX service can return null, and the particles are then skipped for that
                    // spot.
                    if (particles != null)
                    {
                        particles.transform.position = m_FruitAnimationSpawnLocations[a].transform.position;
                        particles.Play();
                    }
                }
            }
        }

        // The axe finishes the harvest from inside HarvestPlant, so both tools reach
        // OnHarvestComplete exactly once.
        if(m_UsedAxe)
        {
            OnHarvestComplete();
        }
    }

    /// <summary>
    /// Hides the plant mesh.
    /// Overridden parent method since in the Trees we don't want to hide the plant.
    /// </summary>
    protected override void HidePlant()
    {
        //Don't hide the plant like in the base class.
    }

    /// <summary>
    /// Required to just reenable the UI and leave the PlantState.
    /// </summary>
    protected override void OnHarvestComplete()
    {
        CurrentPlantGardeningContext.IsHarvesting = false;
        // Shears return the tree to leaves and the axe deletes it. Only the axe calls EndState
        // here.
        m_NextState = m_UsedAxe ? m_DeleteSelfPlantState : m_LeavesPlantState;

        if(m_UsedAxe)
        {
            EndState();
        }
    }

    /// <summary>
    /// Felling with the axe goes through HarvestPlant but must not count as a harvest for
    /// evolution.
    /// </summary>
    protected override void NotifyEvolutionServiceConcerningHarvest()
    {
        //If we use the axe to remove it then we don't want to allow it to harvest.
        if(!m_UsedAxe)
        {
            base.NotifyEvolutionServiceConcerningHarvest();
        }
        else
        {
            //Do not notify anything.
        }
    }

    protected override void PlayStartStateVFX() { }
}
