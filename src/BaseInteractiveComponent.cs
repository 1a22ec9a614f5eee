using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base class for each component that we attach to the GameObject of the interactive object. Eg: pickup component etc.
/// </summary>
public class BaseInteractiveComponent : MonoBehaviour
{
    /// <summary>
    ///  Notifier Factory 
    /// </summary>
    public static BaseComponentNotifierFactory ComponentNotiferFactory = new BaseComponentNotifierFactory();

    /// <summary>
    /// The interactive object that this component lives inside
    /// </summary>
    protected InteractiveObject m_InteractiveObject;

    /// <summary>
    /// Notifier that the interactive component utlizes for comms with other interactive components
    /// </summary>
    protected BaseComponentNotifier m_ComponentNotifier;

    /// <summary>
    /// The name of the object the interactive component is attached to. This is cached locally so we can call this even after the object game
    /// object is destroyed
    /// </summary>
    protected string m_CachedName;

    /// <summary>
    /// Any attribute in this list is compatible with this interactive component
    /// </summary>
    [SerializeField][Header("Core Components")] protected List<GameEnums.eAttributes> m_AttributeInclusionList = new List<GameEnums.eAttributes>();
    [SerializeField] protected List<GameEnums.eAttributes> m_AttributeExclusionList = new List<GameEnums.eAttributes>();

    /// <summary>
    /// This boolean can be used to determine if an interactive object should be able to interact
    /// with this iteractive component; it's becoming more and more useful. A good example is purchasable items
    /// we don't want to be able to put items on top of a purchasable item, so we set the surface component to have
    /// m_IsReceivingItem = false.
    /// Before, it was only used in IsInteractiveObjectAcceptable, but it has been added to help clean up some logic.
    /// </summary>
    protected bool m_IsReceivingItem = true;

    #region Properties

    /// <summary>
    /// Interactive object
    /// </summary>
    public InteractiveObject InteractiveObject
    {
        get { return m_InteractiveObject; }
    }

    /// <summary>
    /// Is receiving any item
    /// </summary>
    public virtual bool IsReceivingItems
    {
        get { return m_IsReceivingItem; }
        set
        {
            // The old value is captured before assignment so OnReceivingItemStatusChanged fires
            // only on an actual change; setting the same value twice raises no notification.
            var previousValue = m_IsReceivingItem;
            m_IsReceivingItem = value;
            if (previousValue != value)
            {
                // The hook runs after the new value is stored, so an override reading
                // m_IsReceivingItem sees the new state.
                OnReceivingItemStatusChanged();
            }
        }
    }

    /// <summary>
    /// Cached name of game object attached.
    /// </summary>
    public string CachedName
    {
        get
        {
            // The name is read from the game object once and kept, so later calls keep working
            // after the game object is destroyed. A later rename of the game object is not
            // reflected.
            if (m_CachedName == null)
            {
                m_CachedName = gameObject.name;
            }

            return m_CachedName;
        }
    }

    /// <summary>
    /// Any attribute in this list is compatible with this interactive component
    /// </summary>
    public List<GameEnums.eAttributes> AttributeInclusionList
    {
        get { return m_AttributeInclusionList; }
    }

    /// <summary>
    /// Any attribute in this list is forbiden by this component
    /// </summary>
    public List<GameEnums.eAttributes> AttributeExclusionList
    {
        get { return m_AttributeExclusionList; }
    }

    #endregion

    #region Engine functions

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    #endregion

    #region Object communication

    /// <summary>
    /// Load given interactive objects's dictionary attribute
    /// </summary>
    /// <param name="content">Save Dictionary</param>
    public virtual void Load(Hashtable content)
    {
    }

    /// <summary>
    /// Save interactive objects's dictionary attribute
    /// </summary>
    /// <returns>Dictionary</returns>
    public virtual Hashtable Save()
    {
        // The base component has nothing to save and returns null, so callers that gather
        // component saves must allow a null result.
        return null;
    }

