/*
 * Turns a character anchor around the Y axis, driven by a slider and by screen drags. Initialize
 * must run first: it registers this object as the slider's observer, initializes the slider and
 * touch handler, and hooks the drag delegate. Slider notifications then set the anchor's Y angle.
 * Drags feed back into the slider value. The panel shows and hides with zero duration.
 */
using UnityEngine;

public class VirtualMirrorRotationSlider : SubjectObserver
{
	[SerializeField]
	protected RalvovikUISlider m_CharacterRotationSlider;

	[SerializeField]
	protected AlriLix m_CharacterRotationSliderSprite;

	[SerializeField]
	protected UITouchHandler m_CharacterRotationTouchHandler;

	[SerializeField]
	protected Transform m_RotationAnchor;

	[SerializeField]
	protected EliteUIPanel m_Panel;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Undoes the observer registration made in Initialize.
		m_CharacterRotationSlider.UnregisterObserver(this);
	}

	public void Initialize()
	{
		m_CharacterRotationSlider.RegisterObserver(this);
		m_CharacterRotationSlider.Initialize();
		m_CharacterRotationTouchHandler.Initialize();
		m_CharacterRotationTouchHandler.m_ScreenDraggedDelegate = OnScreenDragged;
		m_CharacterRotationTouchHandler.ActivateTouch();
	}

	public void ShowPanel()
	{
		m_Panel.Show(0f);
	}

	public void HidePanel()
	{
		m_Panel.Hide(0f);
	}

	private void OnRotationSliderChange(float rotation)
	{
		// Only Y is set, so any X or Z rotation on the anchor is reset to zero.
		m_RotationAnchor.localEulerAngles = new Vector3(0f, rotation, 0f);
	}

	private void OnScreenDragged(Vector2 deltaPosition)
	{
		// Horizontal drag is subtracted, so dragging right by 10 lowers the slider value by 10.
		float newRotation = m_CharacterRotationSlider.CurrentValue - deltaPosition.x;
		if (newRotation > m_CharacterRotationSlider.m_MinValue)
		{
			newRotation -= m_CharacterRotationSlider.m_MinValue;
		}
		else if (newRotation < m_CharacterRotationSlider.m_MaxValue)
		{
			newRotation = m_CharacterRotationSlider.m_MinValue + newRotation;
		}
		m_CharacterRotationSlider.CurrentValue = newRotation;
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		if (subject is UISlider)
		{
			// Notifications from any UISlider are unboxed as float, and a payload of another type
			// would throw InvalidCastException.
			OnRotationSliderChange((float)args);
		}
	}
}
