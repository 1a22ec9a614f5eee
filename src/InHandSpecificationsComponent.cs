/*
 * Holds the settings for how an item is posed, offset and layered while a character holds it, with
 * optional per-character override entries. Initialize builds a lookup from character type to
 * override entry, and each Get accessor asks GetInHandSpecificationOverride for the caller's
 * entry. An accessor returns the entry's value only when that entry's matching override flag is
 * set, and otherwise returns the component's own value. SetCurrentCharacterHandsManager records
 * the holder, raises the assigned or unassigned callback, and moves the object, or its whole
 * stack, between the character layer and the default layer. Initialize must run before the
 * accessors because they read the lookup it fills, and it hooks a layer query into the visual
 * component that OnDestroy and StartPreDestruction unhook.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/**
* The InHandSpecificationsComponent stores a set of important data on how the object must be processed while it is attached to a player's hand
* This component is attached to all the objects that can be put by the player's hands, thus it needs to work across all the possible character types
* hence the list of specifications overrides
*/
public class InHandSpecificationsComponent : BaseInteractiveComponent
{

    /// <summary>
    /// Default for GetIsTwoHands when no override entry applies to the character or the entry's
    /// m_OverrideIsTwoHands flag is off.
    /// </summary>
    [SerializeField]
    protected bool m_IsTwoHands;
    /// <summary>
    /// For a two-handed hold, GetHandOffset with BOTH returns the left offset when this is true and
    /// the right offset when it is false.
    /// </summary>
    [SerializeField]
    protected bool m_TwoHandsAttachToLeftHand;
    /// <summary>
    /// Bone name returned by GetTwoHandsAttachedBone when no override entry supplies its own.
    /// </summary>
    [SerializeField]
    protected string m_TwoHandsAttachedBoneOverride;
    [Tooltip("0 = hands far, 1 = hands near, This float is only used when m_IsTwoHands is true")]
    [Range(0f, 1f), SerializeField]
    protected float m_ArmsOpening;
    [Tooltip("0 = palm point up, 1 = palm point side"), SerializeField, Range(0f, 1f)]
    protected float m_HandsRotation;
    [Tooltip("0 = hands opened, 1 = hands closed"), SerializeField, Range(0f, 1f)]
    protected float m_FingersGrasp;
    /// <summary>
    /// Default offsets that GetHandOffset returns when no override entry yields a non-null
    /// transform for the requested hand.
    /// </summary>
    [SerializeField]
    protected Transform m_RightHandOffset;
    [SerializeField]
    protected Transform m_LeftHandOffset;
    /// <summary>
    /// Returned by GetOnAnimalOffset unless an override entry has its flag set and a non-null
    /// transform.
    /// </summary>
    [SerializeField]
    protected Transform m_OnAnimalOffset;
    [SerializeField]
    protected GameEnums.eOnAnimalHeadAttachType m_OnAnimalHeadAttachType = GameEnums.eOnAnimalHeadAttachType.HEAD;
    [SerializeField]
    protected GameEnums.eVisualComponentShape m_InHandVisualShape;
    [SerializeField]
    protected GameEnums.eVisualComponentShape m_OutsideHandVisualShape;
    /// <summary>
    /// Returned directly by IsUsingSpecialHoldObjectLayer, with no per-character override lookup.
    /// </summary>
    [SerializeField]
    protected bool m_UseSpecialHoldObjectLayer;
    [SerializeField]
    protected List<BlendTreeOverride> m_BlendTreeOverrides;
    [SerializeField]
    protected GameEnums.eCharacterAnimationTriggers m_ConsumeAnimation;
    /// <summary>
    /// Override entries as authored; Initialize copies them into
    /// m_SpecificationOverridesDictionnary, and InitializationIntegrityCheck logs any character
    /// type listed more than once across all entries.
    /// </summary>
    [SerializeField]
    protected List<InHandSpecificationOverride> m_InHandSpecificationOverrides = new List<InHandSpecificationOverride>();
    /// <summary>
    /// Cycled by GetNextCharacterAnimationTrigger, and m_CharacterAnimationIndexInLayer is read at
    /// the same position, so entry i of each list belongs together.
    /// </summary>
    [SerializeField]
    protected List<GameEnums.eCharacterAnimationTriggers> m_CharacterAnimationTrigger = new List<GameEnums.eCharacterAnimationTriggers>();
    [SerializeField]
    protected List<float> m_CharacterAnimationIndexInLayer = new List<float>();

