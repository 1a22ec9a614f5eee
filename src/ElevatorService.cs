/*
 * Moves an elevator object between per-floor anchors, keeps its current and previous floor index,
 * drives each floor's entrance doors, and saves and loads whatever rides on its surface. Init must
 * run first: it takes the camera's floor, falls back to index 0 when the elevator cannot serve it,
 * places the elevator on that anchor, sets the doors, and hooks door and surface events.
 * BeginFloorChangeProcess closes the current floor's doors (after a waving delay when characters
 * ride), shifts the floor indices, and on door-closed passes both indices to the floor change
 * service. Saved positions are relative to the elevator, so loading re-adds its current position.
 * The delayed close depends on Update ticking the timer every frame.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElevatorService : MonoBehaviour
{
    /// <summary>
    /// Also the duration of m_CloseDoorDelayTimer, so changing it changes how long
    /// BeginFloorChangeProcess waits before the doors start closing.
    /// </summary>
    private const float CHARACTER_WAVE_DELAY_TIME = 0.75f; // this is how long the character waving animation runs in total and is synchronized to that time.

    [SerializeField] protected InteractiveObject m_ElevatorInteractiveObject = null;
    [SerializeField] protected List<InteractionBlocker> m_InteractionBlockers = new List<InteractionBlocker>();
    /// <summary>
    /// Indexed by floor index, like m_ElevatorEntrances: anchor i is where the elevator stops for
    /// floor i, and InitDoors treats entrance i as floor i's doors.
    /// </summary>
    [SerializeField] protected List<Transform> m_ElevatorAnchors = new List<Transform>();
    [SerializeField] protected List<ElevatorEntrance> m_ElevatorEntrances = new List<ElevatorEntrance>();
    /// <summary>
    /// Each node is initialised at the end of Init.
    /// </summary>
    [SerializeField] protected List<InformationNode> m_InfoNodes = null;

    /// <summary>
    /// UpdateCurrentFloor moves the old value into m_PreviousFloor; OnDoorClosed uses the previous
    /// floor to find the entrance whose closed event it subscribed to.
    /// </summary>
    protected int m_CurrentFloor = 0;
    protected int m_PreviousFloor = 0;
    protected Sequence m_MovementSequence = null;
    /// <summary>
    /// m_AttachedObjects through m_AllObjects are scratch lists rebuilt from scratch by
    /// ReassignObjectsGrid; SaveContent reuses m_AttachedObjects. The capacities only preallocate.
    /// </summary>
    protected List<InteractiveObject> m_AttachedObjects = new List<InteractiveObject>(10);
    protected List<CharacterComponent> m_AttachedCharacters = new List<CharacterComponent>(5);
    protected List<InteractiveObject> m_CharactersOnObjects = new List<InteractiveObject>(5);
    protected List<InteractiveObject> m_AllObjects = new List<InteractiveObject>();
    /// <summary>
    /// Cleared and refilled on every SaveContent call; keys are unique ids, values are the objects'
    /// saved data.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();
    private Timer m_CloseDoorDelayTimer = new Timer(CHARACTER_WAVE_DELAY_TIME, false); // delaying the close door until all characters have completed the waving animation.

    /// <summary>
    /// Floor types missing from this map count as inaccessible, the same as GARDEN's explicit
    /// false.
    /// </summary>
    private static readonly Dictionary<GameEnums.eFloor, bool> ELEVATOR_FLOOR_ACCESSIBILITY_MAP = new Dictionary<GameEnums.eFloor, bool>()
    {
        {GameEnums.eFloor.FIRST, true},
        {GameEnums.eFloor.SECOND, true},
        {GameEnums.eFloor.TERRACE, true},
        {GameEnums.eFloor.GARDEN, false},
    };
    private ElevatorSurfaceComponent m_ElevatorSurfaceComponent = null;
    /// <summary>
    /// Set from outside through CurrentFoodElevator; ClearForRestock empties it too when it is set.
    /// </summary>
    protected FoodElevatorDistributorComponent m_CurrentFloorFoodElevator;

    public int CurrentFloor { get { return m_CurrentFloor; } }
    public InteractiveObject ElevatorInteractiveObject { get { return m_ElevatorInteractiveObject; } }

    public FoodElevatorDistributorComponent CurrentFoodElevator { get { return m_CurrentFloorFoodElevator; } set { m_CurrentFloorFoodElevator = value; } }

    protected void OnDestroy()
    {
        if (m_MovementSequence != null)
        {
            // Stops an elevator move still in progress before the references it uses are dropped.
            TweenExtensions.Kill(m_MovementSequence);
            m_MovementSequence = null;
        }

        m_AttachedObjects.Clear();
        m_AttachedObjects = null;
        m_AttachedCharacters.Clear();
        m_AttachedCharacters = null;
        m_CharactersOnObjects.Clear();
        m_CharactersOnObjects = null;
        m_AllObjects.Clear();
        m_AllObjects = null;
        m_SaveHashTable.Clear();
        m_SaveHashTable = null;

        if (m_ElevatorSurfaceComponent != null)
        {
            m_ElevatorSurfaceComponent.m_OnAttached -= OnPuppyAddedToSurface;
            m_ElevatorSurfaceComponent.m_OnDetached -= OnPuppyDetachedToSurface;
        }

        // Drops the pending delayed-close closure, which captures this service and the target
        // floor.
        m_CloseDoorDelayTimer.m_OnDone = null;

        m_InfoNodes.Clear();
        m_InfoNodes = null;
    }

    protected void Update()
    {
        // A delayed door close only fires through this per-frame tick of the timer.
        m_CloseDoorDelayTimer.Update();
    }

    public void Init()
    {
        m_CurrentFloor = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor.FloorIndex;
        // A floor whose type is GARDEN, or is not in the accessibility map, makes the elevator
        // start at floor index 0 instead.
        if (!IsFloorAccessibleByElevator(m_CurrentFloor))
        {
            m_CurrentFloor = 0;
        }
        m_CloseDoorDelayTimer.IsHandlingPauseManager = true;

        // InitDoors reads m_CurrentFloor, so the fallback above must already be applied.
        InitDoors();
        // Called with the same index, so m_PreviousFloor also equals the start floor before any
        // floor change.
        UpdateCurrentFloor(m_CurrentFloor);

        // Set elevator transform to the right floor
        m_ElevatorInteractiveObject.transform.position = m_ElevatorAnchors[m_CurrentFloor].position;
        m_ElevatorInteractiveObject.Initialize();
        // Keeps the elevator out of the room's own save; its contents are stored separately
        // through SaveContent.
        m_ElevatorInteractiveObject.IsSavableByRoom = false;

        // Init ElevatorEntrances
        for (int i = 0; i < m_ElevatorEntrances.Count; ++i)
        {
            ElevatorEntrance elevatorEntrance = m_ElevatorEntrances[i];
            elevatorEntrance.Init(m_CurrentFloor);
            // The wish bubble layer is recomputed on every open, close and closing event.
            elevatorEntrance.m_OnDoorOpened += SetCharactersWishBubbleLayer;
            elevatorEntrance.m_OnDoorClosed += SetCharactersWishBubbleLayer;
            elevatorEntrance.m_OnDoorClosing += SetCharactersWishBubbleLayer;

            // A main door opening re-enables colliders that OnPuppyDoorOpening switched off.
            elevatorEntrance.m_OnDoorOpening += ManageSurfaceOnElevatorDoorOpening;
            elevatorEntrance.m_OnPuppyDoorOpening += OnPuppyDoorOpening;
        }

        for (int i = 0; i < m_InteractionBlockers.Count; ++i)
        {
            m_InteractionBlockers[i].RegisterToInteractiveObjectManagerService();
        }

        // Looked up after the entrances are hooked; every surface-based handler and helper reads
        // this field.
        m_ElevatorSurfaceComponent = m_ElevatorInteractiveObject.GetInteractiveComponent<ElevatorSurfaceComponent>();
        if (m_ElevatorSurfaceComponent != null)
        {
            m_ElevatorSurfaceComponent.m_OnAttached += OnPuppyAddedToSurface;
            m_ElevatorSurfaceComponent.m_OnDetached += OnPuppyDetachedToSurface;
        }


        // Init informations/Tips service
        for (int i = 0; i < m_InfoNodes.Count; i++)
        {
            m_InfoNodes[i].Init();
        }
    }

    /// <summary>
    /// Collects everything riding the elevator: surface objects and their stacks, characters on the
    /// surface, characters seated on anchors of those objects, and the stacks in any character's
    /// hands. It then recaches each one's visual grid space and detaches and reattaches each
    /// surface object so grid linking follows the elevator's new position.
    /// </summary>
    public void ReassignObjectsGrid()
    {
        SurfaceComponent elevatorSurfaceComponent = m_ElevatorInteractiveObject.GetInteractiveComponent<SurfaceComponent>();
        if (elevatorSurfaceComponent != null)
        {
            m_AllObjects.Clear();
            m_AttachedObjects.Clear();
            m_AttachedCharacters.Clear();
            m_CharactersOnObjects.Clear();

            // Copied so the detach-and-reattach loop at the end walks this list rather than the
            // surface's own list.
            m_AttachedObjects.AddRange(m_ElevatorInteractiveObject.GetInteractiveComponent<SurfaceComponent>().AttachedObjects);

            // Gets all of the stacked objects in each attached object and objects
            // that are being held by the characters.
            for (int i = 0; i < m_AttachedObjects.Count; ++i)
            {
                InteractiveObject attachedObject = m_AttachedObjects[i];
                AddStackedObjects(attachedObject);

                CharacterComponent attachedObjectCharacterComponent = attachedObject.GetInteractiveComponent<CharacterComponent>();
                if (attachedObjectCharacterComponent != null && !m_AttachedCharacters.Contains(attachedObjectCharacterComponent))
                {
                    m_AttachedCharacters.Add(attachedObjectCharacterComponent);
                }
            }

            // Get all characters sitting on objects and attached to attached objects
            for (int i = 0; i < m_AllObjects.Count; ++i)
            {
                // A seated character is added both as a character (so its hands are checked below)
                // and to m_CharactersOnObjects (so its own visuals are recached).
                CharacterAnimationAnchorComponent characterAnchor = m_AllObjects[i].GetInteractiveComponent<CharacterAnimationAnchorComponent>();
                if (characterAnchor != null && characterAnchor.Character != null && !m_AttachedCharacters.Contains(characterAnchor.Character.GetInteractiveComponent<CharacterComponent>()))
                {
                    m_AttachedCharacters.Add(characterAnchor.Character.GetInteractiveComponent<CharacterComponent>());
                    m_CharactersOnObjects.Add(characterAnchor.Character);
                }
            }

            // Gets all of the stacked objects in the characters' hands.
            for (int i = 0; i < m_AttachedCharacters.Count; ++i)
            {
                // Both hands are checked; held objects and their stacks join m_AllObjects and are
                // recached with the rest.
                InteractiveObject heldObject = m_AttachedCharacters[i].CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);
                if (heldObject != null)
                {
                    AddStackedObjects(heldObject);
                }
                heldObject = m_AttachedCharacters[i].CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
                if (heldObject != null)
                {
                    AddStackedObjects(heldObject);
                }
            }

            // Reassign the grid based on the elevators new position.
            for (int i = 0; i < m_AllObjects.Count; ++i)
            {
                // ReassignVisualGridspace ignores objects without a VisualBehaviourComponent.
                ReassignVisualGridspace(m_AllObjects[i].GetInteractiveComponent<VisualBehaviourComponent>());
            }
            for (int i = 0; i < m_CharactersOnObjects.Count; ++i)
            {
                ReassignVisualGridspace(m_CharactersOnObjects[i].GetInteractiveComponent<VisualBehaviourComponent>());
            }

            // Refreshes the gridspace linking for the second floor access to function.
            for (int i = 0; i < m_AttachedObjects.Count; ++i)
            {
                m_ElevatorSurfaceComponent.DetachObject(m_AttachedObjects[i]);
                m_ElevatorSurfaceComponent.AttachObject(m_AttachedObjects[i], false);
            }
        }
    }

    /// <summary>
    /// Records every dynamic, savable object on the elevator surface and in stacks on top of them,
    /// each under a unique id, then hands the whole table to the save manager. Objects are saved
    /// relative to the elevator transform, which LoadContent relies on.
    /// </summary>
    public void SaveContent()
    {
        m_SaveHashTable.Clear();
        m_AttachedObjects.Clear();

        m_AttachedObjects.AddRange(m_ElevatorInteractiveObject.GetInteractiveComponent<SurfaceComponent>().AttachedObjects);

        for (int i = 0; i < m_AttachedObjects.Count; ++i)
        {
            InteractiveObject attachedObject = m_AttachedObjects[i];

            StackableComponent stackedComponent = attachedObject.GetInteractiveComponent<StackableComponent>();
            if (stackedComponent != null)
            {
                List<StackableComponent> allStackedChildren = stackedComponent.GetAllChildrenStackable();
                for (int j = 0; j < allStackedChildren.Count; ++j)
                {
                    InteractiveObject interactiveObject = allStackedChildren[j].InteractiveObject;

                    // The stack listing can include the base itself; it is skipped here and saved
                    // once in the block below.
                    if (interactiveObject != attachedObject && BDHSaveManagerHelper.IsObjectDynamicAndSavable(interactiveObject))
                    {
                        string formattedName = BDHSaveManagerHelper.FormatObjectName(interactiveObject.CachedName);
                        // Receives the table so the id can be checked against keys already added;
                        // Hashtable.Add throws on a duplicate key, so two objects with the same
                        // name need distinct ids.
                        string uniqueId = BDHSaveManagerHelper.GenerateUniqueId(formattedName, m_SaveHashTable);

                        m_SaveHashTable.Add(uniqueId, interactiveObject.Save(m_ElevatorInteractiveObject.transform));
                    }
                }
            }

            if (BDHSaveManagerHelper.IsObjectDynamicAndSavable(attachedObject))
            {
                string formattedName = BDHSaveManagerHelper.FormatObjectName(attachedObject.CachedName);
                string uniqueId = BDHSaveManagerHelper.GenerateUniqueId(formattedName, m_SaveHashTable);

                m_SaveHashTable.Add(uniqueId, attachedObject.Save(m_ElevatorInteractiveObject.transform));
            }
        }

        ApplicationServices.Instance.SaveManagerService.SaveElevatorData(m_SaveHashTable);
    }

    /// <summary>
    /// Rebuilds saved elevator contents: each entry's prefab is loaded from Resources by its
    /// PrefabPath, instantiated, and either placed and loaded or destroyed if it belongs to a pack
    /// that is not unlocked. Entries whose prefab is not found are skipped.
    /// </summary>
    public void LoadContent()
    {
        List<InteractiveObject> itemsSpawned = new List<InteractiveObject>();

        Hashtable hashtable = ApplicationServices.Instance.SaveManagerService.LoadElevatorData();
        foreach (DictionaryEntry node in hashtable)
        {
            Hashtable objectData = node.Value as Hashtable;

            // Based on the object type, get its prefab and instantiate/load values
            string prefabPath = objectData["PrefabPath"].ToString();
            InteractiveObject interactiveObjectPrefab = Resources.Load<InteractiveObject>(prefabPath);

            if (interactiveObjectPrefab != null)
            {
                InteractiveObject pursedObject = GameObject.Instantiate<InteractiveObject>(interactiveObjectPrefab);

                bool shouldAddObjToElevator = true;
                // Items with no pack definition are always kept; only items in a locked pack are
                // dropped.
                TelraTia.PackDefinitionModule.Pack item = TelraTia.PackDefinitionModule.PackDefinition.Instance.GetPackForItem(pursedObject.CachedFormattedName);
                if (item != null)
                {
                    shouldAddObjToElevator = BDHHelper.IsPackUnlocked(item.Name);
                }

                if (shouldAddObjToElevator)
                {
                    pursedObject.transform.parent = FlowManager.Instance.CurrentView.transform;

                    Vector3 position = SerializationHelper.DeSerializeVector3(objectData["ObjectRelativePosition"]);
                    // Saved positions are relative to the elevator, e.g. a relative (1, 0, 0) with
                    // the elevator at (0, 10, 0) puts the object at (1, 10, 0).
                    position += m_ElevatorInteractiveObject.transform.position;

                    pursedObject.transform.position = position;
                    pursedObject.Load(objectData);
                    pursedObject.Initialize();
                    itemsSpawned.Add(pursedObject);
                }
                else
                {
                    pursedObject.StartDestruction(false);
                }
            }
        }

        for (int i = 0; i < itemsSpawned.Count; ++i)
        {
            // Spawn runs only after the load loop has created, placed, loaded and initialised
            // every object.
            itemsSpawned[i].Spawn();
        }

        itemsSpawned.Clear();
    }

    /// <summary>
    /// Three paths: doors already closed means the floor index is updated and OnDoorClosed is
    /// called at once; open doors with no character on the surface close at once; open doors with
    /// waving characters close after the 0.75 s timer. Closing with snap false subscribes
    /// OnDoorClosed, which later passes the new and previous floor to the floor change service.
    /// Example: floor 0 to 2 closes entrance 0, sets previous 0 and current 2, and OnDoorClosed
    /// calls MoveToFloorFromElevator(2, 0).
    /// </summary>
    public void BeginFloorChangeProcess(int nextFloor)
    {
        GameServices.Instance.FloorChangeService.InitChangeFloor();

        if (m_ElevatorEntrances[m_CurrentFloor].DoorsState != ElevatorEntrance.eDoorsState.CLOSED
            || m_ElevatorEntrances[m_CurrentFloor].PuppyDoorState != ElevatorEntrance.eDoorsState.CLOSED)
        {
            bool triggeredAnimation = StartCharacterWavingAnimation();
            if (triggeredAnimation)
            {
                // add delay for waving characters.
                m_CloseDoorDelayTimer.m_OnDone = () =>
                {
                    // CloseDoors must come before UpdateCurrentFloor: it uses m_CurrentFloor as
                    // the floor being left, and that value then becomes m_PreviousFloor for
                    // OnDoorClosed to unsubscribe.
                    CloseDoors(m_CurrentFloor, false);
                    UpdateCurrentFloor(nextFloor);

                    // Clears the callback so a later Start of the timer does not rerun this floor
                    // change.
                    m_CloseDoorDelayTimer.m_OnDone = null;
                };

                m_CloseDoorDelayTimer.Start();
            }
            else // if no character is attached, just close the doors.
            {
                CloseDoors(m_CurrentFloor, false);
                UpdateCurrentFloor(nextFloor);
            }
        }
        else
        {
            UpdateCurrentFloor(nextFloor);
            // No door close was requested here, so the handler's unsubscribe in OnDoorClosed
            // removes a handler that was never added, which C# treats as a no-op.
            OnDoorClosed();
        }
    }

    /// <summary>
    /// True when the object sits directly on the elevator surface, when the base of its stack does,
    /// or when it is a character seated on an anchor whose object has IsSavableByRoom false.
    /// </summary>
    public bool IsObjectInElevator(InteractiveObject interactiveObject)
    {
        if (m_ElevatorInteractiveObject.GetInteractiveComponent<SurfaceComponent>().AttachedObjects.Contains(interactiveObject))
        {
            return true;
        }

        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
        if (stackableComponent != null)
        {
            StackableComponent stackedBase = stackableComponent.GetStackBase();
            // The base must differ from the object itself; a base that is on the surface was
            // already caught by the first check.
            if (stackedBase != null && stackedBase != stackableComponent && m_ElevatorInteractiveObject.GetInteractiveComponent<SurfaceComponent>().AttachedObjects.Contains(stackedBase.InteractiveObject))
                return true;
        }

        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent != null && characterComponent.CharacterAnimationAnchorComponent != null
            && !characterComponent.CharacterAnimationAnchorComponent.InteractiveObject.IsSavableByRoom)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only moves the elevator; m_CurrentFloor is not changed here and must be updated through
    /// UpdateCurrentFloor.
    /// </summary>
    public void MoveToFloor(int nextFloor, bool snap)
    {
        // Kill tween if needed
        if (m_MovementSequence != null)
        {
            // A new move replaces any move still running instead of competing with it.
            TweenExtensions.Kill(m_MovementSequence);
            m_MovementSequence = null;
        }

        if (snap)
        {
            m_ElevatorInteractiveObject.transform.position = m_ElevatorAnchors[nextFloor].position;
            // A snapped arrival resets the visuals of the destination floor's buttons.
            foreach (ElevatorEntrance.ElevatorButton button in m_ElevatorEntrances[nextFloor].ElevatorButtons)
            {
                //every button should have a ButtonTapComponent, but just in case.
                ElevatorButtonTapComponent buttonTapComponent = button.InteractiveObjectButton.GetInteractiveComponent<ElevatorButtonTapComponent>();
                if(buttonTapComponent != null)
                {
                    buttonTapComponent.ResetVisuals();
                }
            }
        }
        else
        {
            // Two steps: a 2 s eased move on Y to the anchor height, then 0.2 s to the full anchor
            // position, which also aligns X and Z. The sequence is kept so a later move or
            // OnDestroy can kill it.
            m_MovementSequence = DOTween.Sequence();
            m_MovementSequence.Append(m_ElevatorInteractiveObject.transform.DOMoveY(m_ElevatorAnchors[nextFloor].position.y, 2f, false).SetEase(Ease.InOutQuad));
            m_MovementSequence.Append(m_ElevatorInteractiveObject.transform.DOMove(m_ElevatorAnchors[nextFloor].position, 0.2f, false).SetEase(Ease.InOutQuad));
        }
    }

    public void OpenDoors(int floorIndex, bool snap)
    {
        m_ElevatorEntrances[floorIndex].OpenDoors(snap);
    }

    /// <summary>
    /// Removes all non-character items from the elevator and saves the result, then does the same
    /// for the current floor's food elevator when one is assigned.
    /// </summary>
    public void ClearForRestock()
    {
        DestroyAllAttachedObjects(true);
        if (m_CurrentFloorFoodElevator != null)
            m_CurrentFloorFoodElevator.DestroyAllAttachedObjects(true);
    }

    public void UpdateCurrentFloor(int newFloorIndex)
    {
        m_PreviousFloor = m_CurrentFloor;
        m_CurrentFloor = newFloorIndex;
    }

    /// <summary>
    /// Looks up the floor's type in the accessibility map; types not in the map return false.
    /// </summary>
    public bool IsFloorAccessibleByElevator(Floor newFloor)
    {
        GameEnums.eFloor newFloorType = newFloor.FloorData.FloorType;
        bool isAccessible = false;
        if (ELEVATOR_FLOOR_ACCESSIBILITY_MAP.ContainsKey(newFloorType))
        {
            isAccessible = ELEVATOR_FLOOR_ACCESSIBILITY_MAP[newFloorType];
        }

        return isAccessible;
    }

    public bool IsFloorAccessibleByElevator(int newFloorIndex)
    {
        // Without the game services or the house service no floor can be resolved, so the floor is
        // reported as inaccessible.
        if (!GameServices.IsInstanceNull && GameServices.Instance.HouseService != null)
        {
            Floor newFloor = GameServices.Instance.HouseService.GetFloorAtIndex(newFloorIndex);
            return IsFloorAccessibleByElevator(newFloor);
        }

        return false;
    }


    /// <summary>
    /// Sets tappability on every button of every floor's entrance at once.
    /// </summary>
    public void SetElevatorButtonsEnabled(bool isEnabled)
    {
        for (int i = 0; i < m_ElevatorEntrances.Count; i++)
        {
            List<ElevatorEntrance.ElevatorButton> elevatorButtons = m_ElevatorEntrances[i].ElevatorButtons;
            for (int j = 0; j < elevatorButtons.Count; j++)
            {
                ElevatorEntrance.ElevatorButton elevatorButton = elevatorButtons[j];
                elevatorButton.InteractiveObjectButton.IsTappable = isEnabled;
            }
        }
    }

    /// <summary>
    /// Doors snap into place: only the current floor's entrance is open. Snapped closes do not
    /// subscribe OnDoorClosed, so start-up triggers no floor change.
    /// </summary>
    protected void InitDoors()
    {
        for (int i = 0; i < m_ElevatorEntrances.Count; i++)
        {
            if (i == m_CurrentFloor)
            {
                OpenDoors(i, true);
            }
            else
            {
                CloseDoors(i, true);
            }
        }
    }

    protected void CloseDoors(int floorIndex, bool snap)
    {
        m_ElevatorEntrances[floorIndex].CloseDoors(snap);
        // Only an animated close subscribes OnDoorClosed, so a floor change is passed on when that
        // close finishes.
        if (!snap)
            m_ElevatorEntrances[floorIndex].m_OnDoorClosed += OnDoorClosed;
    }

    protected void OnDoorClosed()
    {
        // Unsubscribes from the entrance of m_PreviousFloor, which matches the closed entrance
        // only because UpdateCurrentFloor ran after CloseDoors.
        m_ElevatorEntrances[m_PreviousFloor].m_OnDoorClosed -= OnDoorClosed;
        GameServices.Instance.FloorChangeService.MoveToFloorFromElevator(m_CurrentFloor, m_PreviousFloor);
    }

    /// <summary>
    /// For each surface character with an active wish, puts the bubble on the default layer while
    /// the current floor's doors are closing or closed and on the character layer otherwise. With
    /// doors closing or closed it also registers a drag-begin action that restores the character
    /// layer when the character is dragged out.
    /// </summary>
    private void SetCharactersWishBubbleLayer()
    {
        if (m_ElevatorSurfaceComponent != null)
        {
            foreach (InteractiveObject interactiveObject in m_ElevatorSurfaceComponent.AttachedObjects)
            {
                CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
                if (characterComponent != null && characterComponent.WishReceiver.HasActiveWish)
                {
                    int wishBubbleLayer = (m_ElevatorEntrances[m_CurrentFloor].DoorsState == ElevatorEntrance.eDoorsState.CLOSING
                                                || m_ElevatorEntrances[m_CurrentFloor].DoorsState == ElevatorEntrance.eDoorsState.CLOSED)
                                                ? GameConstants.LayerInfo.Layers.DEFAULT_LAYER : GameConstants.LayerInfo.Layers.CHARACTER_LAYER;
                    if (wishBubbleLayer == GameConstants.LayerInfo.Layers.DEFAULT_LAYER)
                    {
                        interactiveObject.AddOnObjectDragBeginAction(OnCharacterDraggedFromElevatorWithWish);
                    }
                    characterComponent.WishReceiver.WishBubble.SwapLayer(wishBubbleLayer);
                }
            }
        }
    }

    /// <summary>
    /// Restores the character layer if the wish is still active, then removes itself so each
    /// registration fires once.
    /// </summary>
    private void OnCharacterDraggedFromElevatorWithWish(InteractiveObject interactiveObject)
    {
        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent.WishReceiver.HasActiveWish)
        {
            characterComponent.WishReceiver.WishBubble.SwapLayer(GameConstants.LayerInfo.Layers.CHARACTER_LAYER);
        }

        interactiveObject.RemoveOnObjectDragBeginAction(OnCharacterDraggedFromElevatorWithWish);
    }

    /// <summary>
    /// While the puppy door opens, objects on the surface that are neither SMALL nor VERY_SMALL
    /// lose their colliders, together with every stacked object on them.
    /// </summary>
    private void OnPuppyDoorOpening()
    {
        if (m_ElevatorSurfaceComponent != null)
        {
            foreach (InteractiveObject interactiveObject in m_ElevatorSurfaceComponent.AttachedObjects)
            {
                if (!interactiveObject.Attributes.Contains(GameEnums.eAttributes.SMALL)
                 && !interactiveObject.Attributes.Contains(GameEnums.eAttributes.VERY_SMALL))
                {
                    StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
                    if (stackableComponent != null)
                    {
                        List<StackableComponent> stackableComponents = stackableComponent.GetAllChildrenStackable();
                        foreach (StackableComponent component in stackableComponents)
                        {
                            component.InteractiveObject.SetCollidersEnabled(false);
                        }
                    }
                    else
                    {
                        interactiveObject.SetCollidersEnabled(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// When the main door opens, colliders are re-enabled for every surface object and its whole
    /// stack, undoing OnPuppyDoorOpening.
    /// </summary>
    private void ManageSurfaceOnElevatorDoorOpening()
    {
        if (m_ElevatorSurfaceComponent != null)
        {
            foreach (InteractiveObject interactiveObject in m_ElevatorSurfaceComponent.AttachedObjects)
            {
                StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
                if (stackableComponent != null)
                {
                    List<StackableComponent> stackableComponents = stackableComponent.GetAllChildrenStackable();
                    foreach (StackableComponent component in stackableComponents)
                    {
                        component.InteractiveObject.SetCollidersEnabled(true);
                    }
                }
                else
                {
                    interactiveObject.SetCollidersEnabled(true);
                }
            }
        }
    }

    /// <summary>
    /// A small or very small character with an active wish placed in the elevator while the doors
    /// are closed gets its bubble moved to the default layer.
    /// </summary>
    private void OnPuppyAddedToSurface(Transform transform, InteractiveObject interactiveObject)
    {
        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent != null && characterComponent.WishReceiver.HasActiveWish
            && m_ElevatorEntrances[m_CurrentFloor].DoorsState == ElevatorEntrance.eDoorsState.CLOSED)
        {
            if (interactiveObject.Attributes.Contains(GameEnums.eAttributes.SMALL)
                || interactiveObject.Attributes.Contains(GameEnums.eAttributes.VERY_SMALL))
            {
                characterComponent.WishReceiver.WishBubble.SwapLayer(GameConstants.LayerInfo.Layers.DEFAULT_LAYER);
            }
        }
    }

    /// <summary>
    /// Leaving the surface returns a small or very small character's bubble to the character layer,
    /// whatever the door state.
    /// </summary>
    private void OnPuppyDetachedToSurface(Transform transform, InteractiveObject interactiveObject)
    {
        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent != null && characterComponent.WishReceiver.HasActiveWish)
        {
            if (interactiveObject.Attributes.Contains(GameEnums.eAttributes.SMALL)
                || interactiveObject.Attributes.Contains(GameEnums.eAttributes.VERY_SMALL))
            {
                characterComponent.WishReceiver.WishBubble.SwapLayer(GameConstants.LayerInfo.Layers.CHARACTER_LAYER);
            }
        }
    }

    /// <summary>
    /// Destroys every surface object that is not a character, has no character anchor and is not
    /// already being destroyed, then saves unless saveToFile is false.
    /// </summary>
    private void DestroyAllAttachedObjects(bool saveToFile = true)
    {
        List<InteractiveObject> allObjects = m_ElevatorSurfaceComponent.AttachedObjects;
        // Walks backwards because each destroyed object is removed from the list during the walk;
        // going forwards would skip the entry after each removal.
        for (int i = allObjects.Count - 1; i >= 0; i--)
        {
            InteractiveObject interactiveObject = allObjects[i];
            if(interactiveObject != null 
                && !interactiveObject.HasStartedDestruction 
                && interactiveObject.GetInteractiveComponent<CharacterComponent>() == null 
                && interactiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>() == null)
            {
                // The static flag is true only for the duration of this one StartDestruction call
                // and is reset straight after.
                ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = true;
                interactiveObject.StartDestruction(false);
                ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = false;
                allObjects.Remove(interactiveObject);
            }
        }

        if (saveToFile)
        {
            SaveContent();
        }
    }

    /// <summary>
    /// Adds the object's whole stack to m_AllObjects, or the object alone when it is not stackable,
    /// skipping anything already listed.
    /// </summary>
    private void AddStackedObjects(InteractiveObject attachedObject)
    {
        StackableComponent stackableComponent = attachedObject.GetInteractiveComponent<StackableComponent>();
        if (stackableComponent != null)
        {
            List<StackableComponent> allChildrenStackable = stackableComponent.GetAllChildrenStackable(true);
            for (int j = 0; j < allChildrenStackable.Count; ++j)
            {
                if (!m_AllObjects.Contains(allChildrenStackable[j].InteractiveObject))
                {
                    m_AllObjects.Add(allChildrenStackable[j].InteractiveObject);
                }
            }
        }
        else if (!m_AllObjects.Contains(attachedObject))
        {
            m_AllObjects.Add(attachedObject);
        }
    }

    private void ReassignVisualGridspace(VisualBehaviourComponent visual)
    {
        if (visual != null)
        {
            visual.RecacheGridspace();
        }
    }

    /// <summary>
    /// Plays the wave trigger on every character directly attached to the surface and reports
    /// whether any was found; BeginFloorChangeProcess uses the result to decide whether to wait
    /// before closing.
    /// </summary>
    private bool StartCharacterWavingAnimation()
    {
        List<InteractiveObject> allObjects = m_ElevatorSurfaceComponent.AttachedObjects;

        bool triggeredAnimation = false;
        for (int i = 0; i < allObjects.Count; ++i)
        {
            InteractiveObject interactiveObject = allObjects[i];
            if (interactiveObject != null)
            {
                CharacterComponent characterComponent = (interactiveObject != null) ? interactiveObject.GetInteractiveComponent<CharacterComponent>() : null;
                if (characterComponent != null)
                {
                    characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE);

                    triggeredAnimation = true;
                }
            }
        }
        return triggeredAnimation;
    }
}
