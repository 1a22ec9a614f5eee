using UnityEngine;

/// <summary>
/// A receiver registered with the TouchManager. Higher priorities are asked first; a handler that
/// takes a touch and swallows touches keeps it from the handlers below. Without
/// m_HandleMultipleTouch a handler follows one finger at a time.
/// </summary>
public abstract class TouchHandler : ITouchHandler
{
    public enum Priority { Lowest, High, Interface, Interface6 }

    public bool m_swallowsTouches = true;
    public bool m_HandleMultipleTouch = false;

    public abstract GameObject Owner { get; }

    /// <summary>
    /// Whether a touch at this screen point is for this handler, seen through these cameras.
    /// </summary>
    public abstract bool IsHit(Vector2 screenPosition, Camera[] cameras);

    public abstract bool FingerBegin(TouchEvent evt);

    public abstract void FingerMove(TouchEvent evt);

    public abstract void FingerEnd(TouchEvent evt);

    public abstract void FingerCancel(TouchEvent evt);
}