    [Header("Wish Related")]
    [SerializeField]
    protected GameEnums.eAttributes m_ForceCompleteActivityCondition;
    [SerializeField]
    protected GameEnums.eActivityType m_ForceCompleteActivity;

    /// <summary>
    /// Shared position into m_CharacterAnimationTrigger and m_CharacterAnimationIndexInLayer; it
    /// starts at 0 and wraps back to 0 when it passes the end of the trigger list.
    /// </summary>
    protected int m_CurrentCharacterAnimationTriggerIndex;
    /// <summary>
    /// Maps each character type to the first override entry that names it, either as
    /// m_CharacterName or in m_ApplicableCharacterTypes.
    /// </summary>
    protected Dictionary<GameEnums.eCharacters, InHandSpecificationOverride> m_SpecificationOverridesDictionnary = new Dictionary<GameEnums.eCharacters, InHandSpecificationOverride>();
    /// <summary>
    /// One-entry cache of the last override entry that GetInHandSpecificationOverride found in the
    /// dictionary.
    /// </summary>
    protected InHandSpecificationOverride m_LastInHandSpecificationOverrideFetched;
    protected CharacterHandsManager m_CurrentCharacterHandsManager;
    public System.Action m_OnCharacterHandsManagerAssigned;
    public System.Action m_OnCharacterHandsManagerUnassigned;
    /// <summary>
    /// Holder that last let go of the object; it is cleared when the object lands on a surface or a
    /// stack anchor, is physically touched during a drag, is picked up again, or starts
    /// pre-destruction.
    /// </summary>
    protected CharacterHandsManager m_EjectedByCharacterHandsManager;
    protected VisualBehaviourComponent m_VisualBehaviourComponent;

    public GameEnums.eCharacterAnimationTriggers ConsumeAnimation
    {
        get { return m_ConsumeAnimation; }
    }

    public GameEnums.eOnAnimalHeadAttachType AnimalHeadAttachType
    {
        get { return m_OnAnimalHeadAttachType; }
    }

    public CharacterHandsManager CurrentCharacterHandsManager
    {
        get { return m_CurrentCharacterHandsManager; }
    }

    public GameEnums.eVisualComponentShape InHandVisualComponentShape
    {
        get { return m_InHandVisualShape; }
    }

    public GameEnums.eVisualComponentShape OutsideHandVisualShape
    {
        get { return m_OutsideHandVisualShape; }
    }

    public int CurrentCharacterAnimationTriggerIndex
    {
        get { return m_CurrentCharacterAnimationTriggerIndex; }
    }

    public CharacterHandsManager EjectedByCharacterHandsManager
    {
        get { return m_EjectedByCharacterHandsManager; }
        set { m_EjectedByCharacterHandsManager = value; }
    }

    /// <summary>
    /// Releases the holder, callbacks and lookup, and unsubscribes GetInHandObjectLayer so the
    /// visual component stops calling into this destroyed component.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_CurrentCharacterHandsManager = null;
        m_OnCharacterHandsManagerAssigned = null;
        m_OnCharacterHandsManagerUnassigned = null;
        m_SpecificationOverridesDictionnary.Clear();
        m_SpecificationOverridesDictionnary = null;

        if (m_VisualBehaviourComponent != null)
        {
            m_VisualBehaviourComponent.GetLayerOnHighlightChanged -= GetInHandObjectLayer;
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        // A later entry never replaces an earlier one, so Dictionary.Add never sees a duplicate
        // key and cannot throw. For example, with entries A (name CAT, applicable [DOG]) followed
        // by B (name DOG), DOG maps to A because A is registered first.
        m_SpecificationOverridesDictionnary = new Dictionary<GameEnums.eCharacters, InHandSpecificationOverride>(m_InHandSpecificationOverrides.Count);
        for (int i = 0; i < m_InHandSpecificationOverrides.Count; i++)
        {
            var inHandOverride = m_InHandSpecificationOverrides[i];
            var character = m_InHandSpecificationOverrides[i].m_CharacterName;
            if (!m_SpecificationOverridesDictionnary.ContainsKey(character))
            {
                m_SpecificationOverridesDictionnary.Add(character, inHandOverride);
            }
            for (int j=0; j<inHandOverride.m_ApplicableCharacterTypes.Count; j++)
            {
                character = inHandOverride.m_ApplicableCharacterTypes[j];
                if (!m_SpecificationOverridesDictionnary.ContainsKey(character))
                {
                    m_SpecificationOverridesDictionnary.Add(character, inHandOverride);
                }
            }
        }

        // Lets the visual component ask this component which layer to use when its highlight state
        // changes.
        m_VisualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if(m_VisualBehaviourComponent != null)
        {
            m_VisualBehaviourComponent.GetLayerOnHighlightChanged += GetInHandObjectLayer;
        }
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        m_EjectedByCharacterHandsManager = null;

        if (m_VisualBehaviourComponent != null)
        {
            m_VisualBehaviourComponent.GetLayerOnHighlightChanged -= GetInHandObjectLayer;
        }
    }
    
