/*
 * Switches a ShapedVisualBehaviourComponent between shapes as the object is dragged, placed, held,
 * or hovered over and dropped on a ShapeChangeReveiverComponent. Dragging shows DRAGGED, resting
 * places show ON_SURFACE, and a receiver supplies its own shape when it has one. The component
 * also remembers the receiver it is attached to: Reset asks that receiver to detach, while a drag
 * start just forgets it and reparents the object under the current view. The drag handlers change
 * nothing while the object is held or belongs to a stack.
 */
using UnityEngine;

public class ShapeChangeTranformationComponent : TransformationComponent
{
    [SerializeField]
    protected ShapedVisualBehaviourComponent m_ShapedVisualBehaviourComponent;

    protected ShapeChangeReveiverComponent m_AttachedReceiver;

    /// <summary>
    /// Asks the attached receiver to detach before forgetting it, so the receiver doesn't keep this
    /// object.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        if(m_AttachedReceiver != null)
        {
            m_AttachedReceiver.DetachObject();
            m_AttachedReceiver = null;
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        if (IsNotInCharactersHand())
        {
            m_ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.DRAGGED);
            // Unlike Reset, this forgets the receiver without calling DetachObject.
            DetachFromReceiver();
        }
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();
        if( IsNotInCharactersHand())
        {
            m_ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.ON_SURFACE);
        }
    }

    public override void MovedToStackableAnchor(StackableComponent stackableComponent)
    {
        base.MovedToStackableAnchor(stackableComponent);
        m_ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.ON_SURFACE);
    }

    public override void OnMovedToSurface(SurfaceComponent surface)
    {
        base.OnMovedToSurface(surface);
        m_ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.ON_SURFACE);
    }

    public override void MovedToCharacterHand(CharacterComponent characterComponent)
    {
        base.MovedToCharacterHand(characterComponent);
        m_ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.ON_SURFACE);
    }

    public override void PlayDropppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        base.PlayDropppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);
        // The cast yields null when the receiver is another kind of component, and
        // SetReceivedShape then falls back to ON_SURFACE.
        ShapeChangeReveiverComponent receiver = receiverTransformationComponent as ShapeChangeReveiverComponent;
        SetReceivedShape(receiver);
    }

    public override void StopDroppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        base.StopDroppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);
        // When the hint ends, the shape returns to DRAGGED because the object is still being
        // dragged.
        m_ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.DRAGGED);
    }

    public virtual void OnDroppedOnReceiver(ShapeChangeReveiverComponent receiver)
    {
        SetReceivedShape(receiver);
    }

    /// <summary>
    /// Only stores the reference; the shape itself is set through OnDroppedOnReceiver.
    /// </summary>
    public virtual void SetReceiverComponent(ShapeChangeReveiverComponent receiver)
    {
        m_AttachedReceiver = receiver;
    }

    protected virtual void SetReceivedShape(ShapeChangeReveiverComponent receiver)
    {
        // A null receiver, or one whose shape is NONE, falls back to ON_SURFACE.
        if (receiver != null && receiver.Shape != GameEnums.eVisualComponentShape.NONE)
        {
            m_ShapedVisualBehaviourComponent.SetVisualShape(receiver.Shape);
        }
        else
        {
            m_ShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.ON_SURFACE);
        }
    }

    protected void DetachFromReceiver()
    {
        m_AttachedReceiver = null;
        // Reparents under the transform of the current view from FlowManager.
        m_InteractiveObject.SetParent(FlowManager.Instance.CurrentView.transform);
    }

    protected bool IsNotInCharactersHand()
    {
        StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        InHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        // && binds tighter than ||, so the stackable part reads as "no StackableComponent, or no
        // children and no parent". For example, a stackable with one child gives false, and an
        // object with neither component gives true.
        bool result = (inHandSpecificationsComponent == null || inHandSpecificationsComponent.CurrentCharacterHandsManager == null) &&
            (stackableComponent == null || stackableComponent.ChildStackableComponents.Count == 0 && stackableComponent.ParentStackableComponent == null);

        return result;
    }
}
