/*
 * Handles the clean soil stage of a soil context. It decides which dragged or dropped tools and
 * seeds it accepts, and when one is processed it records the next soil type and ends the state. A
 * shovel sends the soil to HOLE, and a seed the soil can grow is planted and sends it to PLANT. A
 * tap asks the garden controller to play the shovel transformation. While the watering-can flag is
 * set, every interaction is accepted but none changes the soil type here.
 */
using UnityEngine;

public class SoilCleanState : SoilState
{
    [Header("SoilCleanState - Parameters")]
    [SerializeField]
    protected ParticleSystem m_TransitionToPlantStateParticleSystem;

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // The base check runs first; if it refuses, no tool or seed below can make the
        // transformation possible.
        if (!base.IsTransformationPossible(otherTransformationComponent, actionType))
        {
            return false;
        }

        // While the watering-can flag is set, any component and action is accepted before the tool
        // checks run.
        if(m_isProcessingWateringCan)
        {
            return true;
        }

        if (otherTransformationComponent is ShovelTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DRAG_OVER || actionType == GameEnums.eActionType.DROPPED_ON)
            {
                return true;
            }
        }

        if (otherTransformationComponent is SeedTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DRAG_OVER || actionType == GameEnums.eActionType.DROPPED_ON)
            {
                if (otherTransformationComponent.InteractiveObject != null)
                {
                    // A seed is accepted only through the full chain of interactive object,
                    // SeedComponent and a plant type the soil context accepts; any missing link
                    // falls through to false.
                    SeedComponent seedComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<SeedComponent>();
                    if (seedComponent != null)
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
        // After the base call, a watering-can interaction stops here, so it never changes the soil
        // type from this state.
        if (m_isProcessingWateringCan)
        {
            return;
        }
        if (otherTransformationComponent is ShovelTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DRAG_OVER || actionType == GameEnums.eActionType.DROPPED_ON)
            {
                // EndState moves the context on at once through SetNextState, so the destination
                // is stored before that call.
                m_NextDestionationSoilType = GameEnums.eGardenSoilType.HOLE;
                EndState();
            }
        }

        if (otherTransformationComponent is SeedTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DROPPED_ON || actionType == GameEnums.eActionType.DRAG_OVER)
            {
                // The plant type is not checked again here. The plant is created before the
                // particle effect plays and before EndState switches the context.
                CreatePlantFromTransformation(otherTransformationComponent);

                if(m_TransitionToPlantStateParticleSystem != null)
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
            // The destination is set only when the controller is found. This method does not call
            // EndState itself; it hands this state to the controller's shovel transformation.
            m_NextDestionationSoilType = GameEnums.eGardenSoilType.HOLE;
            gardenController.PlayShovelTransformation(this);
        }
    }
}
