/*
 * Builds notifiers that pass a reusable name-to-value parameter dictionary to callbacks. The
 * factory stores one shared callback and hands it to every notifier it creates as that notifier's
 * main callback. On a notifier, Notify clears and refills the dictionary.
 * NotifyRegisteredCallbacks does the same and then invokes every non-null callback registered
 * under a key. The main callback fires only through TriggerMainNotifyCallback, and callers must
 * stop using a notifier after CleanUp, since its dictionaries become null.
 */
using System;
using System.Collections.Generic;

public class BaseComponentNotifierFactory
{
    protected Action<BaseComponentNotifier, Dictionary<string, object>> m_NotifyCallback;

    /// <summary>
    /// Notifiers created before a later SetNotifyCallback keep the callback that was current when
    /// they were built.
    /// </summary>
    public virtual BaseComponentNotifier CreateNotifier(BaseInteractiveComponent interactiveComponent = null)
    {
        return new BaseComponentNotifier(interactiveComponent, m_NotifyCallback);
    }

    public virtual void SetNotifyCallback(Action<BaseComponentNotifier, Dictionary<string, object>> newCallback)
    {
        m_NotifyCallback = newCallback;
    }
}

[System.Serializable]
public class BaseComponentNotifier 
{
    protected const int DEFAULT_PARAMETER_DICTIONARY_SIZE = 15;

    protected BaseInteractiveComponent m_Owner;
    protected Action<BaseComponentNotifier, Dictionary<string, object>> m_MainNotifyCallback;
    /// <summary>
    /// One dictionary is reused for every notification, so receivers get the same instance each
    /// time and its contents are replaced on the next Notify; copy any value that must outlive the
    /// call.
    /// </summary>
    protected Dictionary<string, object> m_ParameterDictionary = new Dictionary<string, object>(DEFAULT_PARAMETER_DICTIONARY_SIZE);
    protected Dictionary<object, Action<BaseComponentNotifier, Dictionary<string, object>>> m_RegisteredCallbacks =
                                                                                         new Dictionary<object, Action<BaseComponentNotifier, Dictionary<string, object>>>();

    public BaseComponentNotifier(BaseInteractiveComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null)
    {
        m_Owner = owner;
        m_MainNotifyCallback = onNotify;
        m_ParameterDictionary.Clear();
    }

    public BaseInteractiveComponent Owner
    {
        get { return m_Owner; }
    }

    public virtual void CleanUp()
    {
        m_Owner = null;

        if (m_ParameterDictionary != null)
        {
            m_ParameterDictionary.Clear();
            m_ParameterDictionary = null;
        }

        if (m_RegisteredCallbacks != null)
        {
            m_RegisteredCallbacks.Clear(); 
            m_RegisteredCallbacks = null;
        }
    }

    /// <summary>
    /// Entries with a null or empty key are dropped, and a repeated key keeps the last value, so
    /// ("a", 1) followed by ("a", 2) leaves a = 2.
    /// </summary>
    public virtual void Notify(params KeyValuePair<string, object>[] parameters)
    {
        m_ParameterDictionary.Clear();

        for (int i = 0; i < parameters.Length; i++)
        {
            if (string.IsNullOrEmpty(parameters[i].Key) == false)
            {
                m_ParameterDictionary[parameters[i].Key] = parameters[i].Value;
            }
        }
    }

    /// <summary>
    /// Returns false and keeps the existing callback when the key is already present; a null
    /// callback can be stored and is skipped when callbacks run.
    /// </summary>
    public bool RegisterReceiverCallback(object key, Action<BaseComponentNotifier, Dictionary<string, object>> callback)
    {
        bool result = false;

        if (m_RegisteredCallbacks.ContainsKey(key) == false)
        {
            m_RegisteredCallbacks.Add(key, callback);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Removal matches on the key alone; the callback argument is not compared.
    /// </summary>
    public bool RemoveRegisteredCallback(object key, Action<BaseComponentNotifier, Dictionary<string, object>> callback)
    {
        bool result = false;

        if (m_RegisteredCallbacks.ContainsKey(key) == true)
        {
            m_RegisteredCallbacks.Remove(key);
            result = true;
        }

        return result;
    }

    public void NotifyRegisteredCallbacks(params KeyValuePair<string, object>[] parameters)
    {
        Notify(parameters);

        if (m_RegisteredCallbacks.Count > 0)
        {
            foreach (KeyValuePair<object, Action<BaseComponentNotifier, Dictionary<string, object>>> pair in m_RegisteredCallbacks)
            {
                if (pair.Value != null)
                {
                    pair.Value.Invoke(this, m_ParameterDictionary);
                }
            }
        }
    }

    protected virtual void TriggerMainNotifyCallback()
    {
        if (m_MainNotifyCallback != null)
        {
            m_MainNotifyCallback.Invoke(this, m_ParameterDictionary);
        }
    }

    /// <summary>
    /// Same loop as NotifyRegisteredCallbacks but without refilling the dictionary, so receivers
    /// see the parameters from the last Notify.
    /// </summary>
    protected virtual void TriggerRegisteredNotifyCallbacks()
    {
        if (m_RegisteredCallbacks.Count > 0)
        {
            foreach (KeyValuePair<object, Action<BaseComponentNotifier, Dictionary<string, object>>> pair in m_RegisteredCallbacks)
            {
                if (pair.Value != null)
                {
                    pair.Value.Invoke(this, m_ParameterDictionary);
                }
            }
        }
    }
}
