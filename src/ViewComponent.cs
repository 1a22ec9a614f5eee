/*
 * Gives view components a View reference and a set of virtual lifecycle and action hooks for
 * subclasses to override. Every hook is empty by default, and OnTriggerAction returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewComponent : SubjectObserver
{
    protected View m_View = null;
    public View CurrentView { get { return m_View; } set { m_View = value; } }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the view reference after the base cleanup, so a destroyed component keeps no link
        // to its view.
        m_View = null;
    }

    public virtual void OnViewLoaded(Dictionary<string, object> parameters) { }
    public virtual void OpenView(Dictionary<string, object> parameters) { }
    public virtual void GainFocus(Dictionary<string, object> parameters) { }
    public virtual void CloseView(Dictionary<string, object> parameters) { }
    public virtual void LoseFocus(Dictionary<string, object> parameters) { }
    public virtual void HandleAction(string action, Dictionary<string, object> parameters) { }
    public virtual bool OnTriggerAction(string action, Dictionary<string, object> parameters) { return true; }
    public virtual void StartOpeningSequence() { }
    public virtual void StartFocusGainingSequence() { }
    public virtual void StartClosingSequence() { }
    public virtual void StartFocusLosingSequence() { }
    public virtual void OnViewOpened() { }
    public virtual void OnFocusGain() { }
    public virtual void OnViewClosed() { }
    public virtual void OnFocusLost() { }
}
