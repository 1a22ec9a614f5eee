/*
 * Manages what a character holds in its left hand, right hand or both at once, tying held objects
 * to hand anchors parented under body bones. Drops and drag-overs enter through
 * ProcessInteraction, which picks a hand by on-screen distance, raises arms, reparents the object
 * and fires the hand status callbacks. Removal goes back through the On*HandObjectRemoved
 * handlers, which also run when a held object is destroyed. A two-handed object is stored in both
 * hand fields at once, and most methods test that shared case first. LoadSaveData only fills
 * pending lists that Init later places in the hands, so loading must come before Init.
 */
using System.Collections;
using System.Collections.Generic;

using TelraTia.Extensions;
using UnityEngine;

public class CharacterHandsManager : MonoBehaviour
{
    #region Exposed members

    /// <summary>
    /// Hashtable keys used by GenerateSaveData and LoadSaveData. The both-hands key is written only
    /// for a single object held in both hands, and when it is present on load the left and right
    /// keys are ignored.
    /// </summary>
    public const string SAVE_BOTH_HAND_ALL_ITEMS_KEY = "BothHandsAllItems";
    public const string SAVE_LEFT_HAND_ALL_ITEMS_KEY = "LeftHandsAllItems";
    public const string SAVE_RIGHT_HAND_ALL_ITEMS_KEY = "RightHandsAllItems";

    #endregion

    #region Non-exposed Members

    /// <summary>
    /// Delay given to both lower-arm timers. Any catch stops them, so a raised arm is lowered only
    /// if nothing is caught before they complete.
    /// </summary>
    protected const float LOWER_HAND_DELAY = 0.1f;
    /// <summary>
    /// Factor applied to the head distance in IsDroppedOnHead. At 0.5 the head wins whenever the
    /// object is less than twice as far from the head as from the nearer side point.
    /// </summary>
    protected const float DISTANCE_FROM_HEAD_SCALING_FACTOR = 0.5f;

    /// <summary>
    /// Set by Init and read for the character name in every per-character spec lookup; most methods
    /// dereference it, so they need Init to have run.
    /// </summary>
    protected CharacterComponent m_CharacterComponent;
    protected Transform m_HeadSide;
    /// <summary>
    /// Left and right reference points taken from the thigh bones in Init. GetNearestHandAnchor and
    /// IsDroppedOnHead measure screen distances to them, and they stay null when the bone names are
    /// missing.
    /// </summary>
    protected Transform m_LeftCharacterSide;
    protected Transform m_RightCharacterSide;
    /// <summary>
    /// When one object is held with both hands, both fields reference the same instance, and that
    /// equality is how every "both" check in this class recognises it.
    /// </summary>
    protected InteractiveObject m_InteractiveObjectInRightHand;
    protected InteractiveObject m_InteractiveObjectInLeftHand;
    /// <summary>
    /// Kept by reference from Init, so the Clear in OnDestroy also empties the list the caller
    /// passed in.
    /// </summary>
    protected List<Transform> m_OnRemoveDropAnchors;
    /// <summary>
    /// Bone lookup from Init, used to parent the anchor containers and, for two-handed objects, to
    /// find a named attach bone.
    /// </summary>
    protected Dictionary<string, Transform> m_BoneDictionnary;
    /// <summary>
    /// Set at the end of Init; OnDestroy skips all cleanup when Init never ran.
    /// </summary>
    protected bool m_IsInit;

    /// <summary>
    /// Started whenever a hand is emptied or an arm is raised on drag-over, and stopped by any
    /// catch. Their done callbacks, which lower the arms, are wired in Init only when the matching
    /// anchor container exists.
    /// </summary>
    protected Timer m_LowerRightHandTimer = new Timer(LOWER_HAND_DELAY, false);
    protected Timer m_LowerLeftHandTimer = new Timer(LOWER_HAND_DELAY, false);

    /// <summary>
    /// Objects loaded from save data, waiting for Init to place them in the hands; Init clears them
    /// afterwards.
    /// </summary>
    protected List<InteractiveObject> m_InitialObjectsInBothHand = new List<InteractiveObject>();
    protected List<InteractiveObject> m_InitialObjectsInLeftHand = new List<InteractiveObject>();
    protected List<InteractiveObject> m_InitialObjectsInRightHand = new List<InteractiveObject>();
    /// <summary>
    /// Scratch list for GenerateObjectsInHandNamesList and PopulateInitialObjectsInHand, cleared
    /// before and after use.
    /// </summary>
    protected List<InteractiveObject> m_TempObjectList = new List<InteractiveObject>();
    /// <summary>
    /// Reused by every GenerateSaveData call, which clears and returns this same instance.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();

    /// <summary>
    /// Activity names in which the character refuses objects; filled once by the static constructor
    /// and read by CanStateRecieveObjects.
    /// </summary>
    protected static readonly List<string> INVALID_RECEIVE_STATES;

    #endregion

    #region Callbacks
    /// <summary>
    /// Invoked with true and the object on a catch, and with false on a release. On release the
    /// object passed is whatever the removal handler received, which is null for every direct call
    /// made inside this class.
    /// </summary>
    public System.Action<bool, InteractiveObject> m_OnLeftHandStatusChanged;
    public System.Action<bool, InteractiveObject> m_OnRightHandStatusChanged;
    public System.Action<bool, InteractiveObject> m_OnBothHandsStatusChanged;
    #endregion

    #region Serialized Members

    /// <summary>
    /// Containers that Init moves under the hand bones; the anchors inside them are where held
    /// objects are parented.
    /// </summary>
    [SerializeField]
    protected Transform m_RightHandAnchorContainer;

    [SerializeField]
    protected Transform m_LeftHandAnchorContainer;

    [SerializeField]
    protected Transform m_RightHandAnchor;

    [SerializeField]
    protected Transform m_LeftHandAnchor;

    /// <summary>
    /// Keys into the bone dictionary given to Init. An empty name, or one missing from the
    /// dictionary, leaves the matching container or reference point as it was.
    /// </summary>
    [SerializeField]
    protected string m_RightHandAnchorOnBodyName;

    [SerializeField]
    protected string m_LeftHandAnchorOnBodyName;

    [SerializeField]
    protected string m_HeadBoneOnBodyName;

    [SerializeField]
    protected string m_RightThighAnchorOnBodyName;

    [SerializeField]
    protected string m_LeftThighAnchorOnBodyName;

    [SerializeField]
    protected CharacterAnimationController m_CharacterAnimationController;

    #endregion

    #region Properties

    /// <summary>
    /// True when either hand holds an object with the BOOK attribute.
    /// </summary>
    public bool IsReading
    {
        get
        {
            return (m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInLeftHand.Attributes.Contains(GameEnums.eAttributes.BOOK))
                || (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand.Attributes.Contains(GameEnums.eAttributes.BOOK));
        }
    }

    /// <summary>
    /// True when either hand holds an object with the MUSIC_INSTRUMENT attribute.
    /// </summary>
    public bool IsPlayingDraggableInstrument
    {
        get
        {
            return (m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInLeftHand.Attributes.Contains(GameEnums.eAttributes.MUSIC_INSTRUMENT))
                || (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand.Attributes.Contains(GameEnums.eAttributes.MUSIC_INSTRUMENT));
        }
    }

    /// <summary>
    /// The acoustic guitar attribute is looked up only in the left hand, and the electric guitar,
    /// bass and ukulele attributes only in the right hand.
    /// </summary>
    public bool IsPlayingGuitar
    {
        get
        {
            return (m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInLeftHand.Attributes.Contains(GameEnums.eAttributes.ACOUSTIC_GUITAR))
                || (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand.Attributes.Contains(GameEnums.eAttributes.ELECTRIC_GUITAR))
                || (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand.Attributes.Contains(GameEnums.eAttributes.BASS))
                || (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand.Attributes.Contains(GameEnums.eAttributes.UKULELE));
        }
    }

    public CharacterComponent CharacterComponent
    {
        get { return m_CharacterComponent; }
    }

    #endregion

    #region Unity methods

    /// <summary>
    /// Ticks both lower-arm timers each frame, so their done callbacks fire from inside these
    /// calls.
    /// </summary>
    protected virtual void Update()
    {
        if (m_LowerRightHandTimer != null)
        {
            m_LowerRightHandTimer.Update();
        }

        if (m_LowerLeftHandTimer != null)
        {
            m_LowerLeftHandTimer.Update();
        }
    }

