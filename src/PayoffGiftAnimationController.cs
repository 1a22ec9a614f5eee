/*
 * Plays the state named after the enum value on both the top and bottom animators together.
 */
using UnityEngine;

public class PayoffGiftAnimationController : MonoBehaviour
{
	public enum eGiftAnimation
	{
		NOSHAKE,
		SHAKE01,
		SHAKE02,
		SHAKE03,
		SHAKE04
	}

	[SerializeField]
	protected Animator m_TopAnimator;

	[SerializeField]
	protected Animator m_BottomAnimator;

	public void PlayAnimation(eGiftAnimation giftAnimation)
	{
		bool isShake04 = giftAnimation == eGiftAnimation.SHAKE04;
		// SHAKE04 starts at normalized time 0.65, skipping the first 65% of its clip; all other
		// states start from 0.
		m_TopAnimator.Play(giftAnimation.ToString(), -1, (!isShake04) ? 0f : 0.65f);
		m_BottomAnimator.Play(giftAnimation.ToString(), -1, (!isShake04) ? 0f : 0.65f);
	}
}
