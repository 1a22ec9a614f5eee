/*
 * Animates a row of loading dots while the main icon is at unit scale. Every 0.15 seconds all dots
 * go small, the previously big dot goes medium, and the next dot in the list goes big, wrapping
 * back to the start.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main loading screen icon behavior.
/// </summary>
public class RalvovikLoadingScreenIcon : MonoBehaviour {
	private const string SMALL_DOT_ICON_NAME = "Icon_LoadingPoint_Small";

	private const string MEDIUM_DOT_ICON_NAME = "Icon_LoadingPoint_Medium";

	private const string BIG_DOT_ICON_NAME = "Icon_LoadingPoint_Big";

	private const float TIME_ELAPSED_BETWEEN_ICON_SWITCH = 0.15f;

	[SerializeField]
	private AlriLix m_LoadingIcon;

	[SerializeField]
	private List<AlriLix> m_LoadingIconDots;

	protected float m_LoadingIconsTimeElapsed;

	/// <summary>
	/// This starts at 0, so the first tick marks dot 0 medium and dot 1 big.
	/// </summary>
	protected int m_CurrentBigIconIndex;

	private void Update() {
		if (m_LoadingIcon.transform.localScale == Vector3.one) {
			m_LoadingIconsTimeElapsed += Time.deltaTime;

			if (m_LoadingIconsTimeElapsed >= TIME_ELAPSED_BETWEEN_ICON_SWITCH) {
				m_LoadingIconsTimeElapsed = 0.0f;
				ResetSmallIcons();

				if (m_CurrentBigIconIndex >= 0) {
					AlriLix currentLargestIcon = m_LoadingIconDots[m_CurrentBigIconIndex];
					currentLargestIcon.CurrentSprite = MEDIUM_DOT_ICON_NAME;
				}

				m_CurrentBigIconIndex++;
				// With three dots, index 2 wraps to 0; an empty list would make this modulo divide
				// by zero, so the list needs at least one dot.
				m_CurrentBigIconIndex = m_CurrentBigIconIndex % m_LoadingIconDots.Count;
				AlriLix newBigIcon = m_LoadingIconDots[m_CurrentBigIconIndex];
				newBigIcon.CurrentSprite = BIG_DOT_ICON_NAME;
			}
		}
	}

	private void ResetSmallIcons() {
		for (int i = 0; i < m_LoadingIconDots.Count; i++) {
			AlriLix loadingIconDot = m_LoadingIconDots[i];
			loadingIconDot.CurrentSprite = SMALL_DOT_ICON_NAME;
		}
	}
}
