/*
 * Rotates which one of several character anchors on one object is enabled. Initialize subscribes
 * to each anchor's removal event and enables only the anchor at m_CurrentIndex. Whenever a
 * character leaves any anchor, the index advances and wraps, and only the new current anchor stays
 * enabled. ForceCharacterAnimationAnchorComponent enables a given anchor directly without changing
 * the index.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

public class MultipleCharacterAnchorComponent : BaseInteractiveComponent
{
	[SerializeField] protected List<CharacterAnimationAnchorComponent> m_CharacterAnimationAnchorComponents;
	protected int m_CurrentIndex;
	
	public MultipleCharacterAnchorComponent ()
	{
		this.m_CharacterAnimationAnchorComponents = new List<CharacterAnimationAnchorComponent>();
		return;
	}
	
	public override void Initialize (InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		for (int i = 0; i < this.m_CharacterAnimationAnchorComponents.Count; i++)
		{
			if (this.m_CharacterAnimationAnchorComponents[i] != null)
			{
				this.m_CharacterAnimationAnchorComponents[i].m_OnCharacterRemoved += new Action<CharacterAnimationAnchorComponent>(this.OnCharacterRemoved);
				this.m_CharacterAnimationAnchorComponents[i].MultipleAnimationAnchorEnabled = (i == this.m_CurrentIndex ? true : false);
			}
		}
		
		return;
	}
	
	public CharacterAnimationAnchorComponent GetAvailableCharacterAnchorComponent ()
	{
		for (int i = 0; i < this.m_CharacterAnimationAnchorComponents.Count; i++)
		{
			// Returns the first non-null anchor whose AnimationAnchorEnabled is true, or null if
			// there is none.
			if (this.m_CharacterAnimationAnchorComponents[i] != null && this.m_CharacterAnimationAnchorComponents[i].AnimationAnchorEnabled)
			{
				return this.m_CharacterAnimationAnchorComponents[i];
			}
		}
		
		return null;
	}
	
	public void ForceCharacterAnimationAnchorComponent (CharacterAnimationAnchorComponent characterAnimationAnchorComponent)
	{
		for (int i = 0; i < this.m_CharacterAnimationAnchorComponents.Count; i++)
		{
			if (this.m_CharacterAnimationAnchorComponents[i] != null)
			{
				// Passing null or an anchor not in the list disables every anchor.
				this.m_CharacterAnimationAnchorComponents[i].MultipleAnimationAnchorEnabled = (this.m_CharacterAnimationAnchorComponents[i] == characterAnimationAnchorComponent ? true : false);
			}
		}
		
		return;
	}
	
	protected void OnCharacterRemoved (CharacterAnimationAnchorComponent characterAnimationAnchorComponent)
	{
		// Example with three anchors: index 2 becomes 3, which is not below Count, so it wraps to
		// 0 and only the first anchor is enabled. Null entries still count toward the rotation.
		this.m_CurrentIndex++;
		if (this.m_CurrentIndex >= this.m_CharacterAnimationAnchorComponents.Count)
		{
			this.m_CurrentIndex = 0;
		}
		
		for (int i = 0; i < this.m_CharacterAnimationAnchorComponents.Count; i++)
		{
			if (this.m_CharacterAnimationAnchorComponents[i] != null)
			{
				this.m_CharacterAnimationAnchorComponents[i].MultipleAnimationAnchorEnabled = (i == this.m_CurrentIndex ? true : false);
			}
		}
		
		return;
	}
}
