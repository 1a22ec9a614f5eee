/*
 * Checks the save manager service after the launch scene is built. It covers room data written
 * again when the game pauses, elevator data deleted while a life event is active, and shared-key
 * entries kept apart. Each test builds the launch scene and runs three frames before it uses
 * ApplicationServices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pelsavia.LifeEvents;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class FloorSaveTests : EngineTest
{
    [Fact]
    public void TheGameScenesFirstLoadLeavesTheStartingFloorSavingItsRoomsOnPause()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 3);
        // A house of one floor holding the starting room; room prefabs do not ship, so the floor's empty room is made here.
        FloorData floorData = new GameObject("Floor0").AddComponent<FloorData>();
        RoomData roomData = new RoomData();
        Set(roomData, "m_RoomId", "RoomKitchen");
        floorData.RoomDatas.Add(roomData);
        Set(ApplicationServices.Instance.HouseDataService, "m_FloorDatas", new List<FloorData> { floorData });
        Floor floor = floorData.gameObject.AddComponent<Floor>();
        Set(floor, "m_IsEmptyRoomLoaded", true);
        Room room = new GameObject("RoomKitchen").AddComponent<Room>();
        Program.Fill(room, room.transform, 0);
        // The room gets no default items loader before Init.
        Set(room, "m_ItemsDefaultLoader", null);
        room.Init(roomData);
        floor.Rooms.Add(room);
        // The game scene's services, with one elevator stop and the contextual tray's own scroll controller.
        GameServices services = InitialisableGameServices();
        Set(services.ElevatorService, "m_ElevatorAnchors", new List<Transform> { services.ElevatorService.transform });
        Set(services.UIService.TrayHandler.CurrentContextualTray, "m_ScrollItemController", new GameObject("Scroll").AddComponent<ContextualTrayScrollItemController>());

        // The flow controller starts in the kitchen, the one room the floor data holds.
        new GameObject("FlowController").AddComponent<FlowController>().Init("RoomKitchen");
        BDHSaveManagerService save = ApplicationServices.Instance.SaveManagerService;
        // The explicit save writes an empty table, so a non-empty load after the pause shows that
        // pausing wrote the room's data again.
        save.SaveRoomData(room, new Hashtable());
        EngineLoop.Pause(true);

        Assert.NotEmpty(save.LoadRoomData(room));
    }

    [Fact]
    public void ElevatorDataDeletedDuringALifeEventNoLongerLoads()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 3);
        LifeEventService events = ApplicationServices.Instance.LifeEventService;
        BDHSaveManagerService save = ApplicationServices.Instance.SaveManagerService;
        try
        {
            // The clock is moved to a day on which the candle night event is active; the finally
            // block moves it back to now and initialises the events again.
            MoveClockTo(new DateTime(2026, 12, 20));
            events.Init();
            Assert.Equal(LifeEvent.LifeEventID.CANDLE_NIGHT, events.ActiveLifeEventID);
            save.SaveElevatorData(new Hashtable { { "Floor", 3 } });
            // The data is read once before the delete, so the check after it covers data that was
            // already loaded.
            save.LoadElevatorData();

            save.DeleteElevatorData();

            Assert.False(save.LoadElevatorData().ContainsKey("Floor"));
        }
        finally
        {
            MoveClockTo(DateTime.Now);
            events.Init();
        }
    }

    [Fact]
    public void SavingASharedKeyKeepsTheDataOfTheOtherKeys()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 3);
        BDHSaveManagerService save = ApplicationServices.Instance.SaveManagerService;
        // Two different shared keys are saved one after the other; the second save must not drop
        // the first key's entry.
        save.SaveSharedKeyData(new Hashtable { { "Colour", "Pink" } }, "Curtains");
        save.SaveSharedKeyData(new Hashtable { { "Colour", "Blue" } }, "Sofa");

        Assert.Equal("Pink", save.LoadSharedKeyData("Curtains")["Colour"]);
        Assert.Equal("Blue", save.LoadSharedKeyData("Sofa")["Colour"]);
    }
}
