using UnityEngine;

/// <summary>
/// Only able to take a child at the position set in anchor
/// </summary>
public class OrderedStackableComponent : StackableComponent
{
	#region Private variables
	//--------------------------------------------------
	protected int m_AnchorsUsed;
	//--------------------------------------------------
	#endregion

	#region Stackable component methods
	//--------------------------------------------------
	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		if (base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus))
		{
			// Full once the count reaches the number of anchors.
			return (m_AnchorsUsed < m_Anchors.Count);
		}

		return false;
	}

	public override bool StackChild(
		StackableComponent newStackableComponent,
		bool snapChild = false,
		float customDuration = 0,
		int forcedAnchorIndex = -1,
		bool playSFX = true)
	{
		// Always plays the sound, whatever the caller asked.
		if(base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, true))
		{
			m_AnchorsUsed++;
			return true;
		}

		return false;
	}

	public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
	{
		if (base.UnStackChild(targetStackableComponent, force))
		{
			m_AnchorsUsed--;

			// AnchorsUsed is contiguous and should help in knowing if we need to swap the empty position with
			// another stackable

			StackableComponent secondStack = null;
			// go through the array backwards
			// if the stack is empty move all the elements before that are set on following anchors forward
			// keep one and one only empty stack at the front
			for (int i = m_Anchors.Count - 1; i >= 0; i--)
			{
				if (secondStack == null)
				{
					// we are moving towards the array start, first non empty stack we find we assume that all the
					// elements preceding it are set from anchors preceeding its index because is being worked with
					// contiguously
					if (m_ChildrenByAnchorDictionary[m_Anchors[i]].Count > 0)
					{
						secondStack = m_ChildrenByAnchorDictionary[m_Anchors[i]][0];
					}
				}
				else if(m_ChildrenByAnchorDictionary[m_Anchors[i]].Count == 0)
				{
					//force unstack
					base.UnStackChild(secondStack, true);
					//force restack and snap to the position of the anchor
					base.StackChild(secondStack, true);

					return true;
				}
			}

			return true;
		}

		return false;
	}
	//--------------------------------------------------
	#endregion

	#region Private methods
	//--------------------------------------------------
	protected override Transform FindClosestAnchor(Vector3 targetPosition, InteractiveObject interactiveObject, bool ignoreAttachedItem = false)
	{
		for (int i = 0; i < m_Anchors.Count; i++)
		{
			// Returns the first empty anchor in order, whatever the position. When
			// ignoreAttachedItem is true this always returns null.
			if (!ignoreAttachedItem && m_ChildrenByAnchorDictionary[m_Anchors[i]].Count == 0)
			{
				return m_Anchors[i];
			}
		}

		return null;
	}
	//--------------------------------------------------
	#endregion
}
