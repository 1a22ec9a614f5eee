/*
 * Links interactive objects into stacks: each component keeps a parent link, a child list and a
 * map from each of its anchor transforms to the children placed there, and Initialize must build
 * that map before any stacking or saving. IsInteractiveObjectAcceptable screens a candidate
 * (character attachments, visual height, configured stack-size limits, a free anchor) before
 * StackChild parents it to the nearest free anchor. StackChild then propagates fusion and
 * receiving flags, raises callbacks, and refreshes scale, the cached height and the base's merged
 * attribute list. UnStackChild reverses those steps and reparents the object to the current view.
 * Save and Load persist anchor occupancy keyed by anchor index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StackableComponent : BaseInteractiveComponent
{
    #region Variables
    /// <summary>
    /// Key under which Save stores, and Load looks up, the per-anchor hashtable inside the
    /// component's save context.
    /// </summary>
    protected const string STACK_ANCHORS_SAVE_KEY = "STACK_ANCHORS_SAVE_KEY";
    /// <summary>
    /// Attributes that make IsResettable return false when the first child carries any of them.
    /// </summary>
    protected static readonly List<GameEnums.eAttributes> NO_RESTOCK_LIST = new List<GameEnums.eAttributes>
	{
		GameEnums.eAttributes.DOUGH_IN_PIE_TRAY,
		GameEnums.eAttributes.FRUIT_OPEN_PIE_RAW,
		GameEnums.eAttributes.MEAT_OPEN_PIE_RAW,
		GameEnums.eAttributes.FRUIT_CLOSED_PIE_RAW,
		GameEnums.eAttributes.MEAT_CLOSED_PIE_RAW,
	};
    /// <summary>
    /// Raised by StackChild after the child is parented and flags are updated, with the anchor used
    /// and the new child's object.
    /// </summary>
    public Action<Transform, InteractiveObject> m_OnAttached;

    /// <summary>
    /// Raised by UnStackChild with the anchor the child occupied and the detached object; the
    /// anchor is null if the child was not found in any anchor list.
    /// </summary>
    public Action<Transform, InteractiveObject> m_OnDetached;

    /// <summary>
    /// Invoked from OnStackableChanged, which runs for every member of a stack after each attach or
    /// detach.
    /// </summary>
    public Action m_OnStackablesChanged;

    [Header("Stackable Component - Parameters")]
    [SerializeField]
    protected bool m_IsReceivingItemAlsoAffectsChildInteractability = true;

    [SerializeField]
    protected bool m_IsReceivingItemAlsoAffectsChildReceivability = true;

    [SerializeField]
    protected bool m_ResetScaleOnStackableChanges = true;

    [SerializeField]
    protected bool m_IsHighlightable = true;

    [SerializeField]
    protected bool m_IsRestockableComponent;

    [SerializeField]
    protected bool m_IsFusionBase;

    [SerializeField]
    protected bool m_RotateChildToAnchorAngles;

    [SerializeField]
    protected List<Transform> m_Anchors = new List<Transform>();
    [Header("Stackable Component - Grid Space Parameters")]
    [SerializeField]
    protected bool m_UseOwnGridSpaceOnly;
    [SerializeField]
    [Header("Stackable Component - Container Parameters")]
    protected bool m_IsClosableContainer;

    [SerializeField]
    protected bool m_IgnoreChildrenGridspaceIfBase;

    /// <summary>
    /// A value of -1 disables the size limit; IsInteractiveObjectAcceptable applies its stack-size
    /// checks only when the value is above -1.
    /// </summary>
    [SerializeField]
    protected int m_AllowedStackSize = -1;

    /// <summary>
    /// Indexed in parallel with m_Anchors: the collider at index i gives the bounds children on
    /// anchor i are fitted to while this component is receiving items. Missing or null entries skip
    /// fitting.
    /// </summary>
    [SerializeField]
    protected List<BoxCollider> m_ReceivingItemBounds = new List<BoxCollider>();

    /// <summary>
    /// Same anchor-index pairing as m_ReceivingItemBounds, used while this component is not
    /// receiving items.
    /// </summary>
    [SerializeField]
    protected List<BoxCollider> m_NotReceivinItemBounds = new List<BoxCollider>();

    protected StackableComponent m_ParentStackableComponent;

    protected List<StackableComponent> m_ChildStackableComponents = new List<StackableComponent>();

    /// <summary>
    /// Built by InitializeAnchorDictionary with one list per anchor; code that indexes it by anchor
    /// assumes Initialize has already run.
    /// </summary>
    protected Dictionary<Transform, List<StackableComponent>> m_ChildrenByAnchorDictionary = new Dictionary<Transform, List<StackableComponent>>();

    /// <summary>
    /// Mirrors the dictionary keys in m_Anchors order, so loops can visit anchors by index.
    /// </summary>
    protected List<Transform> m_DictKeys = new List<Transform>();

    protected bool m_IsFusedByOthers;

    protected List<StackableComponent> m_TempStackList = new List<StackableComponent>(10); //Can be modified to support more if needed

    /// <summary>
    /// Work queue for GetAllChildrenStackable; it is cleared on each call, so its contents are only
    /// meaningful during that walk.
    /// </summary>
    protected List<StackableComponent> m_TempSearchList = new List<StackableComponent>(100);

    /// <summary>
    /// Visual height of the tallest branch from this object upward, set by UpdateVisualHeightCache.
    /// HeightCheckWithNewObject treats zero as not yet computed.
    /// </summary>
    protected float m_HighestVisualStackHeight;

    /// <summary>
    /// Filled by Load with anchor index mapped to the name saved for that anchor.
    /// </summary>
    protected Dictionary<int, string> m_LoadedStacksDictionary = new Dictionary<int, string>();

    /// <summary>
    /// Own attributes followed by those of every descendant, rebuilt by UpdateStackAttributesList;
    /// only refreshed on the stack base by StackChild and UnStackChild.
    /// </summary>
    protected List<GameEnums.eAttributes> m_StackAttributes = new List<GameEnums.eAttributes>();

    protected BaseTapOpenComponent m_BaseTapOpenComponent;
    #endregion

    #region Properties
    /// <summary>
    /// Returns the live child list, so callers that modify it bypass the anchor dictionary and the
    /// callbacks.
    /// </summary>
    public List<StackableComponent> ChildStackableComponents
    {
        get
        {
            return m_ChildStackableComponents;
        }
    }

    public StackableComponent ParentStackableComponent
    {
        get
        {
            return m_ParentStackableComponent;
        }

        set
        {
            m_ParentStackableComponent = value;
        }
    }

    public bool IsFusedByOthers
    {
        get
        {
            return m_IsFusedByOthers;
        }

        set
        {
            m_IsFusedByOthers = value;
        }
    }

    public bool CanBeFusionBase
    {
        get
        {
            return m_IsFusionBase;
        }
    }

    public bool IgnoreChildrenGridspaceAsBase
    {
        get
        {
            return m_IgnoreChildrenGridspaceIfBase;
        }
    }

    public List<Transform> Anchors
    {
        get
        {
            return m_Anchors;
        }

        set
        {
            m_Anchors = value;
        }
    }

    public BaseTapOpenComponent BaseTapOpenComponent
    {
        get
        {
            return m_BaseTapOpenComponent;
        }

        set
        {
            m_BaseTapOpenComponent = value;
        }
    }

    public bool IsHighlightable
    {
        get
        {
            return m_IsHighlightable;
        }
    }
    public Dictionary<int, string> LoadedStacksDictionary
    {
        get
        {
            return m_LoadedStacksDictionary;
        }
    }

    public bool IsClosableContainer
    {
        get
        {
            return m_IsClosableContainer;
        }
    }

    public bool UseOwnGridSpaceOnly
    {
        get
        {
            return m_UseOwnGridSpaceOnly;
        }
    }

    public List<GameEnums.eAttributes> StackAttributes
    {
        get
        {
            return m_StackAttributes;
        }
    }
    #endregion

    #region Monobehaviours
    /// <summary>
    /// Releases the child lists, anchor map, temp lists, loaded data and callbacks so nothing stays
    /// referenced after destruction; any later call that touches these fields would hit null.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_ChildStackableComponents.Clear();
        m_ChildStackableComponents = null;
        m_DictKeys.Clear();
        m_DictKeys = null;
        m_ChildrenByAnchorDictionary.Clear();
        m_ChildrenByAnchorDictionary = null;
        m_OnAttached = null;
        m_OnDetached = null;
        m_OnStackablesChanged = null;
        m_TempStackList.Clear();
        m_TempStackList = null;
        m_TempSearchList.Clear();
        m_TempSearchList = null;
        m_LoadedStacksDictionary.Clear();
        m_LoadedStacksDictionary = null;
    }
    #endregion
    #region Main
    /// <summary>
    /// Unregisters from restocking, detaches from its parent, then asks each child to start
    /// destruction, passing on a player-initiated flag.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        if (m_IsRestockableComponent)
        {
            TryUnRegisterFromRestockingService();
        }
        if (m_ParentStackableComponent != null)
        {
            m_ParentStackableComponent.UnStackChild(this, true);
        }
        // The loop always reads index 0, so it advances only as children leave
        // m_ChildStackableComponents. ticks caps the passes at the starting child count plus one;
        // with 3 children it runs at most 4 times.
        int count = m_ChildStackableComponents.Count + 1;
        int ticks = 0;
        while (m_ChildStackableComponents.Count > 0 && ticks < count)
        {
            if(this.InteractiveObject.DidPlayerInitiateDestruction)
            {
                m_ChildStackableComponents[0].InteractiveObject.DidPlayerInitiateDestruction = true;
            }
            m_ChildStackableComponents[0].InteractiveObject.StartDestruction();
            ticks++;
        }
    }
    /// <summary>
    /// Detaches this object from its parent and force-detaches all of its children, so neither
    /// fusion locks nor links survive a reset.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        if (m_ParentStackableComponent != null)
        {
            m_ParentStackableComponent.UnStackChild(this, true);
        }
        // Walks backwards because UnStackChild removes from the list being iterated; going forward
        // would skip the element that shifts into the removed slot.
        for (int i = m_ChildStackableComponents.Count - 1; i >= 0; i--)
        {
            UnStackChild(m_ChildStackableComponents[i], true);
        }
    }
    /// <summary>
    /// Refuses reset when the base refuses it or when the first child carries any attribute from
    /// NO_RESTOCK_LIST. Only child index 0 is checked.
    /// </summary>
    public override bool IsResettable()
    {
        if (!base.IsResettable())
        {
            return false;
        }
        if (m_ChildStackableComponents != null && 
            m_ChildStackableComponents.Count > 0 && 
            m_ChildStackableComponents[0] != null &&
            m_ChildStackableComponents[0].InteractiveObject != null &&
            InteractiveObjectHelper.AttributeListIntersectionCheck(m_ChildStackableComponents[0].InteractiveObject.Attributes, NO_RESTOCK_LIST))
        {
            return false;
        }
        return true;
    }
    #endregion
    #region Save
    /// <summary>
    /// Stores one entry per anchor, keyed by the anchor's index as a string, holding the first
    /// child's CachedFormattedName or an empty string. Example: anchors A0 and A1 with a child
    /// named X on A1 save as {"0": "", "1": "X"}.
    /// </summary>
    public override Hashtable Save()
    {
        var context = base.Save();

        if (context == null)
        {
            context = new Hashtable();
        }

        var anchorData = new Hashtable();

        for (int i = 0; i < m_DictKeys.Count; i++)
        {
            if (m_ChildrenByAnchorDictionary[m_DictKeys[i]].Count > 0)
            {
                anchorData.Add(m_Anchors.IndexOf(m_DictKeys[i]).ToString(), m_ChildrenByAnchorDictionary[m_DictKeys[i]][0].InteractiveObject.CachedFormattedName);
            }
            else
            {
                anchorData.Add(m_Anchors.IndexOf(m_DictKeys[i]).ToString(), string.Empty);
            }
        }
        context.Add(STACK_ANCHORS_SAVE_KEY, anchorData);
        return context;
    }
    /// <summary>
    /// Parses each saved anchor-index key back to an int and records the saved name in
    /// m_LoadedStacksDictionary. Dictionary.Add throws if the same index is already present, so
    /// this expects an empty dictionary.
    /// </summary>
    public override void Load(Hashtable content)
    {

        base.Load(content);

        if (content.ContainsKey(STACK_ANCHORS_SAVE_KEY))
        {
            var loadedAnchors = content[STACK_ANCHORS_SAVE_KEY] as Hashtable;

            foreach (string stackIndex in loadedAnchors.Keys)
            {
                m_LoadedStacksDictionary.Add(int.Parse(stackIndex), loadedAnchors[stackIndex].ToString());
            }
        }
    }
    #endregion

    #region BaseInteractiveComponentImplementation
    /// <summary>
    /// Accepts a candidate only if every gate passes, in this order: base checks, the candidate has
    /// a StackableComponent, no character is attached to it, the visual height stays under the
    /// limit, the anchor, base and parent stack-size limits hold, no customized character is
    /// attached here, and a free anchor exists.
    /// </summary>
    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        if (!base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus))
        {
            return false;
        }

        StackableComponent componentToAttach = interactiveObject.GetInteractiveComponent<StackableComponent>();

        if (componentToAttach == null)
        {
            return false;
        }

        // Rejects candidates that already hold a character, whether through an animation-anchor
        // stackable subclass or a separate animation-anchor component.
        if (componentToAttach != null && componentToAttach.InteractiveObject != null)
        {
            CharacterAnimationAnchorStackableComponent animationAnchorStackableComponent = componentToAttach as CharacterAnimationAnchorStackableComponent;

            if (animationAnchorStackableComponent != null)
            {
                if (animationAnchorStackableComponent.HasCharacterAttached == true)
                {
                    return false;
                }
            }

            CharacterAnimationAnchorComponent characterAnimationAnchorComponent = componentToAttach.InteractiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
            if (characterAnimationAnchorComponent != null)
            {
                if (characterAnimationAnchorComponent.Character != null)
                {
                    return false;
                }
            }
        }

        if (!HeightCheckWithNewObject(interactiveObject))
        {
            return false;
        }

        Transform anchor = FindClosestAnchor(interactiveObject.transform.position, interactiveObject);

        // With the base FindClosestAnchor the chosen anchor has no children, so newHeight is just
        // the candidate's stack size. Example: limit 3 and a candidate with a stack of 2 gives 2,
        // which is accepted.
        if (anchor != null && m_AllowedStackSize > -1)
        {
            int newHeight = 0;

            int newStackSize = GetNewStackableStackSize(componentToAttach);

            if (m_ChildrenByAnchorDictionary[anchor].Count <= 0)
            {
                newHeight = newStackSize;
            }
            else
            {
                // GetAllChildrenStackable includes this object itself, so the -1 keeps this level
                // from being counted twice.
                newHeight = GetAllChildrenStackable(false).Count + newStackSize - 1;
            }

            if (newHeight > m_AllowedStackSize)
            {
                return false;
            }
        }

        // Also enforces the base's own limit when this component sits inside a larger stack.
        // Example: base limit 4, base stack of 3 items, and a candidate of size 2 gives 3 - 1 + 2
        // = 4, which is accepted; size 3 would give 5 and be rejected.
        StackableComponent stackBase = GetStackBase(false);

        if (stackBase != this && stackBase.m_AllowedStackSize > -1)
        {
            int newStackSize = GetNewStackableStackSize(componentToAttach);

            int requestedStackSize = stackBase.GetAllItemsInStack(false).Count - 1 + newStackSize;

            if (requestedStackSize > stackBase.m_AllowedStackSize)
            {
                return false;
            }
        }

        // Same calculation against the direct parent's limit, measured over the parent's whole
        // stack.
        if (m_ParentStackableComponent != null && m_ParentStackableComponent.m_AllowedStackSize > -1)
        {
            int newStackSize = GetNewStackableStackSize(componentToAttach);

            int requestedStackSize = m_ParentStackableComponent.GetAllItemsInStack(false).Count - 1 + newStackSize;

            if (requestedStackSize > m_ParentStackableComponent.m_AllowedStackSize)
            {
                return false;
            }
        }

        // Rejects when this object's own customization component has a character attached.
        var customizationTemplate = m_InteractiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
        if (customizationTemplate != null && customizationTemplate.AttachedCharacterComponent != null)
        {
            return false;
        }

        if (HasAvailableAnchor(interactiveObject))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Clears children and rebuilds the anchor map before registering with restocking, because
    /// later stacking, saving and receiving changes index that map by anchor.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_ChildStackableComponents.Clear();
        InitializeAnchorDictionary();

        if (m_IsRestockableComponent)
        {
            TryRegisterToRestockingService();
        }
    }
    #endregion

    #region StackableImplementation
    /// <summary>
    /// Returns the position of the nearest free anchor, or
    /// GameConstants.Common.DEFAULT_VECTOR_3_VALUE when every anchor is occupied.
    /// </summary>
    public Vector3 GetClosestAnchorPosition(Vector3 targetPosition)
    {
        Transform anchor = FindClosestAnchor(targetPosition);

        if (anchor != null)
        {
            return anchor.position;
        }

        return GameConstants.Common.DEFAULT_VECTOR_3_VALUE;
    }

    /// <summary>
    /// Attaches a component that currently has no parent and is not already linked here.
    /// forcedAnchorIndex must be a valid index into m_Anchors; unlike the default
    /// nearest-free-anchor search, it does not check whether the anchor is already occupied.
    /// </summary>
    public virtual bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0f, int forcedAnchorIndex = -1, bool playSFX = true)
    {
        if (m_ParentStackableComponent == newStackableComponent || m_ChildStackableComponents.Contains(newStackableComponent) || newStackableComponent.ParentStackableComponent != null)
        {
            return false;
        }

        Transform anchor = null;

        if (forcedAnchorIndex == -1)
        {
            anchor = FindClosestAnchor(newStackableComponent.InteractiveObject.transform.position, newStackableComponent.InteractiveObject);
        }
        else
        {
            anchor = m_Anchors[forcedAnchorIndex];
        }

        if (anchor == null)
        {
            return false;
        }


        // Links the parent and child lists before transform parenting, so the flag updates and
        // callbacks below already see the child as attached.
        newStackableComponent.ParentStackableComponent = this;
        m_ChildStackableComponents.Add(newStackableComponent);

        newStackableComponent.InteractiveObject.transform.parent = anchor;
        newStackableComponent.InteractiveObject.transform.up = anchor.up;
        m_ChildrenByAnchorDictionary[anchor].Add(newStackableComponent);

        // Fusion passes down only when the pair cannot fuse as two bases. If both are fusion
        // bases, the child stays unlocked and can act as its own fusion base. Otherwise the child
        // is locked whenever this object is itself locked or is a fusion base.
        bool canProcessFusion = m_IsFusionBase && newStackableComponent.m_IsFusionBase;

        if (m_IsFusedByOthers && !canProcessFusion)
        {
            newStackableComponent.m_IsFusedByOthers = true;
        }
        else if (m_IsFusionBase && !canProcessFusion)
        {
            newStackableComponent.m_IsFusedByOthers = true;
        }

        // Fits the child's visual to the receiving bounds paired with the anchor's index, when
        // such a collider is configured.
        int anchorIndex = m_Anchors.IndexOf(anchor);
        if (m_ReceivingItemBounds.Count > anchorIndex && m_ReceivingItemBounds[anchorIndex] != null)
        {
            Bounds anchorReceivingBounds = new Bounds(m_ReceivingItemBounds[anchorIndex].center, m_ReceivingItemBounds[anchorIndex].size);

            VisualBehaviourComponent visual = newStackableComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

            if (visual != null)
            {
                visual.FitToBounds(anchorReceivingBounds);
            }
        }

        // Applies this component's current receiving state to the new child's interactability and
        // receiving flag.
        UpdateChildStackablesVisibility();
        UpdateChildIsReceivingItemFlag();

        if (m_BaseTapOpenComponent != null)
        {
            if (m_BaseTapOpenComponent.AreAttachedObjectHidden)
            {
                newStackableComponent.InteractiveObject.HideAllVisuals();
            }
        }

        if (m_OnAttached != null)
        {
            m_OnAttached(anchor, newStackableComponent.InteractiveObject);
        }

        // Every member of the whole stack gets OnStackableChanged, not just the new child, because
        // the base's in-hand state decides the scale of each non-base item.
        List<StackableComponent> allInGroup = GetAllItemsInStack(false);

        for (int i = 0; i < allInGroup.Count; i++)
        {
            allInGroup[i].OnStackableChanged(m_ResetScaleOnStackableChanges);
        }
        UpdateBase();

        m_ComponentNotifier.Notify(new KeyValuePair<string, object>("ObjectStacked", newStackableComponent.InteractiveObject));

        // Orientation comes either from the anchor or from this object, overriding the up-vector
        // alignment set just after parenting.
        if (m_RotateChildToAnchorAngles)
        {
            newStackableComponent.InteractiveObject.transform.eulerAngles = anchor.transform.eulerAngles;
        }
        else
        {
            newStackableComponent.InteractiveObject.transform.eulerAngles = this.InteractiveObject.transform.eulerAngles;
        }

        if (snapChild)
        {
            // snapChild passes the anchor position for an immediate placement; otherwise
            // MoveToStackableAnchor is called without a target position.
            newStackableComponent.InteractiveObject.MoveToStackableAnchor(this, true, anchor.position);
        }
        else
        {
            newStackableComponent.InteractiveObject.MoveToStackableAnchor(this, false);
        }

        // Rebuilt from the stack base so the merged attribute list covers the whole tree,
        // including the new child.
        GetStackBase(false).UpdateStackAttributesList();
        return true;
    }
    /// <summary>
    /// Detaches a direct child. Fused children are only released when force is true. Returns false
    /// without changes when a reference is null, the target is not this component's child, or a
    /// fused child is not forced.
    /// </summary>
    public virtual bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
    {

        bool unstackValidity = VerifyUnstackChildFunctionValidity(targetStackableComponent);

        if (!unstackValidity)
        {
            return false;
        }

        if (!m_ChildStackableComponents.Contains(targetStackableComponent) ||
            targetStackableComponent.ParentStackableComponent == null ||
            targetStackableComponent.ParentStackableComponent != this ||
            (targetStackableComponent.IsFusedByOthers && !force))
        {
            return false;
        }

        // Unlinks the child before rebuilding the base's attributes, so the rebuilt list no longer
        // includes the detached branch.
        targetStackableComponent.ParentStackableComponent = null;
        m_ChildStackableComponents.Remove(targetStackableComponent);

        GetStackBase(false).UpdateStackAttributesList();

        Transform anchorFormerlyUsed = null;
        // Scans every anchor list rather than stopping at the first match, removing the child
        // wherever it appears and remembering the last anchor it was found on.
        for (int i = 0; i < m_DictKeys.Count; i++)
        {
            if (m_ChildrenByAnchorDictionary[m_DictKeys[i]].Contains(targetStackableComponent))
            {
                m_ChildrenByAnchorDictionary[m_DictKeys[i]].Remove(targetStackableComponent);
                anchorFormerlyUsed = m_DictKeys[i];
            }
        }

        // Reparents to the current view's transform when one exists; otherwise the object stays
        // under the anchor transform even though it is logically detached.
        if (FlowManager.Instance.CurrentView != null)
        {
            targetStackableComponent.InteractiveObject.SetParent(FlowManager.Instance.CurrentView.transform);
        }

        m_ComponentNotifier.Notify(new KeyValuePair<string, object>("ObjectUnstacked", targetStackableComponent.InteractiveObject));
        UpdateBase();

        if (m_OnDetached != null)
        {
            m_OnDetached(anchorFormerlyUsed, targetStackableComponent.InteractiveObject);
        }
        // Refreshes scale for what remains in this stack and, separately, for the detached branch,
        // which is now a stack with its own base.
        List<StackableComponent> allInGroup = GetAllItemsInStack(false);

        for (int i = 0; i < allInGroup.Count; i++)
        {
            allInGroup[i].OnStackableChanged(m_ResetScaleOnStackableChanges);
        }

        List<StackableComponent> newBaseChildStackable = targetStackableComponent.GetAllChildrenStackable(false);
        for (int i = 0; i < newBaseChildStackable.Count; i++)
        {
            newBaseChildStackable[i].OnStackableChanged(m_ResetScaleOnStackableChanges);
        }
        return true;
    }

    /// <summary>
    /// Returns this object if it is an unlocked fusion base. Otherwise, if it is locked, it walks
    /// up parents to the first fusion base that is not itself locked. Returns null when neither
    /// case applies or when the walk ends without a match.
    /// </summary>
    public StackableComponent GetFusionBase()
    {
        if (m_IsFusionBase && !m_IsFusedByOthers)
        {
            return this;
        }
        else
        {
            if (m_IsFusedByOthers && m_ParentStackableComponent != null)
            {
                int paranoiaCounter = 0;
                bool isBaseFound = false;
                StackableComponent stackable = this;

                while (!isBaseFound && paranoiaCounter < GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT && stackable.ParentStackableComponent != null)
                {
                    paranoiaCounter++;
                    stackable = stackable.ParentStackableComponent;

                    if (stackable.CanBeFusionBase && !stackable.IsFusedByOthers)
                    {
                        isBaseFound = true;
                    }
                }

                if (isBaseFound)
                {
                    return stackable;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Walks parent links to the root. With draggableStackOnly, it stops below the first
    /// non-draggable parent, so the result is the top of the draggable section. The iteration limit
    /// keeps a cyclic link from looping forever.
    /// </summary>
    public StackableComponent GetStackBase(bool draggableStackOnly = false)
    {
        int paranoiaCounter = 0;
        StackableComponent stackable = this;

        while (stackable.ParentStackableComponent != null && (!draggableStackOnly || stackable.ParentStackableComponent.InteractiveObject.IsDraggable) && paranoiaCounter < GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT)
        {
            paranoiaCounter++;
            stackable = stackable.ParentStackableComponent;
        }
        return stackable;
    }
    /// <summary>
    /// The returned list is the base's shared temp list, so it is refilled by the base's next
    /// GetAllChildrenStackable call.
    /// </summary>
    public List<StackableComponent> GetAllItemsInStack(bool draggableStackOnly = false)
    {
        return GetStackBase(draggableStackOnly).GetAllChildrenStackable(draggableStackOnly);
    }
    /// <summary>
    /// Breadth-first walk from this object that collects it and all descendants. With
    /// draggableStackOnly, non-draggable children and their subtrees are left out. The result is
    /// this component's reusable m_TempStackList, not a fresh list, so callers must copy it if they
    /// keep it across another call.
    /// </summary>
    public List<StackableComponent> GetAllChildrenStackable(bool draggableStackOnly = false)
    {
        m_TempStackList.Clear();
        m_TempSearchList.Clear();

        m_TempSearchList.Add(this);

        int paranoiaCounter = 0;

        while (m_TempSearchList.Count > 0 && paranoiaCounter < GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT)
        {
            paranoiaCounter++;

            StackableComponent stackable = m_TempSearchList[0];
            if (!m_TempStackList.Contains(stackable))
            {
                m_TempStackList.Add(stackable);
            }
            m_TempSearchList.Remove(stackable);

            for (int i = 0; i < stackable.ChildStackableComponents.Count; i++)
            {

                if (!m_TempSearchList.Contains(stackable.ChildStackableComponents[i]))
                {
                    if (!draggableStackOnly || stackable.m_ChildStackableComponents[i].InteractiveObject.IsDraggable)
                    {
                        m_TempSearchList.Add(stackable.ChildStackableComponents[i]);
                    }
                }
            }
        }
        return m_TempStackList;
    }


    /// <summary>
    /// Reports the parent and only the first child; when asked to detach, it force-unstacks from
    /// the parent and force-unstacks that first child, leaving any other children attached.
    /// </summary>
    public void GetStackableParentAndChild(bool detachFromParentChild, out StackableComponent parentComponent, out StackableComponent childComponent)
    {
        parentComponent = null;
        childComponent = null;

        parentComponent = m_ParentStackableComponent;

        if (m_ChildStackableComponents.Count > 0)
        {
            childComponent = m_ChildStackableComponents[0];
        }
        if (detachFromParentChild)
        {
            if (parentComponent != null)
            {
                parentComponent.UnStackChild(this, true);
            }

            if (childComponent != null)
            {
                this.UnStackChild(childComponent, true);
            }
        }
    }

    public void HideAllAttachedObjects()
    {
        if (m_InteractiveObject != null)
        {
            m_InteractiveObject.HideAllVisuals();
        }
    }

    public void ShowAllAttachedObjects()
    {
        if (m_InteractiveObject != null)
        {
            m_InteractiveObject.ShowAllVisuals();
        }
    }

    /// <summary>
    /// Pre-order traversal: applies the action to this object first, then recursively to each child
    /// subtree in list order.
    /// </summary>
    public void RecursivelyApplyToChildren(Action<InteractiveObject> action)
    {
        action(this.m_InteractiveObject);

        if (ChildStackableComponents != null)
        {
            for (int i = 0; i < ChildStackableComponents.Count; i++)
            {
                ChildStackableComponents[i].RecursivelyApplyToChildren(action);
            }
        }
    }
    #endregion


    #region Stackable_Abstract
    /// <summary>
    /// Override this method to move the stacked item a bit forward for example if the stacked object is wider than its base.
    /// </summary>
    /// <returns>the offset vector to be applied to the item after stacking it.</returns>
    public virtual Vector3 GetModifiedOffset()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Recursively rebuilds each descendant's list first, then appends it, so the base ends up with
    /// its own attributes plus all descendants' attributes, duplicates included.
    /// </summary>
    public void UpdateStackAttributesList()
    {
        m_StackAttributes.Clear();
        m_StackAttributes.AddRange(m_InteractiveObject.Attributes);
        foreach (var stackable in m_ChildStackableComponents)
        {
            stackable.UpdateStackAttributesList();
            m_StackAttributes.AddRange(stackable.StackAttributes);
        }
    }

    /// <summary>
    /// Highlights only when this component is highlightable and GameServices exists;
    /// StopStackableHint clears the same highlight type.
    /// </summary>
    public virtual void PlayStackableHint(InteractiveObject receiverObject, InteractiveObject draggedObject)
    {
        if (m_IsHighlightable && !GameServices.IsInstanceNull)
        {
            GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, receiverObject, InteractiveObjectHighlight.eHighlightType.DEFAULT, true);
        }
    }

    public virtual void StopStackableHint(InteractiveObject receiverObject, InteractiveObject draggedObject)
    {
        if (m_IsHighlightable && !GameServices.IsInstanceNull)
        {
            GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(false, receiverObject, InteractiveObjectHighlight.eHighlightType.DEFAULT, true);
        }
    }
    #endregion
    #region Functionals
    /// <summary>
    /// Recomputes the cached visual height on the stack base, which is where
    /// HeightCheckWithNewObject reads a dragged stack's height.
    /// </summary>
    protected void UpdateBase()
    {
        StackableComponent stackBase = GetStackBase(false);

        if (stackBase != null)
        {
            stackBase.UpdateVisualHeightCache();
        }
    }

    /// <summary>
    /// When the stack base is held by a character's hands, every non-base item is forced to unit
    /// local scale. Otherwise the item returns to its initial scale only if resetScale is set and
    /// its scale is not already one.
    /// </summary>
    protected void OnStackableChanged(bool resetScale = true)
    {
        if (m_OnStackablesChanged != null)
        {
            m_OnStackablesChanged();
        }

        var stacksBase = GetStackBase(false);
        var handsSpecificationsComponent = stacksBase.InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        if (handsSpecificationsComponent != null && handsSpecificationsComponent.CurrentCharacterHandsManager != null)
        {
            if (this != stacksBase)
            {
                this.InteractiveObject.SetLocalScale(Vector3.one);
            }
        }
        else if (resetScale && m_InteractiveObject.transform.localScale != Vector3.one)
        {
            m_InteractiveObject.ResetToInitialScale();
        }
    }

    protected void UpdateVisualHeightCache()
    {
        m_HighestVisualStackHeight = GetVisualStackHeightFromBase();
    }

    /// <summary>
    /// True as soon as any anchor has no children; the candidate object plays no part in the base
    /// check.
    /// </summary>
    protected virtual bool HasAvailableAnchor(InteractiveObject interactiveObject)
    {
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            if (m_ChildrenByAnchorDictionary[m_Anchors[i]].Count <= 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Picks the anchor nearest targetPosition among empty anchors, or among all anchors when
    /// ignoreAttachedItem is set. Ties keep the earlier anchor, and null means no anchor qualified.
    /// </summary>
    protected virtual Transform FindClosestAnchor(Vector3 targetPosition, InteractiveObject interactiveObject = null, bool ignoreAttachedItem = false)
    {
        Transform closestAnchor = null;

        for (int i = 0; i < m_Anchors.Count; i++)
        {
            if (!ignoreAttachedItem && m_ChildrenByAnchorDictionary[m_Anchors[i]].Count > 0)
            {
                continue;
            }

            if (closestAnchor == null)
            {
                closestAnchor = m_Anchors[i];
            }
            else if (Vector3.Distance(m_Anchors[i].position, targetPosition) < Vector3.Distance(closestAnchor.position, targetPosition))
            {
                closestAnchor = m_Anchors[i];
            }
        }

        return closestAnchor;
    }

    /// <summary>
    /// Refits children to the receiving or not-receiving bounds, then pushes the new state to
    /// children's interactability and receiving flags.
    /// </summary>
    protected override void OnReceivingItemStatusChanged()
    {
        base.OnReceivingItemStatusChanged();

        if (m_IsReceivingItem)
        {
            AdjustToReceivingItemsBounds();
        }
        else
        {
            AdjustToNotReceivingItemsBounds();
        }

        UpdateChildStackablesVisibility();
        UpdateChildIsReceivingItemFlag();
    }

    /// <summary>
    /// For each anchor with a paired receiving collider, fits every child on that anchor to the
    /// collider's center and size.
    /// </summary>
    protected void AdjustToReceivingItemsBounds()
    {
        for (int i = 0; i < m_DictKeys.Count; i++)
        {
            List<StackableComponent> stackableComponent = m_ChildrenByAnchorDictionary[m_DictKeys[i]];
            int anchorIndex = m_Anchors.IndexOf(m_DictKeys[i]);

            if (m_ReceivingItemBounds.Count > anchorIndex && m_ReceivingItemBounds[anchorIndex] != null)
            {
                BoxCollider boundingBox = m_ReceivingItemBounds[anchorIndex];

                Bounds anchorReceivingBounds = new Bounds(boundingBox.center, boundingBox.size);

                for (int j = 0; j < stackableComponent.Count; j++)
                {
                    VisualBehaviourComponent visual = stackableComponent[j].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

                    if (visual != null)
                    {
                        visual.FitToBounds(anchorReceivingBounds);
                    }
                }
            }
        }
    }

    protected void AdjustToNotReceivingItemsBounds()
    {
        for (int i = 0; i < m_DictKeys.Count; i++)
        {
            List<StackableComponent> stackableComponent = m_ChildrenByAnchorDictionary[m_DictKeys[i]];
            int anchorIndex = m_Anchors.IndexOf(m_DictKeys[i]);

            if (m_NotReceivinItemBounds.Count > anchorIndex && m_NotReceivinItemBounds[anchorIndex] != null)
            {
                BoxCollider boundingBox = m_NotReceivinItemBounds[anchorIndex];

                Bounds anchorReceivingBounds = new Bounds(boundingBox.center, boundingBox.size);

                for (int j = 0; j < stackableComponent.Count; j++)
                {
                    VisualBehaviourComponent visual = stackableComponent[j].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

                    if (visual != null)
                    {
                        visual.FitToBounds(anchorReceivingBounds);
                    }
                }
            }
        }
    }
    /// <summary>
    /// A candidate with at most one anchor counts as its whole stack, measured from that stack's
    /// base. Example: a single-anchor item sitting in a 3-item stack counts 3. A multi-anchor
    /// candidate counts 2 if it has children and 1 otherwise.
    /// </summary>
    protected int GetNewStackableStackSize(StackableComponent newStackableComponent)
    {
        if (newStackableComponent.Anchors.Count <= 1)
        {
            return newStackableComponent.GetAllItemsInStack(false).Count; ;
        }
        else
        {
            if (newStackableComponent.ChildStackableComponents.Count > 0)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
    }
    #endregion


    /// <summary>
    /// Counts levels, not distance: a leaf returns 1 and each parent returns one more than its
    /// tallest child over all anchors, so a base with one child that itself has a child returns 3.
    /// </summary>
    protected int GetHeightestStackHeightByAnchor()
    {
        int height = 0;

        foreach (KeyValuePair<Transform, List<StackableComponent>> entry in m_ChildrenByAnchorDictionary)
        {
            List<StackableComponent> stackables = entry.Value;

            for (int i = 0; i < stackables.Count; i++)
            {
                int newHeight = stackables[i].GetHeightestStackHeightByAnchor();

                if (newHeight > height)
                {
                    height = newHeight;
                }
            }
        }
        height++;

        return height;
    }

    /// <summary>
    /// Adds this object's initial visual height to the tallest branch above it, taking only the
    /// first child on each anchor. Example: own height 1.0, with anchors leading to branches of 2.0
    /// and 0.5, gives 3.0.
    /// </summary>
    protected float GetVisualStackHeightFromBase()
    {
        float height = 0f;

        for (int i = 0; i < m_DictKeys.Count; i++)
        {
            List<StackableComponent> stackables = m_ChildrenByAnchorDictionary[m_DictKeys[i]];

            if (stackables.Count > 0)
            {
                float newHeight = stackables[0].GetVisualStackHeightFromBase();

                if (newHeight > height)
                {
                    height = newHeight;
                }
            }
        }
        VisualBehaviourComponent visual = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

        if (visual != null)
        {
            if (visual.InitialBoundsData != null)
            {
                Bounds visualBounds = visual.InitialBoundsData.GetBounds(true, false, false);
                height += visualBounds.size.y;
            }
        }

        return height;
    }

    /// <summary>
    /// Despite the name, this sets each direct child's IsInteractable to this component's receiving
    /// state, and only when the matching option is enabled.
    /// </summary>
    protected void UpdateChildStackablesVisibility()
    {
        if (m_IsReceivingItemAlsoAffectsChildInteractability)
        {
            for (int i = 0; i < m_DictKeys.Count; i++)
            {
                List<StackableComponent> stackables = m_ChildrenByAnchorDictionary[m_DictKeys[i]];

                for (int j = 0; j < stackables.Count; j++)
                {
                    stackables[j].InteractiveObject.IsInteractable = m_IsReceivingItem;
                }
            }
        }
    }

    /// <summary>
    /// Pushes this component's receiving state to each direct child's components when child
    /// receivability is linked.
    /// </summary>
    protected void UpdateChildIsReceivingItemFlag()
    {
        if (m_IsReceivingItemAlsoAffectsChildReceivability)
        {
            for (int i = 0; i < m_DictKeys.Count; i++)
            {
                List<StackableComponent> stackables = m_ChildrenByAnchorDictionary[m_DictKeys[i]];

                for (int j = 0; j < stackables.Count; j++)
                {
                    stackables[j].InteractiveObject.SetComponentIsReceivingItemFlag(m_IsReceivingItem);
                }
            }
        }
    }

    /// <summary>
    /// Sums initial visual heights from this object down through every parent to the root, giving
    /// how high this level sits in the stack.
    /// </summary>
    protected float GetStackHeightAtThisLevel()
    {
        float height = 0f;

        StackableComponent stackable = this;
        int paranoiaCount = 0;
        while (stackable != null && paranoiaCount <= GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT)
        {
            paranoiaCount++;
            VisualBehaviourComponent visual = stackable.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

            if (visual != null)
            {
                Bounds visualBounds = visual.InitialBoundsData.GetBounds(true, false, false);
                height += visualBounds.size.y;
            }
            stackable = stackable.ParentStackableComponent;
        }

        return height;

    }

    /// <summary>
    /// Rejects a candidate whose cached stack height would bring the total to 4 world units or
    /// more. Example: levels 1.5 + 1.0 = 2.5 with a candidate of 1.2 gives 3.7, which is accepted;
    /// a candidate of 1.6 gives 4.1, which is rejected.
    /// </summary>
    protected virtual bool HeightCheckWithNewObject(InteractiveObject interactiveObject)
    {
        bool isHeightCheckValid;

        float currentObjectHeight = GetStackHeightAtThisLevel();

        float newObjectHeight = 0f;

        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

        if (stackableComponent != null)
        {
            // Zero means the cache was never filled, so a genuinely zero-height candidate is
            // recomputed on every check.
            if (stackableComponent.m_HighestVisualStackHeight == 0)
            {
                stackableComponent.UpdateVisualHeightCache();
            }

            newObjectHeight = stackableComponent.m_HighestVisualStackHeight;
        }

        isHeightCheckValid = currentObjectHeight + newObjectHeight < 4f;
        return isHeightCheckValid;
    }

    /// <summary>
    /// Registers with the restocking service under the id of the room containing this object's
    /// position. GameServices, the house service and a containing room must all be available.
    /// </summary>
    protected void TryRegisterToRestockingService()
    {
        if (m_IsRestockableComponent)
        {
            Room roomContainingInteractiveObject = GameServices.Instance.HouseService.GetRoomContainingPosition(m_InteractiveObject.transform.position);
            GameServices.Instance.RestockingService.RegisterRestockableReceiverComponent(this, roomContainingInteractiveObject.RoomData.RoomId);
        }
    }

    /// <summary>
    /// Unregisters using the room found at the current position, so the object must still be in the
    /// room it registered in.
    /// </summary>
    protected void TryUnRegisterFromRestockingService()
    {
        if (m_IsRestockableComponent)
        {
            Room roomContainingInteractiveObject = GameServices.Instance.HouseService.GetRoomContainingPosition(m_InteractiveObject.transform.position);
            GameServices.Instance.RestockingService.UnRegisterRestockableReceiverComponent(this, roomContainingInteractiveObject.RoomData.RoomId);
        }
    }
    /// <summary>
    /// Adds the stackable anchors to a dictionary and a key list to optimize frame.
    /// </summary>
    protected void InitializeAnchorDictionary()
    {
        // Dictionary.Add throws on a repeated key, so every entry in m_Anchors must be a distinct
        // transform.
        m_ChildrenByAnchorDictionary.Clear();
        m_DictKeys.Clear();
        for (int i = 0; i < m_Anchors.Count; i++)
        {
            List<StackableComponent> nullValue = new List<StackableComponent>();
            m_ChildrenByAnchorDictionary.Add(m_Anchors[i], nullValue);
            //This adds the keys to a list so we can access them without garbage.
            m_DictKeys.Add(m_Anchors[i]);
        }
    }

    /// <summary>
    /// Returns false at the first missing reference: the target, either interactive object, the
    /// child list, a null child, or a null anchor list.
    /// </summary>
    private bool VerifyUnstackChildFunctionValidity(StackableComponent targetStackableComponent, bool force = false)
    {
        bool isValid = true;
        string failedReason = "Unstack child failed on object " + this.m_InteractiveObject + ": ";
        if (targetStackableComponent == null)
        {
            failedReason += "target stackable component is null, ";
            isValid = false;
        }
        else if (targetStackableComponent.InteractiveObject == null)
        {
            failedReason += "target stackable component's interactive object is null, ";
            isValid = false;
        }
        else if (this.m_InteractiveObject == null)
        {
            failedReason += "the object's own interactive object is null, ";
            isValid = false;
        }
        else if (m_ChildStackableComponents == null)
        {
            failedReason += "child stackable component is null, ";
            isValid = false;
        }
        else if (m_ChildrenByAnchorDictionary == null)
        {
            failedReason += "children by anchor dictionary is null, ";
            isValid = false;
        }

        if (isValid)
        {
            for (int i = 0; i < m_ChildStackableComponents.Count; i++)
            {
                if (m_ChildStackableComponents[i] == null)
                {
                    failedReason += "one of the children in the child stackable component is null, ";
                    isValid = false;
                    break;
                }
            }
        }

        if (isValid)
        {
            foreach (var pair in m_ChildrenByAnchorDictionary)
            {
                if (pair.Value == null)
                {
                    failedReason += "one of the children in the children by anchor dictionary is null, ";
                    isValid = false;
                    break;
                }
            }
        }

        return isValid;
    }

    #region Integrity checks
    /// <summary>
    /// Logs an error when inclusion or exclusion lists are set but there are no anchors, because
    /// such a component could filter items yet never accept one.
    /// </summary>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        if (m_AttributeInclusionList.Count > 0 || m_AttributeExclusionList.Count > 0)
        {
            if (m_Anchors.Count <= 0)
            {
                Debug.LogErrorFormat("[Stackable Error] The stackable component {0} of {1} does not have any anchors buy has non-empty inclusion / exclusion lists, it needs at least one.", this.name, GetDebugParentName());
            }
        }
    }
    #endregion

    /// <summary>
    /// Draws receiving bounds in translucent cyan and not-receiving bounds in translucent magenta,
    /// at each collider's world center using its local size.
    /// </summary>
    protected void OnDrawGizmos()
    {
        Color boundsColor = Color.cyan;
        boundsColor.a = 0.3f;

        Gizmos.color = boundsColor;

        for (int i = 0; i < m_ReceivingItemBounds.Count; i++)
        {
            if (m_ReceivingItemBounds[i] != null)
            {
                Gizmos.DrawCube(m_ReceivingItemBounds[i].bounds.center, m_ReceivingItemBounds[i].size);
            }
        }

        boundsColor = Color.magenta;
        boundsColor.a = 0.3f;

        Gizmos.color = boundsColor;

        for (int i = 0; i < m_NotReceivinItemBounds.Count; i++)
        {
            if (m_NotReceivinItemBounds[i] != null)
            {
                Gizmos.DrawCube(m_NotReceivinItemBounds[i].bounds.center, m_NotReceivinItemBounds[i].size);
            }
        }
    }
}
