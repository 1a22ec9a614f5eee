/*
 * Shows the up or the down sprite according to IsBtnUp, ignoring the name passed in.
 */
using UnityEngine;

public class CustomizationToggleUIButton : UIButton
{
	protected bool m_IsUp = true;

	public bool IsBtnUp
	{
		get
		{
			return m_IsUp;
		}
		set
		{
			m_IsUp = value;
		}
	}

	public override void SwitchSprite(string name)
	{
		if (m_IsUp)
		{
			m_Sprite.SwitchSprite(m_ButtonUpSpriteName);
		}
		else
		{
			m_Sprite.SwitchSprite(m_ButtonDownSpriteName);
		}
	}
}
