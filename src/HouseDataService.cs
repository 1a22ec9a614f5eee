#region Namespaces

using TelraTia.Extensions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#endregion


/// <summary>
/// Owns the list of floors. Once Init has run, the list is sorted by FloorIndex, and the room list
/// and restock cache are built from it.
/// </summary>
public class HouseDataService : MonoBehaviour
{
    #region Declarations

    // Serialized Fields
    [SerializeField] protected List<FloorData> m_FloorDatas = new List<FloorData>();

    
    protected List<string> m_AllRoomIds = new List<string>();
    protected Dictionary<string, Hashtable> m_RoomRestockDatas = new Dictionary<string, Hashtable>();

    #endregion

    #region Public Properties
    public List<FloorData> FloorDatas { get { return m_FloorDatas; } }
    /// <summary>
    /// These assume the list is non-empty and already sorted by VerifyIntegrity; an empty list
    /// throws here.
    /// </summary>
    public int MaxFloorIndex { get { return m_FloorDatas[m_FloorDatas.Count - 1].FloorIndex; } }
    public int MinFloorIndex { get { return m_FloorDatas[0].FloorIndex; } }
    public List<string> AllRoomIDs { get { return m_AllRoomIds; } }
    #endregion

    #region Public Methods

    /// <summary>
    /// Initialize stuff
    /// </summary>
    public void Init()
    {
        // Must run first because it sorts m_FloorDatas, and MinFloorIndex, MaxFloorIndex and
        // IsFloorIndexExist rely on that order.
        VerifyIntegrity();

        // Remove all rooms that should be excluded from the floors
        for (int i = 0; i < m_FloorDatas.Count; i++)
            m_FloorDatas[i].UpdateRoomDataListBasedEnabledFeatures();

        // Rooms for disabled features were removed above, so their ids are not cached and get no
        // restock data.
        CacheAllRoomIDs();
        LoadRoomRestockDatas();
    }

    /// <summary>
    /// Get a floor data for an index
    /// <para>It could return null</para>    
    /// </summary>
    /// <param name="index">Floor Index</param>
    /// <returns>Floor Data</returns>
    public FloorData GetFloorDataAtIndex(int index)
    {
        for (int i = 0; i < m_FloorDatas.Count; i++)
        {
            if (m_FloorDatas[i].FloorIndex == index)
                return m_FloorDatas[i];
        }
        
        // Returns null for an index that has no floor, even one inside the min/max range.
        return null;
    }

    /// <summary>
    /// Get floor data by roomId
    /// </summary>
    /// <param name="roomId">Room Id</param>
    /// <returns>Floor Data or null</returns>
    public FloorData GetFloorDataOfRoom(string roomId)
    {
        // Returns the first floor, in sorted order, that holds a room with this id.
        for (int i = 0; i < m_FloorDatas.Count; i++)
        {
            FloorData floorData = m_FloorDatas[i];
            RoomData roomData = floorData.GetRoomData(roomId);
            if (roomData != null)
                return floorData;
        }
        return null;
    }

    /// <summary>
    /// Check if FloorIndex is range (including out of range floorIndexToCheck)
    /// </summary>
    /// <param name="floorIndex">FloorIndex to check</param>
    /// <returns>If the floorData is range or not</returns>
    public bool IsFloorIndexExist(int floorIndex)
    {
        // If FloorIndex is in under the most left index or upper the most right index of the list
        if (floorIndex < m_FloorDatas[0].FloorIndex || floorIndex > m_FloorDatas[m_FloorDatas.Count - 1].FloorIndex)
            return false;

        // Checks bounds only. Because VerifyIntegrity requires gap-free indexes, every value in
        // range maps to a floor; for example, with floors -1..2, index 3 returns false. An empty
        // list throws.
        return true;
    }