    /// <summary>
    /// Detaches this manager's pre-destruction handlers from any held object before dropping
    /// references, so a later destruction of that object does not call back into this component.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (m_IsInit)
        {
            // A held object may be registered under either its single-hand handler or the
            // both-hands handler, so both are removed.
            if (m_InteractiveObjectInRightHand != null)
            {
                m_InteractiveObjectInRightHand.OnPreDestruction -= OnRightHandObjectRemoved;
                m_InteractiveObjectInRightHand.OnPreDestruction -= OnBothHandObjectRemoved;
            }

            if (m_InteractiveObjectInLeftHand != null)
            {
                m_InteractiveObjectInLeftHand.OnPreDestruction -= OnLeftHandObjectRemoved;
                m_InteractiveObjectInLeftHand.OnPreDestruction -= OnBothHandObjectRemoved;
            }

            m_HeadSide = null;
            m_LeftCharacterSide = null;
            m_RightCharacterSide = null;
            m_InteractiveObjectInRightHand = null;
            m_InteractiveObjectInLeftHand = null;

            m_InitialObjectsInBothHand.Clear();
            m_InitialObjectsInBothHand = null;

            m_InitialObjectsInLeftHand.Clear();
            m_InitialObjectsInLeftHand = null;

            m_InitialObjectsInRightHand.Clear();
            m_InitialObjectsInRightHand = null;

            m_OnRemoveDropAnchors.Clear();
            m_OnRemoveDropAnchors = null;

            m_SaveHashTable.Clear();
            m_SaveHashTable = null;

            m_OnLeftHandStatusChanged = null;
            m_OnRightHandStatusChanged = null;
            m_OnBothHandsStatusChanged = null;

            if (m_BoneDictionnary != null)
            {
                m_BoneDictionnary.Clear();
                m_BoneDictionnary = null;
            }

            m_TempObjectList.Clear();
            m_TempObjectList = null;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Builds the save table from the current holdings. A single object in both hands is stored
    /// once under the both-hands key; otherwise each hand is stored under its own key. Objects that
    /// are not IsSavableByHands or that carry an OutOfTrayLimitComponent are left out. The returned
    /// table is the member instance, cleared at the start of each call.
    /// </summary>
    public virtual Hashtable GenerateSaveData()
    {
        m_SaveHashTable.Clear();

        // Example: a two-handed object present in both fields writes only
        // SAVE_BOTH_HAND_ALL_ITEMS_KEY; a cup in the left hand and a book in the right write the
        // left and right keys.
        if (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand.IsSavableByHands
            && m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInLeftHand == m_InteractiveObjectInRightHand)
        {
            OutOfTrayLimitComponent limitComponent = m_InteractiveObjectInRightHand.GetInteractiveComponent<OutOfTrayLimitComponent>();
            if (limitComponent == null)
            {
                m_SaveHashTable.Add(SAVE_BOTH_HAND_ALL_ITEMS_KEY, GetSaveDataFromHeldItem(m_InteractiveObjectInRightHand));
            }
        }
        else
        {
            if (m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInLeftHand.IsSavableByHands)
            {
                OutOfTrayLimitComponent limitComponent = m_InteractiveObjectInLeftHand.GetInteractiveComponent<OutOfTrayLimitComponent>();
                if (limitComponent == null)
                {
                    m_SaveHashTable.Add(SAVE_LEFT_HAND_ALL_ITEMS_KEY, GetSaveDataFromHeldItem(m_InteractiveObjectInLeftHand));
                }
            }

            if (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand.IsSavableByHands)
            {
                OutOfTrayLimitComponent limitComponent = m_InteractiveObjectInRightHand.GetInteractiveComponent<OutOfTrayLimitComponent>();
                if (limitComponent == null)
                {
                    m_SaveHashTable.Add(SAVE_RIGHT_HAND_ALL_ITEMS_KEY, GetSaveDataFromHeldItem(m_InteractiveObjectInRightHand));
                }
            }
        }

        return m_SaveHashTable;
    }

    /// <summary>
    /// Only fills the pending initial-object lists; the objects reach the hands when Init runs
    /// AssignItemsToHands. A null table, or one with no hand key, loads nothing.
    /// </summary>
    public virtual void LoadSaveData(Hashtable loadedData)
    {
        if (loadedData != null)
        {
            // The both-hands entry excludes the single-hand entries, matching how GenerateSaveData
            // writes them.
            if (loadedData.ContainsKey(SAVE_BOTH_HAND_ALL_ITEMS_KEY))
            {
                PopulateInitialObjectsInHand(m_InitialObjectsInBothHand, loadedData, SAVE_BOTH_HAND_ALL_ITEMS_KEY);
            }
            else
            {
                if (loadedData.ContainsKey(SAVE_LEFT_HAND_ALL_ITEMS_KEY))
                {
                    PopulateInitialObjectsInHand(m_InitialObjectsInLeftHand, loadedData, SAVE_LEFT_HAND_ALL_ITEMS_KEY);
                }

                if (loadedData.ContainsKey(SAVE_RIGHT_HAND_ALL_ITEMS_KEY))
                {
                    PopulateInitialObjectsInHand(m_InitialObjectsInRightHand, loadedData, SAVE_RIGHT_HAND_ALL_ITEMS_KEY);
                }
            }
        }
    }

    /// <summary>
    /// Returns the formatted names of every held object plus all stacked children, each object
    /// once, so a two-handed object or a child reached twice appears a single time. Empty hands
    /// give an empty array.
    /// </summary>
    public virtual string[] GenerateObjectsInHandNamesList()
    {
        m_TempObjectList.Clear();

        if (m_InteractiveObjectInLeftHand != null)
        {
            AddAllObjectsFromHandToList(m_TempObjectList, m_InteractiveObjectInLeftHand);
        }

        if (m_InteractiveObjectInRightHand != null)
        {
            AddAllObjectsFromHandToList(m_TempObjectList, m_InteractiveObjectInRightHand);
        }

        string[] objectsList = new string[m_TempObjectList.Count];

        for (int i = 0; i < m_TempObjectList.Count; i++)
        {
            objectsList[i] = m_TempObjectList[i].CachedFormattedName;
        }

        m_TempObjectList.Clear();

        return objectsList;
    }

    /// <summary>
    /// Wires the manager to its body and places any loaded objects. The bone dictionary is read
    /// without a null check, so it must be non-null. Anchor containers are reparented to their
    /// bones with zero local position and rotation and unit scale, so the hand anchors follow the
    /// hand bones. Timer callbacks are set before AssignItemsToHands, whose catches stop those
    /// timers.
    /// </summary>
    public virtual void Init(
                            Dictionary<string, Transform> boneDictionnary,
                            List<Transform> onRemoveDropAnchors,
                            CharacterComponent characterComponent
                        )
    {
        m_CharacterComponent = characterComponent;
        m_BoneDictionnary = boneDictionnary;

        if (!string.IsNullOrEmpty(m_RightHandAnchorOnBodyName) && m_RightHandAnchorContainer != null && boneDictionnary.ContainsKey(m_RightHandAnchorOnBodyName))
        {
            m_RightHandAnchorContainer.transform.parent = boneDictionnary[m_RightHandAnchorOnBodyName];
            m_RightHandAnchorContainer.transform.localPosition = Vector3.zero;
            m_RightHandAnchorContainer.transform.localEulerAngles = Vector3.zero;
            m_RightHandAnchorContainer.transform.localScale = Vector3.one;
        }

        if (!string.IsNullOrEmpty(m_LeftHandAnchorOnBodyName) && m_LeftHandAnchorContainer != null && boneDictionnary.ContainsKey(m_LeftHandAnchorOnBodyName))
        {
            m_LeftHandAnchorContainer.transform.parent = boneDictionnary[m_LeftHandAnchorOnBodyName];
            m_LeftHandAnchorContainer.transform.localPosition = Vector3.zero;
            m_LeftHandAnchorContainer.transform.localEulerAngles = Vector3.zero;
            m_LeftHandAnchorContainer.transform.localScale = Vector3.one;
        }

        // The head and side points are optional here, but IsDroppedOnHead returns false without
        // all three.
        if (!string.IsNullOrEmpty(m_HeadBoneOnBodyName) && boneDictionnary.ContainsKey(m_HeadBoneOnBodyName))
        {
            m_HeadSide = boneDictionnary[m_HeadBoneOnBodyName];
        }

        if (!string.IsNullOrEmpty(m_LeftThighAnchorOnBodyName) && boneDictionnary.ContainsKey(m_LeftThighAnchorOnBodyName))
        {
            m_LeftCharacterSide = boneDictionnary[m_LeftThighAnchorOnBodyName];
        }

        if (!string.IsNullOrEmpty(m_RightThighAnchorOnBodyName) && boneDictionnary.ContainsKey(m_RightThighAnchorOnBodyName))
        {
            m_RightCharacterSide = boneDictionnary[m_RightThighAnchorOnBodyName];
        }

        if (m_RightHandAnchorContainer != null)
        {
            m_LowerRightHandTimer.IsHandlingPauseManager = true;
            m_LowerRightHandTimer.m_OnDone = OnLowerRightArmTimerDone;
        }

        if (m_LeftHandAnchorContainer != null)
        {
            m_LowerLeftHandTimer.IsHandlingPauseManager = true;
            m_LowerLeftHandTimer.m_OnDone = OnLowerLeftArmTimerDone;
        }

        // Loaded both-hand objects take precedence; left and right are assigned in turn only when
        // there are none. Example: left [cup] and right [book] put the cup in the left hand, then
        // the book in the right.
        if (m_InitialObjectsInBothHand.Count > 0)
        {
            AssignItemsToHands(false, false, true);
        }
        else
        {
            if (m_InitialObjectsInLeftHand.Count > 0)
            {
                AssignItemsToHands(true, false, false);
            }

            if (m_InitialObjectsInRightHand.Count > 0)
            {
                AssignItemsToHands(false, true, false);
            }
        }

        // Clearing here keeps a second Init from placing the same objects again.
        m_InitialObjectsInBothHand.Clear();
        m_InitialObjectsInLeftHand.Clear();
        m_InitialObjectsInRightHand.Clear();

        m_OnRemoveDropAnchors = onRemoveDropAnchors;

        m_IsInit = true;
    }

    /// <summary>
    /// Asks each held object's InHandSpecificationsComponent for its next animation trigger,
    /// passing false where ReassignInteractiveObject passes true; any trigger other than NONE
    /// counts. Held objects must carry that component, since it is not null-checked here.
    /// </summary>
    public virtual bool ContainsObjectWithAnimation()
    {
        if ((m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInLeftHand.GetInteractiveComponent<InHandSpecificationsComponent>().GetNextCharacterAnimationTrigger(false) != GameEnums.eCharacterAnimationTriggers.NONE)
                || (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand.GetInteractiveComponent<InHandSpecificationsComponent>().GetNextCharacterAnimationTrigger(false) != GameEnums.eCharacterAnimationTriggers.NONE))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// BOTH is true only when the two hand fields hold the same object, not when each hand holds
    /// something different; any value outside the three cases gives false.
    /// </summary>
    public virtual bool ContainsObjectInHand(GameEnums.eCharacterHand hand)
    {
        bool contains = false;

        switch (hand)
        {
            case GameEnums.eCharacterHand.BOTH:
                contains = (m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInRightHand != null && m_InteractiveObjectInLeftHand == m_InteractiveObjectInRightHand);
                break;
            case GameEnums.eCharacterHand.LEFT:
                contains = m_InteractiveObjectInLeftHand != null;
                break;
            case GameEnums.eCharacterHand.RIGHT:
                contains = m_InteractiveObjectInRightHand != null;
                break;
        }

        return contains;
    }

    /// <summary>
    /// BOTH returns the right-hand object, which is the shared object when one is held with both
    /// hands; any other value gives null.
    /// </summary>
    public virtual InteractiveObject GetInteractiveObjectInHand(GameEnums.eCharacterHand hand)
    {
        switch (hand)
        {
            case GameEnums.eCharacterHand.BOTH:
                return m_InteractiveObjectInRightHand;
            case GameEnums.eCharacterHand.LEFT:
                return m_InteractiveObjectInLeftHand;
            case GameEnums.eCharacterHand.RIGHT:
                return m_InteractiveObjectInRightHand;
        }

        return null;
    }

    /// <summary>
    /// BOTH maps to the right anchor, although SetBothHandsObject may attach to the left anchor
    /// instead; GetHandAnchorHoldingObject handles that left-anchor case.
    /// </summary>
    public virtual Transform GetHandAnchor(GameEnums.eCharacterHand hand)
    {
        switch (hand)
        {
            case GameEnums.eCharacterHand.BOTH:
                return m_RightHandAnchor;
            case GameEnums.eCharacterHand.LEFT:
                return m_LeftHandAnchor;
            case GameEnums.eCharacterHand.RIGHT:
                return m_RightHandAnchor;
        }

        return null;
    }

    /// <summary>
    /// Entry point for drops and drag-overs. Objects with no InHandSpecificationsComponent are
    /// refused, as are objects whose EjectedByCharacterHandsManager is this manager unless they are
    /// flagged ShouldNotBeAutoDeleted, so an object just pulled from this character's hand is not
    /// caught straight back. Only DROPPED_ON and DRAG_OVER are handled; any other action type
    /// returns false.
    /// </summary>
    public virtual bool ProcessInteraction(InteractiveObject interactiveObject, GameEnums.eActionType actionType)
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        bool processed = false;

        if (inHandSpecificationsComponent == null || (inHandSpecificationsComponent.EjectedByCharacterHandsManager != null && inHandSpecificationsComponent.EjectedByCharacterHandsManager == this && !interactiveObject.ShouldNotBeAutoDeleted))
        {
            return false;
        }

        switch (actionType)
        {
            case GameEnums.eActionType.DROPPED_ON:
                processed = OnInteractiveObjectDropped(interactiveObject, inHandSpecificationsComponent);

                // The receive sound plays only for a completed catch, never on drag-over.
                if (processed)
                {
                    TryPlaySFXOnCharacterReceiveObject(interactiveObject);
                }
                break;
            case GameEnums.eActionType.DRAG_OVER:
                processed = OnInteractiveObjectDragOver(interactiveObject, inHandSpecificationsComponent);
                break;
        }

        return processed;
    }

    /// <summary>
    /// Places an object directly in the character's hands, skipping the receive, fire and popcorn
    /// checks done for drops. The object is activated first, and passing false keeps the Set
    /// methods from scaling against its initial scale. A one-handed object goes to the hand
    /// GetNearestHandAnchor picks; a two-handed one is placed only while nothing is being consumed.
    /// The holder is recorded only if a hand took the object.
    /// </summary>
    public virtual void GiveObjectInStore(InteractiveObject interactiveObject)
    {
        bool objectGiven = false;

        if (interactiveObject == null)
        {
            return;
        }

        interactiveObject.gameObject.SetActive(true);
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        if (inHandSpecificationsComponent != null)
        {
            if (!inHandSpecificationsComponent.GetIsTwoHands(m_CharacterComponent.CharacterName))
            {
                Transform nearestHandAnchor = GetNearestHandAnchor(interactiveObject);

                // When both hands hold the object being consumed, GetNearestHandAnchor returns
                // null and neither hand takes the object.
                if (nearestHandAnchor == m_LeftHandAnchor)
                {
                    SetLeftHandObject(interactiveObject, false);

                    objectGiven = true;
                }
                else if (nearestHandAnchor == m_RightHandAnchor)
                {
                    SetRightHandObject(interactiveObject, false);

                    objectGiven = true;
                }
            }
            else if (m_CharacterAnimationController.CurrentlyBeingConsumeInteractiveObject == null)
            {
                SetBothHandsObject(interactiveObject, false);

                objectGiven = true;
            }

            if (objectGiven)
            {
                inHandSpecificationsComponent.SetCurrentCharacterHandsManager(this);
            }
        }
    }

    /// <summary>
    /// Replays the catch for an object already held by calling the matching Set method with that
    /// same object. For one hand, the earlier object equals the new one, so nothing is released or
    /// reparented, but the in-hand shape, catch animation, status callback and timer stop run
    /// again. Two-handed objects go through SetBothHandsObject, which releases current holdings
    /// first, so the object is detached and attached again. An object held in neither hand is only
    /// logged.
    /// </summary>
    public virtual void RaiseArmContainingObject(InteractiveObject interactiveObject)
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        if (!inHandSpecificationsComponent.GetIsTwoHands(m_CharacterComponent.CharacterName))
        {
            if (m_InteractiveObjectInLeftHand == interactiveObject)
            {
                SetLeftHandObject(interactiveObject);
            }
            else if (m_InteractiveObjectInRightHand == interactiveObject)
            {
                SetRightHandObject(interactiveObject);
            }
            else
            {
                Debug.LogError("Trying to raise the arm containing an object but neither hands contains that object: " + interactiveObject);
            }
        }
        else
        {
            SetBothHandsObject(interactiveObject);
        }
    }

