/*
 * Turns the slider into a stepped rotation control. Each min or max press tweens the ratio by
 * 0.125, one eighth of the range, over 0.2 seconds, wrapping across the 0 and 1 ends. A press flag
 * per button blocks new steps until that button fires or is cancelled. Any running tween is killed
 * before a new one starts, and again on destroy.
 */
using DG.Tweening;

public class RalvovikVirtualRoomUISlider : RalvovikUISlider {
	protected const float RATIO_45_DEGREES = 0.125f;

	protected const float TWEEN_DURATION = 0.2f;

	protected bool m_MaxPressed;

	protected bool m_MinPressed;

	protected Tweener m_RotateTween;

	protected override void OnDestroy() {
		base.OnDestroy();
		KillTweens();
	}

	/// <summary>
	/// Sets the up button responses.
	/// </summary>
	protected override void SetupButtonResponses() {
		if (m_MinButton != null && m_MaxButton != null) {
			m_MinButton.ButtonDownResponse += new UIButtonResponse(MinButtonPressed);
			m_MaxButton.ButtonDownResponse += new UIButtonResponse(MaxButtonPressed);

			m_MinButton.ButtonCancelResponse += () => {
				m_MinPressed = false;
			};

			m_MaxButton.ButtonCancelResponse += () => {
				m_MaxPressed = false;
			};

			m_MinButton.ButtonFiredResponse += () => {
				m_MinPressed = false;
			};

			m_MaxButton.ButtonFiredResponse += () => {
				m_MaxPressed = false;
			};

			m_SubjectsList.Add(m_MinButton);
			m_SubjectsList.Add(m_MaxButton);
		}
	}

	protected void MaxButtonPressed() {
		if (!m_MaxPressed) {
			m_MaxPressed = true;
			KillTweens();
			m_RotateTween = DOTween.To(() => Ratio, SetRotationRatio, Ratio + RATIO_45_DEGREES, TWEEN_DURATION);
		}
	}

	protected void SetRotationRatio(float currentRatio) {
		// Wraps the tweened value: a step from 0.95 targets 1.075, which is set as 0.075, and
		// -0.05 becomes 0.95.
		if (currentRatio > 1.0f) {
			currentRatio -= 1.0f;
		}

		if (currentRatio < 0.0f) {
			currentRatio += 1.0f;
		}

		SetRatio(currentRatio);
	}

	protected void MinButtonPressed() {
		if (!m_MinPressed) {
			m_MinPressed = true;
			KillTweens();
			m_RotateTween = DOTween.To(() => Ratio, SetRotationRatio, Ratio - RATIO_45_DEGREES, TWEEN_DURATION);
		}
	}

	protected void KillTweens() {
		m_RotateTween.Destroy();
	}
}
