using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Manages creating/loading characters into the scene and saving character data out to the save file
/// </summary>
public class CharactersService : MonoBehaviour
{
    // CONSTANTS
    protected const int MANNEQUIN_COUNT = 3;
    protected const float MAX_DISTANCE_FROM_OBJECT_DRAGGED = 10f;
    protected const string COMING_SOON_CHARACTERS_CONFIG_KEY = "ComingSoonCharacters";

    // VARIABLES
    protected Dictionary<GameEnums.eCharacters, CharacterData> m_CharactersData = new Dictionary<GameEnums.eCharacters, CharacterData>();
    protected System.Collections.Hashtable m_SaveHashTable = new System.Collections.Hashtable();
    protected List<CharacterComponent> m_CachedTempCharacterComponentList = new List<CharacterComponent>(10);
    protected List<string> m_CachedComingSoonCharacters = new List<string>();
    // Mannequin characters  
    protected List<MannequinCharacterComponent> m_MannequinCharacterComponents = new List<MannequinCharacterComponent>();
    protected List<MannequinCharacterComponent> m_TempMannequinCharacterComponents = new List<MannequinCharacterComponent>();
    // Characters looking at objects being dragged
    protected CharacterData m_LastCharacterLookingAtObject;
    protected InteractiveObject m_LastObjectDragged;
	protected Vector3 m_ObjectToLookAtOffset;
	protected readonly Vector3 GENERIC_OFFSET = new Vector3(0,1,0);
    protected List<CharacterData> m_CachedTempCharacterDataList = new List<CharacterData>();

    // PROPERTIES
    public InteractiveObject LastObjectDragged { get { return m_LastObjectDragged; } }
    public List<string> ComingSoonCharacters { get { return m_CachedComingSoonCharacters; } }

    // BOOLEANS
    protected bool m_LookAtObjectEnabled = true;


    #region UNITY_FUNCTIONS

    protected void OnDestroy()
    {
        m_SaveHashTable.Clear();
        m_SaveHashTable = null;

        m_CachedTempCharacterComponentList.Clear();
        m_CachedTempCharacterComponentList = null;

        m_MannequinCharacterComponents.Clear();
        m_MannequinCharacterComponents = null;

        m_TempMannequinCharacterComponents.Clear();
        m_TempMannequinCharacterComponents = null;

        m_CachedComingSoonCharacters.Clear();
        m_CachedComingSoonCharacters = null;
    }

    #endregion


    #region PUBLIC_FUNCTIONS

    /// <summary>
    /// Reset the character datas.
    /// </summary>
    public void ResetCharacterDatas()
    { 
        m_CharactersData.Clear();
        Init();
    }

