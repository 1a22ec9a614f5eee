/*
 * Drives a computer screen that shows black screens when off. Each time it is turned on, it plays
 * the next of three animator states in rotation. Init and TurnoOff hide the animator and show the
 * black screens.
 */
using UnityEngine;


public class Computer : MonoBehaviour
{
	protected const string FIRST_ANIMATION_STATE = "JEWEL";
	protected const string SECOND_ANIMATION_STATE = "RUNNER";
	protected const string THIRD_ANIMATION_STATE = "WEB";
	protected const int MAX_INDEX = 2;
	[SerializeField] protected Animator m_Animator;
	[SerializeField] protected GameObject m_BlackScreens;
	protected int m_CurrentGameIndex;
	
	public int CurrentGameIndex
	{
		get
		{
			return this.m_CurrentGameIndex;
		}
	}
	
	public void Init ()
	{
		this.StopAnimation();
		return;
	}
	
	public void TurnOn ()
	{
		this.PlayAnimation();
		return;
	}
	
	public void TurnoOff ()
	{
		this.StopAnimation();
		return;
	}
	
	protected void PlayAnimation ()
	{
		this.m_BlackScreens.SetActive(false);
		this.m_Animator.gameObject.SetActive(true);
		switch (this.m_CurrentGameIndex)
		{
			case 0:
				this.m_Animator.Play(FIRST_ANIMATION_STATE);
				break;
			case 1:
				this.m_Animator.Play(SECOND_ANIMATION_STATE);
				break;
			case 2:
				this.m_Animator.Play(THIRD_ANIMATION_STATE);
				break;
		}
		
		// The index advances after playing, so it names the next game rather than the one on
		// screen. Starting at 0, TurnOn plays JEWEL and leaves the index at 1; after index 2 it
		// wraps to 0.
		this.m_CurrentGameIndex++;
		if (this.m_CurrentGameIndex > MAX_INDEX)
		{
			this.m_CurrentGameIndex = 0;
		}
		
		return;
	}
	
	protected void StopAnimation ()
	{
		this.m_BlackScreens.SetActive(true);
		this.m_Animator.gameObject.SetActive(false);
		return;
	}
}
