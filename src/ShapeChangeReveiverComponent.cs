/*
 * Lets an object act as a receiver that holds one shape-change object dropped onto it. A drop
 * first passes IsTransformationPossible; ProcessTransformation then attaches the dropped object by
 * parenting it under the anchor, telling it about this receiver and hooking its drag-begin
 * callback, so that dragging it away clears the held reference. While an object is held, any
 * further transformation is refused, and DetachObject or the drag callback frees the slot.
 * OnAttached subscribers receive the anchor and the object after each attach.
 */
using UnityEngine;
using System;

public class ShapeChangeReveiverComponent : TransformationComponent
{
    /// <summary>
    /// Transform the attached object is parented under; it is also passed to OnAttached listeners.
    /// </summary>
    [SerializeField] protected Transform m_ShapeChangeObjectAnchor = null;
    [SerializeField] protected GameEnums.eVisualComponentShape m_Shape = GameEnums.eVisualComponentShape.NONE;

    /// <summary>
    /// The one held object; non-null means the receiver is occupied.
    /// </summary>
    protected ShapeChangeTranformationComponent m_CurrentShapeChangeComponent = null;

    // delegates
    protected Action<Transform, InteractiveObject> m_OnAttached = null;

    //------------------------------------------------------------------
    #region Getters and Setters
    //------------------------------------------------------------------
    public GameEnums.eVisualComponentShape Shape
    {
        get
        {
            return m_Shape;
        }
    }

    public ShapeChangeTranformationComponent CurrentShapeChangeComponent
    {
        get
        {
            return m_CurrentShapeChangeComponent;
        }
    }

    //------------------------------------------------------------------
    public event Action<Transform, InteractiveObject> OnAttached
    {
        add
        {
            // Removing before adding keeps a handler registered at most once, even if it is
            // subscribed repeatedly.
            m_OnAttached -= value;
            m_OnAttached += value;
        }
        remove
        {
            m_OnAttached -= value;
        }
    }
    #endregion Getters and Setters

    //------------------------------------------------------------------
    #region Update
    //------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_CurrentShapeChangeComponent = null;
        // Clearing the delegate drops all subscribers at once.
        m_OnAttached = null;
    }
    #endregion Update

    //------------------------------------------------------------------
    #region Transformation Process
    //------------------------------------------------------------------
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    { 
        if (base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck) == false)
        {
            return false;
        }

        // A dropped object that still has objects stacked on it is rejected, so only a lone object
        // can be attached.
        StackableComponent otherStackableComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();

        if (otherStackableComponent != null && otherStackableComponent.ChildStackableComponents.Count > 0)
        {
            return false;
        }

        // Only one object may be held at a time.
        if (m_CurrentShapeChangeComponent != null)
        {
            return false;
        }

        return true;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        // A null result means no transformation is set up for this pairing and action, and nothing
        // happens.
        TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType);

        if (transformationData != null)
        {
            // only process this transformation if the object is empty (nothing is attached to the hole on top of it)
            if (m_CurrentShapeChangeComponent == null && actionType == GameEnums.eActionType.DROPPED_ON)
            {
                // Attaching happens only on a drop while the slot is empty, and only if the
                // dropped object has a shape-change component; other actions that pass the check
                // do nothing here.
                ShapeChangeTranformationComponent shapeChangeComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<ShapeChangeTranformationComponent>();

                if (shapeChangeComponent != null)
                {
                    AttacheShadpeChangeObject(shapeChangeComponent);
                }
            }
        }
    }
    #endregion Transformation Process

    //------------------------------------------------------------------
    #region Logic
    //------------------------------------------------------------------
    public void DetachObject()
    {
        if (m_CurrentShapeChangeComponent != null)
        {
            // Unhooking must come before clearing, because the field is the only link back to the
            // object; the object stays parented under the anchor.
            m_CurrentShapeChangeComponent.InteractiveObject.RemoveOnObjectDragBeginAction(OnObjectDetached);
            m_CurrentShapeChangeComponent = null;
        }
    }
    #endregion Logic

    //------------------------------------------------------------------
    #region Helper
    //------------------------------------------------------------------
    protected void AttacheShadpeChangeObject(ShapeChangeTranformationComponent shapeChangeComponent)
    {
        // The field is set first, so the receiver already counts as occupied while the steps below
        // run.
        m_CurrentShapeChangeComponent = shapeChangeComponent;
        m_CurrentShapeChangeComponent.OnDroppedOnReceiver(this);
        m_CurrentShapeChangeComponent.InteractiveObject.SetParent(m_ShapeChangeObjectAnchor, true, true, true);
        // This hook is what frees the slot once the object starts being dragged again.
        m_CurrentShapeChangeComponent.InteractiveObject.AddOnObjectDragBeginAction(OnObjectDetached);
        m_CurrentShapeChangeComponent.SetReceiverComponent(this);
        m_CurrentShapeChangeComponent.InteractiveObject.TriggerOnMoveOnTouchEnd();

        if (m_OnAttached != null)
        {
            // Listeners are called only after parenting and hook registration are done.
            m_OnAttached(m_ShapeChangeObjectAnchor, shapeChangeComponent.InteractiveObject);
        }
    }

    /// <summary>
    /// The argument is ignored; the held object is released, the same as in DetachObject.
    /// </summary>
    protected void OnObjectDetached(InteractiveObject interactiveObject)
    {
        if (m_CurrentShapeChangeComponent != null)
        {
            m_CurrentShapeChangeComponent.InteractiveObject.RemoveOnObjectDragBeginAction(OnObjectDetached);
            m_CurrentShapeChangeComponent = null;
        }
    }
    #endregion Helper
}