    /// <summary>
    /// Initializes dictionary of all character datas based on the loaded file
    /// </summary>
    public void Init()
    {   
        // Init character data
        m_CharactersData.Clear();

        var loadedCharactersHashTable = ApplicationServices.Instance.SaveManagerService.LoadCharacterData();
        Array values = Enum.GetValues(typeof(GameEnums.eCharacters));
        foreach (GameEnums.eCharacters character in values)
        {
            CharacterData characterDataToAdd = null;

            if (loadedCharactersHashTable.ContainsKey(character.ToString()))
            {
                var characterDataHashtable = loadedCharactersHashTable[character.ToString()] as Hashtable;
                characterDataToAdd = new CharacterData(characterDataHashtable);
            }
            else //if character data was not found, then would be instance data
            {
                characterDataToAdd = new CharacterData(character); 
            }

            m_CharactersData.Add(character, characterDataToAdd);
        }

        // Cache Coming soon characters found in the configuration manager
        ArrayList comingSoonCharactersData = (ArrayList)ConfigurationManager.Instance.GetObjectValue(COMING_SOON_CHARACTERS_CONFIG_KEY);
        if(comingSoonCharactersData != null)
        {
            for(int i=0;i< comingSoonCharactersData.Count; ++i)
            {
                // Entries are appended without clearing, so each Init call adds the configured
                // names again and the list can hold duplicates.
                m_CachedComingSoonCharacters.Add(comingSoonCharactersData[i].ToString());
            }
        }

        // Runs after the dictionary is rebuilt, so every new CharacterData receives its slice of
        // the loaded save table.
        UpdateCachedSaveData();
    }
    /// <summary>
    /// Loads the mannequin instances.
    /// </summary>
    public void LoadMannequin(bool isInStore)
    {
        // Tops the pool up to MANNEQUIN_COUNT, so repeated calls never create more than three and
        // only replace ones that were removed.
        while (m_MannequinCharacterComponents.Count < MANNEQUIN_COUNT)
        {
            InteractiveObject instance = Instantiate(Resources.Load<InteractiveObject>("Prefabs/Gameplay/Characters/MannequinInteractiveObject"));

            instance.name = instance.name.Replace("(Clone)", string.Empty);

            // Parent to the characters holder, so it gets destroyed with the scene
            instance.transform.parent = ApplicationServices.Instance.CharactersService.transform; 

            // Grab reference to the character component for setting it up
            MannequinCharacterComponent mannequinCharacterComponent = instance.GetInteractiveComponent<MannequinCharacterComponent>();
            mannequinCharacterComponent.IsTrayCharacter = true;
            // Mannequins stay out of object registration, so they are not treated as regular room
            // objects.
            instance.RegisterObject = false;

           // Toggle instance to allow it to load itself
            instance.Initialize();
            // Initialize must run before Disappear and deactivation, because the instance loads
            // itself while still active.
            mannequinCharacterComponent.Disappear(true);

            instance.gameObject.SetActive(false); 

            m_MannequinCharacterComponents.Add(mannequinCharacterComponent);
            // Store mannequins are moved to the UI layer right away; ones created outside the
            // store keep their default layer.
            if (isInStore)
            {
                mannequinCharacterComponent.SetAsUICharacter();
                mannequinCharacterComponent.CharacterCustomizations.SetToLayer(GameConstants.LayerInfo.Layers.STORE_LAYER);
            }
        }
    }
    /// <summary>
    /// Unloads the mannequin instances.
    /// </summary>
    public void UnloadMannequin()
    {
        // Iterates backwards and skips null entries for mannequins already destroyed elsewhere;
        // the list is cleared afterwards regardless.
        for(int i = m_MannequinCharacterComponents.Count-1; i >= 0; i--)
        {
            if(m_MannequinCharacterComponents[i] != null)
                m_MannequinCharacterComponents[i].InteractiveObject.StartDestruction(true);
        }
        m_MannequinCharacterComponents.Clear(); 
    }

    /// <summary>
    /// Gets the available mannequin instances.
    /// </summary>
    public List<MannequinCharacterComponent> GetMannequins(int count)
    {
        // Asking for more than exist is capped at the pool size; fewer may still come back when
        // some are already lent out.
        if (count > m_MannequinCharacterComponents.Count) 
        { 
            count = m_MannequinCharacterComponents.Count;
        } 
        // The same list instance is returned on every call, so callers must copy it before the
        // next GetMannequins call if they keep it.
        m_TempMannequinCharacterComponents.Clear();
        for (int i = 0; i < m_MannequinCharacterComponents.Count && m_TempMannequinCharacterComponents.Count < count; ++i )
        { 
            if (m_MannequinCharacterComponents[i].IsAvailable)
            {
                // Marked unavailable at once so a second request cannot lend the same mannequin
                // until ReturnMannequin is called.
                m_MannequinCharacterComponents[i].IsAvailable = false;
                m_TempMannequinCharacterComponents.Add(m_MannequinCharacterComponents[i]);
            }
        } 
        return m_TempMannequinCharacterComponents;
    }
    /// <summary>
    /// Return the mannequins.
    /// </summary>
    public void ReturnMannequin(MannequinCharacterComponent mannequinCharacterComponent)
    {
        // Reparents the returned mannequin under this service and clears its store box so the next
        // borrower starts without one.
        mannequinCharacterComponent.InteractiveObject.transform.parent = this.transform;
        mannequinCharacterComponent.IsAvailable = true;
        ((MannequinCharacterCustomizations)mannequinCharacterComponent.CharacterCustomizations).CurrentRalvovikStoreBox = null;
    }

    /// <summary>
    /// Register to interaction manager.
    /// </summary> 
    public void RegisterToInteractionManager()
    {
        if(!GameServices.IsInstanceNull)
            GameServices.Instance.InteractionManagerService.RegisterToDragBufferStatusNotification(OnObjectDragged);
    }

