/*
 * Manages the row of pool anchors that characters occupy after resurfacing: it reserves and
 * assigns anchors and, over time, moves a waiting character into an earlier empty anchor.
 * m_AnimationAnchors keeps the authored order; m_ResurfaceOrderedAnmationAnchors holds it reversed
 * and is used for reserving, assigning and releasing. Characters added to or removed from anchors
 * restart both timers; when the change-anchor timer fires with no move in progress, the
 * highest-index occupied character showing a WISH display is tweened to the lowest-index empty
 * anchor lying before the highest-index occupied one. Running moves live in
 * m_CharacterMovingDictionary until completion or a drag, and the retrigger timer asks each
 * registered furniture event controller to try a new event. Anchor colliders follow the unlock
 * state of a store pack.
 */
using TelraTia.UnityIAP;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PoolResurfaceController : RoomBoundObject
{
    /// <summary>
    /// Starting capacity of the moving-character dictionary; it still grows past this if needed.
    /// </summary>
    private const int PRE_ALLOCATED_DICTIONARY_SIZE = 5;
    // default time to elapse before trying to change the order of the occupied anchors
    private const float DEFAULT_CHANGE_ANCHOR_WAIT_TIME = 5.0f;
    // shortened wait time used if a character had just been added to the pool
    private const float SHORTENED_CHANGE_ANCHOR_WAIT_TIME = 0.25f;
    // time to wait before retriggering BEIs - to give tweeners time to finish
    private const float RE_TRIGGER_BEI_WAIT_TIMER = 0.33f;
    /// <summary>
    /// Seconds of travel per unit of distance: a 3-unit move takes 0.5 × 3 = 1.5 seconds.
    /// </summary>
    private const float CHARACTER_MOVING_TO_ANCHOR_DURATION = 0.5f;

    /// <summary>
    /// Pack name passed to BDHHelper.IsPackUnlocked; anchor colliders are enabled only when it
    /// returns true.
    /// </summary>
    private const string ASSOCIATED_STORE_PACK = "PoolParty";

    [SerializeField]
    [Header("PRC - Parameters")]
    private float m_CharacterRotateToAnchorDuration = 1.0f;
    [SerializeField]
    private float m_CharacterMovingToAnchorWaitRatio = 0.75f;
    [SerializeField]
    private Ease m_CharacterMovingToAnchorEaseType = Ease.Linear;
    // wobbling applies to everyone
    [SerializeField]
    private float m_SingleWobbleDuration = 0.25f;
    /// <summary>
    /// Target local Y of each bob, relative to the parent, not added to the current Y.
    /// </summary>
    [SerializeField]
    private float m_WobbleYChange = -0.5f;
    /// <summary>
    /// Z angle, in degrees, applied through DOLocalRotate during a move, for non-animal characters
    /// only.
    /// </summary>
    [SerializeField]
    private float m_CharacterZRotationValue = 335f;
    [SerializeField]
    private float m_CharacterZRotationDuration = 0.5f;
    /// <summary>
    /// Used both for turning toward the destination and for resetting the body rotation after
    /// arrival.
    /// </summary>
    [SerializeField]
    private float m_CharacterOnAnchorResetDuration = 1.0f;

    [SerializeField]
    [Tooltip("This list has to be in order, use context menu function")]
    [Header("PRC - Components")]
    private List<PoolAnimationAnchorComponent> m_AnimationAnchors = new List<PoolAnimationAnchorComponent>();

    // copy of animation anchors, but this one will serve as the actual visible order
    private List<PoolAnimationAnchorComponent> m_ResurfaceOrderedAnmationAnchors = new List<PoolAnimationAnchorComponent>();
    // this is the list of BEIs attached that will be retriggered after pool anchor change
    private List<BaseFurnitureEventController> m_AssociatedFECs = new List<BaseFurnitureEventController>();
    // timer that triggers the anchor order change
    private Timer m_ChangeAnchorWaitTimer = new Timer(DEFAULT_CHANGE_ANCHOR_WAIT_TIME, false);
    // to start the BEIs after exactly RE_TRIGGER_BEI_WAIT_TIMER seconds after an successful anchor change
    private Timer m_RetriggerBEIWaitTimer = new Timer(RE_TRIGGER_BEI_WAIT_TIMER, false);
    // character - running tween sequence pair holder to keep track of character - UI moving order
    private Dictionary<CharacterComponent, Sequence> m_CharacterMovingDictionary = new Dictionary<CharacterComponent, Sequence>(PRE_ALLOCATED_DICTIONARY_SIZE);

    #region Unity Methods

    private void Awake()
    {
    }

    private void Update()
    {
        // Both timers advance only here, so they pause while this component is disabled.
        m_ChangeAnchorWaitTimer.Update();
        m_RetriggerBEIWaitTimer.Update();
    }

    private void OnDestroy()
    {
        // Besides doing what CleanUp does, teardown here nulls the collections, so nothing on this
        // object may run afterwards.
        m_AssociatedFECs.Clear();
        m_AssociatedFECs = null;

        for (int i = 0; i < m_AnimationAnchors.Count; i++)
        {
            m_AnimationAnchors[i].m_OnCharacterAdded = null;
            m_AnimationAnchors[i].m_OnCharacterRemoved = null;
        }

        m_ChangeAnchorWaitTimer.Stop();
        m_ChangeAnchorWaitTimer.m_OnDone = null;

        foreach (KeyValuePair<CharacterComponent, Sequence> kvp in m_CharacterMovingDictionary)
        {
            if (kvp.Value != null)
            {
                kvp.Value.Kill();
            }
        }

        m_CharacterMovingDictionary.Clear();
        m_CharacterMovingDictionary = null;

        m_ResurfaceOrderedAnmationAnchors.Clear();
        m_ResurfaceOrderedAnmationAnchors = null;

        if (m_RetriggerBEIWaitTimer != null)
        {
            m_RetriggerBEIWaitTimer.Stop();
            m_RetriggerBEIWaitTimer.m_OnDone = null;
        }

        // The store is only touched while its instance exists; otherwise there is nothing to
        // unsubscribe from.
        if (!Store.IsInstanceNull)
        {
            Store.PurchaseSucceeded -= OnPurchaseSucceeded;
            Store.PurchaseRestoreSucceeded -= UpdateCharacterAnimationAnchorStatus;
        }
    }
    #endregion Unity Methods

    #region RoomBoundObject Methods

    public override void Initialize(bool IsCurrentlySeenRoom = false)
    {
        for (int i = 0; i < m_AnimationAnchors.Count; i++)
        {
            // Added with +=; CleanUp sets these delegates to null, which drops them before a new
            // Initialize adds them again.
            m_AnimationAnchors[i].m_OnCharacterAdded += OnCharacterAdded;
            m_AnimationAnchors[i].m_OnCharacterRemoved += OnCharacterRemoved;
        }

        m_ChangeAnchorWaitTimer.IsHandlingPauseManager = true;
        m_ChangeAnchorWaitTimer.m_OnDone = OnChangeAnchorWaitTimerDone;

        m_RetriggerBEIWaitTimer.IsHandlingPauseManager = true;
        m_RetriggerBEIWaitTimer.m_OnDone = OnRetriggerBEITimerDone;

        // Started here even with no characters, so the change-anchor check keeps cycling from the
        // start.
        m_ChangeAnchorWaitTimer.Start();

        // The reversed list must exist before any reservation, since TryReserveAnchorForCharacter
        // and AssignCharacter search it.
        CreateOrderedPoolAnchorList();

        // Applies the current unlock state at once; the two store events below keep it updated.
        UpdateCharacterAnimationAnchorStatus();
        Store.PurchaseSucceeded += OnPurchaseSucceeded;
        Store.PurchaseRestoreSucceeded += UpdateCharacterAnimationAnchorStatus;
    }

    public override void ProcessRoomBecomesCurrentlySeenPostInitialization()
    {
        // not needed for this object specifically
    }

    public override void CleanUp()
    {
        m_AssociatedFECs.Clear();

        m_ChangeAnchorWaitTimer.Stop();
        m_ChangeAnchorWaitTimer.m_OnDone = null;

        foreach (KeyValuePair<CharacterComponent, Sequence> kvp in m_CharacterMovingDictionary)
        {
            if (kvp.Value != null)
            {
                kvp.Value.Kill();
            }
        }

        m_CharacterMovingDictionary.Clear();
        // The collections stay allocated, unlike in OnDestroy, so Initialize can run on this
        // object again.
        m_ResurfaceOrderedAnmationAnchors.Clear();

        for (int i = 0; i < m_AnimationAnchors.Count; i++)
        {
            m_AnimationAnchors[i].m_OnCharacterAdded = null;
            m_AnimationAnchors[i].m_OnCharacterRemoved = null;
            m_AnimationAnchors[i].CleanUpFlags();
        }

        if (!Store.IsInstanceNull)
        {
            Store.PurchaseSucceeded -= OnPurchaseSucceeded;
            Store.PurchaseRestoreSucceeded -= UpdateCharacterAnimationAnchorStatus;
        }

    }

    #endregion RoomBoundObject Methods

    #region PUBLIC Methods

    public void AddAssociatedFEC(BaseFurnitureEventController fecToAdd)
    {
        // Duplicates are ignored, so a controller is asked to start at most once per retrigger.
        if (!m_AssociatedFECs.Contains(fecToAdd))
        {
            m_AssociatedFECs.Add(fecToAdd);
        }
    }

    // try to check if there are empty animation anchors - eligibility check
    public bool HasEmptyCharacterAnimationAnchor()
    {
        // Any empty anchor counts, whatever its position in the row.
        for (int i = 0; i < m_AnimationAnchors.Count; i++)
        {
            if (m_AnimationAnchors[i].IsEmpty)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks the empty anchor nearest to finalPosition; on a tie the strict comparison keeps the
    /// first one in reversed order, which is the higher authored index. Returns false, reserving
    /// nothing, when no anchor is empty.
    /// </summary>
    public bool TryReserveAnchorForCharacter(CharacterComponent characterComponent, Vector3 finalPosition)
    {
        PoolAnimationAnchorComponent vacantAnimationAnchorComponent = null;
        float closestDistance = float.MaxValue;
        for (int i = 0; i < m_ResurfaceOrderedAnmationAnchors.Count; i++)
        {
            if (m_ResurfaceOrderedAnmationAnchors[i].IsEmpty)
            {
                float tempDistance = Vector3.Distance(m_ResurfaceOrderedAnmationAnchors[i].InteractiveObject.transform.position, finalPosition);
                if (tempDistance < closestDistance)
                {
                    vacantAnimationAnchorComponent = m_ResurfaceOrderedAnmationAnchors[i];
                    closestDistance = tempDistance;
                }
            }
        }

        if (vacantAnimationAnchorComponent != null)
        {
            vacantAnimationAnchorComponent.ReserveAnchor(characterComponent);
            return true;
        }

        return false;
    }

    public void AssignCharacter(CharacterComponent characterComponent)
    {
        for (int i = 0; i < m_AnimationAnchors.Count; i++)
        {
            // A reservation made earlier, for example by TryReserveAnchorForCharacter, takes
            // priority over the fallback search.
            if (m_AnimationAnchors[i].ReservedForCharacter == characterComponent)
            {
                m_AnimationAnchors[i].AssignCharacter(characterComponent.InteractiveObject);
                return;
            }
        }

        // if no reserved anchor is associated with the component (probably because they did not pass the character empty check),
        // find the closest anchor
        for (int i = 0; i < m_ResurfaceOrderedAnmationAnchors.Count; i++)
        {
            // The fallback takes the first empty anchor in reversed order, the highest authored
            // index; when none is empty the character is left unassigned without any signal.
            if (m_ResurfaceOrderedAnmationAnchors[i].IsEmpty)
            {
                // just assign now - the move call should be right after this anyway
                m_ResurfaceOrderedAnmationAnchors[i].AssignCharacter(characterComponent.InteractiveObject);
                return;
            }
        }
    }

    public void UnReserveAnchorForCharacter(CharacterComponent characterComponent)
    {
        for (int i = 0; i < m_ResurfaceOrderedAnmationAnchors.Count; i++)
        {
            // Stops at the first match, so only one reservation per character is released.
            if (m_ResurfaceOrderedAnmationAnchors[i].ReservedForCharacter == characterComponent)
            {
                m_ResurfaceOrderedAnmationAnchors[i].UnReserveAnchor();
                break;
            }
        }
    }

    #endregion PUBLIC Methods

    #region PRIVATE Methods

    private void CreateOrderedPoolAnchorList()
    {
        m_ResurfaceOrderedAnmationAnchors.Clear();
        m_ResurfaceOrderedAnmationAnchors.AddRange(m_AnimationAnchors);
        // Example: authored anchors A, B, C become C, B, A here.
        m_ResurfaceOrderedAnmationAnchors.Reverse();
    }

    private void OnCharacterAdded(CharacterAnimationAnchorComponent animationAnchorComponent)
    {
        // Restarting pushes the next reorder back a full interval, so characters are not shifted
        // right after someone arrives or leaves.
        m_ChangeAnchorWaitTimer.Restart();
        m_RetriggerBEIWaitTimer.Restart(); // if something is added - fec - only retrigger after the added character stays for the proper amount of time
    }

    private void OnCharacterRemoved(CharacterAnimationAnchorComponent animationAnchorComponent)
    {
        m_ChangeAnchorWaitTimer.Restart();
        m_RetriggerBEIWaitTimer.Restart();
    }

    private void TryStartBEIs()
    {
        for (int i = 0; i < m_AssociatedFECs.Count; i++)
        {
            m_AssociatedFECs[i].TryStartNewEventInteraction();
        }
    }

    #region Timer Close
    // timer close - if a character already tweening within a room, reset WaitTimer; end case = always start the timer even if nobody triggers anything
    private void OnChangeAnchorWaitTimerDone()
    {
        // if any is still tweening - wait until everyone finish and restart
        if (m_CharacterMovingDictionary.Count > 0)
        {
            // Only one move runs at a time; the check waits another full interval while any
            // sequence is alive.
            m_ChangeAnchorWaitTimer.Restart();
            return;
        }

        // outside checks ensure that at least a character can start their anchor change tween
        PoolAnimationAnchorComponent vacantAnimationAnchor = GetMostOutOfOrderVacantAnimationAnchor();
        // Every branch either starts a move, which restarts the timer itself, or restarts it here,
        // so the timer never stays stopped.
        if (vacantAnimationAnchor != null)
        {
            PoolAnimationAnchorComponent movingCharacterAnimationAnchor = FindEligibleMovingCharacter();
            if (movingCharacterAnimationAnchor != null)
            {
                // The anchor's character object must carry a CharacterComponent.
                MoveCharacter(movingCharacterAnimationAnchor.Character.GetInteractiveComponent<CharacterComponent>(), movingCharacterAnimationAnchor, vacantAnimationAnchor);
            }
            else
            {
                m_ChangeAnchorWaitTimer.Restart();
            }
        }
        else
        {
            m_ChangeAnchorWaitTimer.Restart();
        }
    }

    // returns the most out of order anchor
    private PoolAnimationAnchorComponent GetMostOutOfOrderVacantAnimationAnchor()
    {
        // Scanning from the end, the search starts only after the first occupied anchor; each
        // lower empty anchor then overwrites the result. Example: empty, occupied, empty,
        // occupied, empty returns index 0, so the lowest gap before the last occupant wins.
        bool hasStartedSearch = false;
        PoolAnimationAnchorComponent vacantAnimationAnchor = null;
        for (int i = m_AnimationAnchors.Count - 1; i >= 0; i--)
        {
            if (!hasStartedSearch)
            {
                if (m_AnimationAnchors[i].Character != null)
                {
                    hasStartedSearch = true;
                }
            }
            else if (m_AnimationAnchors[i].IsEmpty)
            {
                vacantAnimationAnchor = m_AnimationAnchors[i];
            }
        }

        return vacantAnimationAnchor;
    }

    // return the most recent character to join the pool
    private PoolAnimationAnchorComponent FindEligibleMovingCharacter()
    {
        // Scans from the highest index down, so the candidate furthest along the row is chosen
        // first.
        for (int i = m_AnimationAnchors.Count - 1; i >= 0; i--)
        {
            if (m_AnimationAnchors[i].Character != null)
            {
                CharacterComponent characterComponent = m_AnimationAnchors[i].Character.GetInteractiveComponent<CharacterComponent>();
                // Only a character showing the WISH display is moved; if none does, the caller
                // waits another interval.
                if (characterComponent.CurrentHeadsUpDisplayType == GameEnums.eCharacterHeadsUpDisplayType.WISH)
                {
                    return m_AnimationAnchors[i];
                }
            }
        }

        return null;
    }
    #endregion Timer Close

    #region Tween Control

    // move a character from a particular anchor to another anchor
    // 1. char looks at new anchor
    // 2. then move and wobble, over time and distance
    // 3. then start looking at next initial target
    // 4. anchor assignment will immediately happen after character is unassigned (performance consideration)
    private void MoveCharacter(CharacterComponent characterComponent, PoolAnimationAnchorComponent fromAnchor, PoolAnimationAnchorComponent toAnchor)
    {
        // Any earlier sequence for this character is killed first, which also removes its
        // dictionary entry before the Add below.
        KillMovementSequenceOnCharacter(characterComponent);
        // Reserving the destination at once stops TryReserveAnchorForCharacter from handing it to
        // a newcomer during the move.
        toAnchor.ReserveAnchor(characterComponent);

        // Each anchor can hold a separate point per character name.
        Transform destinationCharacterAnchor = toAnchor.GetCharacterAnchor(characterComponent.CharacterName);

        Sequence movementSequence = DOTween.Sequence();
        movementSequence.AppendCallback(() =>
        {
            characterComponent.RotateBodyTowards(destinationCharacterAnchor.position, false,
            CharacterComponent.eBodyRotationBehaviour.UNLIMITED, m_CharacterOnAnchorResetDuration);
        });

        movementSequence.AppendInterval(m_CharacterMovingToAnchorWaitRatio * m_CharacterRotateToAnchorDuration);

        // Duration grows with distance, so every move keeps the same speed.
        float movingDuration = CHARACTER_MOVING_TO_ANCHOR_DURATION * Vector3.Distance(characterComponent.InteractiveObject.transform.position, destinationCharacterAnchor.position);
        // X and Z are tweened separately so that Y stays free for the wobble joined below.
        movementSequence.Append(characterComponent.InteractiveObject.transform.DOMoveX(destinationCharacterAnchor.position.x, movingDuration).SetEase(m_CharacterMovingToAnchorEaseType));
        movementSequence.Join(characterComponent.InteractiveObject.transform.DOMoveZ(destinationCharacterAnchor.position.z, movingDuration).SetEase(m_CharacterMovingToAnchorEaseType));

        // wobbling - update y over time with yoyo
        int wobbleLoops = (int)(movingDuration / m_SingleWobbleDuration);

        // Example: 1.5 / 0.25 gives 6 yoyo loops; with an even count the last loop returns Y to
        // where it started, while an odd count leaves it at m_WobbleYChange.
        movementSequence.Join(characterComponent.InteractiveObject.transform.DOLocalMoveY(m_WobbleYChange, m_SingleWobbleDuration, false).SetEase(Ease.Linear).SetLoops(wobbleLoops, LoopType.Yoyo));

        // rotation only for non-animal characters
        if (!(characterComponent is AnimalCharacterComponent))
        {
            // Capped so the tilt never outlasts the move; a 0.3-second move gives a 0.3-second
            // tilt.
            float zRotationDuration = Mathf.Min(m_CharacterZRotationDuration, movingDuration);
            movementSequence.Join(characterComponent.InteractiveObject.transform.DOLocalRotate(new Vector3(0, 0, m_CharacterZRotationValue), zRotationDuration, RotateMode.Fast));
        }

        movementSequence.AppendCallback(() =>
        {
            characterComponent.ResetBodyRotation(false, m_CharacterOnAnchorResetDuration);
        });

        // The old anchor is released and the new one assigned only on completion, so a killed
        // sequence leaves both anchors unchanged.
        movementSequence.OnComplete(() =>
        {
            characterComponent.IsInConversation = false;
            fromAnchor.OnCharacterRemoved();
            toAnchor.AssignCharacter(characterComponent.InteractiveObject);
            // Removing the dictionary entry here lets the next timer firing start another move.
            KillMovementSequenceOnCharacter(characterComponent);
        });

        // The flag stays set for the whole move and is cleared either on completion or when the
        // character is dragged.
        characterComponent.IsInConversation = true;
        m_CharacterMovingDictionary.Add(characterComponent, movementSequence);

        InteractiveObject characterInteractiveObject = characterComponent.InteractiveObject;
        characterInteractiveObject.AddOnObjectDragBeginAction(OnCharacterDragBegin);
        // Restarted so the next move check comes at least one full interval after this move
        // begins.
        m_ChangeAnchorWaitTimer.Restart();
    }

    private void KillMovementSequenceOnCharacter(CharacterComponent characterComponent)
    {
        if (m_CharacterMovingDictionary.ContainsKey(characterComponent))
        {
            // Kill here does not run OnComplete, so no anchor handoff happens for a cancelled
            // move.
            if (m_CharacterMovingDictionary[characterComponent] != null)
            {
                m_CharacterMovingDictionary[characterComponent].Kill();
            }
            m_CharacterMovingDictionary.Remove(characterComponent);
        }
    }

    // solution to the moving character nav mesh freeze problem
    private void OnCharacterDragBegin(InteractiveObject characterObject)
    {
        // A drag cancels the move: the flag is cleared, this handler is unhooked and the sequence
        // is killed before the completion callback can run.
        CharacterComponent characterComponent = characterObject.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent != null)
        {
            characterComponent.IsInConversation = false;
            characterObject.RemoveOnObjectDragBeginAction(OnCharacterDragBegin);
            KillMovementSequenceOnCharacter(characterComponent);
        }
    }

    private void OnRetriggerBEITimerDone()
    {
        // Fires RE_TRIGGER_BEI_WAIT_TIMER seconds after the last anchor add or remove, since each
        // one restarts this timer.
        TryStartBEIs();
    }

    #endregion Tween Control

    #endregion PRIVATE Methods

    #region Optional Control
    private void SetCharacterAnimationAnchorsEnabled(bool isEnabled)
    {
        for (int i = 0; i < m_AnimationAnchors.Count; i++)
        {
            // Turning colliders off or on is how the anchors are withheld from or offered to the
            // player.
            m_AnimationAnchors[i].InteractiveObject.SetCollidersEnabled(isEnabled);
        }
    }

    private void UpdateCharacterAnimationAnchorStatus()
    {
        SetCharacterAnimationAnchorsEnabled(BDHHelper.IsPackUnlocked(ASSOCIATED_STORE_PACK));
    }

    /// <summary>
    /// Any successful purchase rechecks the pack, whichever product was bought.
    /// </summary>
    private void OnPurchaseSucceeded(TelraTia.UnityIAP.Products.StoreProduct storeProduct)
    {
        UpdateCharacterAnimationAnchorStatus();
    }

    [ContextMenu("Get All Animation Anchors")]
    private void GetAllAnimationAnchors()
    {
    }
    #endregion Optional Control
}
