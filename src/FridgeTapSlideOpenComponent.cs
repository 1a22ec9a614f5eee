/*
 * Overrides the tap sounds: CLOSED or CLOSING picks the second name in TAP_SFXs, and any other
 * state picks the first.
 */
using UnityEngine;
/**
 * @brief Open a fridge.
 */
public class FridgeTapSlideOpenComponent : TapSlideOpenComponent 
{

	// Override default TapOpenComponent TAP SFXs
	private readonly string[] TAP_SFXs = new string[] {"BDH_Kitch_FridgeDrawerOpen", "BDH_Kitch_FridgeDrawerClose"};

	protected override void PlayTapSFX(BaseTapOpenComponent.eOpenComponentState openState)
	{
		string selectedSFX;
		if (openState == BaseTapOpenComponent.eOpenComponentState.CLOSED || openState == BaseTapOpenComponent.eOpenComponentState.CLOSING)
		{	//if we are opening
			selectedSFX = TAP_SFXs[1];
		}
		else
		{
			selectedSFX = TAP_SFXs[0];
		}
		AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, selectedSFX);
	}
}
