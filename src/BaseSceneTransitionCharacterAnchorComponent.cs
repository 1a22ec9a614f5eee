/*
 * Anchor that takes a dropped character into another scene and later takes it back. Drops are
 * refused while an ad is being attempted, the loading screen shows, the heart meter is in payoff,
 * a confirmation popup is the current view or the flow is busy. GoToVirtualScene reads and clears
 * m_CurrentDroppedCharacter, then triggers SceneAction additively. RemoveCharacterFromAnchor later
 * detaches the returning character and fires the shared m_OnLeavingVirtualMirror when clothes
 * changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseSceneTransitionCharacterAnchorComponent : CharacterAnimationAnchorComponent
{
	/// <summary>
	/// Flow action name that GoToVirtualScene passes to TriggerAction; subclasses override it.
	/// </summary>
	virtual protected string SceneAction { get { return string.Empty; } }

	[SerializeField] protected GameEnums.eCharacterAnimationTriggers m_AnimationNameOnVirtualMirrorExit = GameEnums.eCharacterAnimationTriggers.IDLE;
	[SerializeField] protected Transform m_CharacterAnchorOnVirtualMirrorExit = null;

	/// <summary>
	/// NONE means no character is pending; GoToVirtualScene copies the value into the passed data
	/// and then resets it.
	/// </summary>
	protected GameEnums.eCharacters m_CurrentDroppedCharacter = GameEnums.eCharacters.NONE;
	/// <summary>
	/// Static, so every instance shares one delegate; a plain assignment replaces any earlier
	/// subscribers.
	/// </summary>
	public static System.Action<Vector3> m_OnLeavingVirtualMirror = null;

	#region Interactive Object 
	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		if (Landano.Advertisements.AdvertisementHelper.IsAttemptingToShowAd)
			return false;

		return base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);
	}
	#endregion

	#region custom actions
	virtual public void ForceCharacterOnMirrorExitAnchor(InteractiveObject character, int clothingChangedCount)
	{	// custom override for collecting points onAnimOut because if we do it in RemoveCharacterFromAnchor it would check PetStatus only and not visuals 
		// Any positive count marks the wish as completed, e.g. 0 gives false and 2 gives true.
		m_CustomActivityWishCompletedOverride = clothingChangedCount > 0;
		m_IsEmpty = false;
		m_Character = character;
	}

	#endregion
	#region character dropping
	protected override bool OnCharacterDropped(InteractiveObject interactiveObject)
	{
		// GameServices.IsInstanceNull is tested before the heart meter, so the || short-circuit
		// stops before touching a missing instance.
		if (ApplicationServices.Instance.LoadingScreenService.IsShowing ||
			GameServices.IsInstanceNull ||
			GameServices.Instance.UIService.HeartMeter.IsInPayoff() ||
			FlowManager.Instance.CurrentView is ConfirmationPopupView ||
			FlowManager.Instance.IsBusy)
			return false;

		if (!GameServices.IsInstanceNull)
			GameServices.Instance.UIService.HeartMeter.TryPopAllBalloons();

		return base.OnCharacterDropped(interactiveObject);
	}

	override protected void MakeCharacterDropObjects(CharacterComponent characterComponent)
	{
		characterComponent.DropObjects(m_AnchorToDropObjectFromCharacterHands, true);
	}

	virtual protected void GoToVirtualScene()
	{
		// Unsubscribing first makes each subscription run only once; removing a handler that is
		// not subscribed does nothing.
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone -= GoToVirtualScene;

		Dictionary<string, object> passOnData = new Dictionary<string, object>();
        Telemetry.VirtualCloset_Selected(System.Enum.GetName(typeof(GameEnums.eCharacters), m_CurrentDroppedCharacter));
		passOnData.Add("CHARACTER_KEY", m_CurrentDroppedCharacter);

		// Cleared only after the value is copied into passOnData, so the next drop starts from
		// NONE.
		m_CurrentDroppedCharacter = GameEnums.eCharacters.NONE;

		// Additive mode loads the target scene without unloading the current one.
		FlowManager.Instance.TriggerAction(SceneAction, passOnData, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}

	protected virtual void RemoveCharacterFromAnchor(InteractiveObject character, int clothingChangedCount)
	{
		CharacterComponent charComp = character.GetInteractiveComponent<CharacterComponent>();

		if (charComp.CharacterAnimationAnchorComponent != null)
		{
			charComp.CharacterAnimationAnchorComponent.OnCharacterRemoved();
		}

		// The previous anchor is told first, then this anchor claims the character.
		charComp.CharacterAnimationAnchorComponent = this;

		if (character.SurfaceAnchor != null)
		{
			character.SurfaceAnchor.DetachObject(character);
		}

		ExitCharacter();	// < -- cannot be placed above because calls OnCharacterRemoved() of the anchor 

		// After the assignment above, this calls this anchor's own OnCharacterRemoved.
		charComp.CharacterAnimationAnchorComponent.OnCharacterRemoved();
		charComp.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);

		// The position event fires only when at least one clothing change happened and a handler
		// is set.
		if (clothingChangedCount > 0 && m_OnLeavingVirtualMirror != null)
		{
            m_OnLeavingVirtualMirror(charComp.WishReceiver.transform.position);
        }
	}
	#endregion
}
