using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base solver; each hook returns a "not handled" output moving through the interaction manager
/// unless overridden.
/// </summary>
public class BaseInteractionSolver : MonoBehaviour
{
    /// <summary>
    /// Invoked with this solver whenever a subclass reports a successful completed interaction.
    /// </summary>
    public Action<BaseInteractionSolver> m_OnInteractionCompletedAndSuccessful = null;

    protected InteractiveObject m_DraggedInHintObject = null;//Instanced object that has the Hint stare
    protected List<InteractiveObject> m_DraggedInObjects = new List<InteractiveObject>();//Cached objects interacted with
    protected List<InteractiveObject> m_DraggedOutObjects = new List<InteractiveObject>();//Cached objects interacted with

    /// <summary>
    /// After CleanUp the lists are null, so any further in/out list processing would throw.
    /// </summary>
    public virtual void CleanUp()
    {
        m_OnInteractionCompletedAndSuccessful = null;
        m_DraggedInHintObject = null;
        m_DraggedInObjects.Clear();
        m_DraggedInObjects = null;
        m_DraggedOutObjects.Clear();
        m_DraggedOutObjects = null;
    }

    public virtual void StartObjectInteraction(SolverInput solverInput)
    {
    }

    /// <summary>
    /// Shows there is an interaction available when the item is selected
    /// </summary>
    /// <param name="solverInput"></param>
    /// <returns></returns>
    public virtual SolverOutput ProcessSelectedInteractiveObjectReference(SolverInput solverInput)
    {
        SolverOutput solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        return solverOutput;
    }

    public virtual SolverOutput ProcessObjectDragged(SolverInput solverInput)
    {
        SolverOutput solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        return solverOutput;
    }

    public virtual SolverOutput CompleteObjectInteraction(SolverInput solverInput) 
    {
        SolverOutput solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        return solverOutput;
    }

    public virtual bool ProcessTapObject(SolverInput solverInput) 
    {
        return false;
    }

    public virtual void ProcessCameraInput(SolverInput solverInput)
    {
    }

    public virtual void ProcessCameraPanOnObjectDragged(List<TouchEvent> draggedObjectTouchEvents)
    {
    }

    public virtual void ProcessObjectDraggedInOutLists(SolverInput solverInput)
    {
        List<InteractionData> allNearbyInteractionDatas = solverInput.m_AllNearbyInteractionDatas;
        InteractiveObject targetObject = solverInput.m_TargetInteractionData.m_InteractiveObject;

        //First clear any null references from the out lists
        VerifyDraggedObjectsListIntegrity();

        //Clear the out list
        m_DraggedOutObjects.Clear();

        //Go through all the cached dragged in objects and see if they have left range
        for (int i = 0; i < m_DraggedInObjects.Count; i++)
        {
            // An object counts as dragged out when it was in range on the previous step but is
            // absent from this step's nearby list.
            InteractiveObject draggedInObject = m_DraggedInObjects[i];
            bool foundInNearby = false;
            //Search all the nearby objects to see if they are within range still
            for (int j = 0; j < allNearbyInteractionDatas.Count; j++)
            {
                if (allNearbyInteractionDatas[j].m_InteractiveObject == draggedInObject)
                {
                    foundInNearby = true;
                    break;
                }
            }

            //Didn't find it in the nearby list - so it must be out of range
            if (!foundInNearby)
            {
                m_DraggedOutObjects.Add(draggedInObject);
            }
        }

        //Clear the dragged in list
        m_DraggedInObjects.Clear();

        //Re-add them back in - since their might be newly created interactive objects
        //within range now
        for (int i = 0; i < allNearbyInteractionDatas.Count; i++)
        {
            InteractiveObject nearbyObject = allNearbyInteractionDatas[i].m_InteractiveObject;
            // The in list is rebuilt from scratch each step so newly created objects are picked
            // up; duplicates are skipped.
            if (IsObjectInteractableWithOther(targetObject, nearbyObject) && !m_DraggedInObjects.Contains(nearbyObject))
            {
                m_DraggedInObjects.Add(nearbyObject);
            }
        }
    }

    public void ClearDraggedObjectsInOutLists()
    {
        m_DraggedInObjects.Clear();
        m_DraggedOutObjects.Clear();
    }

    protected virtual bool IsObjectInteractableWithOther(InteractiveObject targetInteractiveObject, InteractiveObject otherInteractiveObject)
    {
        return false;
    }

    protected virtual void UpdatedDraggedInHintObject(InteractiveObject targetInteractiveObject, InteractiveObject newDraggedInHintObject, bool forceStartHint = false)
    {
        // Changing hint target stops the old hint before starting the new one; passing the same
        // object does nothing unless forceStartHint is set.
        if (m_DraggedInHintObject != newDraggedInHintObject)
        {
            if (m_DraggedInHintObject != null)
            {
                StopDraggedInHint(targetInteractiveObject);
            }

            m_DraggedInHintObject = newDraggedInHintObject;

            PlayDraggedInHint(targetInteractiveObject);
        }
        else if (forceStartHint && m_DraggedInHintObject != null)
        {
            PlayDraggedInHint(targetInteractiveObject);
        }
    }

    protected virtual void PlayDraggedInHint(InteractiveObject targetInteractiveObject)
    {
    }

    protected virtual void StopDraggedInHint(InteractiveObject targetInteractiveObject)
    {
    }

    protected virtual void OnInteractionCompletedAndSuccessful()
    {
        if (m_OnInteractionCompletedAndSuccessful != null)
        {
            m_OnInteractionCompletedAndSuccessful(this);
        }
    }

    /// <summary>
    /// Units will get destroyed after stacking - so make sure there are no null references
    /// </summary>
    protected void VerifyDraggedObjectsListIntegrity()
    {
        // Both lists are walked backwards so RemoveAt does not skip entries; Unity's null check
        // also catches destroyed objects.
        for (int i = m_DraggedInObjects.Count - 1; i >= 0; i--)
        {
            if (m_DraggedInObjects[i] == null)
            {
                m_DraggedInObjects.RemoveAt(i);
            }
        }

        for (int i = m_DraggedOutObjects.Count - 1; i >= 0; i--)
        {
            if (m_DraggedOutObjects[i] == null)
            {
                m_DraggedOutObjects.RemoveAt(i);
            }
        }
    }
}
