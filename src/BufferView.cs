/*
 * Acts as an intermediate view between screens. When loaded with a next-action parameter, it
 * removes that parameter from the dictionary and copies "FROM" into "BUFFER_FROM". It then starts
 * a coroutine that forces garbage collection, unloads unused assets and waits for the end of the
 * frame. Finally it triggers the action through FlowManager in additive scene mode, passing the
 * remaining parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BufferView : View
{
    public const string NEXT_ACTION_KEY = "NEXT_ACTION";

    public BufferView ()
    {
    }

    public override void OnViewLoaded (Dictionary<string, object> parameters)
    {
        base.OnViewLoaded (parameters);

        string nextAction = string.Empty;
        if (parameters.ContainsKey (NEXT_ACTION_KEY)) {
            nextAction = parameters [NEXT_ACTION_KEY].ToString ();
            parameters.Remove (NEXT_ACTION_KEY);
        }

        if (parameters.ContainsKey ("FROM")) {
            // Dictionary.Add throws if "BUFFER_FROM" is already present in the incoming
            // parameters.
            parameters.Add ("BUFFER_FROM", parameters ["FROM"]);
        }

        // Without a next action no coroutine starts, and the view stays loaded with nothing
        // following it.
        if (!string.IsNullOrEmpty (nextAction)) {
            StartCoroutine (CleanUpAndTransition (nextAction, parameters));
        }
    }

    private IEnumerator CleanUpAndTransition (string action, Dictionary<string, object> parameters)
    {
        GC.Collect ();
        yield return Resources.UnloadUnusedAssets ();

        // Wait for memory cleanUp
        yield return new WaitForEndOfFrame ();

        FlowManager.Instance.TriggerAction (action, parameters, null, LoadSceneMode.Additive);
    }
}
