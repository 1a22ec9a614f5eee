/*
 * Bridges an InteractiveObject's movement callbacks to the house and reset-drag services, so the
 * object's behaviour code does not call those services itself. SetupInteractiveObjectDelegates
 * subscribes six shared static handlers to one object. The drag-move and drag-end handlers refresh
 * the object's room lists. The four move-completion handlers first clear the object from
 * ResetDragService's reset tracking, then refresh its room lists unless it is being destroyed.
 * Every handler checks GameServices first, so callbacks that fire while services are torn down do
 * nothing.
 */
using UnityEngine;
using System;
using static GameEnums;

// Meant to decouple Behaviour code from Service logic (mainly InteractiveObject and HouseObjectService)
public class BDHInteractiveObjectDelegatesHelper
{
    #region Static Variables

    /// <summary>
    /// Non-draggable objects are skipped, so their room-list entries are left as they were.
    /// </summary>
    private static Action<InteractiveObject> OnObjectProcessDragMoved = (_interactiveObject) =>
    {
        if (GameServices.IsInstanceNull == false && _interactiveObject.IsDraggable)
        {
            GameServices.Instance.HouseService.UpdateObjectInRoomLists(_interactiveObject, false);
        }
    };

    private static Action<InteractiveObject> OnObjectProcessDragEnd = (_interactiveObject) =>
    {
        if (GameServices.IsInstanceNull == false && _interactiveObject.IsDraggable)
        {
            GameServices.Instance.HouseService.UpdateObjectInRoomLists(_interactiveObject, false);
        }
    };

    /// <summary>
    /// Unregistering clears the object's failure stage in ResetDragService, so a later failed
    /// placement starts again from the static reset instead of escalating toward destruction.
    /// </summary>
    private static Action<InteractiveObject> OnObjectMoveToAnimationAnchorDone = (_interactiveObject) =>
    {
        if (GameServices.IsInstanceNull == false)
        {
            GameServices.Instance.ResetDragService.UnregisterResettingObject(_interactiveObject);

            // Objects that have already started destruction are not put back into the room lists.
            if (_interactiveObject != null && _interactiveObject.HasStartedDestruction == false)
            {
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(_interactiveObject, false);
            }
        }
    };

    private static Action<InteractiveObject> OnObjectMoveOnTouchEndMoveToDone = (_interactiveObject) =>
    {
        if (GameServices.IsInstanceNull == false)
        {
            GameServices.Instance.ResetDragService.UnregisterResettingObject(_interactiveObject);
            if (_interactiveObject != null && _interactiveObject.HasStartedDestruction == false)
            {
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(_interactiveObject, false);
            }
        }
    };

    private static Action<InteractiveObject> OnObjectAttachedToHandAction = (_interactiveObject) =>
    {
        if (GameServices.IsInstanceNull == false)
        {
            GameServices.Instance.ResetDragService.UnregisterResettingObject(_interactiveObject);
            if (_interactiveObject != null && _interactiveObject.HasStartedDestruction == false)
            {
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(_interactiveObject, false);
            }
        }
    };

    private static Action<InteractiveObject> OnTouchEndMoveToCompletedAction = (_interactiveObject) =>
    {
        if (GameServices.IsInstanceNull == false)
        {
            GameServices.Instance.ResetDragService.UnregisterResettingObject(_interactiveObject);
            if (_interactiveObject != null && _interactiveObject.HasStartedDestruction == false)
            {
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(_interactiveObject, false);
            }
        }
    };
    #endregion // Static Variables

    #region Functions

    /// <summary>
    /// Each handler is a single static delegate shared by all objects, so no per-object closures
    /// are allocated. Calling this twice on one object subscribes OnTouchEndMoveToCompleted a
    /// second time, since += on an event does not check for duplicates.
    /// </summary>
    public static void SetupInteractiveObjectDelegates(InteractiveObject interactiveObject)
    {
        interactiveObject.AddOnProcessDragMovedAction(OnObjectProcessDragMoved);
        interactiveObject.AddOnProcessDragEndAction(OnObjectProcessDragEnd);
        interactiveObject.AddOnMoveToAnimationAnchorAction(OnObjectMoveToAnimationAnchorDone);
        interactiveObject.AddOnMoveOnTouchEndAction(OnObjectMoveOnTouchEndMoveToDone);
        interactiveObject.AddOnAttachedToHandAction(OnObjectAttachedToHandAction);
        interactiveObject.OnTouchEndMoveToCompleted += OnTouchEndMoveToCompletedAction;
    }
    #endregion // Functions
}