    /// <summary>
    /// Unregister from interaction manager.
    /// </summary>
    public void UnregisterFromInteractionManager()
    {
        if (!GameServices.IsInstanceNull)
            GameServices.Instance.InteractionManagerService.UnregisterToDragBufferStatusNotification(OnObjectDragged);
    }

    /// <summary>
    /// Loads all unlocked characters and their positions.
    /// </summary>
    public void LoadWholeHouseCharacters()
    {
        // Go through all the characters data and load them
        foreach (CharacterData characterData in m_CharactersData.Values)
        {     
            // .Load characters from save file
            characterData.LoadCharacter(IsCharacterInScene(characterData));
        } 
    }
    /// <summary>
    /// Determines whether character is in scene the specified character.
    /// </summary>
    public bool IsCharacterInScene(GameEnums.eCharacters character)
    {
        // Check if character existes in the dictionary and return true, else is false
        bool inScene = false;
        if (m_CharactersData.ContainsKey(character))
        {
            CharacterData characterData = m_CharactersData[character];

            inScene = IsCharacterInScene(characterData);
        }
        return inScene;
    }

    /// <summary>
    /// Determines whether character is in the camera frustrum the specified character.
    /// </summary>
    public bool IsCharacterInFrustrum(GameEnums.eCharacters character)
    {
        // Check if character exists in the dictionary and return true, else is false
        bool inFrustrum = false;
        if (m_CharactersData.ContainsKey(character))
        {
            CharacterData characterData = m_CharactersData[character];
            // Passing false keeps this a pure query, so a character that is not loaded is never
            // spawned just to test the frustum.
            InteractiveObject characterInteractiveObject = characterData.GetCharacterObject(releaseFromReceivers: false, loadCharacterIfNull: false);
            if (characterInteractiveObject == null)
                return false;

            inFrustrum = GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(characterInteractiveObject, GameServices.Instance.ItemPerformanceService.HorizontalFrustrumOffset);
        }
        return inFrustrum;
    }
    /// <summary>
    /// Determines whether character is in scene the specified data.
    /// </summary>
    public bool IsCharacterInScene(CharacterData data)
    {
        // A character counts as in the scene when nobody holds it and it either has a room or was
        // saved inside the elevator; an empty room id alone does not rule it out if the elevator
        // flag is set.
        bool inScene = !data.IsHeldByCharacter && (!string.IsNullOrEmpty(data.CurrentRoomId) || data.IsSavedInElevator);

        return inScene;
    }

