/*
 * Routes gameplay notifications from interactive components into short-lived event interactions
 * and keeps those interactions running. Init registers ProcessNotification with the component
 * notifier factory, fills a pool of ten EventWrapper objects and initializes the three solvers;
 * while a floor is loading, notifications are only queued, and TryResumeProcessNotifications later
 * replays them once the spawn buffer drains. Each notification runs through an ordered chain of
 * handlers, where the first one that reports success ends the chain; handlers either ask a solver
 * for new interactions and wrap each in a pooled EventWrapper, or broadcast the data to every
 * active wrapper. Wrappers are ticked from Update and go back to the pool when they report
 * completion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This service's main goal is to ease the process adding game events. When a <see cref="BaseEventInteraction"/> is triggered, it creates an event with the structure of a state machine that has three states:
///     -Started: Where the event can acquire new components and can update its logic.
///     -Stopped: Where all the components are released, and gives the event a chance to prepare for simulations
///     -CleanUp: Where all elements are unsubscribed from service, clear lists, and all references are reseted for the possibility to revive.
/// </summary>
public class EventService : MonoBehaviour
{
    /// <summary>
    /// Number of wrappers created up front by PopulateEventWrapperPool and the initial capacity of
    /// the floor-loading queue; neither is a hard limit.
    /// </summary>
    private const int DEFAULT_POOL_SIZE = 10;

    /// <summary>
    /// One notification queued while m_IsLoadingFloor is true, held until OnFloorLoadCompleted
    /// replays it through ProcessNotification.
    /// </summary>
    public class FloorLoadingEventNotification
    {
        public BaseComponentNotifier m_BaseComponentNotifier;
        /// <summary>
        /// Holds the dictionary the notifier passed in, not a copy of it, so the replay sees that
        /// same object.
        /// </summary>
        public Dictionary<string, object> m_Parameters;

        public FloorLoadingEventNotification(BaseComponentNotifier baseComponentNotifier, Dictionary<string, object> parameters)
        {
            m_BaseComponentNotifier = baseComponentNotifier;
            m_Parameters = parameters;
        }
    }

    /// <summary>
    /// Fallback name handed to CharacterReactionData when a transformation notification carries no
    /// created-object name.
    /// </summary>
    private const string NONE_ID = "NONE";
    /// <summary>
    /// Upper bound on HandleOnLoadingDone calls before the floor is treated as loaded even though
    /// the spawn buffer still has entries.
    /// </summary>
    private const int MAX_CALL_COUNTS = 30;

    [Header("Event Service - Components")]
    [SerializeField]
    private BasicEventSolver m_BasicEventSolver = null;
    [SerializeField]
    private CharacterEventSolver m_CharacterEventSolver = null;
    [SerializeField]
    private ItemsEventSolver m_ItemsEventSolver = null;

    /// <summary>
    /// Idle wrappers waiting for reuse; GetAvailableEventWrapper takes from the front and
    /// OnEventWrapperCompleted appends to the back, so the pool can end up larger than
    /// DEFAULT_POOL_SIZE.
    /// </summary>
    private List<EventWrapper> m_EventWrapperPool = new List<EventWrapper>();
    /// <summary>
    /// Wrappers whose events are currently running. Every loop over this list walks backwards and
    /// re-checks the index, because a wrapper may complete, and be removed, inside the call made on
    /// it.
    /// </summary>
    private List<EventWrapper> m_ActiveEventWrappers = new List<EventWrapper>();
    /// <summary>
    /// Reused result list for EventsContainingCharacter, so that query does not allocate a new list
    /// on each call.
    /// </summary>
    private List<BaseEventInteraction> m_TempEventInteractions = new List<BaseEventInteraction>();
    /// <summary>
    /// Starts as true, so every notification is queued until the first floor load has finished.
    /// </summary>
    private bool m_IsLoadingFloor = true;
    private List<FloorLoadingEventNotification> m_FloorLoadingEventNotifications = new List<FloorLoadingEventNotification>(DEFAULT_POOL_SIZE);
    /// <summary>
    /// Counts HandleOnLoadingDone callbacks in the current wait; it is reset to 0 once loading
    /// finishes.
    /// </summary>
    private int m_CallCounter = 0;
    /// <summary>
    /// Parameter keys that describe a change in what a character holds, checked in this order by
    /// ProcessHandsStatusChanged.
    /// </summary>
    private static List<string> m_HandsStatusKeys;

    public bool IsLoadingFloor { get { return m_IsLoadingFloor; } set { m_IsLoadingFloor = value; } }

    /// <summary>
    /// Optional first step of ProcessNotification; when it returns true, no other handler sees the
    /// notification.
    /// </summary>
    private Func<BaseComponentNotifier, Dictionary<string, object>, bool> m_NotificationInterceptor;
    public event Func<BaseComponentNotifier, Dictionary<string, object>, bool> OnProcessNotificationInterceptor
    {
        // Removing before adding keeps any one delegate from being registered twice. With several
        // subscribers, the multicast call returns only the last delegate's result, and that result
        // alone decides whether the notification is consumed.
        add
        {
            m_NotificationInterceptor -= value;
            m_NotificationInterceptor += value;
        }
        remove
        {
            m_NotificationInterceptor -= value;
        }
    }

    /// <summary>
    /// Fills the hands-status key list once per type. The order matters, because
    /// ProcessHandsStatusChanged stops at the first key it finds in a notification.
    /// </summary>
    static EventService()
    {
        List<string> handsStatusKeys = new List<string>();
        handsStatusKeys.Add("CharacterHandsLeftAdded");
        handsStatusKeys.Add("CharacterHandsLeftRemoved");
        handsStatusKeys.Add("CharacterHandsRightAdded");
        handsStatusKeys.Add("CharacterHandsRightRemoved");
        handsStatusKeys.Add("CharacterHandsBothAdded");
        handsStatusKeys.Add("CharacterHandsBothRemoved");

        m_HandsStatusKeys = handsStatusKeys;
    }

    /// <summary>
    /// Drops wrappers that lost their event before ticking the rest, so UpdateEvent is never called
    /// on a wrapper with no event.
    /// </summary>
    private void Update()
    {
        ValidateActiveEventWrapperValidity();
        for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
        {
            if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
            m_ActiveEventWrappers[i].UpdateEvent();
        }
    }

    /// <summary>
    /// Releases wrappers and unregisters the notify callback, so the factory holds no callback into
    /// a destroyed service.
    /// </summary>
    private void OnDestroy()
    {
        CleanUp();
    }

    private void OnDrawGizmos()
    {
        for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
        {
            if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
            m_ActiveEventWrappers[i].DrawGizmos();
        }
    }

    /// <summary>
    /// This method passes the process notification function to be able to process buffered notifications.
    /// </summary>
    public void Init()
    {
        // From here on, component notifications arrive through ProcessNotification. Until a floor
        // load completes, they are only queued.
        BaseInteractiveComponent.ComponentNotiferFactory.SetNotifyCallback(ProcessNotification);
        PopulateEventWrapperPool();
        m_BasicEventSolver.Initialize();
        m_CharacterEventSolver.Initialize();
        m_ItemsEventSolver.Initialize();
    }

    /// <summary>
    /// All references are released and events are unsubscribed to make sure any initiated events are stopped and cleaned up.
    /// </summary>
    public void CleanUp()
    {
        // Active wrappers are cleaned up and discarded, not returned to the pool, and the pool is
        // emptied as well, so a later Init rebuilds it from scratch.
        if (m_TempEventInteractions != null)
        {
            m_TempEventInteractions.Clear();
            m_TempEventInteractions = null;
        }

        for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
        {
            if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
            m_ActiveEventWrappers[i].CleanUp();
        }
        m_ActiveEventWrappers.Clear();

        for (int i = 0; i < m_EventWrapperPool.Count; i++)
        {
            m_EventWrapperPool[i].CleanUp();
        }
        m_EventWrapperPool.Clear();
        m_BasicEventSolver.CleanUp();
        // Clearing the callback stops the factory from calling into this service after cleanup.
        BaseInteractiveComponent.ComponentNotiferFactory.SetNotifyCallback(null);
    }

    public void TryResumeProcessNotifications()
    {
        // Starts the wait for the end of floor loading. HandleOnLoadingDone is then called with
        // the drag and spawn buffers until it unregisters itself.
        GameServices.Instance.InteractionManagerService.RegisterToDragBufferStatusNotification(HandleOnLoadingDone);
    }

    /// <summary>
    /// This method gets called when any notification from the main components of the game occur (the only user of this method is <see cref="BaseInteractiveComponent"/>).
    /// This is where the parameters to create new events or provide the necesary components and notifications to unrelated events are processed.
    /// </summary>
    /// <param name="baseComponentNotifier">Notifier.</param>
    /// <param name="parameters">Parameters.</param>
    public void ProcessNotification(BaseComponentNotifier baseComponentNotifier, Dictionary<string, object> parameters)
    {
        // Queued notifications are replayed in arrival order by OnFloorLoadCompleted, which clears
        // this flag before the replay so they are not queued a second time.
        if(m_IsLoadingFloor)
        {
            m_FloorLoadingEventNotifications.Add(new FloorLoadingEventNotification(baseComponentNotifier, parameters));
            return;
        }

        // May be null when the notifier is of another type. The broadcast handlers below accept
        // this value but act only on the parameters.
        BaseBDHComponentNotifier componentNotifier = baseComponentNotifier as BaseBDHComponentNotifier;

        if (m_NotificationInterceptor != null && m_NotificationInterceptor(baseComponentNotifier, parameters))
        {
            return;
        }

        // Order sets priority. A character just taken out of the tray is checked for wave-hello
        // interactions before anything else, and a character-added notification that starts soft
        // dancing never reaches TryCreateConversationBEI.
        if (TryCreateWaveHelloBEi(parameters))
        {
            return;
        }

        if (ProcessObjectRemoved(componentNotifier, parameters))
        {
            return;
        }

        if (ProcessObjectTapped(componentNotifier, parameters))
        {
            return;
        }

        if (ProcessCharacterWishCompleted(componentNotifier, parameters))
        {
            return;
        }

        if (ProcessHandsStatusChanged(componentNotifier, parameters))
        {
            return;
        }

        if(ProcessObjectRemovedFromStack(componentNotifier, parameters))
        {
            return;
        }

        if (ProcessObjectAddedToStack(componentNotifier, parameters))
        {
            return;
        }

        if(ProcessCharacterOutOfTray(componentNotifier, parameters))
        {
            return;
        }

        if (TryCreateSoftDancingBEI(baseComponentNotifier, parameters))
        {
            return;
        }

        // Only transformation notifiers can produce transformation reactions. Other notifiers skip
        // straight to the conversation check.
        TransformationComponentNotifier transformationNotifier = componentNotifier as TransformationComponentNotifier;
        if (transformationNotifier != null && ProcessTransformationNotification(transformationNotifier, parameters))
        {
            return;
        }

        if (TryCreateConversationBEI(parameters))
        {
            return;
        }

        //This is on this place after the conversation on BDH to avoid double reaction asked
        if (parameters.ContainsKey("CharacterReactionData"))
        {
            // The direct cast assumes this key always holds a CharacterReactionData; any other
            // value type would throw here.
            CharacterReactionData reactionData = (CharacterReactionData)parameters["CharacterReactionData"];
            ProcessReactionDataNotification(reactionData);
            return;
        }

        //If none of the previous was successfull, and we reached to this point, it means all possible parameters to be handled were exhausted and non of the cases was hit.
        //Is for data that is constantly being process but doesn't trigger anything related to a BEI or BEW
        ProcessSpecialParameters(parameters);
    }

    /// <summary>
    /// Gets called from <see cref="BasicEventSolver"/> when a new pre-initialited BEI gets requested to go into play.
    /// </summary>
    /// <param name="bei"><see cref="BaseEventInteraction"/>Event</param>
    public void ProcessBEI(BaseEventInteraction bei)
    {
        // Wraps and starts the interaction right away, with no check of its own.
        ActivateEventWrapper(bei);
    }

    /// <summary>
    /// In order to prevent cases where an object gets removed outside the regular process of BaseInteractiveComponent, this method gets called (hence the public modifier) so any active <see cref="EventWrapper"/> can process the potential removal of the object it is using as a main component to run the event.
    /// </summary>
    /// <param name="interactiveObject"><see cref="InteractiveObject"/>object to be removed from any active events.</param>
    public void RemoveObjectFromActiveEvents(InteractiveObject interactiveObject)
    {
        // Each active wrapper decides on its own whether the object matters to it. A wrapper may
        // stop and complete during this call, which the backward loop allows for.
        for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
        {
            if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
            m_ActiveEventWrappers[i].ProcessObjectRemoved(interactiveObject);
        }
    }

    /// <summary>
    /// Allows to check active events that have handed over the character it received as a paremeter.
    /// </summary>
    /// <returns>The containing character.</returns>
    /// <param name="character">Character.</param>
    public List<BaseEventInteraction> EventsContainingCharacter(CharacterComponent character)
    {
        // The same list object is returned on every call and cleared at the start of the next one,
        // so callers must copy it to keep its contents. Entries follow the reverse of the
        // active-wrapper order.
        m_TempEventInteractions.Clear();
        for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
        {
            if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null || m_ActiveEventWrappers[i].GetBaseEvent() == null) { continue; }
            if (m_ActiveEventWrappers[i].GetCharactersInBEI() != null && m_ActiveEventWrappers[i].GetCharactersInBEI().Contains(character))
            {
                m_TempEventInteractions.Add(m_ActiveEventWrappers[i].GetBaseEvent());
            }
        }
        return m_TempEventInteractions;
    }

    private void PopulateEventWrapperPool()
    {
        // Clears the pool first, so calling this again leaves exactly DEFAULT_POOL_SIZE fresh
        // wrappers instead of adding more.
        m_EventWrapperPool.Clear();
        for (int i = 0; i < DEFAULT_POOL_SIZE; i++)
        {
            EventWrapper eventWrapper = new EventWrapper();
            m_EventWrapperPool.Add(eventWrapper);
        }
    }

    private EventWrapper GetAvailableEventWrapper()
    {
        EventWrapper eventWrapper;
        // When the pool is empty, a new wrapper is created. It joins the pool on completion, so
        // the pool grows to the highest number of events that were running at the same time.
        if (m_EventWrapperPool.Count > 0)
        {
            eventWrapper = m_EventWrapperPool[0];
            m_EventWrapperPool.RemoveAt(0);
        }
        else
        {
            eventWrapper = new EventWrapper();
        }
        return eventWrapper;
    }

    private bool ProcessCharacterOutOfTray(BaseBDHComponentNotifier componentNotifier, Dictionary<string, object> parameters)
    {
        // Like the other broadcast handlers, this returns true whenever the key is present, even
        // with no active wrappers, so later handlers never see this notification.
        if (parameters.ContainsKey("CharacterOutOfTray"))
        {
            for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
            {
                if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
                m_ActiveEventWrappers[i].ProcessCharacterOutOfTray(parameters["CharacterOutOfTray"] as InteractiveObject);
            }
            return true;
        }
        return false;
    }

    private bool ProcessObjectRemoved(BaseBDHComponentNotifier componentNotifier, Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey("CommonObjectRemoved"))
        {
            for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
            {
                if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
                m_ActiveEventWrappers[i].ProcessObjectRemoved(parameters["CommonObjectRemoved"] as InteractiveObject);
            }
            return true;
        }
        return false;
    }

    private bool ProcessObjectTapped(BaseBDHComponentNotifier componentNotifier, Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey("CommonObjectTapped"))
        {
            for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
            {
                if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
                m_ActiveEventWrappers[i].ProcessObjectTapped(parameters["CommonObjectTapped"] as InteractiveObject);
            }
            return true;
        }
        return false;
    }

    private bool ProcessCharacterWishCompleted(BaseBDHComponentNotifier componentNotifier, Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey("CharacterWishCompleted"))
        {
            for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
            {
                if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
                m_ActiveEventWrappers[i].ProcessCharacterWishCompleted(parameters["CharacterWishCompleted"] as InteractiveObject);
            }
            return true;
        }
        return false;
    }

    private bool ProcessObjectAddedToStack(BaseBDHComponentNotifier componentNotifier, Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey("ObjectStacked"))
        {
            for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
            {
                if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
                m_ActiveEventWrappers[i].ProcessObjectAddedToStack(parameters["ObjectStacked"] as InteractiveObject);
            }
            return true;
        }
        return false;
    }

    private bool ProcessObjectRemovedFromStack(BaseBDHComponentNotifier componentNotifier, Dictionary<string, object> parameters)
    {
        if(parameters.ContainsKey("ObjectUnstacked"))
        {
            for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
            {
                if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
                m_ActiveEventWrappers[i].ProcessObjectRemovedFromStack(parameters["ObjectUnstacked"] as InteractiveObject);
            }
            return true;
        }
        return false;
    }

    private bool ProcessHandsStatusChanged(BaseBDHComponentNotifier componentNotifier, Dictionary<string, object> parameters)
    {
        // The handler runs only when the notification names the character whose hands changed. The
        // first status key found decides both the key passed on and the object taken from it.
        if (parameters.ContainsKey("CharacterHandsCharacterObject"))//"CharacterHandsCharacterObject" is a reference to a character object because handsStatus won't know which character.
        {
            object objectParameter;
            InteractiveObject addedObject = null;
            string handsStatusKey = string.Empty;
            for (int i = 0; i < m_HandsStatusKeys.Count; i++)
            {
                if (parameters.TryGetValue(m_HandsStatusKeys[i], out objectParameter))
                {
                    // The value is read as an InteractiveObject whatever the key, so a Removed key
                    // whose value is an object also takes the added path below. When no status key
                    // is present, the removed path runs with an empty key.
                    addedObject = objectParameter as InteractiveObject;
                    handsStatusKey = m_HandsStatusKeys[i];
                    break;//Shouldn't check others
                }
            }

            object characterComponentParameter;
            // An item interaction needs both the held object and the character component. It is
            // activated before the broadcast below, so its own wrapper also receives the added
            // call.
            if (addedObject != null && parameters.TryGetValue("CharacterComponent", out characterComponentParameter))
            {
                CharacterComponent characterComponent = characterComponentParameter as CharacterComponent;
                ItemEventInteraction itemEventInteraction = m_ItemsEventSolver.TryInitializeItemEventInteraction(characterComponent, addedObject);
                if (itemEventInteraction != null)
                {
                    ActivateEventWrapper(itemEventInteraction);
                }
            }

            for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
            {
                if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }

                if (addedObject == null)
                {
                    m_ActiveEventWrappers[i].ProcessObjectInHandsRemoved(handsStatusKey, parameters["CharacterHandsCharacterObject"] as InteractiveObject);
                }
                else
                {
                    m_ActiveEventWrappers[i].ProcessObjectInHandsAdded(handsStatusKey, parameters["CharacterHandsCharacterObject"] as InteractiveObject, addedObject);
                }


            }
            return true;
        }
        return false;
    }

    private bool ProcessTransformationNotification(TransformationComponentNotifier transformationNotifier, Dictionary<string, object> parameters)
    {
        InteractiveObject createdObject = parameters.ContainsKey("TransformationCreatedObject") ? parameters["TransformationCreatedObject"] as InteractiveObject : null;
        // A missing name key gives NONE_ID. A key whose value is not a string gives null.
        string createdObjectName = parameters.ContainsKey("TransformationCreatedObjectName") ? parameters["TransformationCreatedObjectName"] as string : EventService.NONE_ID;
        // Without a created object there is nothing to react to, and returning false lets the
        // notification continue to the conversation check.
        if (createdObject != null)
        {
            CharacterReactionData characterReactionData = new CharacterReactionData(GameEnums.eCharacterReactionDataType.TRANSFORMATION, createdObject, createdObjectName);
            bool didParse = ProcessReactionDataNotification(characterReactionData);
            return didParse;
        }
        return false;
    }

    private bool ProcessReactionDataNotification(CharacterReactionData reactionData)
    {
        // The solver can return several reaction interactions for one piece of data. Each gets its
        // own wrapper, and the notification counts as handled only when at least one was created.
        List<CharacterReactionEventInteraction> reactionEvents = m_BasicEventSolver.TryInitializeCharacterReactionEventInteraction(reactionData);
        for (int i = 0; i < reactionEvents.Count; i++)
        {
            ActivateEventWrapper(reactionEvents[i]);
        }
        return reactionEvents.Count > 0;
    }

    private bool TryCreateSoftDancingBEI(BaseComponentNotifier baseComponentNotifier, Dictionary<string, object> parameters)
    {
        // The music-start form needs both keys. Otherwise an added object that is a character may
        // start soft dancing near music that is already playing.
        if(parameters.ContainsKey("SoftDanceMusicStarted") && parameters.ContainsKey("SoftDanceMusicSourceData"))
        {
            SoftDanceAudioSourceData sourceData = parameters["SoftDanceMusicSourceData"] as SoftDanceAudioSourceData;
            List<SoftDancingBEI> softDancingEvents = m_BasicEventSolver.TryInitializeSoftDancingEventInteraction(sourceData);
            for (int i = 0; i < softDancingEvents.Count; i++)
            {
                ActivateEventWrapper(softDancingEvents[i]);
            }
            return softDancingEvents.Count > 0;
        }
        else if (parameters.ContainsKey("CommonObjectAdded")) {
            InteractiveObject addedObject = parameters["CommonObjectAdded"] as InteractiveObject;
            CharacterComponent characterComponent = addedObject.GetInteractiveComponent<CharacterComponent>();
            if(characterComponent != null)
            {
                List<SoftDancingBEI> softDancingEvents = m_BasicEventSolver.TryInitializeSoftDancingEventInteraction(characterComponent);
                for (int i = 0; i < softDancingEvents.Count; i++)
                {
                    ActivateEventWrapper(softDancingEvents[i]);
                }
                // Returning true here means the added character gets no conversation from
                // TryCreateConversationBEI for this notification.
                return softDancingEvents.Count > 0;
            }
        }
        return false;
    }

    private bool TryCreateWaveHelloBEi(Dictionary<string, object> parameters)
    {
        if(parameters.ContainsKey("CharacterAddedJustOutOfTheTray"))
        {
            // This key carries a CharacterComponent, not an InteractiveObject, so a value of
            // another type is ignored.
            CharacterComponent characterComponent = parameters["CharacterAddedJustOutOfTheTray"] as CharacterComponent;
            if(characterComponent != null)
            {
                // Each returned interaction has already passed the solver's checks and is started
                // at once. For example, two nearby characters could produce two separate
                // wave-hello events.
                List<CharacterWaveHelloEventInteraction> characterWaveHelloEvents = m_BasicEventSolver.TryInitializeWaveHelloEventInteraction(characterComponent);
                for (int i = 0; i < characterWaveHelloEvents.Count; i++)
                {
                    ActivateEventWrapper(characterWaveHelloEvents[i]);
                }
                return characterWaveHelloEvents.Count > 0;
            }
        }
        return false;
    }

    private bool TryCreateConversationBEI(Dictionary<string, object> parameters)
    {
        if(parameters.ContainsKey("CommonObjectAdded"))
        {
            InteractiveObject addedObject = parameters["CommonObjectAdded"] as InteractiveObject;
            // Non-character objects fall through and return false, so ProcessNotification moves on
            // to the reaction data check.
            if (addedObject != null && addedObject.GetInteractiveComponent<CharacterComponent>() != null)
            {
                List<ConversationEventInteraction> conversationEvents = m_CharacterEventSolver.TryActivateNewConversationEventInteraction(addedObject.GetInteractiveComponent<CharacterComponent>());
                for (int i = 0; i < conversationEvents.Count; i++)
                {
                    ActivateEventWrapper(conversationEvents[i]);
                }
                return conversationEvents.Count > 0;
            }
        }
        return false;
    }

    /// <summary>
    /// Last step of the chain. Notifications that matched no earlier handler are offered to every
    /// active wrapper, and none of them is reported as handled.
    /// </summary>
    private void ProcessSpecialParameters(Dictionary<string, object> parameters)
    {
        for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
        {
            if (i >= m_ActiveEventWrappers.Count || m_ActiveEventWrappers[i] == null) { continue; }
            m_ActiveEventWrappers[i].ProcessSpecialParameters(parameters);
        }
    }

    private void OnEventWrapperCompleted(EventWrapper ew)
    {
        // Unsubscribing first keeps a reused wrapper from firing this handler twice once
        // ActivateEventWrapper subscribes it again.
        ew.m_OnCompleted -= OnEventWrapperCompleted;
        ew.Reset();
        // Remove is safe to call inside the backward loops above, because they re-check the index
        // against Count on each step.
        m_ActiveEventWrappers.Remove(ew);
        m_EventWrapperPool.Add(ew);
    }
    
    private void ActivateEventWrapper(BaseEventInteraction bei)
    {
        EventWrapper eventWrapper = GetAvailableEventWrapper();
        // Initialize binds the interaction and StartEvent starts it, and only then is the wrapper
        // subscribed for completion and added to the active list.
        eventWrapper.Initialize(bei);
        eventWrapper.StartEvent();
        eventWrapper.m_OnCompleted += OnEventWrapperCompleted;
        m_ActiveEventWrappers.Add(eventWrapper);
    }

    private void HandleOnLoadingDone(List<InteractionData> dragBeginBuffer, List<InteractionData> dragMovedBuffer, List<InteractionData> dragEndBuffer, List<InteractionData> spawnBuffer)
    {
        m_CallCounter++;
        // Loading counts as done once the spawn buffer is empty, or after too many calls: with a
        // spawn buffer that never drains, call 31 makes the counter exceed 30 and forces
        // completion.
        if (spawnBuffer.Count < 1 || m_CallCounter > MAX_CALL_COUNTS)
        {
            OnFloorLoadCompleted();
            m_CallCounter = 0;
            // Unregistering ends the wait, so the next floor load needs another
            // TryResumeProcessNotifications call.
            GameServices.Instance.InteractionManagerService.UnregisterToDragBufferStatusNotification(HandleOnLoadingDone);
        }
    }

    private void OnFloorLoadCompleted()
    {
        // Cleared before the replay, so each replayed notification is dispatched instead of being
        // queued again, and the list does not grow while it is walked.
        m_IsLoadingFloor = false;
        for (int i = 0; i < m_FloorLoadingEventNotifications.Count; i++)
        {
            FloorLoadingEventNotification notification = m_FloorLoadingEventNotifications[i];
            ProcessNotification(notification.m_BaseComponentNotifier, notification.m_Parameters);
        }
        // Replayed notifications are dropped, so a later floor load starts with an empty queue.
        m_FloorLoadingEventNotifications.Clear();
    }

    /// <summary>
    /// Validates if any active event wrapper is still valid in case something happens outside of it that destroys one of its components.
    /// </summary>
    private void ValidateActiveEventWrapperValidity()
    {
        // Wrappers that lost their event are cleaned up and removed here without going back to the
        // pool.
        for (int i = m_ActiveEventWrappers.Count - 1; i >= 0; i--)
        {
            if (i >= m_ActiveEventWrappers.Count) { continue; }
            if (m_ActiveEventWrappers[i] == null || m_ActiveEventWrappers[i].GetBaseEvent() == null)
            {
                if(m_ActiveEventWrappers[i] != null)
                {
                    m_ActiveEventWrappers[i].CleanUp();
                }
                m_ActiveEventWrappers.RemoveAt(i);
            }
        }
    }
}
