/*
 * Routes game events by their static type, with one GameEventListener<T> per typeof(T), created on
 * the first add, remove or dispatch. The key is the generic argument, so dispatching
 * AdTimerFinished does not reach handlers registered for AdTimedEvent or BaseGameEvent.
 */
using System;
using System.Collections.Generic;

public static class GameEventDispatcher
{
    /// <summary>
    /// Values are stored as the non-generic base class and cast back on lookup.
    /// </summary>
    private static Dictionary<Type, GameEventListener> m_EventListeners = new Dictionary<Type, GameEventListener>();

    public static void AddEventHandler<T>(Action<T> eventHandler) where T : IGameEvent
    {
        if (eventHandler != null)
        {
            GameEventListener<T> eventListener = GetOrAddEventListener<T>();

            if (eventListener != null)
            {
                eventListener.EventTriggered += eventHandler;
            }
        }
    }

    /// <summary>
    /// Removing a handler from a type that was never used still creates an empty listener for it.
    /// </summary>
    public static void RemoveEventHandler<T>(Action<T> eventHandler) where T : IGameEvent
    {
        if (eventHandler != null)
        {
            GameEventListener<T> eventListener = GetOrAddEventListener<T>();

            if (eventListener != null)
            {
                eventListener.EventTriggered -= eventHandler;
            }
        }
    }

    public static void DispatchEvent<T>(T gameEvent) where T : IGameEvent
    {
        GameEventListener<T> eventListener = GetOrAddEventListener<T>();

        if (eventListener != null)
        {
            eventListener.TriggerEvent(gameEvent);
        }
    }

    private static GameEventListener<T> GetOrAddEventListener<T>() where T : IGameEvent
    {
        Type key = typeof(T);
        GameEventListener<T> eventListener;

        // A missing, null or mismatched entry is replaced with a fresh listener, which drops any
        // handlers the old one held.
        if (!m_EventListeners.ContainsKey(key) || m_EventListeners[key] == null || m_EventListeners[key].EventType != key)
        {
            eventListener = new GameEventListener<T>();
            m_EventListeners[key] = eventListener;
        }
        else
        {
            eventListener = m_EventListeners[key] as GameEventListener<T>;
        }

        return eventListener;
    }
}

public abstract class GameEventListener
{
    public abstract Type EventType { get; }
}

public class GameEventListener<T> : GameEventListener where T : IGameEvent
{
    private event Action<T> m_EventTriggered;
    public override Type EventType
    {
        get {return typeof(T);}
    }

    public event Action<T> EventTriggered
    {
        add
        {
            // Removing first means adding the same handler twice leaves one subscription, so each
            // dispatch calls it once.
            m_EventTriggered -= value;
            m_EventTriggered += value;
        }

        remove
        {
            m_EventTriggered -= value;
        }
    }

    public void TriggerEvent(T gameEvent)
    {
        // With no handlers, a dispatch does nothing.
        if (m_EventTriggered != null)
        {
            m_EventTriggered(gameEvent);
        }
    }
}
