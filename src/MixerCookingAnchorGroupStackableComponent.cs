/*
 * Mixer station that accepts only mixer ingredients on its normal anchors but lets any item onto
 * the final-product anchor. Rejected items are dropped beside it through a simulated drag end.
 * Before a new item is stacked, any item already on the final-product anchor is moved aside and
 * unstacked.
 */
using UnityEngine;

public class MixerCookingAnchorGroupStackableComponent : CookingAnchorGroupStackableComponent
{
	#region Stackable Methods
	//--------------------------------------------------
	public override bool StackChild(
		StackableComponent newStackableComponent,
		bool snapChild = false,
		float customDuration = 0,
		int forcedAnchorIndex = -1,
		bool playSFX = true)
	{
		// Membership is tested by the object's formatted name against the recipe collection's
		// ingredient set.
		bool isStackable = ApplicationServices.Instance.RecipeService.RecipeCollectionSO.MixerIngredientHashSet.Contains(newStackableComponent.InteractiveObject.CachedFormattedName);
		// Example: with a free anchor, a non-ingredient passes only if forcedAnchorIndex equals
		// FinalProductAnchorIndex. With no free anchor (-1), every item is dropped aside.
		if (GetFreeAnchorIndex() == -1 || (isStackable == false && forcedAnchorIndex != FinalProductAnchorIndex))
		{
			DropOnTheSide(newStackableComponent);
			return false;
		}

		for (int i = 0; i < m_ChildStackableComponents.Count; i++)
		{
			if (m_ChildStackableComponents[i].InteractiveObject.transform.parent == m_FinalProductAnchor)
			{
				// The item is moved beside the station first, so the simulated drag end starts
				// from that spot.
				DropOnTheSide(m_ChildStackableComponents[i]);
				UnStackChild(m_ChildStackableComponents[i]);
			}
		}

		return base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, playSFX);
	}
	//--------------------------------------------------
	#endregion

	#region Private methods
	//--------------------------------------------------
	private void DropOnTheSide(StackableComponent stackableComponent)
	{
		stackableComponent.InteractiveObject.transform.position = ReplacedItemAnchor.transform.position;
		GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(stackableComponent.InteractiveObject);
	}
	//--------------------------------------------------
	#endregion
}
