/*
 * Runs the ball-pit anchors that characters land in after sliding. When a character slides in, it
 * reserves the empty anchor nearest to the landing point, then assigns the character to it when
 * the slide ends, and plays the drop and resurface particle effects. Every time an anchor gains or
 * loses a character, a short timer restarts; when the timer completes, each registered furniture
 * event controller is asked to try a new event interaction. Anchor colliders are switched on only
 * while the associated store pack is unlocked, and this is rechecked after purchases and restores.
 * Initialize must run before reservations, because it hooks the anchor callbacks and builds the
 * reversed anchor list; CleanUp and OnDestroy undo it. A character can also be tweened between
 * anchors, with one tracked sequence per character.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Serialization;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

public class BallpitResurfaceController : MonoBehaviour
{
    /// <summary>
    /// Initial capacity of the per-character movement dictionary; it can grow past this.
    /// </summary>
    private const int PRE_ALLOCATED_DICTIONARY_SIZE = 4;
    private const float DEFAULT_CHANGE_ANCHOR_WAIT_TIME = 5f;
    private const float SHORTENED_CHANGE_ANCHOR_WAIT_TIME = 0.25f;
    /// <summary>
    /// Seconds the retrigger timer waits after the most recent anchor add or remove before
    /// TryStartBEIs runs.
    /// </summary>
    private const float RE_TRIGGER_BEI_WAIT_TIMER = 0.33f;
    /// <summary>
    /// Seconds of movement per world unit of distance in MoveCharacter, so a character 3 units away
    /// moves for 1.5 seconds.
    /// </summary>
    private const float CHARACTER_MOVING_TO_ANCHOR_DURATION = 0.5f;
    /// <summary>
    /// Pack identifier checked through BDHHelper.IsPackUnlocked to decide whether anchor colliders
    /// are enabled.
    /// </summary>
    private const string ASSOCIATED_STORE_PACK = "PuppyPack";


    [UnityEngine.SerializeField]
    [Header("Particle Systems")]
    protected ParticleSystem m_DropParticleSystem = null;

    [UnityEngine.SerializeField]
    protected ParticleSystem m_ResurfaceParticleSystem = null;

    [UnityEngine.SerializeField]
    [Header("Parameters")]
    private float m_CharacterRotateToAnchorDuration = 1.0f;

    [UnityEngine.SerializeField]
    private float m_CharacterMovingToAnchorWaitRatio = 0.75f;

    [UnityEngine.SerializeField]
    private Ease m_CharacterMovingToAnchorEaseType = Ease.Linear;

    /// <summary>
    /// Length of one yoyo leg of the vertical wobble; a 1.5 second move gives (int)(1.5 / 0.25) = 6
    /// loops.
    /// </summary>
    [UnityEngine.SerializeField]
    private float m_SingleWobbleDuration = 0.25f;

    /// <summary>
    /// Local Y value the wobble tweens to and back from, as an absolute local position rather than
    /// an offset.
    /// </summary>
    [UnityEngine.SerializeField]
    private float m_WobbleYChange = -0.5f;

    /// <summary>
    /// Local Z euler angle the character tilts to while moving; only applied to non-animal
    /// characters.
    /// </summary>
    [UnityEngine.SerializeField]
    private float m_CharacterZRotationValue = 335.0f;

    /// <summary>
    /// Upper bound on the tilt duration; MoveCharacter uses the smaller of this and the movement
    /// duration.
    /// </summary>
    [UnityEngine.SerializeField]
    private float m_CharacterZRotationDuration = 0.5f;

    /// <summary>
    /// Duration passed to both RotateBodyTowards before moving and ResetBodyRotation after moving.
    /// </summary>
    [UnityEngine.SerializeField]
    private float m_CharacterOnAnchorResetDuration = 1f;


    /// <summary>
    /// Order matters: the reversed copy makes AssignCharacter's fallback and tie-breaks favour
    /// anchors near the end of this list, and the backward scans treat later entries as the front.
    /// </summary>
    [UnityEngine.SerializeField]
    [Tooltip("This list has to be in order, use context menu function")]
    [Header("Components")]
    private List<BallpitAnimationAnchorComponent> m_AnimationAnchors = new List<BallpitAnimationAnchorComponent>();

    /// <summary>
    /// Reversed copy of m_AnimationAnchors built by CreateOrderedPoolAnchorList; it stays empty
    /// until Initialize, so reservations made before then find no anchor.
    /// </summary>
    private List<BallpitAnimationAnchorComponent> m_ResurfaceOrderedAnmationAnchors = new List<BallpitAnimationAnchorComponent>();
    /// <summary>
    /// Controllers notified when the retrigger timer fires; AddAssociatedFEC keeps duplicates out.
    /// </summary>
    private List<BaseFurnitureEventController> m_AssociatedFECs = new List<BaseFurnitureEventController>();
    /// <summary>
    /// Restarted on every anchor add or remove; when it completes, OnRetriggerBEITimerDone calls
    /// TryStartBEIs.
    /// </summary>
    private Timer m_RetriggerBEIWaitTimer = new Timer(RE_TRIGGER_BEI_WAIT_TIMER);

    /// <summary>
    /// Holds a character's active move sequence from MoveCharacter until it completes, the
    /// character is dragged, or cleanup runs.
    /// </summary>
    private Dictionary<CharacterComponent, Sequence> m_CharacterMovingDictionary = new Dictionary<CharacterComponent, Sequence>(PRE_ALLOCATED_DICTIONARY_SIZE);


    /// <summary>
    /// The retrigger timer only advances here, so it stalls while this behaviour is not updating.
    /// </summary>
    private void Update()
    {
        m_RetriggerBEIWaitTimer.Update();
    }

    private void OnDestroy()
    {
        m_AssociatedFECs.Clear();
        m_AssociatedFECs = null;

        for (int characterAnimationAnchorsLoopIndex = 0; characterAnimationAnchorsLoopIndex < m_AnimationAnchors.Count; ++characterAnimationAnchorsLoopIndex)
        {
            m_AnimationAnchors[characterAnimationAnchorsLoopIndex].m_OnCharacterAdded = null;
            m_AnimationAnchors[characterAnimationAnchorsLoopIndex].m_OnCharacterRemoved = null;
        }

        // Kill(false) stops each sequence without completing it, so the OnComplete callbacks that
        // swap anchors do not run during teardown.
        foreach (KeyValuePair<CharacterComponent, Sequence> pair in m_CharacterMovingDictionary)
        {
            if (pair.Value != null)
            {
                pair.Value.Kill(false);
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

        // Unsubscribing only when the Store instance still exists keeps teardown from reaching a
        // store that is already gone.
        if (!Store.IsInstanceNull)
        {
            Store.PurchaseSucceeded -= OnPurchaseSucceeded;
            Store.PurchaseRestoreSucceeded -= UpdateCharacterAnimationAnchorStatus;
        }
    }


    /// <summary>
    /// Handlers are added with +=, so each call should be balanced by CleanUp, which sets them to
    /// null; otherwise the callbacks would fire more than once.
    /// </summary>
    public void Initialize()
    {
        for (int characterAnimationAnchorsLoopIndex = 0; characterAnimationAnchorsLoopIndex < m_AnimationAnchors.Count; ++characterAnimationAnchorsLoopIndex)
        {
            m_AnimationAnchors[characterAnimationAnchorsLoopIndex].m_OnCharacterAdded += OnCharacterAdded;
            m_AnimationAnchors[characterAnimationAnchorsLoopIndex].m_OnCharacterRemoved += OnCharacterRemoved;
        }

        m_RetriggerBEIWaitTimer.IsHandlingPauseManager = true;
        m_RetriggerBEIWaitTimer.m_OnDone = OnRetriggerBEITimerDone;

        // Built before any reservation, because TryReserveAnchorForCharacter and AssignCharacter
        // scan this reversed list.
        CreateOrderedPoolAnchorList();
        // Sets the collider state from the current unlock status before subscribing to later store
        // changes.
        UpdateCharacterAnimationAnchorStatus();

        Store.PurchaseSucceeded += OnPurchaseSucceeded;
        Store.PurchaseRestoreSucceeded += UpdateCharacterAnimationAnchorStatus;
    }

    /// <summary>
    /// Unlike OnDestroy, keeps the collections allocated so Initialize can run again; it also
    /// clears the anchor flags but leaves the retrigger timer as it is.
    /// </summary>
    public void CleanUp()
    {
        m_AssociatedFECs.Clear();

        foreach (KeyValuePair<CharacterComponent, Sequence> pair in m_CharacterMovingDictionary)
        {
            if (pair.Value != null)
            {
                pair.Value.Kill(false);
            }
        }
        m_CharacterMovingDictionary.Clear();

        m_ResurfaceOrderedAnmationAnchors.Clear();

        for (int characterAnimationAnchorsLoopIndex = 0; characterAnimationAnchorsLoopIndex < m_AnimationAnchors.Count; ++characterAnimationAnchorsLoopIndex)
        {
            m_AnimationAnchors[characterAnimationAnchorsLoopIndex].m_OnCharacterAdded = null;
            m_AnimationAnchors[characterAnimationAnchorsLoopIndex].m_OnCharacterRemoved = null;
            m_AnimationAnchors[characterAnimationAnchorsLoopIndex].CleanUpFlags();
        }

        if (!Store.IsInstanceNull)
        {
            Store.PurchaseSucceeded -= OnPurchaseSucceeded;
            Store.PurchaseRestoreSucceeded -= UpdateCharacterAnimationAnchorStatus;
        }
    }


    public void AddAssociatedFEC(BaseFurnitureEventController fecToAdd)
    {
        if (!m_AssociatedFECs.Contains(fecToAdd))
        {
            m_AssociatedFECs.Add(fecToAdd);
        }
    }


    /// <summary>
    /// Reports true when any anchor is empty; the slide interaction's VerifyFEC uses this to refuse
    /// to start when the pit is full.
    /// </summary>
    public bool HasEmptyCharacterAnimationAnchor()
    {
        for (int loopIndex = 0; loopIndex < m_AnimationAnchors.Count; ++loopIndex)
        {
            if (m_AnimationAnchors[loopIndex].IsEmpty)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the empty anchor closest to finalPosition. Because the comparison is strict, a tie
    /// keeps the one found first in the reversed list; with distances 2, 1, 1 it reserves the
    /// second. Returns false, reserving nothing, when no anchor is empty.
    /// </summary>
    public bool TryReserveAnchorForCharacter(CharacterComponent characterComponent, Vector3 finalPosition)
    {
        BallpitAnimationAnchorComponent animationAnchorToReserve = null;
        float animationAnchorToReserveDistance = float.MaxValue;

        for (int loopIndex = 0; loopIndex < m_ResurfaceOrderedAnmationAnchors.Count; ++loopIndex)
        {
            if (m_ResurfaceOrderedAnmationAnchors[loopIndex].IsEmpty)
            {
                float animationAnchorToTargetDistance = Vector3.Distance(m_ResurfaceOrderedAnmationAnchors[loopIndex].InteractiveObject.transform.position, finalPosition);

                if (animationAnchorToTargetDistance < animationAnchorToReserveDistance)
                {
                    animationAnchorToReserve = m_ResurfaceOrderedAnmationAnchors[loopIndex];
                    animationAnchorToReserveDistance = animationAnchorToTargetDistance;
                }
            }
        }

        if (animationAnchorToReserve != null)
        {
            animationAnchorToReserve.ReserveAnchor(characterComponent);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Prefers the anchor already reserved for this character. Otherwise it takes the first empty
    /// anchor in reversed order, which is the last empty one in the inspector list. If none is
    /// free, it does nothing.
    /// </summary>
    public void AssignCharacter(CharacterComponent characterComponent)
    {
        for (int loopIndex = 0; loopIndex < m_AnimationAnchors.Count; ++loopIndex)
        {
            if (m_AnimationAnchors[loopIndex].ReservedForCharacter == characterComponent)
            {
                m_AnimationAnchors[loopIndex].AssignCharacter(characterComponent.InteractiveObject);
                return;
            }
        }

        for (int loopIndex = 0; loopIndex < m_ResurfaceOrderedAnmationAnchors.Count; ++loopIndex)
        {
            if (m_ResurfaceOrderedAnmationAnchors[loopIndex].IsEmpty)
            {
                m_ResurfaceOrderedAnmationAnchors[loopIndex].AssignCharacter(characterComponent.InteractiveObject);
                return;
            }
        }
    }

    /// <summary>
    /// Releases only the first anchor found reserved for this character.
    /// </summary>
    public void UnReserveAnchorForCharacter(CharacterComponent characterComponent)
    {
        for (int loopIndex = 0; loopIndex < m_ResurfaceOrderedAnmationAnchors.Count; ++loopIndex)
        {
            if (m_ResurfaceOrderedAnmationAnchors[loopIndex].ReservedForCharacter == characterComponent)
            {
                m_ResurfaceOrderedAnmationAnchors[loopIndex].UnReserveAnchor();
                break;
            }
        }
    }

    public void PlayDropParticleSystem()
    {
        if (m_DropParticleSystem != null)
        {
            m_DropParticleSystem.Play();
        }
    }

    public void PlayResurfaceParticleSystem()
    {
        if (m_ResurfaceParticleSystem != null)
        {
            m_ResurfaceParticleSystem.Play();
        }
    }


    /// <summary>
    /// Reversing the inspector order means index 0 of this list is the last anchor of
    /// m_AnimationAnchors.
    /// </summary>
    private void CreateOrderedPoolAnchorList()
    {
        m_ResurfaceOrderedAnmationAnchors.Clear();
        m_ResurfaceOrderedAnmationAnchors.AddRange(m_AnimationAnchors);
        m_ResurfaceOrderedAnmationAnchors.Reverse();
    }

    private void OnCharacterAdded(CharacterAnimationAnchorComponent animationAnchorComponent)
    {
        GameEnums.eCharacters animationAnchorCharacter = animationAnchorComponent.Character.GetInteractiveComponent<CharacterComponent>().CharacterName;
        // The particle system is moved to the character-specific point of the anchor that just
        // received a character before it plays.
        m_ResurfaceParticleSystem.transform.position = animationAnchorComponent.GetCharacterAnchor(animationAnchorCharacter).position;
        PlayResurfaceParticleSystem();

        m_RetriggerBEIWaitTimer.Restart();
    }

    private void OnCharacterRemoved(CharacterAnimationAnchorComponent animationAnchorComponent)
    {
        m_RetriggerBEIWaitTimer.Restart();
    }

    private void TryStartBEIs()
    {
        for (int FECLoopIndex = 0; FECLoopIndex < m_AssociatedFECs.Count; ++FECLoopIndex)
        {
            m_AssociatedFECs[FECLoopIndex].TryStartNewEventInteraction();
        }
    }

    /// <summary>
    /// Scans from the end. Once the first occupied anchor (Character set) is seen, each earlier
    /// empty anchor overwrites the result, so the lowest-index gap behind the rearmost occupant is
    /// returned. For [empty, occupied, empty, occupied, empty] it returns index 0; with no gap it
    /// returns null.
    /// </summary>
    private BallpitAnimationAnchorComponent GetMostOutOfOrderVacantAnimationAnchor()
    {
        bool hasAlreadyFoundOccupiedComponent = false;
        BallpitAnimationAnchorComponent mostOutOfOrderVacantAnchor = null;

        for (int loopIndex = m_AnimationAnchors.Count - 1; loopIndex >= 0; --loopIndex)
        {
            if (!hasAlreadyFoundOccupiedComponent)
            {
                if (m_AnimationAnchors[loopIndex].Character != null)
                {
                    hasAlreadyFoundOccupiedComponent = true;
                }
            }
            else
            {
                if (m_AnimationAnchors[loopIndex].IsEmpty)
                {
                    mostOutOfOrderVacantAnchor = m_AnimationAnchors[loopIndex];
                }
            }
        }

        return mostOutOfOrderVacantAnchor;
    }

    /// <summary>
    /// Returns the anchor, not the character, and checks occupied anchors from the end of the list
    /// backwards.
    /// </summary>
    private BallpitAnimationAnchorComponent FindEligibleMovingCharacter()
    {
        // Find the first animation anchor with a character (starting from the END, check all currently occupied animation anchors)
        for (int loopIndex = m_AnimationAnchors.Count - 1; loopIndex >= 0; --loopIndex)
        {
            if (m_AnimationAnchors[loopIndex].Character != null)
            {
                CharacterComponent animationAnchorCharacterComponent = m_AnimationAnchors[loopIndex].Character.GetInteractiveComponent<CharacterComponent>();

                if (animationAnchorCharacterComponent.CurrentHeadsUpDisplayType == GameEnums.eCharacterHeadsUpDisplayType.WISH)
                {
                    return m_AnimationAnchors[loopIndex];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Builds one sequence: a rotate callback, a pause, X and Z moves joined with the wobble and
    /// the optional tilt, then a reset-rotation callback. OnComplete frees the source, assigns the
    /// destination and drops the tracking entry. For a distance of 2: a 1.0 second move, 4 wobble
    /// loops and a 0.5 second tilt, after a 0.75 second pause.
    /// </summary>
    private void MoveCharacter(CharacterComponent characterComponent, BallpitAnimationAnchorComponent fromAnchor, BallpitAnimationAnchorComponent toAnchor)
    {
        // Removing any earlier entry first keeps the Dictionary.Add below from throwing on a
        // duplicate key.
        KillMovementSequenceOnCharacter(characterComponent);
        // The destination is reserved immediately so no other reservation can claim it while the
        // character travels.
        toAnchor.ReserveAnchor(characterComponent);

        Transform destinationCharacterAnchor = toAnchor.GetCharacterAnchor(characterComponent.CharacterName);
        Sequence movementSequence = DOTween.Sequence();

        movementSequence.AppendCallback(() =>
        {
            characterComponent.RotateBodyTowards(destinationCharacterAnchor.position, false, CharacterComponent.eBodyRotationBehaviour.UNLIMITED, m_CharacterOnAnchorResetDuration);
        });

        movementSequence.AppendInterval((m_CharacterMovingToAnchorWaitRatio) * (m_CharacterRotateToAnchorDuration));

        // Distance is measured at build time from the character's current position, not when the
        // movement step begins after the pause.
        float characterToTargetDistance = Vector3.Distance(characterComponent.InteractiveObject.transform.position, destinationCharacterAnchor.position);
        float movementDuration = CHARACTER_MOVING_TO_ANCHOR_DURATION * characterToTargetDistance;

        movementSequence.Append(characterComponent.InteractiveObject.transform.DOMoveX(destinationCharacterAnchor.position.x, movementDuration).SetEase(m_CharacterMovingToAnchorEaseType));
        movementSequence.Join(characterComponent.InteractiveObject.transform.DOMoveZ(destinationCharacterAnchor.position.z, movementDuration).SetEase(m_CharacterMovingToAnchorEaseType));

        // Truncated toward zero, so a move shorter than one wobble leg yields zero loops.
        int numOfWobbles = (int)(movementDuration / m_SingleWobbleDuration);
        movementSequence.Join(characterComponent.InteractiveObject.transform.DOLocalMoveY(m_WobbleYChange, m_SingleWobbleDuration).SetEase(Ease.Linear).SetLoops(numOfWobbles, LoopType.Yoyo));

        if (!(characterComponent is AnimalCharacterComponent))
        {
            float animationClipZRotationDuration = Mathf.Min(m_CharacterZRotationDuration, movementDuration);
            movementSequence.Join(characterComponent.InteractiveObject.transform.DOLocalRotate(new Vector3(0f, 0f, m_CharacterZRotationValue), animationClipZRotationDuration, RotateMode.Fast));
        }

        movementSequence.AppendCallback(() =>
        {
            characterComponent.ResetBodyRotation(false, m_CharacterOnAnchorResetDuration);
        });
        // KillMovementSequenceOnCharacter here only removes the dictionary entry for the sequence
        // that is finishing.
        movementSequence.OnComplete(() =>
        {
            characterComponent.IsInConversation = false;
            fromAnchor.OnCharacterRemoved();
            toAnchor.AssignCharacter(characterComponent.InteractiveObject);
            KillMovementSequenceOnCharacter(characterComponent);
        });

        // Kept true for the whole trip and cleared either in OnComplete or when a drag begins.
        characterComponent.IsInConversation = true;
        m_CharacterMovingDictionary.Add(characterComponent, movementSequence);
        // Dragging the character mid-move cancels the sequence through OnCharacterDragBegin.
        characterComponent.InteractiveObject.AddOnObjectDragBeginAction(OnCharacterDragBegin);
    }

    private void KillMovementSequenceOnCharacter(CharacterComponent characterComponent)
    {
        if (m_CharacterMovingDictionary.ContainsKey(characterComponent))
        {
            if (m_CharacterMovingDictionary[characterComponent] != null)
            {
                m_CharacterMovingDictionary[characterComponent].Kill(false);
            }

            m_CharacterMovingDictionary.Remove(characterComponent);
        }
    }

    /// <summary>
    /// Kills the sequence without completion, so OnComplete's anchor swap does not happen; the
    /// handler removes itself so it fires once per move.
    /// </summary>
    private void OnCharacterDragBegin(InteractiveObject characterObject)
    {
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
        TryStartBEIs();
    }

    /// <summary>
    /// Toggles the colliders of every anchor's interactive object, which governs whether anchors
    /// can be interacted with.
    /// </summary>
    private void SetCharacterAnimationAnchorsEnabled(bool isEnabled)
    {
        for (int characterAnimationAnchorsLoopIndex = 0; characterAnimationAnchorsLoopIndex < m_AnimationAnchors.Count; ++characterAnimationAnchorsLoopIndex)
        {
            m_AnimationAnchors[characterAnimationAnchorsLoopIndex].InteractiveObject.SetCollidersEnabled(isEnabled);
        }
    }

    /// <summary>
    /// Runs at Initialize, after any successful purchase regardless of product, and after restores.
    /// </summary>
    private void UpdateCharacterAnimationAnchorStatus()
    {
        SetCharacterAnimationAnchorsEnabled(BDHHelper.IsPackUnlocked(ASSOCIATED_STORE_PACK));
    }

    private void OnPurchaseSucceeded(StoreProduct storeProduct)
    {
        UpdateCharacterAnimationAnchorStatus();
    }
}
