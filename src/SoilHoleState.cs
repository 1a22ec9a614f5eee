/// <summary>
/// Handles the hole soil stage, which accepts only seeds. A seed dragged over or dropped on the
/// hole is accepted when its interactive object has a SeedComponent whose plant type the soil
/// context allows. Processing such a seed creates the plant, sets the next soil type to PLANT and
/// ends the state, which switches the context at once. While the watering-can flag is set, every
/// interaction is accepted, and processing stops after the base call without changing the soil
/// type. This class plays no particle effect and does not override CurrentStateTapped.
/// </summary>
public class SoilHoleState : SoilState
{
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        if (!base.IsTransformationPossible(otherTransformationComponent, actionType))
        {
            return false;
        }

        if (m_isProcessingWateringCan)
        {
            return true;
        }

        if (otherTransformationComponent is SeedTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DRAG_OVER || actionType == GameEnums.eActionType.DROPPED_ON)
            {
                if (otherTransformationComponent.InteractiveObject != null)
                {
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
        if (m_isProcessingWateringCan)
        {
            return;
        }
        if (otherTransformationComponent is SeedTransformationComponent)
        {
            if (actionType == GameEnums.eActionType.DROPPED_ON || actionType == GameEnums.eActionType.DRAG_OVER)
            {
                CreatePlantFromTransformation(otherTransformationComponent);
                m_NextDestionationSoilType = GameEnums.eGardenSoilType.PLANT;
                EndState();
            }
        }
    }
}
