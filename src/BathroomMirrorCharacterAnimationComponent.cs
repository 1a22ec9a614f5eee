/*
 * Character animation anchor with no behaviour of its own beyond its base class.
 */
using UnityEngine;

public class BathroomMirrorCharacterAnimationComponent : CharacterAnimationAnchorComponent
{
	public BathroomMirrorCharacterAnimationComponent ()
	{
	}
}
