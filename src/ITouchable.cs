using UnityEngine;

/**
 * Interface defining the events that can be received
 * in response to a touch.
 */
public interface ITouchable
{
    /// <summary>
    /// Only the began callback returns a result, and there is no cancel callback.
    /// </summary>
    bool OnTouchBegan(TouchEvent evt);

    void OnTouchMoved(TouchEvent evt);

    void OnTouchEnded(TouchEvent evt);
}
