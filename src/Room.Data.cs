/*
 * Keeps a room's saved content and its live objects in step. The clear and restock methods edit
 * the cached save table (m_LoadedHashtable) by tray type, loading it first when needed and saving
 * it when asked. GenerateSaveContent builds the table that Room.SaveRoomContentToFile writes:
 * static objects, each item loader's data, the draggable objects, the app version and any
 * clean-up/restock request. The other helpers work on the m_InteractiveObjects list during
 * clean-up, spawning and set-up. They handle gender limits, closing containers, stains,
 * re-attaching limited winnables, the exterior prefab and lighting, and the room ambience loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Room : MonoBehaviour
{
    #region Main methods
    /// <summary>
    /// Removes from the saved room content the objects of the given tray types, and optionally the non winnable objects.
    /// </summary>
    public void ClearSavedDataOfWinnableObjectOfType(List<GameEnums.eTrayType> trayTypesToClear, bool cleanNonWinnableObjects,
        bool forceLoadRoomContentBeforehand, bool forceSaveRoomContentAfterwards)
    {
        // The cached table is reused unless it was never loaded or the caller forces a reload.
        // Edits below change only this in-memory table until SaveRoomData is called.
        if(m_LoadedHashtable == null || forceLoadRoomContentBeforehand)
        {
            LoadRoomContentFromFile();
        }

        // Sizes the key list from the whole table as an upper bound. It falls back to 25 only when
        // no table exists.
        int capacity = m_LoadedHashtable != null ? m_LoadedHashtable.Count : 25;
        // Keys are collected first and removed after the loop, because removing from a Hashtable
        // while enumerating it with foreach throws InvalidOperationException.
        List<string> savableObjectKeysToRemove = new List<string>(capacity);
        if (m_LoadedHashtable.ContainsKey(SAVE_DRAGGABLE_OBJECTS_KEY))
        {
            Hashtable savableObjects = m_LoadedHashtable[SAVE_DRAGGABLE_OBJECTS_KEY] as Hashtable;
            foreach (DictionaryEntry savedObjectEntry in savableObjects)
            {
                Hashtable draggableDatas = savedObjectEntry.Value as Hashtable;
                // Entries that are not a Hashtable, are empty or lack "FormattedName" cannot be
                // matched to a winnable object, so they are always kept.
                if (draggableDatas != null && draggableDatas.Count > 0 && draggableDatas.ContainsKey("FormattedName"))
                {
                    string formattedName = draggableDatas["FormattedName"].ToString();
                    WinnableObject winObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(formattedName);
                    // Example: with trayTypesToClear holding only tray type A, a saved object
                    // whose winnable has tray A is removed, one with tray B is kept, and an
                    // unknown name is removed only if cleanNonWinnableObjects is true.
                    if (winObject != null && trayTypesToClear.Contains(winObject.TrayType))
                    {
                        savableObjectKeysToRemove.Add(savedObjectEntry.Key.ToString());
                    }

                    // This case and the one above need opposite results for winObject, so a key is
                    // added at most once.
                    if (winObject == null && cleanNonWinnableObjects)
                    {
                        savableObjectKeysToRemove.Add(savedObjectEntry.Key.ToString());
                    }
                }
            }

            for (int i = 0; i < savableObjectKeysToRemove.Count; ++i)
            {
                savableObjects.Remove(savableObjectKeysToRemove[i] );
            }
        }

        // Without this flag the change stays only in m_LoadedHashtable. It is written out later,
        // by whatever saves next, or lost on reload.
        if (forceSaveRoomContentAfterwards)
        {
            ApplicationServices.Instance.SaveManagerService.SaveRoomData(this, m_LoadedHashtable);
        }
    }

    /// <summary>
    /// Adds the room's default (restocking) draggable objects back into the cached save table,
    /// filtered by tray type in the same way that ClearSavedDataOfWinnableObjectOfType filters
    /// removals. Each added entry gets a fresh GUID key, so calling this twice without clearing
    /// first adds the objects twice.
    /// </summary>
    public void RestockSaveDataOfWinnableObjectsOfTypes(List<GameEnums.eTrayType> trayTypestoRestock, bool restockNonWinnableObjects,
        bool forceLoadRoomContentBeforehand, bool forceSaveRoomContentAfterwards)
    {
        if (m_LoadedHashtable == null || forceLoadRoomContentBeforehand)
        {
            LoadRoomContentFromFile();
        }

        Hashtable savableObjects = null;
        if (m_LoadedHashtable.ContainsKey(SAVE_DRAGGABLE_OBJECTS_KEY))
        {
            savableObjects = m_LoadedHashtable[SAVE_DRAGGABLE_OBJECTS_KEY] as Hashtable;
        }

        // The default layout comes from HouseDataService by room id. Only its draggable-object
        // section is used.
        Hashtable roomDefaultSaveDatas = ApplicationServices.Instance.HouseDataService.GetRoomRestockingData(m_RoomData.RoomId);
        Hashtable restockableObjects = null;
        if (roomDefaultSaveDatas.ContainsKey(SAVE_DRAGGABLE_OBJECTS_KEY))
        {
            restockableObjects = roomDefaultSaveDatas[SAVE_DRAGGABLE_OBJECTS_KEY] as Hashtable;
        }

        // If either table lacks a draggable section, nothing is added, but the optional save below
        // still runs.
        if (savableObjects != null && restockableObjects != null)
        {
            foreach (DictionaryEntry restoreObjectEntry in restockableObjects)
            {
                Hashtable draggableDatas = restoreObjectEntry.Value as Hashtable;
                if (draggableDatas != null && draggableDatas.Count > 0 && draggableDatas.ContainsKey("FormattedName"))
                {
                    string formattedName = draggableDatas["FormattedName"].ToString();
                    WinnableObject winObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(formattedName);
                    if (winObject != null && trayTypestoRestock.Contains(winObject.TrayType))
                    {
                        string savableUID = Guid.NewGuid().ToString();
                        // The default entry's value object itself is inserted under the new key.
                        savableObjects.Add(savableUID, restoreObjectEntry.Value);
                    }

                    if (winObject == null && restockNonWinnableObjects)
                    {
                        string savableUID = Guid.NewGuid().ToString();
                        savableObjects.Add(savableUID, restoreObjectEntry.Value);
                    }
                }
            }
        }

        if (forceSaveRoomContentAfterwards)
        {
            ApplicationServices.Instance.SaveManagerService.SaveRoomData(this, m_LoadedHashtable);
        }
    }

    /// <summary>
    /// Moves every child of initialContent under the interactive objects container. Reparenting
    /// removes a child from initialContent, so the loop always takes index 0 until none are left.
    /// If the container is not set, the children stay where they are.
    /// </summary>
    protected void ParentLoadedContent(GameObject initialContent)
    {
        if (m_InteractiveObjectsContainer != null)
        {
            while (initialContent.transform.childCount > 0)
            {
                initialContent.transform.GetChild(0).parent = m_InteractiveObjectsContainer.transform;
            }
        }
    }

    /// <summary>
    /// Generates the content to save from the current room's state.
    /// </summary>
    /// <returns>The save content.</returns>
    protected Hashtable GenerateSaveContent()
    {
        // m_SaveHashTable is reused and cleared on every call. Callers get this shared instance
        // back, so a later call overwrites what an earlier caller holds.
        m_SaveHashTable.Clear();
        if (m_StaticObjectsSaveLoadHandler != null)
        {
            m_SaveHashTable.Add(SAVE_STATIC_OBJECT_SAVE_LOAD_DATA_KEY, m_StaticObjectsSaveLoadHandler.SaveContent());
        }

        for (int i = 0; i < m_NonThemedRoomItemLoaders.Count; ++i)
        {
            RoomItemLoader itemLoader = m_NonThemedRoomItemLoaders[i];
            // Each loader is stored under its formatted GameObject name, the same key
            // LoadThemedAndNonThemedContent reads back. Hashtable.Add throws on a duplicate key,
            // so loader names must format to distinct keys that differ from the reserved save
            // keys.
            string itemLoaderName = BDHSaveManagerHelper.FormatObjectName(itemLoader.gameObject.name);
            Hashtable loaderSaveHashTable = itemLoader.Save();
            // Loaders with nothing to save get no entry; on load they then receive null.
            if (loaderSaveHashTable != null && loaderSaveHashTable.Count > 0)
            {
                m_SaveHashTable.Add(itemLoaderName, loaderSaveHashTable);
            }
        }

        for (int i = 0; i < m_ThemedRoomItemLoaders.Count; ++i)
        {
            RoomItemLoader itemLoader = m_ThemedRoomItemLoaders[i];
            string itemLoaderName = BDHSaveManagerHelper.FormatObjectName(itemLoader.gameObject.name);
            Hashtable loaderSaveHashTable = itemLoader.Save();
            if (loaderSaveHashTable != null && loaderSaveHashTable.Count > 0)
            {
                m_SaveHashTable.Add(itemLoaderName, loaderSaveHashTable);
            }
        }

        // Also a reused shared table. It is added by reference under SAVE_DRAGGABLE_OBJECTS_KEY
        // below.
        m_SaveDraggableObjectHashTable.Clear();

        // Generate serialized data from all dynamic objects.
        for (int i = 0; i < m_InteractiveObjects.Count; ++i)
        {
            InteractiveObject dynamicObject = m_InteractiveObjects[i];
            // Only objects that pass the dynamic/savable test are written. The formatted name
            // gives the base of a per-object id that is unique inside this table.
            if (BDHSaveManagerHelper.IsObjectDynamicAndSavable(dynamicObject, true))
            {
                string objectName = BDHSaveManagerHelper.FormatObjectName(dynamicObject.CachedName);
                string objectId = BDHSaveManagerHelper.GenerateUniqueId(objectName, m_SaveDraggableObjectHashTable);
                if (!m_SaveDraggableObjectHashTable.ContainsKey(objectId))
                {
                    m_SaveDraggableObjectHashTable.Add(objectId, dynamicObject.Save());
                }
            }
        }

        m_SaveHashTable.Add(SAVE_DRAGGABLE_OBJECTS_KEY, m_SaveDraggableObjectHashTable);
        // The saved version is compared on the next load to set m_ApplicationUpdatedSinceLastSave.
        m_SaveHashTable.Add(SAVE_LAST_OPENED_APPLICATION_VERSION, Application.version);

        if (m_CleanUpRestockingData != null)
        {
            // A pending clean-up/restock request is saved too, so LoadRoomContentFromFile can
            // merge it back in.
            m_SaveHashTable.Add(SAVE_CLEAN_UP_RESTOCKING_DATA_KEY, m_CleanUpRestockingData.Save()); 
        }
        
        return m_SaveHashTable;
    }

    /// <summary>
    /// Handles the additional logic linked to gender restricted rooms, such as when the first character is added
    /// or when the last character is removed
    /// </summary>
    protected void HandleGenderRestriction(InteractiveObject characterObject, bool removeCharacter = false)
    {
        // Only characters whose species maps to HUMAN take part. Other objects and non-human
        // characters leave the state and listeners untouched.
        CharacterComponent character = characterObject.GetInteractiveComponent<CharacterComponent>();
        if (character == null || GameConstants.CHARACTER_TO_SPECIES[character.CharacterName] != GameEnums.eSpeciesType.HUMAN)
        {
            return;
        }

        if (removeCharacter)
        {
            // Removing a character that was never tracked changes nothing, but listeners are still
            // notified below.
            if (m_GenderRestrictionCharactersInRoom.Contains(character))
            {
                m_GenderRestrictionCharactersInRoom.Remove(character);

                if (m_GenderRestrictionCharactersInRoom.Count == 0)
                {
                    m_CurrentlyRestrictedGender = GameEnums.eGender.NONE;
                }
            }
        }
        else
        {
            // Adds without a duplicate check. UpdateObjectsInRoomList calls this only when the
            // object is newly added to m_InteractiveObjects.
            m_GenderRestrictionCharactersInRoom.Add(character);

            // The first human to enter bars the other gender; any gender other than MALE bars MALE.
            // It returns to NONE only when the last tracked human leaves.
            if (m_CurrentlyRestrictedGender == GameEnums.eGender.NONE)
            {
                m_CurrentlyRestrictedGender = (GameConstants.CHARACTER_TO_GENDER[character.CharacterName] == GameEnums.eGender.MALE) ?
                    GameEnums.eGender.FEMALE : GameEnums.eGender.MALE;
            }
        }

        // Fires on every tracked add or remove, even when the restricted gender did not change.
        if (m_OnGenderRestrictionChange !=  null)
        {
            m_OnGenderRestrictionChange(m_CurrentlyRestrictedGender);
        }
    }

    /// <summary>
    /// Snap close all the objects that have a BaseTapOpenComponent
    /// </summary>
    protected void SnapCloseAllContainers()
    {
        // Null slots in m_InteractiveObjects are skipped. Each object can carry several components
        // of each of the three kinds handled here.
        for (int i = 0; i < m_InteractiveObjects.Count; ++i)
        {
            if (m_InteractiveObjects[i] != null)
            {
                List<BaseTapOpenComponent> components = m_InteractiveObjects[i].GetInteractiveComponents<BaseTapOpenComponent>();
                if (components != null)
                {
                    for (int j = 0; j < components.Count; ++j )
                    {
                        // Only room-bound open/close components are snapped shut. The second
                        // argument of SetOpenState is passed as true.
                        if (components[j].IsRoomBound)
                        {
                            components[j].SetOpenState(false, true);
                        }
                    }
                }

                List<TapToggleAnimatedComponent> toggleAnimatedComponents = m_InteractiveObjects[i].GetInteractiveComponents<TapToggleAnimatedComponent>();
                if (toggleAnimatedComponents != null)
                {
                    for (int j = 0; j < toggleAnimatedComponents.Count; ++j)
                    {
                        if ( toggleAnimatedComponents[j] != null)
                        {
                            // Toggle-animated components are set to their false state without a
                            // room-bound check.
                            toggleAnimatedComponents[j].SetTapState(false);
                        }
                    }
                }
                
                List<TapToRotateComponent> toRotateComponents = m_InteractiveObjects[i].GetInteractiveComponents<TapToRotateComponent>();
                if (toRotateComponents != null)
                {
                    for (int j = 0; j < toRotateComponents.Count; ++j)
                    {
                        if (toRotateComponents[j] != null)
                        {
                            // Rotatable components go back to their default rotation.
                            toRotateComponents[j].SetDefaultRotation();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cleans the stains in room.
    /// </summary>
    protected void CleanStainsInRoom(bool cleanUtensilStains = false)
    {
        // The shared temp list is used as a work buffer and cleared again at the end.
        m_TempInteractiveObjects.Clear();
        for (int i = 0; i < m_InteractiveObjects.Count; ++i)
        {
            InteractiveObject currentObject = m_InteractiveObjects[i];
            if (currentObject != null)
            {
                // Objects that are stains themselves are queued for destruction. Objects that only
                // hold stain groups keep existing and just have their stains removed.
                if (InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObjects[i].Attributes, GameEnums.eAttributes.STAIN ))
                {
                    m_TempInteractiveObjects.Add(m_InteractiveObjects[i]);
                }

                StainGroupComponent stainComponent = currentObject.GetInteractiveComponent<StainGroupComponent>();
                if (stainComponent != null)
                {
                    stainComponent.RemoveAllStains();
                }
            }
        }

        // Destruction runs in a second pass over the separate list, so the scan of
        // m_InteractiveObjects above does not happen while objects are being destroyed.
        for (int i = 0; i < m_TempInteractiveObjects.Count; ++i)
        {
            if (m_TempInteractiveObjects[i] != null)
            {
                m_TempInteractiveObjects[i].StartDestruction(false);
            }
        }

        m_TempInteractiveObjects.Clear();
    }

    protected void TryReAttachAllLimitedWinnableObjects()
    {
        for (int i=0; i< m_InteractiveObjects.Count; ++i)
        {
            // Only limited winnable objects are considered. They are re-spawned unless something
            // already holds them.
            if (m_InteractiveObjects[i] != null && m_InteractiveObjects[i].IsLimitedWinnableObject)
            {
                InteractiveObject objectToAttach = m_InteractiveObjects[i];
                
                bool needToReAttach = true;
                // An object resting on a surface anchor is already attached.
                if (objectToAttach.SurfaceAnchor != null)
                {
                    needToReAttach = false;
                }

                // An object stacked on a parent stackable is also treated as attached.
                if (objectToAttach.GetInteractiveComponent<StackableComponent>() != null &&
                    objectToAttach.GetInteractiveComponent<StackableComponent>().ParentStackableComponent != null)
                {
                    needToReAttach = false;
                }

                if (needToReAttach)
                {
                    objectToAttach.Spawn();
                }
            }
        }
    }

    protected void InitExterior()
    {
        // On the LOW memory tier the exterior prefab is not loaded at all, but the renderer
        // tinting below still runs.
        BDHTierSystemService.eMemoryTier memoryTier = ApplicationServices.Instance.BDHTierSystem.CurrentMemoryTier;
        if (memoryTier != BDHTierSystemService.eMemoryTier.LOW)
        {
            // The Resources path is the prefix, then the room id, then "Exterior", with no
            // separator between the id and the suffix.
            RoomExterior roomExterior = Resources.Load<RoomExterior>(string.Format("{0}{1}{2}", ROOM_EXTERIOR_PREFABS_PATH, m_RoomData.RoomId, EXTERIOR_STRING));
            if (roomExterior != null)
            {
                // The instance's lighting is set up before it is parented and reset to a zero
                // offset and unit scale under the room.
                RoomExterior roomExteriorInstance = GameObject.Instantiate<RoomExterior>(roomExterior);
                roomExteriorInstance.InitExteriorLighting();
                roomExteriorInstance.transform.SetParent(transform);
                roomExteriorInstance.transform.localPosition = Vector3.zero;
                roomExteriorInstance.transform.localEulerAngles = Vector3.zero;
                roomExteriorInstance.transform.localScale = Vector3.one;
            }
        }

        // Without GameServices there is no lighting service, so the exterior renderers are left
        // untinted.
        if (GameServices.IsInstanceNull)
        {
            return;
        }

        // We still want to be in sync with the outside light even if exterior objects are hidden.
        for (int i = 0; i < m_ExteriorRenderers.Count; ++i)
        {
            Renderer renderer = m_ExteriorRenderers[i];
            if (renderer != null && renderer.sharedMaterial != null)
            {
                // The shared material is changed, so every renderer that uses the same material is
                // affected.
                GameServices.Instance.HouseLightingService.ApplyHouseExteriorLightToMaterial(renderer.sharedMaterial);
            }
        }
    }

    /// <summary>
    /// Finds the wardrobe distributor lazily and caches it. Once found, later calls return straight
    /// away.
    /// </summary>
    protected void TryGetAutoStoringWardrobe()
    {
        if (m_AutoStoringWardrobeDistributor != null)
        {
            return;
        }

        // Searches the distributor list that LoadThemedAndNonThemedContent rebuilds, so before
        // content is loaded nothing is found and the field stays null.
        for (int i=0; i < m_DistributorComponents.Count; ++i)
        {
            if (m_DistributorComponents[i] != null)
            {
                WardrobeDistributorComponent foundObject = m_DistributorComponents[i] as WardrobeDistributorComponent;
                // Uses Unity's bool conversion, which treats a destroyed component as false, not
                // only a failed cast.
                if (foundObject)
                {
                    m_AutoStoringWardrobeDistributor = foundObject;
                    return;
                }
            }
        }
    }
    #endregion

    #region Feature dependent content

    /// <summary>
    /// Checks if the current platform's feature state matches the conditions and triggers the linked initializations.
    /// </summary>
    protected void InitializeFeatureDependentContents()
    {
        // Each entry checks its own feature condition and destroys its objects if the condition
        // does not hold. See FeatureDependentData.Initialize.
        for (int i = 0; i < m_FeatureDependentDatas.Count; ++i)
        {
            m_FeatureDependentDatas[i].Initialize();
        }
    }

    protected void ForceCharactersInRoomAutoConsumeFood()
    {
        // Asks CharactersService which characters are in this room, then makes each finish eating
        // at once. CleanUpRoom calls this before removing objects.
        List<CharacterComponent> charactersInRoom = ApplicationServices.Instance.CharactersService.GetCharactersInRoom(this);
        for (int i = 0; i < charactersInRoom.Count; ++i)
        {
            charactersInRoom[i].AutoCompleteFoodConsumption();
        }
    }

    /// <summary>
    /// Is the item with the specified itemId unlocked?
    /// </summary>
    /// <returns><c>true</c>, if item unlocked was gotten, <c>false</c> otherwise.</returns>
    private bool IsItemUnlocked(string itemId)
    {
        // Items the winnable manager does not know count as unlocked, so non-winnable draggables
        // always load.
        bool result = true;
        WinnableObject winObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(itemId);
        if (winObject != null)
        {
            result = !winObject.IsLocked;
        }

        return result;
    }

    /// <summary>
    /// Handles the room ambience, with 2/3D looping sound used depending on the floor.
    /// </summary>
    private void HandleRoomAmbience()
    {
        // Nothing plays when no room anchor is set.
        if (m_RoomAnchor != null)
        {
            // The sound is chosen by the elevator's current floor. The first three entries of the
            // floor's sound array are passed in order.
            GameEnums.eFloor currentFloor = (GameEnums.eFloor)GameServices.Instance.ElevatorService.CurrentFloor;
            string[] ambSound = GameConstants.HouseInfo.Floors.FLOOR_TO_AMB[currentFloor];

            // Both branches use the same 3D looping call under the same "RoomAmbienceSFX" name.
            // Only the audio data asset differs, and UnloadContent stops the loop by that name.
            if (m_IsAmbientSound3D)
            {
                AudioManager.Instance.Play3DLoopingSFXUnderTransform(m_RoomAnchor.gameObject, AudioManager.eSfxType.SFX, m_RoomAnchor.transform,
                    ambSound[0], ambSound[1], ambSound[2],
                    "RoomAmbienceSFX", AudioService.ROOM_AMBIENCE_SFX_DATA);
            }
            else
            {
                AudioManager.Instance.Play3DLoopingSFXUnderTransform(m_RoomAnchor.gameObject, AudioManager.eSfxType.SFX, m_RoomAnchor.transform,
                    ambSound[0], ambSound[1], ambSound[2],
                    "RoomAmbienceSFX", AudioService.ROOM_AMBIENCE_2D_SFX_DATA);
            } 
        }
    }
    #endregion


}
