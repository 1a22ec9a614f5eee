/*
 * Dishwasher holder that plays a positional dish-loading sound under the object after each
 * successful stack. On failure no sound plays and false is returned.
 */
using UnityEngine;

public class DishwasherStackableComponent : StackableComponent
{

	#region Stackable Methods
	//-------------------------------------------
	public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true) 
	{
		// playSFX is not forwarded, so the base uses its default.
		if (base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex))
		{
			AudioManager.Instance.Play3DSFXUnderTransform(
				InteractiveObject.gameObject,
				AudioManager.eSfxType.SFX,
				InteractiveObject.transform,
				"BDH_Kitch_DishInDishWash");

			return true;
		}

		return false;
	}
	//-------------------------------------------
	#endregion

}
