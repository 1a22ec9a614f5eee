using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component that watches the subjects in m_SubjectsList from Start until it is destroyed.
/// </summary>
public class Observer : MonoBehaviour, IObserver
{
    [SerializeField]
    protected List<ISubject> m_SubjectsList = new List<ISubject>();

    protected virtual void Start()
    {
        foreach (ISubject subject in m_SubjectsList)
            subject.RegisterObserver(this);
    }

    protected virtual void OnDestroy()
    {
        foreach (ISubject subject in m_SubjectsList)
            subject.UnregisterObserver(this);
    }

    public virtual void OnNotify(ISubject aSubject, object aArgs)
    {
    }
}

/// <summary>
/// Observer that is also a subject: its own observers hear every NotifyObservers call.
/// </summary>
public class SubjectObserver : Observer, ISubject
{
    private List<IObserver> m_Observers = new List<IObserver>();

    public void RegisterObserver(IObserver aObserver)
    {
        if (!m_Observers.Contains(aObserver))
            m_Observers.Add(aObserver);
    }

    public void UnregisterObserver(IObserver aObserver)
    {
        m_Observers.Remove(aObserver);
    }

    /// <summary>
    /// Walks a copy, so observers may unregister while notified.
    /// </summary>
    public void NotifyObservers(object args = null)
    {
        foreach (IObserver observer in m_Observers.ToArray())
            observer.OnNotify(this, args);
    }
}