    /// <summary>
    /// The object can only be reset while no character hands manager holds it.
    /// </summary>
    public override bool IsResettable()
    {
        return m_CurrentCharacterHandsManager == null;
    }

    public override void MoveToSurface(SurfaceComponent surface)
    {
        base.MoveToSurface(surface);
        m_EjectedByCharacterHandsManager = null;
    }

    public override void MovedToStackableAnchor(StackableComponent stackableComponent)
    {
        base.MovedToStackableAnchor(stackableComponent);
        m_EjectedByCharacterHandsManager = null;
    }

    /// <summary>
    /// Every scalar getter follows this pattern. For example, if a character's entry has
    /// m_OverrideIsTwoHands false, the component's m_IsTwoHands is returned even when the entry's
    /// own m_IsTwoHands is true.
    /// </summary>
    public bool GetIsTwoHands(GameEnums.eCharacters character)
    {
        var inHandSpecificationOverride = GetInHandSpecificationOverride(character);
        if (inHandSpecificationOverride != null && inHandSpecificationOverride.m_OverrideIsTwoHands)
        {
            return inHandSpecificationOverride.m_IsTwoHands;
        }
        return m_IsTwoHands;
    }

    public bool GetTwoHandsAttachToLeftHand(GameEnums.eCharacters character)
    {
        var inHandSpecificationOverride = GetInHandSpecificationOverride(character);
        if (inHandSpecificationOverride != null && inHandSpecificationOverride.m_OverrideTwoHandsAttachToLeftHand)
        {
            return inHandSpecificationOverride.m_TwoHandsAttachToLeftHand;
        }
        return m_TwoHandsAttachToLeftHand;
    }

    public string GetTwoHandsAttachedBone(GameEnums.eCharacters character)
    {
        var inHandSpecificationOverride = GetInHandSpecificationOverride(character);
        if (inHandSpecificationOverride != null && inHandSpecificationOverride.m_OverrideTwoHandsAttachedBoneOverride)
        {
            return inHandSpecificationOverride.m_TwoHandsAttachedBoneOverride;
        }
        return m_TwoHandsAttachedBoneOverride;
    }

    public float GetHandsRotation(GameEnums.eCharacters character)
    {
        var inHandSpecificationOverride = GetInHandSpecificationOverride(character);
        if (inHandSpecificationOverride != null && inHandSpecificationOverride.m_OverrideHandsRotation)
        {
            return inHandSpecificationOverride.m_HandsRotation;
        }
        return m_HandsRotation;
    }

    public float GetFingersGrasp(GameEnums.eCharacters character)
    {
        var inHandSpecificationOverride = GetInHandSpecificationOverride(character);
        if (inHandSpecificationOverride != null && inHandSpecificationOverride.m_OverrideFingersGrasp)
        {
            return inHandSpecificationOverride.m_FingersGrasp;
        }
        return m_FingersGrasp;
    }

