using UnityEngine;

using System;

using System.Collections.Generic;

/// <summary>
/// Dance spot that plays one of two dances and makes characters drop listed items first.
/// </summary>
public class DanceFloorCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
	private static readonly List<string> OBJECTS_TO_DROP;
	
	protected override void MakeCharacterDropObjects (CharacterComponent characterComponent)
	{
		if (characterComponent != null)
		{
			CharacterHandsManager characterHandsManager = characterComponent.CharacterHandsManager;
			if (characterHandsManager != null)
			{
				InteractiveObject interactiveObjectInHand = characterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
				InteractiveObject interactiveObjectInHand2 = characterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);
				// Drops both hands whenever either hand holds a listed object.
				if (interactiveObjectInHand != null && DanceFloorCharacterAnimationAnchorComponent.OBJECTS_TO_DROP.Contains(interactiveObjectInHand.CachedFormattedName) || interactiveObjectInHand2 != null && DanceFloorCharacterAnimationAnchorComponent.OBJECTS_TO_DROP.Contains(interactiveObjectInHand2.CachedFormattedName))
				{
					characterComponent.DropObjects(this.m_AnchorToDropObjectFromCharacterHands, false);
				}
			}
		}
		
		return;
	}
	
	protected override void PlayAnimation (CharacterComponent characterComponent)
	{
		if (characterComponent != null)
		{
			// Integer range excludes the upper bound, so the value is 0 or 1.
			int value = UnityEngine.Random.Range(0, 2);
			characterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.DANCE_INDEX, value);
			// Reset first so an earlier pending trigger does not override the dance.
			characterComponent.CharacterAnimationController.ResetLastTrigger();
			characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.DANCE, true);
		}
		
		return;
	}
	
	static DanceFloorCharacterAnimationAnchorComponent ()
	{
		// Names are matched against CachedFormattedName.
		List<string> oBJECTS_TO_DROP;
		oBJECTS_TO_DROP = new List<string>();
		oBJECTS_TO_DROP.Add("AcousticGuitar");
		oBJECTS_TO_DROP.Add("Bass");
		oBJECTS_TO_DROP.Add("ElectricGuitar");
		oBJECTS_TO_DROP.Add("Book01");
		oBJECTS_TO_DROP.Add("Book02");
		oBJECTS_TO_DROP.Add("Book03");
		oBJECTS_TO_DROP.Add("Book04");
		oBJECTS_TO_DROP.Add("Book05");
		oBJECTS_TO_DROP.Add("Book06");
		oBJECTS_TO_DROP.Add("Book07");
		oBJECTS_TO_DROP.Add("Book08");
		oBJECTS_TO_DROP.Add("Book09");
		oBJECTS_TO_DROP.Add("Book10");
		oBJECTS_TO_DROP.Add("Book11");
		oBJECTS_TO_DROP.Add("Book12");
		DanceFloorCharacterAnimationAnchorComponent.OBJECTS_TO_DROP = oBJECTS_TO_DROP;
		return;
	}
}
