/*
 * Awake registers a collider-tested touch handler, caches the min and max bounds in the slider's
 * own local space and applies the initial ratio. Each touch begin or move is turned into a ratio
 * by MoveTo and applied through SetRatio, which clamps it, places the handle and notifies.
 * CurrentValue converts between the value range and the ratio.
 */
using UnityEngine;

/// <summary>
/// Slider dragged along the line between its min and max bounds (x when horizontal, else y). Ratio
/// runs 0..1 along it, CurrentValue from m_MinValue to m_MaxValue; every change is sent to the
/// observers as the float value.
/// </summary>
public class UISlider : SubjectObserver, ITouchable
{
	public float m_MinValue = 0f;
	public float m_MaxValue = 1f;
	[SerializeField] protected float m_InitialRatio = 0f;
	[SerializeField] protected float m_ValueVelocity = 1f;
	[SerializeField] protected bool m_IsHorizontal = true;
	[SerializeField] protected Transform m_MinBound = null;
	[SerializeField] protected Transform m_MaxBound = null;
	[SerializeField] protected Transform m_Handle = null;
	[SerializeField] protected UIButton m_MinButton = null;
	[SerializeField] protected UIButton m_MaxButton = null;
	[SerializeField] protected Camera m_Camera = null;
	[SerializeField] protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface;
	[SerializeField] protected bool m_SwallowsTouches = true;
	[SerializeField] protected bool m_UseMultiTouches = false;

	protected TouchableComponent m_TouchableComponent = null;
	protected Vector3 m_MinLocalPosition;
	protected Vector3 m_MaxLocalPosition;
	protected float m_DistanceBetweenMinMax;
	private float m_Ratio;

	public float Ratio { get { return m_Ratio; } }

	public float CurrentValue
	{
		get { return Mathf.LerpUnclamped(m_MinValue, m_MaxValue, m_Ratio); }
		// The inverse of the lerp above: with min 10 and max 20, setting 15 gives (15 - 10) / 10 =
		// 0.5; equal min and max map every value to ratio 0, and values outside the range clamp in
		// SetRatio.
		set { SetRatio(m_MaxValue == m_MinValue ? 0f : (value - m_MinValue) / (m_MaxValue - m_MinValue)); }
	}

	protected virtual void Awake()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;
		m_MinLocalPosition = transform.InverseTransformPoint(m_MinBound.position);
		m_MaxLocalPosition = transform.InverseTransformPoint(m_MaxBound.position);
		// Only the chosen axis counts: bounds at local x -2 and 3 give 5. A zero distance makes
		// MoveTo ignore touches.
		m_DistanceBetweenMinMax = m_IsHorizontal ? Mathf.Abs(m_MinLocalPosition.x - m_MaxLocalPosition.x) : Mathf.Abs(m_MinLocalPosition.y - m_MaxLocalPosition.y);
		SetRatio(m_InitialRatio);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		TouchableComponentExtensions.CleanUp(m_TouchableComponent);
	}

	public void SetRatio(float ratio)
	{
		m_Ratio = Mathf.Clamp01(ratio);
		if (m_Handle != null)
			m_Handle.localPosition = Vector3.Lerp(m_MinLocalPosition, m_MaxLocalPosition, m_Ratio);
		// Observers hear every call, including the one from Awake and unchanged values.
		NotifyObservers(CurrentValue);
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		MoveTo(evt.position);
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		MoveTo(evt.position);
	}

	public void OnTouchEnded(TouchEvent evt)
	{
	}

	private void MoveTo(Vector2 screenPoint)
	{
		Camera cam = m_Camera != null ? m_Camera : Camera.main;
		if (cam == null || m_DistanceBetweenMinMax <= 0f)
			return;
		Vector3 local = transform.InverseTransformPoint(cam.ScreenToWorldPoint(screenPoint));
		// The offset from the min bound is multiplied by the sign of max minus min, so a max lying
		// left or below still grows toward max: min x 3, max x -2, touch at x 0 gives (0 - 3) * -1
		// / 5 = 0.6.
		float distance = m_IsHorizontal ? local.x - m_MinLocalPosition.x : local.y - m_MinLocalPosition.y;
		float direction = m_IsHorizontal ? Mathf.Sign(m_MaxLocalPosition.x - m_MinLocalPosition.x) : Mathf.Sign(m_MaxLocalPosition.y - m_MinLocalPosition.y);
		SetRatio(distance * direction / m_DistanceBetweenMinMax);
	}
}
