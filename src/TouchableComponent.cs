using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Touch handler of an ITouchable: passes it the touches it takes and records the state of the
/// last one. With usesColliders set, a touch must land on a collider of the touchable's object
/// (an object without colliders takes touches anywhere).
/// </summary>
public class TouchableComponent : TouchHandler
{
    public enum TouchableComponentState { None, TouchBegan, TouchMoved, TouchEnded, TouchCancel }

    public TouchableComponentState m_TouchComponentState = TouchableComponentState.None;

    private ITouchable m_Touchable;
    private bool m_UsesColliders;
    private List<int> m_FingerIds = new List<int>();

    public TouchableComponent(ITouchable touchable, bool usesColliders)
    {
        m_Touchable = touchable;
        m_UsesColliders = usesColliders;
    }

    public override GameObject Owner
    {
        get
        {
            Component component = m_Touchable as Component;
            return component != null ? component.gameObject : null;
        }
    }

    public TouchHandler getTouchHandler()
    {
        return this;
    }

    public void RegisterTouchComponent(Priority priority)
    {
        SingletonComponent<TouchManager>.Instance.AddHandler(this, priority);
    }

    public void UnregisterTouchComponent()
    {
        SingletonComponent<TouchManager>.Instance.RemoveHandler(this);
    }

    public override bool IsHit(Vector2 screenPosition, Camera[] cameras)
    {
        GameObject owner = Owner;
        if (owner == null || !owner.activeInHierarchy)
            return false;
        if (!m_UsesColliders)
            return true;

        Collider[] colliders = owner.GetComponentsInChildren<Collider>();
        if (colliders.Length == 0)
            return true;

        RaycastHit hit;
        foreach (Camera camera in cameras)
        {
            Ray ray = camera.ScreenPointToRay(screenPosition);
            foreach (Collider collider in colliders)
            {
                if (collider.enabled && collider.Raycast(ray, out hit, float.MaxValue))
                    return true;
            }
        }
        return false;
    }

    public override bool FingerBegin(TouchEvent evt)
    {
        if (!m_HandleMultipleTouch && m_FingerIds.Count > 0)
            return false;
        if (!m_Touchable.OnTouchBegan(evt))
            return false;

        m_FingerIds.Add(evt.fingerId);
        m_TouchComponentState = TouchableComponentState.TouchBegan;
        return true;
    }

    public override void FingerMove(TouchEvent evt)
    {
        m_TouchComponentState = TouchableComponentState.TouchMoved;
        m_Touchable.OnTouchMoved(evt);
    }

    /// <summary>
    /// The state reads TouchEnded before the touchable hears the end.
    /// </summary>
    public override void FingerEnd(TouchEvent evt)
    {
        m_FingerIds.Remove(evt.fingerId);
        m_TouchComponentState = TouchableComponentState.TouchEnded;
        m_Touchable.OnTouchEnded(evt);
    }

    /// <summary>
    /// Drops every finger followed; the touchable hears an end while the state reads TouchCancel.
    /// </summary>
    public override void FingerCancel(TouchEvent evt)
    {
        m_FingerIds.Clear();
        m_TouchComponentState = TouchableComponentState.TouchCancel;
        m_Touchable.OnTouchEnded(evt);
    }
}
