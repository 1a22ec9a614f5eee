/*
 * Dance floor anchor that plays a randomly chosen dance. It makes a character drop what it holds
 * only when either hand holds one of the listed instruments or books. The static constructor fills
 * that list of names, which MakeCharacterDropObjects checks against each held object's
 * CachedFormattedName.
 */
using UnityEngine;

using System;

using System.Collections.Generic;

public class DanceFloorCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
	/// <summary>
	/// Formatted object names that, when held in either hand, cause MakeCharacterDropObjects to
	/// make the character drop its objects.
	/// </summary>
	private static readonly List<string> OBJECTS_TO_DROP;
	
	protected override void MakeCharacterDropObjects (CharacterComponent characterComponent)
	{
		if (characterComponent != null)
		{
			CharacterHandsManager characterHandsManager = characterComponent.CharacterHandsManager;
			if (characterHandsManager != null)
			{
				InteractiveObject objectInLeftHand = characterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
				InteractiveObject objectInRightHand = characterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);
				// && binds tighter than ||, so this reads as "left hand matches" or "right hand
				// matches". If either matches, DropObjects is called once.
				if (objectInLeftHand != null && DanceFloorCharacterAnimationAnchorComponent.OBJECTS_TO_DROP.Contains(objectInLeftHand.CachedFormattedName) || objectInRightHand != null && DanceFloorCharacterAnimationAnchorComponent.OBJECTS_TO_DROP.Contains(objectInRightHand.CachedFormattedName))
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
			// Integer Random.Range excludes the upper bound, so danceIndex is either 0 or 1.
			int danceIndex = UnityEngine.Random.Range(0, 2);
			characterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.DANCE_INDEX, danceIndex);
			characterComponent.CharacterAnimationController.ResetLastTrigger();
			characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.DANCE, true);
		}
		
		return;
	}
	
	static DanceFloorCharacterAnimationAnchorComponent ()
	{
		List<string> objectsToDrop;
		objectsToDrop = new List<string>();
		objectsToDrop.Add("AcousticGuitar");
		objectsToDrop.Add("Bass");
		objectsToDrop.Add("ElectricGuitar");
		objectsToDrop.Add("Book01");
		objectsToDrop.Add("Book02");
		objectsToDrop.Add("Book03");
		objectsToDrop.Add("Book04");
		objectsToDrop.Add("Book05");
		objectsToDrop.Add("Book06");
		objectsToDrop.Add("Book07");
		objectsToDrop.Add("Book08");
		objectsToDrop.Add("Book09");
		objectsToDrop.Add("Book10");
		objectsToDrop.Add("Book11");
		objectsToDrop.Add("Book12");
		DanceFloorCharacterAnimationAnchorComponent.OBJECTS_TO_DROP = objectsToDrop;
		return;
	}
}