    /// <summary>
    /// Reports one hand at most. A shared two-handed object is reported in the left hand if its
    /// spec attaches two-handed holds to the left for this character, otherwise in the right.
    /// Objects without an InHandSpecificationsComponent report neither.
    /// </summary>
    public void IsObjectHeldInHand(InteractiveObject interactiveObject, out bool isInLeftHand, out bool isInRightHand)
    {
        isInLeftHand = isInRightHand = false;

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        if (inHandSpecificationsComponent == null)
        {
            return;
        }

        if (m_InteractiveObjectInRightHand == interactiveObject && m_InteractiveObjectInLeftHand == interactiveObject)
        {
            if (m_CharacterComponent != null && inHandSpecificationsComponent.GetTwoHandsAttachToLeftHand(m_CharacterComponent.CharacterName))
            {
                isInLeftHand = true;
            }
            else
            {
                isInRightHand = true;
            }
        }
        else
        {
            if (m_InteractiveObjectInLeftHand == interactiveObject)
            {
                isInLeftHand = true;
            }
            else if (m_InteractiveObjectInRightHand == interactiveObject)
            {
                isInRightHand = true;
            }
        }
    }

    /// <summary>
    /// Empties both hands. Locals are taken first because the removal handler nulls the hand field
    /// it releases. A shared two-handed object goes only through the right-hand path, since the
    /// left test then fails on equal locals. Each released object can be moved to dropAnchor, is
    /// registered with RegisterSimulatedDragEndDataVerticalOnly and, with updateObjectRoom, is
    /// passed to UpdateObjectInRoomLists. Both timers then start so the arms lower after the delay.
    /// </summary>
    public virtual void ClearHands(Transform dropAnchor = null, bool updateObjectRoom = false)
    {
        InteractiveObject leftHandObject = m_InteractiveObjectInLeftHand;
        InteractiveObject rightHandObject = m_InteractiveObjectInRightHand;

        if (rightHandObject != null)
        {
            OnRightHandObjectRemoved(null);

            if (dropAnchor != null)
            {
                rightHandObject.transform.position = dropAnchor.position;
            }
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(rightHandObject);
            if (updateObjectRoom)
            {
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(rightHandObject, false);
            }
        }

        if (leftHandObject != null && leftHandObject != rightHandObject)
        {
            OnLeftHandObjectRemoved(null);

            if (dropAnchor != null)
            {
                leftHandObject.transform.position = dropAnchor.position;
            }
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(leftHandObject);
            if (updateObjectRoom)
            {
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(leftHandObject, false);
            }
        }

        // Both fields are cleared directly, which also covers the left field of a shared object
        // released only through the right path.
        m_InteractiveObjectInLeftHand = null;
        m_InteractiveObjectInRightHand = null;

        if (m_LowerLeftHandTimer != null)
        {
            m_LowerLeftHandTimer.Start();
        }

        if (m_LowerRightHandTimer != null)
        {
            m_LowerRightHandTimer.Start();
        }
    }

