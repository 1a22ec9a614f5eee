#region Namespaces

using TelraTia.Extensions;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
#endregion
using static GameConstants;
using static GameEnums;

/// <summary>
/// Holds one floor's rooms and position. Room indexes must run without gaps outward from a room
/// with index 0, negative indexes on one side and positive on the other.
/// </summary>
public class FloorData : MonoBehaviour
{
    #region Declarations

    // Serialized Fields
    [SerializeField] protected int m_FloorIndex;
    [SerializeField] protected eFloor m_FloorType;
    [SerializeField] protected int m_HeightAboveGroundLevel;
    [SerializeField] protected int m_HeightUnderGroundLevel;

    [SerializeField] protected List<RoomData> m_RoomDatas = new List<RoomData>();
    #endregion

    #region Public Properties
    public int FloorIndex { get { return m_FloorIndex; } }
    public eFloor FloorType { get { return m_FloorType; } }
    public List<RoomData> RoomDatas { get { return m_RoomDatas; } }
    public int HeightAboveGroundLevel { get { return m_HeightAboveGroundLevel; } }
    public int HeightUnderGroundLevel { get { return m_HeightUnderGroundLevel; } }
    #endregion

    #region Public Methods
    /// <summary>
    /// Update the RoomDatas list depending on the features enabled and a room skip detection.
    /// </summary>
    public void UpdateRoomDataListBasedEnabledFeatures()
    {
        // Iterate all the features and removed all the excluded by platform rooms from the list.
        foreach (KeyValuePair<FeatureByPlatformService.eFeatureType, List<string>> platformFeaturePair in HouseInfo.ROOM_IDS_BY_FEATURE)
        {
            // Rooms are removed only when the feature is fully DISABLED; any other state keeps
            // them.
            if (ApplicationServices.Instance.FeatureByPlatformService.GetFeatureState(platformFeaturePair.Key) == FeatureByPlatformService.eFeatureState.DISABLED)
            {
                // Walks backwards so RemoveAt does not shift the rooms still to be checked.
                for (int i = m_RoomDatas.Count - 1; i >= 0; i--)
                    if (platformFeaturePair.Value.Contains(m_RoomDatas[i].RoomId))
                        m_RoomDatas.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Get a room data by Id
    /// </summary>
    /// <param name="roomId">Room Id</param>
    /// <returns>The first room that match the id or null</returns>
    public RoomData GetRoomData(string roomId)
    {
        // Linear scan; if two rooms share an id, the earlier one in list order wins.
        for (int i = 0; i < m_RoomDatas.Count; i++)
        {
            if (m_RoomDatas[i].RoomId == roomId)
                return m_RoomDatas[i];
        }
        return null;
    }

    /// <summary>
    /// Sorts the rooms by RoomIndex, then checks for duplicates, a 0 room and gaps, in that order.
    /// It only logs errors and never throws, so a bad floor still loads.
    /// </summary>
    public void VerifyIntegrity()
    {
        // Sort the rooms
        m_RoomDatas = m_RoomDatas.OrderBy(o => o.RoomIndex).ToList();

        // If there are no index duplicates
        if (!DoesRoomListContainsIndexDuplicates())
        {
            // Find room with 0 index
            var centerRoomIndexInList = CenterRoomIndexInList();
            // -1 means no room has index 0. Because the list is sorted, the position of 0 splits
            // it into negative and positive sides.
            if (centerRoomIndexInList != -1)
            {
                // If there is a skip in index
                if (AreRoomIndexSkipDetected(centerRoomIndexInList))
                    Debug.LogError("There is a RoomIndex skip on this Floor. Can't build the floor at the index: " + m_FloorIndex);
            }
            else
                Debug.LogError("There are no room with the index 0 on this Floor. Can't build the floor at the index: " + m_FloorIndex);
        }
        else
            Debug.LogError("There are more than 1 room with the same RoomIndex. Can't build the floor at the index: " + m_FloorIndex);
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Check if the list contains more than 1 room with the same RoomIndex
    /// </summary>
    /// <returns>If duplicates are found</returns>
    protected bool DoesRoomListContainsIndexDuplicates()
    {
        // Checking with Contains makes this quadratic, which only matters for large room counts.
        List<int> indexList = new List<int>();

        for (int i = 0; i < m_RoomDatas.Count; i++)
        {
            // If the roomIndex already exist
            if (indexList.Contains(m_RoomDatas[i].RoomIndex))
                return true;

            indexList.Add(m_RoomDatas[i].RoomIndex);
        }

        return false;
    }

    /// <summary>
    /// Get the index in the lis of the room with a 0 index 
    /// </summary>
    protected int CenterRoomIndexInList()
    {
        for (int i = 0; i < m_RoomDatas.Count; i++)
        {
            if (m_RoomDatas[i].RoomIndex == 0)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Check for any range in the index of the rooms of the list above or underneath from the center room.
    /// </summary>
    /// <param name="centerRoomIndexInList">Index of the center room</param>
    /// <returns>If range detected</returns>
    protected bool AreRoomIndexSkipDetected(int centerRoomIndexInList)
    {
        // Expects the list to be sorted ascending. From the 0 room rightwards the indexes must be
        // 0,1,2...; for example, indexes 0,1,3 fail at 3.
        int index = 0;
        // Iterate most right
        for (int i = centerRoomIndexInList; i < m_RoomDatas.Count; i++)
        {
            // If the index doesn't follow, a skip is detected
            if (m_RoomDatas[i].RoomIndex != index)
                return true;

            index++;
        }

        if (centerRoomIndexInList > 0)
        {
            // Leftwards from the 0 room the indexes must be -1,-2,...; for example, sorted indexes
            // -3,-1,0 fail because -3 is met where -2 is expected.
            index = -1;
            // Iterate most left
            for (int i = centerRoomIndexInList - 1; i >= 0; i--)
            {
                // If the index doesn't follow, a skip is detected
                if (m_RoomDatas[i].RoomIndex != index)
                    return true;

                index--;
            }
        }

        return false;
    }
    #endregion
}
