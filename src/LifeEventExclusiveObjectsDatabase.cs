/*
 * Holds the objects that can be won only through specific life events. The constructor calls two
 * virtual hooks, so subclass overrides fill both lists before any subclass constructor body runs.
 * TryUnlockEventObjectCollection saves true under a key built from the first listed event, but
 * only when the active event is in the list. TryAddExclusiveObjectsToWinnableObjectList loads that
 * flag, defaulting to false, and appends the exclusive objects once it is set.
 */
using System.Collections.Generic;
using UnityEngine;

using Pelsavia.LifeEvents;

public class LifeEventExclusiveObjectsDatabase
{
    private const string WINNABLE_OBJECTS_UNLOCK_KEY = "WINNABLE_OBJECTS_UNLOCK_KEY";
    protected List<LifeEvent.LifeEventID> m_LifeEvents = new List<LifeEvent.LifeEventID>();
    protected List<WinnableObject> m_LifeEventExclusiveWinnableObjectList = new List<WinnableObject>();

    public LifeEventExclusiveObjectsDatabase()
    {
        InitializeLifeEventList();
        CreateExclusiveWinnableObjectManagerList();
    }

    string UniqueSaveKey
    {
        get
        {
            // Example: a first life event X gives the key WINNABLE_OBJECTS_UNLOCK_KEY_X. With no
            // events the key is an empty string.
            if (m_LifeEvents.Count >= 1)
                return (WINNABLE_OBJECTS_UNLOCK_KEY + "_" + m_LifeEvents[0]);
            else
                return string.Empty;
        }
    }

    public void TryUnlockEventObjectCollection()
    {
        if (m_LifeEvents.Contains(ApplicationServices.Instance.LifeEventService.ActiveLifeEventID))
        {
            bool isLocked = true;
            if (!SaveManager.IsInstanceNull)
                SaveManager.Instance.Save(UniqueSaveKey, isLocked);
        }
    }

    public void TryAddExclusiveObjectsToWinnableObjectList(List<WinnableObject> totalWinnableObjectList)
    {
        if (!SaveManager.IsInstanceNull)
        {
            bool exclusiveObjectsAreUnlocked = SaveManager.Instance.Load(UniqueSaveKey, false);
            if(exclusiveObjectsAreUnlocked)
            {
                for (int j = 0; j < m_LifeEventExclusiveWinnableObjectList.Count;j++)
                {
                    // Objects already in the list are skipped, so repeated calls add each
                    // exclusive object at most once.
                    if (totalWinnableObjectList.Contains(m_LifeEventExclusiveWinnableObjectList[j]))
                        continue;
                    else
                        totalWinnableObjectList.Add(m_LifeEventExclusiveWinnableObjectList[j]);
                }
            }
        }
    }

    protected virtual void InitializeLifeEventList() {}
    protected virtual void CreateExclusiveWinnableObjectManagerList() {}
}
