using UnityEngine;

/// <summary>
/// Touchable button base: takes the touches that hit its collider through a TouchableComponent and
/// tells its observers each state change, passing the ButtonState as the notification argument. A
/// touch released on the button fires it; one moved off it or cancelled is a cancel.
/// </summary>
public class ButtonComponent : BaseTouchable, ITouchable, IButton
{
	public enum ButtonState { ButtonDown, ButtonUp, ButtonFire, ButtonCancel }

	public bool m_IsEnabled = true;
	[SerializeField] protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface;
	[SerializeField] protected bool m_SwallowsTouches = true;
	[SerializeField] protected bool m_UseMultiTouches = false;
	[SerializeField] protected Camera m_Camera = null;
	protected TouchableComponent m_TouchableComponent = null;
	protected bool m_IsDown = false;

	protected virtual void Awake()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		TouchableComponentExtensions.CleanUp(m_TouchableComponent);
		m_TouchableComponent = null;
	}

	public bool IsDown(ISubject subject, object args) { return IsState(subject, args, ButtonState.ButtonDown); }
	public bool IsUp(ISubject subject, object args) { return IsState(subject, args, ButtonState.ButtonUp); }
	public bool IsFired(ISubject subject, object args) { return IsState(subject, args, ButtonState.ButtonFire); }
	public bool IsCanceled(ISubject subject, object args) { return IsState(subject, args, ButtonState.ButtonCancel); }

	bool IsState(ISubject subject, object args, ButtonState state)
	{
		return ReferenceEquals(subject, this) && args is ButtonState && (ButtonState)args == state;
	}

	/// <summary>
	/// True when the screen point lies on this button's collider as seen by its camera, or by any
	/// enabled camera when it has none; a button without a collider takes every point.
	/// </summary>
	protected bool IsScreenPointOver(Vector2 screenPoint)
	{
		Collider buttonCollider = GetComponent<Collider>();
		if (buttonCollider == null)
			return true;
		RaycastHit hit;
		foreach (Camera cam in m_Camera != null ? new[] { m_Camera } : Camera.allCameras)
			if (buttonCollider.Raycast(cam.ScreenPointToRay(screenPoint), out hit, float.MaxValue))
				return true;
		return false;
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		if (!m_IsEnabled || !isActiveAndEnabled || m_IsDown)
			return false;
		m_IsDown = true;
		return OnButtonDown();
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		if (m_IsDown && !IsScreenPointOver(evt.position))
		{
			m_IsDown = false;
			OnButtonCancel();
		}
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		if (!m_IsDown)
			return;
		m_IsDown = false;
		if (evt.phase == TouchPhase.Canceled)
		{
			OnButtonCancel();
			return;
		}
		OnButtonUp();
		if (m_IsEnabled)
			OnButtonFire();
	}

	/// <summary>
	/// Drops the press in progress, if any, as a cancel.
	/// </summary>
	public void CancelButton()
	{
		if (!m_IsDown)
			return;
		m_IsDown = false;
		OnButtonCancel();
	}

	public virtual bool OnButtonDown() { NotifyObservers(ButtonState.ButtonDown); return true; }
	public virtual void OnButtonUp() { NotifyObservers(ButtonState.ButtonUp); }
	public virtual void OnButtonFire() { NotifyObservers(ButtonState.ButtonFire); }
	public virtual void OnButtonCancel() { NotifyObservers(ButtonState.ButtonCancel); }
}
