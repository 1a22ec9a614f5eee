/*
 * Plays a short ripple of three soundwave sprites at the left or right screen edge when a world
 * position lies off screen on that side. Animate places the wave root at the matching anchor and
 * starts a DOTween sequence. Each completion of that sequence calls SequenceComplete, which
 * replays it until it has run MAX_LOOPS times and then hides all three waves.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Handles spawning, animating and output hookups for soundwaves that appear
/// at the edge of the screen to indicate avilable interactions.
/// </summary>
public class SoundwaveAnimator : MonoBehaviour
{
    protected const int MAX_LOOPS = 2;
    protected const float DELAY_BETWEEN_WAVES = 0.15f;

    #region " References "

    [SerializeField]
    protected GameObject m_SoundWaveSmall;

    [SerializeField]
    protected GameObject m_SoundWaveMid;

    [SerializeField]
    protected GameObject m_SoundWaveLarge;

    [SerializeField]
    protected Transform m_Soundwave;

    [SerializeField]
    protected Transform m_LeftAnchor;

    [SerializeField]
    protected Transform m_RightAnchor;

    #endregion

    #region " Protected Members "
    protected Sequence m_TweenSequence;
    protected int m_LoopsDone;
    protected bool m_IsLeft;
    #endregion


    [ContextMenu("Animate")]
    public void Animate(Vector3 worldPosition)
    {
		m_LoopsDone = 0;

        // Viewport x runs from 0 at the left edge to 1 at the right, so positions with x from 0 to
        // 1 inclusive count as on screen and start nothing.
        Vector3 position = GameServices.Instance.CameraInteractiveObjectService.Camera.WorldToViewportPoint(worldPosition);

        //on screen left
        if (position.x < 0)
        {
            m_IsLeft = true;
            m_Soundwave.transform.position = m_LeftAnchor.position;
            m_Soundwave.transform.rotation = m_LeftAnchor.rotation;
            DoSequence();
        }
        else if (position.x > 1)
        {
            m_IsLeft = false;
            m_Soundwave.transform.position = m_RightAnchor.position;
            m_Soundwave.transform.rotation = m_RightAnchor.rotation;
            DoSequence();
        }
	}

    protected void OnDestroy()
    {
        if (m_TweenSequence != null)
        {
            m_TweenSequence.Kill();
            m_TweenSequence = null;
        }
    }

    protected void DoSequence()
    {
        if(m_TweenSequence != null)
        {
            // Kill without completing does not fire the old OnComplete, so a restart does not
            // advance the loop count.
            m_TweenSequence.Kill();
        }

        // Left-edge waves punch toward +x and right-edge waves toward -x.
        int dir = m_IsLeft ? 1 : -1;

        m_TweenSequence = DOTween.Sequence();
        // At 0 s the small wave appears and punches, at 0.15 s the mid wave, and at 0.30 s the
        // large wave, each punch lasting 0.15 s. At 1 s the mid and large waves vanish, which sets
        // the sequence length to 1 s. The small wave stays visible until the last loop ends.
        m_TweenSequence.Insert(0, m_SoundWaveMid.transform.DOScale(Vector3.zero, 0))
                       .Insert(0, m_SoundWaveLarge.transform.DOScale(Vector3.zero, 0))
                       .Insert(0, m_SoundWaveSmall.transform.DOScale(Vector3.one, 0))
                       .Insert(0, m_SoundWaveSmall.transform.DOPunchPosition(new Vector3(dir, 0, 0), DELAY_BETWEEN_WAVES, 10))
                       .Insert(DELAY_BETWEEN_WAVES, m_SoundWaveMid.transform.DOScale(Vector3.one, 0))
                       .Insert(DELAY_BETWEEN_WAVES, m_SoundWaveMid.transform.DOPunchPosition(new Vector3(dir, 0, 0), DELAY_BETWEEN_WAVES, 10))
                       .Insert(DELAY_BETWEEN_WAVES * 2, m_SoundWaveLarge.transform.DOScale(Vector3.one, 0))
                       .Insert(DELAY_BETWEEN_WAVES * 2, m_SoundWaveLarge.transform.DOPunchPosition(new Vector3(dir, 0, 0), DELAY_BETWEEN_WAVES, 10))
                       .Insert(1f, m_SoundWaveMid.transform.DOScale(Vector3.zero, 0))
                       .Insert(1f, m_SoundWaveLarge.transform.DOScale(Vector3.zero, 0))
                       .OnComplete(SequenceComplete);
    }

    protected void SequenceComplete()
    {
        m_LoopsDone++;

        // With MAX_LOOPS of 2, the first completion counts 1 and replays, and the second counts 2
        // and hides everything, so each Animate call shows the ripple twice.
        if(m_LoopsDone < MAX_LOOPS)
        {
            DoSequence();
        }
        else
        {
			m_LoopsDone = 0;

            m_SoundWaveSmall.transform.localScale = Vector3.zero;
            m_SoundWaveMid.transform.localScale = Vector3.zero;
            m_SoundWaveLarge.transform.localScale = Vector3.zero;
        }
    }
}
