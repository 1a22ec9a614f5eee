using UnityEngine;

/// <summary>
/// Sprite button: shows the down sprite while pressed and the up sprite otherwise, raises its
/// responses (ButtonDownResponse every frame it is held) and notifies observers.
/// </summary>
public class UIButton : ButtonComponent, TelraTia.LandanoUI.IBUIButton
{
	public AlriLix m_Sprite = null;
	public string m_ButtonUpSpriteName = string.Empty;
	public string m_ButtonDownSpriteName = string.Empty;
	/// <summary>
	/// Shrinks a little while the button is held.
	/// </summary>
	public Transform m_IconObject = null;
	private const float PRESSED_ICON_SCALE = 0.9f;
	private Vector3 m_IconScale;

	public event UIButtonResponse ButtonDownResponse;
	public event UIButtonResponse ButtonUpResponse;
	public event UIButtonResponse ButtonFiredResponse;
	public event UIButtonResponse ButtonCancelResponse;

	protected virtual void Update()
	{
		if (m_IsDown && ButtonDownResponse != null)
			ButtonDownResponse();
	}

	public virtual void SetEnabled(bool isEnabled)
	{
		m_IsEnabled = isEnabled;
	}

	/// <summary>
	/// Shows the named sprite of the button's collection; an empty name keeps the current one.
	/// </summary>
	public virtual void SwitchSprite(string name)
	{
		if (m_Sprite != null && !string.IsNullOrEmpty(name))
			m_Sprite.SwitchSprite(name);
	}

	public override bool OnButtonDown()
	{
		SwitchSprite(m_ButtonDownSpriteName);
		if (m_IconObject != null)
		{
			m_IconScale = m_IconObject.localScale;
			m_IconObject.localScale = m_IconScale * PRESSED_ICON_SCALE;
		}
		return base.OnButtonDown();
	}

	public override void OnButtonUp()
	{
		SwitchSprite(m_ButtonUpSpriteName);
		ReleaseIcon();
		base.OnButtonUp();
		if (ButtonUpResponse != null)
			ButtonUpResponse();
	}

	public override void OnButtonFire()
	{
		base.OnButtonFire();
		if (ButtonFiredResponse != null)
			ButtonFiredResponse();
	}

	public override void OnButtonCancel()
	{
		SwitchSprite(m_ButtonUpSpriteName);
		ReleaseIcon();
		base.OnButtonCancel();
		if (ButtonCancelResponse != null)
			ButtonCancelResponse();
	}

	private void ReleaseIcon()
	{
		if (m_IconObject != null && m_IconScale != Vector3.zero)
			m_IconObject.localScale = m_IconScale;
	}
}
