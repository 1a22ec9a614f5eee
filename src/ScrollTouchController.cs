using UnityEngine;

/// <summary>
/// Touch area of a scroll list: follows one finger on its colliders and notifies its observers,
/// with itself as the argument, when the touch goes down, moves and goes up.
/// </summary>
public class ScrollTouchController : BaseTouchable, ITouchable
{
    public enum TouchStates { None, TouchDown, TouchMove, TouchUp }

    [SerializeField]
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface;

    private TouchableComponent m_TouchableComponent;

    public TouchStates TouchState { get; private set; }

    /// <summary>
    /// Screen position of the touch, and its movement since the previous notification.
    /// </summary>
    public Vector2 TouchPosition { get; private set; }

    public Vector2 DeltaPosition { get; private set; }

    protected virtual void OnEnable()
    {
        m_TouchableComponent = new TouchableComponent(this, true);
        m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
    }

    protected virtual void OnDisable()
    {
        m_TouchableComponent.CleanUp();
        m_TouchableComponent = null;
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        SetTouch(TouchStates.TouchDown, evt.position, Vector2.zero);
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        SetTouch(TouchStates.TouchMove, evt.position, evt.deltaPosition);
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        SetTouch(TouchStates.TouchUp, TouchPosition, Vector2.zero);
    }

    private void SetTouch(TouchStates state, Vector2 position, Vector2 delta)
    {
        TouchState = state;
        TouchPosition = position;
        DeltaPosition = delta;
        NotifyObservers(this);
    }
}
