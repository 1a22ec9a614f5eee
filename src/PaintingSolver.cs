/*
 * Resolves a painter item being dragged over and dropped on paintable objects. While dragging, a
 * PainterComponent target over an object with a PaintableComponent moves the dragged-in hint
 * there, which previews the painting with DRAG_OVER and reverts it when the hint stops. Dropping
 * paints with DROPPED_ON and then destroys the painter. With a VERTICAL raycast nothing is
 * painted: dragging only stops hints, and dropping destroys the painter and counts as a success.
 */
using UnityEngine;

public class PaintingSolver : BaseInteractionSolver
{
    #region Public
    public PaintingSolver() : base()
    { }

    /// <summary>
    /// A VERTICAL raycast never interacts; a running hint is stopped only when the target is a
    /// painter, because the hint methods return early otherwise.
    /// </summary>
    public override SolverOutput ProcessObjectDragged(SolverInput solverInput)
    {
        if(solverInput.m_RaycastType == GameEnums.eInteractionManagerRaycastType.VERTICAL)
        {
            if (m_DraggedInHintObject != null && solverInput.m_TargetInteractionData.m_InteractiveObject.GetInteractiveComponent<PainterComponent>() != null)
            {
                StopDraggedInHint(solverInput.m_TargetInteractionData.m_InteractiveObject);
            }
            return new SolverOutput(false);
        }

        InteractiveObject targetInteractiveObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractiveObject nearbyInteractiveObject = solverInput.m_SelectedNearbyInteractionData.m_InteractiveObject;

        SolverOutput returnValue = null;
        bool canInteract = false;

        // We check if another solver has processed interaction for target interactive object.
        if (solverInput.m_HasOtherSolverAlreadyPerformedAction)
        {
            // We need to stop currently playing drag hints (if there are any), because another solver has performed action.
            if (m_DraggedInHintObject != null && solverInput.m_PerformedActionSolver != this && solverInput.m_TargetInteractionData.m_InteractiveObject.GetInteractiveComponent<PainterComponent>() != null)
            {
                // The painter check matches the early return in StopDraggedInHint, so non-painter
                // targets keep their state.
                StopDraggedInHint(solverInput.m_TargetInteractionData.m_InteractiveObject);
            }

            returnValue = new SolverOutput(false);
        }
        else
        {
            if(IsObjectInteractableWithOther(targetInteractiveObject, nearbyInteractiveObject))
            {
                // The hint follows whichever paintable object is currently selected.
                UpdatedDraggedInHintObject(targetInteractiveObject, nearbyInteractiveObject, true);
                canInteract = true;
            }

            if(canInteract)
            {
                returnValue = new SolverOutput(true);
            }
            else
            {
                returnValue = new SolverOutput(false);
            }
        }

        return returnValue;
    }

    public override SolverOutput CompleteObjectInteraction(SolverInput solverInput)
    {
        InteractiveObject targetInteractiveObject   = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractionData nearbyInteractionData       = solverInput.m_SelectedNearbyInteractionData;
        // Can be null; CompletePainting and the VERTICAL branch both check before using it.
        PainterComponent targetPainterComponent     = solverInput.m_TargetInteractionData.m_InteractiveObject.GetInteractiveComponent<PainterComponent>();
        SolverOutput returnValue = null;

        bool hasPerformedPainting = false;

        if (solverInput.m_RaycastType == GameEnums.eInteractionManagerRaycastType.VERTICAL)
        {
            if (m_DraggedInHintObject != null)
            {
                StopDraggedInHint(targetInteractiveObject);
            }

            // The painter is destroyed and the drop counts as painted, even though no paintable
            // object is touched here.
            if(targetPainterComponent != null)
            {
                targetPainterComponent.InteractiveObject.StartDestruction(false);
                hasPerformedPainting = true;
            }
        }
        else
        {
            // We check if another solver has processed interaction for target interactive object.
            if (solverInput.m_HasOtherSolverAlreadyPerformedAction)
            {
                // We need to stop currently playing drag hints (if there are any), because another solver has performed action.
                if (m_DraggedInHintObject != null && solverInput.m_PerformedActionSolver != this)
                {
                    StopDraggedInHint(targetInteractiveObject);
                }
            }
            else
            {
                if (IsObjectInteractableWithOther(targetInteractiveObject, nearbyInteractionData.m_InteractiveObject))
                {
                    // A hint shown on another object is stopped before painting the selected one;
                    // a hint on the same object is left as it is.
                    if (m_DraggedInHintObject != null && m_DraggedInHintObject != nearbyInteractionData.m_InteractiveObject)
                    {
                        StopDraggedInHint(targetInteractiveObject);
                    }
                    // DROPPED_ON is processed first, then the painter is destroyed; see
                    // CompletePainting.
                    hasPerformedPainting = CompletePainting(targetPainterComponent, nearbyInteractionData, GameEnums.eActionType.DROPPED_ON);
                }
            }
        }

        if (hasPerformedPainting)
        {
            OnInteractionCompletedAndSuccessful();
            returnValue = new SolverOutput(true);
        }
        else
        {
            returnValue = new SolverOutput(false);
        }

        return returnValue;
    }
    #endregion

