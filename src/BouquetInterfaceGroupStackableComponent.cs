/*
 * Keeps a bouquet's flower layout in step with its interface. Each stacked flower is mapped to the
 * index of the anchor it sits on, and that index is mapped to the flower's formatted name.
 * StackChild lets the interface helper adjust the requested anchor index and stacks through the
 * base class. It then records the flower, changes its visual layer and resizes the bounds.
 * UnStackChild removes the records, and a rejected object closes an open interface.
 */
using System.Collections.Generic;
using UnityEngine;

public class BouquetInterfaceGroupStackableComponent : BaseInterfaceAnchorGroupStackableComponent
{
	#region Private variables
	//--------------------------------------------------
	protected Dictionary<int, string> m_AnchorIndexToFlowerNameDictionary = new Dictionary<int, string>();
	//--------------------------------------------------
	#endregion

	#region Stackable component methods
	//--------------------------------------------------
	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		bool isAcceptable = base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);

		// An object rejected while the interface is open closes the panel, so it does not stay up
		// for an item that cannot be placed.
		if(!isAcceptable
			&& m_InterfaceComponent != null
			&& m_InterfaceComponent.IsEnabled == true)
		{
			m_InterfaceComponent.OnCloseButtonFired();
		}

		return isAcceptable;
	}

	public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
	{
		// forcedAnchorIndex is passed by reference, so the helper may replace the index before the
		// base stacks the child.
		HandleResultToInterfaceIndex(ref forcedAnchorIndex, false);

		bool isSuccess = base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, playSFX);

		if (isSuccess)
		{
			AddFlowerToDictionaries(newStackableComponent);
			ChangeVisualContainerLayer(newStackableComponent);
			ResizeToFitBounds();
		}

		// The stack callback fires whenever the interface is open, whether or not the stack
		// succeeded.
		if (m_InterfaceComponent != null
			&& m_InterfaceComponent.IsEnabled == true
			&& m_OnStackChild != null)
		{
			m_OnStackChild();
		}

		return isSuccess;
	}

	public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
	{
		bool isSuccess = base.UnStackChild(targetStackableComponent, force);

		if (isSuccess)
		{
			RemoveFlowerFromListAndDictionaries(targetStackableComponent);
			ChangeVisualContainerLayer(targetStackableComponent);
			ResizeToFitBounds();
		}

		return isSuccess;
	}
	//--------------------------------------------------
	#endregion

	#region Private methods
	//--------------------------------------------------
	private void AddFlowerToDictionaries(StackableComponent newStackableComponent)
	{
		for (int i = 0; i < m_Anchors.Count; i++)
		{
			// The anchor index is found by matching the child's parent transform. This only works
			// once the base stack has parented the child under its anchor. With no match, nothing
			// is recorded.
			if (m_Anchors[i] == newStackableComponent.InteractiveObject.transform.parent)
			{
				m_StackToAnchorIndexDictionary.Add(newStackableComponent, i);
				AddToFlowersDictionary(newStackableComponent, i);
				break;
			}
		}
	}

	private void RemoveFlowerFromListAndDictionaries(StackableComponent stackableComponent)
	{
		if (m_StackToAnchorIndexDictionary.ContainsKey(stackableComponent))
		{
			// The anchor index is the key into the name map. The name entry is dropped first, then
			// the child's own entry.
			int indexOfFlowerName = m_StackToAnchorIndexDictionary[stackableComponent];

			if (m_AnchorIndexToFlowerNameDictionary.ContainsKey(indexOfFlowerName))
			{
				string flowerName = m_AnchorIndexToFlowerNameDictionary[indexOfFlowerName];

				if (flowerName != null)
				{
					m_AnchorIndexToFlowerNameDictionary.Remove(indexOfFlowerName);
				}
			}

			m_StackToAnchorIndexDictionary.Remove(stackableComponent);
		}
	}

	private void AddToFlowersDictionary(StackableComponent newStackableComponent, int anchorIndex)
	{
		if (m_AnchorIndexToFlowerNameDictionary != null)
		{

			// An existing entry is overwritten, so each anchor index holds one name: that of the
			// last flower stacked there.
			if (m_AnchorIndexToFlowerNameDictionary.ContainsKey(anchorIndex))
			{
				m_AnchorIndexToFlowerNameDictionary[anchorIndex] = newStackableComponent.InteractiveObject.CachedFormattedName;
			}
			else
			{
				m_AnchorIndexToFlowerNameDictionary.Add(anchorIndex, newStackableComponent.InteractiveObject.CachedFormattedName);
			}
		}
	}
	//--------------------------------------------------
	#endregion
}
