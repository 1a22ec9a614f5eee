/*
 * Exercises the wish manager, wish receivers and wish bubbles against wishes written through the
 * save manager. Each saved wish is a hashtable keyed by character name, holding a wish type name
 * and a wished-for object. GameScene clears the services' wish manager reference before the loader
 * fills them. It also fills the character button panel's wish bubble and puts an empty floor under
 * the camera. Every test that saves wishes writes an empty set back at its end, so later tests
 * start without saved wishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameEnums;
using static TestScene;

[Collection("Engine")]
public class WishTests
{
    /// <summary>
    /// These flags are used to read the bubble's private m_UIButton field.
    /// </summary>
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;

    // The game scene's services as the engine's loader fills them, the camera on an empty floor 0.
    private static GameServices GameScene()
    {
        GameServices services = Services();
        Set(services, "m_WishManagerService", null);
        Fill(services);
        Fill(services.UIService.TrayHandler.CharacterButtonPanel.WishBubble);
        Floor floor = new GameObject("Floor").AddComponent<Floor>();
        floor.Init(floor.gameObject.AddComponent<FloorData>());
        Set(services.CameraInteractiveObjectService, "m_CurrentFloor", floor);
        return services;
    }

    private static Hashtable SavedWish(string type, string wishedFor)
    {
        // The two keys hold the wish's type name and the object it asks for.
        return new Hashtable { { "WishTypeNameKey", type }, { "WishedForObjectKey", wishedFor } };
    }

    // Ken as the scene holds him, with his wish receiver.
    private static WishReceiver Ken()
    {
        CharacterComponent ken = new GameObject("Ken").AddComponent<CharacterComponent>();
        Set(ken, "m_CharacterName", eCharacters.KEN);
        WishReceiver receiver = ken.gameObject.AddComponent<WishReceiver>();
        Set(receiver, "m_AttachedCharacterComponent", ken);
        // The receiver is linked to Ken's component before its own serialized fields are filled.
        Fill(receiver);
        return receiver;
    }

    [Fact]
    public void SavedWishesComeBackOpenAtInitExceptTheTutorialCharactersAndAClearedWishLeavesTheSave()
    {
        GameServices services = GameScene();
        BDHSaveManagerService save = ApplicationServices.Instance.SaveManagerService;
        // Ken is saved with a FetchWish for "Book" and Ralvovik with an ActivityWish for "YOGA".
        // After Init both are wishing, and Ken's timer has started.
        save.SaveWishesData(new Hashtable { { "KEN", SavedWish("FetchWish", "Book") }, { "RALVOVIK", SavedWish("ActivityWish", "YOGA") } });

        WishManagerService wishes = services.WishManagerService;
        wishes.Init();

        Assert.Equal("Book", wishes.GetCharacterWish(eCharacters.KEN).WishedForObject);
        Assert.Equal(eWishType.ACTIVITY, wishes.GetCharacterWish(eCharacters.RALVOVIK).WishType);
        Assert.True(wishes.GetCharacterTimer(eCharacters.KEN).IsStarted);
        Assert.Equal(2, wishes.CurrentlyWishingCharacters.Count);

        // Clearing Ken's wish removes it from the manager and from the wishing list, and also from
        // the saved data: only "RALVOVIK" remains as a key.
        wishes.ForceClearWish(eCharacters.KEN);
        Assert.Null(wishes.GetCharacterWish(eCharacters.KEN));
        Assert.Equal(new[] { eCharacters.RALVOVIK }, wishes.CurrentlyWishingCharacters);
        Assert.Equal(new[] { "RALVOVIK" }, new ArrayList(save.LoadWishesData().Keys).ToArray());

        save.SaveWishesData(new Hashtable { { "KEN", SavedWish("FetchWish", "Book") }, { "RALVOVIK", SavedWish("ActivityWish", "YOGA") } });
        // A fresh manager initialized during a locked tutorial restores Ken's saved wish but not
        // Ralvovik's. The finally block turns the tutorial lock off again.
        wishes = new GameObject("WishManagerService").AddComponent<WishManagerService>();
        Set(services, "m_WishManagerService", wishes);
        Set(services.FTUXService, "m_IsInLockedFTUX", true);
        try { wishes.Init(); }
        finally { Set(services.FTUXService, "m_IsInLockedFTUX", false); }
        Assert.Null(wishes.GetCharacterWish(eCharacters.RALVOVIK));
        Assert.Equal(new[] { eCharacters.KEN }, wishes.CurrentlyWishingCharacters);
        save.SaveWishesData(new Hashtable());
    }

    [Fact]
    public void AWishMetDuringTheTutorialIsNoLongerTheCharactersWish()
    {
        GameServices services = GameScene();
        ApplicationServices.Instance.SaveManagerService.SaveWishesData(new Hashtable { { "KEN", SavedWish("ActivityWish", "POOL") } });
        WishManagerService wishes = new GameObject("WishManagerService").AddComponent<WishManagerService>();
        Set(services, "m_WishManagerService", wishes);
        wishes.Init();
        WishReceiver receiver = Ken();
        receiver.Init(receiver.CharacterComponent);

        Set(services.FTUXService, "m_IsInLockedFTUX", true);
        // While the tutorial is locked, a POOL_SLIDE activity is accepted for Ken's "POOL" wish,
        // and the wish is then gone from the manager.
        try { Assert.True(receiver.ForceValidateActivityWish(eActivityType.POOL_SLIDE)); }
        finally { Set(services.FTUXService, "m_IsInLockedFTUX", false); }

        Assert.Null(wishes.GetCharacterWish(eCharacters.KEN));
        ApplicationServices.Instance.SaveManagerService.SaveWishesData(new Hashtable());
    }

    [Fact]
    public void ASavedWishComesBackOnABubbleFromThePoolWhenItsCharacterArrives()
    {
        GameServices services = GameScene();
        ApplicationServices.Instance.SaveManagerService.SaveWishesData(new Hashtable { { "KEN", SavedWish("ActivityWish", "POOL") } });
        WishManagerService wishes = services.WishManagerService;
        wishes.Init();

        // His wish receiver starting with him.
        WishReceiver receiver = Ken();
        receiver.Init(receiver.CharacterComponent);

        // Ken's receiver starts with the same wish object the manager restored from the save,
        // shown on a visible bubble.
        Assert.Same(wishes.GetCharacterWish(eCharacters.KEN), receiver.WishBubble.Wish);
        Assert.True(receiver.WishBubble.IsBubbleVisible);
        ApplicationServices.Instance.SaveManagerService.SaveWishesData(new Hashtable());
    }

    [Fact]
    public void AnActivityWishIsMetOnlyByAnActivityItNamesAndTheCharacterThenRestsBeforeWishingAgain()
    {
        GameServices services = GameScene();
        ApplicationServices.Instance.SaveManagerService.SaveWishesData(new Hashtable { { "KEN", SavedWish("ActivityWish", "POOL") } });
        // The reset-on-init flag is saved as true before the fresh manager's Init.
        SaveManager.Instance.Save(WishManagerService.SAVE_RESET_WISH_DATA_ON_INIT_KEY, true);
        WishManagerService wishes = new GameObject("WishManagerService").AddComponent<WishManagerService>();
        Set(services, "m_WishManagerService", wishes);
        wishes.Init();

        WishReceiver receiver = Ken();
        WishBubble bubble = new GameObject("WishBubble").AddComponent<WishBubble>();
        Fill(bubble);
        bubble.Init();
        bubble.Wish = wishes.GetCharacterWish(eCharacters.KEN);
        bubble.AssociatedWishReceiver = receiver;
        receiver.SetWishBubble(bubble);

        // MOVIE_NIGHT does not meet the "POOL" wish, but POOL_SLIDE does. Every log line from the
        // accepted call is captured.
        Assert.False(receiver.ForceValidateActivityWish(eActivityType.MOVIE_NIGHT));
        List<string> log = new List<string>();
        Application.LogCallback onLog = (text, stack, type) => log.Add(text);
        Application.logMessageReceived += onLog;
        try { Assert.True(receiver.ForceValidateActivityWish(eActivityType.POOL_SLIDE)); }
        finally { Application.logMessageReceived -= onLog; }
        // Meeting the wish logs a Fulfilled telemetry line and no new Triggered one.
        Assert.Contains(log, line => line.StartsWith("[Telemetry] Wish.Fulfilled"));
        Assert.DoesNotContain(log, line => line.StartsWith("[Telemetry] Wish.Triggered"));
        Assert.Null(wishes.GetCharacterWish(eCharacters.KEN));
        Assert.Empty(wishes.CurrentlyWishingCharacters);
        // The activity completion index becomes 1, and Ken's timer is reset to 45 s, compared to
        // three decimal places.
        Assert.Equal(1f, wishes.WishCompletionTracker.GetWishPersistentCompletionIndex(eWishType.ACTIVITY));
        Assert.Equal(45f, wishes.GetCharacterTimer(eCharacters.KEN).TimeLeft, 3);

        // The bubble, back in the pool after its flip, answers taps on its next wish: big, then idle.
        EngineLoop.Run(0.1f, 25);
        bubble.Wish = new ActivityWish("POOL_SLIDE");
        receiver.SetWishBubble(bubble);
        // The button sits in a private field of WishBubbleBase and is read by reflection. Two
        // fires in a row leave the bubble hidden.
        UIButton button = (UIButton)typeof(WishBubbleBase).GetField("m_UIButton", Fields).GetValue(bubble);
        button.OnButtonFire();
        button.OnButtonFire();
        Assert.False(bubble.IsBubbleVisible);
        ApplicationServices.Instance.SaveManagerService.SaveWishesData(new Hashtable());
    }

    [Fact]
    public void AWishHintWithNoCharacterInTheHouseStillTurnsTheCharacterButton()
    {
        CharacterButtonPanel panel = GameScene().UIService.TrayHandler.CharacterButtonPanel;

        // The hint is shown with no character at all. After ten frames of 0.1 s, the characters
        // button must be turned to 180 degrees about y, to one decimal place.
        panel.ShowWishHint(null, new ActivityWish("POOL_SLIDE"));
        EngineLoop.Run(0.1f, 10);

        Assert.Equal(180f, ((UIButton)Get(panel, "m_CharactersButton")).transform.localEulerAngles.y, 1);
    }
}
