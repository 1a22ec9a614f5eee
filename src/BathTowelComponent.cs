/*
 * Specialises the wash cloth behaviour for a towel. While it is dragged over a transformation
 * target it gets a mesh-outline highlight. Whenever its stack holds more than one item it is shown
 * folded instead of hung or worn.
 */
using UnityEngine;

public class BathTowelComponent : WashClothComponent
{
    #region TransformationVisualBehaviourComponent methods

    public override void PlayDropppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        base.PlayDropppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);

        // The highlight is layered on top of whatever hint the base class plays; a missing visual
        // component just skips it.
        VisualBehaviourComponent component = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

        if (component != null)
        {
            component.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION);
        }
    }

    public override void StopDroppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        base.StopDroppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);

        StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();

        // Only a stack count above one re-folds the towel once the base hint has ended; with a
        // count of one, or no stack component, the base result stands.
        if (stackableComponent != null && stackableComponent.GetAllItemsInStack(true).Count > 1)
        {
            m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.FOLDED, true, true);
        }
    }

    protected override void SetHookedState(WashClothHangerComponent hanger)
    {
        StackableComponent stack = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();

        //if we are stacked on the character or are part of a stack, show the towel folded
        if (stack != null && stack.GetAllItemsInStack(true).Count > 1)
        {
            m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.FOLDED, true, true);
        }
        else if(hanger == null && m_ShapeVisualBehaviourComponent != null)
        {
            // With no hanger and no multi-item stack, the towel shows its on-character shape
            // rather than the base hooked state.
            m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.ON_CHARACTER, true, true);
        }
        else
        {
            // A non-null hanger, or a missing shape component, falls through to the base hooked
            // handling.
            base.SetHookedState(hanger);
        }
    }
    #endregion
}
