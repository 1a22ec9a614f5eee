using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for lists of raycast hits kept ordered from nearest to farthest, where an interaction
/// blocker can only be the last entry.
/// </summary>
public static class InteractionDataHelper
{
    /// <summary>
    /// If possible (the InteractionData is marked as a Blocker via IsInteractionBlockerRaycastData) 
    /// gets the Blocker InteractionData at the end of the given list and return it.
    /// Order matters, the InteractionDataList is sorted from the closest hit to the further hit to the raycast.
    /// </summary>
    public static InteractionData ExtractBlockerDataFromList(List<InteractionData> dataList)
    {
        InteractionData blockerData = null;
        if (dataList.Count > 0)
        {
            //if the last data is set as a interaction blocker, get it and remove it for future raycast check.
            InteractionData dataToCheck = dataList[dataList.Count - 1];
            // Only the last entry is checked, because InsertDataToList trims everything after the
            // first blocker, so a blocker can only sit at the end.
            if (dataToCheck.m_IsInteractionBlockerRaycastData == true)
            {
                blockerData = dataToCheck;
                dataList.Remove(blockerData);
            }
        }

        return blockerData;
    }

    /// <summary>
    /// Evaluates if the given InteractiveObject is included in the given InteractionDataList.
    /// </summary>  
    public static bool ContainsInteractiveObject(List<InteractionData> dataList, InteractiveObject targetObject)
    {
        int resultIndex = 0;
        return ContainsInteractiveObject(dataList, targetObject, out resultIndex);
    }
    
    /// <summary>
    /// Evaluates if the given InteractiveObject is included in the given InteractionDataList.
    /// </summary>
    public static bool ContainsInteractiveObject(List<InteractionData> dataList, InteractiveObject targetObject, out int resultIndex)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i] != null &&
                dataList[i].ReferencedGameObject != null &&
                dataList[i].ReferencedGameObject == targetObject.gameObject)
            {
                resultIndex = i;
                return true;
            }
        }

        resultIndex = -1;
        return false;
    }
    
    /// <summary>
    /// Tries to remove the InteractionData container the given InteractiveObject in the given InteractionDataList.
    /// </summary>
    public static void TryRemoveDataContainingInteractiveObject(List<InteractionData> dataList, InteractiveObject targetObject)
    {
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            if (dataList[i] != null && 
                dataList[i].ReferencedGameObject != null && 
                dataList[i].ReferencedGameObject == targetObject.gameObject)
            {
                dataList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Evaluates if the given InteractionData is included in the given InteractionDataList.
    /// </summary>
    public static bool ContainsData(List<InteractionData> dataList, InteractionData targetData, out int resultIndex)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            // Entries match on the referenced GameObject rather than the data instance, so two
            // hits on one object count as the same entry.
            if (dataList[i].ReferencedGameObject == targetData.ReferencedGameObject)
            {
                resultIndex = i; return true;
            }
        }

        resultIndex = -1;
        return false;
    }
   
    /// <summary>
    /// Evaluates if the given InteractionData is included in the given InteractionDataList.
    /// </summary>
    public static bool ContainsData(List<InteractionData> dataList, InteractionData targetData)
    {
        int resultIndex = 0;
        return ContainsData(dataList, targetData, out resultIndex);
    }

    /// <summary>
    /// Insert a given InteractionData at a correct location based on distance to the reference rayOrigin, insert it at the end of the list if not possible.
    /// </summary>
    public static void InsertDataToList(List<InteractionData> dataList, InteractionData targetData, Vector3 rayOrigin)
    {
        float dist = Vector3.Distance(rayOrigin, targetData.m_RaycastHit.point);
        bool inserted = false;

        for (int i = 0; i < dataList.Count; i++)
        {
            float otherDist = Vector3.Distance(rayOrigin, dataList[i].m_RaycastHit.point);
            // A strict less-than places the new hit after existing hits at equal distance, so ties
            // keep their arrival order.
            if (dist < otherDist)
            {
                dataList.Insert(i, targetData);
                inserted = true;
                break;
            }
        }

        if (inserted == false)
        {
            dataList.Add(targetData);
            inserted = true;
        }

        //clean up since not possible for the list to have more than one blocker at this point (first element should be closest to rayOrigin)
        for (int i = 0; i < dataList.Count; i++)
        {
            // Hits behind the first blocker are cut off; for example, with a blocker at index 1 in
            // a list of 4 entries, 2 entries are removed.
            if (dataList[i].m_IsInteractionBlockerRaycastData && i < dataList.Count - 1)
            {
                dataList.RemoveRange(i + 1, dataList.Count - 1 - i);
            }
        }
    }

    /// <summary>
    /// Tries to update the given InteractionData to the closest one towards the last touch index position.
    /// Meaning that we favor the last positions of the Touch but always found in the currently agregated InteractionDataLists.
    /// </summary>
    public static InteractionData UpdateRaycastDataTowardsTouch(InteractionData targetData, List<InteractionData> touchDataList, List<List<InteractionData>> inBetweenDataLists)
    {
        InteractionData result = targetData;
        int resultIndex = -1;

        if (ContainsData(touchDataList, targetData, out resultIndex))
        {
            result = touchDataList[resultIndex];
            return result;
        }
        else
        {
            // Newest lists are searched first, so the most recent matching hit replaces
            // targetData; targetData itself is returned when nothing matches.
            for (int i = inBetweenDataLists.Count - 1; i >= 0; i--)
            {
                List<InteractionData> iteratedDataList = inBetweenDataLists[i];
                if (ContainsData(iteratedDataList, targetData, out resultIndex))
                {
                    result = iteratedDataList[resultIndex];
                    return result;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Validates the InteractionData with all the InteractionData Aggregation in dataList.
    /// </summary>
    public static bool DataValidityCheck(InteractionData targetData, List<List<InteractionData>> dataList, float customMinNumberOfOccurence = -1f)
    {
        // By default half the lists, rounded down, are required: 5 lists need 2 occurrences.
        // Newest lists are scanned first, and scanning stops early once the threshold is reached.
        float minNumberOfOccurence = customMinNumberOfOccurence == -1f ? Mathf.Floor(dataList.Count / 2f) : customMinNumberOfOccurence;
        int resultIndex = -1;
        float occurenceCount = 0f;

        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            if (occurenceCount >= minNumberOfOccurence)
            {
                break;
            }

            List<InteractionData> iteratedDataList = dataList[i];
            if (ContainsData(iteratedDataList, targetData, out resultIndex))
            {
                occurenceCount++;
            }
        }

        // Returns true when the data is seen too rarely, that is, when it fails validation.
        return occurenceCount < minNumberOfOccurence;
    }

    public static void DisplayDebugMessage(List<InteractionData> resultInteractiveObjectDatas)
    {
    }
}
