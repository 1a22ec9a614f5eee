/*
 * Covers four features built on the filled services returned by GameScene: heart rewards scaled by
 * an action's cooldown, the daily gift calendar with the seed spotlight popup, the dance floor's
 * colour steps, and the heart meter's gift payoff. GameScene empties the wish manager field before
 * filling the services and also fills the tray's wish bubble. Each test builds its objects
 * inactive where their startup needs filled fields. It sets private members through TestScene's
 * Set, Get and Fill helpers. Finally it runs the engine loop for a fixed number of steps before
 * asserting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TelraTia.Extensions;
using UnityEngine;
using Xunit;
using static GameEnums;
using static TestScene;

[Collection("Engine")]
public class HeartsWishesGiftsTests : EngineTest
{
    // The game scene's services as the engine's loader fills them.
    private static GameServices GameScene()
    {
        GameServices services = Services();
        Set(services, "m_WishManagerService", null);
        Fill(services);
        Fill(services.UIService.TrayHandler.CharacterButtonPanel.WishBubble);
        return services;
    }

    [Fact]
    public void AnActionRewardsHeartsByTheTimeLeftOnItsCooldown()
    {
        GameScene();
        // A cooldown just restarted leaves 59 of its 60 seconds: a transformation then rewards at 50%.
        SaveManager.Instance.Save(eHeartRewardActionType.TRANSFORMATION.ToString(), 59f);
        HeartBalloonSpawner spawner = new GameObject("HeartBalloonSpawner").AddComponent<HeartBalloonSpawner>();
        spawner.Initialize();
        InteractiveObject cake = new GameObject("Cake").AddComponent<InteractiveObject>();
        // Thirty transformation results are raised for the same cake through the static callback.
        for (int i = 0; i < 30; i++)
            TransformationComponent.m_OnResultInstantiated(cake);
        spawner.CleanUp();
        // After CleanUp the saved cooldown must read the full 60 seconds rather than the 59 saved
        // before.
        Assert.Equal(60f, SaveManager.Instance.Load(eHeartRewardActionType.TRANSFORMATION.ToString(), 0f));
    }

    [Fact]
    public void TheCalendarLetsGoOfItsShownSlotsAndTheFlowerSpotlightGivesTheFlowerQuantity()
    {
        GameScene();
        // The calendar path is switched on and its saved slot info reset before building; both are
        // undone after the run so that later tests see the defaults.
        DailyGiftManager.UseCalendar = true;
        DailyGiftManager.InitSaveManager();
        DailyGiftManager.DailyGiftCalendarSaveManager.ResetCalendarSlotsSavedInfo();
        DailyGiftCalendar calendar = new GameObject("Calendar").AddComponent<DailyGiftCalendar>();
        Fill(calendar);
        List<DailyGiftCalendarSlot> slots = new List<DailyGiftCalendarSlot>();
        for (int i = 0; i < 2; i++)
        {
            slots.Add(new GameObject("Slot" + i).AddComponent<DailyGiftCalendarSlot>());
            Fill(slots[i]);
        }
        Set(calendar, "m_Slots", slots);
        // Two slots are enough to check that each releases its content-shown callback after
        // ShowPanel and 3 s of frames (30 steps of 0.1 s).
        calendar.Init(null);
        calendar.ShowPanel();
        EngineLoop.Run(0.1f, 30);
        DailyGiftManager.UseCalendar = false;
        DailyGiftManager.DailyGiftCalendarSaveManager.ResetCalendarSlotsSavedInfo();
        Assert.All(slots, slot => Assert.Null(slot.DailyGiftCalendarSlotContentContainer.m_OnContentShownAction));

        // A tulip in the spotlight, and the popup's single, double and triple bag sets as its prefab holds them.
        SeedSpotlightService spotlight = ApplicationServices.Instance.SeedSpotlightService;
        Set(spotlight, "m_ActiveSeedData", spotlight.GetSeedTypeToSeedData(ePlantType.TULIP.ToString().EnumToAssetName()));
        // Flower and tree quantities differ (2 and 3), so the bag set the popup uses shows which
        // quantity it took.
        spotlight.ActiveConfiguration.Data.GivenFlowerQuantity = 2;
        spotlight.ActiveConfiguration.Data.GivenTreeQuantity = 3;
        GameObject popupObject = new GameObject("SeedSpotlightPopup");
        popupObject.SetActive(false);
        SeedSpotlightPopup popup = popupObject.AddComponent<SeedSpotlightPopup>();
        Fill(popup);
        Type bagType = typeof(SeedSpotlightPopup).GetNestedType("PayoffSeedBag", BindingFlags.NonPublic);
        List<Transform> bags = (List<Transform>)Get(popup, "m_BagPrefabs");
        // Bag sets for counts 1, 2 and 3 are added, each with three anchors and one bag prefab,
        // and BagType is set by converting the count to the field's enum type.
        for (int count = 1; count <= 3; count++)
        {
            object payoff = Activator.CreateInstance(bagType);
            bagType.GetField("BagType").SetValue(payoff, Enum.ToObject(bagType.GetField("BagType").FieldType, count));
            bagType.GetField("Anchors").SetValue(payoff, new List<Transform> { new GameObject().transform, new GameObject().transform, new GameObject().transform });
            ((IList)Get(popup, "m_PayoffBags")).Add(payoff);
            bags.Add(new GameObject("SeedBag").transform);
        }
        popupObject.SetActive(true);
        EngineLoop.Step(0.1f);
        // The second prefab is parented and the third is not, matching the flower quantity of 2
        // rather than the tree quantity of 3.
        Assert.NotNull(bags[1].parent);
        Assert.Null(bags[2].parent);
    }

    [Fact]
    public void TheDanceFloorsTwoColoursTradePlacesOnEachStep()
    {
        GameScene();
        GameObject floorObject = new GameObject("DanceFloor");
        floorObject.SetActive(false);
        DanceFloorController floor = floorObject.AddComponent<DanceFloorController>();
        Fill(floor);
        floor.VertexColorAnimators.Add(new GameObject("Tile0").AddComponent<VertexColorAnimator>());
        floor.VertexColorAnimators.Add(new GameObject("Tile1").AddComponent<VertexColorAnimator>());
        DancePatternData patterns = (DancePatternData)Get(floor, "m_PatternData");
        // One pattern with a single step, placing tile 0 in the first group and tile 1 in the
        // second.
        patterns.AddPattern(new CarpetDanceAreaPattern(new List<CarpetDanceAreaStep> { new CarpetDanceAreaStep(new List<int> { 0 }, new List<int> { 1 }) }, 1));
        DJColourButtonController buttons = (DJColourButtonController)Get(floor, "m_DJButtonController");
        buttons.LeftButton.SetCurrentColour(new KeyValuePair<eColour, Color>(eColour.PINK, Color.magenta));
        buttons.RightButton.SetCurrentColour(new KeyValuePair<eColour, Color>(eColour.LIGHT_BLUE, Color.cyan));
        floorObject.SetActive(true);
        floor.Initialize();

        // One step of the floor comes within 0.9 s (each lasts 0.45 to 0.8 s).
        floor.StartDanceFloorSequence();
        // The first step takes the left button's colour, magenta, as colour one.
        Assert.Equal(Color.magenta, floor.CurrentPattern.CurrentStep.m_ColorOne);
        EngineLoop.Run(0.1f, 9);
        // After one step the colours have traded places: colour one is the right button's cyan and
        // colour two the left button's magenta.
        Assert.Equal(Color.cyan, floor.CurrentPattern.CurrentStep.m_ColorOne);
        Assert.Equal(Color.magenta, floor.CurrentPattern.CurrentStep.m_ColorTwo);
    }

    [Fact]
    public void AFullHeartMetersGiftTapRunsThePayoffToItsEndAndUnlocksTheGiftsItem()
    {
        // A full meter, the progression's first gift still to win, and the game scene on top.
        SaveManager.Instance.Save("SAVED_HEARTS_KEY", 250);
        LaunchScene();
        WinnableObject gift = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(ProgressionListHelper.FixedProgressionList[0]);
        // The first progression gift is locked here, so the final assert can see the payoff unlock
        // it.
        gift.IsLocked = true;
        GameServices services = InitialisableGameServices();
        OpenGameSceneView<View>();
        // The contextual tray as the scene holds it: a scroll of house rows, one tab, and its button showing it.
        TrayHandler trays = services.UIService.TrayHandler;
        ContextualTray tray = trays.CurrentContextualTray;
        ContextualTrayScrollItemController scroll = tray.gameObject.AddComponent<ContextualTrayScrollItemController>();
        // The loader is told to use HouseScrollData for the m_ScrollData field.
        SerializedFieldLoader.Fill(scroll, tray.transform, 1, new Dictionary<string, Type[]> { ["m_ScrollData"] = new[] { typeof(HouseScrollData) } });
        SetDeclared(tray, "m_ScrollItemController", scroll);
        ContextualTrayTab tab = new GameObject("Tab").AddComponent<ContextualTrayTab>();
        Fill(tab);
        ((List<ContextualTrayTab>)GetDeclared(tray, "m_ContextualTabList")).Add(tab);
        Fill((ContextualTrayUpsellLoader)GetDeclared(tray, "m_UpsellLoader"));
        // A ButtonToPanelActions entry is built by reflection. Its button is the tray handler's
        // contextual tray button, and its single panel action names the tray, so that button shows
        // the tray.
        Type actionsType = typeof(ButtonToActionUIPanelController).GetNestedType("ButtonToPanelActions", BindingFlags.NonPublic);
        Type actionType = typeof(ButtonToActionUIPanelController).GetNestedType("PanelAction", BindingFlags.NonPublic);
        object show = Activator.CreateInstance(actionType), actions = Activator.CreateInstance(actionsType);
        actionType.GetField("m_Panel").SetValue(show, tray);
        IList showList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(actionType));
        showList.Add(show);
        actionsType.GetField("m_Button").SetValue(actions, GetDeclared(trays, "m_ContextualTrayButton"));
        actionsType.GetField("m_PanelActions").SetValue(actions, showList);
        ((IList)GetDeclared(trays.PanelController, "m_ButtonToPanelActions")).Add(actions);
        // The wallpapers' tray icon (art) takes one cell of the tray.
        SetDeclared(new TextureTrayData().GetGenericItemDataHolderResource(), "m_TetrisShape", eTetrisStyleShape.SINGLE);
        // The services and the UI service are initialised only after the tray wiring, so their
        // setup finds it in place.
        services.Init();
        services.UIService.Init();
        HeartMeter meter = services.UIService.HeartMeter;
        bool done = false;
        meter.m_OnHeartMeterGiftPayoffDone += () => done = true;

        // The sequence is one tap on the gift button, a second of frames, four taps on the
        // payoff's tap button, and then eight seconds of frames for the payoff to run to its end.
        meter.GiftButton.OnButtonFire();
        EngineLoop.Run(0.1f, 10);
        for (int i = 0; i < 4; i++)
            ((UIButton)GetDeclared(meter.GiftPayOff, "m_TapButton")).OnButtonFire();
        EngineLoop.Run(0.1f, 80);

        Assert.True(done);
        // The payoff's end must both fire the done callback and unlock the gift locked earlier.
        Assert.False(gift.IsLocked);
    }
}
