/*
 * Player that shows a stacked DVD's disk and moves the disk mesh under the player's slot anchor,
 * then reverses both on unstacking. The replace-child base class handles swapping out an existing
 * child.
 */
using UnityEngine;

public class DVDPlayerStackableComponent : ReplaceChildStackableComponent
{
	#region Private variables
	//--------------------------------------------------
	[SerializeField] private Transform m_DVDAnchor;
	//--------------------------------------------------
	#endregion

	#region Stackable component methods
	//--------------------------------------------------
	public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
	{
		DVDStackableComponent dvdStackableComponent = newStackableComponent as DVDStackableComponent;

		if (dvdStackableComponent != null)
		{
			// ToggleRenderers flips its state rather than setting it. This call must therefore
			// pair with the one in UnStackChild to keep box and disk visibility in step.
			dvdStackableComponent.ToggleRenderers();
			dvdStackableComponent.SetDiskParent(m_DVDAnchor);
		}

		return base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, true);
	}

	public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
	{
		DVDStackableComponent dvdStackableComponent = targetStackableComponent as DVDStackableComponent;

		if (dvdStackableComponent != null)
		{
			dvdStackableComponent.ToggleRenderers();
			dvdStackableComponent.ResetDiskParent();
		}

		return base.UnStackChild(targetStackableComponent, force);
	}
	//--------------------------------------------------
	#endregion
}
