using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class HouseTests : EngineTest
{
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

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
        if (ApplicationServices.IsInstanceNull)
            Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        HouseDataService house = new GameObject("House").AddComponent<HouseDataService>();
        FloorData ground = Floor(house.transform, 0, ("RoomKitchen", 0), ("RoomBathroom", 1), ("RoomLiving", -1));
        Set(house, "m_FloorDatas", new List<FloorData> { Floor(house.transform, 1, ("RoomBedroom", 0)), ground, Floor(house.transform, -1, ("RoomPool", 0)) });

        house.Init();

        Assert.Equal(new[] { -1, 0, 1 }, house.FloorDatas.Select(f => f.FloorIndex));
        Assert.Equal(-1, house.MinFloorIndex);
        Assert.Equal(1, house.MaxFloorIndex);
        Assert.False(house.IsFloorIndexExist(2));
        Assert.Equal(new[] { "RoomLiving", "RoomKitchen" }, ground.RoomDatas.Select(r => r.RoomId));
        Assert.Null(house.GetFloorDataOfRoom("RoomBathroom"));
        Assert.Same(ground, house.GetFloorDataOfRoom("RoomKitchen"));
        Assert.Equal(4, house.AllRoomIDs.Count);

        Floor floor = new GameObject("Floor").AddComponent<Floor>();
        floor.Init(house.GetFloorDataAtIndex(1));
        Assert.True(floor.ContainsRoom("RoomBedroom"));
        Assert.False(floor.ContainsRoom("RoomKitchen"));
    }
}
