/*
 * Serves as the base for per-room first-time flows, holding the room id, a completion flag saved
 * under a room-specific key, and a completion event. Init loads the flag. OnRoomEnter calls
 * EnterRoom at once, or after the house-transition loading outro if info or wallpaper loading is
 * showing. Subclasses override EnterRoom, OnRoomExit, ResetFTUX and the tray items, and call
 * NotifyRoomFtuxCompleted to save and announce completion. Shared helpers place the RALVOVIK
 * character in a room, freeing a slot when the room is full, and check whether it is on screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
* @class BaseRoomFTUX
* @brief base class to handle a room FTUX
*/
public abstract class BaseRoomFTUX : MonoBehaviour
{
    #region Constants
    public const string ROOM_FTUX_COMPLETED_PREFIX = "RoomFtuxCompleted_";

    /// <summary>
    /// A character already in the room and within this distance counts as in place, so
    /// SpawnRalvovikInRoomForFtux returns it without moving it.
    /// </summary>
    private const float CHARACTER_SPAWN_DISTANCE_LIMIT = 2f;
    #endregion

    #region Member Variables
    [SerializeField] protected string m_RoomId;
    protected bool m_IsFtuxCompleted;

    protected RoomFTUXController m_FTUXController;
    protected CharacterComponent m_Ralvovik;
    protected Action<BaseRoomFTUX> m_OnRoomFtuxCompleted;
    protected bool m_AllowFtuxVOs = true;

    protected List<CharacterComponent> m_CharactersSearchList = new List<CharacterComponent>();
    protected List<InteractiveObject> m_TempInteractiveObjectList = new List<InteractiveObject>();

    protected List<GameEnums.eTrayType> m_FtuxTrayTypes = new List<GameEnums.eTrayType>();
    #endregion

    #region Accessors
    public string RoomId
    {
        get { return m_RoomId; }
    }

    public bool AllowFtuxVOs
    {
        get { return m_AllowFtuxVOs; }
    }

    public bool IsFtuxCompleted
    {
        get { return m_IsFtuxCompleted; }
    }

    /// <summary>
    /// Removing before adding keeps a single copy of each handler, so subscribing the same method
    /// twice still invokes it once.
    /// </summary>
    public event Action<BaseRoomFTUX> OnRoomFtuxCompleted
    {
        add
        {
            m_OnRoomFtuxCompleted -= value;
            m_OnRoomFtuxCompleted += value;
        }
        
        remove
        {
            m_OnRoomFtuxCompleted -= value;
        }
    }

    /// <summary>
    /// For example, m_RoomId Kitchen gives RoomFtuxCompleted_Kitchen; rooms that share an id share
    /// one saved flag.
    /// </summary>
    protected string FtuxCompletedSaveKey
    {
        get { return ROOM_FTUX_COMPLETED_PREFIX + m_RoomId; }
    }

    public List<GameEnums.eTrayType> FtuxTrayTypes
    {
        get { return m_FtuxTrayTypes; }
    }
    #endregion

    #region MonoBehaviours
    /// <summary>
    /// Unsubscribes from the loading service so a deferred entry cannot call EnterRoom on a
    /// destroyed object, and drops completion subscribers.
    /// </summary>
    protected virtual void OnDestroy()
    {
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnLoadingDone;
        m_OnRoomFtuxCompleted = null;
        m_CharactersSearchList.Clear();
        m_FtuxTrayTypes.Clear();
    }

    protected virtual void Update() { }
    #endregion

    #region MainMethods
    /// <summary>
    /// Completion defaults to false when nothing is saved under the key.
    /// </summary>
    public virtual void Init(RoomFTUXController controller)
    {
        m_FTUXController = controller;

        m_IsFtuxCompleted = SaveManager.Instance.Load(FtuxCompletedSaveKey, false);
    }

    public void OnRoomEnter()
    {
        // In these two loading states, entry waits for the outro. Removing before adding stops
        // repeated calls from entering the room twice.
        if (ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.INFO_LOADING ||
            ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.WALLPAPER_LOADING)
        {
            ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnLoadingDone;
            ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += OnLoadingDone;
        }
        else
        {
            EnterRoom();
        }
    }

    public virtual void OnRoomExit() { }
    public virtual void ResetFTUX() { }

    public virtual List<string> GetItemsToShowForFTUXTray()
    {
        return null;
    }
    #endregion

    #region HelperMethods
    protected virtual void EnterRoom() { }

    /// <summary>
    /// Unsubscribes first, so each OnRoomEnter fires the deferred entry only once.
    /// </summary>
    protected virtual void OnLoadingDone()
    {
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnLoadingDone;
        EnterRoom();
    }

    /// <summary>
    /// Saves before invoking, so handlers already see the flag set and persisted.
    /// </summary>
    protected virtual void NotifyRoomFtuxCompleted()
    {
        m_IsFtuxCompleted = true;
        SaveManager.Instance.Save(FtuxCompletedSaveKey, true);
        m_OnRoomFtuxCompleted?.Invoke(this);
    }

