/*
 * Handles the dirty soil stage. Like the clean stage, it accepts dragged or dropped shovels and
 * suitable seeds, and it also accepts a hoe. Processing a hoe sets the next soil type to CLEAN and
 * a shovel sets HOLE. A seed sets PLANT after the plant is created and the optional particle
 * effect plays. Each of these then ends the state so the context moves on. A tap sets HOLE and
 * passes the state to the garden controller's shovel transformation. While the watering-can flag
 * is set, everything is accepted and processing stops after the base call.
 */
using UnityEngine;

public class SoilDirtyState : SoilState
{
    [Header("SoilDirtyState - Parameters")]
    [SerializeField]
    protected ParticleSystem m_TransitionToPlantStateParticleSystem;

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (!base.IsTransformationPossible(otherTransformationComponent, actionType))
        {
            return false;
        }

        // The watering-can flag takes priority over every tool and seed rule below.
        if(m_isProcessingWateringCan)
        {
            return true;
        }

        // Hoe and shovel share one rule: DRAG_OVER alone is enough, with no drop needed.
        if(otherTransformationComponent is HoeTransformationComponent ||
            otherTransformationComponent is ShovelTransformationComponent)
        {
            if(actionType == GameEnums.eActionType.DRAG_OVER ||
                actionType == GameEnums.eActionType.DROPPED_ON)
            {
                return true;
            }
        }

        if(otherTransformationComponent is SeedTransformationComponent)
        {
            if(actionType == GameEnums.eActionType.DRAG_OVER ||
                actionType == GameEnums.eActionType.DROPPED_ON)
            {
                // Seeds pass only with an interactive object holding a SeedComponent whose plant
                // type the soil context accepts; otherwise the method returns false.
                if(otherTransformationComponent.InteractiveObject != null)
                {
                    SeedComponent seedComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<SeedComponent>();
                    if(seedComponent != null)
                    {
                        if (CurrentSoilContext.IsPlantAcceptable(seedComponent.PlantType))
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        base.ProcessTransformation(otherTransformationComponent, actionType);
        if (m_isProcessingWateringCan)
        {
            return;
        }
            // The three tool checks are separate ifs rather than else-ifs. Each one ends with
            // EndState, which switches the context immediately.
            if (otherTransformationComponent is HoeTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DRAG_OVER || actionType == GameEnums.eActionType.DROPPED_ON)
            {
                // Stored before EndState, because EndState moves the context on straight away.
                m_NextDestionationSoilType = GameEnums.eGardenSoilType.CLEAN;
                EndState();
            }
        }

        if (otherTransformationComponent is ShovelTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DRAG_OVER || actionType == GameEnums.eActionType.DROPPED_ON)
            {
                m_NextDestionationSoilType = GameEnums.eGardenSoilType.HOLE;
                EndState();
            }
        }

        if (otherTransformationComponent is SeedTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DROPPED_ON || actionType == GameEnums.eActionType.DRAG_OVER)
            {
                // The seed's plant type is not rechecked here. The plant is created first, then
                // the optional effect plays, then the state ends with PLANT.
                CreatePlantFromTransformation(otherTransformationComponent);

                if (m_TransitionToPlantStateParticleSystem != null)
                {
                    m_TransitionToPlantStateParticleSystem.Play();
                }

                m_NextDestionationSoilType = GameEnums.eGardenSoilType.PLANT;
                EndState();
            }
        }
    }

    public override void CurrentStateTapped()
    {
        base.CurrentStateTapped();

        GardenController gardenController = GameServices.Instance.HouseService.GetRoomById("RoomGarden").GetRoomStaticObject<GardenController>("GardenController");
        if (gardenController != null)
        {
            // The destination is recorded only when the controller exists. This method does not
            // end the state itself.
            m_NextDestionationSoilType = GameEnums.eGardenSoilType.HOLE;
            gardenController.PlayShovelTransformation(this);
        }
    }
}
