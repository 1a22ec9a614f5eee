/*
 * Lets a dragged object be stacked onto another stackable object. Selecting a piece fused into
 * others redirects selection to its fusion base, and starting a drag pulls a stacked item off its
 * parent. Dragging over a valid target in another stack plays a hint on it. Dropping stacks the
 * item and reattaches the receiving stack's base to its surface anchor, undoing the stack if the
 * anchor refuses it. The hint target lives in m_DraggedInHintObject, which StopDraggedInHint
 * clears.
 */
using System.Collections.Generic;
using UnityEngine;

public class StackingInteractionSolver : BaseInteractionSolver {
    #region private variables
    
    /// <summary>
    /// When false, only the stackable highlight is skipped; the base class hint in
    /// PlayDraggedInHint still plays.
    /// </summary>
    protected bool m_ShowStackHighlight = true;

    #endregion

    #region constructor

    public StackingInteractionSolver() { }
    
    #endregion

    #region public methods

    /// <summary>
    /// Solved only when the target reports IsFusedByOthers and has a fusion base; the output then
    /// carries the base's InteractiveObject, so selection lands on the base. Otherwise the output
    /// is unsolved with no data.
    /// </summary>
    public override SolverOutput ProcessSelectedInteractiveObjectReference (SolverInput solverInput) {
        StackableComponent targetStackableComponent = (StackableComponent) solverInput.m_TargetInteractionData.m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        SolverOutput solverOutput = null;
        bool solved = false;
        InteractiveObject selectedInteractiveObject = null;
        if (targetStackableComponent != null && targetStackableComponent.IsFusedByOthers) {
            StackableComponent base_component = targetStackableComponent.GetFusionBase ();
            if (base_component != null) {
                selectedInteractiveObject = base_component.InteractiveObject;
                solved = true;
            }
        }
        
        if (solved) {
            InteractionData selectInteractionData = new InteractionData(selectedInteractiveObject, new TouchEvent(), GameEnums.eTouchState.NONE, false);
            solverOutput = new SolverOutput(true, selectInteractionData, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }
        else {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }
        return solverOutput;
    }

    public override void StartObjectInteraction(SolverInput solverInput) {
        StackableComponent targetStackableComponent = (StackableComponent) solverInput.m_TargetInteractionData.m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        // Acts only on items that sit on a parent; an item with no parent is left as it is.
        if (targetStackableComponent != null && targetStackableComponent .ParentStackableComponent != null){
            // The anchor belongs to the stack base, so the base is detached before UnStackChild
            // and attached again afterwards; the stack is never changed while its base is attached
            // to the surface.
            StackableComponent stackBase = targetStackableComponent.GetStackBase (true);

            InteractiveObject stackBaseIO = stackBase.InteractiveObject;
            SurfaceComponent stackBaseSurfaceAnchor = stackBaseIO.SurfaceAnchor;
            if (stackBaseSurfaceAnchor != null) {
                // detach from anchor
                stackBaseSurfaceAnchor.DetachObject( stackBaseIO );
            }

            // unstack here, but do not allow movement...
            targetStackableComponent.ParentStackableComponent.UnStackChild(targetStackableComponent, false);

            if (stackBaseSurfaceAnchor != null) {
                // reattach
                stackBaseSurfaceAnchor.AttachObject( stackBaseIO );
            }
        }
    }
    
    /// <summary>
    /// Runs while the drag goes on. If another solver has already acted, this only stops its own
    /// hint, and only when the acting solver is a different one. Otherwise it drops a stale hint,
    /// then looks for a nearby stackable that is in a different stack and accepts the target.
    /// </summary>
    public override SolverOutput ProcessObjectDragged(SolverInput solverInput) {
        InteractiveObject targetInteractiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractionData nearbyInteractionData = solverInput.m_SelectedNearbyInteractionData;

        InteractiveObject hintObject = null;
        
        StackableComponent targetStackableComponent = targetInteractiveObject.GetInteractiveComponent<StackableComponent>();
        
        SolverOutput solverOutput = null;
        bool solved = false;
    
        // Precondition: the selected nearby data and its object must be set, as they are used
        // before any null check.
        StackableComponent nearbyStackableComponent = nearbyInteractionData.m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        
        if(targetStackableComponent == null) {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
            return solverOutput;
        }
    
        if (solverInput.m_HasOtherSolverAlreadyPerformedAction) {
            // stop hint, played by another solver
            if (m_DraggedInHintObject != null && solverInput.m_PerformedActionSolver != this) {
                StopDraggedInHint(targetInteractiveObject);
            }
        }
        else {
            // Stop previous hint object...
            if (m_DraggedInHintObject != null && !m_DraggedInObjects.Contains(m_DraggedInHintObject)) {
                StopDraggedInHint (targetInteractiveObject);
            }

            if (nearbyStackableComponent != null) {
                // The same-stack test keeps an item from being dropped onto a component of its own
                // stack, such as one of its own children.
                if (!AreObjectsInSameStack(targetStackableComponent, nearbyStackableComponent)) {
                    if (nearbyStackableComponent.IsInteractiveObjectAcceptable(targetInteractiveObject)) {
                        // update the hint object
                        if (nearbyStackableComponent.InteractiveObject != m_DraggedInHintObject) {
                            // Called only when the target changes, so hovering over the same stack
                            // across frames does not call it again.
                            UpdatedDraggedInHintObject(targetInteractiveObject, nearbyStackableComponent.InteractiveObject);
                        }

                        // play dragged interaction on dragged object 
                        VisualBehaviourComponent targetInteractiveVisualBehaviourComponent = targetInteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
                        if (targetInteractiveVisualBehaviourComponent != null) {
                            targetInteractiveVisualBehaviourComponent.OnValidInteraction();
                        }
                        
                        hintObject = nearbyStackableComponent.InteractiveObject;
                        solved = true;
                    }
                }
            }
        }
        
        if (solved) {
            InteractionData hintInteractionData = new InteractionData(hintObject, new TouchEvent(), GameEnums.eTouchState.NONE, false);
            // The hint target goes in the fourth argument while the selection data stays null; the
            // movement type is INTERACTION_MANAGER_MOVE in both outcomes.
            solverOutput = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE, hintInteractionData);
        }
        else {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }
        return solverOutput;
    }
    
