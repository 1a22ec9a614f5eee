using UnityEngine;

/**
 * Handler interface for when a touch has been acknowledged to exist and "belong" to
 * the object we're dealing with.
 */
public interface ITouchHandler
{
    /// <summary>
    /// Only FingerBegin returns a result; move, end and cancel return nothing.
    /// </summary>
    bool FingerBegin(TouchEvent evt);

    void FingerMove(TouchEvent evt);

    void FingerEnd(TouchEvent evt);

    void FingerCancel(TouchEvent evt);

    /// <summary>
    /// The GameObject this handler's touches belong to.
    /// </summary>
    GameObject Owner { get; }
}
