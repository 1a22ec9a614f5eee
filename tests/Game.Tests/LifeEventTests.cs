/*
 * Tests how the life-event service picks its active event and how the Easter manager handles the
 * upsell popup and the egg hunt. The service is built on a fresh GameObject and given probe or
 * real managers through its private manager list. InitWith rewrites LifeEvents.json before the
 * service's own Init runs, so the result depends on that helper putting the shipped file back. The
 * egg tests call the private tap handler through reflection and step EngineLoop so timed flips and
 * the gift can finish. Save keys are removed before they are read, because SaveManager state
 * outlives a single test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pelsavia.LifeEvents;
using UnityEngine;
using Xunit;

/// <summary>
/// Being in the Engine collection keeps xUnit from running these tests in parallel with the other
/// tests that share the engine singletons.
/// </summary>
[Collection("Engine")]
public class LifeEventTests : EngineTest
{
    /// <summary>
    /// Counts calls to the two overridable hooks, so a test can tell whether the service drove this
    /// manager and how often; a new component starts both counts at zero.
    /// </summary>
    private class ProbeManager : BaseLifeEventManager
    {
        public int Inits, Updates;
        public override void Init() { Inits++; }
        public override void OnUpdate() { Updates++; }
    }

    /// <summary>
    /// Writes the start and end dates as offsets in days from now, in the sortable "s" format. For
    /// example, fromDays -2 and toDays 2 give a window that opened two days ago and closes in two
    /// days. The booleans are lowered because bool.ToString gives "True" and "False", which JSON
    /// does not accept.
    /// </summary>
    private static string Entry(string id, bool active, bool ignoreTime, int fromDays, int toDays, int hours)
    {
        return "{\"ID\":\"" + id + "\",\"IsActive\":" + active.ToString().ToLower() + ",\"IgnoreTime\":" + ignoreTime.ToString().ToLower() +
            ",\"StartDate\":\"" + DateTime.Now.AddDays(fromDays).ToString("s") + "\",\"EndDate\":\"" + DateTime.Now.AddDays(toDays).ToString("s") +
            "\",\"HoursBetweenUpsellPopup\":" + hours + "}";
    }

    // Runs the service's own Init on a configuration file that holds the given entries, then puts the shipped file back;
    // the loaded file is unloaded around it, so each load reads the file as it then stands.
    private static void InitWith(LifeEventService service, BaseLifeEventManager easter, BaseLifeEventManager dogCleanup, params string[] entries)
    {
        // Replaces the manager list with one that maps EASTER and DOG_CLEANUP to the given
        // managers; the popup test's cleanup passes null for both.
        typeof(LifeEventService).GetField("m_LifeEventManagers", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(service, new List<LifeEventService.LifeEventManagerData>
        {
            new LifeEventService.LifeEventManagerData { m_LifeEventID = LifeEvent.LifeEventID.EASTER, m_LifeEventManager = easter },
            new LifeEventService.LifeEventManagerData { m_LifeEventID = LifeEvent.LifeEventID.DOG_CLEANUP, m_LifeEventManager = dogCleanup },
        });
        string file = Path.Combine(Resources.Root, "Configs", "LifeEvents.json");
        string shipped = File.ReadAllText(file);
        File.WriteAllText(file, "{\"Entries\":[" + string.Join(",", entries) + "]}");
        Resources.UnloadAsset(Resources.Load<TextAsset>("Configs/LifeEvents"));
        // The finally restores the shipped text even when Init throws, so a failing test does not
        // leave the edited config behind for the others.
        try { service.Init(); }
        finally { File.WriteAllText(file, shipped); Resources.UnloadAsset(Resources.Load<TextAsset>("Configs/LifeEvents")); }
    }

    [Fact]
    public void TheEarliestStartingEventThatIsOnAndInItsWindowIsActiveAndOnlyItsManagerRuns()
    {
        LifeEventService service = new GameObject("LifeEventService").AddComponent<LifeEventService>();
        ProbeManager easter = new GameObject("Easter").AddComponent<ProbeManager>();
        ProbeManager dogCleanup = new GameObject("DogCleanup").AddComponent<ProbeManager>();
        // The EASTER entry that is on starts two days ago, earlier than DOG_CLEANUP, which starts
        // five days ahead. The switched-off EASTER entry and CANDLE_NIGHT, whose window closed
        // yesterday, must not be chosen, so 48 hours is expected.
        InitWith(service, easter, dogCleanup,
            Entry("DOG_CLEANUP", true, true, 5, 9, 1),
            Entry("EASTER", true, false, -2, 2, 48),
            Entry("EASTER", false, true, -20, -19, 2),
            Entry("CANDLE_NIGHT", true, false, -10, -1, 3));

        Assert.Equal(LifeEvent.LifeEventID.EASTER, service.ActiveLifeEventID);
        Assert.Equal(48, service.HoursBetweenUpsellPopup());
        Assert.Same(easter, service.GetActiveLifeEventManager());

        // After this call, three 1/30 s steps are expected to give Easter one Init and three
        // updates, and to leave DOG_CLEANUP untouched.
        service.InitDependenciesOnGameServices();
        EngineLoop.Run(1f / 30f, 3);
        Assert.Equal(1, easter.Inits);
        Assert.Equal(3, easter.Updates);
        Assert.Equal(0, dogCleanup.Inits + dogCleanup.Updates);

        // A reload with only an EASTER window that starts tomorrow must clear the earlier choice,
        // giving NONE and no manager.
        InitWith(service, easter, dogCleanup, Entry("EASTER", true, false, 1, 3, 48));
        Assert.Equal(LifeEvent.LifeEventID.NONE, service.ActiveLifeEventID);
        Assert.Null(service.GetActiveLifeEventManager());
    }

    [Fact]
    public void AManagersUpdateHookSubscribesToTheCallersDelegate()
    {
        ProbeManager easter = new GameObject("Easter").AddComponent<ProbeManager>();
        Action update = null;
        // The delegate goes by ref so the manager adds its handler to the caller's variable, which
        // starts as null; one invoke afterwards runs OnUpdate once.
        easter.SubscribeUpdateCallback(ref update);
        update();
        Assert.Equal(1, easter.Updates);
    }

    private class FlowRecorder : IObserver
    {
        public List<object> Actions = new List<object>();
        /// <summary>
        /// Expects each notification's argument to be a string-keyed dictionary that holds an
        /// ACTION entry.
        /// </summary>
        public void OnNotify(ISubject aSubject, object aArgs) { Actions.Add(((Dictionary<string, object>)aArgs)["ACTION"]); }
    }

    [Fact]
    public void TheEasterUpsellShowsOncePerSessionThenWaitsItsHoursAndNeverAfterTheEggHunt()
    {
        TestScene.LaunchScene();
        LifeEventService service = ApplicationServices.Instance.LifeEventService;
        EasterLifeEventManager easter = new GameObject("Easter").AddComponent<EasterLifeEventManager>();
        // Only EASTER gets a manager. The two save keys are then cleared so that the popup has
        // never been shown and the hunt is not done.
        InitWith(service, easter, null, Entry("EASTER", true, false, -2, 2, 48));
        SaveManager.Instance.Remove("LAST_VIP_EASTER_POPUP");
        SaveManager.Instance.Remove("EASTER_EGG_HUNT_COMPLETED");
        FlowRecorder flow = new FlowRecorder();
        FlowManager.Instance.RegisterObserver(flow);
        int closed = 0;
        try
        {
            // The first call of the session is expected to return true and to post
            // GO_TO_EASTER_UPSELL_POPUP within three frames, without running the close callback
            // yet.
            Assert.True(service.GetActiveLifeEventManager().TryShowcaseUpsellPopup(() => closed++));
            EngineLoop.Run(1f / 30f, 3);
            Assert.Contains("GO_TO_EASTER_UPSELL_POPUP", flow.Actions);
            Assert.Equal(0, closed);

            // The final count of 3 shows that each refused call runs its close callback at once.
            // The refused calls are the same manager again, a fresh manager while
            // LAST_VIP_EASTER_POPUP is still saved, and a fresh manager after that key is cleared
            // but the hunt is completed.
            Assert.False(easter.TryShowcaseUpsellPopup(() => closed++));
            Assert.False(new GameObject("NextSession").AddComponent<EasterLifeEventManager>().TryShowcaseUpsellPopup(() => closed++));
            SaveManager.Instance.Remove("LAST_VIP_EASTER_POPUP");
            EasterLifeEventManager.CompleteEggHunt();
            Assert.False(new GameObject("AfterHunt").AddComponent<EasterLifeEventManager>().TryShowcaseUpsellPopup(() => closed++));
            Assert.Equal(3, closed);
        }
        finally
        {
            // The cleanup reloads an empty config with no managers, so the shared service ends
            // with no active event for later tests.
            FlowManager.Instance.UnregisterObserver(flow);
            SaveManager.Instance.Remove("EASTER_EGG_HUNT_COMPLETED");
            InitWith(service, null, null);
        }
    }

    [Fact]
    public void TheShippedCandleNightAndEasterEachStartInsideTheirWindowAndNeitherOutside()
    {
        LifeEventService service = new GameObject("LifeEventService").AddComponent<LifeEventService>();
        try
        {
            // This test reads the shipped config rather than InitWith. For each listed day the
            // clock is moved and Init is rerun, so the shipped windows alone decide the active
            // event.
            foreach (var (date, active) in new[] { ("2026-12-20", LifeEvent.LifeEventID.CANDLE_NIGHT), ("2027-02-15", LifeEvent.LifeEventID.NONE), ("2027-03-30", LifeEvent.LifeEventID.EASTER) })
            {
                TestScene.MoveClockTo(DateTime.Parse(date));
                service.Init();
                Assert.Equal(active, service.ActiveLifeEventID);
            }
        }
        finally { TestScene.MoveClockTo(DateTime.Now); }
    }

    [Fact]
    public void EggsFoundBeforeThePanelShowsAreEachSavedInTheirOwnSlot()
    {
        TestScene.GameScene();
        // With the counter cleared, the first tap is egg 0 and its name goes to slot 0.
        SaveManager.Instance.Remove("NUMBER_OF_EGG_HUNT_EGGS_COLLECTED");
        EasterLifeEventManager easter = new GameObject("Easter").AddComponent<EasterLifeEventManager>();
        easter.Init();
        EasterEggHuntPanel panel = easter.GetComponentInChildren<EasterEggHuntPanel>();
        var anchor = new EasterEggHuntPanel.EggAnchor();
        Program.Fill(anchor, panel.transform, 0);
        // The anchor list is reduced to one filled anchor and the Easter panel is hidden at once,
        // so the first tap finds the panel hidden.
        TestScene.Set(panel, "m_EggAnchors", new List<EasterEggHuntPanel.EggAnchor> { anchor });
        ((EliteUIPanel)TestScene.Get(panel, "m_EasterPanel")).Hide(0f);

        // The first egg shows the hidden panel; the second comes while it slides in and flips the first.
        MethodInfo eggTapped = typeof(EasterLifeEventManager).GetMethod("OnValidEasterEggTapped", BindingFlags.Instance | BindingFlags.NonPublic);
        eggTapped.Invoke(easter, new object[] { "Kitchen", "VIPGreenEasterEgg" });
        eggTapped.Invoke(easter, new object[] { "Kitchen", "VIPRedEasterEgg" });

        // The slot index follows the tap order, green first and red second; if the two eggs shared
        // or overwrote a slot, one of these checks would fail.
        Assert.Equal("VIPGreenEasterEgg", SaveManager.Instance.Load("NAME_OF_EGG_COLLECTED_0", string.Empty));
        Assert.Equal("VIPRedEasterEgg", SaveManager.Instance.Load("NAME_OF_EGG_COLLECTED_1", string.Empty));
    }

    [Fact]
    public void TheFifthEggsFlipStartsTheEasterGiftWhichUnlocksItsFirstReward()
    {
        TestScene.GameScene();
        // Clearing both counters and locking the ears means only this run's fifth egg can unlock
        // them.
        SaveManager.Instance.Remove("NUMBER_OF_EGG_HUNT_EGGS_COLLECTED");
        SaveManager.Instance.Remove("EASTER_REWARDS_EARNED");
        WinnableObject ears = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject("BlueBunnyEars");
        ears.IsLocked = true;
        EasterLifeEventManager easter = new GameObject("Easter").AddComponent<EasterLifeEventManager>();
        easter.Init();
        // The panel's prefab holds an anchor for each of the five eggs.
        EasterEggHuntPanel panel = easter.GetComponentInChildren<EasterEggHuntPanel>();
        var anchors = new List<EasterEggHuntPanel.EggAnchor>();
        for (int i = 0; i < EasterLifeEventManager.TOTAL_EGG_REQUIRED_FOR_REWARD; i++)
        {
            anchors.Add(new EasterEggHuntPanel.EggAnchor());
            Program.Fill(anchors[i], panel.transform, 0);
        }
        TestScene.Set(panel, "m_EggAnchors", anchors);

        MethodInfo eggTapped = typeof(EasterLifeEventManager).GetMethod("OnValidEasterEggTapped", BindingFlags.Instance | BindingFlags.NonPublic);
        for (int i = 0; i < EasterLifeEventManager.TOTAL_EGG_REQUIRED_FOR_REWARD; i++)
            eggTapped.Invoke(easter, new object[] { "Kitchen", "VIPGreenEasterEgg" });
        // The fifth egg's flip waits 0.6 s, turns its back 0.2 s and its face 0.2 s; the face's end starts the gift, which
        // hands the touches back once it reaches the screen's centre.
        EngineLoop.Run(0.1f, 20);
        // Twenty 0.1 s steps give 2 s, more than the flip's 0.6 + 0.2 + 0.2 = 1.0 s, which leaves
        // time for the gift to appear and unlock BlueBunnyEars.
        Assert.NotNull(easter.GetComponentInChildren<EasterGiftPayoff>());
        Assert.False(ears.IsLocked);
    }
}