    /// <summary>
    /// Resolves the offset in two passes: the character's override entry is tried first, and the
    /// component's own offsets are used whenever that pass leaves the result null.
    /// </summary>
    public virtual Transform GetHandOffset(GameEnums.eCharacters character, GameEnums.eCharacterHand hand)
    {
        Transform handOffset = null;
        var inHandSpecificationOverride = GetInHandSpecificationOverride(character);
        if (inHandSpecificationOverride != null)
        {
            switch (hand)
            {
                case GameEnums.eCharacterHand.LEFT:
                    {
                        if (inHandSpecificationOverride.m_OverrideLeftHandOffset)
                        {
                            handOffset = inHandSpecificationOverride.m_LeftHandOffset;
                        }
                        break;
                    }
                case GameEnums.eCharacterHand.RIGHT:
                    {
                        if (inHandSpecificationOverride.m_OverrideRightHandOffset)
                        {
                            handOffset = inHandSpecificationOverride.m_RightHandOffset;
                        }
                        break;
                    }
                // For BOTH, the per-hand override flags are not checked; the entry's
                // m_TwoHandsAttachToLeftHand picks between the entry's left and right transforms
                // directly.
                case GameEnums.eCharacterHand.BOTH:
                    {
                        handOffset = inHandSpecificationOverride.m_TwoHandsAttachToLeftHand ? inHandSpecificationOverride.m_LeftHandOffset : inHandSpecificationOverride.m_RightHandOffset;
                        break;
                    }
            }
        }
        // This fallback covers three cases: there is no entry, the flag is off, or the entry's
        // transform is null. For example, RIGHT with m_OverrideRightHandOffset set but a null
        // m_RightHandOffset returns the component's m_RightHandOffset.
        if (handOffset == null)
        {
            switch (hand)
            {
                case GameEnums.eCharacterHand.LEFT:
                    {
                        handOffset = m_LeftHandOffset;
                        break;
                    }
                case GameEnums.eCharacterHand.RIGHT:
                    {
                        handOffset = m_RightHandOffset;
                        break;
                    }
                case GameEnums.eCharacterHand.BOTH:
                    {
                        handOffset = m_TwoHandsAttachToLeftHand ? m_LeftHandOffset : m_RightHandOffset;
                        break;
                    }
            }
        }
        return handOffset;
    }

    public float GetArmsOpening(GameEnums.eCharacters character)
    {
        var inHandSpecificationOverride = GetInHandSpecificationOverride(character);
        if (inHandSpecificationOverride != null && inHandSpecificationOverride.m_OverrideArmsOpening)
        {
            return inHandSpecificationOverride.m_ArmsOpening;
        }
        return m_ArmsOpening;
    }
    
    /// <summary>
    /// A null argument means the object has been released; a non-null one means a character now
    /// holds it.
    /// </summary>
    public virtual void SetCurrentCharacterHandsManager(CharacterHandsManager characterHandsManager)
    {
        m_CurrentCharacterHandsManager = characterHandsManager;
        // When the object belongs to a stack, the layer change goes through
        // RecursivelyApplyToChildren so every object in the stack is relayered, not only this one.
        var stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        if (characterHandsManager == null)
        {
            if(m_OnCharacterHandsManagerUnassigned != null)
            {
                m_OnCharacterHandsManagerUnassigned.Invoke();
            }

            if(stackableComponent == null)
            {
                SetObjectToDefaultLayer(m_InteractiveObject);
            }
            else
            {
                stackableComponent.RecursivelyApplyToChildren(SetObjectToDefaultLayer);
            }
        }
        else
        {
            // Listeners run before the layer changes, so during the callback the object still sits
            // on its previous layer.
            if(m_OnCharacterHandsManagerAssigned != null)
            {
                m_OnCharacterHandsManagerAssigned.Invoke();
            }

            if(stackableComponent == null)
            {
                SetObjectToCharacterLayer(m_InteractiveObject);
            }
            else
            {
                stackableComponent.RecursivelyApplyToChildren(SetObjectToCharacterLayer);
            }
            // Being picked up again clears any earlier ejecting holder.
            m_EjectedByCharacterHandsManager = null;
        }
    }

    /// <summary>
    /// An empty list returns NONE and leaves the index unchanged. With three triggers and the index
    /// at 2, passing true moves the index to 3, which wraps it to 0, and trigger 0 is returned;
    /// passing false returns the trigger at the current index.
    /// </summary>
    public virtual GameEnums.eCharacterAnimationTriggers GetNextCharacterAnimationTrigger(bool increaseIndex = false)
    {
        if (m_CharacterAnimationTrigger.Count == 0)
        {
            return GameEnums.eCharacterAnimationTriggers.NONE;
        }
        if (increaseIndex)
        {
            m_CurrentCharacterAnimationTriggerIndex++;
            if (m_CurrentCharacterAnimationTriggerIndex >= m_CharacterAnimationTrigger.Count)
            {
                m_CurrentCharacterAnimationTriggerIndex = 0;
            }
        }
        return m_CharacterAnimationTrigger[m_CurrentCharacterAnimationTriggerIndex];
    }

    public bool IsUsingSpecialHoldObjectLayer()
    {
        return m_UseSpecialHoldObjectLayer;
    }

    /// <summary>
    /// Returns -1 when the list is empty; otherwise it reads at the index last set by
    /// GetNextCharacterAnimationTrigger.
    /// </summary>
    public float GetNextCharacterAnimationIndexInLayer()
    {
        if (m_CharacterAnimationIndexInLayer.Count == 0)
        {
            return -1f;
        }
        return m_CharacterAnimationIndexInLayer[m_CurrentCharacterAnimationTriggerIndex];
    }

