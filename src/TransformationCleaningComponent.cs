/*
 * For any action, strips every stain from the other object when it carries a StainGroupComponent;
 * objects without one are left unchanged.
 */
using UnityEngine;

public class TransformationCleaningComponent : TransformationComponent
{
    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
    {
        StainGroupComponent stainGroupComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StainGroupComponent>();
        if (stainGroupComponent != null)
        {
            stainGroupComponent.RemoveAllStains();
        }
    }
}