    /// <summary>
    /// Loads characters from the saved data file, using the specified floorIndex.
    /// </summary>
    public void LoadCharacters(int floorIndex, bool loadCharactersInElevator)
    {  
        var characterDatas = ApplicationServices.Instance.SaveManagerService.LoadCharacterData();
         
        // Go through all the characters data and load them
        foreach (CharacterData characterData in m_CharactersData.Values)
        {     
            //Skip the Held by character
            if (characterData.IsHeldByCharacter)
                continue;

            //Skip the characters that are in the Elevator
            if (!loadCharactersInElevator && characterData.IsSavedInElevator)
                continue;

            //Skip the undiscovered characters
            if (!characterData.IsUnlocked)
                continue;

            //Skip the characters that are in a different floor
            if ((string.IsNullOrEmpty(characterData.CurrentRoomId) || characterData.CurrentFloorIndex != floorIndex || characterData.IsInTray) && !characterData.IsSavedInElevator)
                continue; 

            string characterKey = characterData.CharacterType.ToString();

            if (characterDatas.ContainsKey(characterKey))
            {
                // Override the standard saved hashtable data with the data passed through in this method otherwise we
                // might load a character that is trying to spawn into a room that is about to be unloaded
                var characterDataHashTable = characterDatas[characterKey] as Hashtable;
                
                // The fresh table read at the top of this method is passed as an override, so the
                // character spawns from what is on disk now rather than from its older cached
                // copy.
                characterData.LoadCharacter(true, characterDataHashTable);
            }
        }
    }
    /// <summary>
    /// Gets the character load data.
    /// </summary>
    public Hashtable GetCharacterLoadData(CharacterComponent character)
    {
        string characterToLoad = character.CharacterName.ToString();
        System.Collections.Hashtable characterLoadData = ApplicationServices.Instance.SaveManagerService.LoadCharacterData();
        if (characterLoadData.ContainsKey(characterToLoad))
        {
            return characterLoadData[characterToLoad] as System.Collections.Hashtable;
        }

        return null;
    }
    /// <summary>
    /// Fills a character data hashtable ready to be serialized into json for game save
    /// </summary>
    public void SaveToFile()
    {
        // Grab the current hashtable managed by the SaveManager
        m_SaveHashTable = ApplicationServices.Instance.SaveManagerService.LoadCharacterData();

        // Grab the data from all the characters and add it into the dictionary
        foreach (KeyValuePair<GameEnums.eCharacters, CharacterData> characterData in m_CharactersData)
        {
            if (characterData.Value.CharacterComponent != null)
            {
                // Make sure their data is up to date before saving
                characterData.Value.CharacterComponent.UpdateCharacterDataInfo();
            }
                

            // Apply the new data from character data parameter
            Hashtable characterHash = characterData.Value.SaveData();

            if (characterHash != null)
            {
                string key = characterData.Key.ToString();

                if (m_SaveHashTable.ContainsKey(key))
                {
                    m_SaveHashTable[key] = characterHash;
                }
                else
                {
                    m_SaveHashTable.Add(key, characterHash);
                }

                //if the save data stet the cleanforrestock to true (since it would have been LOADED at least once after the mission)
                if (characterData.Value.CharacterComponent != null && characterData.Value.CharacterComponent.HasCleanedForRestock)
                {
                    characterData.Value.CharacterComponent.SetCleanForRestockOnLoadFlag(false);
                }
            }
            else
            {
                // SaveData returned null, so nothing new is written for this character; if it was
                // flagged for restock cleaning, its hand contents are stripped from the existing
                // entry so they do not reload.
                if (SaveManager.Instance.Load(characterData.Value.CharacterType.ToString()+ "_CleanForRestockOnLoad"))
                {
                    string characterKeyToModify = characterData.Key.ToString();
                    if (m_SaveHashTable.ContainsKey(characterKeyToModify))
                    {
                        System.Collections.Hashtable currentCharacterSaveFile = (System.Collections.Hashtable)m_SaveHashTable[characterKeyToModify];

                        if (currentCharacterSaveFile != null && currentCharacterSaveFile.ContainsKey("ObjectsInHandsNames"))
                        {
                            currentCharacterSaveFile.Remove("ObjectsInHandsNames");
                        }

                        SaveFileParsingHelper.ClearCharacterHandsSaveDataFromCharacterData(currentCharacterSaveFile);
                    }
                }
            }
        }

        // Save the updated data in characters hashtable
        ApplicationServices.Instance.SaveManagerService.SaveCharacterData(m_SaveHashTable);

        // Update the save manager's cached file with the latest changes, only if the data saved to file was valid.
        UpdateCachedSaveData();

        // Save also wishes
        if (!GameServices.IsInstanceNull)
            GameServices.Instance.WishManagerService.SaveWishes();
    }
    /// <summary>
    /// clean characters & props and save characters data out to the save manager
    /// </summary>
    public void CleanCharactersForRestocking()
    {
        // Live, non-tray characters clean themselves; the others are cleaned through their cached
        // save table and flagged so the clean is also applied on their next load.
        foreach (KeyValuePair<GameEnums.eCharacters, CharacterData> characterData in m_CharactersData)
        {
            if (characterData.Value.CharacterComponent != null && !characterData.Value.CharacterComponent.IsTrayCharacter)
            {
                characterData.Value.CharacterComponent.CleanForRestocking();
            }
            else
            {
                // NONE is an enum value too, so it has an entry in the dictionary, but it is never
                // cleaned or flagged.
                if ((characterData.Value.CharacterType != GameEnums.eCharacters.NONE))
                {
                    CleanObjectsInCharacterHand(characterData.Value);

                    SaveManager.Instance.Save(characterData.Value.CharacterType.ToString()+ "_CleanForRestockOnLoad", true);
                }

            }
        }

        // Save out the updated data in characters hashtable
        SaveToFile();
    }