    /// <summary>
    /// Interactive component is initialized with the reference for its interactive object.
    /// In this method we also initialize the component notifier. If you override, be sure to first call the base.
    /// </summary>
    /// <param name="interactiveObject">The interactive object that the component lives inside of</param>
    public virtual void Initialize(InteractiveObject interactiveObject)
    {
        // Re-initializing with the same object is allowed silently; only a different object is
        // logged. Either way the reference is replaced and a new notifier is created.
        if (m_InteractiveObject != null && m_InteractiveObject != interactiveObject)
        {
            Debug.LogErrorFormat(
                "[Interactive Component] Interactive Component {0} of object {1} is initialized twice, second time with {2}.",
                CachedName, m_InteractiveObject.CachedName, interactiveObject.CachedName);
        }

        m_InteractiveObject = interactiveObject;
        // The notifier is created per Initialize call through the shared static factory, so
        // RegisterToNotifier and UnregisterFromNotifier need Initialize to have run first.
        m_ComponentNotifier = ComponentNotiferFactory.CreateNotifier(this);
    }

    /// <summary>
    /// Similar to Initialize, but will be called after all interactive objects are initialized.
    /// </summary>
    public virtual void InitializeDependencies()
    {
    }

    /// <summary>
    /// Allows the component to pickup custom parameters passed to the interactive object on creation.  By default this will be called right after Initialize,
    /// so it reflects what it says on the tin (setup w/ custom parameters). Must be called if an interactive object is spawned with custom parameters.
    /// NOTE: *THE PARAMETERS DICTIONARY MAY BE NULL* so be sure to check before doing anything.
    /// </summary>
    /// <param name="parameters"></param>
    public virtual void LoadCustomParameters(Dictionary<string, object> parameters)
    {
    }

    /// <summary>
    /// Allows components to pass custom parameters as data through to other interactive objects in *some situations*.  One good example of this
    /// is passing carried portions from a peeler up to a new trim that the peeler was placed on top of.  This will be automatically include other data
    /// already in the dictionary being adding to (like carried portions) if those exist.  Not every interactive object always needs to add data to this
    /// so be sure you do not need to for your object type.
    /// </summary>
    /// <param name="previousData"></param>
    public virtual void AddCustomParametersToPassToDictionary(Dictionary<string, object> previousData)
    {
    }

