/*
 * Spawns the object for a tray item when a touch on an unlocked item leads to creation, then feeds
 * it the ongoing touch. CreateInteractiveObject builds a character or other tray object, places it
 * at the last touch's world position and simulates a touch begin and drag begin. After that,
 * OnTouchMoved, Update and OnTouchEnded keep passing touch events to it. Three flags track the
 * phase. ForceDropCreatedCharacter ends the drag with a default touch event when no fingers remain
 * or the container is destroyed, and sets the released flag, which afterwards makes OnTouchBegan
 * refuse touches and stops forwarding in the move and end handlers.
 */
using UnityEngine;
using System;

public class CharacterItemContainer : DraggableItemContainer
{
    /// <summary>
    /// Null when the base item is not a CharacterTrayScrollDataItem, which is why every touch
    /// handler checks it first.
    /// </summary>
    private CharacterTrayScrollDataItem CharacterTrayScrollDataItem { get { return m_ScrollDataItem as CharacterTrayScrollDataItem; } }

    protected InteractiveObject m_InteractiveObject;

    private bool m_InteractiveObjectOnTouchBegan;
    private bool m_InteractiveObjectOnDragBegan;
    private bool m_InteractiveObjectReleased;
    /// <summary>
    /// Written only in OnTouchMoved for unlocked items. It supplies the position and simulated
    /// begin in CreateInteractiveObject and the per-frame drag in Update.
    /// </summary>
    private TouchEvent m_LastTouchEvent;

    protected override void Update()
    {
        base.Update();

        // Re-sends the last move event every frame while dragging, so the object keeps receiving
        // drag updates even in frames with no new touch move.
        if (m_InteractiveObjectOnDragBegan && m_InteractiveObject != null)
        {
            m_InteractiveObject.OnObjectDragMoved(m_LastTouchEvent);
        }
    }

    protected virtual void LateUpdate()
    {
        if (m_InteractiveObjectOnTouchBegan || m_InteractiveObjectOnDragBegan)
        {
            // Catches a touch or drag that is still flagged after all fingers have lifted, so the
            // object is dropped instead of staying attached to a finished touch.
            if (m_InteractiveObject != null && Input.touchCount == 0)
            {
                ForceDropCreatedCharacter();
            }
        }
    }

    protected override void OnDestroy()
    {
	    // Drops a held object before the container goes away; otherwise the object would be left
	    // mid-drag.
	    if (m_InteractiveObjectOnTouchBegan || m_InteractiveObjectOnDragBegan)
        {
            if (m_InteractiveObject != null)
            {
                ForceDropCreatedCharacter();
            }
        }

        base.OnDestroy();
    }

    public InteractiveObject CreateInteractiveObject(TrayData trayData)
    {
        CharacterTrayData characterTrayData = trayData as CharacterTrayData;
        if (characterTrayData != null)
        {
            // Resolves to NONE for item IDs missing from the lookup table.
            GameEnums.eCharacters characterType = CharacterTrayData.GetCharacterTypeWtihItemId(m_ItemId);
            m_InteractiveObject = ApplicationServices.Instance.CharactersService.GetCharacter(characterType, true, true);

            // Picks the puppy or human snap sound by species; characters without a species entry
            // play no sound.
            if (GameConstants.CHARACTER_TO_SPECIES.ContainsKey(characterType))
            {
                GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[characterType];
                AudioManager.Instance.PlaySFX(speciesType == GameEnums.eSpeciesType.DOG? "BDH_UI_PuppySnap" : "BDH_UI_HumanSnap", false, 0f, 1f);
            }

            if (GameConstants.CHARACTER_TO_GENDER.ContainsKey(characterType))
            {
                GameEnums.eGender gender = GameConstants.CHARACTER_TO_GENDER[characterType];
                // Every female-mapped character must be in the female table and every other one in
                // the male table, because the indexer throws on a missing key.
                VOController.PlayVoiceOver(gender == GameEnums.eGender.FEMALE ? FemaleVOConstants.FEMALE_TO_SFX[characterType] : MaleVOConstants.MALE_TO_SFX[characterType], null, 30f, string.Empty, null, false);
            }
        }
        else
        {
            // Non-character trays get a chance to build the object themselves, with a prefab load
            // from the tray's path as fallback.
            m_InteractiveObject = trayData.CreateInteractiveObject(m_ItemId);

            if (m_InteractiveObject == null)
            {
                m_InteractiveObject = HouseItemLoader.LoadInteractiveObject(m_ItemId, trayData.GetPrefabPath(), false);
            }
        }

        // Neither path produced an object, so the caller receives null and no drag is started.
        if (m_InteractiveObject == null)
        {
            return null;
        }

        m_InteractiveObject.IsJustDraggedOutOfTray = true;
        m_InteractiveObject.IsDraggable = true;
        // Starts at the container's origin and moves to the touch's world point only when that
        // point resolves.
        m_InteractiveObject.transform.parent = transform;
        m_InteractiveObject.transform.localPosition = Vector3.zero;

        Vector3 position = Vector3.zero;
        if (PhysicsHelper.GetWorldPositionFromScreenPosition(ref position, m_LastTouchEvent.position.x, m_LastTouchEvent.position.y, LayerMask.NameToLayer("Interactable")))
        {
            m_InteractiveObject.transform.position = position;
        }

        transform.gameObject.layer = LayerMask.NameToLayer ("Default");
        m_InteractiveObject.SetupDragFromTrayBehaviour(trayData.GetTrayType());

        InteractiveObjectHelper.ResetJustDraggedOutOfTrayCharacter(m_InteractiveObject); 
        // Unparents the object and starts its drag so that later moves drag it.
        SimulateObjectTouchBegin(m_LastTouchEvent);

        return m_InteractiveObject;
    }

