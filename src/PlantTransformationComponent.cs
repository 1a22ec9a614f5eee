/*
 * Lets a plant take part in drag-and-drop transformations. Possibility checks and processing go to
 * the PlantComponent on the same object, and drop-hint playback is relayed to the soil the plant
 * sits in.
 */
using UnityEngine;

public class PlantTransformationComponent : TransformationComponent
{
    protected PlantComponent m_PlantComponent = null;

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_PlantComponent = m_InteractiveObject.GetInteractiveComponent<PlantComponent>();
    }

    /// <summary>
    /// Without a PlantComponent, the plant accepts no transformation.
    /// </summary>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        if (m_PlantComponent != null)
        {
            return m_PlantComponent.IsTransformationPossible(otherTransformationComponent, actionType);
        }

        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        if (m_PlantComponent != null)
        {
            m_PlantComponent.ProcessTransformation(otherTransformationComponent, actionType);
        }
    }

    /// <summary>
    /// The hint plays on the soil's TransformationComponent, so dropping onto a plant highlights
    /// its soil. These two overrides need the PlantComponent and its soil to be present, because
    /// they do not test for null.
    /// </summary>
    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        m_PlantComponent.SoilComponent.InteractiveObject.GetInteractiveComponent<TransformationComponent>().PlayDropppedOnTransformationHintAsReceiver(draggingTransformationComponent);
    }

    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        m_PlantComponent.SoilComponent.InteractiveObject.GetInteractiveComponent<TransformationComponent>().StopDroppedOnTransformationHintAsReceiver(draggingTransformationComponent);
    }
}
