/*
 * During a locked first-time user experience with the camera locked, stops the object from staying
 * on a stack or surface when it lies outside the camera frustum. The base placement handling runs
 * first. The object is then detached and moved back to a fixed world position. It is handed to the
 * interaction manager as a simulated vertical drag end and marked with a transformation effect.
 */
using UnityEngine;

/// <summary>
/// Interactive component.
/// Keeps item always on screen during FTUX.
/// </summary>
public class FtuxOnlyAlwaysOnScreenComponent : BaseInteractiveComponent
{
    /// <summary>
    /// World position, since it is assigned to transform.position.
    /// </summary>
    [SerializeField]
    protected Vector3 m_OriginalLocation;

    public override void MovedToStackableAnchor(StackableComponent stackableComponent)
    {
        base.MovedToStackableAnchor(stackableComponent);
        OnObjectPlacedOnStack(stackableComponent);
    }

    public override void OnMovedToSurface(SurfaceComponent surface)
    {
        base.OnMovedToSurface(surface);
        OnObjectPlacedToSurface(surface);
    }

    private void OnObjectPlacedOnStack(StackableComponent stackableComponent)
    {
        // IsInstanceNull is checked first, so the short-circuit avoids touching a missing services
        // instance.
        if (!GameServices.IsInstanceNull && GameServices.Instance.FTUXService.IsInLockedFTUX && GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked &&
            !GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(m_InteractiveObject))
        {
            StackableComponent childStackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
            // Without its own StackableComponent the object is left where it was placed.
            if (childStackableComponent != null)
            {
                stackableComponent.UnStackChild(childStackableComponent, false);
                PlaceAtOriginalLocation();
            }
        }
    }

    private void OnObjectPlacedToSurface(SurfaceComponent surface)
    {
        if (!GameServices.IsInstanceNull && GameServices.Instance.FTUXService.IsInLockedFTUX && GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked &&
            !GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(m_InteractiveObject))
        {
            surface.DetachObject(m_InteractiveObject);
            PlaceAtOriginalLocation();
        }
    }

    private void PlaceAtOriginalLocation()
    {
        m_InteractiveObject.transform.position = m_OriginalLocation;
        GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(m_InteractiveObject);
        PlayPlacedVFX(m_InteractiveObject);
    }

    protected void PlayGenericTransformationEffect(Vector3 outputAnchor)
    {
        // Fetches the named effect from the VFX service, moves it to the given point and plays it.
        var teleportEffect = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation");
        teleportEffect.transform.position = outputAnchor;
        teleportEffect.Play();
    }

    private void PlayPlacedVFX(InteractiveObject item)
	{
        // No effect plays when the item is null or lacks a VisualBehaviourComponent.
        if (item != null)
        {
            var visualBehaviourComponent = item.GetInteractiveComponent<VisualBehaviourComponent>();
            if (visualBehaviourComponent != null)
            {
                // Lifts the effect by half the object's initial bounds height, e.g. a height of 2
                // puts it 1 unit above the object's position.
                Vector3 heightOffset = new Vector3(0.0f, visualBehaviourComponent.InitialBoundsData.GetBounds().size.y / 2, 0.0f);
                PlayGenericTransformationEffect(item.transform.position + heightOffset);
            }
        }
    }

}
