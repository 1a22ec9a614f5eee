/*
 * Plays a two-stage burst at a given position. Play stops any running burst, resets the sprite
 * transforms, moves the object and builds a DOTween sequence: the in particles start at once, the
 * out particles start once the in system's duration has elapsed, while godray rotation and scaling
 * and glow scaling are joined with sprite fade-ins. Both sprites then fade out so they reach zero
 * alpha when the in and out durations have both elapsed.
 */
using UnityEngine;
using DG.Tweening;

public class VirtualMirrorParticleSystem : MonoBehaviour
{
    private const float END_GODRAYS_SCALE = 2f;
    private const float END_GLOW_CIRCLE_SCALE = 1.3f;
    private const float SPRITE_FADE_DURATION = .25f;

    [SerializeField] protected ParticleSystem m_InParticleSystem = null;
    [SerializeField] protected ParticleSystem m_OutParticleSystem = null;
    [SerializeField] protected AlriLix m_Godrays = null;
    [SerializeField] protected AlriLix m_GlowCircle = null;

    private Sequence m_Sequence = null;
    /// <summary>
    /// Target local z rotation for the godrays over the out system's duration.
    /// </summary>
    private readonly Vector3 ROTATION_VECTOR = new Vector3(0f, 0f, -90f);
    private readonly Vector3 START_GODRAYS_SCALE = new Vector3(0.75f, 0.75f, 0.75f);
    private readonly Vector3 START_GLOW_CIRCLE_SCALE = new Vector3(0.5f, 0.5f, 0.5f);

    protected void OnDestroy()
    {
        if(m_Sequence != null)
        {
            m_Sequence.Kill();
        }
    }

    public void Play(Vector3 playAtPosition)
    {
        // Stopping and resetting first makes a replay start from cleared particles and the start
        // scales rather than mid-animation.
        Kill();
        Reset();

        m_Sequence = DOTween.Sequence();

        transform.position = playAtPosition;

        m_Sequence
            .AppendCallback(() => {
                m_InParticleSystem.Play();
            })
            .InsertCallback(m_InParticleSystem.main.duration, () => {
                m_OutParticleSystem.Play();
            })
            .Join(m_Godrays.transform.DOLocalRotate(ROTATION_VECTOR, m_OutParticleSystem.main.duration, RotateMode.Fast))
            .Join(m_Godrays.transform.DOScale(END_GODRAYS_SCALE, m_OutParticleSystem.main.duration))
            .Join(DOTween.ToAlpha(()=>m_Godrays.color, x=>m_Godrays.color = x, 1f, SPRITE_FADE_DURATION))
            .Join(m_GlowCircle.transform.DOScale(END_GLOW_CIRCLE_SCALE, m_OutParticleSystem.main.duration))
            .Join(DOTween.ToAlpha(()=>m_GlowCircle.color, x=>m_GlowCircle.color = x, 1f, SPRITE_FADE_DURATION))
            .Insert(m_InParticleSystem.main.duration + m_OutParticleSystem.main.duration - SPRITE_FADE_DURATION, DOTween.ToAlpha(()=>m_Godrays.color, x=>m_Godrays.color = x, 0f, SPRITE_FADE_DURATION))
            .Insert(m_InParticleSystem.main.duration + m_OutParticleSystem.main.duration - SPRITE_FADE_DURATION, DOTween.ToAlpha(()=>m_GlowCircle.color, x=>m_GlowCircle.color = x, 0f, SPRITE_FADE_DURATION));
    }

    public void Kill()
    {
        // StopEmittingAndClear removes live particles at once, children included.
        m_InParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        m_OutParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        if(m_Sequence != null)
        {
            m_Sequence.Kill();
        }
    }

    private void Reset()
    {
        // Alpha is not reset here; the fade-in tweens take the sprites from their current alpha to
        // 1.
        m_Godrays.transform.eulerAngles = Vector3.zero;
        m_Godrays.transform.localScale = START_GODRAYS_SCALE;
        
        m_GlowCircle.transform.localScale = START_GLOW_CIRCLE_SCALE;
    }
}