    /// <summary>
    /// Store variant of ClearHands. Handlers are detached and the holder reset, but the removal
    /// handlers are not called, so no reparenting, shape change, IDLE trigger, ejection mark or
    /// status callback happens.
    /// </summary>
    public virtual void ClearHandsInStore()
    {
        InteractiveObject leftHandObject = m_InteractiveObjectInLeftHand;
        InteractiveObject rightHandObject = m_InteractiveObjectInRightHand;

        if (rightHandObject != null)
        {
            InHandSpecificationsComponent rightHandSpecificationsComponent = m_InteractiveObjectInRightHand.GetInteractiveComponent<InHandSpecificationsComponent>();

            UnregisterRightHandObject();

            rightHandSpecificationsComponent.SetCurrentCharacterHandsManager(null);
        }

        if (leftHandObject != null && leftHandObject != rightHandObject)
        {
            InHandSpecificationsComponent leftHandSpecificationsComponent = m_InteractiveObjectInLeftHand.GetInteractiveComponent<InHandSpecificationsComponent>();

            UnregisterLeftHandObject();

            leftHandSpecificationsComponent.SetCurrentCharacterHandsManager(null);
        }

        m_InteractiveObjectInLeftHand = null;
        m_InteractiveObjectInRightHand = null;

        if (m_LowerLeftHandTimer != null)
        {
            m_LowerLeftHandTimer.Start();
        }

        if (m_LowerRightHandTimer != null)
        {
            m_LowerRightHandTimer.Start();
        }
    }

    /// <summary>
    /// Destroys held objects after running the ReturnToWinnable setter chosen by returnToWinnable
    /// through PerformActionOnAllChildInteractiveObjects for each one. While restocking, a held
    /// ANIMAL whose item is unlocked ends the whole method: finding one in the left hand returns
    /// before the right hand is looked at.
    /// </summary>
    public virtual void DestroyObjectsInHands(bool returnToWinnable = true, bool isRestocking = false)
    {
        System.Action<InteractiveObject> actionForChildren = null;

        if (returnToWinnable)
        {
            actionForChildren = EnableInteractiveObjectReturnToWinnableObjectManager;
        }
        else
        {
            actionForChildren = DisableInteractiveObjectReturnToWinnableObjectManager;
        }

        if (m_InteractiveObjectInLeftHand != null)
        {
            if (isRestocking && m_InteractiveObjectInLeftHand.Attributes.Contains(GameEnums.eAttributes.ANIMAL) && BDHHelper.IsItemUnlocked(m_InteractiveObjectInLeftHand.CachedFormattedName))
            {
                //Don t destroy animals during restocking if they are off trays.
                return;
            }

            InteractiveObjectHelper.PerformActionOnAllChildInteractiveObjects(m_InteractiveObjectInLeftHand, true, actionForChildren);

            m_InteractiveObjectInLeftHand.StartDestruction(false);
            m_InteractiveObjectInLeftHand = null;
        }

        if (m_InteractiveObjectInRightHand != null && m_InteractiveObjectInRightHand != m_InteractiveObjectInLeftHand)
        {
            if (isRestocking && m_InteractiveObjectInRightHand.Attributes.Contains(GameEnums.eAttributes.ANIMAL) && BDHHelper.IsItemUnlocked(m_InteractiveObjectInRightHand.CachedFormattedName))
            {
                //Don t destroy animals during restocking if they are off trays.
                return;
            }

            InteractiveObjectHelper.PerformActionOnAllChildInteractiveObjects(m_InteractiveObjectInRightHand, true, actionForChildren);

            m_InteractiveObjectInRightHand.StartDestruction(false);
            m_InteractiveObjectInRightHand = null;
        }
    }

    /// <summary>
    /// Routes a release to the matching handler. The shared case goes to the both-hands handler so
    /// the both-hands callback fires; null or objects not held are ignored.
    /// </summary>
    public virtual void OnObjectRemovedFromHand(InteractiveObject interactiveObject)
    {
        if (interactiveObject != null)
        {
            if (interactiveObject == m_InteractiveObjectInRightHand && interactiveObject == m_InteractiveObjectInLeftHand)
            {
                OnBothHandObjectRemoved(null);
            }
            else if (interactiveObject == m_InteractiveObjectInRightHand)
            {
                OnRightHandObjectRemoved(null);
            }
            else if (interactiveObject == m_InteractiveObjectInLeftHand)
            {
                OnLeftHandObjectRemoved(null);
            }
        }
    }

    /// <summary>
    /// Checks the shared case first, so a two-handed object yields BOTH rather than RIGHT. A null
    /// argument matches an empty hand: with both hands empty it yields BOTH, and with only the
    /// right hand empty it yields RIGHT.
    /// </summary>
    public virtual GameEnums.eCharacterHand GetHandHoldingObject(InteractiveObject interactiveObject)
    {
        if (m_InteractiveObjectInRightHand == interactiveObject && m_InteractiveObjectInLeftHand == interactiveObject)
        {
            return GameEnums.eCharacterHand.BOTH;
        }
        else if (m_InteractiveObjectInRightHand == interactiveObject)
        {
            return GameEnums.eCharacterHand.RIGHT;
        }
        else if (m_InteractiveObjectInLeftHand == interactiveObject)
        {
            return GameEnums.eCharacterHand.LEFT;
        }

        return GameEnums.eCharacterHand.NONE;
    }

    /// <summary>
    /// For a shared object the anchor follows the spec's attach-to-left setting for this character,
    /// falling back to the right anchor when there is no CharacterComponent.
    /// </summary>
    public virtual Transform GetHandAnchorHoldingObject(InteractiveObject interactiveObject)
    {
        if (interactiveObject == null)
        {
            return null;
        }

        if (m_InteractiveObjectInRightHand == interactiveObject && m_InteractiveObjectInLeftHand == interactiveObject)
        {
            InHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObjectInRightHand.GetInteractiveComponent<InHandSpecificationsComponent>();

            if (m_CharacterComponent != null && inHandSpecificationsComponent.GetTwoHandsAttachToLeftHand(m_CharacterComponent.CharacterName))
            {
                return m_LeftHandAnchor;
            }

            return m_RightHandAnchor;
        }
        else if (m_InteractiveObjectInRightHand == interactiveObject)
        {
            return m_RightHandAnchor;
        }
        else if (m_InteractiveObjectInLeftHand == interactiveObject)
        {
            return m_LeftHandAnchor;
        }

        return null;
    }