    public override bool OnTouchBegan(TouchEvent evt)
    {
        CharacterTrayItemManager characterTrayItemManager = (m_ScrollController as CharacterTrayScrollItemController).CharacterTrayItemManager;
        // Refuses the touch when another container in the manager is active, when any character is
        // already touched or dragged, or once this container has force-released an object.
        if ((characterTrayItemManager != null && characterTrayItemManager.ActiveItemContainer != null) || InteractionManagerService.CharacterTouchedOrDragged || m_InteractiveObjectReleased)
        {
            return false;
        }

        // Locked items still reach the base handler but never set the touch flag.
        if (CharacterTrayScrollDataItem != null && CharacterTrayScrollDataItem.IsPackUnlocked)
        {
            m_InteractiveObjectOnTouchBegan = true;
            
            // Only an object still held from earlier receives the new touch on its interactable
            // component.
            if (m_InteractiveObject != null)
            {
                UpdateInteractableComponentTouchEvent(evt);
            }
        }
        return base.OnTouchBegan(evt);
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        if (CharacterTrayScrollDataItem != null && CharacterTrayScrollDataItem.IsPackUnlocked)
        {
            m_LastTouchEvent = evt;
            base.OnTouchMoved(evt);

            // After a forced release, moves still reach the base handler but go no further.
            if (!m_InteractiveObjectReleased)
            {
                if (m_InteractiveObject != null)
                {
                    m_InteractiveObject.OnObjectDragMoved(evt);
                }

                UpdateInteractableComponentTouchEvent(evt);
            }
        }
        else if (CharacterTrayScrollDataItem != null &&
                 ApplicationServices.Instance.CharactersService.ComingSoonCharacters.Contains(CharacterTrayScrollDataItem.ItemId))
        {
            VOController.PlayVoiceOver("CHARACTER_COMING_SOON_ALT", null, 5f, string.Empty, null, false);
        }
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        if (CharacterTrayScrollDataItem != null && CharacterTrayScrollDataItem.IsPackUnlocked && !m_InteractiveObjectReleased)
        {
            // Unity's overloaded equality makes this true for a destroyed component, so nothing
            // runs on a dead container.
            if (this == null)
            {
                return;
            }

            if (m_AssignedCamera == null)
            {
                m_AssignedCamera = CameraManager.Instance.GUICamera;
            }

            if (m_InteractiveObject != null)
            {
                // Ends the drag before the touch, and then clears the reference so this container
                // stops driving the object.
                m_InteractiveObject.OnObjectDragEnded(evt);
                m_InteractiveObject.OnObjectTouchEnd(evt, true);
                UpdateInteractableComponentTouchEvent(evt);
            }
            m_InteractiveObject = null;

            m_InteractiveObjectOnDragBegan = false;
            m_InteractiveObjectOnTouchBegan = false;
        }

        base.OnTouchEnded(evt);
    }

    protected void ForceDropCreatedCharacter()
    {
        if (m_InteractiveObject != null)
        {
            // No real touch exists here, so a default-constructed TouchEvent is sent through the
            // same end sequence used by OnTouchEnded.
            TouchEvent dummyEvent;
            dummyEvent = new TouchEvent();         
            
            m_InteractiveObject.OnObjectDragEnded(dummyEvent);
            m_InteractiveObject.OnObjectTouchEnd(dummyEvent, true);
            UpdateInteractableComponentTouchEvent(dummyEvent);
            m_InteractiveObjectOnDragBegan = false;
            m_InteractiveObjectOnTouchBegan = false;
            // Nothing in this class clears this flag, so the container refuses further touches
            // after a forced drop.
            m_InteractiveObjectReleased = true;

            m_InteractiveObject = null;
        }
    }

    /// <summary>
    /// Does nothing when there is no object or when the object lacks an InteractableComponent.
    /// </summary>
    private void UpdateInteractableComponentTouchEvent(TouchEvent evt)
    {
        if (m_InteractiveObject == null)
        {
            return;
        }

        var interactableComponent = m_InteractiveObject.GetInteractiveComponent<InteractableComponent>();
        if (interactableComponent != null)
        {
            interactableComponent.CurrentTouchEvent = evt;
        }
    }

    /// <summary>
    /// To be able to drag during creation, the touch should be simulated as if it were moving, thus we call
    /// touch has began before touch has moved
    /// </summary>
    private void SimulateObjectTouchBegin(TouchEvent evt)
    {
        m_InteractiveObject.transform.parent = null;
        m_InteractiveObject.OnObjectTouchBegin(evt, Vector2.zero);
        m_InteractiveObject.OnObjectDragBegan(evt);
        // Setting this flag makes Update start replaying the last touch every frame.
        m_InteractiveObjectOnDragBegan = true;
    }
    
}
