/*
 * Places and plays an arrow hint beside a character's anchor. Initialize stores the anchor
 * component and stops any running hint. PlayHint then moves the hint to that anchor plus an offset
 * and starts the animation. The m_IsHintPlaying flag, shared with the base class, makes further
 * PlayHint calls do nothing until StopHint clears it.
 */
using UnityEngine;

public class ActivityArrowHint : BaseArrowHint
{
	private Vector3 m_HintOffset = BaseArrowHint.DEFAULT_HINT_OFFSET;
	private CharacterAnimationAnchorComponent m_AnimationAnchorComponent;
	
	public Vector3 HintOffset
	{
		get
		{
			return this.m_HintOffset;
		}
		set
		{
			this.m_HintOffset = value;
			return;
		}
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		this.m_AnimationAnchorComponent = null;
		return;
	}
	
	public void Initialize (CharacterAnimationAnchorComponent animationAnchorComponent)
	{
		this.m_AnimationAnchorComponent = animationAnchorComponent;
		this.StopHint();
		return;
	}
	
	public void PlayHint (GameEnums.eCharacters characterType)
	{
		this.PlayHint(characterType, this.m_HintOffset);
		return;
	}
	
	public void PlayHint (GameEnums.eCharacters characterType, Vector3 offsetFromAnimationAnchor)
	{
		// Initialize must be called before this, because the stored anchor component is used here
		// without a null check.
		if (this.m_IsHintPlaying)
		{
			return;
		}
		
		this.m_IsHintPlaying = true;
		Transform characterAnchor = this.m_AnimationAnchorComponent.GetCharacterAnchor(characterType);
		this.transform.position = new Vector3(characterAnchor.position.x + offsetFromAnimationAnchor.x, characterAnchor.position.y + offsetFromAnimationAnchor.y, characterAnchor.position.z + offsetFromAnimationAnchor.z);
		this.PlayHintAnimation();
		return;
	}
	
	public void StopHint ()
	{
		this.m_IsHintPlaying = false;
		this.StopHintAnimation();
		return;
	}
}
