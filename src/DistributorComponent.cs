/*
 * Keeps an ordered row of objects dropped onto this component, parented under m_FirstItemAnchor
 * and spaced along its forward axis, and persists the row through the save manager under
 * m_SaveFileName. An object is refused when it carries stacked children that m_AcceptStacks
 * doesn't allow, when the limit is reached, or when IsStackValid fails. Otherwise
 * ProcessTransformation attaches it and re-lays out the row. Saving flattens each object and its
 * stacked children into Hashtables with explicit indexes. Loading rebuilds the objects from
 * prefabs, restores their order through a temporary dictionary and snaps them into place.
 */
using TelraTia.Extensions;
using TelraTia.PackDefinitionModule;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DistributorComponent : TransformationComponent {
	protected const float ORGANIZATION_DURATION = 0.5f;
	protected const float DISTANCE_BETWEEN_ITEMS = 0.5f;
	/// <summary>
	/// The top-level key gets the list position appended, for example "AttachedObjectSavedKey2".
	/// </summary>
	protected const string ATTACHED_OBJECT_SAVE_KEY = "AttachedObjectSavedKey";
	protected const string ATTACHED_OBJECT_INDEX_SAVE_KEY = "AttachedObjectIndexSavedKey";
	protected const string STACKED_OBJECT_SAVE_KEY = "StackedObjectSavedKey";
	protected const string STACKED_OBJECT_COUNT_SAVE_KEY = "StackedObjectCountSavedKey";

	[SerializeField]
	protected Transform m_FirstItemAnchor = null;
	[SerializeField]
	protected bool m_UseFixedDistance = false;
	[SerializeField]
	protected bool m_AcceptStacks = false;
	[SerializeField]
	protected string m_SaveFileName = string.Empty;

	/// <summary>
	/// A value of -1 means no limit; 3, for example, refuses a fourth item.
	/// </summary>
	[SerializeField]
	protected int m_AttachedItemsLimit = -1;
	[SerializeField]
	protected float m_DistanceBetweenItems = DISTANCE_BETWEEN_ITEMS;

	/// <summary>
	/// Holds loaded objects with their saved index until MoveItemFromDictionaryToList attaches them
	/// in index order and empties it.
	/// </summary>
	protected Dictionary<InteractiveObject, int> m_TempAttachedObjectDictionary = new Dictionary<InteractiveObject, int>();
	/// <summary>
	/// Kept in attachment order; the last entry sits at the anchor and is the only interactable
	/// one.
	/// </summary>
	protected List<InteractiveObject> m_AttachedObjects = new List<InteractiveObject>();

	protected Hashtable m_SaveHashTable = new Hashtable();

	protected override void OnDestroy()
   {
      base.OnDestroy();

      m_AttachedObjects.Clear();
      m_AttachedObjects = null;
      m_TempAttachedObjectDictionary.Clear();
      m_TempAttachedObjectDictionary = null;

      m_SaveHashTable.Clear();
      m_SaveHashTable = null;
   }

   public void SaveDistributor() {
		SaveContent();
		ApplicationServices.Instance.SaveManagerService.SaveDistributorData(m_SaveFileName, m_SaveHashTable);
	}

	public void LoadDistributor() {
		Hashtable hashtable = ApplicationServices.Instance.SaveManagerService.LoadDistributorData(m_SaveFileName);
		LoadContent(hashtable);
	}

	/// <summary>
	/// Clears the row without saving, since LoadContent appends and would otherwise mix old and
	/// restocked objects. It then loads the bundled restock data and saves, so the device copy
	/// matches the new row.
	/// </summary>
	public virtual void RestockDistributor() {
		DestroyAllAttachedObjects(false);

		Hashtable hashtable = ApplicationServices.Instance.SaveManagerService.LoadDistributorData(m_SaveFileName, true);
		LoadContent(hashtable);
		SaveDistributor();
	}

	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false) {
		StackableComponent otherStackable = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
		// Only a stack with children is refused here; a single stackable item still passes.
		if (!m_AcceptStacks && otherStackable != null && otherStackable.ChildStackableComponents.Count > 0) {
			return false;
		}

		if (m_AttachedItemsLimit > -1 && m_AttachedObjects.Count >= m_AttachedItemsLimit) {
			return false;
		}

		return base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
	}

	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false) {
		StackableComponent otherStackable = interactiveObject.GetInteractiveComponent<StackableComponent>();
		if (!m_AcceptStacks && otherStackable != null && otherStackable.ChildStackableComponents.Count > 0) {
			return false;
		}

		if (m_AttachedItemsLimit > -1 && m_AttachedObjects.Count >= m_AttachedItemsLimit) {
			return false;
		}

		return base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);
	}

	/// <summary>
	/// Attaches only when GetTransformationData returns data, which also fails when IsStackValid
	/// rejects the stack; the re-layout is animated.
	/// </summary>
	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor) {
		TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType);
		if (transformationData != null) {
			AttachObject(otherTransformationComponent.InteractiveObject);
			Organize(false);
		}
	}

	/// <summary>
	/// The list is cleared even when it held null entries; saveToFile lets RestockDistributor defer
	/// the save until the new content is loaded.
	/// </summary>
	public void DestroyAllAttachedObjects(bool saveToFile = false) {
		for (int i = 0; i < m_AttachedObjects.Count; i++) {
			if (m_AttachedObjects[i] != null) {
				m_AttachedObjects[i].StartDestruction(false);
			}
		}

		m_AttachedObjects.Clear();

		if (saveToFile) {
			SaveDistributor();
		}
	}

	protected virtual void SaveContent() {
		m_SaveHashTable.Clear();
		// Dropping destroyed objects keeps the saved indexes contiguous: a list [A, destroyed, B]
		// saves A as 0 and B as 1.
		m_AttachedObjects.RemoveAll(o => o == null);

		for (int i = 0; i < m_AttachedObjects.Count; i++) {
			if (m_AttachedObjects[i] == null)
				continue;

			Hashtable interactiveObjectHash = m_AttachedObjects[i].Save(transform);
			// The index is stored because Hashtable enumeration doesn't follow insertion order,
			// and LoadContent needs it to restore the row.
			interactiveObjectHash.Add(ATTACHED_OBJECT_INDEX_SAVE_KEY, i);

			StackableComponent stackable = m_AttachedObjects[i].GetInteractiveComponent<StackableComponent>();
			if (stackable != null && m_AcceptStacks) {
				List<StackableComponent> childrenStackable = stackable.GetAllChildrenStackable();
				// GetAllChildrenStackable includes the object's own component, which is removed so
				// the base isn't saved again as a child.
				childrenStackable.Remove(m_AttachedObjects[i].GetInteractiveComponent<StackableComponent>());

				int stackedObjectCount = 0;

				for (int j = 0; j < childrenStackable.Count; j++) {
					if (childrenStackable[j] == null)
						continue;

					Hashtable childObjectHash = childrenStackable[j].InteractiveObject.Save(transform);
					// Each child's key suffix is the number of entries written before it, so the
					// suffixes run 0 up to count-1, as LoadContent reads them.
					interactiveObjectHash.Add(STACKED_OBJECT_SAVE_KEY + stackedObjectCount, childObjectHash);
					stackedObjectCount++;
				}

				interactiveObjectHash.Add(STACKED_OBJECT_COUNT_SAVE_KEY, stackedObjectCount);
			}

			m_SaveHashTable.Add(ATTACHED_OBJECT_SAVE_KEY + i, interactiveObjectHash);
		}
	}

	protected virtual void LoadContent(Hashtable hashtable) {
		// Only values that are Hashtables holding a "PrefabPath" are instantiated; other entries
		// are ignored.
		foreach (DictionaryEntry element in hashtable) {
			Hashtable currentHashTable = element.Value as Hashtable;
			if (currentHashTable != null && currentHashTable.ContainsKey("PrefabPath")) {
				InteractiveObject currentObject = LoadAndInitializeObject(currentHashTable);
				if (currentObject != null) {
					bool canLoad = true;

					// Check if the object is from a pack that isn't unlocked
					Pack pack = Singleton<PackDefinition>.Instance.GetPackForItem(currentObject.CachedFormattedName, false);
					// An item from a pack that isn't unlocked is destroyed right after creation
					// instead of being attached; an item with no pack always loads.
					if (pack != null) {
						canLoad = BDHHelper.IsPackUnlocked(pack.Name);
					}

					if (canLoad) {
						// int.Parse needs the index entry that SaveContent writes; a missing entry
						// makes the indexer return null and ToString throw.
						int index = int.Parse(currentHashTable[ATTACHED_OBJECT_INDEX_SAVE_KEY].ToString());
						m_TempAttachedObjectDictionary.Add(currentObject, index);

						if (m_AcceptStacks && currentHashTable.ContainsKey(STACKED_OBJECT_COUNT_SAVE_KEY)) {
							InteractiveObject stacking = currentObject;

							for (int i = 0; i < int.Parse(currentHashTable[STACKED_OBJECT_COUNT_SAVE_KEY].ToString()); i++) {
								Hashtable currentStackableHashTable = currentHashTable[STACKED_OBJECT_SAVE_KEY + i] as Hashtable;
								InteractiveObject stackable = LoadAndInitializeObject(currentStackableHashTable);
								if (stackable != null) {
									stacking.GetInteractiveComponent<StackableComponent>().StackChild(stackable.GetInteractiveComponent<StackableComponent>(), true);
									// Each child stacks onto the previously loaded one, rebuilding
									// a chain; a child whose prefab fails to load is skipped, and
									// the next child stacks onto the last that loaded.
									stacking = stackable;
								}
							}
						}
					}
					else {
						currentObject.StartDestruction(false);
					}
				}
			}
		}

		// Must run before Organize, which lays out only m_AttachedObjects; snapping places the
		// items without tweens.
		MoveItemFromDictionaryToList();
		Organize(true);
	}

	protected void MoveItemFromDictionaryToList() {
		// Ascending order attaches saved index 0 first, so it ends farthest from the anchor after
		// Organize.
		foreach (KeyValuePair<InteractiveObject, int> interactiveObject in m_TempAttachedObjectDictionary.OrderBy(pair => pair.Value)) {
			AttachObject(interactiveObject.Key, true);
		}

		m_TempAttachedObjectDictionary.Clear();
	}

	protected virtual void AttachObject(InteractiveObject attachingObject, bool snap = false) {
		// Removing first moves an already attached object to the end, making it the front item
		// without a duplicate entry.
		if (m_AttachedObjects.Contains(attachingObject)) {
			m_AttachedObjects.Remove(attachingObject);
		}

		attachingObject.GetInteractiveComponent<TransformationComponent>().IsCurrentlyTransforming = true;
		m_AttachedObjects.Add(attachingObject);
		attachingObject.SetParent(m_FirstItemAnchor);
		attachingObject.IsSavableByRoom = false;
		// Dragging an attached item calls DetachObject, which pulls it out of the row.
		attachingObject.AddOnObjectDragBeginAction(DetachObject);
	}

	/// <summary>
	/// Only a listed object is unregistered, reparented to the current view and made room-savable
	/// again, but every call clears the transforming flag and re-lays out the row.
	/// </summary>
	protected virtual void DetachObject(InteractiveObject detachingObject) {
		if (m_AttachedObjects.Contains(detachingObject)) {
			m_AttachedObjects.Remove(detachingObject);
			detachingObject.RemoveOnObjectDragBeginAction(DetachObject);
			detachingObject.IsSavableByRoom = true;
			detachingObject.transform.SetParent(FlowManager.Instance.CurrentView.transform);
			detachingObject.ResetEulerAngles();
		}

		detachingObject.GetInteractiveComponent<TransformationComponent>().IsCurrentlyTransforming = false;
		Organize(false);
	}

	/// <summary>
	/// Walks from last to first. The last entry sits at distance 0, and each earlier one is pushed
	/// further by the previous item's smallest half-extent (unless m_UseFixedDistance) plus
	/// m_DistanceBetweenItems. With spacing 0.5 and a last item whose smallest half-extent is 0.2,
	/// the item before it lands at 0.7.
	/// </summary>
	protected virtual void Organize(bool snap = false) {
		float distanceTraveled = 0.0f;

		for (int i = m_AttachedObjects.Count - 1; i >= 0; i--) {
			if (m_AttachedObjects[i] == null)
				continue;

			m_AttachedObjects[i].StopMovement();
			m_AttachedObjects[i].KillRotatingTweener();

			if (snap) {
				// Local position works here because AttachObject parents items under the anchor;
				// the tween branch instead targets a world position along each object's own
				// forward axis.
				m_AttachedObjects[i].transform.localPosition = new Vector3(0.0f, 0.0f, distanceTraveled);
				m_AttachedObjects[i].transform.localEulerAngles = Vector3.zero;
			}
			else {
				m_AttachedObjects[i].MoveTo(m_FirstItemAnchor.position + m_AttachedObjects[i].transform.forward * distanceTraveled, ORGANIZATION_DURATION);
				m_AttachedObjects[i].RotateTo(Vector3.zero, ORGANIZATION_DURATION);
			}

			VisualBehaviourComponent visualBehaviour = m_AttachedObjects[i].GetInteractiveComponent<VisualBehaviourComponent>();
			if (!m_UseFixedDistance && visualBehaviour != null && visualBehaviour.Renderers.Count > 0) {
				Vector3 extents = visualBehaviour.Renderers[0].bounds.extents;
				float minDistance = Mathf.Min(extents.x, extents.y, extents.z);
				distanceTraveled += minDistance;
			}

			distanceTraveled += m_DistanceBetweenItems;

			StackableComponent stackable = m_AttachedObjects[i].GetInteractiveComponent<StackableComponent>();
			if (stackable != null && m_AcceptStacks) {
				List<StackableComponent> childrenStackable = stackable.GetAllChildrenStackable();
				for (int j = 0; j < childrenStackable.Count; j++) {
					// For a stack, interactability is set on every component in it, including the
					// base.
					childrenStackable[j].InteractiveObject.IsInteractable = (i == m_AttachedObjects.Count - 1);
				}
			}
			else {
				m_AttachedObjects[i].IsInteractable = (i == m_AttachedObjects.Count - 1);
			}
		}
	}

	/// <summary>
	/// Instantiates the prefab named by "PrefabPath" under the current view and runs Load before
	/// Initialize; it returns null when Resources has no such prefab, and callers skip that entry.
	/// </summary>
	protected InteractiveObject LoadAndInitializeObject(Hashtable hashtable) {
		string prefabPath = hashtable["PrefabPath"].ToString();
		InteractiveObject prefab = Resources.Load<InteractiveObject>(prefabPath);

		if (prefab != null) {
			InteractiveObject currentObject = Instantiate(prefab) as InteractiveObject;
			currentObject.transform.parent = FlowManager.Instance.CurrentView.transform;

			currentObject.Load(hashtable);
			currentObject.Initialize();

			return currentObject;
		}

		return null;
	}

	public override TransformationData GetTransformationData(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool activatedAsInitiatorCheck = false, bool activateAsReactorCheck = false) {
		if (!IsStackValid(otherTransformationComponent, actionType))
			return null;
		return base.GetTransformationData(otherTransformationComponent, actionType, activatedAsInitiatorCheck, activateAsReactorCheck);
	}

	/// <summary>
	/// Checks the incoming stack's base against every entry in m_TransformationDatas, not only the
	/// matching one, and fails if any of them excludes any of the base's StackAttributes. Objects
	/// without a StackableComponent always pass.
	/// </summary>
	private bool IsStackValid(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType) {
		StackableComponent stackable = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackable != null) {
			stackable = stackable.GetStackBase();

			for (int i = 0; i < m_TransformationDatas.Count; i++) {
				if (m_TransformationDatas[i].IsAnyAttributeExcluded(stackable.StackAttributes))
					return false;
			}
		}

		return true;
	}
}
