/*
 * Carries a plant's type, current need and total adjusted lifetime, as built by
 * GrowthData.GeneratePlantStatsInfo, and ranks two such snapshots by urgency.
 */
using TelraTia.Configurations;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct PlantStatusInfo 
{
    /// <summary>
    /// Earlier entries are more urgent, and a need missing from the list ranks after all of them.
    /// </summary>
    private static readonly List<GameEnums.ePlantNeedsType> NEEDS_PRIORITY_LIST = new List<GameEnums.ePlantNeedsType>
    {
        GameEnums.ePlantNeedsType.HARVEST,
        GameEnums.ePlantNeedsType.WATER,
        GameEnums.ePlantNeedsType.NONE
    };

    private GameEnums.ePlantType m_PlantType;
    private GameEnums.ePlantNeedsType m_PlantNeeds;
    private TimeSpan m_TotalLifeTime;
    public PlantStatusInfo(GameEnums.ePlantType plantType, GameEnums.ePlantNeedsType plantNeeds, TimeSpan totalLifeTime)
    {
        m_PlantType = plantType;
        m_PlantNeeds = plantNeeds;
        m_TotalLifeTime = totalLifeTime;
    }

    public GameEnums.ePlantType PlantType { 
        get => m_PlantType;
    }

    public GameEnums.ePlantNeedsType PlantNeeds
    {
        get => m_PlantNeeds;
    }

    /// <summary>
    /// An empty plot never wins and always beats nothing but another empty plot's loss: any plant
    /// outranks it. Needs are compared by position in the list, and when both plants need harvest
    /// the one with the longer total lifetime wins, with a tie counting as more urgent. Any other
    /// tie returns false.
    /// </summary>
    public bool IsMoreUrgentThan(PlantStatusInfo other)
    {
        if (m_PlantType == GameEnums.ePlantType.NONE)
        {
            return false;
        }

        if (other.PlantType == GameEnums.ePlantType.NONE)
        {
            return true;
        }

        int myNeedIndexInList = NEEDS_PRIORITY_LIST.Contains(m_PlantNeeds) ? NEEDS_PRIORITY_LIST.IndexOf(m_PlantNeeds) : Int32.MaxValue;
        int otherNeedIndexInList = NEEDS_PRIORITY_LIST.Contains(other.PlantNeeds) ? NEEDS_PRIORITY_LIST.IndexOf(other.PlantNeeds) : Int32.MaxValue;

        if (myNeedIndexInList < otherNeedIndexInList)
        {
            return true;
        }

        if (myNeedIndexInList > otherNeedIndexInList)
        {
            return false;
        }

        if (m_PlantNeeds == GameEnums.ePlantNeedsType.HARVEST
            && other.PlantNeeds == GameEnums.ePlantNeedsType.HARVEST)
        {
            return m_TotalLifeTime >= other.m_TotalLifeTime;
        }

        return false;
    }
}