    /// <summary>
    /// Get the stored Hashtable data for the given room
    /// </summary>
    public Hashtable GetRoomRestockingData(string roomId)
    {
        // Returns null for ids not cached, such as rooms removed for a disabled feature.
        if (m_RoomRestockDatas.ContainsKey(roomId))
            return m_RoomRestockDatas[roomId];
        else
            return null;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Same checks as FloorData.VerifyIntegrity, applied to floors. Rooms are verified only when
    /// the floors pass; otherwise only the floor error is logged.
    /// </summary>
    protected void VerifyIntegrity()
    {
        // Sort the floors
        m_FloorDatas = m_FloorDatas.OrderBy(o => o.FloorIndex).ToList();

        // If there are no index duplicates
        if (!DoesFloorsContainsIndexDuplicates())
        {
            // Find floor with 0 index
            var centerFloorIndexInList = CenterFloorIndexInList();
            // -1 means no floor has index 0.
            if (centerFloorIndexInList != -1)
            {
                // If there isn't any skip in index
                if (!AreFloorIndexSkipDetected(centerFloorIndexInList))
                {
                    // Rooms are dependent on floor for their indexing so we need to loop through the floors to check the rooms AFTER we have verified the floor.
                    for (int i = 0; i < m_FloorDatas.Count; i++)
                        m_FloorDatas[i].VerifyIntegrity();
                }
                else
                    Debug.LogError("There is a FloorIndex skip in the house. Can't build the House.");
            }
            else
                Debug.LogError("There are no floor with the index 0 in the house. Can't build the House.");
        }
        else
            Debug.LogError("There are more than 1 floor with the same FloorIndex. Can't build the House.");
    }

    /// <summary>
    /// Check if the list contains more than 1 floor with the same floorIndex
    /// </summary>
    /// <returns>If duplicates are found</returns>
    protected bool DoesFloorsContainsIndexDuplicates()
    {
        List<int> indexList = new List<int>();
        for (int i = 0; i < m_FloorDatas.Count; i++)
        {
            // If the floorIndex already exist
            if (indexList.Contains(m_FloorDatas[i].FloorIndex))
                return true;

            indexList.Add(m_FloorDatas[i].FloorIndex);
        }

        return false;
    }

    /// <summary>
    /// Get the index in the lis of the floor with a 0 index 
    /// </summary>
    protected int CenterFloorIndexInList()
    {
        for (int i = 0; i < m_FloorDatas.Count; i++)
        {
            if(m_FloorDatas[i].FloorIndex == 0)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Check for any range in the index of the floors of the list above or underneath from the center floor.
    /// </summary>
    /// <param name="centerRoomIndexInList">Index of the list center floor</param>
    /// <returns>If range detected</returns>
    protected bool AreFloorIndexSkipDetected(int centerRoomIndexInList)
    {
        // Same gap check as the rooms: upwards 0,1,2... from the 0 floor, downwards -1,-2,...; for
        // example, floors -2,0,1 fail.
        int index = 0;
        // Iterate most right
        for (int i = centerRoomIndexInList; i < m_FloorDatas.Count; i++)
        {
            // If the index doesn't follow, a skip is detected
            if (m_FloorDatas[i].FloorIndex != index)
                return true;

            index++;
        }

        if (centerRoomIndexInList > 0)
        {
            index = -1;
            // Iterate most left
            for(int i = centerRoomIndexInList - 1; i >= 0; i--)
            {
                // If the index doesn't follow, a skip is detected
                if (m_FloorDatas[i].FloorIndex != index)
                    return true;

                index--;
            }
        }

        return false;
    }

    /// <summary>
    /// Cache all room ids from the house
    /// </summary>
    protected void CacheAllRoomIDs()
    {
        // Cleared first so calling Init again does not pile up ids. AddUniqueOnly keeps one entry
        // per id even if a room id repeats across floors.
        m_AllRoomIds.Clear();

        for (int i = 0; i < m_FloorDatas.Count; i++)
        {
            FloorData fd = m_FloorDatas[i];
            for (int j = 0; j < fd.RoomDatas.Count; j++)
            {
                RoomData rd = fd.RoomDatas[j];
                m_AllRoomIds.AddUniqueOnly(rd.RoomId);
            }
        }
    }

    /// <summary>
    /// Load all the items data from all the rooms from the house and assign them in the dictionary
    /// </summary>
    protected void LoadRoomRestockDatas()
    {
        m_RoomRestockDatas.Clear();
        // One save load per room id. The stored value may be whatever the save service returns,
        // including null.
        for (int i = 0; i < m_AllRoomIds.Count; i++)
        {
            string roomID = m_AllRoomIds[i];
            m_RoomRestockDatas[roomID] = ApplicationServices.Instance.SaveManagerService.LoadRestockingRoomData(roomID);
        }
    }
    #endregion
}
