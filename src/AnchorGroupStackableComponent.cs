using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// An overriden stackable class that takes anchor groups instead of a flat array of anchors.
/// </summary>
public class AnchorGroupStackableComponent : StackableComponent
{
	#region Protected Vars
	[SerializeField][Header("AG Stackable Component - Parameters")]
	protected List<AnchorGroup> m_AnchorGroups = new List<AnchorGroup>();
	#endregion

	#region Properties
	/// <summary>
	/// Returns the first group holding any child; once something is stacked, every later lookup is
	/// limited to that group.
	/// </summary>
	AnchorGroup ActiveAnchorGroup
	{
		get
		{
			for(int i = 0; i < m_AnchorGroups.Count; i++)
			{
				//Check if we have active groups
				if(m_AnchorGroups[i].HasObjectAttached)
				{
					return m_AnchorGroups[i];
				}

			}
			return null;
		}
	}
	#endregion

	#region Public Vars
	public List<AnchorGroup> AnchorGroups
	{
		get
		{
			return m_AnchorGroups;
		}
		set
		{
			m_AnchorGroups = value;
		}
	}
	#endregion

	#region Public Functions
	/// <summary>
	/// Override the BaseInteractiveObjectComponent's initialize, to allow for anchorGroup initialization.
	/// </summary>
	/// <param name="interactiveObject">the game object we want to initialize this component on</param>
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		for(int i = 0; i < m_AnchorGroups.Count; i++)
		{
			m_AnchorGroups[i].Initialize();
		}
	}

	/// <summary>
	/// Stack a child on a stackable container.
	/// </summary>
	/// <param name="newStackableComponent">the stackable component/interactive object that will be stacked</param>
	/// <param name="snapChild">Bool that determines if stacking should be instant</param>
	/// <param name="customDuration">custom time the object will stack for</param>
	/// <param name="forcedAnchorIndex">force a specific index in the anchorsList when stacking an object.</param>
	/// <param name="playSFX">Specify we want to play SFX or not.</param>
	/// <returns>If the value can be hooked to anything</returns>
	public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
	{
		//Call the parent function first, then or both and return the result.
		bool retVal = base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, playSFX);
		if(retVal)
		{
			// Group dictionaries are refreshed only after a successful stack, to mirror the base
			// class's anchor-to-children map.
			UpdateAnchorGroupChildrenDictionaries();
		}
		return retVal;
	}

	/// <summary>
	/// UnStack a child on a stackable container.
	/// </summary>
	/// <param name="targetStackableComponent">the stackable component that will be unstacked</param>
	/// <returns>True or false based if the unstack was successful</returns>
	public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
	{
		//Call the parent function first, then or both and return the result.
		bool retVal = base.UnStackChild(targetStackableComponent, force);
		if(retVal)
		{
			UpdateAnchorGroupChildrenDictionaries();
		}
		return retVal;
	}

	/// <summary>
	/// Determines whether this instance has empty anchor in its anchorGroup/s. Not taking into account attributes.
	/// </summary>
	/// <returns><c>true</c> if this instance has empty anchor; otherwise, <c>false</c>.</returns>
	public bool HasEmptyAnchor()
	{
		//Check if we have active groups
		if(ActiveAnchorGroup != null)
		{
			// With an active group, only its free anchors count; free anchors in other groups are
			// ignored.
			return (ActiveAnchorGroup.GetAvailableAnchor() != null);
		}

		//Check everything!
		for(int i = 0; i < m_AnchorGroups.Count; i++)
		{
			if(m_AnchorGroups[i].GetAvailableAnchor() != null)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Protected Functions
	/// <summary>
	/// Checks if the object's attributes are accepted by the active group, or by any group if none is active.
	/// </summary>
	/// <returns><c>true</c> if the object is accepted; otherwise, <c>false</c>.</returns>
	/// <param name="interactiveObject">The game object to stack, used for checking the object's attributes</param>
	protected override bool ObjectAttributesValidityCheck(InteractiveObject interactiveObject)
	{
		//Check if we have active groups
		if(ActiveAnchorGroup != null)
		{
			// Once a group is in use, its attribute rules alone decide acceptance, so items of
			// other groups' types are refused.
			return ActiveAnchorGroup.ObjectAttributesCheck(interactiveObject);
		}

		//Check everything!
		for(int i = 0; i < m_AnchorGroups.Count; i++)
		{
			if(m_AnchorGroups[i].ObjectAttributesCheck(interactiveObject))
			{
				return true;
			}
		}
		return false;
	}

	protected override bool HasAvailableAnchor(InteractiveObject interactiveObject)
	{
		//Check if we have active groups
		if(ActiveAnchorGroup != null)
		{
			return ActiveAnchorGroup.ObjectAttributesCheck(interactiveObject) && ActiveAnchorGroup.GetAvailableAnchor() != null;
		}

		//Check everything!
		for(int i = 0; i < m_AnchorGroups.Count; i++)
		{
			if(m_AnchorGroups[i].ObjectAttributesCheck(interactiveObject) && m_AnchorGroups[i].GetAvailableAnchor() != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Finds the closest anchor from the target position.
	/// </summary>
	/// <returns>The anchor that is the closest to the targetPosition.</returns>
	/// <param name="targetPosition">The targetPosition to measure from.</param>
	/// <param name="interactiveObject">The inUse interactive object we're look at</param>
	/// <param name="ignoreAttachedItem">Ignore if item has a child and take en account only free anchor.</param>
	protected override Transform FindClosestAnchor(Vector3 targetPosition, InteractiveObject interactiveObject = null, bool ignoreAttachedItem = false)
	{
		Transform closestAnchor = base.FindClosestAnchor(targetPosition, interactiveObject, ignoreAttachedItem);

		//Just used for finding next position so return normal closest
		if(interactiveObject == null)
		{
			//But still try to find the best open spot available
			if(ActiveAnchorGroup != null)
			{
				// Can return null when the active group is full, even though the base search found
				// an anchor.
				Transform retVal = ActiveAnchorGroup.FindClosestAvailableAnchor(targetPosition);
				return retVal;
			}
			return closestAnchor;
		}

		//First try to see if we have a fitting group
		AnchorGroup anchorGroup = GetAcceptingAnchorGroup(interactiveObject, ignoreAttachedItem);
		if(anchorGroup != null)
		{
			//Just find the closest available anchor in the group therein
			Transform anchorToReturn = anchorGroup.FindClosestAvailableAnchor(targetPosition, ignoreAttachedItem);
			return anchorToReturn;
		}

		//Otherwise, no close anchor found, return null, we do not have a space for it.
		return null;
	}

	/// <summary>
	/// Distributes the children dictionary for all child groups.
	/// </summary>
	private void UpdateAnchorGroupChildrenDictionaries()
	{
		// Every group is updated, including inactive ones, so HasObjectAttached stays correct
		// across all groups.
		for(int i = 0; i < m_AnchorGroups.Count; i++)
		{
			//Update all items with new occupied spaces
			m_AnchorGroups[i].UpdateChildStackDictionary(m_ChildrenByAnchorDictionary);
		}
	}

	/// <summary>
	/// Get the appropriate accepting anchor group, allowing room for closer attachement first
	/// </summary>
	/// <returns>The accepting anchor group.</returns>
	/// <param name="interactiveObject">The relevant interactiveObject that requires an anchor.</param>
	/// <param name="ignoreAttachedItem">Trying to find an alternative space, ignoring if objects are stacked right there.</param>
	private AnchorGroup GetAcceptingAnchorGroup(InteractiveObject interactiveObject, bool ignoreAttachedItem = false)
	{
		//Check if we have active groups
		if(ActiveAnchorGroup != null)
		{
			//Only one group possible
			if(ActiveAnchorGroup.ObjectAttributesCheck(interactiveObject))
			{
				//We're either trying to find a better anchorPosition, or the anchor at the found position is empty
				if(ActiveAnchorGroup.GetAvailableAnchor() != null || ignoreAttachedItem)
				{
					return ActiveAnchorGroup;
				}
			}
			return null;
		}

		//Otherwise just find the first available group
		for(int i = 0; i < m_AnchorGroups.Count; i++)
		{
			if(m_AnchorGroups[i].ObjectAttributesCheck(interactiveObject) && m_AnchorGroups[i].GetAvailableAnchor() != null)
			{
				return m_AnchorGroups[i];
			}
		}
		return null;
	}
	#endregion
}