    /// <summary>
    /// A drag that physically touches the object clears the ejecting holder, and OnDragMoved below
    /// applies the same rule while the drag continues.
    /// </summary>
    public override void OnDragBegin()
    {
        base.OnDragBegin();

        if (m_InteractiveObject != null && m_InteractiveObject.IsBeingPhysicallyTouched)
        {
            m_EjectedByCharacterHandsManager = null;
        }
    }

    public override void OnDragMoved()
    {
        base.OnDragMoved();

        if (m_InteractiveObject != null && m_InteractiveObject.IsBeingPhysicallyTouched)
        {
            m_EjectedByCharacterHandsManager = null;
        }
    }

    /// <summary>
    /// Unlike GetHandOffset, the null check on the override transform sits in the same condition,
    /// so a flagged entry with a null transform falls straight back to m_OnAnimalOffset.
    /// </summary>
    public Transform GetOnAnimalOffset(GameEnums.eCharacters character)
    {
        var inHandSpecificationOverride = GetInHandSpecificationOverride(character);
        if (inHandSpecificationOverride != null && inHandSpecificationOverride.m_OverrideOnAnimalOffset && inHandSpecificationOverride.m_OnAnimalOffset != null)
        {
            return inHandSpecificationOverride.m_OnAnimalOffset;
        }
        return m_OnAnimalOffset;
    }

    /// <summary>
    /// Returns null when no entry is registered for the character. NONE is never looked up in the
    /// dictionary.
    /// </summary>
    protected InHandSpecificationOverride GetInHandSpecificationOverride(GameEnums.eCharacters character)
    {
        // The cache only hits when the character equals the cached entry's m_CharacterName. A
        // character that reaches an entry only through m_ApplicableCharacterTypes always goes to
        // the dictionary, which then stores that entry in the cache again.
        if(m_LastInHandSpecificationOverrideFetched != null && m_LastInHandSpecificationOverrideFetched.m_CharacterName == character)
        {
            return m_LastInHandSpecificationOverrideFetched;
        }

        if (character != GameEnums.eCharacters.NONE && m_SpecificationOverridesDictionnary.ContainsKey(character))
        {
            m_LastInHandSpecificationOverrideFetched = m_SpecificationOverridesDictionnary[character];
            return m_SpecificationOverridesDictionnary[character];
        }
        return null;
    }

    /// <summary>
    /// While the store is open the held object goes to the store layer instead of the character
    /// layer.
    /// </summary>
    private void SetObjectToCharacterLayer(InteractiveObject interactiveObject)
    {
        var visualBehaviourComponent = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if(visualBehaviourComponent != null)
        {
            if(ApplicationServices.Instance.StoreService.IsCurrentlyInStore())
            {
                visualBehaviourComponent.SetLayer(GameConstants.LayerInfo.Layers.STORE_LAYER);
            }

            else
            {
                visualBehaviourComponent.SetLayer(GameConstants.LayerInfo.Layers.CHARACTER_LAYER);
            }

        }
    }

    private void SetObjectToDefaultLayer(InteractiveObject interactiveObject)
    {
        var visualBehaviourComponent = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if(visualBehaviourComponent != null)
        {
            visualBehaviourComponent.SetLayer(GameConstants.LayerInfo.Layers.DEFAULT_LAYER);
        }
    }

    /// <summary>
    /// Answers the visual component's layer query: when it is not highlighting and the object is
    /// held directly or sits on a held stack, it returns the character layer, and otherwise it
    /// returns -1.
    /// </summary>
    private int GetInHandObjectLayer(bool isHighlight)
    {
        if(!isHighlight)
        {
            if(IsAttachedToCharacter())
            {
                return GameConstants.LayerInfo.Layers.CHARACTER_LAYER;
            }
        }
        return -1;
    }

