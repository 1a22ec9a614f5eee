/*
 * Lets one wash cloth be dropped onto a hanger and held there. IsTransformationPossible admits a
 * cloth only when the hanger is empty and the dragged object has no stacked children, and
 * ProcessTransformation attaches it on a DROPPED_ON action. Attaching parents the cloth under the
 * anchor, sets its hooked shape, links it back to this hanger and subscribes to its drag-begin
 * event, so picking the cloth up again frees the hanger. The current cloth reference is the only
 * occupancy state, cleared on detach, drag begin or destroy.
 */
using UnityEngine;

public class WashClothHangerComponent : TransformationComponent
{
    [SerializeField]
    protected Transform m_WashClothAnchor = null;
    [SerializeField]
    protected GameEnums.eVisualComponentShape m_CustomHookedVisual = GameEnums.eVisualComponentShape.NONE;
    [SerializeField]
    protected bool m_HighlightHangerComponent = false;

    protected WashClothComponent m_CurrentWashClothComponent = null;

    public GameEnums.eVisualComponentShape CustomHookedVisual
    {
        get { return m_CustomHookedVisual; }
    }

    public WashClothComponent CurrentWashClothComponent
    {
        get{ return m_CurrentWashClothComponent; }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_CurrentWashClothComponent = null;
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        if (base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck))
        {
            //max one cloth because of the sake of limited art
            StackableComponent stackableComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
            // A dragged stack is refused even on an empty hanger; a cloth with one cloth stacked
            // on it has Count 1 and returns false.
            if (stackableComponent != null && stackableComponent.ChildStackableComponents.Count > 0)
            {
                return false;
            }
            return m_CurrentWashClothComponent == null;
        }
        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType);
        // The empty check and DROPPED_ON are tested again here; other action types, an occupied
        // hanger or an object without a WashClothComponent leave the hanger unchanged.
        if (transformationData != null && m_CurrentWashClothComponent == null && actionType == GameEnums.eActionType.DROPPED_ON)
        {
            WashClothComponent washClothComonent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<WashClothComponent>();
            if (washClothComonent != null)
            {
                AttachWashCloth(washClothComonent);
            }
        }
    }

    public void DetachWatchCloth()
    {
        if (m_CurrentWashClothComponent != null)
        {
            // Unsubscribing keeps a later drag of the released cloth from reaching this hanger.
            m_CurrentWashClothComponent.InteractiveObject.RemoveOnObjectDragBeginAction(OnWashClothDetached);
            m_CurrentWashClothComponent = null;
        }
    }

    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        // The highlight is shown only when the serialized flag is set; the stop method clears the
        // same highlight type with false.
        if (m_HighlightHangerComponent)
        {
            GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION, true);
        }
    }

    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        if (m_HighlightHangerComponent)
        {
            GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(false, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION, true);
        }
    }

    protected void AttachWashCloth(WashClothComponent washClothComponent)
    {
        m_CurrentWashClothComponent = washClothComponent;
        washClothComponent.OnDroppedOnWashClothHanger(this);
        washClothComponent.InteractiveObject.SetParent(m_WashClothAnchor, true, true, true);
        m_CurrentWashClothComponent.InteractiveObject.AddOnObjectDragBeginAction(OnWashClothDetached);
        m_CurrentWashClothComponent.SetHangerComponent(this);
        washClothComponent.InteractiveObject.TriggerOnMoveOnTouchEnd();
    }

    protected void OnWashClothDetached(InteractiveObject interactiveObject)
    {
        // Runs on the first drag of the hung cloth, unsubscribes itself and empties the hanger, so
        // it fires once per attachment; the argument is not used.
        if (m_CurrentWashClothComponent != null)
        {
            m_CurrentWashClothComponent.InteractiveObject.RemoveOnObjectDragBeginAction(OnWashClothDetached);
            m_CurrentWashClothComponent = null;
        }
    }
}