    /// <summary>
    /// The spawn point is the FTUXRoom anchor, or else the middle of the room limits one unit above
    /// the floor. For example, limits at x 2 and x 8 give x 5.
    /// </summary>
    protected virtual CharacterComponent SpawnRalvovikInRoomForFtux(Room room)
    {
        // Get Barbie character instance
        InteractiveObject barbie = ApplicationServices.Instance.CharactersService.GetCharacter(GameEnums.eCharacters.RALVOVIK);
        CharacterComponent barbieCharComp = barbie.GetInteractiveComponent<CharacterComponent>();

        Vector3 spawnPosition = Vector3.zero;
        FTUXRoom ftuxRoom = room as FTUXRoom;
        if (ftuxRoom != null)
        {
            spawnPosition = ftuxRoom.RalvovikFTUXAnchor.position;
        }
        else
        {
            spawnPosition.x = (room.LeftLimitPosition.x + room.RightLimitPosition.x) / 2f;
            spawnPosition.y = room.FloorPositionIndicator.position.y + 1f; 
            spawnPosition.z = room.ZCenterAnchor.position.z; 
        }

        // A character already in the room and closer than the limit is returned as is, with no
        // respawn and no anchor change.
        if (room.InteractiveObjects.Contains(barbie) && 
      	    Vector3.Distance(spawnPosition, barbie.transform.position) < CHARACTER_SPAWN_DISTANCE_LIMIT) 
        { 
            return barbieCharComp; 
        }

        bool alreadyInRoom = ApplicationServices.Instance.CharactersService.GetCharactersInRoom(room).Contains(barbieCharComp);
        // A character counts as in the room when its x lies within the room limits widened by the
        // frustum offset on both sides.
        if (!alreadyInRoom)
        {
            List<CharacterComponent> charactersOnCurrentFloor = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();
            m_CharactersSearchList.Clear();
            for (int i = 0; i < charactersOnCurrentFloor.Count; i++)
            {
                CharacterComponent character = charactersOnCurrentFloor[i];
                float frustrumOffset = GameServices.Instance.ItemPerformanceService.HorizontalFrustrumOffset;
                bool isInRoom = character.transform.position.x >= room.LeftLimitPosition.x - frustrumOffset &&
                    character.transform.position.x <= room.RightLimitPosition.x + frustrumOffset;
                if (isInRoom)
                {
                    m_CharactersSearchList.Add(character);
                }
            }

            // With MaxCharactersPerFrustrum at 3 and three matches, one match picked at random is
            // destroyed. Random.Range with ints excludes the upper bound, so every index it
            // returns is valid.
            bool roomHasSpaceForChar = m_CharactersSearchList.Count < GameServices.Instance.ItemPerformanceService.MaxCharactersPerFrustrum;
            if (!roomHasSpaceForChar)
            {
                CharacterComponent charToRemove = m_CharactersSearchList[UnityEngine.Random.Range(0, m_CharactersSearchList.Count)];
                charToRemove.InteractiveObject.StartDestruction();
            }
        }

        // Frees the character from any activity anchor and its customizations before it is moved.
        if (barbieCharComp.CharacterAnimationAnchorComponent != null)
        {
            barbieCharComp.CharacterAnimationAnchorComponent.OnCharacterRemoved();
            barbieCharComp.CharacterAnimationAnchorComponent = null;
            barbieCharComp.CharacterCustomizations.RemoveActivityCustomizations();
        }

        InteractiveObjectHelper.ResetJustDraggedOutOfTrayCharacter(barbie);

        barbie.transform.position = spawnPosition;
        barbie.Spawn(20f);

        // A transformation effect plays at the collider's vertical middle when the room's
        // restricted gender differs from the character's mapped gender.
        if(room != null && room.CurrentlyRestrictedGender != GameConstants.CHARACTER_TO_GENDER[barbieCharComp.CharacterName])
        {
            ParticleSystem ps = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation");
            BoxCollider boxCollider = barbie.Collider as BoxCollider;
            ps.transform.position = new Vector3(barbie.transform.position.x, barbie.transform.position.y + (boxCollider.bounds.size.y / 2), barbie.transform.position.z);
            ps.transform.localScale = Vector3.one;
            ps.Play();
        }

        return barbieCharComp;
    }

    /// <summary>
    /// Scans the objects in the camera frustum for a character named RALVOVIK and clears the
    /// scratch list on both returns.
    /// </summary>
    protected virtual bool RalvovikInView()
    {
        m_TempInteractiveObjectList.Clear();
        m_TempInteractiveObjectList = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsInCameraFrustrum();
        for (int i = 0; i < m_TempInteractiveObjectList.Count; ++i)
        {
            CharacterComponent character = m_TempInteractiveObjectList[i].GetInteractiveComponent<CharacterComponent>();
            if (character != null && character.CharacterName == GameEnums.eCharacters.RALVOVIK)
            {
                m_TempInteractiveObjectList.Clear();
                return true;
            }
        }

        m_TempInteractiveObjectList.Clear();
        return false;
    }
    #endregion
}