    /// <summary>
    /// True only when all three bones are set, the object is food that is either not a liquid
    /// container or a non-empty one, and its screen distance to the head, scaled by the factor, is
    /// no greater than its distance to either side point. Example in viewport units: head 0.3, left
    /// 0.2, right 0.4 gives 0.15, below both, so true; with left at 0.1 it would be false.
    /// </summary>
    public virtual bool IsDroppedOnHead(InteractiveObject interactiveObject)
    {
        if (m_LeftCharacterSide != null && m_RightCharacterSide != null && m_HeadSide != null)
        {
            Camera inUseCamera = GameServices.Instance.CameraInteractiveObjectService.Camera;
            Vector3 interactiveObjectPosition = inUseCamera.WorldToViewportPoint(interactiveObject.transform.position);
            Vector3 leftHeadExtremityPosition = inUseCamera.WorldToViewportPoint(m_LeftCharacterSide.position);
            Vector3 rightHeadExtremityPosition = inUseCamera.WorldToViewportPoint(m_RightCharacterSide.position);

            // The viewport points become Vector2 values here, so depth is dropped and only screen
            // position counts.
            float objDistLeft = Vector2.Distance(interactiveObjectPosition, leftHeadExtremityPosition);
            float objDistRight = Vector2.Distance(interactiveObjectPosition, rightHeadExtremityPosition);

            if (interactiveObject.Attributes.Contains(GameEnums.eAttributes.FOOD))
            {
                if (!interactiveObject.Attributes.Contains(GameEnums.eAttributes.CONTAINER_LIQUID) || !interactiveObject.GetInteractiveComponent<LiquidContainerTransformationComponent>().IsEmpty)
                {
                    Vector3 headPositionViewPort = inUseCamera.WorldToViewportPoint(m_HeadSide.position);
                    float objHeadDistance = Vector2.Distance(interactiveObjectPosition, headPositionViewPort);
                    objHeadDistance *= DISTANCE_FROM_HEAD_SCALING_FACTOR;

                    if (objHeadDistance <= objDistLeft && objHeadDistance <= objDistRight)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Re-applies the in-hand shape and next animation trigger for each held object, and for a
    /// shared object only once.
    /// </summary>
    public virtual void ReassignObjectToHand()
    {
        if (m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInRightHand != null && m_InteractiveObjectInLeftHand == m_InteractiveObjectInRightHand)
        {
            ReassignInteractiveObject(m_InteractiveObjectInLeftHand);
        }
        else
        {
            if (m_InteractiveObjectInLeftHand != null)
            {
                ReassignInteractiveObject(m_InteractiveObjectInLeftHand);
            }

            if (m_InteractiveObjectInRightHand != null)
            {
                ReassignInteractiveObject(m_InteractiveObjectInRightHand);
            }
        }
    }

    public virtual void UnregisterFromObjectsInHand()
    {
        UnregisterLeftHandObject();
        UnregisterRightHandObject();
    }

    /// <summary>
    /// The left object's layer is set only when it differs from the right one, since a shared
    /// object already got its layer through the right hand.
    /// </summary>
    public virtual void SetToLayer(int layer)
    {
        // Objects with no VisualBehaviourComponent keep their current layer.
        if (m_InteractiveObjectInRightHand != null)
        {
            VisualBehaviourComponent visualBehaviourComponent = m_InteractiveObjectInRightHand.GetInteractiveComponent<VisualBehaviourComponent>();

            if (visualBehaviourComponent != null)
            {
                visualBehaviourComponent.SetLayer(layer);
            }
        }

        if (m_InteractiveObjectInLeftHand != null && m_InteractiveObjectInLeftHand != m_InteractiveObjectInRightHand)
        {
            VisualBehaviourComponent visualBehaviourComponent = m_InteractiveObjectInLeftHand.GetInteractiveComponent<VisualBehaviourComponent>();

            if (visualBehaviourComponent != null)
            {
                visualBehaviourComponent.SetLayer(layer);
            }
        }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Catch path for a drop. It refuses when the character cannot receive, when the object or any
    /// stacked child has the BURNING attribute, or when a popcorn bucket arrives while one is
    /// already held. A one-handed object goes to the hand whose side point is nearer on screen; a
    /// two-handed one is taken only when nothing is being consumed. On success the object records
    /// this manager as its current holder.
    /// </summary>
    protected virtual bool OnInteractiveObjectDropped(InteractiveObject interactiveObject, InHandSpecificationsComponent inHandSpecificationsComponent)
    {
        bool objectCaught = false;

        if (!CanReceiveObjects(interactiveObject) || IsInteractiveObjectOrItsChildrenOnFire(interactiveObject))
        {
            return false;
        }

        if (InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.POPCORN_BUCKET) &&
            (
            (m_InteractiveObjectInLeftHand != null && InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObjectInLeftHand.Attributes, GameEnums.eAttributes.POPCORN_BUCKET))
            ||
            (m_InteractiveObjectInRightHand != null && InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObjectInRightHand.Attributes, GameEnums.eAttributes.POPCORN_BUCKET))
            ))
        {
            return false;
        }



        if (!inHandSpecificationsComponent.GetIsTwoHands(m_CharacterComponent.CharacterName))
        {
            Transform nearestHandAnchor = GetNearestHandAnchor(interactiveObject);

            if (nearestHandAnchor == m_LeftHandAnchor)
            {
                SetLeftHandObject(interactiveObject);

                objectCaught = true;
            }
            else if (nearestHandAnchor == m_RightHandAnchor)
            {
                SetRightHandObject(interactiveObject);

                objectCaught = true;
            }
        }
        else if (m_CharacterAnimationController.CurrentlyBeingConsumeInteractiveObject == null)
        {
            SetBothHandsObject(interactiveObject);

            objectCaught = true;
        }

        if (objectCaught)
        {
            inHandSpecificationsComponent.SetCurrentCharacterHandsManager(this);
        }

        return objectCaught;
    }

    /// <summary>
    /// Drag-over preview that raises an arm to show where a release would land, without catching.
    /// It uses the same receive and popcorn checks as drops, but burning is judged by the object's
    /// own BurningComponent state rather than attributes across the stack. Returns true whenever
    /// those checks pass, even when no arm rises because the chosen hand is full.
    /// </summary>
    protected virtual bool OnInteractiveObjectDragOver(InteractiveObject interactiveObject, InHandSpecificationsComponent inHandSpecificationsComponent)
    {
        if (!CanReceiveObjects(interactiveObject))
        {
            return false;
        }

        if (InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.POPCORN_BUCKET) &&
            (
            (m_InteractiveObjectInLeftHand != null && InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObjectInLeftHand.Attributes, GameEnums.eAttributes.POPCORN_BUCKET))
            ||
            (m_InteractiveObjectInRightHand != null && InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObjectInRightHand.Attributes, GameEnums.eAttributes.POPCORN_BUCKET))
            ))
        {
            return false;
        }

        BurningComponent burningComponent = interactiveObject.GetInteractiveComponent<BurningComponent>();

        if (burningComponent != null && burningComponent.CurrentState == BurningComponent.BurningState.BURNING)
        {
            return false;
        }

