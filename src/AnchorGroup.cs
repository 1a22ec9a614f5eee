using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// A class holding base information about an anchor group, grouping known anchors and their components, as well as their allowable attributes.
/// </summary>
public class AnchorGroup : MonoBehaviour
{
	#region Private Vars
	[SerializeField]
	[Header("Anchor Group - Parameters")]
	List<Transform> m_Anchors = new List<Transform>();
	[SerializeField]
	List<GameEnums.eAttributes> m_AttributeInclusionList = new List<GameEnums.eAttributes>();
	[SerializeField]
	List<GameEnums.eAttributes> m_AttributeExclusionList = new List<GameEnums.eAttributes>();
	#endregion

	#region Private Vars
	/// <summary>
	/// The reference dictionary used to keep track of what stackable component is currently stacked on where.
	/// </summary>
	Dictionary<Transform, List<StackableComponent>> m_StackableComponentsPerAnchor = new Dictionary<Transform, List<StackableComponent>>();
	#endregion

	#region Properties
	/// <summary>
	/// Determines if the group has an active object attached to it.
	/// </summary>
	/// <value><c>true</c> if has object attached; otherwise, <c>false</c>.</value>
	public bool HasObjectAttached
	{
		get
		{
			//Look everywhere for objects
			foreach(KeyValuePair<Transform, List<StackableComponent>> pair in m_StackableComponentsPerAnchor)
			{
				if(pair.Value.Count > 0)
				{
					return true;
				}
			}
			return false;
		}
	}

	public List<Transform> Anchors
	{
		get
		{
			return m_Anchors;
		}
	}
	#endregion

	#region Interface Functions
	/// <summary>
	/// Override interface destroy to do some cleanup.
	/// </summary>
	void OnDestroy()
	{
		if(m_StackableComponentsPerAnchor != null)
		{
			m_StackableComponentsPerAnchor.Clear();
			m_StackableComponentsPerAnchor = null;
		}
	}
	#endregion

	#region Public Functions
	/// <summary>
	/// Initializes the group based on the current anchors.
	/// </summary>
	public void Initialize()
	{
		// Each anchor gets an empty list; duplicate anchors in the list are added only once.
		m_StackableComponentsPerAnchor.Clear();
		//Initialize the first dictionary based on a list of children
		for(int i = 0; i < m_Anchors.Count; i++)
		{
			if(!m_StackableComponentsPerAnchor.ContainsKey(m_Anchors[i]))
			{
				m_StackableComponentsPerAnchor.Add(m_Anchors[i], new List<StackableComponent>());
			}
		}
	}

	/// <summary>
	/// Checks if a given interactiveObject is compatible with the anchorGroup's attributes.
	/// Rejects if the object has an attribute on  the exclusion list, accepts if it has an attribute in inclusion list.
	/// </summary>
	/// <returns><c>true</c>, if object is compatible, <c>false</c> otherwise.</returns>
	/// <param name="interactiveObject">An interactiveObject with attributes.</param>
	public bool ObjectAttributesCheck(InteractiveObject interactiveObject)
	{
		// Exclusion is checked across all attributes first, so an excluded attribute always wins
		// over an included one.
		for(int i = 0; i < interactiveObject.Attributes.Count; i++)
		{
			GameEnums.eAttributes foundAttribute = interactiveObject.Attributes[i];
			if(InteractiveObjectHelper.IsAttributeContainedInList(m_AttributeExclusionList, foundAttribute))
			{
				return false;
			}
		}

		//Only check if it has the correct attribute if we didn't find an explicit exclusion on the list
		for(int i = 0; i < interactiveObject.Attributes.Count; i++)
		{
			GameEnums.eAttributes foundAttribute = interactiveObject.Attributes[i];
			if(InteractiveObjectHelper.IsAttributeContainedInList(m_AttributeInclusionList, foundAttribute))
			{
				return true;
			}
		}

		// An object with no attributes, or none in the inclusion list, is rejected.
		return false;
	}

	/// <summary>
	/// Gets an anchor with no attached children.
	/// </summary>
	/// <returns>The first available anchor (null if none).</returns>
	public Transform GetAvailableAnchor()
	{
		// Dictionary iteration order is not guaranteed, so "first" means any free anchor, not the
		// first in m_Anchors.
		foreach(KeyValuePair<Transform, List<StackableComponent>> pair in m_StackableComponentsPerAnchor)
		{
			if(pair.Value.Count <= 0)
			{
				return pair.Key;
			}
		}
		return null;
	}

	/// <summary>
	/// Updates the child stack dictionary.
	/// Used to keep track of which item is stacked where and allow us to find better spots to stack an item.
	/// </summary>
	/// <param name="stackableComponentDictionary">Incoming list of all the items current stacked.</param>
	public void UpdateChildStackDictionary(Dictionary<Transform, List<StackableComponent>> stackableComponentDictionary)
	{
		//Make a copy for us, removing the items that are not found in the incoming dictionary
		foreach(KeyValuePair<Transform, List<StackableComponent>> pair in m_StackableComponentsPerAnchor)
		{
			// Anchors not present in the incoming map are left untouched, so their old entries
			// stay.
			if(stackableComponentDictionary.ContainsKey(pair.Key))
			{
				List<StackableComponent> stackableComponentList = stackableComponentDictionary[pair.Key];
				//Remove items in our own dictionary if they are empty/on another anchor
				for(int i = pair.Value.Count - 1; i >= 0; i--)
				{
					if(!stackableComponentList.Contains(pair.Value[i]))
					{
						pair.Value.RemoveAt(i);
					}
				}

				//Add items in our dictionary if they are not found in the source
				for(int i = 0; i < stackableComponentList.Count; i++)
				{
					if(!pair.Value.Contains(stackableComponentList[i]))
					{
						pair.Value.Add(stackableComponentList[i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Gets the first available anchor in the list that is the clostest to the provided position.
	/// </summary>
	/// <returns>The closest available anchor.</returns>
	/// <param name="targetPosition">The target position.</param>
	public Transform FindClosestAvailableAnchor(Vector3 targetPosition, bool ignoreAttachedItem = false)
	{
		Transform closestAnchor = null;

		for(int i = 0; i < m_Anchors.Count; i++)
		{
			//Can't find a free spot even if we're not looking
			if(!ignoreAttachedItem && m_StackableComponentsPerAnchor[m_Anchors[i]].Count > 0)
			{
				continue;
			}

			//The first available anchor is the closest so far
			if(closestAnchor == null)
			{
				closestAnchor = m_Anchors[i];
			}
			else if(Vector3.Distance(m_Anchors[i].position, targetPosition) < Vector3.Distance(closestAnchor.position, targetPosition))
			{
				closestAnchor = m_Anchors[i];
			}
		}

		return closestAnchor;
	}
	#endregion
}
