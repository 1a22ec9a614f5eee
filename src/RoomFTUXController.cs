/*
 * Tracks per-room first-time tutorials: which are unfinished, which are running because their room
 * was entered, and a shared tap-hand hint they can use. Init registers every unfinished tutorial
 * in a room-id dictionary and subscribes to its room's change event. OnRoomChange then adds a
 * tutorial to the active list on entry and removes it on exit. A completing tutorial leaves both
 * collections and loses its room subscription, and the queries over the active list answer
 * questions about trays, voice-overs and tray items.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomFTUXController : MonoBehaviour
{
    [SerializeField] protected List<BaseRoomFTUX> m_RoomFTUXList;
    [SerializeField] protected TapHandHint        m_TapHandHint;

    /// <summary>
    /// Tutorials whose room has been entered and not yet exited or completed; OnRoomChange keeps it
    /// free of duplicates.
    /// </summary>
    protected List<BaseRoomFTUX>                  m_CurrentlyActiveRooms = new List<BaseRoomFTUX>();
    /// <summary>
    /// Holds only unfinished tutorials, keyed by room id; removal from here is what
    /// IsRoomFtuxCompleted and AreFTUXsFinished read as completion.
    /// </summary>
    protected Dictionary<string, BaseRoomFTUX>    m_RoomIdToRoomFTUXDictionary = new Dictionary<string, BaseRoomFTUX>();

    public bool IsFtuxActive { get { return m_CurrentlyActiveRooms.Count > 0; } }

    public bool AreFTUXsFinished {  get { return m_RoomIdToRoomFTUXDictionary.Count == 0; } }
    
    protected void OnDestroy()
    {
        if (m_CurrentlyActiveRooms != null)
        {
            m_CurrentlyActiveRooms.Clear();
            m_CurrentlyActiveRooms = null;
        }
        
        if (m_RoomIdToRoomFTUXDictionary != null)
        {
            m_RoomIdToRoomFTUXDictionary.Clear();
        }
    }

    /// <summary>
    /// Must run before room changes matter; until then the dictionary is empty, so every room reads
    /// as completed and AreFTUXsFinished is true.
    /// </summary>
    public void Init()
    {
        InitializeRooms();
    }

    public bool IsRoomFtuxCompleted(string roomId)
    {
        return !m_RoomIdToRoomFTUXDictionary.ContainsKey(roomId);
    }

    public void TriggerOnRoomChange(Room room, bool didEnterRoom)
    {
        OnRoomChange(room, didEnterRoom);
    }

    /// <summary>
    /// Concatenates every active tutorial's items without removing duplicates; with no active
    /// tutorial it returns an empty list.
    /// </summary>
    public List<string> GetItemsToShowForFTUXTray()
    {
        List<string> itemsToShow = new List<string>();

        // Merge list of items to show from all active ftux
        if (m_CurrentlyActiveRooms != null && m_CurrentlyActiveRooms.Count > 0)
        {
            for (int i = 0; i < m_CurrentlyActiveRooms.Count; i++)
            {
                if (m_CurrentlyActiveRooms[i] != null && m_CurrentlyActiveRooms[i].GetItemsToShowForFTUXTray() != null)
                {
                    itemsToShow.AddRange(m_CurrentlyActiveRooms[i].GetItemsToShowForFTUXTray());
                }
            }
        }

        return itemsToShow;
    }

    public void PlayTapHintOnTransform(Transform transform)
    {
        // Parenting the hint under the target makes it follow that transform; StopTapHint puts it
        // back under this controller.
        m_TapHandHint.transform.SetParent(transform);
        m_TapHandHint.StartAnimation();
    }

    public void PlayTapHintOnTransform(Transform transform, Vector3 positionOffset)
    {
        m_TapHandHint.transform.SetParent(transform);
        m_TapHandHint.StartAnimation(positionOffset);
    }

    public void StopTapHint()
    {
        m_TapHandHint.StopAnimation();
        m_TapHandHint.transform.SetParent(transform);
    }

    public bool IsRoomFTUXActive(string id)
    {
        for(int i = 0; i < m_CurrentlyActiveRooms.Count; ++i)
        {
            if(m_CurrentlyActiveRooms[i].RoomId.Equals(id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True as soon as any one active tutorial disallows voice-overs.
    /// </summary>
    public bool IsRoomFTUXDisablingVOs()
    {
        for(int i = 0; i < m_CurrentlyActiveRooms.Count; ++i)
        {
            if (m_CurrentlyActiveRooms[i].AllowFtuxVOs == false)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lets the room the camera is in count as entered without waiting for a room change event, for
    /// example right after Init.
    /// </summary>
    public void TriggerCurrentRoomEnter()
    {
        if (!GameServices.IsInstanceNull)
        {
            Room room = GameServices.Instance.HouseService.GetCurrentRoomByCameraPosition();

            if (room != null)
            {
                OnRoomChange(room, true);
            }
        }
    }
    
    public bool IsTrayInFtuxMode(GameEnums.eTrayType trayType)
    {
        return m_CurrentlyActiveRooms.Exists(r => r.FtuxTrayTypes.Contains(trayType));
    }

    protected void OnRoomChange(Room room, bool didEnterRoom)
    {
        if (room == null)
        {
            return;
        }

        BaseRoomFTUX baseRoomFTUX;
        // Rooms without an unfinished tutorial are ignored.
        if (m_RoomIdToRoomFTUXDictionary.TryGetValue(room.RoomData.RoomId, out baseRoomFTUX))
        {
            if (didEnterRoom)
            {
                // Entering again keeps a single entry in the active list, while OnRoomEnter is
                // still called on every entry.
                if (!m_CurrentlyActiveRooms.Contains(baseRoomFTUX))
                {
                    m_CurrentlyActiveRooms.Add(baseRoomFTUX);
                }

                baseRoomFTUX.OnRoomEnter();
            }
            else
            {
                baseRoomFTUX.OnRoomExit();
                RemoveFromCurrentlyActiveRooms(baseRoomFTUX);
            }
        }
    }

    /// <summary>
    /// Called through the tutorial's completion event; afterwards its room is missing from the
    /// dictionary, so IsRoomFtuxCompleted reports true and further room changes for it are ignored.
    /// </summary>
    protected void OnRoomFtuxCompleted(BaseRoomFTUX roomFtux)
    {        
        m_RoomIdToRoomFTUXDictionary.Remove(roomFtux.RoomId);
        RemoveFromCurrentlyActiveRooms(roomFtux);
        UnregisterRoomChangeCallback(roomFtux);
        m_RoomIdToRoomFTUXDictionary.Remove(roomFtux.RoomId);
    }

    protected void RemoveFromCurrentlyActiveRooms(BaseRoomFTUX roomFtux)
    {
        m_CurrentlyActiveRooms.Remove(roomFtux);

        // A queued app unlock sequence waits until no room tutorial is active; removing the last
        // active one starts it.
        if (m_CurrentlyActiveRooms.Count == 0 && GameServices.Instance.FTUXService.AppDeviceFtux.IsUnlockAppSequenceQueued)
        {
            GameServices.Instance.FTUXService.AppDeviceFtux.StartNewAppSequence();
        }
    }
    
    private void InitializeRooms()
    {
        for (int i = 0; i < m_RoomFTUXList.Count; i++)
        {
            BaseRoomFTUX roomFtux = m_RoomFTUXList[i];
            roomFtux.Init(this);

            // Completed tutorials are still initialized but get no subscriptions and no dictionary
            // entry; Dictionary.Add throws if two unfinished tutorials share a room id.
            if (!roomFtux.IsFtuxCompleted)
            {
                roomFtux.OnRoomFtuxCompleted += OnRoomFtuxCompleted;
                RegisterRoomChangeCallback(roomFtux);
                m_RoomIdToRoomFTUXDictionary.Add(roomFtux.RoomId, roomFtux);
            }
        }
    }

    private void RegisterRoomChangeCallback(BaseRoomFTUX roomFtux)
    {
        if (!GameServices.IsInstanceNull)
        {
            Room room = GameServices.Instance.HouseService.GetRoomById(roomFtux.RoomId);

            // With no matching room the tutorial receives no room change events and can only
            // become active through TriggerCurrentRoomEnter.
            if (room != null)
            {
                room.OnRoomChange += OnRoomChange;
            }
        }
    }

    private void UnregisterRoomChangeCallback(BaseRoomFTUX roomFtux)
    {
        if (!GameServices.IsInstanceNull)
        {
            Room room = GameServices.Instance.HouseService.GetRoomById(roomFtux.RoomId);

            if (room != null)
            {
                room.OnRoomChange -= OnRoomChange;
            }
        }
    }
}
