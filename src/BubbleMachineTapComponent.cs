/*
 * Toggles a bubble particle system on tap and stops it when a drag begins, spinning a rotation
 * anchor around its local Z while bubbles play. Starting runs one accelerating full turn over a
 * second. When that turn completes, it is replaced by an endless linear spin. Stopping or
 * destruction kills whichever tween is current.
 */
using UnityEngine;
using DG.Tweening;

public class BubbleMachineTapComponent : BaseTapComponent 
{
	// INSPECTOR FIELDS
	[SerializeField]
	private ParticleSystem m_BubbleParticles = null;

	[SerializeField]
	private Transform m_RotationAnchor = null;

	// CONST
	private static readonly Vector3 FULL_Z_ROTATION = new Vector3(0, 0, 360f);

	// REFS
	protected Tweener m_RotationTweener = null;

	// FUNCTIONS
	public override void OnTapped()
	{
		base.OnTapped();

		if (!m_BubbleParticles.isPlaying)
		{
			StartBubbles();
		}
		else
		{
			StopBubbles();
		}
	}

	public override void OnDragBegin()
	{
		base.OnDragBegin();

		StopBubbles();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (m_RotationTweener != null)
		{
			m_RotationTweener.Kill();
		}
	}

	protected void StartBubbles()
	{
		m_BubbleParticles.Play();

		if(m_RotationTweener != null)
		{
			m_RotationTweener.Kill();
		}

        // LocalAxisAdd adds 360 degrees to the current angle, and InCirc starts slowly, so the
        // spin winds up before the steady loop.
        m_RotationTweener = m_RotationAnchor.DOLocalRotate(FULL_Z_ROTATION, 1f, RotateMode.LocalAxisAdd)
                                            .SetEase(Ease.InCirc).OnComplete(() =>
		{
			// Storing the looping tween in the same field lets StopBubbles kill it too.
			m_RotationTweener = m_RotationAnchor.DOLocalRotate(FULL_Z_ROTATION, 1f, RotateMode.LocalAxisAdd)
									.SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
		});
	}

	protected void StopBubbles()
	{
		m_BubbleParticles.Stop();

		if(m_RotationTweener != null)
		{
			m_RotationTweener.Kill();
		}
	}
}