    /// <summary>
    /// Always stops the hint first, even when the target is not stackable. On a valid drop, the
    /// base of the receiving stack is detached from its anchor, the item is stacked, and the base
    /// is attached again; the return value of AttachObject decides whether the stack is kept.
    /// </summary>
    public override SolverOutput CompleteObjectInteraction(SolverInput solverInput) {
        InteractiveObject targetInteractiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractionData nearbyInteractionData = solverInput.m_SelectedNearbyInteractionData;
        StackableComponent targetStackableComponent = targetInteractiveObject.GetInteractiveComponent<StackableComponent>();
        SolverOutput solverOutput = null;
        bool solved = false;
        
        StopDraggedInHint(targetInteractiveObject);
        
        if(targetStackableComponent == null) {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
            return solverOutput;
        }

        if (!solverInput.m_HasOtherSolverAlreadyPerformedAction) {
            StackableComponent nearbyStackableComponent = nearbyInteractionData.m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
            
            // Captured before StackChild and written back after it, so whatever StackChild does to
            // the transform, MoveToStackableAnchor starts from where the item was dropped.
            Vector3 canceledPosition = targetInteractiveObject.transform.position;
            
            if (nearbyStackableComponent != null) {
                if (!AreObjectsInSameStack (targetStackableComponent, nearbyStackableComponent)) {
                    if (nearbyStackableComponent.IsInteractiveObjectAcceptable(targetInteractiveObject, solverInput.m_IgnoreIsReceivingItemStatus)) {
                        solved = true;

                        // Get stackable base element
                        StackableComponent targetStackBaseElement = nearbyStackableComponent.GetStackBase (true);
                        InteractiveObject targetStackBaseIO = targetStackBaseElement.InteractiveObject;
                        SurfaceComponent targetStackBaseSurfaceAnchor = targetStackBaseIO.SurfaceAnchor;
                        if (targetStackBaseSurfaceAnchor != null) {
                            // detach from anchor in case it is already there
                            targetStackBaseSurfaceAnchor.DetachObject( targetStackBaseIO );
                        }

                        nearbyStackableComponent.StackChild (targetStackableComponent, true, 0.0f);

                        // set surface
                        bool anchorUpdated = (targetStackBaseSurfaceAnchor == null) ? true : false ;
                        if (targetStackBaseSurfaceAnchor != null) {
                            anchorUpdated = targetStackBaseSurfaceAnchor.AttachObject (targetStackBaseIO);
                        }

                        targetInteractiveObject.transform.position = canceledPosition;

                        if (anchorUpdated) {
                            targetInteractiveObject.MoveToStackableAnchor (nearbyStackableComponent, false);
                        }
                        else {
                            // fail, undo if rejected...
                            nearbyStackableComponent.UnStackChild(targetStackableComponent, true);
                            // The base is attached again only after the item has been removed,
                            // returning the surface to how it was before the drop.
                            if (targetStackBaseSurfaceAnchor != null) {
                                // this should never fail after un-stacking..
                                targetStackBaseSurfaceAnchor.AttachObject (targetStackBaseIO);
                            }

                            // A rejected static-spawned item turns the result back to unsolved;
                            // any other item stays solved, and the reset-drag service is told the
                            // placement failed.
                            if (solverInput.m_IsTargetObjectStaticSpawned) {
                                // Static spawned objects are not returned to cursor if rejected
                                solved = false;
                            }
                            else {
                                GameServices.Instance.ResetDragService.NotifyObjectPlacementFailure(targetInteractiveObject);
                            }
                        }
                    }
                }
            }
        }
        
        if (solved) {
            OnInteractionCompletedAndSuccessful();
            // Success returns SOLVER_MOVE, unlike every other outcome here, because the position
            // was already handled in this method.
            solverOutput = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.SOLVER_MOVE);

            if (targetInteractiveObject != null) {
                targetInteractiveObject.OnProcessInteractionComplete(GameEnums.eInteractionPlacementType.STACK);
            }
        }
        else {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }
        return solverOutput;
    }
    
    #endregion

    #region private methods

    /// <summary>
    /// Checks both directions, so argument order does not matter: the result is true if either
    /// component's stack list holds the other.
    /// </summary>
    private bool AreObjectsInSameStack(StackableComponent component1, StackableComponent component2) {
        List<StackableComponent> stack1List = component1.GetAllItemsInStack ();
        List<StackableComponent> stack2List = component2.GetAllItemsInStack ();
        if (stack1List.Contains (component2) || stack2List.Contains (component1)) {
            return true;
        }
        return false;
    }
    #endregion

    #region protected methods

    /// <summary>
    /// Unlike ProcessObjectDragged, this also requires the other component to report
    /// IsReceivingItems before acceptance is asked.
    /// </summary>
    protected override bool IsObjectInteractableWithOther(InteractiveObject targetInteractiveObject, InteractiveObject otherInteractiveObject) {

        StackableComponent targetStackableComponent = (StackableComponent) targetInteractiveObject.GetInteractiveComponent<StackableComponent>();
        StackableComponent otherStackableComponent = (StackableComponent) otherInteractiveObject.GetInteractiveComponent<StackableComponent>();

        if (targetStackableComponent != null && otherStackableComponent != null) {
            if ((otherStackableComponent.IsReceivingItems) && (!AreObjectsInSameStack(targetStackableComponent, otherStackableComponent))) {
                if (otherStackableComponent.IsInteractiveObjectAcceptable(targetInteractiveObject)) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The base hint plays first; the stack highlight then goes on the hint object only if
    /// m_ShowStackHighlight is set and that object has a StackableComponent.
    /// </summary>
    protected override void PlayDraggedInHint (InteractiveObject targetInteractiveObject) {
        base.PlayDraggedInHint(targetInteractiveObject);
        if (m_DraggedInHintObject != null && m_ShowStackHighlight ) {
            StackableComponent draggedInHintStackableComponent = m_DraggedInHintObject.GetInteractiveComponent<StackableComponent>();
            if (draggedInHintStackableComponent != null) {
                draggedInHintStackableComponent.PlayStackableHint(m_DraggedInHintObject, targetInteractiveObject);
            }
        }
    }

    /// <summary>
    /// The field is cleared last so the stack hint can still be stopped on it; because it is null
    /// afterwards, the next drag frame sees a changed target and calls UpdatedDraggedInHintObject
    /// again.
    /// </summary>
    protected override void StopDraggedInHint (InteractiveObject targetInteractiveObject) {
        base.StopDraggedInHint(targetInteractiveObject);
        if (m_DraggedInHintObject != null) {
            StackableComponent draggedInHintStackableComponent = m_DraggedInHintObject.GetInteractiveComponent<StackableComponent>();
            if (draggedInHintStackableComponent != null) {
                draggedInHintStackableComponent.StopStackableHint(m_DraggedInHintObject, targetInteractiveObject);
            }
    
            m_DraggedInHintObject = null;
        }
    }

    #endregion
}
