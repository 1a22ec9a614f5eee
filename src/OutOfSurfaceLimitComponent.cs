/*
 * Ties the object's limit registration to surfaces: landing on a surface registers it with the
 * current floor, starting a drag unregisters it, and the inherited limiting step is replaced by
 * nothing.
 */
using UnityEngine;

public class OutOfSurfaceLimitComponent : OutOfTrayLimitComponent
{
    public override void OnMovedToSurface(SurfaceComponent surface)
    {
        base.OnMovedToSurface(surface);
        GameServices.Instance.CameraInteractiveObjectService.CurrentFloor.RegisterLimitedInteractiveObject(m_InteractiveObject);
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        GameServices.Instance.CameraInteractiveObjectService.CurrentFloor.UnregisterLimitedInteractiveObject(m_InteractiveObject);
    }

    protected override void TryLimitObject()
    {
        //Do nothing
    }
}
