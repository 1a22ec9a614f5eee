/*
 * Forwards pack name, unlock state, the payoff event and Unlock to a serialized
 * LockableSaveLoadHandler. The integrity check logs an error when that handler is not assigned.
 */
using System;
using UnityEngine;

public class LockableComponent : BaseInteractiveComponent
{

    [SerializeField] private LockableSaveLoadHandler m_LockableSaveLoadHandler;

    // Properties -------------------------------------------------------
    public string PackName { get { return m_LockableSaveLoadHandler.PackName; } } 
    public bool IsUnlocked {get { return m_LockableSaveLoadHandler.IsUnlocked; }}
    public bool IsVisualUnlocked {get { return m_LockableSaveLoadHandler.IsVisualUnlocked; }}


    // Public Interface --------------------------------------------------
    public event Action OnPayoffComplete
    {
        add
        {
            // Removing before adding keeps a given handler subscribed at most once, however often
            // it is added.
            m_LockableSaveLoadHandler.OnPayoffComplete -= value;
            m_LockableSaveLoadHandler.OnPayoffComplete += value;
        }
        remove
        {
            m_LockableSaveLoadHandler.OnPayoffComplete -= value;
        }
    }

    public void Unlock()
    {
        if (m_LockableSaveLoadHandler != null)
        {
            m_LockableSaveLoadHandler.Unlock();
        }
    }

    // Protected Methods -------------------------------------------------
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        if (m_LockableSaveLoadHandler == null)
        {
            // Only logs; the component stays usable, and Unlock alone tolerates the missing
            // handler.
            Debug.LogErrorFormat("[Lockable Component Error] Lockable Component {0} of object {1} does not have a m_LockableSaveLoadHandler.", CachedName, m_InteractiveObject.CachedName);
        }
    }
}
