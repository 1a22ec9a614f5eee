/*
 * Applies transformations between a dragged object and the object it is over or dropped on. During
 * a drag, a DRAG_OVER transformation runs at once if possible; failing that, a hint is shown when
 * a normal transformation or a global check accepts the pair. On drop, the attempts go in a fixed
 * order: a plain DROPPED_ON transformation, the same again for receivers with a
 * CookingTransformationComponent, the dragged object's GlobalTransformationComponent, then the
 * receiver's GlobalDistributorComponent, each tried only while the earlier ones failed. The three
 * Process methods share m_ProcessedTransformationComponents.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransformationSolver : BaseInteractionSolver {

    #region private variables
    /// <summary>
    /// Components that already ran a transformation. Each Process method first drops entries that
    /// are null or whose object has left m_DraggedInObjects, then refuses to run a component that
    /// is still listed.
    /// </summary>
    private List<TransformationComponent> m_ProcessedTransformationComponents = new List<TransformationComponent>();

    #endregion

    #region constructor

    public TransformationSolver() {
    }
    #endregion

    #region public methods
    /// <summary>
    /// Precondition: the selected nearby data and its object must be set. When another solver has
    /// acted, this only stops its own hint (if the acting solver is a different one) and returns
    /// unsolved.
    /// </summary>
    public override SolverOutput ProcessObjectDragged(SolverInput solverInput) {
        InteractiveObject targetInteractiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractionData selectedNearbyInteractionData = solverInput.m_SelectedNearbyInteractionData;
        List<InteractionData> allNearbyInteractionDatas = solverInput.m_AllNearbyInteractionDatas;
        
        InteractiveObject nearbyInteractiveObject = selectedNearbyInteractionData.m_InteractiveObject;
        
        SolverOutput solverOutput = null;
        bool solved = false;
        
        TransformationComponent nearbyTransformationComponent = GetTransformationComponentFromObject(selectedNearbyInteractionData.m_InteractiveObject);
        
        InteractiveObject hintObject = null;
        if (solverInput.m_HasOtherSolverAlreadyPerformedAction) {
            // stop hint, played by another solver
            if (m_DraggedInHintObject != null && solverInput.m_PerformedActionSolver != this) {
                StopDraggedInHint(targetInteractiveObject);
            }
        }
        else {
            // A DRAG_OVER transformation takes priority over hinting: once it runs, any hint is
            // stopped and the result is solved with no hint data.
            bool processed = ProcessTransformation(targetInteractiveObject, selectedNearbyInteractionData, GameEnums.eActionType.DRAG_OVER, allNearbyInteractionDatas);
            if (processed) {
                // transformation processed, stop last hint...
                if (m_DraggedInHintObject != null) {
                    StopDraggedInHint(targetInteractiveObject);
                }

                solved = true;
            }
            else {
                // If the dragged object has a GlobalTransformationComponent, it alone decides the
                // global check; the receiver's GlobalDistributorComponent is asked only when the
                // dragged object has none.
                GlobalTransformationComponent globalTargetTransformationComponent = targetInteractiveObject.GetInteractiveComponent<GlobalTransformationComponent>();
            
                bool globalTargetIsAccepted = false;
            
                if (globalTargetTransformationComponent != null) {
                    globalTargetIsAccepted = globalTargetTransformationComponent.IsInteractiveObjectAcceptable(nearbyInteractiveObject);
                }
                else {
                    // global distributor check
                    GlobalDistributorComponent globalDistributorComponent = nearbyInteractiveObject.GetInteractiveComponent<GlobalDistributorComponent>();
                    if (globalDistributorComponent != null) {
                        globalTargetIsAccepted = globalDistributorComponent.IsInteractiveObjectAcceptable(targetInteractiveObject);
                    }
                }

                bool normalInteraction = false;
                if (nearbyTransformationComponent != null) {
                    // Needs a possible transformation of any of the four action types checked in
                    // IsObjectInteractableWithOther, plus the receiver's PlayDraggedHint flag;
                    // e.g. a valid COOKING pair on a receiver whose PlayDraggedHint is false shows
                    // no hint unless the global check passes.
                    normalInteraction = IsObjectInteractableWithOther(targetInteractiveObject, nearbyInteractiveObject) && nearbyTransformationComponent.PlayDraggedHint;
                }

                if (normalInteraction || globalTargetIsAccepted) {
                    // Unlike the stacking solver, the hint target is updated on every qualifying
                    // frame, not only when it changes.
                    UpdatedDraggedInHintObject(targetInteractiveObject, nearbyInteractiveObject);
                    solved = true;
                    hintObject = nearbyInteractiveObject;
                } 
                else {
                    // Stop previous hint object...
                    if (m_DraggedInHintObject != null && !m_DraggedInObjects.Contains(m_DraggedInHintObject)) {
                        StopDraggedInHint(targetInteractiveObject);
                    }
                }
            }
        }
        
        if (solved) {
            // hintObject stays null when the DRAG_OVER transformation ran, so that case returns
            // solved with null hint data.
            InteractionData hintInteractionData = (hintObject != null) ? new InteractionData(hintObject, new TouchEvent(), GameEnums.eTouchState.NONE, false) : null;
            solverOutput = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE, hintInteractionData);
        }
        else {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }
        return solverOutput;
    }
    
    /// <summary>
    /// Always stops any hint first. Each attempt runs only while solved is false, and each returns
    /// true only when it ran, so at most one transformation runs per drop.
    /// </summary>
    public override SolverOutput CompleteObjectInteraction(SolverInput solverInput) {
        InteractiveObject targetInteractiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractionData selectedNearbyInteractionData = solverInput.m_SelectedNearbyInteractionData;
        List<InteractionData> allNearbyInteractionDatas = solverInput.m_AllNearbyInteractionDatas;
        
        SolverOutput solverOutput = null;
        bool solved = false;
        
        // stop hint..
        if (m_DraggedInHintObject != null) {
            StopDraggedInHint(targetInteractiveObject);
        }
        
        if (!solverInput.m_HasOtherSolverAlreadyPerformedAction) {
            TransformationComponent nearbyInteractiveTransformationComponent = selectedNearbyInteractionData.m_InteractiveObject.GetInteractiveComponent<TransformationComponent>();
            
            if (!solverInput.m_HasOtherSolverAlreadyPerformedAction) {
                // dropped on transformation for dragged object..
    
                if (!solverInput.m_IsTargetObjectStaticSpawned || (nearbyInteractiveTransformationComponent != null && nearbyInteractiveTransformationComponent.ProcessTransformationOnSpawn)) {
                    // Reached only for objects that are not static-spawned, or whose receiver sets
                    // ProcessTransformationOnSpawn; simulated touch data skips this attempt
                    // altogether.
                    if (!solverInput.m_TargetInteractionData.m_IsSimulatedData) {
                        solved = ProcessTransformation(targetInteractiveObject, selectedNearbyInteractionData, GameEnums.eActionType.DROPPED_ON, allNearbyInteractionDatas);
                    }
                }
            }
            
            CookingTransformationComponent nearbyInteractiveCookingTransformationComponent = selectedNearbyInteractionData.m_InteractiveObject.GetInteractiveComponent<CookingTransformationComponent>();
            // The cooking path repeats the same DROPPED_ON call without the spawn and
            // simulated-data gates, so a static-spawned item dropped on a cooking receiver can
            // still transform. If the first call failed because the receiver was already in the
            // processed list, this one fails too.
            if ((!solved) && (nearbyInteractiveCookingTransformationComponent != null)) {
                solved = ProcessTransformation(targetInteractiveObject, selectedNearbyInteractionData, GameEnums.eActionType.DROPPED_ON, allNearbyInteractionDatas);
            }
            
            // first check for placed in on target object
            GlobalTransformationComponent targetInteractiveGlobalTransformationComponent = targetInteractiveObject.GetInteractiveComponent<GlobalTransformationComponent>();
            if ((!solved) && (targetInteractiveGlobalTransformationComponent != null)) {
                solved = ProcessGlobalTransformation(targetInteractiveObject, selectedNearbyInteractionData, GameEnums.eActionType.DROPPED_ON, allNearbyInteractionDatas);
            }
            
            // then check for placed on nearby object
            GlobalDistributorComponent nearbyInteractiveGlobalDistributorComponent = selectedNearbyInteractionData.m_InteractiveObject.GetInteractiveComponent<GlobalDistributorComponent>();
            if ((!solved) && (nearbyInteractiveGlobalDistributorComponent != null)) {
                solved = ProcessGlobalDistributorTransformation(targetInteractiveObject, selectedNearbyInteractionData, GameEnums.eActionType.DROPPED_ON, allNearbyInteractionDatas);
            }
        }
        
        if (solved) {
            OnInteractionCompletedAndSuccessful();
            // Success and failure both return INTERACTION_MANAGER_MOVE; only the solved flag
            // differs.
            solverOutput = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }
        else {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }
        return solverOutput;
    }
    #endregion

    #region protected methods
    /// <summary>
    /// True when the other object, as receiver, can transform with the target for any of
    /// DROPPED_ON, DRAG_OVER, COOKING or CONTAINER_TRAINSFORMATION, checked in that order; false if
    /// either side lacks a TransformationComponent.
    /// </summary>
    protected override bool IsObjectInteractableWithOther(InteractiveObject targetInteractiveObject, InteractiveObject otherInteractiveObject) {
        TransformationComponent targetTransformationComponent = GetTransformationComponentFromObject(targetInteractiveObject);
        TransformationComponent otherTransformationComponent = GetTransformationComponentFromObject(otherInteractiveObject);

        if (targetTransformationComponent == null || otherTransformationComponent == null) {
            return false;
        }

        // check dropped
        if (otherTransformationComponent.IsTransformationPossible(targetTransformationComponent, GameEnums.eActionType.DROPPED_ON)) {
            return true;
        }
        
        // check drag over
        if (otherTransformationComponent.IsTransformationPossible(targetTransformationComponent, GameEnums.eActionType.DRAG_OVER)) {
            return true;
        }
        
        // check cooking
        if (otherTransformationComponent.IsTransformationPossible(targetTransformationComponent, GameEnums.eActionType.COOKING)) {
            return true;
        }
        
        // check containers
        if (otherTransformationComponent.IsTransformationPossible(targetTransformationComponent, GameEnums.eActionType.CONTAINER_TRAINSFORMATION)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each side is told about the other's component, and either may be null, e.g. when no hint
    /// object is set or it has no TransformationComponent; the dragged object is notified before
    /// the receiver.
    /// </summary>
    protected override void PlayDraggedInHint (InteractiveObject draggedInteractiveObject) {
        base.PlayDraggedInHint(draggedInteractiveObject);
        TransformationComponent draggedObjectTransformationComponent = GetTransformationComponentFromObject(draggedInteractiveObject);
        TransformationComponent draggedInHintObjectTransformationComponent = GetTransformationComponentFromObject(m_DraggedInHintObject);

        // notify dragged object
        if (draggedObjectTransformationComponent != null) {
            draggedObjectTransformationComponent.PlayDropppedOnTransformationHintAsDraggedObject(draggedInHintObjectTransformationComponent);
        }

        // notify receiver object
        if (draggedInHintObjectTransformationComponent != null) {
            draggedInHintObjectTransformationComponent.PlayDropppedOnTransformationHintAsReceiver(draggedObjectTransformationComponent);
        }



    }
    /// <summary>
    /// The receiver is notified before the dragged object, the reverse of PlayDraggedInHint;
    /// m_DraggedInHintObject is cleared only after both lookups, so both calls get the hint
    /// object's component.
    /// </summary>
    protected override void StopDraggedInHint (InteractiveObject draggedInteractiveObject) {
        base.StopDraggedInHint(draggedInteractiveObject);

        TransformationComponent draggedObjectTransformationComponent = GetTransformationComponentFromObject(draggedInteractiveObject);
        TransformationComponent draggedInHintObjectTransformationComponent = GetTransformationComponentFromObject(m_DraggedInHintObject);
        
        // notify receiver object
        if (draggedInHintObjectTransformationComponent != null) {
            draggedInHintObjectTransformationComponent.StopDroppedOnTransformationHintAsReceiver(draggedObjectTransformationComponent);
        }

        // notify dragged object
        if (draggedObjectTransformationComponent != null) {
            draggedObjectTransformationComponent.StopDroppedOnTransformationHintAsDraggedObject(draggedInHintObjectTransformationComponent);
        }

        m_DraggedInHintObject = null;
    }

    /// <summary>
    /// Prunes the processed list, then runs the receiver's transformation only if it is possible
    /// for this action and the receiver is not already listed; the component is listed before it
    /// runs. Example: dragging over receiver A runs A's DRAG_OVER transformation on the first frame
    /// and lists A; later frames return false while A's object stays in m_DraggedInObjects, so
    /// ProcessObjectDragged falls through to hinting.
    /// </summary>
    protected virtual bool ProcessTransformation(InteractiveObject interactiveObject, InteractionData nearbyObjectData, GameEnums.eActionType actionType, List<InteractionData> nearbyObjectDatas) {
        
        TransformationComponent targetTransformationComponent = interactiveObject.GetInteractiveComponent<TransformationComponent>();
        TransformationComponent nearbyTransformationComponent = nearbyObjectData.m_InteractiveObject.GetInteractiveComponent<TransformationComponent>();
        
        // first check for removal from processed list
        m_ProcessedTransformationComponents.RemoveAll((component => (component == null || !m_DraggedInObjects.Contains(component.InteractiveObject) ) ) );
        
        if (targetTransformationComponent != null && nearbyTransformationComponent != null && nearbyTransformationComponent.IsTransformationPossible(targetTransformationComponent, actionType)) {

            if (!m_ProcessedTransformationComponents.Contains (nearbyTransformationComponent)) {
                m_ProcessedTransformationComponents.Add (nearbyTransformationComponent);
                nearbyTransformationComponent.ProcessTransformation (targetTransformationComponent, actionType);

                return true;
            }
            return false;
            
        }

        return false;
    }
    
    /// <summary>
    /// Same pattern as ProcessTransformation, but keyed on the dragged object's
    /// GlobalTransformationComponent, which must accept the receiver's object.
    /// </summary>
    protected virtual bool ProcessGlobalTransformation(InteractiveObject interactiveObject, InteractionData nearbyObjectData, GameEnums.eActionType actionType, List<InteractionData> nearbyObjectDatas) {
        GlobalTransformationComponent interactiveGlobalTransformationComponent = interactiveObject.GetInteractiveComponent<GlobalTransformationComponent>();
        
        // first check for removal from processed list
        m_ProcessedTransformationComponents.RemoveAll((component => (component == null || !m_DraggedInObjects.Contains(component.InteractiveObject) ) ) );
        
        if (interactiveGlobalTransformationComponent != null &&  interactiveGlobalTransformationComponent.IsInteractiveObjectAcceptable(nearbyObjectData.m_InteractiveObject)) {
            if (!m_ProcessedTransformationComponents.Contains (interactiveGlobalTransformationComponent)) {
                m_ProcessedTransformationComponents.Add (interactiveGlobalTransformationComponent);
                interactiveGlobalTransformationComponent.ProcessGlobalTransformation (nearbyObjectData.m_InteractiveObject, actionType);
                return true;
            }
            return false;
        }
        
        return false;
    }
    
    /// <summary>
    /// Mirror of ProcessGlobalTransformation from the receiver's side: the receiver's
    /// GlobalDistributorComponent must accept the dragged object, and it is the component that is
    /// listed and run.
    /// </summary>
    protected virtual bool ProcessGlobalDistributorTransformation(InteractiveObject interactiveObject, InteractionData nearbyObjectData, GameEnums.eActionType actionType, List<InteractionData> nearbyObjectDatas) {
        GlobalDistributorComponent nearbyInteractiveGlobalDistributorComponent = nearbyObjectData.m_InteractiveObject.GetInteractiveComponent<GlobalDistributorComponent>();
        
        // first check for removal from processed list
        m_ProcessedTransformationComponents.RemoveAll((component => (component == null || !m_DraggedInObjects.Contains(component.InteractiveObject) ) ) );
        
        if (nearbyInteractiveGlobalDistributorComponent != null && nearbyInteractiveGlobalDistributorComponent.IsInteractiveObjectAcceptable(interactiveObject)) {
            if (!m_ProcessedTransformationComponents.Contains (nearbyInteractiveGlobalDistributorComponent)) {
                m_ProcessedTransformationComponents.Add (nearbyInteractiveGlobalDistributorComponent);
                nearbyInteractiveGlobalDistributorComponent.ProcessGlobalTransformation (interactiveObject, actionType);
                return true;
            }
            return false;
        }
        
        return false;
    }
    #endregion

    #region private methods
    /// <summary>
    /// Returns null for a null object, which PlayDraggedInHint and StopDraggedInHint depend on when
    /// no hint object is set.
    /// </summary>
    private TransformationComponent GetTransformationComponentFromObject(InteractiveObject targetObject) {
        TransformationComponent targetTransformationComponent = null;
        if (targetObject != null) {
            targetTransformationComponent = targetObject.GetInteractiveComponent<TransformationComponent>();
        }
        
        return targetTransformationComponent;
    }
    #endregion
}
