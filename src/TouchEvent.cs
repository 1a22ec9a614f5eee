using UnityEngine;

/// <summary>
/// One finger's state in a frame, as handed to touchables.
/// </summary>
public struct TouchEvent
{
    public int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
    public TouchPhase phase;

    public TouchEvent(Touch touch)
    {
        fingerId = touch.fingerId;
        position = touch.position;
        deltaPosition = touch.deltaPosition;
        phase = touch.phase;
    }
}
