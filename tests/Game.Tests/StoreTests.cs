/*
 * Covers the store side once the store and subscription singletons are up: which configured packs
 * are offered, a purchase that ends unpaid, the telemetry timer for the first served products, the
 * store scroll's boxes, and the upsell popup that a locked character opens. Reflection and the
 * TestScene helpers fill private lists and fields that scenes would otherwise supply. The engine
 * loop is stepped a few frames so that work already started can finish. Event handlers are removed
 * after use because the tests share the Engine collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GardeTro;
using TelraTia.UnityIAP;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class StoreTests : EngineTest
{
    /// <summary>
    /// Prewarming creates both singletons up front, and three 1/30 s steps then let their start-up
    /// run before a test calls into them.
    /// </summary>
    private static void StartStore()
    {
        SingletonComponent<Store>.PrewarmInstance();
        SingletonComponent<SubscriptionManager>.PrewarmInstance();
        for (int i = 0; i < 3; i++)
            EngineLoop.Step(1f / 30f);
    }

    [Fact]
    public void OffersThePacksOfTheConfigurationButNoDisabledSubscriptionOrBundle()
    {
        StartStore();
        // Availability is initialised only after the store's start-up frames have run.
        BDHPackAvailability.Initialize();

        Assert.True(BDHPackAvailability.IsPackPurchasable("PuppyPack"));
        Assert.True(BDHPackAvailability.IsPackPurchasable("UnlockAll"));
        // The subscription and the bundle are not purchasable, while DefaultPack counts as
        // unlocked with no purchase at all.
        Assert.False(BDHPackAvailability.IsPackPurchasable("1Month"));
        Assert.False(BDHPackAvailability.IsPackPurchasable("MasterDecoratorBundle"));
        Assert.True(BDHHelper.IsPackUnlocked("DefaultPack"));
        Assert.False(BDHHelper.IsPackUnlocked("PuppyPack"));
        Assert.False(BDHHelper.IsUnlockAllPurchased());
    }

    [Fact]
    public void APurchaseThatEndsUnpaidUnlocksNothing()
    {
        StartStore();
        bool failed = false;
        string unlockedPack = null;
        Action onFailed = () => failed = true;
        Action<string> onUnlocked = pack => unlockedPack = pack;
        StoreEvents.PurchaseFailed += onFailed;
        Singleton<PackHelper>.Instance.RegisterPackPurchased("PuppyPack", onUnlocked);

        // A pack and a subscription are bought back to back; neither is paid, so within three
        // frames the failure event must fire and nothing may be unlocked or subscribed.
        SubscriptionManager.Instance.Purchase("PuppyPack");
        SubscriptionManager.Instance.Purchase("1Month");
        for (int i = 0; i < 3; i++)
            EngineLoop.Step(1f / 30f);

        StoreEvents.PurchaseFailed -= onFailed;
        Singleton<PackHelper>.Instance.UnregisterPackPurchased("PuppyPack", onUnlocked);
        Assert.True(failed);
        Assert.Null(unlockedPack);
        Assert.False(StoreUtility.IsAnyProductPurchased());
        Assert.False(BDHHelper.IsPackUnlocked("PuppyPack"));
        Assert.False(SubscriptionManager.Instance.ForceCheckSubscriptionActive());
        Assert.Equal(eSubscriptionStatus.NonSubscribed, SubscriptionManager.Instance.Status);
    }

    [Fact]
    public void TheFirstServedTimerEndsWhenTheStoreFirstServesItsProductsAndNotOnTheNextStart()
    {
        // Removing IAPTimerRecorded makes the first launch count as the store's first serving; the
        // second launch, after every object is destroyed, must log nothing about the timer.
        SaveManager.Instance.Remove("IAPTimerRecorded");
        System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
        Application.LogCallback onLog = (message, stackTrace, type) => log.Add(message);
        Application.logMessageReceived += onLog;

        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        Assert.Single(log, m => m.StartsWith("[Telemetry] Ended Timer.IAPFirstServed"));

        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
            UnityEngine.Object.DestroyImmediate(gameObject);
        log.Clear();
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        Application.logMessageReceived -= onLog;

        Assert.DoesNotContain(log, m => m.Contains("Timer.IAPFirstServed"));
    }

    [Fact]
    public void TheStoresScrollHoldsABoxForEachPackItShows()
    {
        TestScene.LaunchScene();
        BarbieStoreScrollData scrollData = new GameObject("StoreScrollData").AddComponent<BarbieStoreScrollData>();
        TestScene.Fill(scrollData);

        scrollData.Init();

        // Comparing with the store service's shown packs keeps the test valid for whatever packs
        // the configuration shows.
        Assert.Equal(ApplicationServices.Instance.StoreService.GetShownPacksInStore().Count, scrollData.BarbieStoreBoxes.Count);
    }

    [Fact]
    public void ALockedCharactersTapOpensTheCharacterTrayPopupWhoseJoinButtonOpensTheStoreFromIt()
    {
        // The game scene on top, the camera in a room of floor 0, a lane of the loading screen, and Ken's tray entry
        // (his pack not bought).
        GameScene();
        GameServices services = GameServices.Instance;
        Floor floor = new GameObject("Floor").AddComponent<Floor>();
        floor.Init(floor.gameObject.AddComponent<FloorData>());
        Room room = new GameObject("Room").AddComponent<Room>();
        Fill(room);
        SetDeclared(room, "m_RoomData", new RoomData());
        floor.FloorData.RoomDatas.Add(room.RoomData);
        floor.Rooms.Add(room);
        services.HouseService.Floors.Add(floor);
        SetDeclared(services.CameraInteractiveObjectService, "m_CurrentFloor", floor);
        LoadingScreenService.WallpaperLane lane = new LoadingScreenService.WallpaperLane();
        Program.Fill(lane, ApplicationServices.Instance.LoadingScreenService.transform, 0);
        ((List<LoadingScreenService.WallpaperLane>)Get(ApplicationServices.Instance.LoadingScreenService, "m_WallpaperLanes")).Add(lane);
        OpenGameSceneView<View>();
        CharacterItemContainer container = new GameObject("KenContainer").AddComponent<CharacterItemContainer>();
        container.ScrollDataItem = new GameObject("KenItem").AddComponent<CharacterTrayScrollDataItem>();
        // The item id names Ken's interactive object; his pack is not bought, so the tap must show
        // the upsell popup.
        container.ScrollDataItem.ItemId = "KenInteractiveObject";
        CharacterTrayItemManager tray = new GameObject("CharacterTray").AddComponent<CharacterTrayItemManager>();

        tray.OnItemTouch(container, ItemManager.eItemTouch.TAP);
        Assert.True(services.UIService.IsShowingUpsellPopup);
        ((UIButton)GetDeclared(GetDeclared(tray, "m_UpsellPopup"), "m_VIPJoinButton")).OnButtonFire();

        Assert.False(services.UIService.IsShowingUpsellPopup);
        // The store service keeps parameters for its next action, and FROM_POPUP_TYPE must record
        // that the store was opened from the character tray popup.
        Assert.Equal(GameEnums.eUpsellType.CHARACTER_TRAY, ((Dictionary<string, object>)Get(ApplicationServices.Instance.StoreService, "m_ParametersForAction"))["FROM_POPUP_TYPE"]);
    }
}
