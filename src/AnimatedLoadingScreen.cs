using UnityEngine;

/// <summary>
/// Loading screen with a show, a looping and a hide animation: it is shown when the show animation
/// has run its time and hidden when the hide animation has.
/// </summary>
public class AnimatedLoadingScreen : LoadingScreen
{
	[SerializeField] protected Animation m_Animation = null;
	[SerializeField] protected string m_ShowAnimation = string.Empty;
	[SerializeField] protected string m_LoopingAnimation = string.Empty;
	[SerializeField] protected string m_HideAnimation = string.Empty;
	[SerializeField] protected float m_ShowDuration = 1f;
	[SerializeField] protected float m_HideDuration = 1f;

	protected Timer m_AnimationTimer = new Timer(0f, false);
	private string m_CurrentAnimation;
	private bool m_IsHiding;

	protected override void Update()
	{
		base.Update();
		if (!m_AnimationTimer.IsStarted)
			return;
		m_AnimationTimer.Update();
		if (!m_AnimationTimer.IsDone)
			return;
		if (!m_IsHiding)
		{
			m_CurrentAnimation = m_LoopingAnimation;
			OnShown();
		}
		else
		{
			m_CurrentAnimation = null;
			OnHidden();
		}
	}

	protected override void StartShowSequence()
	{
		m_IsHiding = false;
		m_CurrentAnimation = m_ShowAnimation;
		m_AnimationTimer.Start(m_ShowDuration);
	}

	protected override void StartHideSequence()
	{
		OnHidingSequenceStarted();
	}

	protected virtual void OnHidingSequenceStarted()
	{
		m_IsHiding = true;
		m_CurrentAnimation = m_HideAnimation;
		m_AnimationTimer.Start(m_HideDuration);
	}
}
