/*
 * Each frame while the particle system plays, pulls every live particle toward this object's
 * position by the fraction of its lifetime already spent, reusing one particle buffer.
 */
using UnityEngine;

public class ParticleAttractor : MonoBehaviour
{
    [SerializeField]
    protected ParticleSystem m_ParticleSystem;

    private ParticleSystem.Particle[] m_Particles;

    private void Update()
    {
        InitializeIfNeeded();
        if (!m_ParticleSystem.isPlaying) return;

        var len = m_ParticleSystem.GetParticles(m_Particles);

        for (int i = 0; i < len; i++)
        {
            // With startLifetime 2 and remainingLifetime 1.5 the fraction is 0.25, so the particle
            // covers a quarter of its current distance this frame; by the end of its life the
            // fraction reaches 1 and it sits on the target.
            m_Particles[i].position = Vector3.Lerp(m_Particles[i].position, transform.position,
                (m_Particles[i].startLifetime - m_Particles[i].remainingLifetime) / m_Particles[i].startLifetime);
        }

        m_ParticleSystem.SetParticles(m_Particles, len);
    }

    private void InitializeIfNeeded()
    {
        if (m_ParticleSystem != null && m_Particles == null)
        {
            m_Particles = new ParticleSystem.Particle[m_ParticleSystem.main.maxParticles];
        }
    }
}
