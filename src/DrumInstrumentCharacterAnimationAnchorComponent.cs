/*
 * Drum anchor that hands drumsticks to the seated character. Initialize caches each stick's local
 * position and rotation as placed under the drum, then hides the sticks. When a character is
 * added, the sticks are shown, parented to the character's hand anchors and given the cached local
 * pose there. When the character is removed, the sticks are parented back to the drum and hidden.
 */
using UnityEngine;



public class DrumInstrumentCharacterAnimationAnchorComponent : InstrumentCharacterAnimationAnchorComponent
{
	[SerializeField] protected Renderer m_LeftDrumStick;
	[SerializeField] protected Renderer m_RightDrumStick;
	private Vector3 m_LeftStickCachedPosition;
	private Vector3 m_LeftStickCachedRotation;
	private Vector3 m_RightStickCachedPosition;
	private Vector3 m_RightStickCachedRotation;
	
	public override void Initialize (InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		// This must run before any character is added, because OnCharacterAdded applies these
		// cached values relative to the hand anchors.
		this.m_LeftStickCachedPosition = this.m_LeftDrumStick.transform.localPosition;
		this.m_LeftStickCachedRotation = this.m_LeftDrumStick.transform.localEulerAngles;
		this.m_RightStickCachedPosition = this.m_RightDrumStick.transform.localPosition;
		this.m_RightStickCachedRotation = this.m_RightDrumStick.transform.localEulerAngles;
		this.m_LeftDrumStick.gameObject.SetActive(false);
		this.m_RightDrumStick.gameObject.SetActive(false);
		return;
	}
	
	protected override void OnCharacterAdded ()
	{
		base.OnCharacterAdded();
		if (this.m_Character != null)
		{
			this.m_LeftDrumStick.gameObject.SetActive(true);
			this.m_RightDrumStick.gameObject.SetActive(true);
			CharacterComponent characterComponent = this.m_Character.GetInteractiveComponent<CharacterComponent>();
			this.m_LeftDrumStick.transform.parent = characterComponent.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.LEFT);
			this.m_LeftDrumStick.transform.localPosition = this.m_LeftStickCachedPosition;
			this.m_LeftDrumStick.transform.localEulerAngles = this.m_LeftStickCachedRotation;
			this.m_RightDrumStick.transform.parent = characterComponent.CharacterHandsManager.GetHandAnchor(GameEnums.eCharacterHand.RIGHT);
			this.m_RightDrumStick.transform.localPosition = this.m_RightStickCachedPosition;
			this.m_RightDrumStick.transform.localEulerAngles = this.m_RightStickCachedRotation;
		}
		
		return;
	}
	
	public override void OnCharacterRemoved ()
	{
		base.OnCharacterRemoved();
		// Setting parent keeps the world pose, so the sticks' local pose is only applied again on
		// the next OnCharacterAdded.
		this.m_LeftDrumStick.transform.parent = this.transform;
		this.m_RightDrumStick.transform.parent = this.transform;
		this.m_LeftDrumStick.gameObject.SetActive(false);
		this.m_RightDrumStick.gameObject.SetActive(false);
		return;
	}
}