    /// <summary>
    /// Gets the character interactive object. 
    /// </summary>
    public InteractiveObject GetCharacter(GameEnums.eCharacters characterName, bool releaseFromReceivers = false, bool loadCharacterIfNull = true)
    {
        // The indexer throws for a character missing from the dictionary; every enum value is
        // added in Init, so this holds only after Init has run.
        CharacterData characterData = m_CharactersData[characterName];
        return characterData.GetCharacterObject(releaseFromReceivers, loadCharacterIfNull);
    }
    /// <summary>
    /// Updates the character info.
    /// </summary>
    public void UpdateCharacterInfo(CharacterComponent characterComponent, int floorIndex = -1, string roomId = null)
    {
        CharacterData characterData = GetCharacterData(characterComponent);
        if (characterData != null)
        {
            characterData.UpdateInfo(characterComponent, floorIndex, roomId);
        }
    }

    /// <summary>
    /// Gets character components in room.
    /// </summary>
    public List<CharacterComponent> GetCharactersInRoom(Room room)
    {
        // The shared cached list is cleared on every call, so a result from an earlier call
        // changes when this or the other room or floor queries run again.
        m_CachedTempCharacterComponentList.Clear();
        foreach (KeyValuePair<GameEnums.eCharacters, CharacterData> characterData in m_CharactersData)
        {
            if ((room != null) &&
                ((characterData.Value.CurrentRoomId == room.RoomData.RoomId) &&
                    (characterData.Value.CharacterComponent)))
            {
                m_CachedTempCharacterComponentList.Add(characterData.Value.CharacterComponent);
            }
        }
        return m_CachedTempCharacterComponentList;
    }
    /// <summary>
    /// Characters the in same room.
    /// </summary>
    public bool CharacterInSameRoom(CharacterComponent character)
    {
        if (!GameServices.IsInstanceNull)
        {
            Vector3 cameraPosition = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;
            Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(cameraPosition);
            // The room may be null when the camera is outside every room; GetCharactersInRoom then
            // returns an empty list.
            List<CharacterComponent> charactersIn = ApplicationServices.Instance.CharactersService.GetCharactersInRoom(room);

            return charactersIn.Contains(character);
        }
        return false;
    } 
    /// <summary>
    /// Determines whether character near chamera the specified characterType.
    /// </summary>
    public bool IsCharacterNearChamera(GameEnums.eCharacters characterType)
    {
        if (!GameServices.IsInstanceNull) 
        {
            InteractiveObject character = GetCharacter(characterType, false, false);
            if (character != null)
            {
                // 20 units is a fixed camera distance; within it a character counts as near even
                // when it is in another room.
                if (GameServices.Instance.CameraInteractiveObjectService.GetDistanceToPosition(character.transform.position) <= 20f ||
                    CharacterInSameRoom(character.GetInteractiveComponent<CharacterComponent>()))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gets character components in the currently seen rooms (by camera).
    /// </summary>
    public List<CharacterComponent> GetCharactersInCurrentlySeenRooms()
    {
        m_CachedTempCharacterComponentList.Clear();

        // Characters cached list is accessed by reference, don't modify or add from the outside
        if (!GameServices.IsInstanceNull)
        {
            List<Room> currentlySeenRooms = GameServices.Instance.CameraInteractiveObjectService.CurrentlySeenRooms;
            // A character can be added once per seen room that matches; room ids differ, so in
            // practice each appears once.
            for (int i = 0; i < currentlySeenRooms.Count; ++i)
            {
                Room room = currentlySeenRooms[i];
                foreach (KeyValuePair<GameEnums.eCharacters, CharacterData> characterData in m_CharactersData)
                {
                    if ((room != null) &&
                        ((characterData.Value.CurrentRoomId == room.RoomData.RoomId) &&
                            (characterData.Value.CharacterComponent)))
                    {
                        m_CachedTempCharacterComponentList.Add(characterData.Value.CharacterComponent);
                    }
                }
            } 
        }
        return m_CachedTempCharacterComponentList;
    }

    /// <summary>
    /// Gets character components on current floor.
    /// </summary>
    public List<CharacterComponent> GetCharactersOnCurrentFloor()
    {
        m_CachedTempCharacterComponentList.Clear();
        if (!GameServices.IsInstanceNull)
        {
            Floor currentFloor = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor;
            foreach (KeyValuePair<GameEnums.eCharacters, CharacterData> characterData in m_CharactersData)
            {
                // currentFloor is used without a null check, so this needs a camera floor whenever
                // GameServices exists.
                if ((characterData.Value.CurrentFloorIndex == currentFloor.FloorIndex) &&
                        (characterData.Value.CharacterComponent))
                {
                    m_CachedTempCharacterComponentList.Add(characterData.Value.CharacterComponent);
                }
            }
        }
        return m_CachedTempCharacterComponentList;
    }

    /// <summary>
    /// Updates the character tray status.
    /// </summary>
    public void UpdateCharacterTrayStatus(CharacterComponent characterComponent, bool isInTray)
    {
        if (characterComponent != null)
        { 
            CharacterData characterData = GetCharacterData(characterComponent);

            if (characterData != null)
            {
                characterData.IsInTray = isInTray;
            }
        }
    }

    /// <summary>
    /// Cleans up when leaving game scene.
    /// </summary>
    public void CleanUpOnGameSceneExit()
    {
        m_CachedTempCharacterComponentList.Clear();
        foreach (KeyValuePair<GameEnums.eCharacters, CharacterData> characterData in m_CharactersData)
        {
            if(characterData.Value != null)
            {
                characterData.Value.CleanUpOnGameSceneExit();
            }
        }
    }

    #endregion

    #region PROTECTED_FUNCTIONS

    protected CharacterData GetCharacterData(CharacterComponent characterComponent)
    {
        if (characterComponent != null)
        {
            foreach (CharacterData characterData in m_CharactersData.Values)
            {
                if (characterComponent.CharacterName == characterData.CharacterType)
                {
                    return characterData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Updates the cached save data so each character instance has access to the latest data persisted
    /// </summary>
    protected void UpdateCachedSaveData()
    {
        m_SaveHashTable = ApplicationServices.Instance.SaveManagerService.LoadCharacterData();

        foreach (KeyValuePair<GameEnums.eCharacters, CharacterData> characterData in m_CharactersData)
        { 
            // Keys come from every eCharacters value, while the loaded table may lack some of
            // them; a missing key yields null through the indexer and "as", so the character gets
            // null cached data rather than an exception.
            characterData.Value.UpdateCachedSaveData(m_SaveHashTable[characterData.Key.ToString()] as Hashtable);
        } 
    }

    #endregion

    #region OBJECT_DRAGGED_FUNCTIONS

    protected void OnObjectDragged(List<InteractionData> dragBeginBuffer, List<InteractionData> dragMovedBuffer, List<InteractionData> dragEndBuffer, List<InteractionData> spawnBuffer)
    {
        if (m_LookAtObjectEnabled)
        {
            // Only one dragged object is tracked at a time; new drag begins are ignored until the
            // current drag ends.
            if (m_LastObjectDragged != null)
            {
                // Deal with the currently dragged object
                if (IsCurrentDraggedObjectInDragBuffer(dragEndBuffer))
                {
                    // Object isn't dragged anymore, stop looking at it
                    m_LastObjectDragged = null;
                    if (m_LastCharacterLookingAtObject != null && m_LastCharacterLookingAtObject.CharacterComponent != null)
                    {
                        m_LastCharacterLookingAtObject.CharacterComponent.StopLookAtTransform(false);
                        m_LastCharacterLookingAtObject = null;
                    }
                }
                else if (IsCurrentDraggedObjectInDragBuffer(dragMovedBuffer))
                {
                    // Try to get character to look at the dragged object
                    CharacterData characterData = GetCharacterToLookAtObject(m_LastObjectDragged);
                    if (characterData != null)
                    { 
                        // If previous character look at object is not null, make sure that it stops looking at the object
                        if (m_LastCharacterLookingAtObject != null && m_LastCharacterLookingAtObject.CharacterComponent != null && m_LastCharacterLookingAtObject != characterData)
                        {
                            m_LastCharacterLookingAtObject.CharacterComponent.StopLookAtTransform(false);
                            m_LastCharacterLookingAtObject = null;
                        }

                        // Character starts looking at the new dragged object
                        m_LastCharacterLookingAtObject = characterData;
                        if (m_LastCharacterLookingAtObject.CharacterComponent != null)
						{ 
							m_LastCharacterLookingAtObject.CharacterComponent.LookAtTransform(m_LastObjectDragged.transform, m_ObjectToLookAtOffset); 
						}
                    }
                    // No character could be found to look at the dragged object
                    else if (m_LastCharacterLookingAtObject != null && m_LastCharacterLookingAtObject.CharacterComponent != null)
                    {
                        // The reference is kept here, so the character may be chosen again on a
                        // later move without calling stop twice.
                        m_LastCharacterLookingAtObject.CharacterComponent.StopLookAtTransform(false);
                    }
                }
                // Dragged object isn't in the drag buffer anymore even though the dragged object wasn't dropped, stop looking at object
                else if (m_LastCharacterLookingAtObject != null && m_LastCharacterLookingAtObject.CharacterComponent != null)
                {
                    m_LastCharacterLookingAtObject.CharacterComponent.StopLookAtTransform(false);
                }
            }
            else if (dragBeginBuffer.Count > 0)
            { 
                //Set the last object dragged as the first object in this "frame's" drag begin buffer
                m_LastObjectDragged = dragBeginBuffer[0].m_InteractiveObject;

				// Cache Offset
				m_ObjectToLookAtOffset = GetOffsetFromInteractiveObject(m_LastObjectDragged);

                // We just started dragging an object, set the character to look at it
                m_LastCharacterLookingAtObject = GetCharacterToLookAtObject(m_LastObjectDragged);

                if (m_LastCharacterLookingAtObject != null && m_LastCharacterLookingAtObject.CharacterComponent != null)
                {
					m_LastCharacterLookingAtObject.CharacterComponent.LookAtTransform(m_LastObjectDragged.transform, m_ObjectToLookAtOffset); 
                }
            }
        }
    }

    protected CharacterData GetCharacterToLookAtObject(InteractiveObject interactiveObject)
    {
        CharacterData characterDataToReturn = null;
        float closestCharacterDistanceToObject = float.MaxValue;

        // Cycle through currently seen rooms to find available characters
        List<CharacterComponent> charactersInCurrentlySeenRooms = GetCharactersInCurrentlySeenRooms();
        for(int i = 0; i < charactersInCurrentlySeenRooms.Count; ++i)
        {
            CharacterComponent characterComponent = charactersInCurrentlySeenRooms[i];
            if (characterComponent.CanLookAtDraggedObject)
            {
                // Don't steal a character away from another object that the character might be looking at at the moment
                if (characterComponent.InteractiveObject != interactiveObject)
                {
                    // See if the character is close enough to the dragged object
                    float distance = Vector3.Distance(characterComponent.InteractiveObject.transform.position, interactiveObject.transform.position);
                    // Only characters within 10 units of the dragged object are candidates; the
                    // closest of them wins.
                    if (distance <=  MAX_DISTANCE_FROM_OBJECT_DRAGGED)
                    {
                        // If we don't have any character closer to the dragged object yet, or the character compared against is closer to what we already have
                        if(characterDataToReturn == null || distance < closestCharacterDistanceToObject)
                        { 
                            characterDataToReturn = GetCharacterData(characterComponent);
                            closestCharacterDistanceToObject = distance;
                        }
                         
                    }
                }
            }
        }
        return characterDataToReturn;
    }

    protected bool IsCurrentDraggedObjectInDragBuffer(List<InteractionData> dragMovedBuffer)
    {
        for (int i = 0; i < dragMovedBuffer.Count; ++i)
        {
            if (dragMovedBuffer[i].ContainsInteractiveObject(m_LastObjectDragged))
            {
                return true;
            }
        }

        return false;
    }

	protected Vector3 GetOffsetFromInteractiveObject(InteractiveObject interactiveObject)
	{
        Vector3 offset = GENERIC_OFFSET;
        Collider interactiveObjectCollider = interactiveObject.Collider;
		
		if(interactiveObjectCollider != null)
		{
			// Aims at the collider centre raised by a quarter of its height, plus one unit; for
			// example, a centre 0.5 above the pivot with extents.y 1 gives 1 + 0.5 + 0.5 = 2 units
			// up.
			offset += interactiveObjectCollider.bounds.center - interactiveObject.transform.position + new Vector3(0,interactiveObjectCollider.bounds.extents.y/2, 0);
		}
		
		return offset;
	}

    #endregion

    #region CLEAN_FOR_RESTOCKING_FUNCTIONS

    protected void CleanObjectsInCharacterHand(CharacterData characterData)
    {
        Hashtable currentCharacterSaveFile = characterData.GetCurrentCachedSaveHashtable();

        if (currentCharacterSaveFile != null && currentCharacterSaveFile.ContainsKey("ObjectsInHandsNames"))
        {
            // Numbered winnable objects held in hand are reported as destroyed before their names
            // are dropped, so they are not lost along with the entry.
            object[] prefabNames = (((ArrayList)currentCharacterSaveFile["ObjectsInHandsNames"]).ToArray());

            for (int i = 0; i < prefabNames.Length; ++i)
            {
                if (ApplicationServices.Instance.WinnableObjectManagerService.IsObjectNumberedWinnableObject(prefabNames[i].ToString()))
                {
                    ApplicationServices.Instance.WinnableObjectManagerService.OnNumberedWinnableObjectDestruction(prefabNames[i].ToString(), true, false);
                }
            }

            currentCharacterSaveFile.Remove("ObjectsInHandsNames");
        }

        List<System.Collections.Hashtable> objectDatas = SaveFileParsingHelper.GetAllCharacterHandsObjectData(currentCharacterSaveFile);

        if (objectDatas != null)
        {
            for (int i = 0; i < objectDatas.Count; i++)
            {
                System.Collections.Hashtable objectData = objectDatas[i];

                if (objectData != null && objectData.ContainsKey("FormattedName"))
                {
                    string objectName = objectData["FormattedName"].ToString();

                    // Gift boxes can contain a numbered collectible, which is released through the
                    // box's container data.
                    if (objectName == "GiftBox")
                    {
                        UpdateWinnableObjectFromGiftBoxSaveData(objectData);
                    }

                }

            }

        }

        SaveFileParsingHelper.ClearCharacterHandsSaveDataFromCharacterData(currentCharacterSaveFile);
    }

    void UpdateWinnableObjectFromGiftBoxSaveData(System.Collections.Hashtable giftBoxObjectSaveData)
    {
        System.Collections.Hashtable containerDataHashtable = null;
        if (giftBoxObjectSaveData.ContainsKey("ContainerDataComponent"))
        {
            containerDataHashtable = giftBoxObjectSaveData["ContainerDataComponent"] as System.Collections.Hashtable;
        }

        if (containerDataHashtable != null && containerDataHashtable.ContainsKey("PrefabFormattedName"))
        {
            string packCollectibleName = containerDataHashtable["PrefabFormattedName"].ToString();

            if (ApplicationServices.Instance.WinnableObjectManagerService.IsObjectNumberedWinnableObject(packCollectibleName))
            {
                ApplicationServices.Instance.WinnableObjectManagerService.OnNumberedWinnableObjectDestruction(packCollectibleName, true, false);
            }
        }


    }
    void CleanCharacterWishData(GameEnums.eCharacters character)
    {
        System.Collections.Hashtable currentCharacterWishes = ApplicationServices.Instance.SaveManagerService.LoadWishesData();
        string characterName = character.ToString();

        if (currentCharacterWishes != null && currentCharacterWishes.ContainsKey(characterName))
        {
            currentCharacterWishes.Remove(characterName);
            ApplicationServices.Instance.SaveManagerService.SaveWishesData(currentCharacterWishes);
        }
    }

    void OverrideCharacterSaveFileWithCachedData(List<CharacterData> charactersToUpdate)
    {
        // Cached per-character tables overwrite only entries that already exist on disk;
        // characters with no saved entry are not added.
        m_SaveHashTable = ApplicationServices.Instance.SaveManagerService.LoadCharacterData();

        for (int i = 0; i < charactersToUpdate.Count; ++i)
        {
            CharacterData characterData = charactersToUpdate[i];
            Hashtable characterCachedSaveData = characterData.GetCurrentCachedSaveHashtable();
            if(characterCachedSaveData != null)
            {
                string key = characterData.CharacterType.ToString();
                if (m_SaveHashTable.ContainsKey(key))
                {
                    m_SaveHashTable[key] = characterCachedSaveData;
                }
            }
        }
        ApplicationServices.Instance.SaveManagerService.SaveCharacterData(m_SaveHashTable);

        // Refreshed afterwards so each character's cache points at the table that was just
        // written.
        UpdateCachedSaveData();
    }

    #endregion
}
