/*
 * Couch sit anchor that seats animals at a separate anchor. Initialize saves the original
 * character anchor. Each acceptance check then points m_CharacterAnchor at the animal anchor or
 * back at the original, depending on whether the candidate has the ANIMAL attribute.
 */
using UnityEngine;

public class CouchSitCharacterAnimationAnchorComponent : SitCharacterAnimationAnchorComponent
{
	private Transform m_OriginalCharacterAnchor;
	[SerializeField] private Transform m_AnimalAnchor;
	
	public override void Initialize (InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		this.m_OriginalCharacterAnchor = this.m_CharacterAnchor;
		return;
	}
	
	public override bool IsInteractiveObjectAcceptable (InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		bool isAcceptable = base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus) && this.AnimationAnchorEnabled;
		// The anchor swap is a side effect of this check and happens only when the object is
		// acceptable.
		if (isAcceptable)
		{
			if (InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.ANIMAL))
			{
				this.m_CharacterAnchor = this.m_AnimalAnchor;
			}
			else
			{
				this.m_CharacterAnchor = this.m_OriginalCharacterAnchor;
			}
		}
		
		return isAcceptable;
	}
}
