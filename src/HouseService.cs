/*
 * Builds the house from the HouseDataService's floor datas and keeps two live lists: the Floor
 * components and every Room those floors report. Init must run first. It reuses or adds a Floor on
 * each floor data's object and subscribes to the floor's room-added delegate, so m_Rooms fills
 * only as floors create rooms. Load and save calls fan out to the floors. Clean-up, restock and
 * room lookups walk m_Rooms, and the camera service supplies the current floor. Lookups use
 * List.Find, which returns the first match in list order, or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The house of the game scene: one Floor per floor data of the HouseDataService, placed on the
/// floor data's own object, and every room those floors create. Loading, saving and room lookups
/// go through here.
/// </summary>
public class HouseService : MonoBehaviour
{
    /// <summary>
    /// Filled by Init in the order of FloorDatas. If two floors share an index or type, lookups
    /// return the earliest one.
    /// </summary>
    protected List<Floor> m_Floors = new List<Floor>();
    /// <summary>
    /// Filled only through OnRoomAdded, so it stays empty until some floor loads its rooms.
    /// </summary>
    protected List<Room> m_Rooms = new List<Room>();

    /// <summary>
    /// Returns the live lists rather than copies, so a caller that edits them changes what every
    /// lookup here sees.
    /// </summary>
    public List<Floor> Floors { get { return m_Floors; } }
    public List<Room> Rooms { get { return m_Rooms; } }

    public void Init()
    {
        // Clearing first lets Init run again without doubling the floors. Rooms are then gathered
        // anew as floors report them.
        m_Floors.Clear();
        m_Rooms.Clear();

        List<FloorData> floorDatas = ApplicationServices.Instance.HouseDataService.FloorDatas;
        for (int i = 0; i < floorDatas.Count; i++)
        {
            // Reuses a Floor already on the data's object, so calling Init again does not stack a
            // second component.
            Floor floor = floorDatas[i].GetComponent<Floor>();
            if (floor == null)
            {
                floor = floorDatas[i].gameObject.AddComponent<Floor>();
            }

            floor.Init(floorDatas[i]);
            // Removing before adding keeps one subscription per floor when Init runs again on the
            // same Floor. Otherwise each run would add one more call to OnRoomAdded per created
            // room.
            floor.m_OnRoomAddedDelegate -= OnRoomAdded;
            floor.m_OnRoomAddedDelegate += OnRoomAdded;
            m_Floors.Add(floor);
        }
    }

    protected void OnDestroy()
    {
        m_Floors.Clear();
        m_Rooms.Clear();
    }

    /// <summary>
    /// Called by floors as they create rooms. The Contains check keeps a room listed once even if
    /// it is reported twice.
    /// </summary>
    protected void OnRoomAdded(Room room)
    {
        if (!m_Rooms.Contains(room))
        {
            m_Rooms.Add(room);
        }
    }

    #region Loading and saving
    /// <summary>
    /// Creates the empty rooms of every floor, without any content.
    /// </summary>
    public void LoadEmptyHouse()
    {
        for (int i = 0; i < m_Floors.Count; i++)
        {
            // All three content flags are false, so the rooms exist but hold no static, themed,
            // non-themed or draggable content.
            m_Floors[i].LoadRooms(false, false, false);
        }
    }

    public void LoadWholeHouse(bool loadStaticContent, bool loadThemedAndNonThemedContent, bool loadDraggableContent)
    {
        for (int i = 0; i < m_Floors.Count; i++)
        {
            m_Floors[i].LoadRooms(loadStaticContent, loadThemedAndNonThemedContent, loadDraggableContent);
        }
    }

    /// <summary>
    /// The index is matched against Floor.FloorIndex, not the list position. For an unknown index
    /// the other overload gets null and does nothing, so onFloorLoadCompleted is never invoked.
    /// </summary>
    public void LoadFloor(int floorIndex, bool loadStaticContent, bool loadThemedAndNonThemedContent, bool loadDraggableContent, Action onFloorLoadCompleted)
    {
        LoadFloor(GetFloorAtIndex(floorIndex), loadStaticContent, loadThemedAndNonThemedContent, loadDraggableContent, onFloorLoadCompleted);
    }

    public void LoadFloor(Floor floor, bool loadStaticContent, bool loadThemedAndNonThemedContent, bool loadDraggableContent, Action onFloorLoadCompleted)
    {
        if (floor != null)
        {
            // Only this path passes a completion callback on to the floor; LoadWholeHouse and
            // LoadEmptyHouse pass none.
            floor.LoadRooms(loadStaticContent, loadThemedAndNonThemedContent, loadDraggableContent, onFloorLoadCompleted);
        }
    }

    public void UnloadFloor(int floorIndex)
    {
        Floor floor = GetFloorAtIndex(floorIndex);
        if (floor != null)
        {
            floor.UnloadContent();
        }
    }

    public void SaveFloor(int floorIndex)
    {
        Floor floor = GetFloorAtIndex(floorIndex);
        if (floor != null)
        {
            floor.SaveRooms();
        }
    }

    public void SaveWholeHouse()
    {
        for (int i = 0; i < m_Floors.Count; i++)
        {
            m_Floors[i].SaveRooms();
        }
    }

    /// <summary>
    /// Only toggles the floor's GameObject; nothing is loaded, unloaded or saved.
    /// </summary>
    public void ActivateFloor(Floor floor, bool isActive)
    {
        if (floor != null)
        {
            floor.gameObject.SetActive(isActive);
        }
    }

    public void ReloadCurrentFloor()
    {
        GameServices.Instance.FloorChangeService.ReloadCurrentFloor();
    }

    /// <summary>
    /// Moves to the floor and room of the pack activity, the camera centering on it; without such a
    /// room the current floor is reloaded.
    /// </summary>
    public void SnapToPackActivity(string packActivityName)
    {
        Room room = GetRoomContainingPackActivity(packActivityName);
        if (room == null)
        {
            ReloadCurrentFloor();
            return;
        }

        CameraInteractiveObjectService cameraService = GameServices.Instance.CameraInteractiveObjectService;
        cameraService.PackActivityToSnapTo = packActivityName;
        // With no current floor on the camera, the room's own floor is used as the starting floor
        // too. Source and destination indexes are then equal, e.g. 2 and 2.
        Floor currentFloor = cameraService.CurrentFloor != null ? cameraService.CurrentFloor : GetFloorOfRoom(room.RoomData.RoomId);
        GameServices.Instance.FloorChangeService.MoveToFloorFromCamera(GetFloorOfRoom(room.RoomData.RoomId).FloorIndex, currentFloor.FloorIndex, room.RoomData.RoomId);
    }
    #endregion

    #region Clean up and restocking
    public void SetRoomsCleanUpRestockData(CleanUpRestockingData cleanUpRestockingData)
    {
        // Rooms on the camera's current floor get true as the second argument and all others get
        // false. The walk uses each floor's own Rooms list, not m_Rooms.
        Floor currentFloor = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor;
        for (int i = 0; i < m_Floors.Count; i++)
        {
            for (int j = 0; j < m_Floors[i].Rooms.Count; j++)
            {
                m_Floors[i].Rooms[j].SetCleanUpRestockData(cleanUpRestockingData, m_Floors[i] == currentFloor);
            }
        }
    }

    /// <summary>
    /// Removes the objects of the tray types from the save file of every room that needs a clean up,
    /// or of every room when forced. With the validation on, each room reads its file again first.
    /// </summary>
    public void CleanWinnableObjectsFromRoomsSaveFiles(List<GameEnums.eTrayType> trayTypes, bool cleanNonWinnableObjects, bool forceClean, bool isRoomSaveStateValidationActive)
    {
        for (int i = 0; i < m_Rooms.Count; i++)
        {
            // forceClean bypasses the room's own NeedCleanUp flag. The last argument is always
            // true here.
            if (forceClean || m_Rooms[i].NeedCleanUp)
            {
                m_Rooms[i].ClearSavedDataOfWinnableObjectOfType(trayTypes, cleanNonWinnableObjects, isRoomSaveStateValidationActive, true);
            }
        }
    }

    public void RestockWinnableObjectsFromRoomSaveFiles(List<GameEnums.eTrayType> trayTypes, bool restockNonWinnableObjects, bool forceRestock, bool isRoomSaveStateValidationActive)
    {
        for (int i = 0; i < m_Rooms.Count; i++)
        {
            // forceRestock bypasses NeedRestock in the same way as the clean-up loop above.
            if (forceRestock || m_Rooms[i].NeedRestock)
            {
                m_Rooms[i].RestockSaveDataOfWinnableObjectsOfTypes(trayTypes, restockNonWinnableObjects, isRoomSaveStateValidationActive, true);
            }
        }
    }
    #endregion

    #region Lookups
    public Floor GetFloorAtIndex(int floorIndex)
    {
        // Returns null when no floor carries that index.
        return m_Floors.Find(floor => floor.FloorIndex == floorIndex);
    }

    public Floor GetFloorOfType(GameEnums.eFloor floorType)
    {
        return m_Floors.Find(floor => floor.FloorType == floorType);
    }

    public Floor GetFloorOfRoom(string roomId)
    {
        // The first floor whose ContainsRoom accepts the id.
        return m_Floors.Find(floor => floor.ContainsRoom(roomId));
    }

    public Room GetRoomById(string roomId)
    {
        return m_Rooms.Find(room => room.RoomData.RoomId == roomId);
    }

    public Room GetRoomContainingPosition(Vector3 position)
    {
        // Overlapping rooms resolve to whichever was added to m_Rooms first.
        return m_Rooms.Find(room => room.IsPointInRoom(position));
    }

    public Room GetRoomContainingObject(InteractiveObject interactiveObject)
    {
        // Only the object's transform position counts, not its bounds. A null object gives null.
        return interactiveObject != null ? GetRoomContainingPosition(interactiveObject.transform.position) : null;
    }

    public Room GetRoomContainingPackActivity(string packActivityName)
    {
        return m_Rooms.Find(room => room.GetPackActivityCenter(packActivityName) != null);
    }

    public Room GetCurrentRoomByCameraPosition()
    {
        CameraInteractiveObjectService cameraService = GameServices.Instance.CameraInteractiveObjectService;
        // Only the camera's x position is used to find the room. With no current floor the result
        // is null.
        return cameraService.CurrentFloor != null ? cameraService.CurrentFloor.GetRoomAtPositionX(cameraService.transform.position.x, true) : null;
    }

    public string GetCurrentRoomIdByCameraPosition()
    {
        Room room = GetCurrentRoomByCameraPosition();
        // Returns an empty string rather than null when the camera is over no room.
        return room != null ? room.RoomData.RoomId : string.Empty;
    }

    /// <summary>
    /// Lets every room add the object when it stands in it and drop it otherwise, or drop it.
    /// </summary>
    public void UpdateObjectInRoomLists(InteractiveObject interactiveObject, bool removeObject = false)
    {
        // Every room is called, so each room decides for itself whether to add or drop the object.
        for (int i = 0; i < m_Rooms.Count; i++)
        {
            m_Rooms[i].UpdateObjectsInRoomList(interactiveObject, removeObject);
        }
    }
    #endregion
}
