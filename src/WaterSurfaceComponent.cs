/*
 * A surface that registers attached objects as floating with a water handler found in the roof
 * terrace room at initialization. It unregisters them on detach and drops the handler when
 * pre-destruction starts.
 */
using UnityEngine;

public class WaterSurfaceComponent : SurfaceComponent
{
    protected WaterHandler m_WaterHandler;

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Virtual so subclasses can look up a handler in a different room; it runs after the base
        // initialization.
        InitializeWaterHandler();
    }

    public override bool AttachObject(InteractiveObject attachingObject, out Vector3 attachPosition, bool snap = false)
    {
        bool result = base.AttachObject(attachingObject, out attachPosition, snap);

        // Only successful attaches are registered as floating.
        if (result)
        {
            m_WaterHandler.AddFloatingObject(attachingObject);
        }

        return result;
    }

    public override void DetachObject(InteractiveObject detachingObject)
    {
        // Removed from the handler before the base detach runs.
        m_WaterHandler.RemoveFloatingObject(detachingObject);
        base.DetachObject(detachingObject);
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        m_WaterHandler = null;
    }

    protected virtual void InitializeWaterHandler()
    {
        Room targetRoom = GameServices.Instance.HouseService.GetRoomById("RoomRoofTerrace");

        if (targetRoom != null)
        {
            m_WaterHandler = targetRoom.GetRoomStaticObject<WaterHandler>("WaterHandler");
        }
        else
        {
            Debug.LogError("[Base Pool Activity FEC] Cannot find WaterHandler, initialization failed.");
        }
    }

}