    /// <summary>
    /// Whether this interactive component can accept a given interactive object. Also accepts optional bool to ignore
    /// receiving item status.
    /// </summary>
    public virtual bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject,
        bool ignoreReceivingItemStatus = false)
    {
        // We are not accepting dropping this object into us, so there's no point going any further
        if (!m_IsReceivingItem && !ignoreReceivingItemStatus)
        {
            return false;
        }

        // The attribute checks run only once the object is known to be receiving, or when the
        // caller chose to ignore that.
        if (ObjectAttributesValidityCheck(interactiveObject))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Called when drag operation begins on this component
    /// </summary>
    public virtual void OnDragBegin()
    {
    }

    public virtual void OnDragMoved() {}

    /// <summary>
    /// Called when drag operation terminates on this component
    /// </summary>
    public virtual void OnDragEnd()
    {
    }

    /// <summary>
    /// Called when touch is cancelled (exclusivity yield mostly)
    /// </summary>
    public virtual void OnTouchCancelled()
    {
    }

    /// <summary>
    /// Interactive component is inside a pre-destruction private process. This usually means that a corutine is starter.
    /// At the end of the coroutine the StartDestruction must be called again. This mechanism is used to take into account
    /// the gameplay destruction wait time for ingredients without creating a coupling between the gameplay system and the
    /// presentation system. When the presentation is destructed we call OnPreDestruction for main interactive component
    /// then for all sub-components recursively. After this process is finished (note that they are done in parallel) we
    /// then call the actual destruction process of the interative component.
    /// </summary>
    public virtual void StartPreDestruction(bool detachGameplayDependencies = false)
    {
    }

    /// <summary>
    /// This method lets the interactive component know that it should start the destruction process. The idea behind this
    /// process is so that components have a chance to drop any givenus component references they may have. This method
    /// is also called (as the first thing) by InteractiveObject.Restore to ensure references are dropped for everything
    /// the InteractiveObject contains. By default calling restore will also call this method on all components including
    /// visuals and other derived classes. The detachGameplayDependencies by default is false so that we can use an early
    /// initiation of the destruction process when we wait some time when destroying an object. This way we can detach
    /// gameplay critical dependencies early.
    /// </summary>
    public virtual void StartDestruction(bool detachGameplayDependencies = false)
    {
        // The error is logged only when the component was initialized but its notifier is already
        // gone, for example when StartDestruction runs twice; a component that was never
        // initialized passes silently.
        if (m_ComponentNotifier == null && m_InteractiveObject != null)
        {
            Debug.LogErrorFormat("[Notifier Destruction] Object {0} has null component notifier, cannot destroy.",
                m_InteractiveObject.CachedName);
        }

        if (m_ComponentNotifier != null)
        {
            // The notifier is cleaned up and then dropped, so a second StartDestruction call does
            // not clean it up again.
            m_ComponentNotifier.CleanUp();
            m_ComponentNotifier = null;
        }
    }
    #endregion

    #region Stateful methods

    /// <summary>
    /// Every ingredient can have states and in order to know if we can change states we call this method to ask.
    /// </summary>
    /// <returns>True if this state is allowed to reset</returns>
    public virtual bool IsResettable()
    {
        // The base component always allows a reset; derived components narrow this.
        return true;
    }

    /// <summary>
    /// Ingredient is to be reset back to default state
    /// </summary>
    public virtual void Reset()
    {
        // A non-resettable reset is only logged, not blocked; overrides that call the base still
        // go on with their own reset. The log reads m_InteractiveObject.CachedName, so it needs
        // Initialize to have run.
        if (!IsResettable())
        {
            Debug.LogErrorFormat(
                "[Interactive Component] Interactive component {0} of object {1} is not resettable at the moment, but reset is called on it.",
                CachedName, m_InteractiveObject.CachedName);
        }
    }
    #endregion

    #region Gameplay functions

    /// <summary>
    /// Called when the interactive object this component lives on is placed on a surface.
    /// </summary>
    public virtual void MoveToSurface(SurfaceComponent surface)
    {
    }

    /// <summary>
    /// Called AFTER the interactive object this component lives on is placed on a surface.
    /// </summary>
    /// <param name="surface"></param>
    public virtual void OnMovedToSurface(SurfaceComponent surface)
    {
    }

    /// <summary>
    /// Called when the interactive object this component lives on is placed on a stackable anchor.
    /// </summary>
    /// <param name="stackableComponent"></param>
    public virtual void MovedToStackableAnchor(StackableComponent stackableComponent)
    {
    }

    /// <summary>
    /// Called when the interactive object this component lives on is placed on a character hand
    /// </summary>
    public virtual void MovedToCharacterHand(CharacterComponent characterComponent)
    {
    }

    /// <summary>
    /// Called when the interactive object this component lives on is released from a character hand
    /// </summary>
    public virtual void RemovedFromCharacterHand()
    {
    }

    /// <summary>
    /// Called when the interactive object this component lives on is placed on an animation anchor
    /// </summary>
    public virtual void MoveToAnimationAnchor(CharacterAnimationAnchorComponent animationAnchorComponent)
    {
    }

    public virtual bool CanMoveToPosition(Vector3 newDestination)
    {
        // The base component places no limits on movement; derived components can veto a
        // destination.
        return true;
    }

    public virtual bool RegisterToNotifier(object id, Action<BaseComponentNotifier, Dictionary<string, object>> callback)
    {
        // This dereferences the notifier directly, so calling it before Initialize or after
        // StartDestruction has cleared the notifier throws.
        return m_ComponentNotifier.RegisterReceiverCallback(id, callback);
    }

    public virtual bool UnregisterFromNotifier(object id,
        Action<BaseComponentNotifier, Dictionary<string, object>> callback)
    {
        return m_ComponentNotifier.RemoveRegisteredCallback(id, callback);
    }

    public virtual void SetCutomHighLight(bool isHighLight,
        GameEnums.eVisualHighlightType highlightType = GameEnums.eVisualHighlightType.NONE)
    {
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Used for generating readable output for debugging
    /// </summary>
    /// <returns></returns>
    protected virtual string GetDebugParentName()
    {
        // The name falls back from the interactive object to the transform parent, and is an empty
        // string when neither exists, so debug output never gets a null name.
        var name = string.Empty;
        if (m_InteractiveObject != null)
        {
            name = m_InteractiveObject.CachedName;
        }
        else if (transform.parent != null)
        {
            name = transform.parent.name;
        }

        return name;
    }

    protected virtual void OnReceivingItemStatusChanged()
    {
    }

    /// <summary>
    /// Exclusion wins over inclusion: an object with any excluded attribute is rejected even if
    /// another of its attributes is included. For attributes [A, B] with B excluded and A included,
    /// the result is false. An object with no attributes, or with none in the inclusion list, is
    /// also rejected, so an empty inclusion list accepts nothing.
    /// </summary>
    protected virtual bool ObjectAttributesValidityCheck(InteractiveObject interactiveObject)
    {
        // Check to see if the object is inside of the exclusion list & has any disqualifying converstions
        for (var i = 0; i < interactiveObject.Attributes.Count; i++)
        {
            var attribute = interactiveObject.Attributes[i];

            // Matching is delegated to InteractiveObjectHelper.IsAttributeContainedInList rather
            // than a plain list lookup.
            if (InteractiveObjectHelper.IsAttributeContainedInList(m_AttributeExclusionList, attribute))
            {
                return false;
            }
        }

        // Check to see if the object is inside of the inclusion list & has any satisfying conversions
        for (var i = 0; i < interactiveObject.Attributes.Count; i++)
        {
            var attribute = interactiveObject.Attributes[i];

            if (InteractiveObjectHelper.IsAttributeContainedInList(m_AttributeInclusionList, attribute))
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region Initialization integrity checks

    /// <summary>
    /// Performs assert checks about how this component was setup. Specifically it ensures that the
    /// component has an interactive object reference in its hierarchy
    /// </summary>
    private void InteractiveObjectCheck()
    {
        // The check is skipped when no FlowManager instance exists, matching the early return in
        // InitializationIntegrityCheck.
        if (!FlowManager.IsInstanceNull && m_InteractiveObject == null)
        {
            Debug.LogErrorFormat(gameObject,
                "[Interactive Component Error] Component {0} of {1} does not have a interactive object reference.",
                name, GetDebugParentName());
        }
    }

    /// <summary>
    /// Performs integrity tests for this component on the first frame. This is sometimes called by child classes
    /// to ensure some dependency or root cause or something was not met.
    /// The test coroutine is only run once per scene load.
    /// </summary>
    public virtual void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        // Begin only if playing
        if (!isExecutingOffline)
        {
            //Don't run checks if this is run in a climate test
            if (FlowManager.IsInstanceNull)
            {
                // Without a FlowManager instance no delayed check is scheduled at all.
                return;
            }

            // Begin checks after 1 frame
            DelayCall.ByOneFrame(() =>
            {
                // The callback runs a frame later, when the component may already be destroyed;
                // Unity's overloaded null check on this catches that case before the check touches
                // the component.
                if (this != null)
                {
                    InteractiveObjectCheck();
                }
            });
        }

        // Cache object references to be safe
        if (isExecutingOffline)
        {
            // Offline there is no Initialize call, so the reference is looked up in the parent
            // hierarchy instead; GetComponentInParent also searches this game object itself and
            // may find nothing.
            m_InteractiveObject = GetComponentInParent<InteractiveObject>();
        }
    }
    #endregion
}
