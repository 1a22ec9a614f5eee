using static GameEnums;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Service for handling all the restocking logic and game flow
/// </summary>
public class RestockingService : MonoBehaviour
{
    // Event fire when restocking started and still happening
    public event Action OnRestockingStarted
    {
        // Removing before adding keeps each handler subscribed at most once, so repeated
        // subscriptions never make it fire twice per restock.
        add
        {
            m_OnRestockingStarted -= value;
            m_OnRestockingStarted += value;
        }

        remove
        {
            m_OnRestockingStarted -= value;
        }
    }

    /// <summary>
    /// Receivers are grouped by room id so a room's win cleanup only walks that room's components.
    /// </summary>
    private Dictionary<string, List<BaseInteractiveComponent>> m_RestockableReceiverComponents = new Dictionary<string, List<BaseInteractiveComponent>>();
    private List<InteractiveObject> m_ObjectsToSpawn = new List<InteractiveObject>(PRE_ALLOCATED_LIST_SIZE);
    private List<InteractiveObject> m_RestockableObjects = new List<InteractiveObject>();
    private Action m_OnRestockingStarted = null;
    private int m_FoodObjectCounter = 0;
    /// <summary>
    /// Runs the post-floor pause; it only fires once Init has hooked its done callback.
    /// </summary>
    private Timer m_PostFloorRestockingDoneTimer = new Timer(POST_FLOOR_CLEAN_UP_WAIT_TIMER, false);
    private CleanUpRestockingData m_CurrentCleanUpRestockingData = null;

    // Const:
    private const int PRE_ALLOCATED_LIST_SIZE = 15;
    /// <summary>
    /// Ten or fewer registered food objects counts as low stock: a count of 10 shows the hint, 11
    /// does not.
    /// </summary>
    private const int SHOULD_RESTOCK_FOOD_MIN_NUMBER = 10;
    private const float POST_FLOOR_CLEAN_UP_WAIT_TIMER = 2f;
    /// <summary>
    /// Delays the truck sound so it starts after the restock transition intro has begun.
    /// </summary>
    private const float TRUCK_TRANSITION_SFX_DELAY = 2.5f;

    #region MonoBehaviour Functions

    /// <summary>
    /// MonoBehaviours function that gets called every frame
    /// </summary>
    private void Update()
    {
        // The timer only advances when this is ticked, so it stops while this component is
        // disabled.
        m_PostFloorRestockingDoneTimer.Update();
    }

