using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the app between the views of a flow file (Resources XML): each View names a key and the
/// scene that holds it, each Action names the view it goes to. A popup action opens its view on
/// top of the current one; any other action returns to its view when it is open below, or else
/// closes every open view and opens it; an action without a target closes the top view.
/// Observers hear each change with the parameters, which carry FROM (the previous key) and ACTION.
/// </summary>
public class FlowManager : SingletonComponent<FlowManager>, ISubject
{
    private class FlowView
    {
        public string Key;
        public string Scene;
        public string Then;
        public View View;
    }

    private class FlowAction
    {
        public string Target;
        public bool IsPopup;
    }

    private Dictionary<string, FlowView> m_Views = new Dictionary<string, FlowView>();
    private Dictionary<string, FlowAction> m_Actions = new Dictionary<string, FlowAction>();
    private List<FlowView> m_OpenViews = new List<FlowView>();
    private List<IObserver> m_Observers = new List<IObserver>();
    private Queue<Action> m_PendingTransitions = new Queue<Action>();
    private bool m_IsAndroidBackButtonEnabled = true;

    /// <summary>
    /// Called by the back key while enabled and no transition runs.
    /// </summary>
    public Action OnBackButtonPressed;

    /// <summary>
    /// Raised when a transition has finished and its views are shown.
    /// </summary>
    public event Action OnLoadingScreenHidden;

    public View CurrentView { get { return m_OpenViews.Count > 0 ? m_OpenViews[m_OpenViews.Count - 1].View : null; } }

    private string CurrentViewKey { get { return m_OpenViews.Count > 0 ? m_OpenViews[m_OpenViews.Count - 1].Key : string.Empty; } }

    public string LastActiveViewKey { get; private set; }

    public bool IsBusy { get; private set; }

    public bool IsIgnoringTouches { get; set; }

    public bool IsAndroidBackButtonEnabled { get { return m_IsAndroidBackButtonEnabled; } set { m_IsAndroidBackButtonEnabled = value; } }

    /// <summary>
    /// Reads the flow file at this Resources path and opens the first view.
    /// </summary>
    public void Launch(string flowPath, string firstViewKey)
    {
        XElement flow = XElement.Parse(Resources.Load<TextAsset>(flowPath).text);
        foreach (XElement view in flow.Elements("View"))
        {
            FlowView flowView = new FlowView { Key = (string)view.Attribute("key"), Scene = (string)view.Attribute("scene"), Then = (string)view.Attribute("then") };
            m_Views[flowView.Key] = flowView;
        }
        foreach (XElement action in flow.Elements("Action"))
            m_Actions[(string)action.Attribute("name")] = new FlowAction { Target = (string)action.Attribute("to"), IsPopup = (bool?)action.Attribute("popup") == true };

        Go(new FlowAction { Target = firstViewKey }, string.Empty, null, null, LoadSceneMode.Additive);
    }

    /// <summary>
    /// An action asked for during a transition runs once that transition is over.
    /// </summary>
    public void TriggerAction(string action, Dictionary<string, object> parameters = null, Action onTransitionDone = null, LoadSceneMode mode = LoadSceneMode.Additive)
    {
        FlowAction flowAction;
        if (!m_Actions.TryGetValue(action, out flowAction))
        {
            Debug.LogError("[FlowManager] No action " + action + " in the flow");
            return;
        }
        Go(flowAction, action, parameters, onTransitionDone, mode);
    }

    public void ExitToHomeScreen()
    {
        Application.Quit();
    }

    public void RegisterObserver(IObserver aObserver)
    {
        if (!m_Observers.Contains(aObserver))
            m_Observers.Add(aObserver);
    }

    public void UnregisterObserver(IObserver aObserver)
    {
        m_Observers.Remove(aObserver);
    }

    public void NotifyObservers(object args = null)
    {
        foreach (IObserver observer in m_Observers.ToArray())
            observer.OnNotify(this, args);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && m_IsAndroidBackButtonEnabled && !IsBusy && OnBackButtonPressed != null)
            OnBackButtonPressed();
    }

    private void Go(FlowAction action, string actionName, Dictionary<string, object> parameters, Action onTransitionDone, LoadSceneMode mode)
    {
        if (IsBusy)
        {
            m_PendingTransitions.Enqueue(() => Go(action, actionName, parameters, onTransitionDone, mode));
            return;
        }
        IsBusy = true;
        StartCoroutine(Transition(action, actionName, parameters ?? new Dictionary<string, object>(), onTransitionDone, mode));
    }

    private IEnumerator Transition(FlowAction action, string actionName, Dictionary<string, object> parameters, Action onTransitionDone, LoadSceneMode mode)
    {
        string fromKey = CurrentViewKey;
        parameters["FROM"] = fromKey;
        parameters["ACTION"] = actionName;
        LastActiveViewKey = fromKey;

        int targetIndex = action.Target == null ? m_OpenViews.Count - 2 : m_OpenViews.FindIndex(view => view.Key == action.Target);
        FlowView target = null;
        if (action.Target == null || (targetIndex >= 0 && !action.IsPopup && mode == LoadSceneMode.Additive))
        {
            // Back to a view that is open below: the views above it close and it gains focus.
            while (m_OpenViews.Count > Mathf.Max(targetIndex + 1, 1))
                CloseTopView(parameters);
            if (targetIndex >= 0 && m_OpenViews[targetIndex].View != null)
                m_OpenViews[targetIndex].View.GainFocus(parameters);
        }
        else if (m_Views.TryGetValue(action.Target, out target))
        {
            if (action.IsPopup && mode == LoadSceneMode.Additive)
            {
                if (CurrentView != null)
                    CurrentView.LoseFocus(parameters);
            }
            else
            {
                while (m_OpenViews.Count > 0)
                    CloseTopView(parameters);
            }

            AsyncOperation loading = SceneManager.LoadSceneAsync(target.Scene, LoadSceneMode.Additive);
            while (!loading.isDone)
                yield return null;

            FlowView opened = new FlowView { Key = target.Key, Scene = target.Scene, Then = target.Then };
            foreach (GameObject root in SceneManager.GetSceneByName(target.Scene).GetRootGameObjects())
            {
                if (opened.View == null)
                    opened.View = root.GetComponentInChildren<View>();
            }
            m_OpenViews.Add(opened);
            if (opened.View != null)
            {
                opened.View.Key = opened.Key;
                opened.View.OnViewLoaded(parameters);
                opened.View.GainFocus(parameters);
            }
        }
        else
        {
            Debug.LogError("[FlowManager] No view " + action.Target + " in the flow");
        }

        NotifyObservers(parameters);
        IsBusy = false;
        if (OnLoadingScreenHidden != null)
            OnLoadingScreenHidden();
        if (onTransitionDone != null)
            onTransitionDone();

        if (target != null && !string.IsNullOrEmpty(target.Then))
            Go(new FlowAction { Target = target.Then }, string.Empty, null, null, LoadSceneMode.Additive);
        if (m_PendingTransitions.Count > 0 && !IsBusy)
            m_PendingTransitions.Dequeue()();
    }

    private void CloseTopView(Dictionary<string, object> parameters)
    {
        FlowView top = m_OpenViews[m_OpenViews.Count - 1];
        m_OpenViews.RemoveAt(m_OpenViews.Count - 1);
        if (top.View != null)
            top.View.CloseView(parameters);
        if (SceneManager.GetSceneByName(top.Scene).isLoaded)
            SceneManager.UnloadSceneAsync(top.Scene);
    }
}
