/*
 * Drives a wash cloth's visual shape as it moves between dragging, hands, surfaces, stack anchors
 * and hangers, and keeps a link to the hanger that holds it. Each placement override calls the
 * base first, then sets FOLDED. During a drop hint the shape turns hooked and goes back to DRAGGED
 * when the hint stops. The hanger sets the link when it attaches the cloth, and Reset asks that
 * hanger to let go.
 */
using UnityEngine;

public class WashClothComponent : TransformationComponent
{
    [SerializeField]
    protected ShapedVisualBehaviourComponent m_ShapeVisualBehaviourComponent = null;

    private WashClothHangerComponent m_AttachedHangerComponent = null;

    public override void Reset()
    {
        base.Reset();
        // Detaching removes the hanger's drag-begin subscription and empties its slot; clearing
        // only this field would leave the hanger refusing every later cloth.
        if (m_AttachedHangerComponent != null)
        {
            m_AttachedHangerComponent.DetachWatchCloth();
            m_AttachedHangerComponent = null;
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        InHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        // DRAGGED is set only when no hand manager holds the cloth and it sits alone in no stack;
        // dragging the bottom cloth of a two-cloth stack keeps its current shape.
        if (inHandSpecificationsComponent == null || inHandSpecificationsComponent.CurrentCharacterHandsManager == null)
        {
            if (stackableComponent == null || (stackableComponent.ChildStackableComponents.Count == 0 && stackableComponent.ParentStackableComponent == null))
            {
                m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.DRAGGED, true, true);
            }
        }
    }

    public override void MovedToStackableAnchor(StackableComponent stackableComponent)
    {
        base.MovedToStackableAnchor(stackableComponent);
        m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.FOLDED, true, true);
    }

    public override void OnMovedToSurface(SurfaceComponent surface)
    {
        base.OnMovedToSurface(surface);
        m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.FOLDED, true, true);
    }

    public override void MovedToCharacterHand(CharacterComponent characterComponent)
    {
        base.MovedToCharacterHand(characterComponent);
        m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.FOLDED, true, true);
    }

    public override void PlayDropppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        base.PlayDropppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);
        // A receiver that is not a hanger becomes null here, which SetHookedState turns into the
        // default HOOKED shape.
        WashClothHangerComponent hanger = receiverTransformationComponent as WashClothHangerComponent;
        SetHookedState(hanger);
    }

    public override void StopDroppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        base.StopDroppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);
        m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.DRAGGED, true, true);
    }

    public void OnDroppedOnWashClothHanger(WashClothHangerComponent hanger)
    {
        SetHookedState(hanger);
    }

    public void SetHangerComponent(WashClothHangerComponent component)
    {
        m_AttachedHangerComponent = component;
    }

    /// <summary>
    /// The hanger's custom shape wins when it is not NONE; a null hanger or NONE gives HOOKED.
    /// </summary>
    protected virtual void SetHookedState(WashClothHangerComponent hanger)
    {
        if(hanger != null && hanger.CustomHookedVisual != GameEnums.eVisualComponentShape.NONE)
        {
            m_ShapeVisualBehaviourComponent.SetVisualShape(hanger.CustomHookedVisual, true, true);
        }
        else
        {
            m_ShapeVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.HOOKED, true, true);
        }
    }
}
