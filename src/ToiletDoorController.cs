/*
 * Once the save/load handler reports that every interactive object is initialized, the door starts
 * listening to its interaction blocker. Whenever that blocker blocks an object, the tap-rotate
 * door is opened, but only if it is closed and the animation anchor is not occupied.
 */
using UnityEngine;

/// <summary>
/// This class is responsible for managing the toilet door's opening/closing logic, based on the status of its binded components and
/// any Interaction Blockers that may be blocking the objects it holds.
/// </summary>
public class ToiletDoorController : MonoBehaviour 
{
    #region Enumerators

    public enum eDoorsState
    {
        NONE = 0,
        OPENED = 1,
        CLOSED = 2,
    }

    #endregion

    #region Methods

    [SerializeField]
    protected SaveLoadHandler m_SaveLoadHandler = default;

    [SerializeField]
    protected TapRotateOpenComponent m_TapRotateOpenComponent = default;

    [SerializeField]
    protected ToiletAnimationAnchorComponent m_ToiletAnimationAnchorComponent = default;

    [SerializeField]
    protected InteractionBlocker m_InteractionBlockerThatOpenDoor = default;

    protected eDoorsState m_DoorsState = eDoorsState.CLOSED;

    public void Awake() 
    {
        if(m_SaveLoadHandler != null)
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized += Init;
    }

    public void OnDestroy() 
    {
        // Both handlers are removed here because Init may never have run, leaving the first
        // subscription in place, or may have run and added the second.
        if(m_SaveLoadHandler != null)
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= Init;

        if(m_InteractionBlockerThatOpenDoor != null)
            m_InteractionBlockerThatOpenDoor.m_OnBlockAction -= OnBlockerBlockingObject;
    }

    private void Init()
    {
        // Unsubscribing on the first call makes Init run only once.
        if(m_SaveLoadHandler != null)
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= Init;
        
        if(m_InteractionBlockerThatOpenDoor != null) 
            m_InteractionBlockerThatOpenDoor.m_OnBlockAction += OnBlockerBlockingObject;
    }

    private void OnBlockerBlockingObject(InteractiveObject interactiveObject) 
    {
        // The door opens only from CLOSED, so a block while it is already opening or open does not
        // reset it.
        if(!m_ToiletAnimationAnchorComponent.IsOccupied && m_TapRotateOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSED)
            m_TapRotateOpenComponent.SetOpenState(true);
    }

    #endregion

}
