/*
 * Holds one character's persistent state (type, position, floor, room, elevator, tray and held
 * flags, and the nested save table of its interactive object) and moves it between a live scene
 * object and Hashtable save data. An instance is built either from a loaded table or from a bare
 * character type. LoadCharacter instantiates the prefab when no component is linked, loads the
 * nested data, places the object and can spawn it. UpdateInfo and SaveData read the live object
 * back into the fields and into m_SaveHashTable. That table is one reused instance that each save
 * clears and refills, and positions inside the elevator are stored as offsets from it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CharacterData
{
    #region Constants

    /// <summary>
    /// Public so other code, such as SaveFileParsingHelper, can walk down into the saved tables
    /// using the same keys.
    /// </summary>
    public const string SAVE_CHARACTER_SAVE_DATA_KEY = "CharacterSaveData";
    public const string SAVE_OBJECTS_IN_HANDS_NAMES_KEY = "ObjectsInHandsNames";
    public const string SAVE_CHARACTER_COMPONENT_DATA_NAME_KEY = "CharacterComponent";

    private const string SAVE_CHARACTER_POSITION_KEY = "CharacterPosition";
    private const string SAVE_CHARACTER_IS_IN_ELEVATOR_KEY = "CharacterIsInElevator";
    private const string SAVE_CURRENT_FLOOR_INDEX_KEY = "CurrentFloorIndex";
    private const string SAVE_CURRENT_ROOM_ID_KEY = "CurrentRoomId";
    private const string SAVE_CHARACTER_TYPE_KEY = "CharacterType";
    private const string SAVE_CHARACTER_IS_HELD_BY_CHARACTER_KEY = "CharacterIsHeldByCharacter";
    private const string SAVE_CHARACTER_IS_IN_TRAY = "CharacterInTray";

    private const string CHARACTER_PREFABS_FOLDER_PATH = "Prefabs/Gameplay/Characters/";
    /// <summary>
    /// Max spawn radius passed to Spawn while locked FTUX is active; the other spawn path passes -1
    /// instead.
    /// </summary>
    private const float FTUX_CUSTOM_MAX_SPAWN_RADIUS = 7.5f;

    #endregion // Constants

    #region Class Data

    /// <summary>
    /// Cached result of the last save. It is cleared and refilled rather than reallocated, so a
    /// table handed out earlier changes on the next save call.
    /// </summary>
    private System.Collections.Hashtable m_SaveHashTable = new System.Collections.Hashtable();

    /// <summary>
    /// The live scene references. Both are null until the character is created or linked through
    /// UpdateInfo, and CleanUpOnGameSceneExit clears them.
    /// </summary>
    private CharacterComponent m_CharacterComponent;
    private InteractiveObject m_CharacterObject;

    private GameEnums.eCharacters m_CharacterType;

    /// <summary>
    /// World position, or an offset from the elevator when m_IsSavedInElevator is true. For
    /// example, a character at (3,5,0) with the elevator at (3,2,0) stores (0,3,0).
    /// </summary>
    private Vector3 m_CharacterPosition;
    private bool m_IsSavedInElevator;
    private bool m_IsHeldByCharacter;

    /// <summary>
    /// -1 means no floor is set, and UpdateInfo treats a -1 argument as "keep the current value".
    /// </summary>
    private int m_CurrentFloorIndex;
    private string m_CurrentRoomId;

    private System.Collections.Hashtable m_CharacterSaveData = new System.Collections.Hashtable();
    /// <summary>
    /// Reused buffer handed to SerializeVector3 on each save.
    /// </summary>
    private float[] m_SavePositionArray = new float[3];

    /// <summary>
    /// Starts true. LoadCharacter spawns the object only when this is false.
    /// </summary>
    private bool m_IsInTray = true;

    #endregion // Class Data

    #region Lifecycle

    /// <summary>
    /// Reads every field from a table written by SaveData. The floor, room and type keys must be
    /// present, because ToString is called on their values directly.
    /// </summary>
    public CharacterData(System.Collections.Hashtable loadData)
    {
        m_CharacterPosition = SerializationHelper.DeSerializeVector3(loadData[SAVE_CHARACTER_POSITION_KEY]);
        m_IsSavedInElevator = SerializationHelper.DeSerializeBool(loadData[SAVE_CHARACTER_IS_IN_ELEVATOR_KEY]);
        m_IsHeldByCharacter = SerializationHelper.DeSerializeBool(loadData[SAVE_CHARACTER_IS_HELD_BY_CHARACTER_KEY]);
        // Going through ToString accepts either a boxed int or its string form.
        m_CurrentFloorIndex = int.Parse(loadData[SAVE_CURRENT_FLOOR_INDEX_KEY].ToString());
        m_CurrentRoomId = loadData[SAVE_CURRENT_ROOM_ID_KEY].ToString();
        // Parses the enum by name, matching the ToString form written by SaveData.
        m_CharacterType = (GameEnums.eCharacters)System.Enum.Parse(typeof(GameEnums.eCharacters), loadData[SAVE_CHARACTER_TYPE_KEY].ToString());
        m_IsInTray = SerializationHelper.DeSerializeBool(loadData[SAVE_CHARACTER_IS_IN_TRAY]);
        // The as-cast yields null when the key is absent or holds a different type.
        m_CharacterSaveData = loadData[SAVE_CHARACTER_SAVE_DATA_KEY] as Hashtable;
    }

    /// <summary>
    /// Fresh character: zero position, floor -1, empty room, not in the elevator or held, and in
    /// the tray.
    /// </summary>
    public CharacterData(GameEnums.eCharacters characterType)
    {
        m_CharacterPosition = Vector3.zero;
        m_IsSavedInElevator = false;
        m_IsHeldByCharacter = false;
        m_CurrentFloorIndex = -1;
        m_CurrentRoomId = string.Empty;
        m_CharacterType = characterType;

        m_CharacterSaveData = new Hashtable();
        m_IsInTray = true;
    }

    #endregion // Lifecycle

    #region Properties

    public bool IsSavedInElevator
    {
        get { return m_IsSavedInElevator; }
    }

    public bool IsInTray
    {
        get { return m_IsInTray; }
        set { m_IsInTray = value; }
    }

    public bool IsHeldByCharacter
    {
        get { return m_IsHeldByCharacter; }
    }

    public int CurrentFloorIndex
    {
        get { return m_CurrentFloorIndex; }
    }

    public string CurrentRoomId
    {
        get { return m_CurrentRoomId; }
        set { m_CurrentRoomId = value; }
    }

    public GameEnums.eCharacters CharacterType
    {
        get { return m_CharacterType; }
    }

    public CharacterComponent CharacterComponent
    {
        get { return m_CharacterComponent; }
    }

    public bool IsUnlocked
    {
        get { return GetIsUnlocked(); }
    }

    /// <summary>
    /// True once a component is linked. This does not by itself mean its interactive object still
    /// exists.
    /// </summary>
    private bool IsLoaded
    {
        get { return (m_CharacterComponent != null); }
    }

    /// <summary>
    /// Prefers the component's own interactive object and falls back to the stored reference.
    /// </summary>
    private InteractiveObject CharacterObject
    {
        get
        {
            if (m_CharacterComponent != null && m_CharacterComponent.InteractiveObject != null)
                return m_CharacterComponent.InteractiveObject;
            else if (m_CharacterObject != null)
                return m_CharacterObject;
            else
                return null;
        }
    }
    #endregion // Properties

    #region Class Methods

    /// <summary>
    /// Called when the player exits the house and the character data is saved
    /// </summary>
    public System.Collections.Hashtable SaveData()
    {
        // Without a live component this returns null rather than the previous cached table.
        if (m_CharacterComponent == null)
            return null;

        // Cleared first because Hashtable.Add throws on a key that is already present.
        m_SaveHashTable.Clear();

        Transform elevatorTransform = null;
        // Reset so a character that has left the elevator is saved with its plain position.
        // Outside the elevator m_CharacterPosition is not refreshed here and keeps the value last
        // set by UpdateInfo or by loading.
        m_IsSavedInElevator = false;
        // Inside the elevator, the stored position becomes the offset from the elevator, and the
        // elevator transform is handed to the object's own Save.
        if (!GameServices.IsInstanceNull
            && GameServices.Instance.ElevatorService != null
            && m_CharacterObject != null
            && GameServices.Instance.ElevatorService.IsObjectInElevator(m_CharacterObject)
            )
        {
            elevatorTransform = GameServices.Instance.ElevatorService.ElevatorInteractiveObject.transform;
            m_CharacterPosition = m_CharacterObject.transform.position - GameServices.Instance.ElevatorService.ElevatorInteractiveObject.transform.position;
            m_IsSavedInElevator = true;
        }

        InHandSpecificationsComponent inHandsSpecs = CharacterComponent.InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        // Held means the in-hand component reports a current hands manager.
        m_IsHeldByCharacter = (inHandsSpecs != null && inHandsSpecs.CurrentCharacterHandsManager != null) ? true : false;
        m_SaveHashTable.Add(SAVE_CHARACTER_SAVE_DATA_KEY, CharacterObject.Save(elevatorTransform));
        m_SaveHashTable.Add(SAVE_CHARACTER_POSITION_KEY, SerializationHelper.SerializeVector3(m_CharacterPosition, m_SavePositionArray));
        m_SaveHashTable.Add(SAVE_CHARACTER_IS_IN_ELEVATOR_KEY, m_IsSavedInElevator);
        m_SaveHashTable.Add(SAVE_CHARACTER_IS_HELD_BY_CHARACTER_KEY, m_IsHeldByCharacter);
        m_SaveHashTable.Add(SAVE_CURRENT_FLOOR_INDEX_KEY, m_CurrentFloorIndex);
        m_SaveHashTable.Add(SAVE_CURRENT_ROOM_ID_KEY, m_CurrentRoomId);
        m_SaveHashTable.Add(SAVE_CHARACTER_TYPE_KEY, m_CharacterType.ToString());
        m_SaveHashTable.Add(SAVE_CHARACTER_IS_IN_TRAY, m_IsInTray);
        m_SaveHashTable.Add(SAVE_OBJECTS_IN_HANDS_NAMES_KEY, m_CharacterComponent.CharacterHandsManager.GenerateObjectsInHandNamesList());

        return m_SaveHashTable;
    }

    /// <summary>
    /// Unlike SaveData, this needs no live object. It resets position, room and floor to the
    /// fresh-character values and writes only five keys, with no nested object data, tray flag or
    /// held flag.
    /// </summary>
    public System.Collections.Hashtable SaveDefaultCharacterData()
    {
        m_SaveHashTable.Clear();
        m_IsSavedInElevator = false;
        m_CharacterPosition = Vector3.zero;
        m_CurrentRoomId = string.Empty;
        m_CurrentFloorIndex = -1;

        m_SaveHashTable.Add(SAVE_CURRENT_ROOM_ID_KEY, m_CurrentRoomId);
        m_SaveHashTable.Add(SAVE_CHARACTER_POSITION_KEY, SerializationHelper.SerializeVector3(m_CharacterPosition, m_SavePositionArray));
        m_SaveHashTable.Add(SAVE_CHARACTER_IS_IN_ELEVATOR_KEY, m_IsSavedInElevator);
        m_SaveHashTable.Add(SAVE_CURRENT_FLOOR_INDEX_KEY, m_CurrentFloorIndex);
        m_SaveHashTable.Add(SAVE_CHARACTER_TYPE_KEY, m_CharacterType.ToString());

        return m_SaveHashTable;
    }

    /// <summary>
    /// Returns the live cached table itself, which the next save or update overwrites.
    /// </summary>
    public System.Collections.Hashtable GetCurrentCachedSaveHashtable()
    {
        return m_SaveHashTable;
    }

    public void UpdateCachedSaveData(System.Collections.Hashtable saveData)
    {
        // Null input leaves the cache untouched. Otherwise the same table instance is refilled
        // with saveData's keys.
        if (saveData != null)
        {
            m_SaveHashTable.Clear();
            // Deep copy all the data so there is no reference weirdness
            foreach (System.Collections.DictionaryEntry entry in saveData)
            {
                m_SaveHashTable.Add(entry.Key, entry.Value);
            }
        }
    }

    public void LoadCharacter(bool spawnCharacter, Hashtable loadData = null, bool onSpawnReposition = false)
    {
        // The nested object data comes from loadData when it is given, otherwise from the cached
        // table filled by SaveData, SaveDefaultCharacterData or UpdateCachedSaveData.
        if (loadData != null)
        {
            m_CharacterSaveData = loadData[SAVE_CHARACTER_SAVE_DATA_KEY] as Hashtable;
        }
        else
        {
            m_CharacterSaveData = m_SaveHashTable[SAVE_CHARACTER_SAVE_DATA_KEY] as Hashtable;
        }

        // Checked again after creation because InstantiateCharacter returns null for a type with
        // no prefab name, which leaves IsLoaded false.
        if (!IsLoaded)
            CreateInteractiveObject();

        if (IsLoaded)
        {
            CharacterObject.Load(m_CharacterSaveData);
            if (m_IsSavedInElevator)
            {
                // Adds the elevator's current position back to the stored offset. For example,
                // offset (0,3,0) with the elevator at (3,2,0) gives (3,5,0).
                CharacterObject.transform.position = m_CharacterPosition + GameServices.Instance.ElevatorService.ElevatorInteractiveObject.transform.position;
            }
            else
            {
                CharacterObject.transform.position = m_CharacterPosition;
            }

            // Raises the object to the room floor if it would start below it.
            CharacterObject.transform.position = AdjustCharacterSpawnPosition(CharacterObject.transform.position);

            // Initialized before any Spawn call, and initialized even when no spawn is requested.
            CharacterObject.Initialize();
            if (spawnCharacter && IsInTray == false)
            {
                // If player is in FTUX, spawn character to be within a radius of the default position (x & z)
                if (!GameServices.IsInstanceNull && GameServices.Instance.FTUXService.IsInLockedFTUX)
                    CharacterObject.Spawn(FTUX_CUSTOM_MAX_SPAWN_RADIUS, true);
                else
                    CharacterObject.Spawn(-1, true); // let the 'spawn behavior' decide how much to use the default max radius
            }
        }
    }

    public void UpdateInfo(CharacterComponent characterComponent, int floorIndex = -1, string roomId = null)
    {
        // Tray characters and components without an interactive object are ignored, so instances
        // made by InstantiateStoreCharacter are never linked here.
        if (characterComponent == null
            || characterComponent.IsTrayCharacter
            || characterComponent.InteractiveObject == null)
            return;

        // When a different component replaces the tracked one, the old object is released from the
        // interaction manager and its destruction is started before the new one is linked.
        if (m_CharacterComponent != null && m_CharacterComponent != characterComponent)
        {
            if (!GameServices.IsInstanceNull && GameServices.Instance.InteractionManagerService != null && m_CharacterComponent.InteractiveObject != null)
            {
                // Release request built with no touch: state NONE, zero position, empty hit and -1
                // for the trailing values.
                InteractionData interactionData = new InteractionData(m_CharacterComponent.InteractiveObject, new TouchEvent(), GameEnums.eTouchState.NONE, false, false, Vector3.zero, false, default(RaycastHit), false, null, false, -1f, -1f);
                GameServices.Instance.InteractionManagerService.ReleaseObject(interactionData);
            }

            if (m_CharacterComponent.InteractiveObject != null)
                m_CharacterComponent.InteractiveObject.StartDestruction();
        }

        m_CharacterComponent = characterComponent;
        m_CharacterObject = characterComponent.InteractiveObject;
        // Takes the object's world position only while the current view is "GameScene"; in other
        // views the previous position is kept.
        if (!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.name == "GameScene"
        && characterComponent.InteractiveObject != null)
        {
            m_CharacterPosition = characterComponent.InteractiveObject.transform.position;
            m_IsSavedInElevator = false;
        }
        Transform elevatorTransform = null;
        // Same elevator check as SaveData. Inside the elevator it overrides the position with the
        // offset from the elevator.
        if (!GameServices.IsInstanceNull
            && GameServices.Instance.ElevatorService != null && GameServices.Instance.ElevatorService.ElevatorInteractiveObject != null
            && m_CharacterObject != null
            && GameServices.Instance.ElevatorService.IsObjectInElevator(m_CharacterObject)
            )
        {
            elevatorTransform = GameServices.Instance.ElevatorService.ElevatorInteractiveObject.transform;
            m_CharacterPosition = m_CharacterObject.transform.position - GameServices.Instance.ElevatorService.ElevatorInteractiveObject.transform.position;
            m_IsSavedInElevator = true;
        }


        if (m_CharacterComponent != null && m_CharacterComponent.InteractiveObject != null)
        {
            InHandSpecificationsComponent inHandsSpecs = m_CharacterComponent.InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
            m_IsHeldByCharacter = (inHandsSpecs != null && inHandsSpecs.CurrentCharacterHandsManager != null) ? true : false;
            m_CharacterSaveData = m_CharacterComponent.InteractiveObject.Save(elevatorTransform);
            // Only the nested-data entry of the cache is refreshed; the other cached keys stay as
            // the last save wrote them.
            if (m_SaveHashTable != null && m_CharacterSaveData != null)
            {
                if (m_SaveHashTable.ContainsKey(SAVE_CHARACTER_SAVE_DATA_KEY))
                {
                    m_SaveHashTable[SAVE_CHARACTER_SAVE_DATA_KEY] = m_CharacterSaveData;
                }
                else
                {
                    m_SaveHashTable.Add(SAVE_CHARACTER_SAVE_DATA_KEY, m_CharacterSaveData);
                }
            }
        }

        // -1 and a null or empty room mean "keep the current value". For example, UpdateInfo(c)
        // leaves both floor and room unchanged.
        if (floorIndex != -1)
            m_CurrentFloorIndex = floorIndex;

        if (!string.IsNullOrEmpty(roomId))
            m_CurrentRoomId = roomId;
    }

    public InteractiveObject GetCharacterObject(bool releaseFromReceivers, bool loadCharacterIfNull = true)
    {
        // With no object and loading allowed, the character is created and loaded without
        // spawning, and the release step is skipped. With an existing object and
        // releaseFromReceivers set, it is released from the interaction manager first.
        if (CharacterObject == null && loadCharacterIfNull)
            LoadCharacter(false);
        else if (!GameServices.IsInstanceNull && releaseFromReceivers)
        {
            InteractionData interactionData = new InteractionData(CharacterObject, new TouchEvent(), GameEnums.eTouchState.NONE, false, false, Vector3.zero, false, default(RaycastHit), false, null, false, -1f, -1f);
            GameServices.Instance.InteractionManagerService.ReleaseObject(interactionData);
        }

        // Can still be null if instantiation failed or loading was not allowed.
        return CharacterObject;
    }

    public static string GetCharacterObjectNameFromEnum(GameEnums.eCharacters character)
    {
        string objectName = string.Empty;
        // Types missing from the name dictionary yield an empty string.
        if (GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY.ContainsKey(character))
            objectName = GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY[character];

        return objectName;
    }

    public static InteractiveObject InstantiateCharacter(GameEnums.eCharacters character)
    {
        // Types with no mapped name return null without loading anything.
        string prefabName = GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY.ContainsKey(character) ? GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY[character] : null;
        if (!string.IsNullOrEmpty(prefabName))
        {
            // Loads the prefab from Resources at the characters folder plus the mapped name.
            InteractiveObject go = MonoBehaviour.Instantiate(Resources.Load<InteractiveObject>(CHARACTER_PREFABS_FOLDER_PATH + prefabName));
            // Strips the "(Clone)" suffix so the instance name equals the mapped prefab name.
            go.name = go.name.Replace("(Clone)", string.Empty);

            // Every character instance is parented under the characters service.
            go.transform.parent = ApplicationServices.Instance.CharactersService.transform;
            return go;
        }

        return null;
    }

    public static CharacterComponent InstantiateStoreCharacter(GameEnums.eCharacters characterID)
    {
        InteractiveObject characterIO = InstantiateCharacter(characterID);

        if (characterIO != null)
        {
            // IsTrayCharacter is set before Initialize so that initialization already sees the
            // flag, and UpdateInfo will ignore this component.
            CharacterComponent characterComponent = characterIO.GetInteractiveComponent<CharacterComponent>();
            characterComponent.IsTrayCharacter = true; // flag as a tray character so we don't have issues w/registering them in the app

            characterIO.Initialize();

            characterComponent.SetAsUICharacter();
            // Moved to the store layer.
            characterComponent.CharacterCustomizations.SetToLayer(GameConstants.LayerInfo.Layers.STORE_LAYER);

            return characterComponent;
        }

        return null;
    }

    public void CleanUpOnGameSceneExit()
    {
        // Only drops the references without destroying anything. The saved fields remain, so the
        // next LoadCharacter instantiates a new object.
        m_CharacterComponent = null;
        m_CharacterObject = null;
    }

    private bool GetIsUnlocked()
    {
        // Types with no prefab name count as unlocked; all others are checked through BDHHelper by
        // prefab name.
        bool isUnlocked = true;

        string prefabName = string.Empty;
        if (GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY.ContainsKey(m_CharacterType))
            prefabName = GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY[m_CharacterType];

        if (!string.IsNullOrEmpty(prefabName))
            isUnlocked = BDHHelper.IsItemUnlocked(prefabName);

        return isUnlocked;
    }

    #region Coroutines

    /// <summary>
    /// Waits for two frame ends before moving the object, then spawns it with Spawn's default
    /// arguments if requested.
    /// </summary>
    private IEnumerator WaitAndSetPosition(Vector3 position, bool spawnCharacter)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        CharacterObject.transform.position = position;
        if (spawnCharacter)
            CharacterObject.Spawn();
    }

    #endregion // Coroutines

    #region Private Methods

    private void CreateInteractiveObject()
    {
        // If instantiation fails, both references stay null and IsLoaded stays false.
        if (IsLoaded)
            return;

        // Loading the character for the given index
        InteractiveObject go = CharacterData.InstantiateCharacter(m_CharacterType);
        if (go != null)
        {
            m_CharacterObject = go;
            m_CharacterComponent = go.GetInteractiveComponent<CharacterComponent>();
        }
    }

    /// <summary>
    /// Only raises y. A position below the floor marker of the room containing it is lifted to that
    /// floor's height, for example (2,-0.5,4) in a room with its floor at y=0 becomes (2,0,4).
    /// Outside any room, or without GameServices, the position is returned unchanged.
    /// </summary>
    private Vector3 AdjustCharacterSpawnPosition(Vector3 originalPosition)
    {
        Vector3 position = originalPosition;
        if (!GameServices.IsInstanceNull)
        {
            Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(position);
            if (room != null)
            {
                if (position.y < room.FloorPositionIndicator.position.y)
                    position.y = room.FloorPositionIndicator.position.y;
            }
        }

        return position;
    }

    #endregion // Private Methods

    #endregion // Class Methods
}
