/*
 * Builds a floor of rooms from FloorData and drives their content loading in stages. LoadRooms
 * creates the room prefabs once and snaps them side by side around the room whose RoomIndex is 0.
 * It then loads static, themed/non-themed and draggable content, each behind its own flag so
 * repeated calls skip finished stages. After draggable loading or a restock request, the floor
 * listens to the interaction manager's drag buffer notification until the spawn buffer empties or
 * a counter runs out. It then cleans up and restocks rooms, clears caches and fires a one-shot
 * completion callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Floor : MonoBehaviour
{
	protected const string ROOM_PREFABS_PATH = "Prefabs/House/Rooms/RoomAutoLoaders/";
	/// <summary>
	/// Sets how many non-empty spawn buffer notifications are waited out. From 20 the counter
	/// decrements while it is still &gt;= 0, so 21 notifications return early; the next one sees
	/// -1, logs the timeout and finishes loading.
	/// </summary>
	protected const int INTERACTION_MANAGER_TIME_OUT_COUNTER = 20;

	/// <summary>
	/// Invoked for each room created in LoadEmptyRooms, after the room's Init but before
	/// OrganizeRooms, so the room is not yet snapped to its final position.
	/// </summary>
	public Action<Room> m_OnRoomAddedDelegate;

	protected List<Room>					m_Rooms										= new List<Room>();
	/// <summary>
	/// Holds at most one object per CachedFormattedName; RegisterLimitedInteractiveObject replaces
	/// an entry rather than adding a second one.
	/// </summary>
	protected List<InteractiveObject>		m_InteractiveObjectsLimitedPerFloor			= new List<InteractiveObject>();

	protected FloorData			m_FloorData;

	/// <summary>
	/// The empty-room and static flags are never cleared by UnloadContent, so rooms and static
	/// content are built only once per Floor instance.
	/// </summary>
	protected bool				m_IsEmptyRoomLoaded					= false;
	protected bool				m_IsStaticContentLoaded				= false;
	protected bool				m_IsThemedAndNonThemedContentLoaded	= false;
	protected bool				m_IsDraggableContentLoaded			= false;

	protected bool				m_OverrideHouseLightingData			= false;
	protected HouseLightingData	m_CustomHouseLightingData;

	/// <summary>
	/// Reset by Init and after every completed wait, so each wait starts with the full budget.
	/// </summary>
	private int					m_InteractionManagerTimeOutCounter	= INTERACTION_MANAGER_TIME_OUT_COUNTER;

	/// <summary>
	/// One-shot: cleared once it fires. A non-null callback passed to LoadRooms or
	/// TriggerRoomsRestocking replaces a pending one, while a null argument keeps it.
	/// </summary>
	private Action				m_OnFloorLoadingCompleteCallback;

	#region Accessors
	public int FloorIndex { get { return m_FloorData.FloorIndex; } }
	public GameEnums.eFloor FloorType { get { return m_FloorData.FloorType; } }
	public FloorData FloorData { get { return m_FloorData; } }

	public Vector3 RightCameraLimit
	{
		// Relies on the list order matching the left-to-right layout from OrganizeRooms, where
		// later rooms are snapped to the right. An empty list throws here and in LeftCameraLimit.
		get { return m_Rooms[m_Rooms.Count - 1].RightCameraLimitPosition; }
	}

	public Vector3 LeftCameraLimit
	{
		get { return m_Rooms[0].LeftCameraLimitPosition; }
	}

	public List<Room> Rooms
	{
		get { return m_Rooms; }
	}

	public bool OverrideHouseLightingData
	{
		get { return m_OverrideHouseLightingData; }
	}
	#endregion

	/// <summary>
	/// Nulls the lists, so any later call on this Floor that touches m_Rooms throws.
	/// </summary>
	protected void OnDestroy()
	{
		m_OnRoomAddedDelegate = null;

		m_FloorData = null;

		m_Rooms.Clear();
		m_Rooms = null;

		m_InteractiveObjectsLimitedPerFloor.Clear();
		m_InteractiveObjectsLimitedPerFloor = null;

		m_OnFloorLoadingCompleteCallback = null;
	}

	/// <summary>
	/// Must run before LoadRooms or any lookup, since those read m_FloorData.
	/// </summary>
	public void Init(FloorData floorData)
	{
		m_FloorData = floorData;
		m_InteractionManagerTimeOutCounter = INTERACTION_MANAGER_TIME_OUT_COUNTER;
	}

	/// <summary>
	/// When loadDraggableContent is false, the callback fires before this method returns. Otherwise
	/// it fires later, from ProcessActionOnObjectsSpawned, once the spawn buffer settles.
	/// </summary>
	public void LoadRooms(bool loadStaticContent, bool loadThemedAndNonThemedContent, bool loadDraggableContent, Action onFloorLoadCompleted = null)
	{
		if (onFloorLoadCompleted != null)
		{
			m_OnFloorLoadingCompleteCallback = onFloorLoadCompleted;
		}

		// Always need the empty room first
		LoadEmptyRooms();

		// Static content doesn't need to load asynchronously
		if (loadStaticContent)
		{
			LoadStaticContent();
		}

		// Both content type
		if (loadThemedAndNonThemedContent)
		{ 
			LoadThemedAndNonThemedContent();
		}

		// Initialize the Spatial Sorters and Timer Intervals
		InitializeRoomBoundObjects(loadDraggableContent);

		// Handle potentially asynchronous loads
		if (loadDraggableContent)
		{
			LoadDraggableContent();

			GameServices.Instance.ItemPerformanceService.CheckForDestruction();
		}
		else
		{ 
			TryTriggerLoadingCompleteCallback();
		}
	}

	/// <summary>
	/// Runs only the wait, clean-up and restock path, without loading content; completion arrives
	/// through ProcessActionOnObjectsSpawned.
	/// </summary>
	public void TriggerRoomsRestocking(Action onFloorLoadingComplete = null)
	{
		if (onFloorLoadingComplete != null)
		{
			m_OnFloorLoadingCompleteCallback = onFloorLoadingComplete;
		}

        GameServices.Instance.InteractionManagerService.RegisterToDragBufferStatusNotification(ProcessActionOnObjectsSpawned);
	}

	/// <summary>
	/// Leaves rooms and static content in place, so the next LoadRooms reloads themed and draggable
	/// content and only refreshes grid spaces for static content.
	/// </summary>
	public void UnloadContent()
	{
		m_IsThemedAndNonThemedContentLoaded	= false;
		m_IsDraggableContentLoaded			= false;

		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			m_Rooms[roomIndex].UnloadContent();
		}
	}

	public void SaveRooms()
	{
		// Saving is skipped silently unless all three content stages are loaded.
		if (m_IsStaticContentLoaded && m_IsThemedAndNonThemedContentLoaded && m_IsDraggableContentLoaded)
		{ 
			for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
			{
				Room room = m_Rooms[roomIndex];
				room.SaveRoomContentToFile();
			}
		}
	}

	public bool ContainsRoom(string roomId)
	{
		// Checks floor data rather than created rooms, so it can be true before LoadRooms.
		return m_FloorData.GetRoomData(roomId) != null;
	}

	public Room GetRoom(string roomId)
	{
		// Only logs. An empty list then returns null, but a null list (after OnDestroy) throws in
		// the loop.
		if (m_Rooms == null || m_Rooms.Count == 0)
		{
			Debug.LogError("This floor: " + m_FloorData.FloorIndex + " must be loaded before calling this function");
		}

		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			if (m_Rooms[roomIndex].RoomData.RoomId == roomId)
			{
				return m_Rooms[roomIndex];
			}
		}

		return null;
	}

	public Room GetRoomAtPositionX(float x, bool canReturnNearestOne)
	{
		if (m_Rooms == null || m_Rooms.Count == 0)
		{
			Debug.LogError("This floor: " + m_FloorData.FloorIndex + " must be loaded before calling this function");
		}

		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			if (m_Rooms[roomIndex].DoesLimitsContainsPositionX(x))
			{
				return m_Rooms[roomIndex];
			}
		}

		// Outside every room's limits, a non-negative x yields the last room and a negative x the
		// first. For example, with rooms spanning -10 to 30, x = 45 returns the last room and x =
		// -12 the first.
		if (canReturnNearestOne)
		{
			return x >= 0 ? m_Rooms[m_Rooms.Count - 1] : m_Rooms[0];
		}
		else
		{ 
			return null;
		}
	}

	public Room GetRandomRoom()
	{
		// The integer Range excludes its maximum, so the index runs from 0 to Count - 1; an empty
		// list throws.
		int roomIndex = UnityEngine.Random.Range(0, m_Rooms.Count);

		return m_Rooms[roomIndex];
	}

	public Room GetRoomAtPackActivity(string packActivityName)
	{
		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			if (m_Rooms[roomIndex].GetPackActivityCenter(packActivityName) != null)
			{
				return m_Rooms[roomIndex];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first match in list order, which is left to right after snapping.
	/// </summary>
	public Transform GetPackActivityCenter(string packActivityName)
	{
		Transform packActivityCenter = null;

		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			packActivityCenter = m_Rooms[roomIndex].GetPackActivityCenter(packActivityName);

			if (packActivityCenter != null)
			{
				return packActivityCenter;
			}
		}

		return null;
	}

	public void RegisterLimitedInteractiveObject(InteractiveObject interactiveObject)
	{
		// Matches by CachedFormattedName, not by reference. On a match, the old object is deleted
		// through its OutOfTrayLimitComponent if it has one, and the new object takes its slot.
		int interactiveObjectIndex = m_InteractiveObjectsLimitedPerFloor.FindIndex(x => x.CachedFormattedName.Equals(interactiveObject.CachedFormattedName));

		if (interactiveObjectIndex != -1)
		{
			OutOfTrayLimitComponent outOfTrayLimitComponent = m_InteractiveObjectsLimitedPerFloor[interactiveObjectIndex].GetInteractiveComponent<OutOfTrayLimitComponent>();

			if (outOfTrayLimitComponent != null)
			{
				outOfTrayLimitComponent.DeleteInteractiveObject();
			}

			m_InteractiveObjectsLimitedPerFloor[interactiveObjectIndex] = interactiveObject;
		}
		else
		{
			m_InteractiveObjectsLimitedPerFloor.Add(interactiveObject);
		}
	}

	public void UnregisterLimitedInteractiveObject(InteractiveObject interactiveObject)
	{
		if (m_InteractiveObjectsLimitedPerFloor.Contains(interactiveObject))
		{
			m_InteractiveObjectsLimitedPerFloor.Remove(interactiveObject);
		}
	}
	
	/// <summary>
	/// Null RoomData entries are skipped, so m_Rooms indices can differ from RoomDatas indices;
	/// this is why the detach loop looks rooms up by id.
	/// </summary>
	protected void LoadEmptyRooms()
	{
		if (!m_IsEmptyRoomLoaded)
		{
			m_IsEmptyRoomLoaded = true;

			for (int roomDataIndex = 0; roomDataIndex < m_FloorData.RoomDatas.Count; roomDataIndex++)
			{
				RoomData roomData = m_FloorData.RoomDatas[roomDataIndex];
				
				if (roomData != null)
				{
					// The prefab is loaded by RoomId from ROOM_PREFABS_PATH.
					Room roomToAdd = Instantiate(Resources.Load<Room>(ROOM_PREFABS_PATH + roomData.RoomId));

					m_Rooms.Add(roomToAdd);
					roomToAdd.transform.SetParent(transform);

					// The local transform is reset so every room starts at the floor origin before
					// OrganizeRooms moves it.
					roomToAdd.transform.localPosition = Vector3.zero;
					roomToAdd.transform.localEulerAngles = Vector3.zero;
					roomToAdd.transform.localScale = Vector3.one;

					roomToAdd.Init(roomData);

					if (m_OnRoomAddedDelegate != null)
					{
						m_OnRoomAddedDelegate(roomToAdd);
					}
				}
			}

			OrganizeRooms();

			// Detaching happens only after OrganizeRooms so a detached room keeps its snapped
			// position. This loop looks rooms up by id over all RoomDatas, skipping null entries
			// as above, and assumes ids are unique on the floor.
			for (int roomDataIndex = 0; roomDataIndex < m_FloorData.RoomDatas.Count; roomDataIndex++)
			{
				if (m_FloorData.RoomDatas[roomDataIndex] == null)
				{
					continue;
				}

				Room roomToAdd = GetRoom(m_FloorData.RoomDatas[roomDataIndex].RoomId);

				// Move out the room if needed
				if (m_FloorData.RoomDatas[roomDataIndex].DetachFromFloorAfterInit)
				{
					// Assigning Transform.parent keeps the world position, and the room stays in
					// m_Rooms for lookups and loading.
					roomToAdd.transform.parent = transform.parent;
				}
			}
		}
	}

	protected void LoadStaticContent()
	{
		if (!m_IsStaticContentLoaded)
		{
			m_IsStaticContentLoaded = true;

			for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
			{
				m_Rooms[roomIndex].LoadStaticContent();
			}
		}
		// Already loaded, simply refresh the grid spaces
		else
		{ 
			for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
			{
				// A repeat call rebuilds no content and only resets grid spaces.
				m_Rooms[roomIndex].ResetSurfacesGridSpaces();
			}
		}
		
	}

	protected void LoadThemedAndNonThemedContent()
	{
		if (!m_IsThemedAndNonThemedContentLoaded)
		{
			m_IsThemedAndNonThemedContentLoaded = true;

			for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
			{
				m_Rooms[roomIndex].LoadThemedAndNonThemedContent();
			}
		}
	}

	protected void LoadDraggableContent()
	{
		if (!m_IsDraggableContentLoaded)
		{
			m_IsDraggableContentLoaded = true;

			for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
			{
				m_Rooms[roomIndex].LoadDraggableContent();
			}
		}

		// Clear the cache for interactive information for this floor 
		GameServices.Instance.InteractiveObjectManagerService.ClearCachedResources();

		// Wait for the spawned objects before finishing the loading
		GameServices.Instance.InteractionManagerService.RegisterToDragBufferStatusNotification(ProcessActionOnObjectsSpawned);
	}

	/// <summary>
	/// Only spawnBuffer is inspected; the drag buffers are ignored.
	/// </summary>
	protected void ProcessActionOnObjectsSpawned(List<InteractionData> dragBeginBuffer, List<InteractionData> dragMovedBuffer, List<InteractionData> dragEndBuffer, List<InteractionData> spawnBuffer)
	{
		// Wait a limited number of frames for the spawn buffer to empty
		if (spawnBuffer.Count > 0 && m_InteractionManagerTimeOutCounter >= 0)
		{
			m_InteractionManagerTimeOutCounter--;
			return;
		}
		else if (m_InteractionManagerTimeOutCounter < 0)
		{
			// Reached only after the budget is spent. Loading then continues even though spawns
			// are still pending.
			Debug.LogError("[Floor] Interaction Manager timed out, bypassing the spawn buffer check and moving on with the loading.");
		}

		// Reset counter
		m_InteractionManagerTimeOutCounter = INTERACTION_MANAGER_TIME_OUT_COUNTER;

		// The objects have been spawned in from last frame, or no objects were spawned since the buffer was empty
		GameServices.Instance.InteractionManagerService.UnregisterToDragBufferStatusNotification(ProcessActionOnObjectsSpawned);

		// Clean up dirty rooms and objects
		TryCleanUpRooms();

		// Check to see if any rooms need to load dirty objects from a previous scene
		TryRestockRooms();

		// Clear the cache for interactive information for this floor 
		GameServices.Instance.InteractiveObjectManagerService.ClearCachedResources();

		// Clear the cache for object pools for this floor 
		GameServices.Instance.InteractiveObjectManagerService.ClearCleanObjectPool();

		TryTriggerLoadingCompleteCallback();
	}

	/// <summary>
	/// Runs before TryRestockRooms, so a room is cleaned before it is restocked.
	/// </summary>
	protected void TryCleanUpRooms()
	{
		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			if (m_Rooms[roomIndex].NeedCleanUp)
			{
				m_Rooms[roomIndex].CleanUpRoom();
			}
		}
	}

	protected void TryRestockRooms()
	{
		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			if (m_Rooms[roomIndex].NeedRestock)
			{
				m_Rooms[roomIndex].RestockRoom();
			}
		}
	}

	protected void InitializeRoomBoundObjects(bool isCurrentlySeenRoom = false)
	{
		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			m_Rooms[roomIndex].InitRoomBoundObjects(isCurrentlySeenRoom);
		}
	}

	/// <summary>
	/// The room with RoomIndex 0 keeps its position. For list A, B, C with B at index 0, C is
	/// snapped to B's right, then A to B's left. If no room has RoomIndex 0, all rooms stay at the
	/// floor origin.
	/// </summary>
	protected void OrganizeRooms()
	{
		int roomIndexAtCenter = CenterRoomIndexInList();

		// snap rooms
		if (roomIndexAtCenter != -1)
		{
			// snap rooms after the center one
			for (int roomIndex = roomIndexAtCenter + 1; roomIndex < m_Rooms.Count; roomIndex++)
			{
				SnapRoomAfter(m_Rooms[roomIndex], m_Rooms[roomIndex - 1]);
			}

			// snap rooms before the center one
			if (roomIndexAtCenter > 0)
			{
				for (int roomIndex = roomIndexAtCenter - 1; roomIndex >= 0; roomIndex--)
				{
					SnapRoomBefore(m_Rooms[roomIndex], m_Rooms[roomIndex + 1]);
				}
			}
		}
	}

	protected void SnapRoomAfter(Room roomToPlace, Room previousRoom)
	{
		Vector3 previousRoomRightLimit = previousRoom.RightLimitPosition;
		Vector3 roomToPlaceLeftLimit = roomToPlace.LeftLimitPosition;

		// The offset is the pivot's x distance from the left limit. For example, a pivot at 5 with
		// the left limit at 2 gives 3. With the previous right limit at 10, the pivot moves to 13.
		// The y and z values come from the previous room's limit, not its pivot.
		float distanceToMoveX = roomToPlace.transform.position.x - roomToPlaceLeftLimit.x;

		roomToPlace.transform.position = new Vector3(previousRoomRightLimit.x + distanceToMoveX, previousRoomRightLimit.y, previousRoomRightLimit.z);
	}

	protected void SnapRoomBefore(Room roomToPlace, Room previousRoom)
	{
		Vector3 previousRoomLeftLimit = previousRoom.LeftLimitPosition;
		Vector3 roomToPlaceRightLimit = roomToPlace.RightLimitPosition;

		// Mirror of SnapRoomAfter. For example, a pivot at 5 with the right limit at 9 gives 4,
		// and a previous left limit of -20 puts the pivot at -24.
		float distanceToMoveX = roomToPlaceRightLimit.x - roomToPlace.transform.position.x;

		roomToPlace.transform.position = new Vector3(previousRoomLeftLimit.x - distanceToMoveX, previousRoomLeftLimit.y, previousRoomLeftLimit.z);
	}
	
	/// <summary>
	/// Returns the list index of the first room whose RoomIndex is 0, or -1 if there is none.
	/// </summary>
	protected int CenterRoomIndexInList()
	{
		for (int roomIndex = 0; roomIndex < m_Rooms.Count; roomIndex++)
		{
			if (m_Rooms[roomIndex].RoomIndex == 0)
			{
				return roomIndex;
			}
		}

		return -1;
	}

	protected void TryTriggerLoadingCompleteCallback()
	{
		if (m_OnFloorLoadingCompleteCallback != null)
		{
			m_OnFloorLoadingCompleteCallback();
			// Cleared after the call, so each assigned callback fires at most once.
			m_OnFloorLoadingCompleteCallback = null;
		}
	}
}
