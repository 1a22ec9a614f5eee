/*
 * Plays an expanding, fading ring effect over a list of circle meshes, then snaps the circles
 * back. Play builds one DOTween sequence in which each circle scales out and fades to zero, each
 * circle starting 0.3 s after the previous one. On completion, ResetFX replaces that sequence with
 * an instant one that restores m_EndSize and full opacity. m_Sequence is the only live sequence,
 * and KillTween disposes of it before any replacement is built.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PulseUIAnimation : MonoBehaviour
{
    protected const float DELAY_BETWEEN_CIRCLES = 0.3f;
    protected const float EFFECT_DURATION = 1.6f;

    [SerializeField]
    protected List<MeshRenderer> m_Circles = default;
    [SerializeField]
    protected float m_EffectSize = 2.5f;
    [SerializeField]
    protected Vector3 m_EndSize = new Vector3(1, 0, 1);

    protected Sequence m_Sequence;

    private void OnDestroy()
    {
        KillTween();

        m_Circles.Clear();
        m_Circles = null;
    }

    public void Play()
    {
        KillTween();

        m_Sequence = DOTween.Sequence();
        for (int i = 0; i < m_Circles.Count; i++)
        {
            // With three circles the starts are 0, 0.3 and 0.6 s, so the whole pulse lasts 0.6 +
            // 1.6 = 2.2 s.
            float delay = i * DELAY_BETWEEN_CIRCLES;
            m_Sequence.Insert(delay, m_Circles[i].transform.DOScale(new Vector3(m_EffectSize, 0.1f, m_EffectSize), EFFECT_DURATION));
            m_Sequence.Insert(delay, m_Circles[i].material.DOFade(0, EFFECT_DURATION));
        }
        m_Sequence.OnComplete(ResetFX);

        m_Sequence.Play();
    }

    protected void ResetFX()
    {
        KillTween();

        m_Sequence = DOTween.Sequence();
        for (int i = 0; i < m_Circles.Count; i++)
        {
            m_Sequence.Insert(0, m_Circles[i].transform.DOScale(m_EndSize, 0));
            m_Sequence.Insert(0, m_Circles[i].material.DOFade(1, 0));
        }

        m_Sequence.Play();
    }

    protected void KillTween()
    {
        if (m_Sequence != null)
        {
            m_Sequence.Kill();
            m_Sequence = null;
        }
    }
}
