/*
 * Decides whether a dragged furniture piece can interact with the furniture near it, showing a
 * drag-over preview while dragging and committing the interaction on drop. Both entry points step
 * aside when another solver has already acted, and they stop an active hint if that solver is not
 * this one. Each returns a SolverOutput whose flag and movement type show who moves the object:
 * SOLVER_MOVE when this solver handled it, INTERACTION_MANAGER_MOVE otherwise. PlayDraggedInHint
 * and StopDraggedInHint extend the base versions to mark valid or invalid positions and to preview
 * or undo the furniture change.
 */
using System;
using UnityEngine;

public class FurnitureSolver : BaseInteractionSolver
{
    public override SolverOutput ProcessObjectDragged(SolverInput solverInput)
    {
        InteractiveObject currentInteractiveObject = solverInput.m_SelectedNearbyInteractionData.m_InteractiveObject;
        InteractiveObject newInteractiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;

        SolverOutput solverOutput = null;
        bool solverCanInteract = false;
        
        // Another solver took the action, so this one only cancels a hint it still has running.
        if (solverInput.m_HasOtherSolverAlreadyPerformedAction)
        {
            if (m_DraggedInHintObject != null && solverInput.m_PerformedActionSolver != this)
            {
                StopDraggedInHint(newInteractiveObject);
            }
        }
        else if (IsObjectInteractableWithOther(newInteractiveObject, currentInteractiveObject))
        {
            // The nearby furniture accepts the target, so the hint object is updated and this
            // solver claims the movement.
            UpdatedDraggedInHintObject(newInteractiveObject, currentInteractiveObject, true);
            solverCanInteract = true;
        }
        else if (m_DraggedInObjects.Count <= 0)
        {
            StopDraggedInHint(newInteractiveObject);
        }
        
        
        if (solverCanInteract)
        {
            // true with SOLVER_MOVE means this solver owns the movement; the other arguments stay
            // null or default.
            solverOutput = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.SOLVER_MOVE, null, default(Vector3));
        }
        else
        {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE, null, default(Vector3));
        }
        
        return solverOutput;
    }

    public override SolverOutput CompleteObjectInteraction(SolverInput solverInput)
    {
        FurnitureComponent furnitureComponentFromTray = solverInput.m_TargetInteractionData.m_InteractiveObject.GetInteractiveComponent<FurnitureComponent>();
        InteractionData interactionData = solverInput.m_SelectedNearbyInteractionData;
        
        SolverOutput solverOutput = null;
        bool solverCompletedInteraction = false;
        
        if (solverInput.m_HasOtherSolverAlreadyPerformedAction)
        {
            if (m_DraggedInHintObject != null && solverInput.m_PerformedActionSolver != this)
            {
                StopDraggedInHint( solverInput.m_TargetInteractionData.m_InteractiveObject );
            }
        }
        else if (furnitureComponentFromTray != null)
        {
            // The drop only goes ahead if the dragged object has a FurnitureComponent; the nearby
            // object is checked inside.
            solverCompletedInteraction = ProcessFurnitureInteraction(furnitureComponentFromTray, interactionData, GameEnums.eActionType.DROPPED_ON);
        }
        
        if (solverCompletedInteraction)
        {
            // The success callback runs before the output is built.
            OnInteractionCompletedAndSuccessful();
            solverOutput = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.SOLVER_MOVE, null, default(Vector3));
        }
        else
        {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE, null, default(Vector3));
        }
        
        return solverOutput;
    }
    
    /// <summary>
    /// Succeeds only when the nearby object is furniture, the dragged piece is DraggableFromTray
    /// and the nearby furniture accepts it. On acceptance the piece is marked valid and the result
    /// comes from the nearby furniture's own interaction; on rejection it is marked invalid and
    /// false is returned.
    /// </summary>
    protected virtual bool ProcessFurnitureInteraction(FurnitureComponent furnitureComponentFromTray, InteractionData nearbyObjectData, GameEnums.eActionType actionType)
    {
        FurnitureComponent furnitureInteractiveObject = GetFurnitureComponentFromObject(nearbyObjectData.m_InteractiveObject);
        if (furnitureInteractiveObject != null && furnitureComponentFromTray.DraggableFromTray)
        {
            if (furnitureInteractiveObject.IsInteractiveObjectAcceptable(furnitureComponentFromTray.InteractiveObject, false))
            {
                furnitureComponentFromTray.OnValidPosition();
                return furnitureInteractiveObject.ProcessFurnitureInteraction(furnitureComponentFromTray, actionType);
            }
            else
            {
                furnitureComponentFromTray.OnInvalidPosition();
            }
        }
        
        return false;
    }

    protected override bool IsObjectInteractableWithOther(InteractiveObject targetInteractiveObject, InteractiveObject otherInteractiveObject)
    {
        FurnitureComponent furniture = GetFurnitureComponentFromObject(targetInteractiveObject);
        FurnitureComponent otherFurniture = GetFurnitureComponentFromObject(otherInteractiveObject);
        
        // The direction matters: the other, nearby furniture must accept the target, and both
        // objects must be furniture.
        if (furniture != null && otherFurniture != null && otherFurniture.IsInteractiveObjectAcceptable(targetInteractiveObject, false))
        {
            return true;
        }
        
        return false;
    }

    protected override void PlayDraggedInHint(InteractiveObject targetInteractiveObject)
    {
        base.PlayDraggedInHint(targetInteractiveObject);
        
        FurnitureComponent furniture = GetFurnitureComponentFromObject(targetInteractiveObject);
        FurnitureComponent otherFurniture = GetFurnitureComponentFromObject(m_DraggedInHintObject);

        // Both lookups are used without null checks, so the target and m_DraggedInHintObject must
        // both carry a FurnitureComponent.
        furniture.OnValidPosition();
        
        // DRAG_OVER asks the nearby furniture to preview the result; StopDraggedInHint undoes it
        // with RevertFurniturePreview.
        otherFurniture.ProcessFurnitureInteraction(furniture, GameEnums.eActionType.DRAG_OVER);
    }

    protected override void StopDraggedInHint(InteractiveObject targetInteractiveObject)
    {
        base.StopDraggedInHint(targetInteractiveObject);
        
        FurnitureComponent furniture = GetFurnitureComponentFromObject(targetInteractiveObject);
        // Only furniture that is draggable from the tray gets the invalid mark and the preview
        // undo.
        if (furniture != null && furniture.DraggableFromTray)
        {
            furniture.OnInvalidPosition();
            
            FurnitureComponent otherFurniture = GetFurnitureComponentFromObject(m_DraggedInHintObject);
            if (otherFurniture != null && furniture != null)
            {
                otherFurniture.RevertFurniturePreview(furniture);
            }
        }
    }

    
    /// <summary>
    /// Null-safe lookup, so callers may pass a missing object.
    /// </summary>
    private FurnitureComponent GetFurnitureComponentFromObject(InteractiveObject targetObject)
    {
        if (targetObject == null)
        {
            return null;
        }
        
        return targetObject.GetInteractiveComponent<FurnitureComponent>();
    }
}
