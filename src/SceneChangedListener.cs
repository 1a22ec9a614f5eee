/*
 * Listens to FlowManager notifications and, when the arguments dictionary carries a FROM key,
 * dispatches OnSceneLoadedGameEvent for the current view.
 */
using System.Collections.Generic;

public class SceneChangedListener : Observer
{
    #region MonoBehaviour Callbacks
    protected override void Start()
    {
        base.Start();

        // When no FlowManager instance exists at Start, this component is not registered for
        // notifications here.
        if (!FlowManager.IsInstanceNull)
        {
            FlowManager.Instance.RegisterObserver(this);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (!FlowManager.IsInstanceNull)
        {
            FlowManager.Instance.UnregisterObserver(this);
        }
    }

    public override void OnNotify(ISubject aSubject, object aArgs)
    {
        base.OnNotify(aSubject, aArgs);

        if (aSubject is FlowManager && aArgs is Dictionary<string, object>)
        {
            Dictionary<string, object> args = aArgs as Dictionary<string, object>;
            if (args != null)
            {

                // Only the presence of the key matters; the view name comes from FlowManager, not
                // from the arguments.
                if (args.ContainsKey("FROM"))
                {
                    GameEventDispatcher.DispatchEvent<OnSceneLoadedGameEvent>(
                        new OnSceneLoadedGameEvent(FlowManager.Instance.CurrentView.name));
                }
            }
        }
    }
	#endregion
}
