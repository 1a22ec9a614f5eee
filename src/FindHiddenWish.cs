/*
 * Wish for finding a hidden object that keeps the base completion check, supplies its own bubble
 * and idle icon names, and gives no tap animation.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class FindHiddenWish : Wish {
	/// <summary>
	/// Icon names returned by the two getters below.
	/// </summary>
	private const string BUBBLE_ICON_NAME = "Wish_Bubble_Find";
	private const string IDLE_ICON_NAME = "Wish_Dot_Find";
	
	public FindHiddenWish(InteractiveObject wishedForObject) : base(wishedForObject) {
	}

	public FindHiddenWish(InteractiveObject wishedForObject, int reward) : base(wishedForObject, reward) {
	}

	public FindHiddenWish(string wishedForObject) : base(wishedForObject) {
	}

	public FindHiddenWish(string wishedForObject, int reward) : base(wishedForObject, reward) {
	}
	
	/// <summary>
	/// Returns null, so callers get no tween sequence to play when the bubble is tapped.
	/// </summary>
	public override Sequence OnBubbleTappedSequence(Transform transform)
	{
		//Don't need to do anything here since the camera will respond to the check in WishReceiver
		
		return null;
	}
	
	public override bool ValidateWishCompletion(InteractiveObject interactiveObject)	{
		return base.ValidateWishCompletion(interactiveObject);
	}
	
	public override string GetIdleIconName() {
		return IDLE_ICON_NAME;
	}

	public override string GetBubbleIconName()	{
		return BUBBLE_ICON_NAME;
	}
	
}
