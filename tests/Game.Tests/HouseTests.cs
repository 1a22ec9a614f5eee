/*
 * Tests house-level services: the order of floors and rooms, room lighting and lamp saving, the
 * restock prompt and flow, floor doors, paintable items, lamp taps, the lighting grid and couches
 * turning to the TV. Local helpers build floors, lamps, paintable items and a game scene that puts
 * the camera on an empty floor 0. A high-tier variant saves a benchmark score only while the tier
 * system initialises. Tests advance EngineLoop in fixed steps and check touches, saved state and
 * component flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class HouseTests : EngineTest
{
    /// <summary>
    /// Creates floor data under the house with the given index and one room data for each id and
    /// index pair, in the order given.
    /// </summary>
    private static FloorData Floor(Transform house, int index, params (string id, int index)[] rooms)
    {
        FloorData floor = new GameObject("Floor" + index).AddComponent<FloorData>();
        floor.transform.SetParent(house);
        Set(floor, "m_FloorIndex", index);
        foreach (var room in rooms)
        {
            RoomData roomData = new RoomData();
            Set(roomData, "m_RoomId", room.id);
            Set(roomData, "m_RoomIndex", room.index);
            floor.RoomDatas.Add(roomData);
        }
        return floor;
    }

    [Fact]
    public void TheHouseSortsItsFloorsAndRoomsAndLeavesOutRoomsOfDisabledFeatures()
    {
        LaunchScene(5);
        HouseDataService house = new GameObject("House").AddComponent<HouseDataService>();
        FloorData ground = Floor(house.transform, 0, ("RoomKitchen", 0), ("RoomBathroom", 1), ("RoomLiving", -1));
        // Floors are listed out of order, 1, 0, −1, and the ground floor's rooms have indices 0, 1
        // and −1.
        Set(house, "m_FloorDatas", new List<FloorData> { Floor(house.transform, 1, ("RoomBedroom", 0)), ground, Floor(house.transform, -1, ("RoomPool", 0)) });

        house.Init();

        // Init sorts the floors by index: −1, 0, 1.
        Assert.Equal(new[] { -1, 0, 1 }, house.FloorDatas.Select(f => f.FloorIndex));
        Assert.Equal(-1, house.MinFloorIndex);
        Assert.Equal(1, house.MaxFloorIndex);
        Assert.False(house.IsFloorIndexExist(2));
        // The ground floor keeps Living (−1) before Kitchen (0), and the bathroom is left out, so
        // no floor is found for it.
        Assert.Equal(new[] { "RoomLiving", "RoomKitchen" }, ground.RoomDatas.Select(r => r.RoomId));
        Assert.Null(house.GetFloorDataOfRoom("RoomBathroom"));
        Assert.Same(ground, house.GetFloorDataOfRoom("RoomKitchen"));
        // Four room IDs remain: Living, Kitchen, Bedroom and Pool.
        Assert.Equal(4, house.AllRoomIDs.Count);

        Floor floor = new GameObject("Floor").AddComponent<Floor>();
        // A floor built from the data at index 1 contains that floor's room and no other.
        floor.Init(house.GetFloorDataAtIndex(1));
        Assert.True(floor.ContainsRoom("RoomBedroom"));
        Assert.False(floor.ContainsRoom("RoomKitchen"));
    }

    // The game scene's services as the engine's loader fills them, the camera on an empty floor 0.
    private static GameServices GameScene()
    {
        // Hides TestScene.GameScene within this class, so every test here that calls GameScene
        // also gets the empty current floor.
        GameServices services = TestScene.GameScene();
        Floor floor = new GameObject("Floor").AddComponent<Floor>();
        floor.Init(floor.gameObject.AddComponent<FloorData>());
        Set(services.CameraInteractiveObjectService, "m_CurrentFloor", floor);
        return services;
    }

    private static BaseTapLightingComponent Lamp()
    {
        // The lamp is named as a clone and given a prefab path, as an instantiated prefab would
        // be.
        InteractiveObject lamp = new GameObject("DeskLamp(Clone)").AddComponent<InteractiveObject>();
        lamp.PrefabPath = "InteractiveObjects/DeskLamp";
        lamp.InteractiveComponents.Add(lamp.gameObject.AddComponent<BaseTapLightingComponent>());
        return (BaseTapLightingComponent)lamp.InteractiveComponents[0];
    }

    // The game scene on a device whose saved benchmark score puts it in the high tier.
    private GameServices HighTierGameScene()
    {
        GameServices services = GameScene();
        // The benchmark score is in the save only while the tier system initialises, and is then
        // removed so it stays out of later tests.
        SaveManager.Instance.Save(GameConstants.ANDROID_BENCHMARK_KEY, 2000f);
        ApplicationServices.Instance.BDHTierSystem.Initialize();
        SaveManager.Instance.Remove(GameConstants.ANDROID_BENCHMARK_KEY);
        return services;
    }

    [Fact]
    public void RoomLightingIsOnForHighTierDevicesAndAClonedLampLoadsBackTheStateItWasSavedIn()
    {
        GameServices services = HighTierGameScene();
        services.HouseLightingService.Init();
        Material material = new Material(Shader.Find("Standard"));
        services.HouseLightingService.ApplyTrayLightToMaterial(material);
        // On a high tier the tray light is white with zero in its fourth component.
        Assert.Equal(new Vector4(1f, 1f, 1f, 0f), material.GetVector("_MainLightColor"));

        BaseTapLightingComponent off = Lamp(), loaded = Lamp();
        off.Load(new Hashtable { { "IsLightOn", false } });
        BDHInteractiveObjectSaveHandler handler = new BDHInteractiveObjectSaveHandler();
        // The save handler saves the switched-off lamp and loads that data into the second lamp,
        // which must come back off.
        handler.Load(handler.Save(off.GetComponent<InteractiveObject>()), loaded.GetComponent<InteractiveObject>());
        Assert.False(loaded.IsLightOn);
    }

    [Fact]
    public void CancellingTheRestockPromptRunsItsCloseActionAndARestockIgnoresTouchesAndKeepsPerformancesPausedOnlyUntilItIsDone()
    {
        GameServices services = GameScene();
        ConfirmationPopupView popup = new GameObject("ConfirmationPopup").AddComponent<ConfirmationPopupView>();
        Program.Fill(popup, popup.transform, 0);
        bool cancelled = false;
        // Confirm does nothing, and cancel records that it ran.
        Action confirm = () => { }, cancel = () => cancelled = true;
        popup.OnViewLoaded(new Dictionary<string, object> { { ConfirmationPopupView.CONFIRMATION_POPUP_CONFIRM_ACTION_KEY, confirm }, { ConfirmationPopupView.CONFIRMATION_POPUP_CLOSE_ACTION_KEY, cancel } });
        EngineLoop.Run(0.1f, 12);
        // After the popup has been open for 1.2 s it is closed, which must run the cancel action
        // within the next 0.6 s.
        popup.OnPopupClosed();
        EngineLoop.Run(0.1f, 6);
        Assert.True(cancelled);

        LoadingScreenService loading = ApplicationServices.Instance.LoadingScreenService;
        LoadingScreenService.WallpaperLane lane = new LoadingScreenService.WallpaperLane();
        // One wallpaper lane, filled under the loading service's transform, and one loading dot
        // are set on the service.
        Program.Fill(lane, loading.transform, 0);
        Set(loading, "m_WallpaperLanes", new List<LoadingScreenService.WallpaperLane> { lane });
        Set(loading, "m_LoadingIconDots", new List<AlriLix> { new GameObject("Dot").AddComponent<AlriLix>() });
        InteractiveObject elevator = new GameObject("Elevator").AddComponent<InteractiveObject>();
        elevator.InteractiveComponents.Add(elevator.gameObject.AddComponent<ElevatorSurfaceComponent>());
        Set(services.ElevatorService, "m_ElevatorInteractiveObject", elevator);
        Set(services.ElevatorService, "m_ElevatorSurfaceComponent", elevator.InteractiveComponents[0]);
        services.InteractionManagerService.Init();
        services.RestockingService.Init();
        // Performances are paused before the restock begins.
        services.ItemPerformanceService.Pause(true);

        services.RestockingService.TriggerHouseCleanUpRestockingFlow(RestockingServiceDatas.RESTOCK_DATA);
        // Touches are ignored as soon as the restock flow starts; after 10 s (100 steps of 0.1 s)
        // both the pause and the touch block must be lifted.
        Assert.True(FlowManager.Instance.IsIgnoringTouches);
        EngineLoop.Run(0.1f, 100);
        Assert.False(services.ItemPerformanceService.IsPaused);
        Assert.False(FlowManager.Instance.IsIgnoringTouches);
    }

    [Fact]
    public void AnAnimatedFloorDoorTappedWhereThereIsNoFloorToChangeToGivesTouchesBack()
    {
        GameScene();
        OpenGameSceneView<GameSceneView>();
        InteractiveObject door = new GameObject("PatioDoor").AddComponent<InteractiveObject>();
        FloorTransitionTapComponent tap = door.gameObject.AddComponent<FloorTransitionTapComponent>();
        Fill(tap);
        Set(tap, "m_AnimateBeforeTransition", true);
        door.InteractiveComponents.Add(tap);
        // An empty prefab path is set before Initialize.
        Set(door, "m_PrefabPath", "");
        door.Initialize();

        // The tap stops touch handling at once; after 2 s it must be back, though no floor change
        // took place.
        tap.OnTapped();
        Assert.False(TouchManager.Instance.IsHandlingTouches);
        EngineLoop.Run(0.1f, 20);
        Assert.True(TouchManager.Instance.IsHandlingTouches);
    }

    // A paintable item with one plain renderer and the given authored original texture.
    private static PaintableComponent Paintable(Texture original)
    {
        InteractiveObject item = new GameObject("Sofa").AddComponent<InteractiveObject>();
        PaintableComponent paintable = item.gameObject.AddComponent<PaintableComponent>();
        Fill(paintable);
        MeshRenderer renderer = item.gameObject.AddComponent<MeshRenderer>();
        // The renderer gets a plain Standard material and is added below to the paintable's
        // private renderer list.
        renderer.sharedMaterial = new Material(Shader.Find("Standard"));
        ((List<Renderer>)Get(paintable, "m_Renderers")).Add(renderer);
        Set(paintable, "m_OriginalTexture", original);
        return paintable;
    }

    [Fact]
    public void APaintableItemSavedBeforeItWasEverLoadedLoadsBackItsOriginalTexture()
    {
        GameScene();
        // The named texture is added to the coloration service's private wallpaper list.
        Texture wallpaper = new Texture2D(1, 1, TextureFormat.RGBA32, false) { name = "WallpaperStripes" };
        ((List<Texture>)Get(ApplicationServices.Instance.ColorationService, "m_WallpaperTextures")).Add(wallpaper);
        PaintableComponent saved = Paintable(wallpaper), loaded = Paintable(null);

        // The loaded item starts with no original texture, so the Same check shows the load
        // resolved the saved texture to this very instance.
        loaded.Load(saved.Save());
        Assert.Same(wallpaper, Get(loaded, "m_OriginalTexture"));
    }

    [Fact]
    public void ALampTappedWhileTheCameraIsInNoRoomTurnsOff()
    {
        GameServices services = GameScene();
        InteractionSolversHandler solvers = services.InteractionManagerService.GetComponentInChildren<InteractionSolversHandler>();
        // A tap solver is added to the solvers handler before the interaction manager initialises.
        Set(solvers, "m_TapSolver", solvers.gameObject.AddComponent<TapSolver>());
        // Reached through GameServices.Instance, as the game does, so the raycast handler finds the services.
        GameServices.Instance.InteractionManagerService.Init();
        BaseTapLightingComponent lamp = Lamp();
        lamp.GetComponent<InteractiveObject>().Initialize();

        // The tap goes through the interaction buffer, and three frames let it be processed.
        services.InteractionManagerService.RegisterToBuffer(GameEnums.eInteractionBufferType.TAP, new InteractionData(lamp.InteractiveObject));
        EngineLoop.Run(1f / 30f, 3);
        // The camera's current floor from GameScene is empty, so the camera is in no room and the
        // tapped lamp turns off.
        Assert.False(lamp.IsLightOn);
    }

    [Fact]
    public void TheLightingGridFindsTheRoomOfAPositionInTheRightHalfOfACell()
    {
        GameServices services = HighTierGameScene();
        // Two rooms of one 4-unit cell each, side by side from x 0 to 8.
        for (int x = 0; x < 8; x += 4)
        {
            // Each room's left, right, bottom and top limits sit at x, x + 4, x and height 4, so
            // room 0 spans x 0 to 4 and room 1 spans x 4 to 8.
            Room room = new GameObject("Room" + x).AddComponent<Room>();
            Set(room, "m_RoomData", new RoomData());
            foreach (var (field, position) in new[] { ("m_LeftLimit", new Vector3(x, 0f)), ("m_RightLimit", new Vector3(x + 4, 0f)), ("m_BottomLimit", new Vector3(x, 0f)), ("m_TopLimit", new Vector3(x, 4f)) })
            {
                Transform limit = new GameObject(field).transform;
                limit.position = position;
                Set(room, field, limit);
            }
            services.HouseService.Rooms.Add(room);
        }
        services.HouseLightingService.Init();

        // x 3 and x 7 lie in the right half of each cell and must map to the rooms in the order
        // they were added, 0 and 1.
        Assert.Equal(0, services.HouseLightingService.GetRoomIndexFromPosition(new Vector3(3f, 1f, 0f)));
        Assert.Equal(1, services.HouseLightingService.GetRoomIndexFromPosition(new Vector3(7f, 1f, 0f)));
    }

    [Fact]
    public void ACouchTurnedToTheTVWhenItIsSwitchedOnTurnsBackWhenItIsSwitchedOff()
    {
        LaunchScene();
        GameObject livingRoom = new GameObject("LivingRoom");
        // The object stays inactive while components are added and wired, so Unity runs their
        // Awake and OnEnable only at SetActive(true), with every reference in place.
        livingRoom.SetActive(false);
        CouchController couch = livingRoom.AddComponent<CouchController>();
        InteractiveObject seat = livingRoom.AddComponent<InteractiveObject>();
        Fill(seat);
        Set(couch, "m_InteractiveObject", seat);
        TVController tv = livingRoom.AddComponent<TVController>();
        Set(tv, "m_AnimationAnchor", new GameObject("Screen").transform);
        TVFurnitureEventController furniture = livingRoom.AddComponent<TVFurnitureEventController>();
        Set(furniture, "m_TVController", tv);
        Set(furniture, "m_CouchControllers", new List<CouchController> { couch });
        livingRoom.SetActive(true);

        // The TV starts on: a tap switches it off, one after the switch wait on again, and one more off.
        tv.OnTVTapped();
        // 2.5 s (25 steps of 0.1 s) cover the wait after a switch before the next tap.
        EngineLoop.Run(0.1f, 25);
        tv.OnTVTapped();
        // The second tap switches the TV on, and the couch faces it at once.
        Assert.True(couch.IsFacingTV);
        EngineLoop.Run(0.1f, 25);
        tv.OnTVTapped();
        // After the third tap the TV is off, and no couch faces it any more.
        Assert.False(tv.IsOn);
        Assert.False(furniture.IsAnyCouchFacingTV(false));
    }
}
