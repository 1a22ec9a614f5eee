/*
 * Launches the flow from XML/Flow at SPLASH and drives it with actions. After each batch of frames
 * it checks which scenes are loaded, the last active view key and the busy flag. A Recorder
 * observer logs each notification as FROM>ACTION, built from the args dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class FlowManagerTests : EngineTest
{
    private class Recorder : IObserver
    {
        public List<string> Changes = new List<string>();

        public void OnNotify(ISubject aSubject, object aArgs)
        {
            Dictionary<string, object> args = (Dictionary<string, object>)aArgs;
            Changes.Add(args["FROM"] + ">" + args["ACTION"]);
        }
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.Step(1f / 30f);
    }

    private static bool IsLoaded(string scene)
    {
        return SceneManager.GetSceneByName(scene).isLoaded;
    }

    [Fact]
    public void MovesBetweenTheViewsOfTheFlowFile()
    {
        FlowManager flow = FlowManager.Instance;
        Recorder recorder = new Recorder();
        flow.RegisterObserver(recorder);

        flow.Launch("XML/Flow", "SPLASH");
        Frames(5);
        Assert.True(IsLoaded("MainMenu"));
        Assert.False(IsLoaded("Splash"));
        Assert.Equal("SPLASH", flow.LastActiveViewKey);

        // PLAY loads the game scene additively, and the popup action is triggered right after it,
        // before any frame runs.
        flow.TriggerAction("PLAY", new Dictionary<string, object>(), null, LoadSceneMode.Additive);
        flow.TriggerAction("GO_TO_CONFIRMATION_POPUP");
        Frames(5);
        Assert.False(IsLoaded("MainMenu"));
        Assert.True(IsLoaded("GameScene"));
        Assert.True(IsLoaded("ConfirmationPopup"));

        flow.TriggerAction("CLOSE");
        Frames(5);
        Assert.False(IsLoaded("ConfirmationPopup"));
        Assert.True(IsLoaded("GameScene"));
        Assert.Equal("DIALOG_PROMPT", flow.LastActiveViewKey);
        Assert.False(flow.IsBusy);

        // The first two entries have empty parts: the first notification carries neither FROM nor
        // ACTION, and the SPLASH one carries no action.
        Assert.Equal(new[] { ">", "SPLASH>", "MAIN_MENU>PLAY", "GAME_SCENE>GO_TO_CONFIRMATION_POPUP", "DIALOG_PROMPT>CLOSE" }, recorder.Changes);
        flow.UnregisterObserver(recorder);
    }
}
