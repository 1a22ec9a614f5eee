/*
 * Places a dragged object on a surface. When the drag starts, the object is detached from any
 * surface anchor. During the drag the nearest surface is previewed, and on drop the object is
 * attached to it. An acceptable surface triggers the valid-position visual, a drop shadow on
 * non-wall surfaces and a true output that carries the surface as preview; an unacceptable one
 * triggers the invalid-position visual. When another solver has acted, this solver only turns off
 * the drop shadow, and only if that solver was not itself.
 */
using UnityEngine;

public class SurfaceInteractionSolver : BaseInteractionSolver
{
    public override void StartObjectInteraction(SolverInput solverInput)
    {
        InteractiveObject objectToAttach = solverInput.m_TargetInteractionData.m_InteractiveObject;
        // An object that sits on no surface anchor is left unchanged.
        if (objectToAttach.SurfaceAnchor != null)
        {
            objectToAttach.SurfaceAnchor.DetachObject(objectToAttach);
        }
    }

    public override SolverOutput ProcessObjectDragged(SolverInput solverInput)
    {
        InteractiveObject targetObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        SurfaceComponent nearestSurface = solverInput.m_SelectedNearbyInteractionData.m_InteractiveObject.GetInteractiveComponent<SurfaceComponent>();

        InteractiveObject previewSurfaceParent = null;

        SolverOutput solverOutput = null;
        bool isperformingSolverAction = false;

        bool isPreviewSurfaceAcceptable = false;

        // Nothing is previewed when another solver has already acted on this drag.
        if (!solverInput.m_HasOtherSolverAlreadyPerformedAction)
        {
            if (nearestSurface != null)
            {
                VisualBehaviourComponent visualComponent = targetObject.GetInteractiveComponent<VisualBehaviourComponent>();
                if (nearestSurface.IsInteractiveObjectAcceptable(targetObject, false))
                {
                    //Found acceptable surface. Show a preview of the object in the new surface.
                    if (visualComponent != null)
                    {
                        visualComponent.OnValidPosition(nearestSurface);
                    }

                    isPreviewSurfaceAcceptable = true;
                    previewSurfaceParent = nearestSurface.InteractiveObject;

                    //Move the  object to the same position as the nearest acceptable surface raycastHit point
                    isperformingSolverAction = true;
                }
                else
                {
                    if (visualComponent != null)
                    {
                        visualComponent.OnInvalidPosition(nearestSurface);
                    }
                }
            }
        }
        else if (solverInput.m_PerformedActionSolver != this)
        {
            DropShadowComponent dropShadow = targetObject.GetInteractiveComponent<DropShadowComponent>();
            if (dropShadow != null)
            {
                dropShadow.DeactivateDropShadow();
            }
        }

        if (isPreviewSurfaceAcceptable)
        {
            if (targetObject.ProduceShadowOnDrag)
            {
                DropShadowComponent dropShadow = targetObject.GetInteractiveComponent<DropShadowComponent>();
                RaycastHit hit = solverInput.m_SelectedNearbyInteractionData.m_RaycastHit;
                // Wall surfaces never get a drop shadow. Elsewhere the shadow goes at the
                // surface's attach point for the raycast hit and faces the surface's up direction.
                if (dropShadow != null && !(nearestSurface is WallSurfaceComponent))
                {
                    dropShadow.ActivateDropShadow(nearestSurface.GetAttachedDestination(hit.point), nearestSurface.SurfaceUpDirectionVector);
                }
            }
        }

        if (isperformingSolverAction)
        {
            InteractionData previewSurface = new InteractionData(previewSurfaceParent);
            // A successful drag output carries the surface's object as preview InteractionData.
            solverOutput = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE, previewSurface);
            
            CharacterComponent targetCharacterComponent = targetObject.GetInteractiveComponent<CharacterComponent>();
            if (targetCharacterComponent != null && targetCharacterComponent.StickToFloorWhenDragged)
            {
                //when dragging a character, the bounds are resize to be contained within the closest surface
                //we don't want character to precisely stick to the location of an interaction so
                //we do it without using the raycast point
                solverOutput.m_SolverOutputMovementType = GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE_TO_CUSTOM_ANCHOR;
                solverOutput.m_SolverDeterminedMovePosition = nearestSurface.GetAttachedDestination( solverInput.m_SelectedNearbyInteractionData.m_RaycastHit.point);
            }
        }
        else
        {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }

        return solverOutput;
    }

    public override SolverOutput CompleteObjectInteraction(SolverInput solverInput)
    {
        InteractiveObject targetObject = solverInput.m_TargetInteractionData.m_InteractiveObject;
        InteractionData surfaceData = solverInput.m_SelectedNearbyInteractionData;
        SurfaceComponent nearestSurface = surfaceData.m_InteractiveObject.GetInteractiveComponent<SurfaceComponent>();

        SolverOutput solverOutput = null;

        bool isperformingSolverAction = false;

        // Acceptance here respects m_IgnoreIsReceivingItemStatus, while the drag preview always
        // passes false.
        if (!solverInput.m_HasOtherSolverAlreadyPerformedAction && nearestSurface != null && nearestSurface.IsInteractiveObjectAcceptable(targetObject, solverInput.m_IgnoreIsReceivingItemStatus))
        {
            //We can attach the object successfully
            isperformingSolverAction = true;
            bool attachSuccess = nearestSurface.AttachObject(targetObject);
            if (!attachSuccess)
            {
                // A failed attach counts as no action only for statically spawned objects. For any
                // other object the failure goes to the reset-drag service, and the result below is
                // still success.
                if (solverInput.m_IsTargetObjectStaticSpawned)
                {
                    isperformingSolverAction = false;
                }
                else
                {
                    GameServices.Instance.ResetDragService.NotifyObjectPlacementFailure(targetObject);
                }
            }
            else
            {
                targetObject.OnProcessInteractionComplete(GameEnums.eInteractionPlacementType.SURFACE);
            }
        }

        // Success fires the completion callback and returns SOLVER_MOVE instead of
        // INTERACTION_MANAGER_MOVE.
        if (isperformingSolverAction)
        {
            OnInteractionCompletedAndSuccessful();

            solverOutput = new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.SOLVER_MOVE);
        }
        else
        {
            solverOutput = new SolverOutput(false, null, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE);
        }

        return solverOutput;
    }
}
