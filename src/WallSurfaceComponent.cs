/*
 * Attaches objects flat against a wall. Each attaching object has its Euler angles reset and is
 * then turned to face opposite the surface's forward direction. Grid-space rotation is left
 * unchanged.
 */
using UnityEngine;

public class WallSurfaceComponent : SurfaceComponent
{
    protected override void AlignAttachingObject(InteractiveObject attachingObject)
    {
        attachingObject.ResetEulerAngles();

        attachingObject.transform.forward = -SurfaceForwardDirectionVector;
    }

    protected override void UpdateGridSpaceRotation() { }

    protected override void ScaleAttachingObject(InteractiveObject attachingObject, float newScale)
    {
        attachingObject.ScaleByFactor(newScale, Vector3.one, -1f, true, true);
    }
}
