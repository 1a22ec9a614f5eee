/*
 * Forwards camera touch input to the camera interactive object service, either as one touch event
 * with flags for release and cancel or as the touch events of a dragged object, so the camera can
 * pan.
 */
using System.Collections.Generic;

public class CameraInteractionSolver : BaseInteractionSolver
{
    public override void ProcessCameraInput(SolverInput solverInput)
    {
        InteractionData target = solverInput.m_TargetInteractionData;
        bool isTouchReleased = target.m_TouchState == GameEnums.eTouchState.ENDED;
        bool isTouchCancelled = target.m_TouchState == GameEnums.eTouchState.CANCELLED;
        
        GameServices.Instance.CameraInteractiveObjectService.UpdateCameraMovement(target.m_TouchEvent, isTouchReleased, isTouchCancelled);
    }
    
    public override void ProcessCameraPanOnObjectDragged(List<TouchEvent> draggedObjectTouchEvents)
    {
        GameServices.Instance.CameraInteractiveObjectService.UpdateCameraMovement(draggedObjectTouchEvents);
    }
}
