/*
 * Collects interactive components from objects as they finish initializing, groups them by
 * requested kind, and uses them to choose and run event interactions (BEIs). Initialize subscribes
 * OnItemInitialized to the save/load handler and calls GenerateBEI, where subclasses register
 * interactions through SetupBEI. Each matched component is registered so that its notifications
 * come back into ProcessNotification. That method first routes a notification to a per-kind hook,
 * then updates any started interaction, then looks for a higher-priority interaction that accepts
 * the current component array. The array is cached and has to be reset to null whenever the set of
 * component kinds changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base object used for grouping interactions specific to a furniture object
/// </summary>
public class BaseFurnitureEventController : MonoBehaviour
{
	/// <summary>
	/// Component kinds a subclass can request through the serialized m_RequestedComponentsList.
	/// Each value needs an entry in both static dictionaries below, or a dictionary lookup throws
	/// KeyNotFoundException.
	/// </summary>
	public enum eRequestedComponentType {
		TAP_COMPONENT,
		WALL_SURFACE_COMPONENT,
		FLOOR_SURFACE_COMPONENT,
		CHARACTER_ANIMATION_ANCHOR_COMPONENT,
		SURFACE_COMPONENT_SPECIFIC,
		FURNITURE_COMPONENT,
		STACKABLE_COMPONENT,
		DVD_PLAYER_STACKABLE_COMPONENT,
	}

	/// <summary>
	/// Gives the parameter key under which each kind's component list is handed to a BEI in
	/// GetCurrentComponentsArray. Both stackable kinds share one key, so if both are found the
	/// array holds two entries with that same key.
	/// </summary>
	protected static Dictionary<eRequestedComponentType, string> EnumToParameterKeyDictionary = new Dictionary<eRequestedComponentType, string> {
		{ eRequestedComponentType.TAP_COMPONENT, "InitTapComponentList" },
		{ eRequestedComponentType.SURFACE_COMPONENT_SPECIFIC, "InitSurfaceComponentList" },
		{ eRequestedComponentType.WALL_SURFACE_COMPONENT, "InitWallSurfaceComponentList" },
		{ eRequestedComponentType.FLOOR_SURFACE_COMPONENT, "InitFloorSurfaceComponentList" },
		{ eRequestedComponentType.CHARACTER_ANIMATION_ANCHOR_COMPONENT, "InitCharacterAnimationAnchorComponentList" },
		{ eRequestedComponentType.FURNITURE_COMPONENT, "InitFurnitureComponentList" },
		{ eRequestedComponentType.STACKABLE_COMPONENT, "InitStackableComponentList" },
		{ eRequestedComponentType.DVD_PLAYER_STACKABLE_COMPONENT, "InitStackableComponentList" }
	};

	/// <summary>
	/// Per kind, returns the matching component of an object, or null when the object does not
	/// qualify. A non-wall surface goes to SURFACE_COMPONENT_SPECIFIC unless the object has the
	/// FLOOR attribute; in that case it can only match FLOOR_SURFACE_COMPONENT.
	/// </summary>
	protected static Dictionary<eRequestedComponentType, Func<InteractiveObject, BaseInteractiveComponent>> GetRequestedComponentDictionary = new Dictionary<eRequestedComponentType, Func<InteractiveObject, BaseInteractiveComponent>> {
		{ eRequestedComponentType.TAP_COMPONENT, (o) => o.GetInteractiveComponent<BaseTapComponent>() },
		{ eRequestedComponentType.SURFACE_COMPONENT_SPECIFIC, (o) => {
				var surfaceComponent = o.GetInteractiveComponent<SurfaceComponent>();
				return surfaceComponent != null && !(surfaceComponent is WallSurfaceComponent) && !o.Attributes.Contains(GameEnums.eAttributes.FLOOR) ? surfaceComponent : null;
			}
		},
		{ eRequestedComponentType.WALL_SURFACE_COMPONENT, (o) => o.GetInteractiveComponent<WallSurfaceComponent>() },
		{ eRequestedComponentType.FLOOR_SURFACE_COMPONENT, (o) => o.Attributes.Contains(GameEnums.eAttributes.FLOOR) ? o.GetInteractiveComponent<SurfaceComponent>() : null },
		{ eRequestedComponentType.CHARACTER_ANIMATION_ANCHOR_COMPONENT, (o) => o.GetInteractiveComponent<CharacterAnimationAnchorComponent>() },
		{ eRequestedComponentType.FURNITURE_COMPONENT, (o) => o.GetInteractiveComponent<FurnitureComponent>() },
		{ eRequestedComponentType.STACKABLE_COMPONENT, (o) => o.GetInteractiveComponent<StackableComponent>() },
		{ eRequestedComponentType.DVD_PLAYER_STACKABLE_COMPONENT, (o) => o.GetInteractiveComponent<DVDPlayerStackableComponent>() }
	};

	#region Event Controller Data
	/// <summary>
	/// The same kind may appear more than once. Each occurrence is consumed by one matching object
	/// in OnItemInitialized, so listing TAP_COMPONENT twice collects taps from two objects.
	/// </summary>
	[SerializeField]
	protected List<eRequestedComponentType> m_RequestedComponentsList = null;

	/// <summary>
	/// List order is search order in TryFindValidBEI. Among eligible interactions, the one added
	/// earlier by SetupBEI is tried first.
	/// </summary>
	protected List<BaseEventInteraction> m_BaseEventInteractionList = null;

	/// <summary>
	/// Null means "rebuild on next GetCurrentComponentsArray call". Because the array holds the
	/// live component lists, it only needs a reset when a new kind is added or a list is replaced.
	/// </summary>
	protected KeyValuePair<string, object>[] m_CachedComponents = null;
	protected Dictionary<eRequestedComponentType, List<BaseInteractiveComponent>> m_RequestedComponentDictionary = null;
	/// <summary>
	/// Working copy of m_RequestedComponentsList that shrinks by one entry per match. The
	/// serialized list itself is left intact.
	/// </summary>
	List<eRequestedComponentType> m_RemainingRequestedComponents = null;
	#endregion

	#region Behaviour LifeCycle
	string m_CachedName;
	/// <summary>
	/// Reads the object name once and keeps it, so a later rename is not reflected here.
	/// </summary>
	public string CachedName {
		get {
			if (m_CachedName == null) {
				m_CachedName = this.name;
			} 

			return m_CachedName;
		}
	}

	/// <summary>
	/// Empties each component list before dropping the dictionary. Each interaction is marked
	/// non-recyclable before CleanUp is called on it.
	/// </summary>
	protected virtual void OnDestroy()
	{
		//Clear our lists
		if (m_RequestedComponentDictionary != null) {
			foreach (var kvp in m_RequestedComponentDictionary) {
				kvp.Value.Clear();
			}
			m_RequestedComponentDictionary.Clear();
			m_RequestedComponentDictionary = null;
		}

		m_CachedComponents = null;

		if (m_BaseEventInteractionList != null) {
			foreach(BaseEventInteraction bei in m_BaseEventInteractionList) {
				bei.IsRecyclable = false;
				bei.CleanUp();
			}

			m_BaseEventInteractionList.Clear();
			m_BaseEventInteractionList = null;
		}
	}
    #endregion

    #region Initialization
	protected bool m_HasInitialized = false;

	/// <summary>
	/// Must run before any notification arrives, because ProcessNotification uses
	/// m_BaseEventInteractionList, which stays null until this method runs. A second call does
	/// nothing.
	/// </summary>
	public virtual void Initialize(SaveLoadHandler handler)
	{
		if (m_HasInitialized) {
			return;
		}
		m_HasInitialized = true;

		// Copy the list since we will be removing elements from it on find a valid component
		m_RemainingRequestedComponents = new List<eRequestedComponentType>(m_RequestedComponentsList);
		m_RequestedComponentDictionary = new Dictionary<eRequestedComponentType, List<BaseInteractiveComponent>>();

		//Set up a callback to init the event interaction when an object is initialized
		handler.OnInteractiveObjectInitialized += OnItemInitialized;

		// Created before GenerateBEI because subclass implementations add to it through SetupBEI.
		m_BaseEventInteractionList = new List<BaseEventInteraction>();

		GenerateBEI();
	}
	#endregion

	#region Overridable Methods
	public virtual void OnAllInteractiveObjectsInitialized()
	{
	}

    public virtual void Load(Hashtable content)
    {
    }

	/// <summary>
	/// Returns null unless a subclass supplies data to store.
	/// </summary>
	public virtual Hashtable Save()
    {
        return null;
    }

    /// <summary>
    /// Example: a surface reports "CommonObjectAdded" while interaction A (priority 1) is started.
    /// A is told about the added object first. If B (priority 2) now accepts the component array, A
    /// is stopped and B is sent to the event service. If nothing replaces A, the notification is
    /// not forwarded at all. It is forwarded to the event service only when no interaction is
    /// started and none can start.
    /// </summary>
    public virtual void ProcessNotification(BaseComponentNotifier baseComponentNotifier, Dictionary<string, object> parameters)
    {
		// Null when the notifier is not a BaseBDHComponentNotifier; this possibly-null value is
		// what the per-kind hooks receive as their notifier.
		BaseBDHComponentNotifier componentNotifier = baseComponentNotifier as BaseBDHComponentNotifier;

		OnNotificationReceived(baseComponentNotifier, parameters, componentNotifier);

		//If we have an active event interaction, and we're no longer valid, we should stop it first
		BaseEventInteraction activeBEI = m_BaseEventInteractionList.Find(bei => bei.Status == BaseEventInteraction.eStatus.STARTED);

		if (activeBEI != null) {
			UpdateActiveBEI(activeBEI, parameters);
		}

		BaseEventInteraction interactionToStart = TryFindValidBEI(activeBEI);

		if (interactionToStart != null && activeBEI != null) {
			activeBEI.StopEvent();
		}

		if (interactionToStart != null) {
			GameServices.Instance.EventService.ProcessBEI(interactionToStart);
		}
		//if we don't start the BEI, then send the event to the BEI service
		else if (activeBEI == null && interactionToStart == null) {
			GameServices.Instance.EventService.ProcessNotification(baseComponentNotifier, parameters);
		}
		
		OnProcessNotificationDone();
	}

	/// <summary>
	/// Same selection as ProcessNotification, without a triggering notification and without any
	/// forwarding when nothing can start.
	/// </summary>
	public void TryStartNewEventInteraction()
	{
		BaseEventInteraction activeBEI = m_BaseEventInteractionList.Find(bei => bei.Status == BaseEventInteraction.eStatus.STARTED);
		BaseEventInteraction interactionToStart = TryFindValidBEI(activeBEI);

		if (interactionToStart != null && activeBEI != null) {
			activeBEI.StopEvent();
		}

		if (interactionToStart != null) {
			GameServices.Instance.EventService.ProcessBEI(interactionToStart);
		}
	}

	protected virtual void OnProcessNotificationDone()
	{
	}

	#region Component Notification Helpers
	/// <summary>
	/// An "added" key takes precedence over a "removed" key, so only one callback runs per
	/// notification. The owner cast yields null if the owner is not a SurfaceComponent.
	/// </summary>
	protected virtual void OnSurfaceNotification(BaseComponentNotifier notifier, Dictionary<string, object> parameters)
	{
		if (parameters.ContainsKey("CommonObjectAdded")) {
			OnObjectAddedToSurface(notifier.Owner as SurfaceComponent, parameters["CommonObjectAdded"] as InteractiveObject);
		}else if (parameters.ContainsKey("CommonObjectRemoved")) {
			OnObjectRemovedFromSurface(notifier.Owner as SurfaceComponent, parameters["CommonObjectRemoved"] as InteractiveObject);
		}
	}

	protected virtual void OnCharacterAnchorNotification(BaseComponentNotifier notifier, Dictionary<string, object> parameters)
	{
		if (parameters.ContainsKey("CommonObjectAdded")) {
			OnCharacterAddedToAnchor(notifier.Owner as CharacterAnimationAnchorComponent, parameters["CommonObjectAdded"] as InteractiveObject);
		} else if (parameters.ContainsKey("CommonObjectRemoved")) {
			OnCharacterRemovedFromAnchor(notifier.Owner as CharacterAnimationAnchorComponent, parameters["CommonObjectRemoved"] as InteractiveObject);
		}
	}

	/// <summary>
	/// Only acts when both the old and new objects are present in the parameters.
	/// </summary>
	protected virtual void OnFurnitureNotification(BaseComponentNotifier notifier, Dictionary<string, object> parameters)
	{
		if (parameters.ContainsKey("FurnitureSwapOldComponent") && parameters.ContainsKey("FurnitureSwapNewComponent")) {
			OnFurnitureSwap(parameters["FurnitureSwapOldComponent"] as InteractiveObject, parameters["FurnitureSwapNewComponent"] as InteractiveObject);
		}
	}

	protected virtual void OnTapNotification(BaseComponentNotifier notifier, Dictionary<string, object> parameters)
	{
		if (parameters.ContainsKey("CommonObjectTapped")) {
			OnObjectTapped(notifier.Owner as BaseTapComponent, parameters["CommonObjectTapped"] as InteractiveObject);
		}
	}

	protected virtual void OnStackableNotification(BaseComponentNotifier notifier, Dictionary<string, object> parameters)
	{
		if (parameters.ContainsKey("ObjectStacked")) {
			OnItemAddedToStack(notifier.Owner as StackableComponent, parameters["ObjectStacked"] as InteractiveObject);
		}
		else if (parameters.ContainsKey("ObjectUnstacked")) {
			OnItemRemovedFromStack(notifier.Owner as StackableComponent, parameters["ObjectUnstacked"] as InteractiveObject);
		}
	}
	#endregion

	#region Component Notification Callbacks
	protected virtual void OnItemAddedToStack(StackableComponent component, InteractiveObject interactiveObject)
	{
	}

	protected virtual void OnItemRemovedFromStack(StackableComponent component, InteractiveObject interactiveObject)
	{
	}

	protected virtual void OnObjectAddedToSurface(SurfaceComponent surfaceComponent, InteractiveObject interactiveObject)
	{
	}

	protected virtual void OnObjectRemovedFromSurface(SurfaceComponent surfaceComponent, InteractiveObject interactiveObject)
	{
	}

	protected virtual void OnCharacterAddedToAnchor(CharacterAnimationAnchorComponent anchorComponent, InteractiveObject interactiveObject)
	{
	}

	protected virtual void OnCharacterRemovedFromAnchor(CharacterAnimationAnchorComponent anchorComponent, InteractiveObject interactiveObject)
	{
	}

	protected virtual void OnObjectTapped(BaseTapComponent anchorComponent, InteractiveObject interactiveObject)
	{
	}

	/// <summary>
	/// Swaps each replaced component into the same list slot, so list order and the cached array's
	/// references stay consistent. The old furniture component is expected to be in its list:
	/// IndexOf returns -1 otherwise, and the indexer then throws ArgumentOutOfRangeException. The
	/// surface and anchor steps run only when the old object has that component.
	/// </summary>
	protected virtual void OnFurnitureSwap(InteractiveObject oldFurniture, InteractiveObject newFurniture)
	{
		#region Cache Furniture Swap
		List<BaseInteractiveComponent> componentList;
		FurnitureComponent oldFurnitureComponent = oldFurniture.GetInteractiveComponent<FurnitureComponent>();
		FurnitureComponent newFurnitureComponent = newFurniture.GetInteractiveComponent<FurnitureComponent>();

		if (m_RequestedComponentDictionary.TryGetValue(eRequestedComponentType.FURNITURE_COMPONENT, out componentList)) {
			newFurnitureComponent.RegisterToNotifier(this, ProcessNotification);
			componentList[componentList.IndexOf(oldFurnitureComponent)] = newFurnitureComponent;
			m_RequestedComponentDictionary[eRequestedComponentType.FURNITURE_COMPONENT] = componentList;
		}

		List<BaseInteractiveComponent> surfaceComponentList;
		SurfaceComponent oldSurfaceComponent = oldFurniture.GetInteractiveComponent<SurfaceComponent>();
		SurfaceComponent newSurfaceComponent = newFurniture.GetInteractiveComponent<SurfaceComponent>();

		if(oldSurfaceComponent != null && m_RequestedComponentDictionary.TryGetValue(eRequestedComponentType.SURFACE_COMPONENT_SPECIFIC, out surfaceComponentList)) {
			newSurfaceComponent.RegisterToNotifier(this, ProcessNotification);
			surfaceComponentList[surfaceComponentList.IndexOf(oldSurfaceComponent)] = newSurfaceComponent;
			m_RequestedComponentDictionary[eRequestedComponentType.SURFACE_COMPONENT_SPECIFIC] = surfaceComponentList;
		}

		List<BaseInteractiveComponent> anchorComponentList;
		CharacterAnimationAnchorComponent oldAnchorComponent = oldFurniture.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
		CharacterAnimationAnchorComponent newAnchorComponent = newFurniture.GetInteractiveComponent<CharacterAnimationAnchorComponent>();

		if (oldAnchorComponent != null && m_RequestedComponentDictionary.TryGetValue(eRequestedComponentType.CHARACTER_ANIMATION_ANCHOR_COMPONENT, out anchorComponentList)) {
			newAnchorComponent.RegisterToNotifier(this, ProcessNotification);
			anchorComponentList[anchorComponentList.IndexOf(oldAnchorComponent)] = newAnchorComponent;
			m_RequestedComponentDictionary[eRequestedComponentType.CHARACTER_ANIMATION_ANCHOR_COMPONENT] = anchorComponentList;
		}
		#endregion

		//Get new component array
		m_CachedComponents = null;
		m_CachedComponents = GetCurrentComponentsArray();
    }
	#endregion

	#region BEI Management
	/// <summary>
	/// Create all the BEI for the controller
	/// </summary>
	protected virtual void GenerateBEI()
	{
	}

	/// <summary>
	/// Size is the number of found kinds plus one slot for the controller itself. Example: with TAP
	/// and FURNITURE found, the array holds ("InitTapComponentList", list),
	/// ("InitFurnitureComponentList", list) and ("InitFurnitureEventControllerObject", this), in
	/// dictionary enumeration order.
	/// </summary>
	protected virtual KeyValuePair<string, object>[] GetCurrentComponentsArray()
	{
		if(m_CachedComponents == null) {
			m_CachedComponents = new KeyValuePair<string, object>[m_RequestedComponentDictionary.Count + 1];

			int index = 0;
			foreach (var kvp in m_RequestedComponentDictionary) {
				m_CachedComponents[index] = new KeyValuePair<string, object>(EnumToParameterKeyDictionary[kvp.Key], kvp.Value);
				index++;
			}
			m_CachedComponents[index] = new KeyValuePair<string, object>("InitFurnitureEventControllerObject", this);
		}

		return m_CachedComponents;
	}

	/// <summary>
	/// Runs with no active interaction, so every registered interaction is eligible regardless of
	/// priority.
	/// </summary>
	protected virtual void OnBEIRecycled()
	{
		//Try to find another valid BEI
		BaseEventInteraction interactionToStart = TryFindValidBEI();
		if (interactionToStart != null) {
			GameServices.Instance.EventService.ProcessBEI(interactionToStart);
		}
	}

	protected virtual bool IsAnyBEIActive()
	{
		return m_BaseEventInteractionList.Find(bei => bei.Status == BaseEventInteraction.eStatus.STARTED) != null;
	}

	/// <summary>
	/// With no active interaction, the first one in list order whose TryInitializeEventInteraction
	/// succeeds wins. With an active one, only others of strictly higher priority are tried. For
	/// example, if the active interaction has priority 1, priority-1 candidates are skipped and
	/// priority-2 candidates are tried.
	/// </summary>
	protected BaseEventInteraction TryFindValidBEI(BaseEventInteraction activeBEI = null)
	{
		KeyValuePair<string, object>[] keyValuePairArray = GetCurrentComponentsArray();

		foreach (BaseEventInteraction bei in m_BaseEventInteractionList) {
			//If there is an active bei, we only want to allow one that is higher priority
			if (activeBEI == null || (activeBEI != bei && bei.Priority > activeBEI.Priority)) {
				if (bei.TryInitializeEventInteraction(keyValuePairArray)) {
					return bei;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Defaults give a recyclable, priority-1 interaction that is listed and restarts the search
	/// when recycled.
	/// </summary>
	protected void SetupBEI(BaseEventInteraction bei, bool attachCompletedCallback = true, int priority = 1, bool isRecyclable = true, bool addToBEIList = true)
	{
		// Typically is only for first use BEI to avoid memory leak
		if (attachCompletedCallback) {
			bei.m_OnRecycled += OnBEIRecycled;
		}

		bei.Priority = priority;
		bei.IsRecyclable = isRecyclable;

		if (addToBEIList) {
			m_BaseEventInteractionList.Add(bei);
		}
	}
	#endregion
	#endregion

	/// <summary>
	/// Distinct makes each kind get checked once per object, even when it was requested several
	/// times. ToArray takes a snapshot, so removing from m_RemainingRequestedComponents inside the
	/// loop does not break enumeration. Example: remaining [TAP, TAP, FURNITURE]; an object with
	/// tap and furniture components leaves [TAP], and the next tap object leaves [].
	/// </summary>
	private void OnItemInitialized(InteractiveObject interactiveObject)
	{
		foreach (eRequestedComponentType type in m_RemainingRequestedComponents.Distinct().ToArray()) {
			BaseInteractiveComponent component = GetRequestedComponentDictionary[type](interactiveObject);
			// If the requested component exists, then add it to the dictionary
			if (component != null) {
				component.RegisterToNotifier(this, ProcessNotification);

				List<BaseInteractiveComponent> componentList;
				if (m_RequestedComponentDictionary.TryGetValue(type, out componentList)) {
					// The cache is not reset here because the cached array already refers to this
					// same list object.
					componentList.Add(component);
				}
				else {
					m_RequestedComponentDictionary.Add(type, new List<BaseInteractiveComponent> { component });
					// A new kind needs a new array slot, so the cache is dropped.
					m_CachedComponents = null;
				}

				// Try to find another instance of this component if the caller has requested a game object more than once
				m_RemainingRequestedComponents.Remove(type);
			}
		}
	}

	/// <summary>
	/// Tests the owner's type in a fixed order and calls at most one hook. Owners of other kinds,
	/// such as transformation or character components, trigger no hook but still go through the
	/// interaction logic in ProcessNotification.
	/// </summary>
	private void OnNotificationReceived(BaseComponentNotifier baseComponentNotifier, Dictionary<string, object> parameters, BaseBDHComponentNotifier componentNotifier)
	{
		BaseInteractiveComponent component = baseComponentNotifier.Owner;

		if (component is SurfaceComponent) {
			OnSurfaceNotification(componentNotifier, parameters);
		} else if (component is CharacterAnimationAnchorComponent) {
			OnCharacterAnchorNotification(componentNotifier, parameters);
		} else if (component is FurnitureComponent) {
			OnFurnitureNotification(componentNotifier, parameters);
		} else if (component is BaseTapComponent) {
			OnTapNotification(componentNotifier, parameters);
		} else if (component is StackableComponent) {
			OnStackableNotification(componentNotifier, parameters);
		}
	}

	/// <summary>
	/// Checks keys in a fixed order and forwards only the first one found, so a notification
	/// carrying both "CommonObjectAdded" and "ObjectStacked" reaches the interaction only as an
	/// addition.
	/// </summary>
	private void UpdateActiveBEI(BaseEventInteraction activeBEI, Dictionary<string, object> parameters)
	{
		if (parameters.ContainsKey("CommonObjectAdded")) {
			activeBEI.OnObjectAdded(parameters["CommonObjectAdded"] as InteractiveObject);
		}
		else if (parameters.ContainsKey("CommonObjectRemoved")) {
			activeBEI.ProcessObjectRemoved(parameters["CommonObjectRemoved"] as InteractiveObject);
		}
		else if (parameters.ContainsKey("ObjectStacked")) {
			activeBEI.ProcessObjectAddedToStack(parameters["ObjectStacked"] as InteractiveObject);
		}
		else if (parameters.ContainsKey("ObjectUnstacked")) {
			activeBEI.ProcessObjectRemovedFromStack(parameters["ObjectUnstacked"] as InteractiveObject);
		}
		else if (parameters.ContainsKey("CommonObjectTapped")) {
			activeBEI.ProcessObjectTapped(parameters["CommonObjectTapped"] as InteractiveObject);
		}
	}
}
