/*
 * A slider whose setup runs only through Initialize, since Awake is emptied. Initialize replaces
 * the touch component, defaults to the GUI camera, wires the min and max buttons, measures the
 * track and applies the initial ratio.
 */
using UnityEngine;

public class RalvovikUISlider : UISlider {
	public virtual void Initialize() {
        TouchableComponentExtensions.CleanUp(m_TouchableComponent);
        m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;

		if (m_Camera == null) {
			m_Camera = CameraManager.Instance.GUICamera;
		}

		SetupButtonResponses();
		// Bounds are taken in the slider's local space, and only the axis the slider runs along
		// counts: min x of -2 and max x of 3 give a distance of 5.
		m_MinLocalPosition = transform.InverseTransformPoint(m_MinBound.transform.position);
		m_MaxLocalPosition = transform.InverseTransformPoint(m_MaxBound.transform.position);
		m_DistanceBetweenMinMax = m_IsHorizontal ? Mathf.Abs(m_MinLocalPosition.x - m_MaxLocalPosition.x) : Mathf.Abs(m_MinLocalPosition.y - m_MaxLocalPosition.y);
		SetRatio(m_InitialRatio);
	}

    /// <summary>
	/// Sets the up button responses.
	/// </summary>
    protected virtual void SetupButtonResponses() {
		if (m_MinButton != null && m_MaxButton != null) {
			// Each button-down call moves the ratio by the velocity times the frame time.
			m_MinButton.ButtonDownResponse += delegate() {
				SetRatio(Ratio - m_ValueVelocity * Time.deltaTime);
			};

			m_MaxButton.ButtonDownResponse += delegate() {
				SetRatio(Ratio + m_ValueVelocity * Time.deltaTime);
			};

			m_SubjectsList.Add(m_MinButton);
			m_SubjectsList.Add(m_MaxButton);
		}
	}

	protected override void Awake() {}
}