    /// <summary>
    /// Called when this MonoBehaviour is destroyed
    /// </summary>
    private void OnDestroy()
    {
        // Passing true also nulls the lists, so no register or restock call may reach this object
        // after it is destroyed.
        CleanUp(true);

        // The truck loop can still be playing if the object dies before the loading intro
        // finishes.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying("RestockingTruckSFX"))
        {
            AudioManager.Instance.StopLoopingSFX("RestockingTruckSFX", true);
        }
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Inits the RestockingService instance
    /// </summary>
    public void Init()
    {
        m_RestockableObjects.Clear();

        m_PostFloorRestockingDoneTimer.IsHandlingPauseManager = true;
        // Unsubscribing first keeps repeated Init calls from stacking the done handler.
        m_PostFloorRestockingDoneTimer.m_OnDone -= ProcessPostFloorRestockingWaitTimeDone;
        m_PostFloorRestockingDoneTimer.m_OnDone += ProcessPostFloorRestockingWaitTimeDone;
    }

    /// <summary>
    /// Called when to clean up the possible loaded data and references
    /// </summary>
    public void CleanUp(bool deleteDataReferences = false)
    {
        // Inner lists are cleared before the dictionary so lists still held elsewhere are emptied
        // too.
        foreach (KeyValuePair<string, List<BaseInteractiveComponent>> pairsData in m_RestockableReceiverComponents)
        {
            pairsData.Value.Clear();
        }

        m_RestockableReceiverComponents.Clear();
        m_ObjectsToSpawn.Clear();
        m_RestockableObjects.Clear();

        if (deleteDataReferences)
        {
            m_RestockableReceiverComponents = null;
            m_ObjectsToSpawn = null;
            m_RestockableObjects = null;
        }

        // Drops every OnRestockingStarted subscriber; they must subscribe again after a CleanUp.
        m_OnRestockingStarted = null;

        if(m_PostFloorRestockingDoneTimer != null)
        {
            m_PostFloorRestockingDoneTimer.Stop();
            // Clears the done callback, so Init must run again before the timer can end a restock.
            m_PostFloorRestockingDoneTimer.m_OnDone = null;
        }
    }

    /// <summary>
    /// Registers the restockable receivercomponent for the house restocking process
    /// </summary>
    public void RegisterRestockableReceiverComponent(BaseInteractiveComponent interactiveComponent, string roomId)
    {
        // Rooms get their list when the first receiver registers; unregistering never removes the
        // key.
        if (!m_RestockableReceiverComponents.ContainsKey(roomId))
        {
            m_RestockableReceiverComponents.Add(roomId, new List<BaseInteractiveComponent>(PRE_ALLOCATED_LIST_SIZE));
        }

        // No duplicate check here, so registering the same component twice makes it appear twice.
        m_RestockableReceiverComponents[roomId].Add(interactiveComponent);
    }

    /// <summary>
    /// Unregisters the restockable receivercomponent for the house restocking process
    /// </summary>
    public void UnRegisterRestockableReceiverComponent(BaseInteractiveComponent interactiveComponent, string roomId)
    {
        // Unknown room ids are ignored rather than throwing.
        if (m_RestockableReceiverComponents.ContainsKey(roomId))
        {
            m_RestockableReceiverComponents[roomId].Remove(interactiveComponent);
        }
    }

    /// <summary>
    /// Called to cleanup winnable objects after win from restockable receiver components
    /// </summary>
    public void CleanWinnableItemsFromRestockableReceiverComponents(string roomId)
    {
        if (m_RestockableReceiverComponents.ContainsKey(roomId))
        {
            List<BaseInteractiveComponent> interactiveComponents = m_RestockableReceiverComponents[roomId];

            for (int i = 0; i < interactiveComponents.Count; i++)
            {
                List<InteractiveObject> childInteractiveObjects = InteractiveObjectHelper.GetAllChildInteractiveObjects(interactiveComponents[i].InteractiveObject, false);

                // Walks backwards because StartDestruction may take the object out of this list.
                for (int j = childInteractiveObjects.Count - 1; j >= 0; j--)
                {
                    string formattedObjectName = childInteractiveObjects[j].CachedFormattedName;
                    bool isUnwinnableObject = GameConstants.RestockingInfo.NON_RESTOCKABLE_OBJECT_NAMES.Contains(formattedObjectName);

                    // Only limited winnables are destroyed, and names on the non-restockable list
                    // are kept even when limited.
                    if (childInteractiveObjects[j].IsLimitedWinnableObject && !isUnwinnableObject)
                    {
                        childInteractiveObjects[j].StartDestruction(false);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Called when the cleanup is needed to be triggered for the house
    /// </summary>
    public void TriggerHouseCleanUp()
    {
        // Does nothing unless IsGameSceneIdle reports true.
        if (!FlowController.IsGameSceneIdle())
        {
            return;
        }

        var cleanUpData = RestockingServiceDatas.CLEAN_UP_DATA;
        var levelVariables = new Dictionary<string, object>();

        Action confirmationPopupConfirmActionKey = () =>
        {
            TriggerHouseCleanUpRestockingFlow(cleanUpData);
        };

        // The first-time flag is cleared as soon as the popup opens, so the longer sequence plays
        // once even if the player cancels.
        if (SaveManager.Instance.Load<bool>("IS_FIRST_TIME_SHOWING_CLEANUP", true))
        {
            levelVariables.Add(ConfirmationPopupView.CONFIRMATION_POPUP_OPEN_VOS, "CLEANUP_ACQUIRED_SEQUENCE");

            // Persisted right away, so the intro voice-over never repeats in a later session.
            SaveManager.Instance.Save("IS_FIRST_TIME_SHOWING_CLEANUP", false);
        }
        else
        {
            levelVariables.Add(ConfirmationPopupView.CONFIRMATION_POPUP_OPEN_VOS, "CLEANUP_CONFIRMATION");
        }

        levelVariables.Add(ConfirmationPopupView.CONFIRMATION_POPUP_CONFIRM_ACTION_KEY, confirmationPopupConfirmActionKey);
        levelVariables.Add(ConfirmationPopupView.CONFIRMATION_POPUP_FROM, "FromCleanup");
        FlowManager.Instance.TriggerAction("GO_TO_CONFIRMATION_POPUP", levelVariables, null, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Called when the house restocking is needed to be triggered
    /// </summary>
    public void TriggerHouseRestocking()
    {
        // Same gate as cleanup: no popup unless IsGameSceneIdle reports true.
        if (!FlowController.IsGameSceneIdle())
        {
            return;
        }
         
        CleanUpRestockingData restockData = RestockingServiceDatas.RESTOCK_DATA;
        Dictionary<string, object> levelVariables = new Dictionary<string, object>();

        Action confirmationPopupConfirmActionKey = () =>
        {
            TriggerHouseCleanUpRestockingFlow(restockData);
        };

        // The first-time flag is cleared on opening, not on confirm, as with cleanup.
        if (SaveManager.Instance.Load<bool>("IS_FIRST_TIME_SHOWING_RESTOCK", true))
        {
            levelVariables.Add(ConfirmationPopupView.CONFIRMATION_POPUP_OPEN_VOS, "GROCERIES_ACQUIRED_SEQUENCE");

            SaveManager.Instance.Save("IS_FIRST_TIME_SHOWING_RESTOCK", false);
        }
        else
        {
            levelVariables.Add(ConfirmationPopupView.CONFIRMATION_POPUP_OPEN_VOS, "GROCERIES_CONFIRMATION");
        }

        levelVariables.Add(ConfirmationPopupView.CONFIRMATION_POPUP_CONFIRM_ACTION_KEY, confirmationPopupConfirmActionKey);
        levelVariables.Add(ConfirmationPopupView.CONFIRMATION_POPUP_FROM, "FromRestock");
        FlowManager.Instance.TriggerAction("GO_TO_CONFIRMATION_POPUP", levelVariables, null, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Sets the start data for all the rooms regarding their clean up and
    /// restocking time and method to start the clean up - restock process
    /// </summary>
    public void TriggerHouseCleanUpRestockingFlow(CleanUpRestockingData cleanUpRestockingData)
    {
        // Kept for StartRestockingProcess, which runs later once the loading intro is done.
        m_CurrentCleanUpRestockingData = cleanUpRestockingData;

        // Listeners hear about the start before any room data or touch state changes.
        m_OnRestockingStarted.SafeInvoke();

        // We need to set each floor with the clean up or restock data.
        // This will only set the floors that cleaning up today and ignore
        // the once that not cleaning up today, setting their timers to expired
        GameServices.Instance.HouseService.SetRoomsCleanUpRestockData(cleanUpRestockingData);

        // Cancel all touches and prevent any more touches until 
        // the restocking is done
        SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        // Touch handling is switched off here and only ProcessPostFloorRestockingWaitTimeDone
        // turns IsIgnoringTouches back off.
        FlowManager.Instance.IsIgnoringTouches = true;
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;

        // This is a one-shot handler that removes itself when it fires; triggering twice before
        // then runs the process twice.
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone += TriggerCleanUpRestockingOnLoadingScreenIntroDone;
        

        // Matches by reference, so only the shared RESTOCK_DATA and CLEAN_UP_DATA instances pick a
        // transition style.
        bool isRestocking = cleanUpRestockingData == RestockingServiceDatas.RESTOCK_DATA;
        bool isCleanUp = cleanUpRestockingData == RestockingServiceDatas.CLEAN_UP_DATA;
        ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionIntro(isRestocking: isRestocking, isCleanup: isCleanUp);

        // Any data other than RESTOCK_DATA uses the cleanup tablet voice-over.
        string tabletVO = cleanUpRestockingData == RestockingServiceDatas.RESTOCK_DATA ? "RESTOCKING_TABLET_SUPPLIES" : "RESTOCKING_TABLET_CLEANUP";
        VOController.PlayVoiceOver(tabletVO, null, 30f, string.Empty);

        // SFX
        if (cleanUpRestockingData == RestockingServiceDatas.RESTOCK_DATA)
        {
            // Custom data that matches neither shared instance plays no transition sound.
            AudioManager.Instance.PlaySFX("BDH_UI_TruckTransition", delaySec: TRUCK_TRANSITION_SFX_DELAY);
        }
        else if (cleanUpRestockingData == RestockingServiceDatas.CLEAN_UP_DATA)
        {
            AudioManager.Instance.PlaySFX("BDH_UI_CleanupTransition");
        }
    }

    /// <summary>
    /// Called when restock is required for a specific room, 
    /// it will create and place all the restocking interactive objects for this room.
    /// </summary>
    public void RestockRoom(Room room, List<eTrayType> trayTypesToRestock, bool restockNonWinnableObjects)
    {
        // get the restocking data of this room
        Hashtable objectsToRestockTypeHashTable        = ApplicationServices.Instance.HouseDataService.GetRoomRestockingData(room.RoomData.RoomId);
        // Fails with a null reference if the room's restock data has no DraggableObjectLists
        // table.
        Hashtable allDraggableObjectsDataForRestocking = objectsToRestockTypeHashTable["DraggableObjectLists"] as Hashtable;

        foreach (DictionaryEntry draggableObject in allDraggableObjectsDataForRestocking)
        {
            Hashtable objectSaveData = draggableObject.Value as Hashtable;

            // Each entry needs FormattedName; a missing key throws here.
            string objectFormattedName = objectSaveData["FormattedName"].ToString();

            //confirm to only load restockable objects based on tray type
            if (IsObjectRestockable(objectFormattedName, trayTypesToRestock, restockNonWinnableObjects))
            {
                //load the interactive object
                InteractiveObject loadedObject = LoadObject(objectFormattedName, objectSaveData);

                // Objects that cannot be pooled or loaded are skipped without stopping the room.
                if (loadedObject != null)
                {
                    //place interactive object
                    PlaceObject(loadedObject, objectSaveData, room);

                    //update item performance data
                    loadedObject.UpdateItemPerformaceVariables(objectSaveData);

                    // Runs after placement and performance data, so Initialize sees the final
                    // position and values.
                    loadedObject.Initialize();

                    //cache the interactive object for the clean up spawning phase
                    m_ObjectsToSpawn.Add(loadedObject);
                }
            }
        }

        //clean up spawning phase
        SpawnRestockedObjects();
    }

    /// <summary>
    /// Controls the restocking logic for when the food should be restocked
    /// </summary>
    public bool ShouldPlayRestockHint()
    {
        // Destroyed Unity objects compare equal to null and are pruned before counting.
        CheckFoodRestockableListIntegrity();

        m_FoodObjectCounter = m_RestockableObjects.Count;

        if (m_FoodObjectCounter <= SHOULD_RESTOCK_FOOD_MIN_NUMBER)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Registers the interactive object for the food restockinh process
    /// </summary>
    public void RegisterRestockableObject(InteractiveObject interactiveObject)
    {
        // Only food or origami tap spawners are tracked, and each object is kept once.
        if (IsObjectFoodRestockable(interactiveObject))
        {
            if (!m_RestockableObjects.Contains(interactiveObject))
            {
                m_RestockableObjects.Add(interactiveObject);
            }
        }
    }

    /// <summary>
    /// UnRegisters the interactive object for the food restockinh process
    /// </summary>
    public void UnregisterRestockableObject(InteractiveObject interactiveObject)
    {
        if (IsObjectFoodRestockable(interactiveObject))
        {
            m_RestockableObjects.Remove(interactiveObject);
        }
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Confirms if the given object name does not exist in the tray types to restock that were given
    /// </summary>
    private bool IsObjectRestockable(string formatteObjectdName, List<eTrayType> trayTypesToRestock, bool restockNonWinnableObjects)
    {
        // A null winnable means the object is not a winnable item, not a lookup failure.
        WinnableObject winnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(formatteObjectdName);

        // by tray type check if this object is restockable
        if (winnableObject != null && !trayTypesToRestock.Contains(winnableObject.TrayType))
        {
            // Winnables whose tray is not being restocked are skipped.
            return false;
        }

        // object name should not be validator for restocking service
        if (GameConstants.RestockingInfo.NON_RESTOCKABLE_OBJECT_NAMES.Contains(formatteObjectdName))
        {
            return false;
        }

        // Non-winnables are restocked only when the data allows it.
        if(winnableObject == null && !restockNonWinnableObjects)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Called to spawn all restock objects
    /// </summary>
    private void SpawnRestockedObjects()
    {
        for (int i = 0; i < m_ObjectsToSpawn.Count; i++)
        {
            // -1 is passed as the animation duration for restock spawns.
            m_ObjectsToSpawn[i].Spawn();
        }

        m_ObjectsToSpawn.Clear();
    }

    /// <summary>
    /// Called to load interactive object for restocking
    /// </summary>
    private InteractiveObject LoadObject(string objectFormattedName, Hashtable objectSaveData)
    {
        // Pooled clean objects are reused first and are not reloaded from save data.
        InteractiveObject loadedObject = GameServices.Instance.InteractiveObjectManagerService.TryGetObjectFromCleanObjectPool(objectFormattedName);

        if (loadedObject == null)
        {
            // Needs PrefabPath in the save data when the pool has nothing.
            string pathToLoad = objectSaveData["PrefabPath"].ToString();
            loadedObject      = GameServices.Instance.InteractiveObjectManagerService.LoadInteractiveObject(pathToLoad);

            if (loadedObject != null)
            {
                // Only freshly loaded prefabs get Load; pooled objects keep the state they had.
                loadedObject.Load(objectSaveData);
            }
        }

        return loadedObject;
    }

    /// <summary>
    /// Called to place the interactive object that was loaded at his relative position in the room
    /// </summary>
    private void PlaceObject(InteractiveObject loadedObject, Hashtable objectSaveData, Room roomToLoadAt)
    {
        // set object to the view container
        loadedObject.transform.parent = FlowManager.Instance.CurrentView.transform;

        // get object position
        Vector3 objectPosition = Vector3.zero;

        if (objectSaveData.ContainsKey("ObjectRelativePosition"))
        {
            // A relative position is offset by the room anchor, e.g. (1,0,2) with anchor (10,0,0)
            // gives (11,0,2).
            objectPosition = SerializationHelper.DeSerializeVector3(objectSaveData["ObjectRelativePosition"]) + roomToLoadAt.RoomAnchor.position;
        }
        else
        {
            Debug.LogError(loadedObject.name + " position is loaded in absolute position");
            // Older saves without a relative position fall back to world coordinates and log an
            // error.
            objectPosition = SerializationHelper.DeSerializeVector3(objectSaveData["ObjectPosition"]);
        }

        loadedObject.transform.position = objectPosition;
    }

    /// <summary>
    /// Called when the loading screen did its intro and it is time to start the clean up, restock process
    /// </summary>
    private void TriggerCleanUpRestockingOnLoadingScreenIntroDone()
    {
        // Unsubscribes first so the handler runs only once per trigger.
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone -= TriggerCleanUpRestockingOnLoadingScreenIntroDone;

        StartRestockingProcess();

        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLoopingSFX("RestockingTruckSFX", forceStop: true);
        }
    }

    /// <summary>
    /// Starts the clean up, restocking process for all the rooms that are needed based on the cast data
    /// </summary>
    private void StartRestockingProcess()
    {
        //clean utensils data
        GameServices.Instance.ElevatorService.ClearForRestock();

        //clean characters
        ApplicationServices.Instance.CharactersService.CleanCharactersForRestocking();

        //put all items back to their trays
        for (int i = 0; i < m_CurrentCleanUpRestockingData.TrayTypesToCleanUp.Count; i++)
        {
            // Items go back to trays before the room saves are cleaned, so nothing left in rooms
            // is lost.
            eTrayType currentTrayType = m_CurrentCleanUpRestockingData.TrayTypesToCleanUp[i];
            ApplicationServices.Instance.WinnableObjectManagerService.ReturnAllItemsToTray(currentTrayType);
        }

        //clean up the objects from the save file - thius should only be done for objects that are restockable
        GameServices.Instance.HouseService.CleanWinnableObjectsFromRoomsSaveFiles(m_CurrentCleanUpRestockingData.TrayTypesToCleanUp, 
                                                                                  m_CurrentCleanUpRestockingData.RestockNonWinnableObjects, 
                                                                                  forceClean: false, 
                                                                                  isRoomSaveStateValidationActive: false);

        //complete list
        ApplicationServices.Instance.WinnableObjectManagerService.RefillObjectsUpToDefaultAmount(m_CurrentCleanUpRestockingData.TrayTypesToRestore, true);

        //create new interactive objects and place them in the rooms as per the logic datas
        GameServices.Instance.HouseService.RestockWinnableObjectsFromRoomSaveFiles(m_CurrentCleanUpRestockingData.TrayTypesToRestore, 
                                                                                   m_CurrentCleanUpRestockingData.RestockNonWinnableObjects,
                                                                                   forceRestock: false,
                                                                                   isRoomSaveStateValidationActive: true);

        //collect memory
        GC.Collect();

        //trigger restocking to happen on the logic floor
        Floor currentFloor = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor;
        // The floor reports back through OnFloorRestockingDone, which starts the closing sequence.
        currentFloor.TriggerRoomsRestocking(OnFloorRestockingDone);
    }

    /// <summary>
    /// Called when all the logic for restocking a floor is done
    /// </summary>
    private void OnFloorRestockingDone()
    {
        // Frees assets let go by the cleanup before play continues.
        Resources.UnloadUnusedAssets();

        //resume float object item probability behaviour
        GameServices.Instance.ItemPerformanceService.Resume(true);

        // Waits two seconds before the outro so the restocked room can be seen.
        m_PostFloorRestockingDoneTimer.Start();
    }

    /// <summary>
    /// Called when the post floor restocking wait time is done in order to 
    /// make the necessary clean up text animation.
    /// </summary>
    private void ProcessPostFloorRestockingWaitTimeDone()
    {
        // The outro always uses the restocking style, even after a cleanup.
        ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionOutro();
        // Gives touch back only after the outro has started.
        FlowManager.Instance.IsIgnoringTouches = false;
    }

    /// <summary>
    /// Confirms if the interactive object needs food restocking
    /// </summary>
    private bool IsObjectFoodRestockable(InteractiveObject interactiveObject)
    {
        // Must match TryDestroyFoodObject so the same objects count as food.
        if (InteractiveObjectHelper.HasAttribute(interactiveObject, eAttributes.FOOD) ||
            interactiveObject.GetInteractiveComponent<OrigamiTapSpawnComponent>() != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Called to check if the restockable list still has reference to objects. 
    /// </summary>
    private void CheckFoodRestockableListIntegrity()
    {
        for (int i = m_RestockableObjects.Count - 1; i >= 0; i--)
        {
            if(m_RestockableObjects[i] == null)
            {
                m_RestockableObjects.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Called to destroy all food objects
    /// </summary>
    private void DestroyAllFoodObjects()
    {
        // run a function on all interactive objects
        GameServices.Instance.InteractiveObjectManagerService.RunFunctionOnAllObjects(
        true,
        TryDestroyFoodObject);
    }

    /// <summary>
    /// Called to destroy the given object if it is a food object
    /// </summary>
    private void TryDestroyFoodObject(InteractiveObject interactiveObject)
    {
        if (InteractiveObjectHelper.HasAttribute(interactiveObject, eAttributes.FOOD) ||
            interactiveObject.GetInteractiveComponent<OrigamiTapSpawnComponent>() != null)
        {
            interactiveObject.StartDestruction(false);
        }
    }

    #endregion
}
