/*
 * Routes dragged objects to the UI solvable components held by the interaction manager service. A
 * component qualifies when it accepts the object and its bounds contain the object's collider, and
 * the first one in list order wins. Drag and drop are handed to that component only if no other
 * solver has acted, and a dictionary remembers which component each object is over, so drag-over
 * and drag-out fire once per entry and exit.
 */
using System.Collections.Generic;
using UnityEngine;
public class UISolver : BaseInteractionSolver {
   
    #region private variables
    /// <summary>
    /// An entry is added together with OnObjectDragOver and removed together with OnObjectDragOut,
    /// or by CleanUp.
    /// </summary>
    private Dictionary<InteractiveObject, BaseUISolvableComponent> m_InteractiveObjectToUISolvableComponentDictionary = new Dictionary<InteractiveObject, BaseUISolvableComponent>();
   
    #endregion

   #region constructor
    public UISolver() {}
   #endregion
   
   #region public methods
    public override void CleanUp() {
        base.CleanUp();

        m_InteractiveObjectToUISolvableComponentDictionary.Clear();
        m_InteractiveObjectToUISolvableComponentDictionary = null;
    }
    
    public override SolverOutput ProcessObjectDragged(SolverInput solverInput) {
        InteractiveObject interactiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        BaseUISolvableComponent validUIComponent = GetValidUIComponent(GameServices.Instance.InteractionManagerService.UISolvableComponents, interactiveObject);
        if ((!solverInput.m_HasOtherSolverAlreadyPerformedAction) && (validUIComponent != null)) {
            return validUIComponent.ProcessObjectDragged(interactiveObject);
        }
        return new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
    }
   
    public override SolverOutput CompleteObjectInteraction(SolverInput solverInput) {
        InteractiveObject interactiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        BaseUISolvableComponent validUIComponent = GetValidUIComponent(GameServices.Instance.InteractionManagerService.UISolvableComponents, interactiveObject);
        if ((!solverInput.m_HasOtherSolverAlreadyPerformedAction) && (validUIComponent != null)) {
            // The drop goes to whichever component contains the object at drop time, which need
            // not be the one tracked in the dictionary.
            return validUIComponent.OnObjectDropped(interactiveObject);
        }
        return new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
    }
    
    /// <summary>
    /// While an object is tracked, no other component is considered. Drag-out fires only if the
    /// tracked component still accepts the object and no longer contains its collider, so a
    /// component that stops accepting the object keeps the entry.
    /// </summary>
    public override void ProcessObjectDraggedInOutLists(SolverInput solverInput) {
        InteractiveObject interactiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        BaseUISolvableComponent foundUISolvableComponent;
        
        /* If the object was already registered with a UI component, its bounds may have changed,
           so check whether the object has left that region
        */
        if (m_InteractiveObjectToUISolvableComponentDictionary.TryGetValue(interactiveObject, out foundUISolvableComponent)) {
            if (foundUISolvableComponent.IsInteractiveObjectAcceptable(interactiveObject) && !foundUISolvableComponent.IsWithinBounds(interactiveObject.Collider)) {
                foundUISolvableComponent.OnObjectDragOut(interactiveObject);
                m_InteractiveObjectToUISolvableComponentDictionary.Remove(interactiveObject);
            }
        }
        else {
            BaseUISolvableComponent validUIComponent = GetValidUIComponent(GameServices.Instance.InteractionManagerService.UISolvableComponents, interactiveObject);
            if (validUIComponent != null) {
                m_InteractiveObjectToUISolvableComponentDictionary.Add(interactiveObject, validUIComponent);
                validUIComponent.OnObjectDragOver(interactiveObject);
            }
        }
    }
   #endregion
   
   #region protected methods
   
    /// <summary>
    /// Returns null for a null list or an object without a collider; otherwise list order sets
    /// priority when bounds overlap.
    /// </summary>
    protected BaseUISolvableComponent GetValidUIComponent(List<BaseUISolvableComponent> components, InteractiveObject interactiveObject) {
        if(components == null) {
            return null;
        }

        if (interactiveObject.Collider == null) {
            return null;
        }

        // Finds the UI component that the interactive object is within bounds,
        // and that is acceptable for that object type...
        for (int i = 0; i < components.Count; ++i) {
            BaseUISolvableComponent uiComponent = components[i];
            if (uiComponent.IsInteractiveObjectAcceptable(interactiveObject) && uiComponent.IsWithinBounds(interactiveObject.Collider)) {
                return uiComponent;
            }
        }

        return null;
    }

   #endregion
}
