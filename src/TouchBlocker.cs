using UnityEngine;

/// <summary>
/// While active, takes and swallows every touch on its colliders (on the whole screen when it has
/// none), so handlers of lower priority do not get them.
/// </summary>
public class TouchBlocker : MonoBehaviour, ITouchable
{
    [SerializeField]
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;

    private TouchableComponent m_TouchableComponent;

    protected virtual void OnEnable()
    {
        m_TouchableComponent = new TouchableComponent(this, true);
        m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
        m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
    }

    protected virtual void OnDisable()
    {
        m_TouchableComponent.CleanUp();
        m_TouchableComponent = null;
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
    }

    public void OnTouchEnded(TouchEvent evt)
    {
    }
}
