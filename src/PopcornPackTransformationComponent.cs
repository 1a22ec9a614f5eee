/*
 * Blocks transformations on a popcorn pack while something is stacked on it; otherwise the base
 * decision stands.
 */
using UnityEngine;

public class PopcornPackTransformationComponent : TransformationComponent
{
    #region Public Function

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        bool result = base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);

        // A pack without a StackableComponent keeps the base result.
        StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();

        if (result
            && stackableComponent != null)
        {
            result = stackableComponent.ChildStackableComponents.Count == 0;
        }

        return result;
    }

    #endregion
}