        // Tells the animation controller whether to raise toward the head: food that is not an
        // empty liquid container, over the head, while the character is not already consuming.
        bool isDraggedOnHead = InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.FOOD)
                  && (!InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.CONTAINER_LIQUID) || !interactiveObject.GetInteractiveComponent<LiquidContainerTransformationComponent>().IsEmpty)
                  && IsDroppedOnHead(interactiveObject) && !m_CharacterComponent.IsConsumingObject();

        // Each raise starts the matching lower timer; unless a catch stops it first, the timer's
        // done callback lowers the arm when it completes.
        if (!inHandSpecificationsComponent.GetIsTwoHands(m_CharacterComponent.CharacterName))
        {
            Transform nearestHandAnchor = GetNearestHandAnchor(interactiveObject);

            if (nearestHandAnchor == m_LeftHandAnchor)
            {
                if (m_InteractiveObjectInLeftHand == null)
                {
                    m_CharacterAnimationController.RaiseLeftArm(isDraggedOnHead);
                    m_LowerLeftHandTimer.Start();
                }
            }
            else
            {
                // Any anchor other than the left one, including null, falls into this right-hand
                // branch.
                if (m_InteractiveObjectInRightHand == null)
                {
                    m_CharacterAnimationController.RaiseRightArm(isDraggedOnHead);
                    m_LowerRightHandTimer.Start();
                }
            }
        }
        else
        {
            // Both arms rise only when both hands are empty.
            if (m_InteractiveObjectInLeftHand == null && m_InteractiveObjectInRightHand == null)
            {
                m_CharacterAnimationController.RaiseBothArms(isDraggedOnHead);
                m_LowerLeftHandTimer.Start();
                m_LowerRightHandTimer.Start();
            }
        }

        return true;
    }

    /// <summary>
    /// Puts an object in the right hand. If the hand held a different object, that one is released
    /// and registered with RegisterSimulatedDragEndDataVerticalOnly. Attaching, offsets and
    /// destruction hooks run only for a new object; the in-hand shape, catch animation, callback
    /// and timer stop run every time, which RaiseArmContainingObject relies on.
    /// </summary>
    protected virtual void SetRightHandObject(InteractiveObject interactiveObject, bool scaleObjectBasedOnInitialScale = true)
    {
        // A hand without an anchor cannot hold anything, so the call does nothing.
        if (m_RightHandAnchor == null)
        {
            return;
        }

        InteractiveObject rightHandObject = m_InteractiveObjectInRightHand;

        if (rightHandObject != null && rightHandObject != interactiveObject)
        {
            UnregisterRightHandObject();
            OnRightHandObjectRemoved(null);

            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(rightHandObject);
        }

        InteractiveObject leftHandObject = m_InteractiveObjectInLeftHand;

        // rightHandObject is the local taken before release, so matching the left field means the
        // old object was held in both hands. Example: a tray held in both hands is replaced by a
        // cup; the tray leaves the right hand above and its left field is released here.
        if (leftHandObject != null && leftHandObject == rightHandObject && rightHandObject != interactiveObject)
        {
            UnregisterLeftHandObject();
            OnLeftHandObjectRemoved(null);
        }

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        if (rightHandObject != interactiveObject)
        {
            m_InteractiveObjectInRightHand = interactiveObject;

            // Both the destroyed action and the pre-destruction event route to the right-hand
            // handler, so the hand empties by either path; UnregisterRightHandObject removes both.
            m_InteractiveObjectInRightHand.AddOnObjectDestroyedAction(OnRightHandObjectRemoved);
            m_InteractiveObjectInRightHand.OnPreDestruction += OnRightHandObjectRemoved;

            // Position and rotation come from the per-character right-hand offset transform, and
            // only its x scale is passed to ScaleByFactor.
            Transform objectHandOffset = inHandSpecificationsComponent.GetHandOffset(m_CharacterComponent.CharacterName, GameEnums.eCharacterHand.RIGHT);

            interactiveObject.SetParent(m_RightHandAnchor);
            interactiveObject.transform.localPosition = objectHandOffset.localPosition;
            interactiveObject.RotateTo(objectHandOffset.localEulerAngles);
            interactiveObject.ScaleByFactor(objectHandOffset.localScale.x, Vector3.one, basedOnInitialScale: scaleObjectBasedOnInitialScale);

            interactiveObject.ProcessAttachedHand(m_CharacterComponent);
        }
        if (inHandSpecificationsComponent.InHandVisualComponentShape != GameEnums.eVisualComponentShape.NONE)
        {
            interactiveObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>().SetVisualShape(inHandSpecificationsComponent.InHandVisualComponentShape);
        }

        // During a conversation with an animated held object, the status callback fires before the
        // catch animation; otherwise it fires after. ContainsObjectWithAnimation already sees the
        // new object because the field was set above.
        if (m_CharacterComponent.IsInConversation && ContainsObjectWithAnimation())
        {
            if (m_OnRightHandStatusChanged != null)
            {
                m_OnRightHandStatusChanged(true, interactiveObject);
            }

            m_CharacterAnimationController.CatchObjectWithRightHand(interactiveObject);
        }
        else
        {
            m_CharacterAnimationController.CatchObjectWithRightHand(interactiveObject);

            if (m_OnRightHandStatusChanged != null)
            {
                m_OnRightHandStatusChanged(true, interactiveObject);
            }
        }

        // Stopping the timer keeps a pending lower from dropping the arm that just caught.
        m_LowerRightHandTimer.Stop();
    }

    /// <summary>
    /// Mirror of SetRightHandObject for the left hand, using the left anchor, left offset and
    /// left-hand callback.
    /// </summary>
    protected virtual void SetLeftHandObject(InteractiveObject interactiveObject, bool scaleObjectBasedOnInitialScale = true)
    {
        if (m_LeftHandAnchor == null)
        {
            return;
        }

        InteractiveObject leftHandObject = m_InteractiveObjectInLeftHand;

        if (leftHandObject != null && leftHandObject != interactiveObject)
        {
            UnregisterLeftHandObject();
            OnLeftHandObjectRemoved(null);

            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(leftHandObject);
        }

        InteractiveObject rightHandObject = m_InteractiveObjectInRightHand;

        // The same two-handed check as in SetRightHandObject, with the hands swapped.
        if (rightHandObject != null && rightHandObject == leftHandObject && leftHandObject != interactiveObject)
        {
            UnregisterRightHandObject();
            OnRightHandObjectRemoved(null);
        }

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        if (leftHandObject != interactiveObject)
        {
            m_InteractiveObjectInLeftHand = interactiveObject;

            m_InteractiveObjectInLeftHand.AddOnObjectDestroyedAction(OnLeftHandObjectRemoved);
            m_InteractiveObjectInLeftHand.OnPreDestruction += OnLeftHandObjectRemoved;

            Transform objectHandOffset = inHandSpecificationsComponent.GetHandOffset(m_CharacterComponent.CharacterName, GameEnums.eCharacterHand.LEFT);

            interactiveObject.SetParent(m_LeftHandAnchor);
            interactiveObject.transform.localPosition = objectHandOffset.localPosition;
            interactiveObject.RotateTo(objectHandOffset.localEulerAngles);
            interactiveObject.ScaleByFactor(objectHandOffset.localScale.x, Vector3.one, basedOnInitialScale: scaleObjectBasedOnInitialScale);

            interactiveObject.ProcessAttachedHand(m_CharacterComponent);
        }

        if (inHandSpecificationsComponent.InHandVisualComponentShape != GameEnums.eVisualComponentShape.NONE)
        {
            interactiveObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>().SetVisualShape(inHandSpecificationsComponent.InHandVisualComponentShape);
        }

        if (m_CharacterComponent.IsInConversation && ContainsObjectWithAnimation())
        {
            if (m_OnLeftHandStatusChanged != null)
            {
                m_OnLeftHandStatusChanged(true, interactiveObject);
            }

            m_CharacterAnimationController.CatchObjectWithLeftHand(interactiveObject);
        }
        else
        {
            m_CharacterAnimationController.CatchObjectWithLeftHand(interactiveObject);

            if (m_OnLeftHandStatusChanged != null)
            {
                m_OnLeftHandStatusChanged(true, interactiveObject);
            }
        }

        m_LowerLeftHandTimer.Stop();
    }

    /// <summary>
    /// Holds one object in both hands. Anything in either hand is released first, a shared object
    /// once; then both fields get the new object. The object is parented to the spec's named attach
    /// bone when one is given, else to the left or right anchor per the spec's attach-to-left
    /// setting, and the offset comes from that side. Both timers are stopped at the end.
    /// </summary>
    protected virtual void SetBothHandsObject(InteractiveObject interactiveObject, bool scaleObjectBasedOnInitialScale = true)
    {
        if (m_LeftHandAnchor == null || m_RightHandAnchor == null)
        {
            return;
        }

        InteractiveObject rightHandObject = m_InteractiveObjectInRightHand;

        // Unlike the single-hand setters, this releases even when the held object is the one being
        // set, so re-setting a two-handed object detaches and reattaches it.
        if (rightHandObject != null)
        {
            UnregisterRightHandObject();
            OnRightHandObjectRemoved(null);

            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(rightHandObject);
        }

        InteractiveObject leftHandObject = m_InteractiveObjectInLeftHand;

        if (leftHandObject != null && leftHandObject != rightHandObject)
        {
            UnregisterLeftHandObject();
            OnLeftHandObjectRemoved(null);

            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(leftHandObject);
        }

        m_InteractiveObjectInLeftHand = interactiveObject;
        m_InteractiveObjectInRightHand = interactiveObject;

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        Transform objectHandOffset = null;

        if (inHandSpecificationsComponent.GetTwoHandsAttachToLeftHand(m_CharacterComponent.CharacterName))
        {
            // Both fields hold the same object, so registering through either field attaches the
            // handler once. m_BoneDictionnary is indexed directly, so any named attach bone must
            // exist in it.
            m_InteractiveObjectInLeftHand.AddOnObjectDestroyedAction(OnBothHandObjectRemoved);
            m_InteractiveObjectInLeftHand.OnPreDestruction += OnBothHandObjectRemoved;

            objectHandOffset = inHandSpecificationsComponent.GetHandOffset(m_CharacterComponent.CharacterName, GameEnums.eCharacterHand.LEFT);
            Transform bonToAttach = !string.IsNullOrEmpty(inHandSpecificationsComponent.GetTwoHandsAttachedBone(m_CharacterComponent.CharacterName)) ? m_BoneDictionnary[inHandSpecificationsComponent.GetTwoHandsAttachedBone(m_CharacterComponent.CharacterName)] : m_LeftHandAnchor;
            interactiveObject.SetParent(bonToAttach);

        }
        else
        {
            m_InteractiveObjectInRightHand.AddOnObjectDestroyedAction(OnBothHandObjectRemoved);
            m_InteractiveObjectInRightHand.OnPreDestruction += OnBothHandObjectRemoved;

            objectHandOffset = inHandSpecificationsComponent.GetHandOffset(m_CharacterComponent.CharacterName, GameEnums.eCharacterHand.RIGHT);
            Transform bonToAttach = !string.IsNullOrEmpty(inHandSpecificationsComponent.GetTwoHandsAttachedBone(m_CharacterComponent.CharacterName)) ? m_BoneDictionnary[inHandSpecificationsComponent.GetTwoHandsAttachedBone(m_CharacterComponent.CharacterName)] : m_RightHandAnchor;
            interactiveObject.SetParent(bonToAttach);
        }

        interactiveObject.transform.localPosition = objectHandOffset.localPosition;
        interactiveObject.RotateTo(objectHandOffset.localEulerAngles);
        interactiveObject.ScaleByFactor(objectHandOffset.localScale.x, Vector3.one, basedOnInitialScale: scaleObjectBasedOnInitialScale);

        interactiveObject.ProcessAttachedHand(m_CharacterComponent);

        if (inHandSpecificationsComponent.InHandVisualComponentShape != GameEnums.eVisualComponentShape.NONE)
        {
            interactiveObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>().SetVisualShape(inHandSpecificationsComponent.InHandVisualComponentShape);
        }

        if (m_CharacterComponent.IsInConversation && ContainsObjectWithAnimation())
        {
            if (m_OnBothHandsStatusChanged != null)
            {
                m_OnBothHandsStatusChanged(true, interactiveObject);
            }

            m_CharacterAnimationController.CatchObjectWithBothHands(interactiveObject);
        }
        else
        {
            m_CharacterAnimationController.CatchObjectWithBothHands(interactiveObject);

            if (m_OnBothHandsStatusChanged != null)
            {
                m_OnBothHandsStatusChanged(true, interactiveObject);
            }
        }

        m_LowerLeftHandTimer.Stop();
        m_LowerRightHandTimer.Stop();
    }

    /// <summary>
    /// Re-applies the in-hand shape and plays the spec's next animation trigger when it is not
    /// NONE; ReassignObjectToHand calls this for each held object.
    /// </summary>
    protected virtual void ReassignInteractiveObject(InteractiveObject interactiveObject)
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        // The check reads and applies the in-hand shape.
        if (inHandSpecificationsComponent.InHandVisualComponentShape != GameEnums.eVisualComponentShape.NONE)
        {
            interactiveObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>().SetVisualShape(inHandSpecificationsComponent.InHandVisualComponentShape);
        }

        GameEnums.eCharacterAnimationTriggers nextCharacterAnimationTrigger = inHandSpecificationsComponent.GetNextCharacterAnimationTrigger(true);

        if (nextCharacterAnimationTrigger != GameEnums.eCharacterAnimationTriggers.NONE)
        {
            m_CharacterAnimationController.PlayTrigger(nextCharacterAnimationTrigger, true);
        }
    }

    /// <summary>
    /// All must hold: both hand anchors set, the animation controller accepting objects, an allowed
    /// activity and, when a CharacterAnimationAnchorComponent is set, that anchor allowing in-hand
    /// objects and this particular item.
    /// </summary>
    protected virtual bool CanReceiveObjects(InteractiveObject interactiveObject)
    {
        return m_LeftHandAnchor != null && m_RightHandAnchor != null
            && m_CharacterAnimationController.CanReceiveObjects
            && CanStateRecieveObjects()
            &&
            (
            m_CharacterComponent.CharacterAnimationAnchorComponent == null
            ||
            (m_CharacterComponent.CharacterAnimationAnchorComponent.AttachedCharacterCanReceiveInHandObjects
            &&
            m_CharacterComponent.CharacterAnimationAnchorComponent.IsItemAllowedInCharacterHand(interactiveObject))
            );
    }

    /// <summary>
    /// Compares the current activity name with the names built in the static constructor.
    /// </summary>
    protected virtual bool CanStateRecieveObjects()
    {
        if (INVALID_RECEIVE_STATES.Contains(m_CharacterComponent.CurrentActivity))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Picks the hand for a one-handed object. While an object is being consumed, the hand holding
    /// it is avoided: if only one hand holds it the other is returned, and if both do, null.
    /// Otherwise the hand whose side point is closer on screen wins, with ties going left. Example:
    /// 0.1 to the left point and 0.3 to the right gives the left anchor. The side points are not
    /// null-checked, so Init must have found both thigh bones.
    /// </summary>
    protected virtual Transform GetNearestHandAnchor(InteractiveObject interactiveObject)
    {
        if (m_LeftHandAnchor == null || m_RightHandAnchor == null)
        {
            return null;
        }

        bool leftHoldingInteractibveObject = false;
        bool rightHoldingInteractibveObject = false;

        InteractiveObject interactiveObjectBeingConsumed = m_CharacterAnimationController.CurrentlyBeingConsumeInteractiveObject;

        if (interactiveObjectBeingConsumed != null)
        {
            if (m_InteractiveObjectInLeftHand != null && interactiveObjectBeingConsumed == m_InteractiveObjectInLeftHand)
            {
                leftHoldingInteractibveObject = true;
            }

            if (m_InteractiveObjectInRightHand != null && interactiveObjectBeingConsumed == m_InteractiveObjectInRightHand)
            {
                rightHoldingInteractibveObject = true;
            }

            if (leftHoldingInteractibveObject && rightHoldingInteractibveObject)
            {
                return null;
            }
            else if (!leftHoldingInteractibveObject && rightHoldingInteractibveObject)
            {
                return m_LeftHandAnchor;
            }
            else if (leftHoldingInteractibveObject && !rightHoldingInteractibveObject)
            {
                return m_RightHandAnchor;
            }
        }

        Camera inUseCamera = GameServices.Instance.CameraInteractiveObjectService.Camera;
        Vector3 interactiveObjectPosition = inUseCamera.WorldToViewportPoint(interactiveObject.transform.position);
        Vector3 leftHeadExtremityPosition = inUseCamera.WorldToViewportPoint(m_LeftCharacterSide.position);
        Vector3 rightHeadExtremityPosition = inUseCamera.WorldToViewportPoint(m_RightCharacterSide.position);

        Vector2 interactiveObjectPositionVector2 = new Vector2(interactiveObjectPosition.x, interactiveObjectPosition.y);
        Vector2 leftHeadExtremityPositionVector2 = new Vector2(leftHeadExtremityPosition.x, leftHeadExtremityPosition.y);
        Vector2 rightHeadExtremityPositionVector2 = new Vector2(rightHeadExtremityPosition.x, rightHeadExtremityPosition.y);

        float objDistLeft = Vector2.Distance(interactiveObjectPositionVector2, leftHeadExtremityPositionVector2);
        float objDistRight = Vector2.Distance(interactiveObjectPositionVector2, rightHeadExtremityPositionVector2);

        if (objDistLeft <= objDistRight)
        {
            return m_LeftHandAnchor;
        }

        return m_RightHandAnchor;
    }

    /// <summary>
    /// Done callbacks of the lower timers, wired in Init.
    /// </summary>
    protected virtual void OnLowerRightArmTimerDone()
    {
        m_CharacterAnimationController.LowerRightArm();
    }

    protected virtual void OnLowerLeftArmTimerDone()
    {
        m_CharacterAnimationController.LowerLeftArm();
    }

    /// <summary>
    /// Releases the right-hand object, reversing SetRightHandObject: restores the outside-hand
    /// shape, returns the character to IDLE if the object had an animation trigger, lowers the
    /// special hold layer, detaches handlers, clears its holder, moves it under the current view
    /// with reset rotation and scale, and marks this manager as ejector so ProcessInteraction will
    /// not catch it back. The parameter is only forwarded to the callback, and the timer and
    /// callback run even when the hand was already empty.
    /// </summary>
    protected void OnRightHandObjectRemoved(InteractiveObject interactiveObject)
    {
        if (m_InteractiveObjectInRightHand != null)
        {
            InHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObjectInRightHand.GetInteractiveComponent<InHandSpecificationsComponent>();

            if (inHandSpecificationsComponent.OutsideHandVisualShape != GameEnums.eVisualComponentShape.NONE)
            {
                ShapedVisualBehaviourComponent shapedVisualBehaviourComponent = m_InteractiveObjectInRightHand.GetInteractiveComponent<ShapedVisualBehaviourComponent>();

                if (shapedVisualBehaviourComponent)
                {
                    shapedVisualBehaviourComponent.SetVisualShape(inHandSpecificationsComponent.OutsideHandVisualShape);
                }
            }

            if (inHandSpecificationsComponent.GetNextCharacterAnimationTrigger() != GameEnums.eCharacterAnimationTriggers.NONE)
            {
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
            }

            if (inHandSpecificationsComponent.IsUsingSpecialHoldObjectLayer())
            {
                m_CharacterAnimationController.LowerSpecialHoldLayer();
            }

            UnregisterRightHandObject();

            inHandSpecificationsComponent.SetCurrentCharacterHandsManager(null);

            if (!FlowManager.IsInstanceNull && FlowManager.Instance != null && FlowManager.Instance.CurrentView != null)
            {
                // The reparenting runs only when a current view exists; otherwise the object stays
                // under the hand anchor, though the field is still cleared below.
                m_InteractiveObjectInRightHand.SetParent(FlowManager.Instance.CurrentView.transform, false);
                m_InteractiveObjectInRightHand.ResetEulerAngles();
                m_InteractiveObjectInRightHand.ResetToInitialScale();
            }
            inHandSpecificationsComponent.EjectedByCharacterHandsManager = this;
            m_InteractiveObjectInRightHand.ProcessRemovedFromHand();

            m_InteractiveObjectInRightHand = null;
        }

        m_LowerRightHandTimer.Start();

        if (m_OnRightHandStatusChanged != null)
        {
            m_OnRightHandStatusChanged(false, interactiveObject);
        }
    }

    /// <summary>
    /// Left-hand counterpart of OnRightHandObjectRemoved.
    /// </summary>
    protected virtual void OnLeftHandObjectRemoved(InteractiveObject interactiveObject)
    {
        if (m_InteractiveObjectInLeftHand != null)
        {
            InHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObjectInLeftHand.GetInteractiveComponent<InHandSpecificationsComponent>();

            if (inHandSpecificationsComponent.OutsideHandVisualShape != GameEnums.eVisualComponentShape.NONE)
            {
                m_InteractiveObjectInLeftHand.GetInteractiveComponent<ShapedVisualBehaviourComponent>().SetVisualShape(inHandSpecificationsComponent.OutsideHandVisualShape);
            }

            if (inHandSpecificationsComponent.GetNextCharacterAnimationTrigger() != GameEnums.eCharacterAnimationTriggers.NONE)
            {
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
            }

            if (inHandSpecificationsComponent.IsUsingSpecialHoldObjectLayer())
            {
                m_CharacterAnimationController.LowerSpecialHoldLayer();
            }

            UnregisterLeftHandObject();

            inHandSpecificationsComponent.SetCurrentCharacterHandsManager(null);

            if (!FlowManager.IsInstanceNull && FlowManager.Instance != null && FlowManager.Instance.CurrentView != null)
            {
                m_InteractiveObjectInLeftHand.SetParent(FlowManager.Instance.CurrentView.transform, false);
                m_InteractiveObjectInLeftHand.ResetEulerAngles();
                m_InteractiveObjectInLeftHand.ResetToInitialScale();
            }
            inHandSpecificationsComponent.EjectedByCharacterHandsManager = this;
            m_InteractiveObjectInLeftHand.ProcessRemovedFromHand();

            m_InteractiveObjectInLeftHand = null;
        }

        m_LowerLeftHandTimer.Start();

        if (m_OnLeftHandStatusChanged != null)
        {
            m_OnLeftHandStatusChanged(false, interactiveObject);
        }
    }

    /// <summary>
    /// The right handler clears only the right field, so a shared object goes through the release
    /// steps again from the left field before the both-hands callback fires with the received
    /// argument.
    /// </summary>
    protected virtual void OnBothHandObjectRemoved(InteractiveObject interactiveObject)
    {
        OnRightHandObjectRemoved(null);
        OnLeftHandObjectRemoved(null);

        if (m_OnBothHandsStatusChanged != null)
        {
            m_OnBothHandsStatusChanged(false, interactiveObject);
        }
    }

    /// <summary>
    /// Removes both the single-hand and both-hands handlers from the pre-destruction event and the
    /// destroyed actions, plus the drag-begin action, so it works however the object was attached.
    /// Does nothing when the hand is empty.
    /// </summary>
    protected virtual void UnregisterRightHandObject()
    {
        if (m_InteractiveObjectInRightHand != null)
        {
            m_InteractiveObjectInRightHand.OnPreDestruction -= OnRightHandObjectRemoved;
            m_InteractiveObjectInRightHand.OnPreDestruction -= OnBothHandObjectRemoved;

            m_InteractiveObjectInRightHand.RemoveOnObjectDestroyedAction(OnRightHandObjectRemoved);
            m_InteractiveObjectInRightHand.RemoveOnObjectDestroyedAction(OnBothHandObjectRemoved);
            m_InteractiveObjectInRightHand.RemoveOnObjectDragBeginAction(OnRightHandObjectRemoved);
        }
    }

    protected virtual void UnregisterLeftHandObject()
    {
        if (m_InteractiveObjectInLeftHand != null)
        {
            m_InteractiveObjectInLeftHand.OnPreDestruction -= OnLeftHandObjectRemoved;
            m_InteractiveObjectInLeftHand.OnPreDestruction -= OnBothHandObjectRemoved;

            m_InteractiveObjectInLeftHand.RemoveOnObjectDestroyedAction(OnLeftHandObjectRemoved);
            m_InteractiveObjectInLeftHand.RemoveOnObjectDestroyedAction(OnBothHandObjectRemoved);
            m_InteractiveObjectInLeftHand.RemoveOnObjectDragBeginAction(OnLeftHandObjectRemoved);
        }
    }

    /// <summary>
    /// A stackable object is saved as whatever GetAllItemsInStack returns; any other object is
    /// saved alone.
    /// </summary>
    protected virtual ArrayList GetSaveDataFromHeldItem(InteractiveObject targetObject)
    {
        List<InteractiveObject> allObjects = new List<InteractiveObject>();

        StackableComponent stackable = targetObject.GetInteractiveComponent<StackableComponent>();

        if (stackable != null)
        {
            List<StackableComponent> ChildrenStackables = stackable.GetAllItemsInStack();

            for (int i = 0; i < ChildrenStackables.Count; i++)
            {
                allObjects.Add(ChildrenStackables[i].InteractiveObject);
            }
        }
        else
        {
            allObjects.Add(targetObject);
        }

        return GetAllSaveDatasFromObjects(allObjects);
    }

    /// <summary>
    /// One Save() result per object, kept in list order.
    /// </summary>
    protected virtual ArrayList GetAllSaveDatasFromObjects(List<InteractiveObject> allObjects)
    {
        ArrayList list = new ArrayList();

        for (int i = 0; i < allObjects.Count; i++)
        {
            list.Add(allObjects[i].Save());
        }

        return list;
    }

    /// <summary>
    /// Turns a saved hand entry back into objects; the entry must be an ArrayList of Hashtables
    /// like GetAllSaveDatasFromObjects produces. Entries for animal characters are skipped when an
    /// object with that cached name is already on the current floor. Every other entry is loaded
    /// and kept if its pack is unlocked or it belongs to no pack; otherwise it is destroyed.
    /// </summary>
    protected virtual void PopulateInitialObjectsInHand(List<InteractiveObject> objectList, Hashtable loadedData, string saveKey)
    {
        objectList.Clear();
        m_TempObjectList.Clear();

        ArrayList objectListSave = (ArrayList)loadedData[saveKey];

        for (int i = 0; i < objectListSave.Count; i++)
        {
            Hashtable interactiveObjectData = objectListSave[i] as Hashtable;

            if (interactiveObjectData.ContainsKey("FormattedName"))
            {
                if (GameConstants.Character.ANIMAL_CHARACTERS_FORMATTED_NAMES.Contains(interactiveObjectData["FormattedName"].ToString()))
                {
                    m_TempObjectList = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsOnCurrentFloor();

                    if (m_TempObjectList.Exists(x => x.CachedName.Equals(interactiveObjectData["FormattedName"].ToString())))
                    {
                        //ignore the current expired animal if it exists in the store
                        continue;
                    }
                    else
                    {
                        m_TempObjectList.Clear();
                    }
                }
            }

            InteractiveObject interactiveObject = BDHSaveManagerHelper.LoadInteractiveObjectFromData(interactiveObjectData);

            if (interactiveObject != null)
            {
                bool packUnlocked = true;

                TelraTia.PackDefinitionModule.Pack pack = TelraTia.PackDefinitionModule.PackDefinition.Instance.GetPackForItem(interactiveObject.CachedFormattedName);

                if (pack != null)
                {
                    packUnlocked = BDHHelper.IsPackUnlocked(pack.Name);
                }
                if (packUnlocked)
                {
                    objectList.Add(interactiveObject);
                }
                else
                {
                    interactiveObject.StartDestruction(false);
                }
            }
        }
    }

    /// <summary>
    /// Places pending loaded objects in the hand chosen by the flags, with bothHands taking
    /// precedence over leftHand and leftHand over rightHand. The first object becomes the held one
    /// and gets this manager as holder. Then each stackable object's loaded stack map restacks the
    /// rest: for each anchor naming an item, the first object of that formatted name not yet
    /// stacked goes onto that anchor. Example: a tray mapping anchors 0 and 1 to cup, with two cups
    /// in the list, gets one cup on each.
    /// </summary>
    protected virtual void AssignItemsToHands(bool leftHand = false, bool rightHand = false, bool bothHands = false)
    {
        // The new list is replaced by one of the member lists, so clearing objectInHandList at the
        // end empties that pending list.
        List<InteractiveObject> objectInHandList = new List<InteractiveObject>();
        List<InteractiveObject> stackedObjects = new List<InteractiveObject>();

        if (bothHands)
        {
            objectInHandList = m_InitialObjectsInBothHand;
        }
        else if (leftHand)
        {
            objectInHandList = m_InitialObjectsInLeftHand;
        }
        else if (rightHand)
        {
            objectInHandList = m_InitialObjectsInRightHand;
        }

        for (int i = 0; i < objectInHandList.Count; i++)
        {
            if (i == 0)
            {
                InteractiveObject baseObject = objectInHandList[i];

                if (bothHands)
                {
                    SetBothHandsObject(baseObject);
                }
                else if (leftHand)
                {
                    SetLeftHandObject(baseObject);
                }
                else if (rightHand)
                {
                    SetRightHandObject(baseObject);
                }

                baseObject.GetInteractiveComponent<InHandSpecificationsComponent>().SetCurrentCharacterHandsManager(this);

                stackedObjects.Add(objectInHandList[i]);
            }

            // Stack maps are read for every object, not only the base, so stacked children can
            // carry their own stacked items.
            StackableComponent baseStack = objectInHandList[i].GetInteractiveComponent<StackableComponent>();

            if (baseStack != null)
            {
                foreach (int anchor in baseStack.LoadedStacksDictionary.Keys)
                {
                    // Empty entries mark anchors that held nothing.
                    if (baseStack.LoadedStacksDictionary[anchor] != string.Empty)
                    {
                        InteractiveObject initialObject = objectInHandList.Find(initial => initial.CachedFormattedName == baseStack.LoadedStacksDictionary[anchor] && !stackedObjects.Contains(initial));

                        if (initialObject != null)
                        {
                            StackableComponent stackComponent = initialObject.GetInteractiveComponent<StackableComponent>();

                            baseStack.StackChild(stackComponent, true, 0, anchor, true);
                            stackedObjects.Add(initialObject);
                        }
                    }
                }
            }
        }

        stackedObjects.Clear();
        objectInHandList.Clear();
    }

    /// <summary>
    /// Plays the receive sound mapped to the object's formatted name, only when audio can play and
    /// a mapping exists.
    /// </summary>
    protected virtual void TryPlaySFXOnCharacterReceiveObject(InteractiveObject interactiveObject)
    {
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio() && GameConstants.InteractiveObjectSFXs.HANDS_RECEIVE_OBJECT_TO_SFX.ContainsKey(interactiveObject.CachedFormattedName))
        {
            AudioManager.Instance.TryPlaySFX(GameConstants.InteractiveObjectSFXs.HANDS_RECEIVE_OBJECT_TO_SFX[interactiveObject.CachedFormattedName]);
        }
    }

    /// <summary>
    /// Adds the object and all its stacked children to objectList, skipping null children and
    /// anything already present.
    /// </summary>
    protected void AddAllObjectsFromHandToList(List<InteractiveObject> objectList, InteractiveObject baseHandObject)
    {
        if (!objectList.Contains(baseHandObject))
        {
            objectList.Add(baseHandObject);
        }

        if (baseHandObject.GetInteractiveComponent<StackableComponent>() != null)
        {
            List<StackableComponent> childrenStackables = baseHandObject.GetInteractiveComponent<StackableComponent>().GetAllChildrenStackable();
            for (int i = 0; i < childrenStackables.Count; i++)
            {
                if (childrenStackables[i] != null && !objectList.Contains(childrenStackables[i].InteractiveObject))
                {
                    objectList.Add(childrenStackables[i].InteractiveObject);
                }
            }
        }
    }

    /// <summary>
    /// Used as the per-child action in DestroyObjectsInHands; null entries are ignored.
    /// </summary>
    protected void EnableInteractiveObjectReturnToWinnableObjectManager(InteractiveObject interactiveObject)
    {
        if (interactiveObject != null)
        {
            interactiveObject.ReturnToWinnable = true;
        }
    }

    protected void DisableInteractiveObjectReturnToWinnableObjectManager(InteractiveObject interactiveObject)
    {
        if (interactiveObject != null)
        {
            interactiveObject.ReturnToWinnable = false;
        }
    }

    /// <summary>
    /// Checks the BURNING attribute on the object and on each stacked child, stopping at the first
    /// match.
    /// </summary>
    protected bool IsInteractiveObjectOrItsChildrenOnFire(InteractiveObject interactiveObject)
    {
        if (InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.BURNING))
        {
            return true;
        }

        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

        if (stackableComponent != null)
        {
            var childrenStack = stackableComponent.GetAllChildrenStackable();

            foreach (StackableComponent stackable in childrenStack)
            {
                if (InteractiveObjectHelper.IsAttributeContainedInList(stackable.InteractiveObject.Attributes, GameEnums.eAttributes.BURNING))
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Builds INVALID_RECEIVE_STATES once for the type from the photoshoot, pool slide and pool
    /// dive activities, each run through EnumToAssetName so it matches the form CurrentActivity is
    /// compared in.
    /// </summary>
    static CharacterHandsManager()
    {
        List<string> invalidReceiveStatesList = new List<string>();

        invalidReceiveStatesList.Add(GameEnums.eActivityType.PHOTOSHOOT.ToString().EnumToAssetName());
        invalidReceiveStatesList.Add(GameEnums.eActivityType.POOL_SLIDE.ToString().EnumToAssetName());
        invalidReceiveStatesList.Add(GameEnums.eActivityType.POOL_DIVE.ToString().EnumToAssetName());

        INVALID_RECEIVE_STATES = invalidReceiveStatesList;
    }
}
