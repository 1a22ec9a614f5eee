/*
 * Sit anchor linked to a computer. An accepted character drop turns the computer on, removing the
 * character turns it off, and the character's computer-use animation is chosen from the computer's
 * game index.
 */
using UnityEngine;

public class ComputerCharacterAnimationAnchorComponent : SitCharacterAnimationAnchorComponent
{
	[SerializeField] protected Computer m_Computer;
	[SerializeField] protected float m_FirstGameComputerAnimationIndex;
	[SerializeField] protected float m_SecondGameComputerAnimationIndex;
	[SerializeField] protected float m_ThirdGameComputerAnimationIndex;
	
	public override void Initialize (InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		this.m_Computer.Init();
		return;
	}
	
	public override void OnCharacterRemoved ()
	{
		this.m_Computer.TurnoOff();
		base.OnCharacterRemoved();
		return;
	}
	
	protected override bool OnCharacterDropped (InteractiveObject interactiveObject)
	{
		bool isDropAccepted = base.OnCharacterDropped(interactiveObject);
		if (isDropAccepted)
		{
			this.m_Computer.TurnOn();
		}
		
		return isDropAccepted;
	}
	
	protected override void PlayAnimation (CharacterComponent characterComponent)
	{
		base.PlayAnimation(characterComponent);
		// Computer advances this index on every TurnOn, so it names the game after the one last
		// started. The values 0, 1 and 2 each select one of the three serialized animation values;
		// any other value adds no computer animation.
		switch (this.m_Computer.CurrentGameIndex)
		{
			case 0:
				characterComponent.CharacterAnimationController.PlayComputerUseAnimation(this.m_FirstGameComputerAnimationIndex);
				break;
			case 1:
				characterComponent.CharacterAnimationController.PlayComputerUseAnimation(this.m_SecondGameComputerAnimationIndex);
				break;
			case 2:
				characterComponent.CharacterAnimationController.PlayComputerUseAnimation(this.m_ThirdGameComputerAnimationIndex);
				break;
		}
		
		return;
	}
}
