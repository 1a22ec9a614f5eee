/*
 * Update reads the engine's touches each frame and records each finger's latest event; a began
 * touch goes to Begin, other phases go to Continue only when the finger has an entry in
 * m_TouchOwners. That map, from finger id to the handlers that accepted its start, is filled by
 * Begin, trimmed by Continue and RemoveHandler, and replaced by CancelAllTouches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes the engine's touches to the registered handlers: a new touch goes to the handlers under
/// it, by priority (the latest registered first among equals), until one that takes it swallows
/// touches; its moves and end go to the handlers that took it. Hit tests use the added cameras, or
/// every enabled camera while none is added.
/// </summary>
public class TouchManager : SingletonComponent<TouchManager>
{
    private const int MAX_TOUCHES_COUNT = 10;

    private class Registration
    {
        public TouchHandler Handler;
        public TouchHandler.Priority Priority;
    }

    private List<Registration> m_Handlers = new List<Registration>();
    private List<Camera> m_Cameras = new List<Camera>();
    private Dictionary<int, List<TouchHandler>> m_TouchOwners = new Dictionary<int, List<TouchHandler>>();
    private Dictionary<int, TouchEvent> m_LastEvents = new Dictionary<int, TouchEvent>();
    private bool m_IsHandlingTouches = true;

    public event Action<TouchEvent> OnTouchBegan;
    public event Action<TouchEvent> OnTouchMoved;

    public bool IsHandlingTouches { get { return m_IsHandlingTouches; } set { m_IsHandlingTouches = value; } }

    public int MaxTouchesCount { get { return MAX_TOUCHES_COUNT; } }

    public void AddHandler(TouchHandler handler, TouchHandler.Priority priority)
    {
        // Re-adding a handler moves it rather than duplicating it.
        RemoveHandler(handler);
        // The first entry of equal or lower priority marks the slot, so the newest handler goes
        // ahead of its equals: adding Interface to [Interface6, Interface, High] inserts at index
        // 1; when none is found the handler is appended.
        int index = m_Handlers.FindIndex(registration => registration.Priority <= priority);
        m_Handlers.Insert(index < 0 ? m_Handlers.Count : index, new Registration { Handler = handler, Priority = priority });
    }

    public void RemoveHandler(TouchHandler handler)
    {
        m_Handlers.RemoveAll(registration => registration.Handler == handler);
        foreach (List<TouchHandler> owners in m_TouchOwners.Values)
            owners.Remove(handler);
    }

    public bool HasCamera(Camera camera)
    {
        return m_Cameras.Contains(camera);
    }

    public void AddCamera(Camera camera)
    {
        if (!m_Cameras.Contains(camera))
            m_Cameras.Add(camera);
    }

    public void RemoveCamera(Camera camera)
    {
        m_Cameras.Remove(camera);
    }

    /// <summary>
    /// Every touch in progress is cancelled for its handlers; its later moves and end are ignored.
    /// </summary>
    public void CancelAllTouches()
    {
        Dictionary<int, List<TouchHandler>> owners = m_TouchOwners;
        // A fresh map is swapped in first, so RemoveHandler called from FingerCancel edits only
        // the new one, and later phases of these fingers find no owner.
        m_TouchOwners = new Dictionary<int, List<TouchHandler>>();
        foreach (KeyValuePair<int, List<TouchHandler>> touch in owners)
        {
            foreach (TouchHandler handler in touch.Value)
                handler.FingerCancel(m_LastEvents[touch.Key]);
        }
    }

    private void Update()
    {
        if (!m_IsHandlingTouches || (!FlowManager.IsInstanceNull && FlowManager.Instance.IsIgnoringTouches))
            return;

        foreach (Touch touch in Input.touches)
        {
            TouchEvent evt = new TouchEvent(touch);
            // Kept so CancelAllTouches can give each finger its latest event.
            m_LastEvents[evt.fingerId] = evt;
            if (touch.phase == TouchPhase.Began)
                Begin(evt);
            else if (m_TouchOwners.ContainsKey(evt.fingerId))
                Continue(evt);
        }
    }

    private void Begin(TouchEvent evt)
    {
        if (OnTouchBegan != null)
            OnTouchBegan(evt);

        Camera[] cameras = m_Cameras.Count > 0 ? m_Cameras.ToArray() : Camera.allCameras;
        List<TouchHandler> owners = new List<TouchHandler>();
        // Stored even if it stays empty; such a finger still reaches Continue, which just raises
        // OnTouchMoved and drops the entry at its end.
        m_TouchOwners[evt.fingerId] = owners;
        // A copy lets FingerBegin add or remove handlers; the Contains check skips one removed
        // meanwhile.
        foreach (Registration registration in m_Handlers.ToArray())
        {
            TouchHandler handler = registration.Handler;
            if (!m_Handlers.Contains(registration) || !handler.IsHit(evt.position, cameras) || !handler.FingerBegin(evt))
                continue;

            owners.Add(handler);
            // A non-swallowing handler lets lower ones take the same finger too.
            if (handler.m_swallowsTouches)
                break;
        }
    }

    private void Continue(TouchEvent evt)
    {
        List<TouchHandler> owners = m_TouchOwners[evt.fingerId];
        if (evt.phase == TouchPhase.Moved)
        {
            if (OnTouchMoved != null)
                OnTouchMoved(evt);
            // A copy, since RemoveHandler from a callback edits this list.
            foreach (TouchHandler handler in owners.ToArray())
                handler.FingerMove(evt);
        }
        else if (evt.phase == TouchPhase.Ended || evt.phase == TouchPhase.Canceled)
        {
            // Removed first so RemoveHandler from a callback no longer reaches this list while it
            // is walked.
            m_TouchOwners.Remove(evt.fingerId);
            foreach (TouchHandler handler in owners)
            {
                if (evt.phase == TouchPhase.Ended)
                    handler.FingerEnd(evt);
                else
                    handler.FingerCancel(evt);
            }
        }
    }
}
