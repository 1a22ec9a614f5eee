/*
 * Toggle button for a cookbook dropdown arrow. Releasing, cancelling or setting its state swaps
 * the sprite names on each entry of m_ButtonSprites between an up set and a down set. It also
 * tweens the arrow transform's euler angles toward a matching target rotation. Only one rotation
 * tween is kept, and any earlier one is killed before a new one starts. While that tween is
 * active, OnButtonFire ignores presses, so the ButtonFiredResponse event is raised only once the
 * arrow has stopped turning.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CookbookArrowUIButton : UIToggleButton{

	public event UIButtonResponse ButtonFiredResponse;

	[Header("Cookbook Arrow Parameters")]
	[SerializeField] protected RecipeScrollerEntry m_RecipeScrollerEntry = null;
	[SerializeField] protected List<AlriLix> m_ButtonSprites;
	[SerializeField] protected Transform m_ArrowSprite = null;
	[SerializeField] protected Vector3 m_RotateToUp;
	[SerializeField] protected Vector3 m_RotateToDown;
	[SerializeField] protected Ease m_RotateUpEase;
	[SerializeField] protected Ease m_RotateDownEase;

	[SerializeField] protected float m_RotateUpTime;
	[SerializeField] protected float m_RotateDownTime;
	/// <summary>
	/// Holds the most recent rotation tween, which also gates OnButtonFire.
	/// </summary>
	private Tweener m_DOTweenHandler = null;

	//If we find these strings again in another class, we have major problems
	private readonly string[] BUTTON_UP_STRINGS = {
		"Cookbook_Dropdown_02_TopBottom",
		"Cookbook_Dropdown_02_Middle",
		"Cookbook_Dropdown_02_TopBottom"		
	};

	/// <summary>
	/// Entry i of the chosen set goes to m_ButtonSprites[i]. The up set is used when SwitchSprites
	/// gets true.
	/// </summary>
	private readonly string[] BUTTON_DOWN_STRINGS = {
		"Cookbook_Dropdown_01_TopBottom",
		"Cookbook_Dropdown_01_Middle",
		"Cookbook_Dropdown_01_TopBottom"
	};

	public override bool OnButtonDown()
	{
		return base.OnButtonDown();
	}

	public override void OnButtonUp()
	{
		base.OnButtonUp();
		bool pressedSprites = true;

		// With m_UseButtonPressState off, a release always shows the up sprites. With it on, the
		// toggle state decides.
		if( m_UseButtonPressState && !m_ButtonOn )
		{
			pressedSprites = false;
		}

		SwitchSprites( pressedSprites );
	}

	public override void OnButtonCancel()
	{
		base.OnButtonCancel();
		bool pressedSprites = true;

		if( m_UseButtonPressState && !m_ButtonOn )
		{
			pressedSprites = false;
		}

		SwitchSprites( pressedSprites );
	}

	public override void SetButtonOn( bool buttonOn )
	{
		base.SetButtonOn( buttonOn );

		SwitchSprites( buttonOn );
	}

	public override void OnButtonFire()
	{
		// This passes only when no tween has been made yet or the last one has finished, so taps
		// during a rotation do nothing.
		if( m_DOTweenHandler == null || !m_DOTweenHandler.active )
		{
			base.OnButtonFire();
			// An event with no subscribers is null, so it is checked before the call.
			if( ButtonFiredResponse != null )
			{
				ButtonFiredResponse();
			}
		}
	}

	private void SwitchSprites(bool showButtonUp)
	{
		// With no sprite list, neither the sprites nor the arrow rotation change.
		if( m_ButtonSprites != null && m_ButtonSprites.Count > 0 )
		{
			string[] sprites;
			if( showButtonUp )
			{
				sprites = BUTTON_UP_STRINGS;
				
				if(m_DOTweenHandler != null)
				{
					// Killing the running tween keeps two tweens from writing eulerAngles at once.
					// The new one starts from the current, possibly mid-turn, angle.
					m_DOTweenHandler.Kill();
				}
				
				m_DOTweenHandler = DOTween.To(() => m_ArrowSprite.eulerAngles, x => m_ArrowSprite.eulerAngles = x, m_RotateToUp, m_RotateUpTime)
					.SetEase(m_RotateUpEase);
			}
			else
			{
				sprites = BUTTON_DOWN_STRINGS;
				
				if(m_DOTweenHandler != null)
				{
					m_DOTweenHandler.Kill();
				}
				
				m_DOTweenHandler = DOTween.To(() => m_ArrowSprite.eulerAngles, x => m_ArrowSprite.eulerAngles = x, m_RotateToDown, m_RotateDownTime)
					.SetEase(m_RotateDownEase);
			}

			// Indexes the three-entry sprite arrays, so more than three AlriLixs throws
			// IndexOutOfRangeException.
			for(int i = 0; i < m_ButtonSprites.Count; i++ )
			{
				m_ButtonSprites[i].SwitchSprite(sprites[i]);
			}
		}
	}

}