    /// <summary>
    /// An object counts as attached if it is held itself, or if the base of its stack carries an
    /// InHandSpecificationsComponent whose holder is set.
    /// </summary>
    private bool IsAttachedToCharacter()
    {
        if(m_CurrentCharacterHandsManager != null)
        {
            return true;
        }

        var stackable = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        if(stackable != null)
        {
            var stackBase = stackable.GetStackBase(true);
            if(stackBase != null && stackBase.InteractiveObject != null)
            {
                var inHandSpecificationComponent = stackBase.InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
                if(inHandSpecificationComponent != null && inHandSpecificationComponent.CurrentCharacterHandsManager != null)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);
        // The duplicate check below runs only when not executing offline.
        if(!isExecutingOffline) //the strict type check doesn't pass when executing in offline.
        {
            // Collects every character type that any entry claims, both as m_CharacterName and in
            // m_ApplicableCharacterTypes.
            List<GameEnums.eCharacters> charactersList = new List<GameEnums.eCharacters>();
            for (int i=0;i<m_InHandSpecificationOverrides.Count; i++)
            {
                charactersList.Add(m_InHandSpecificationOverrides[i].m_CharacterName);
                charactersList.AddRange(m_InHandSpecificationOverrides[i].m_ApplicableCharacterTypes);
            }

            // Walking backwards, each item is removed and the remainder is searched for it. For
            // example, [CAT, DOG, CAT] logs once for CAT, and three copies of one type log twice.
            for(int i = charactersList.Count - 1; i >= 0; i--)
            {
                GameEnums.eCharacters characterType = charactersList[i];
                charactersList.RemoveAt(i);
                if(charactersList.Contains(characterType))
                {
                    Debug.LogErrorFormat(gameObject, "[In Hand Specification Component] Detected repeated character types {0} in the InHandSpecificationComponent of the object {1}, this will cause visual glitches when the item is dropped onto a character.", characterType.ToString(), m_InteractiveObject.CachedFormattedName);
                }
            }
        }
    }

    /// <summary>
    /// Per-character entry in which each value is paired with an m_Override flag, and the
    /// component's getters use the value only while that flag is set.
    /// </summary>
    [System.Serializable]
    public class InHandSpecificationOverride
    {
        public GameEnums.eCharacters m_CharacterName;
        public List<GameEnums.eCharacters> m_ApplicableCharacterTypes = new List<GameEnums.eCharacters>();
        public bool m_OverrideIsTwoHands;
        public bool m_IsTwoHands;
        public bool m_OverrideTwoHandsAttachToLeftHand;
        public bool m_TwoHandsAttachToLeftHand;
        public bool m_OverrideTwoHandsAttachedBoneOverride;
        public string m_TwoHandsAttachedBoneOverride;
        public bool m_OverrideArmsOpening;
        [Range(0f, 1f)]
        [Tooltip("0 = hands far, 1 = hands near, This float is only used when m_IsTwoHands is true")]
        public float m_ArmsOpening;
        public bool m_OverrideHandsRotation;
        [Range(0f, 1f)]
        [Tooltip("0 = palm point up, 1 = palm point side")]
        public float m_HandsRotation;
        public bool m_OverrideFingersGrasp;
        [Range(0f, 1f)]
        [Tooltip("0 = hands opened, 1 = hands closed")]
        public float m_FingersGrasp;
        public bool m_OverrideRightHandOffset;
        public Transform m_RightHandOffset;
        public bool m_OverrideLeftHandOffset;
        public Transform m_LeftHandOffset;
        public bool m_OverrideOnAnimalOffset;
        public Transform m_OnAnimalOffset;
        public bool m_OverrideCharacterAnimationTrigger;
        public bool m_OverrideUseSpecialHoldObjectLayer;
        public bool m_UseSpecialHoldObjectLayer;
        public bool m_OverrideCharacterAnimationIndexInLayer;
        public List<GameEnums.eCharacterAnimationTriggers> m_CharacterAnimationTrigger = new List<GameEnums.eCharacterAnimationTriggers>();
        public List<float> m_CharacterAnimationIndexInLayer = new List<float>();
    }

    /// <summary>
    /// Read-only data for a single animation float: a key, a fixed value, and a list of candidate
    /// values alongside a flag for using random values.
    /// </summary>
    [System.Serializable]
    public class BlendTreeOverride
    {
        [SerializeField]
        private GameEnums.eCharacterAnimationFloats m_Key;
        [SerializeField]
        private float m_Value;
        [SerializeField]
        private bool m_UseRandomValue;
        [SerializeField]
        private List<float> m_RandomValues = new List<float>();

        public GameEnums.eCharacterAnimationFloats Key
        {
            get { return m_Key; }
        }

        public float Value
        {
            get { return m_Value; }
        }

        public bool UseRandomValue
        {
            get { return m_UseRandomValue; }
        }

        public List<float> RandomValues
        {
            get { return m_RandomValues; }
        }

    }
}
