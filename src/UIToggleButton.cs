/// <summary>
/// Button that stays on or off: firing it flips the state; a ToggleButtonGroup sets it by id.
/// </summary>
public class UIToggleButton : UIButton
{
	public int m_UIButtonID = 0;
	public bool m_UseButtonPressState = true;
	public bool m_ButtonOn = false;

	public virtual void SetButtonOn(bool buttonOn)
	{
		m_ButtonOn = buttonOn;
		if (m_UseButtonPressState)
			SwitchSprite(buttonOn ? m_ButtonDownSpriteName : m_ButtonUpSpriteName);
	}

	public override void OnButtonFire()
	{
		SetButtonOn(!m_ButtonOn);
		base.OnButtonFire();
	}
}
