/*
 * Holder that replaces its first child when full. The old child is unstacked and dropped through a
 * simulated drag end, and the new one is then stacked.
 */
using UnityEngine;

public class ReplaceChildStackableComponent : StackableComponent
{

	#region Stackable Methods
	//-------------------------------------------
	public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
	{
		if (base.HasAvailableAnchor(null) == false && m_ChildStackableComponents.Count > 0)
		{
			// Remove child
			StackableComponent childStackableComponent = m_ChildStackableComponents[0];

			if (childStackableComponent != null)
			{
				InteractiveObject childInteractiveObject = childStackableComponent.InteractiveObject;
				UnStackChild(childStackableComponent);
				GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(childInteractiveObject);
			}

		}

		return base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, true);
	}

	/// <summary>
	/// Always reports room, so the base never rejects an item for lack of anchors. StackChild
	/// checks the base's real answer instead.
	/// </summary>
	protected override bool HasAvailableAnchor(InteractiveObject interactiveObject)
	{
		return true;
	}
	//-------------------------------------------
	#endregion

}