    #region Protected
    /// <summary>
    /// The painter is destroyed whenever it is non-null, even when ProcessPainting fails because
    /// the nearby object has no PaintableComponent; the return value reports only whether painting
    /// happened.
    /// </summary>
    protected bool CompletePainting(PainterComponent painterComponent, InteractionData nearbyObjectData, GameEnums.eActionType actionType)
    {
        bool isSuccessfullPainting = ProcessPainting(painterComponent, nearbyObjectData, actionType);

        if (painterComponent != null)
        {
            painterComponent.InteractiveObject.StartDestruction(false);
        }

        return isSuccessfullPainting;
    }

    /// <summary>
    /// Virtual; true only when the nearby object is paintable and a painter is given.
    /// </summary>
    protected virtual bool ProcessPainting(PainterComponent painterComponent, InteractionData nearbyObjectData, GameEnums.eActionType actionType)
    {
        PaintableComponent targetPaintableComponent = nearbyObjectData.m_InteractiveObject.GetInteractiveComponent<PaintableComponent>();

        if(targetPaintableComponent != null && painterComponent != null)
        {
            targetPaintableComponent.ProcessPainting(painterComponent, actionType, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// One-directional: the target must be the painter and the other object paintable, not the
    /// reverse.
    /// </summary>
    protected override bool IsObjectInteractableWithOther(InteractiveObject targetInteractiveObject, InteractiveObject otherInteractiveObject)
    {
        if(targetInteractiveObject.GetInteractiveComponent<PainterComponent>() != null && otherInteractiveObject.GetInteractiveComponent<PaintableComponent>() != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Non-painter targets return before the base call, so the shared hint state is left alone.
    /// m_DraggedInHintObject is read after the base call, and a DRAG_OVER painting is applied to it
    /// as a preview.
    /// </summary>
    protected override void PlayDraggedInHint(InteractiveObject targetInteractiveObject)
    {
        PainterComponent targetPainterComponent = targetInteractiveObject.GetInteractiveComponent<PainterComponent>();

        if(targetPainterComponent == null)
        {
            return;
        }

        base.PlayDraggedInHint(targetInteractiveObject);
        
        PaintableComponent behaviouralComponent = m_DraggedInHintObject.GetInteractiveComponent<PaintableComponent>();

        if (behaviouralComponent != null)
        {
            behaviouralComponent.ProcessPainting(targetInteractiveObject.GetInteractiveComponent<PainterComponent>(), GameEnums.eActionType.DRAG_OVER, true);
        }
    }

    /// <summary>
    /// Mirrors PlayDraggedInHint: the preview painting is undone with RevertPainting. Unlike the
    /// item solver, m_DraggedInHintObject is not cleared in this override.
    /// </summary>
    protected override void StopDraggedInHint(InteractiveObject targetInteractiveObject)
    {
        PainterComponent targetPainterComponent = targetInteractiveObject.GetInteractiveComponent<PainterComponent>();
        
        if(targetPainterComponent == null)
        {
            return;
        }

        base.StopDraggedInHint(targetInteractiveObject);

        PaintableComponent behaviouralComponent = m_DraggedInHintObject.GetInteractiveComponent<PaintableComponent>();

        if (behaviouralComponent != null)
        {
            behaviouralComponent.RevertPainting(true);
        }
    }
    #endregion
}
