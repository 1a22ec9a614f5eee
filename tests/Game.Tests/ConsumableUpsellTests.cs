/*
 * Checks that once every produce item in the tray is used up, the consumable upsell triggers its
 * popup flow action only once, even when asked twice in one session. A recorder registered as a
 * flow observer collects each notified ACTION, and it is unregistered before the assertion.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ConsumableUpsellTests : EngineTest
{
    private class FlowRecorder : IObserver
    {
        public List<object> Actions = new List<object>();
        public void OnNotify(ISubject aSubject, object aArgs) { Actions.Add(((Dictionary<string, object>)aArgs)["ACTION"]); }
    }

    [Fact]
    public void AnEmptyProduceTrayOpensTheUpsellOnceInASession()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 10);
        WinnableObjectManagerService winnables = ApplicationServices.Instance.WinnableObjectManagerService;
        // Each produce item with stock is requested until its tray amount reaches zero, which
        // leaves the produce tray empty.
        foreach (WinnableObject produce in winnables.GetWinnableObjectsInTrayWithPredicate(GameEnums.eTrayType.PRODUCE, x => x.AmountAvailableInTray > 0))
            while (produce.AmountAvailableInTray > 0)
                winnables.RequestNumberedWinnableObject(produce.WinnableObjectName, false);
        ConsumableUpsellService upsell = new GameObject("ConsumableUpsellService").AddComponent<ConsumableUpsellService>();
        upsell.Init();
        FlowRecorder flow = new FlowRecorder();
        FlowManager.Instance.RegisterObserver(flow);

        upsell.TryShowUpsell(new ProduceTrayData());
        upsell.TryShowUpsell(new ProduceTrayData());
        EngineLoop.Run(1f / 30f, 3);
        FlowManager.Instance.UnregisterObserver(flow);

        Assert.Equal(new object[] { "GO_TO_CONSUMABLE_UPSELL_POPUP" }, flow.Actions);
    }
}
