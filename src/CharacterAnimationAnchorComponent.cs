/*
 * Lets an interactive object host one character at an anchor. A drop or drag-over arrives through
 * ProcessInteraction, which refuses while the anchor is disabled, stacked or switched off.
 * OnCharacterDropped then claims the anchor, and OnCharacterAdded plays a sound, links the
 * character, changes its outfit, adds a stand for two character types, sets mesh bounds, plays the
 * animation and moves the character onto the anchor. Removal goes through ExitCharacter, which
 * tweens the character to an exit anchor or hands it straight to the spawn buffer, and
 * OnCharacterRemoved, which undoes the links and raises events and a notification. m_Character and
 * m_IsEmpty are the shared state: a drag-over preview sets m_Character while m_IsEmpty stays true.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using static GameEnums;
using UnityEngine;

/// <summary>
/// Component responsible for handling all animation-anchor character relationships.
/// </summary>
public class CharacterAnimationAnchorComponent : BaseInteractiveComponent
{
    /// <summary>
    /// Per-character overrides. GetCustomAnimationAnchorData returns the first entry in list order
    /// whose primary type or applicable list contains the character, so a later entry for the same
    /// type is never reached.
    /// </summary>
    [Serializable]
    protected class AnimationAnchorData
    {
        /// <summary>
        /// Primary character type this entry matches. CharacterStoolExistsCheck and
        /// GetCustomAnimationAnchorData test it before m_ApplicableCharacterTypes.
        /// </summary>
        public GameEnums.eCharacters m_CharacterType;
        /// <summary>
        /// When set, it replaces m_CharacterAnchor as the parent and animation anchor for the
        /// matching character. When null, the default anchor is used.
        /// </summary>
        public Transform m_CustomAnimationAnchor;
        /// <summary>
        /// NONE makes TryPlayCustomAnimation return false, so PlayAnimation falls back to the
        /// component-wide m_AnimationName even if blend settings are filled in.
        /// </summary>
        public GameEnums.eCharacterAnimationTriggers m_CustomAnimationTriggers;
        /// <summary>
        /// When false, m_BlendValueName, m_CustomBlendValue and m_RandomBlendValues are all ignored
        /// and only the trigger is played.
        /// </summary>
        public bool m_UseCustomBlendValue;
        public GameEnums.eCharacterAnimationFloats m_BlendValueName;
        public float m_CustomBlendValue;
        [Tooltip("Random Blend Values are always overriding the custom blend value")]
        public List<float> m_RandomBlendValues = new List<float>();
        /// <summary>
        /// Parent transform for the stand prefab. CreateCharacterStool only considers entries where
        /// this is non-null.
        /// </summary>
        public Transform m_ChelseaStandAnchor;
        /// <summary>
        /// Extra character types that share this entry. For example, an entry with primary type A
        /// and this list holding B serves both A and B.
        /// </summary>
        public List<GameEnums.eCharacters> m_ApplicableCharacterTypes = new List<GameEnums.eCharacters>();
    }

    //Components
    [Header("CAAC - Parameters")]
    [SerializeField] protected bool m_CanActivateAtSceneLoad = true;
    /// <summary>
    /// Searched linearly by GetCustomAnimationAnchorData and CreateCharacterStool. An empty list
    /// means every character uses m_CharacterAnchor and m_AnimationName.
    /// </summary>
    [SerializeField] protected List<AnimationAnchorData> m_AnimationAnchorDatas = new List<AnimationAnchorData>();
    /// <summary>
    /// NONE stops the arrow hint from being created by this rule, though a group entry or
    /// m_ForceUseAcitivyHint can still create it.
    /// </summary>
    [SerializeField] protected GameEnums.eActivityType m_ActivityType = GameEnums.eActivityType.NONE;
    /// <summary>
    /// Default trigger played when no matching entry supplies a custom trigger.
    /// </summary>
    [SerializeField] protected GameEnums.eCharacterAnimationTriggers m_AnimationName;    
    /// <summary>
    /// NONE skips TrySetActivityOutfit in ChangeOutfit.
    /// </summary>
    [SerializeField] protected GameEnums.eCharacterActivityOutfitType m_ActivityOutfitType = GameEnums.eCharacterActivityOutfitType.NONE;
    /// <summary>
    /// IsCustomizationBodyPartAcceptable refuses any item that covers one of these parts. An empty
    /// list accepts every item.
    /// </summary>
    [SerializeField] protected List<GameEnums.eCharacterCustomizationBodyParts> m_RestrictedCustomizationBodyParts = new List<GameEnums.eCharacterCustomizationBodyParts>();    
    /// <summary>
    /// Attributes checked by IsItemAllowedInCharacterHand against an object's attributes.
    /// </summary>
    [SerializeField] protected List<GameEnums.eAttributes> m_DisallowedObjectsInCharacterHands = new List<GameEnums.eAttributes>();
    [SerializeField] protected bool m_AttachedCharacterCanReceiveInHandObjects = true;    
    [SerializeField] protected bool m_HatsAllowed = true;
    [SerializeField] protected bool m_CharacterCustomizationAllowed = true;
    /// <summary>
    /// Exposed only through the PreviewAnimationOnDrag property. No shown method here reads it.
    /// </summary>
    [SerializeField] protected bool m_PreviewAnimationOnDrag = true;
    [Header("CAAC - Components")]
    [SerializeField] protected Transform m_CharacterAnchor = null;
    /// <summary>
    /// When assigned, OnCharacterAdded makes the character drop held objects here. When unassigned,
    /// held objects stay in hand.
    /// </summary>
    [SerializeField] protected Transform m_AnchorToDropObjectFromCharacterHands = null;
    /// <summary>
    /// Passed to ChangeOutfit. Its being non-null is also passed as the drop flag to
    /// TrySetActivityOutfit.
    /// </summary>
    [SerializeField] protected Transform m_AnchorToDropCloths = null;    
    /// <summary>
    /// When null, ExitCharacter hands the character to the spawn buffer at once. When set, the
    /// character is tweened here first.
    /// </summary>
    [SerializeField] protected Transform m_CharacterExitAnchor = null;    
    /// <summary>
    /// Fallback used by OnCharacterDropped when this anchor's multiple-anchor flag is off: it is
    /// asked for another available anchor to forward the drop to.
    /// </summary>
    [SerializeField] protected MultipleCharacterAnchorComponent m_MultipleCharacterAnchorComponentAssociated = null;    
    [Header("CAAC - Audio Parameters")]
    [SerializeField] protected string m_SFXNameOnAttach = string.Empty;
    [Header("CAAC - Arrow Hint Parameters")]
    [SerializeField] protected bool m_ForceUseAcitivyHint = false;
    [SerializeField] protected bool m_UseCustomHintOffset = false;
    /// <summary>
    /// Applied to the hint before its Initialize call, and only when m_UseCustomHintOffset is true.
    /// </summary>
    [ConditionalShow("m_UseCustomHintOffset")] [SerializeField] protected Vector3 m_CustomHintOffset = Vector3.zero;
    [Header("CAAC - Custom Feet Skinned Bounds Parameters")]
    [SerializeField] protected bool m_UseCustomFeetBounds = false;
    [ConditionalShow("m_UseCustomFeetBounds")] [SerializeField] protected Vector3 m_CustomFeetBoundsCenter = Vector3.zero;
    [ConditionalShow("m_UseCustomFeetBounds")] [SerializeField] protected Vector3 m_CustomFeetBoundExtents = Vector3.zero;
    /// <summary>
    /// Same as the feet bounds, but applied to the BOTTOM customization.
    /// </summary>
    [SerializeField] protected bool m_UseCustomLegsBounds = false;
    [ConditionalShow("m_UseCustomLegsBounds")] [SerializeField] protected Vector3 m_CustomLegsBoundsCenter = Vector3.zero;
    [ConditionalShow("m_UseCustomLegsBounds")] [SerializeField] protected Vector3 m_CustomLegsBoundExtents = Vector3.zero;
    [Header("Wish related")]
    [SerializeField] protected bool m_PauseWishesOnStack = false;

    //Parameters
    protected const float EXIT_MOVE_DURATION = 1f;
    /// <summary>
    /// Rotation tween length. It runs alongside the 1 second move, so the rotation settles at 0.75
    /// s and the sequence completes at 1 s.
    /// </summary>
    protected const float EXIT_ROTATION_DURATION = 0.75f;

    /// <summary>
    /// Set to false only by a successful drop in OnCharacterDropped. A drag-over preview assigns
    /// m_Character but leaves this true.
    /// </summary>
    protected bool m_IsEmpty = true;
    /// <summary>
    /// Set by ExitCharacter and cleared by ExitCharacterThroughSpawnBuffer. While it is true,
    /// OnCharacterDropped refuses every drop.
    /// </summary>
    protected bool m_CharacterExiting = false;
    protected bool m_AnimationAnchorEnabled = true;
    protected bool m_MultipleAnimationAnchorEnabled = true;
    /// <summary>
    /// When true, ProcessInteraction refuses every interaction before any other check.
    /// </summary>
    protected bool m_DisableAnchor = false;

    /// <summary>
    /// Occupant of the anchor, set by a drop or by a drag-over preview, and cleared in
    /// OnCharacterRemoved.
    /// </summary>
    protected InteractiveObject m_Character = null;
    protected StackableComponent m_StackableComponent = null;
    protected Sequence m_CharacterExitSequence = null;
    /// <summary>
    /// Reused buffer that CanPlayActivityHintInGroupCheck fills with each grouped object's anchors,
    /// so no new list is built per object.
    /// </summary>
    protected List<CharacterAnimationAnchorComponent> m_CachedAnimationAnchorComponentsForCalculations = new List<CharacterAnimationAnchorComponent>();
    protected ActivityArrowHint m_ActivityArrowHint = null;

    protected Vector3 m_DefaultCharacterFeetBoundsCenter;
    protected Vector3 m_DefaultCharacterFeetBoundScale;

    protected bool m_CustomActivityWishCompletedOverride = true;

    //Components
    protected CharacterStool m_CharacterStool = null;

    protected string m_StoolPath = null;
    /// <summary>
    /// Resources paths for the stand prefabs, chosen per character type by GetCorrectStoolPath.
    /// </summary>
    protected const string CHELSEA_STAND_PATH = "Prefabs/Gameplay/Common/ChelseaStand";
    protected const string STACIE_STAND_PATH = "Prefabs/Gameplay/Common/StacieStand";

    /// <summary>
    /// Raised first in OnCharacterRemoved, while m_Character is still set, so handlers can still
    /// read the outgoing character.
    /// </summary>
    protected Action<CharacterAnimationAnchorComponent> m_OnPreCharacterRemoval;
    /// <summary>
    /// Raised at the end of OnCharacterAdded, and only if m_Character is still set after the attach
    /// steps.
    /// </summary>
    public Action<CharacterAnimationAnchorComponent> m_OnCharacterAdded;
    public Action<CharacterAnimationAnchorComponent> m_OnCharacterRemoved;

    //Properties
    public InteractiveObject Character { get { return m_Character; } }
    /// <summary>
    /// Reads true only when both flags are on, but the setter writes only m_AnimationAnchorEnabled.
    /// The multiple-anchor flag has its own property.
    /// </summary>
    public bool AnimationAnchorEnabled 
    { 
        get { return m_AnimationAnchorEnabled && m_MultipleAnimationAnchorEnabled; } 
        set { m_AnimationAnchorEnabled = value; } 
    }
    public bool CharacterCustomizationAllowed { get { return m_CharacterCustomizationAllowed; } }
    public bool MultipleAnimationAnchorEnabled { get { return m_MultipleAnimationAnchorEnabled; } set { m_MultipleAnimationAnchorEnabled = value; } }
    public GameEnums.eActivityType ActivityType { get { return m_ActivityType; } }
    /// <summary>
    /// Virtual, so subclasses can report emptiness differently from the m_IsEmpty flag.
    /// </summary>
    public virtual bool IsEmpty { get { return m_IsEmpty; } }    
    public bool CanActivateAtSceneLoad { get { return m_CanActivateAtSceneLoad; } }    
    public ActivityArrowHint ActivityArrowHint { get { return m_ActivityArrowHint; } }
    public bool CustomActivityWishCompletedOverride { get { return m_CustomActivityWishCompletedOverride; } }
    public bool DisableAnchor { get { return m_DisableAnchor; } set { m_DisableAnchor = value; } }
    public bool ForceUseAcitivyHint 
    { 
        get { return m_ForceUseAcitivyHint; } 
        set { m_ForceUseAcitivyHint = value; } 
    }
    /// <summary>
    /// The add accessor removes the handler before adding it, so subscribing the same handler twice
    /// still leaves a single copy. Example: add h, add h, raise gives one call to h.
    /// </summary>
    public event Action<CharacterAnimationAnchorComponent> OnPreCharacterRemoval
    {
        add
        {
            m_OnPreCharacterRemoval -= value;
            m_OnPreCharacterRemoval += value;
        }

        remove
        {
            m_OnPreCharacterRemoval -= value;
        }
    }

    /// <summary>
    /// Virtual durations let subclasses retime the exit tween without touching ExitCharacter.
    /// </summary>
    protected virtual float ExitMoveDuration { get { return EXIT_MOVE_DURATION; } }
    protected virtual float ExitRotationDuration { get { return EXIT_ROTATION_DURATION; } }

    public bool AttachedCharacterCanReceiveInHandObjects { get { return m_AttachedCharacterCanReceiveInHandObjects; } }

    public bool PreviewAnimationOnDrag { get { return m_PreviewAnimationOnDrag; } }

    /// <summary>
    /// Releases everything this component created or was subscribed to: event lists, the stand
    /// object and the cached anchor list.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clearing the public delegates drops references to subscribers held through this
        // destroyed component.
        m_OnCharacterAdded = null;
        m_OnCharacterRemoved = null;

        if (m_CharacterStool != null)
        {
            Destroy(m_CharacterStool.gameObject);
            m_CharacterStool = null;
        }

        m_CachedAnimationAnchorComponentsForCalculations.Clear();
        m_CachedAnimationAnchorComponentsForCalculations = null;

        m_OnPreCharacterRemoval = null;
    }

    /// <summary>
    /// When gameplay dependencies are detached, the occupant is pulled out from under this object
    /// before it goes away, then any running exit tween is stopped.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        if (m_Character != null && detachGameplayDependencies == true)
        {
            // Reparenting to the flow manager keeps the character from being destroyed with this
            // object's hierarchy. Scale and rotation are reset because they were inherited from
            // the anchor.
            m_Character.transform.parent = FlowManager.Instance.transform;
            m_Character.transform.localScale = Vector3.one;
            m_Character.transform.localEulerAngles = Vector3.zero;
            ExitCharacterThroughSpawnBuffer(m_Character);
        }

        if (m_CharacterExitSequence != null)
        {
            // Kill(false) stops the tween without completing it, so its OnComplete callback, which
            // would re-enable interaction and buffer the character, does not run.
            m_CharacterExitSequence.Kill(false);
            m_CharacterExitSequence = null;
        }

        m_OnPreCharacterRemoval = null;
    }

    /// <summary>
    /// Caches the host's stackable component, which the stack checks in ProcessInteraction,
    /// IsInteractiveObjectAcceptable and AttachCharacter rely on, then builds the arrow hint.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_StackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        TryCreateActivityArrowHint();
    }

    /// <summary>
    /// Destroys the hint reference and clears the field, so CanPlayActivityArrowHint returns false
    /// afterwards.
    /// </summary>
    public virtual void RemoveActivityArrowHint()
    {
        if (m_ActivityArrowHint != null)
        {
            Destroy(m_ActivityArrowHint);
            m_ActivityArrowHint = null;
        }
    }

    /// <summary>
    /// Checks if the provided object is allowed to be interacted with in the character's hands
    /// Used in the case of Mermaids not being allowed to be carred in the hand, for example
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public virtual bool IsItemAllowedInCharacterHand(InteractiveObject obj)
    {
        // A null object counts as allowed, so callers with an empty hand pass the check.
        if (obj == null)
        {
            return true;
        }

        // The object is refused when the intersection check between the disallowed list and the
        // object's attributes returns true. With an empty disallowed list nothing is listed to
        // match.
        return !InteractiveObjectHelper.AttributeListIntersectionCheck(m_DisallowedObjectsInCharacterHands, obj.Attributes);
    }

    /// <summary>
    /// Because &amp;&amp; binds before ||, the hint is built when the activity is set on a
    /// non-draggable host, or when a group entry exists, or when forcing is on.
    /// </summary>
    public virtual void TryCreateActivityArrowHint()
    {
        //We create the activity arrow hint if the anchor's object has to respond to drop, if we have a valid group entry for it, or if it is forced
        if (m_ActivityType != eActivityType.NONE && !m_InteractiveObject.IsDraggable ||
            ActivityArrowHintDatabase.GetAssociatedActivityGroupObjects(m_InteractiveObject) != null ||
            m_ForceUseAcitivyHint == true)
        {
            // Any previous hint is destroyed first, so repeated calls leave one hint.
            if (m_ActivityArrowHint != null)
            {
                Destroy(m_ActivityArrowHint);
                m_ActivityArrowHint = null;
            }

            m_ActivityArrowHint = Instantiate(Resources.Load<ActivityArrowHint>("Prefabs/Hints/ActivityAnchorArrowHint"));
            // Parented to this component's transform so the hint follows the host object.
            m_ActivityArrowHint.transform.parent = transform;

            if (m_UseCustomHintOffset == true)
            {
                m_ActivityArrowHint.HintOffset = m_CustomHintOffset;
            }

            m_ActivityArrowHint.Initialize(this); //By passing this as a reference, we let the ActivityArrow hint access all functionality of the Character Anchor to compute whether it can be played
        }
    }

    /// <summary>
    /// Single entry point for drops and drag-overs. Only DROPPED_ON and DRAG_OVER are handled; any
    /// other action type returns false.
    /// </summary>
    public virtual bool ProcessInteraction(InteractiveObject interactiveObject, GameEnums.eActionType actionType)
    {
        if (m_DisableAnchor == true)
        {
            return false;
        }

        bool interactionResult = false;

        // A host that is part of a stack, with children or a parent, refuses characters, which
        // matches the same check in IsInteractiveObjectAcceptable and AttachCharacter.
        if (m_StackableComponent != null && 
            (m_StackableComponent.ChildStackableComponents.Count > 0 || m_StackableComponent.ParentStackableComponent != null) 
           )
        {
            return false;
        }

        if (m_AnimationAnchorEnabled == false || 
            m_MultipleAnimationAnchorEnabled == false)
        {
            return false;
        }

        switch (actionType)
        {
            case GameEnums.eActionType.DROPPED_ON:
                interactionResult = OnCharacterDropped(interactiveObject);
                break;
            case GameEnums.eActionType.DRAG_OVER:
                interactionResult = OnCharacterDragOver(interactiveObject);
                break;
        }

        return interactionResult;
    }

    /// <summary>
    /// Tears down the occupant's link in a fixed order: pre-removal event, bounds reset, wish
    /// resume, stack reopening, stand removal, activity end, unlinking, then the removed event and
    /// notification.
    /// </summary>
    public virtual void OnCharacterRemoved()
    {
        m_OnPreCharacterRemoval.SafeInvoke(this);

        // Starts as an empty-key notification, so a call with no character still notifies, but not
        // with "CommonObjectRemoved".
        KeyValuePair<string, object> notification = new KeyValuePair<string, object>(string.Empty, null);
        CharacterComponent characterComponent = null;

        if (m_Character != null)
        {
            characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();

            // Passing true restores the default skinned mesh bounds that OnCharacterAdded
            // overrode.
            SetCustomBounds(characterComponent, true);

            if (m_PauseWishesOnStack == true)
            {
                characterComponent.WishReceiver.ResumeReceiver();
            }
        }

        if (m_StackableComponent != null)
        {
            // Reopens the host to stacking, undoing the block set in OnCharacterAdded.
            m_StackableComponent.IsReceivingItems = true;
        }

        if (m_CharacterStool != null)
        {
            Destroy(m_CharacterStool.gameObject);
        }

        // OnActivityEnded runs only when a drop had marked the anchor occupied. A drag-over
        // preview left m_IsEmpty true, so ending a preview does not end an activity.
        if (m_IsEmpty == false)
        {
            m_IsEmpty = true;

            if (characterComponent != null)
            {
                characterComponent.OnActivityEnded(this.InteractiveObject);
            }
        }

        if (m_Character != null)
        {
            // Saving control goes back to the character, undoing the copy of the host's savable
            // flag taken in OnCharacterAdded.
            m_Character.IsSavableByRoom = true;
            notification = new KeyValuePair<string, object>("CommonObjectRemoved", m_Character);

            if (characterComponent != null)
            {
                // Unlinking lets AttachCharacter accept this character elsewhere later, since it
                // refuses characters still linked to an anchor.
                characterComponent.CharacterAnimationAnchorComponent = null;
                characterComponent.IsDraggedByCharacterAnimationAnchorComponent = false;
            }
        }

        // Cleared before the removed event, so handlers see an empty anchor.
        m_IsEmpty = true;
        m_Character = null;
        m_OnCharacterRemoved?.Invoke(this);

        if (m_ComponentNotifier != null)
        {
            m_ComponentNotifier.Notify(notification);
        }
    }

    /// <summary>
    /// Adds the stack check and both enable flags on top of the base acceptance rules.
    /// </summary>
    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        if (m_StackableComponent != null &&
            (m_StackableComponent.ChildStackableComponents.Count > 0 || m_StackableComponent.ParentStackableComponent != null)
           )
        {
            return false;
        }

        return base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus) && AnimationAnchorEnabled;
    }

    /// <summary>
    /// Returns the matching entry's custom anchor when one is set, otherwise m_CharacterAnchor.
    /// Example: a type with an entry but no custom anchor gets the default.
    /// </summary>
    public Transform GetCharacterAnchor(GameEnums.eCharacters characterType)
    {
        CharacterAnimationAnchorComponent.AnimationAnchorData customData = GetCustomAnimationAnchorData(characterType);

        if (customData != null && customData.m_CustomAnimationAnchor != null)
        {
            return customData.m_CustomAnimationAnchor;
        }

        return m_CharacterAnchor;
    }

    /// <summary>
    /// Attaches a character from code by going through the same DROPPED_ON path as a player drop,
    /// so the disable, stack and flag checks in ProcessInteraction still apply.
    /// </summary>
    public virtual bool AttachCharacter(CharacterComponent characterComponent)
    {
        if (m_StackableComponent != null &&
            (m_StackableComponent.ChildStackableComponents.Count > 0 || m_StackableComponent.ParentStackableComponent != null)
           )
        {
            return false;
        }

        // Refused when this anchor is occupied, when there is no character, or when the character
        // is already linked to some anchor.
        if (m_Character == null &&
            characterComponent != null &&
            characterComponent.CharacterAnimationAnchorComponent == null)
        {
            if (characterComponent.InteractiveObject != null)
            {
                //we detach the surface grid object from their current surface
                if (characterComponent.InteractiveObject.SurfaceAnchor != null)
                {
                    // The character leaves its current surface before the drop. A missing surface
                    // anchor is only logged, and the drop still goes ahead.
                    characterComponent.InteractiveObject.SurfaceAnchor.DetachObject(characterComponent.InteractiveObject);
                }
                else
                {
                    Debudge.LogException("CharacterAnimationAnchorComponent::AttachCharacter->SurfaceAnchor is Null!");
                }

                return this.ProcessInteraction(characterComponent.InteractiveObject, GameEnums.eActionType.DROPPED_ON);
            }
            else
            {
                Debudge.LogException("CharacterAnimationAnchorComponent::AttachCharacter->InteractiveObject is Null!");
            }
        }

        return false;
    }

    /// <summary>
    /// Marks the occupant as carried while the host object is dragged. OnDragEnd clears the mark.
    /// </summary>
    public override void OnDragBegin()
    {
        base.OnDragBegin();

        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            characterComponent.IsDraggedByCharacterAnimationAnchorComponent = true;
        }
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();

        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            characterComponent.IsDraggedByCharacterAnimationAnchorComponent = false;
        }
    }

    /// <summary>
    /// The hint may show only when the group check passes, a hint exists, no character occupies or
    /// previews here, and the character would be accepted.
    /// </summary>
    public virtual bool CanPlayActivityArrowHint(CharacterComponent characterComponent)
    {
        if (CanPlayActivityHintInGroupCheck() == true && 
            m_ActivityArrowHint != null && m_Character == null && 
            IsInteractiveObjectAcceptable(characterComponent.InteractiveObject, false) == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Empty hook for subclasses, called at the start of a preview.
    /// </summary>
    public virtual void OnCharacterPreviewStart(CharacterComponent characterComponent)
    {
        
    }

    /// <summary>
    /// The stand spawned during a drag-over preview is removed only when no character ended up
    /// occupying the anchor.
    /// </summary>
    public virtual void OnCharacterPreviewEnd(CharacterComponent characterComponent)
    {
        if (m_CharacterStool != null && m_Character == null)
        {
            Destroy(m_CharacterStool.gameObject);
        }
    }

    /// <summary>
    /// Example: restricted {SHOES} and an item covering {SHOES, BOTTOM} gives false at the first
    /// part; restricted {} gives true for any item.
    /// </summary>
    public bool IsCustomizationBodyPartAcceptable(CharacterCustomizationComponent characterCustomizationComponent)
    {
        List<eCharacterCustomizationBodyParts> characterPartsFromNewItem = characterCustomizationComponent.BodyParts;
        if (m_RestrictedCustomizationBodyParts.Count > 0)
        {
            for (int i = 0; i < characterPartsFromNewItem.Count; i++)
            {
                if (m_RestrictedCustomizationBodyParts.Contains(characterPartsFromNewItem[i]))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Before a replacement, every anchor component on this host object is added to the outgoing
    /// character's ejected list, then the character is exited and unlinked.
    /// </summary>
    protected virtual void TryRemoveExistingCharacter()
    {
        //We exit the current character
        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();

            if (characterComponent != null)
            {
                List<CharacterAnimationAnchorComponent> animationUsableByCharacter = m_InteractiveObject.GetInteractiveComponents<CharacterAnimationAnchorComponent>();

                for (int i = 0; i < animationUsableByCharacter.Count; i++)
                {
                    // Contains guards against adding an anchor that is already in the list.
                    if (characterComponent.EjectedFromAnimationAnchors.Contains(animationUsableByCharacter[i]) == false)
                    {
                        characterComponent.EjectedFromAnimationAnchors.Add(animationUsableByCharacter[i]);
                    }
                }
            }

            // ExitCharacter must run first: it captures m_Character before OnCharacterRemoved
            // nulls it.
            ExitCharacter();
            OnCharacterRemoved();
        }
    }

    /// <summary>
    /// Claims the anchor for a dropped character. It refuses while an exit is running, for null
    /// input, or for a human whose gender is the one currently restricted in the room at its
    /// position.
    /// </summary>
    protected virtual bool OnCharacterDropped(InteractiveObject interactiveObject)
    {
        if (m_CharacterExiting == true)
        {
            return false;
        }

        if (interactiveObject == null)
        {
            return false;
        }

        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(interactiveObject.transform.position);
        // CHARACTER_TO_GENDER is indexed by the character name, so the check only applies to
        // objects with the HUMAN attribute.
        if (interactiveObject.HasAttribute(eAttributes.HUMAN) &&
            room != null && room.CurrentlyRestrictedGender == GameConstants.CHARACTER_TO_GENDER[characterComponent.CharacterName])
        {
            return false;
        }

        //We are directly replacing the characters here.
        if (m_Character != null && m_Character != interactiveObject)
        {
            TryRemoveExistingCharacter();
        }

        // With the multiple-anchor flag on, this anchor takes the character. With it off, the drop
        // is forwarded to another anchor from the associated multiple anchor component, if one is
        // available.
        if (m_MultipleAnimationAnchorEnabled == true)
        {
            m_IsEmpty = false;
            m_Character = interactiveObject;
            OnCharacterAdded();
            return true;
        }
        else if (m_MultipleCharacterAnchorComponentAssociated != null)
        {
            CharacterAnimationAnchorComponent anchorComponent = m_MultipleCharacterAnchorComponentAssociated.GetAvailableCharacterAnchorComponent();
            if (anchorComponent != null)
            {
                // The forwarded drop passes through that anchor's own ProcessInteraction checks.
                return anchorComponent.ProcessInteraction(interactiveObject, GameEnums.eActionType.DROPPED_ON);
            }
        }

        return false;
    }

    /// <summary>
    /// Sets up a newly dropped occupant. OnActivityStarted runs before ChangeOutfit, and the
    /// animation plays before the character is moved onto the anchor.
    /// </summary>
    protected virtual void OnCharacterAdded()
    {
        //Audio
        // Skipping Play SFW for initial load to avoid audio spam.
        if (!string.IsNullOrEmpty(m_SFXNameOnAttach) && !ApplicationServices.Instance.LoadingScreenService.IsShowing)
        {
            AudioManager.Instance.PlaySFX(m_SFXNameOnAttach, false, 0f, 1f);
        }

        if (m_StackableComponent != null)
        {
            // Blocks stacking onto the host while a character occupies it. OnCharacterRemoved
            // reopens it.
            m_StackableComponent.IsReceivingItems = false;
        }

        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        characterComponent.CharacterAnimationAnchorComponent = this;

        if (m_PauseWishesOnStack == true)
        {
            characterComponent.WishReceiver.PauseReceiver();
        }

        // The character inherits the host's savable flag while it is attached.
        m_Character.IsSavableByRoom = m_InteractiveObject.IsSavableByRoom;

        //We make the character drop any object in his hands before being set on an anchor
        if (m_AnchorToDropObjectFromCharacterHands)
        {
            MakeCharacterDropObjects(characterComponent);
        }

        // The room is found from this anchor's position. Its auto-storing wardrobe, or null
        // outside a room, receives clothing removed by ChangeOutfit.
        Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(this.transform.position);
        WardrobeDistributorComponent wardrobeDistributorComponent = null;

        if (room != null) { wardrobeDistributorComponent = room.AutoStoringWardrobeDistributorComponent; }

        characterComponent.OnActivityStarted(this.InteractiveObject);
        
        ChangeOutfit(characterComponent, wardrobeDistributorComponent, m_AnchorToDropCloths);

        // Only these two character types get a stand, with a VFX played on it when one was
        // created.
        if (characterComponent.CharacterName == GameEnums.eCharacters.CHELSEA || characterComponent.CharacterName == GameEnums.eCharacters.STACIE)
        {
            CreateCharacterStool(characterComponent.CharacterName);
            if (m_CharacterStool != null)
            {
                m_CharacterStool.PlayVFX();
            }
        }

        SetCustomBounds(characterComponent, false);
        PlayAnimation(characterComponent);

        AttachCharacterToAnchor();

        // The final notification and added event are sent only when m_Character is still set after
        // the steps above.
        if (m_Character != null)
        {
            m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CommonObjectAdded", m_Character));
            m_OnCharacterAdded?.Invoke(this);
        }
    }

    /// <summary>
    /// Applies the configured bounds to the shoes and bottom customizations, or restores their
    /// defaults when resetBounds is true. Each part is touched only when its flag is on and the
    /// customization entry exists and is non-null.
    /// </summary>
    protected void SetCustomBounds(CharacterComponent characterComponent, bool resetBounds)
    {
        if (characterComponent == null)
        {
            return;
        }

        //Feet Bounds
        if (m_UseCustomFeetBounds && characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(eCharacterCustomizationBodyParts.SHOES) &&
            characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[eCharacterCustomizationBodyParts.SHOES] != null)
        {
            CharacterCustomizationComponent shoes = characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[eCharacterCustomizationBodyParts.SHOES];
            if (shoes != null)
            {
                if (resetBounds)
                {
                    shoes.ResetSkinnedMeshBounds();
                }
                else
                {
                    shoes.SetSkinnedMeshBounds(m_CustomFeetBoundsCenter, m_CustomFeetBoundExtents);
                }
            }
        }

        //Legs Bounds - NOT USED ON Chelsea/Stacie pants
        if (m_UseCustomLegsBounds && characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(eCharacterCustomizationBodyParts.BOTTOM) &&
            characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[eCharacterCustomizationBodyParts.BOTTOM] != null)
        {
            CharacterCustomizationComponent bottom = characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[eCharacterCustomizationBodyParts.BOTTOM];
            if (bottom != null)
            {
                if (resetBounds)
                {
                    bottom.ResetSkinnedMeshBounds();
                }
                else
                {
                    bottom.SetSkinnedMeshBounds(m_CustomLegsBoundsCenter, m_CustomLegsBoundExtents);
                }
            }
        }
    }

    /// <summary>
    /// The hat is removed only when hats are not allowed and the character lacks the ANIMAL
    /// attribute. The activity outfit is set only when an outfit type is configured.
    /// </summary>
    protected virtual void ChangeOutfit(CharacterComponent characterComponent, WardrobeDistributorComponent autoStoringDistributorComponent, Transform dropClothsAnchor)
    {
        //Hat
        if (m_HatsAllowed == false && characterComponent.InteractiveObject.HasAttribute(eAttributes.ANIMAL) == false)
        {
            characterComponent.CharacterCustomizations.RemoveHat(autoStoringDistributorComponent, dropClothsAnchor);
        }

        if (m_ActivityOutfitType != eCharacterActivityOutfitType.NONE)
        {
            // The third argument tells the outfit call whether a drop anchor exists for the
            // removed clothes.
            characterComponent.CharacterCustomizations.TrySetActivityOutfit(m_ActivityOutfitType, autoStoringDistributorComponent, dropClothsAnchor != null, dropClothsAnchor);
        }
    }

    /// <summary>
    /// Virtual, so subclasses can place the character differently. The base version moves it to
    /// this animation anchor.
    /// </summary>
    protected virtual void AttachCharacterToAnchor()
    {
        m_Character.MoveToAnimationAnchor(this, true);
    }

    /// <summary>
    /// Forces the character to drop objects. This is contextual and if we dont require this behaviour
    /// ( for ex. Chelsea washing hands) then we dont need to do anything
    /// </summary>
    ///<param name="characterComponent"></param>
    protected virtual void MakeCharacterDropObjects(CharacterComponent characterComponent)
    {
        // Held objects are dropped at m_AnchorToDropObjectFromCharacterHands. Subclasses override
        // this to keep them, for activities that need the hands full.
        characterComponent.DropObjects(m_AnchorToDropObjectFromCharacterHands, false);
    }

    /// <summary>
    /// Previews the animation while dragging: the first drag-over over an empty anchor takes the
    /// character; later drag-overs by the same character only re-parent it. Returns false when
    /// another character occupies the anchor.
    /// </summary>
    protected virtual bool OnCharacterDragOver(InteractiveObject interactiveObject)
    {
        if (m_Character == null || m_Character == interactiveObject)
        {
            CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();

            // Preview setup runs once per preview because m_Character is set here. m_IsEmpty is
            // left true, so removal does not end an activity.
            if (m_Character == null)
            {
                m_Character = interactiveObject;

                characterComponent.CharacterAnimationAnchorComponent = this;
                PlayAnimation(characterComponent);

                if (characterComponent.CharacterName == GameEnums.eCharacters.CHELSEA || characterComponent.CharacterName == GameEnums.eCharacters.STACIE)
                {
                    CreateCharacterStool(characterComponent.CharacterName);
                    if (m_CharacterStool != null)
                    {
                        m_CharacterStool.PlayVFX();
                    }
                }


                VisualBehaviourComponent visualBehaviourComponentInteractiveObject = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
                // Turns off the dragged object's drag visuals while it is previewed in the anchor
                // pose.
                visualBehaviourComponentInteractiveObject.SetOnDragVisuals(false, false);
            }

            //Character Anchor
            CharacterAnimationAnchorComponent.AnimationAnchorData customAnimationAnchorData = GetCustomAnimationAnchorData(characterComponent.CharacterName);
            // Same anchor choice as GetCharacterAnchor: a custom anchor for the matching entry,
            // otherwise the default.
            Transform anchorToUseAsParent = m_CharacterAnchor;
            if (customAnimationAnchorData != null && customAnimationAnchorData.m_CustomAnimationAnchor != null)
            {
                anchorToUseAsParent = customAnimationAnchorData.m_CustomAnimationAnchor;
            }

            interactiveObject.SetParent(anchorToUseAsParent, true, true, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A matching entry's custom trigger takes priority. Otherwise m_AnimationName is played.
    /// </summary>
    protected virtual void PlayAnimation(CharacterComponent characterComponent)
    {
        if (characterComponent == null)
        {
            return;
        }

        bool usesCustomAnimation = TryPlayCustomAnimation(characterComponent);
        if (usesCustomAnimation == true)
        {
            return;
        }

        characterComponent.CharacterAnimationController.PlayTrigger(m_AnimationName, true);
    }

    /// <summary>
    /// Returns true only when a matching entry has a trigger other than NONE. The blend float, when
    /// enabled, is set before the trigger plays.
    /// </summary>
    protected bool TryPlayCustomAnimation(CharacterComponent characterComponent)
    {
        if (characterComponent == null)
        {
            return false;
        }

        CharacterAnimationAnchorComponent.AnimationAnchorData customAnimationData = GetCustomAnimationAnchorData(characterComponent.CharacterName);
        if (customAnimationData != null && customAnimationData.m_CustomAnimationTriggers != eCharacterAnimationTriggers.NONE)
        {
            if (customAnimationData.m_UseCustomBlendValue == true)
            {
                float blendValueToUse = customAnimationData.m_CustomBlendValue;
                // A non-empty random list overrides the fixed blend value. Example: {0.2, 0.5,
                // 0.8} gives Random.Range(0, 3), an index of 0, 1 or 2, because the int overload
                // excludes its maximum.
                if (customAnimationData.m_RandomBlendValues.Count > 0)
                {
                    blendValueToUse = customAnimationData.m_RandomBlendValues[UnityEngine.Random.Range(0, customAnimationData.m_RandomBlendValues.Count)];
                }

                characterComponent.CharacterAnimationController.SetAnimatorFloat(customAnimationData.m_BlendValueName, blendValueToUse);
            }

            characterComponent.CharacterAnimationController.PlayTrigger(customAnimationData.m_CustomAnimationTriggers, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts the exit of the current occupant. The exiting flag blocks drops until the character
    /// reaches the spawn buffer.
    /// </summary>
    protected virtual void ExitCharacter()
    {
        if (m_Character == null)
        {
            return;
        }

        m_CharacterExiting = true;
        // Captured locally because OnCharacterRemoved nulls m_Character before the tween's
        // completion callback runs.
        InteractiveObject exitCharacter = m_Character;
        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        // Activity-specific customizations are removed before the character leaves.
        characterComponent.CharacterCustomizations.RemoveActivityCustomizations();

        if (m_CharacterExitAnchor == null)
        {
            ExitCharacterThroughSpawnBuffer(exitCharacter);
            m_CharacterExiting = false;
        }
        else
        {
            // A previous exit tween is killed without completing it, so only the newest exit
            // buffers its character.
            if (m_CharacterExitSequence != null)
            {
                m_CharacterExitSequence.Kill(false);
                m_CharacterExitSequence = null;
            }

            // The character stays non-interactable during the tween, so it cannot be grabbed
            // mid-exit.
            exitCharacter.IsInteractable = false;
            m_CharacterExitSequence = DOTween.Sequence();
            m_CharacterExitSequence.Append(exitCharacter.transform.DOMove(m_CharacterExitAnchor.position, ExitMoveDuration));
            // Join runs the rotation alongside the move, not after it. RotateMode.Fast takes the
            // shortest rotation.
            m_CharacterExitSequence.Join(exitCharacter.transform.DORotate(m_CharacterExitAnchor.eulerAngles, ExitRotationDuration, RotateMode.Fast));
            m_CharacterExitSequence.OnComplete(() =>
                                                    {
                                                        // Interaction is restored before buffering, and
                                                        // buffering clears the exiting flag.
                                                        exitCharacter.IsInteractable = true;
                                                        ExitCharacterThroughSpawnBuffer(exitCharacter);
                                                    });
        }
    }

    /// <summary>
    /// Clears the exiting flag, then hands the character to the interaction manager's
    /// spawned-object buffer with fixed arguments.
    /// </summary>
    public virtual void ExitCharacterThroughSpawnBuffer(InteractiveObject characterToExit)
    {
        m_CharacterExiting = false;

        GameServices.Instance.InteractionManagerService.RegisterToSpawnedObjectBuffer(characterToExit, false, 3f, -1f);
    }

    /// <summary>
    /// Linear search in list order. The first entry whose primary type or applicable list matches
    /// wins; null when none matches.
    /// </summary>
    protected CharacterAnimationAnchorComponent.AnimationAnchorData GetCustomAnimationAnchorData(GameEnums.eCharacters characterType)
    {
        for (int i = 0; i < m_AnimationAnchorDatas.Count; i++)
        {
            if (m_AnimationAnchorDatas[i].m_CharacterType == characterType ||
                m_AnimationAnchorDatas[i].m_ApplicableCharacterTypes.Contains(characterType))
            {
                return m_AnimationAnchorDatas[i];
            }
        }

        return null;
    }

    /// <summary>
    /// An additional check to see if we can play the hint, in the case of an anchor being of a type for which we have a group defined
    /// We go through all the objects of that group, get the anchors on them and see if they're empty (no character sitting)
    /// At the end of the check for the entire group, if no character is sitting, we only play the hint on the first element of the group
    /// </summary>
    /// <returns></returns>
    protected bool CanPlayActivityHintInGroupCheck()
    {
        List<string> activityGroupObjects = ActivityArrowHintDatabase.GetAssociatedActivityGroupObjects(m_InteractiveObject);

        //if there is a group, then we do the checks
        if (activityGroupObjects != null)
        {
            // The room containing this host supplies the candidate objects for the group.
            Room room = GameServices.Instance.HouseService.GetRoomContainingObject(m_InteractiveObject);

            //Go through the entire group collection, and get each registered anchor
            //for each anchor of the object type, we get all of it's attached character animation anchors
            //for the first anchor, we check if no charater is sitting on any of these object - if that's the case , we return true
            //for all other anchors, if a character is sitting at any point (none of the objs are empty), then we return false
            for (int i = 0; i < activityGroupObjects.Count; i++)
            {
                string objectFormattedName = activityGroupObjects[i];
                for (int j = 0; j < room.InteractiveObjects.Count; j++)
                {
                    InteractiveObject interactiveObject = room.InteractiveObjects[j];

                    // Group members are matched by cached formatted name, so every instance with
                    // that name in the room is considered.
                    if (interactiveObject != null && interactiveObject.CachedFormattedName == objectFormattedName)
                    {
                        // Fills the shared buffer with that object's anchor components, replacing
                        // an allocation for each object.
                        interactiveObject.GetInteractiveComponentsNonAlloc(m_CachedAnimationAnchorComponentsForCalculations);

                        bool isAvailableForActivity = true;
                        for (int k = 0; k < m_CachedAnimationAnchorComponentsForCalculations.Count; k++)
                        {
                            if (m_CachedAnimationAnchorComponentsForCalculations[k].Character != null)
                            {
                                isAvailableForActivity = false;
                                break;
                            }
                        }

                        // Occupied objects are skipped. Example: group [A, B], A occupied and B
                        // free: anchors on B get true and anchors on A get false.
                        if (isAvailableForActivity == true)
                        {
                            //Only the first anchor component of the first object performing the activity group can play teh hint
                            if (m_CachedAnimationAnchorComponentsForCalculations[0].InteractiveObject != this.InteractiveObject)
                            {
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }

        // No group, or no free object in the group, leaves the hint allowed.
        return true;
    }

    /// <summary>
    /// Creates the character stand when Chelsea or Stacie is added to this anchor
    /// </summary>
    protected void CreateCharacterStool(GameEnums.eCharacters characterName)
    {
        if (m_CharacterStool != null)
        {
            Destroy(m_CharacterStool.gameObject);
        }

        // find the animation anchor data with a 'chelseaStand Anchor' field populated
        for(int i = 0; i < m_AnimationAnchorDatas.Count; i++)
        {
            // Entries without a stand anchor are skipped, even if they match the character.
            if (m_AnimationAnchorDatas[i].m_ChelseaStandAnchor != null)
            {
                // check if we need to create a stool for chelsea or stacie
                if (CharacterStoolExistsCheck(m_AnimationAnchorDatas[i], characterName))
                {
                    // stand prefab will contain a v-fx which will un-hide once added to a parent - can be used/piggybacked for particle/vfx
                    string stoolPath = GetCorrectStoolPath(characterName);
                    // The path is null for character types other than the two with stands, so no
                    // prefab is loaded for them.
                    if (!string.IsNullOrEmpty(stoolPath))
                    {
                        m_CharacterStool = Instantiate(Resources.Load<CharacterStool>(stoolPath));
                    }
                }


                // if Chelsea stool was created, add it to the correct place
                if (m_CharacterStool != null && CharacterStoolExistsCheck(m_AnimationAnchorDatas[i], characterName))
                {
                    Transform characterStoolParentTransform = m_AnimationAnchorDatas[i].m_ChelseaStandAnchor;
                    // The stand is initialised with the entry's stand anchor as its parent. The
                    // loop ends at the first placement.
                    m_CharacterStool.Initialize(characterStoolParentTransform);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same matching rule as GetCustomAnimationAnchorData, with a null check on the applicable
    /// list.
    /// </summary>
    private bool CharacterStoolExistsCheck(AnimationAnchorData data, GameEnums.eCharacters characterName)
    {
        // if we get a match with either the main list of character types or the list of secondary character types
        // return true
        if (data.m_CharacterType == characterName) { return true; }

        if (data.m_ApplicableCharacterTypes != null && data.m_ApplicableCharacterTypes.Contains(characterName))
        {
            return true;
        }

        // default to false
        return false;
    }

    /// <summary>
    /// Maps the two stand-using character types to their prefab paths. Any other type yields null.
    /// </summary>
    private string GetCorrectStoolPath(GameEnums.eCharacters characterName)
    {
        switch (characterName)
        {
            case eCharacters.CHELSEA: return CHELSEA_STAND_PATH;
            case eCharacters.STACIE: return STACIE_STAND_PATH;
        }

        // if it page gets to here, there was no positive match
        // so return null
        return null;
    }
}
