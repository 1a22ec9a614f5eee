/*
 * Adds a particle effect to the pickup rotation animation: particles play with the lift and stop
 * when the animation stops or the object is set down.
 */
using UnityEngine;
using DG.Tweening;

public class RotateOnPickupParticleVAC : RotateOnPickupVisualAnimationComponent
{
    [SerializeField]
    protected ParticleSystem m_Particle = null;

    #region IVisualAnimationComponent methods
    public override void Play(VisualBehaviourComponent visual)
    {
        base.Play(visual);

        m_Particle.Play();
    }

    public override void Stop()
    {
        base.Stop();

        m_Particle.Stop();
    }

    protected override void Deposit()
    {
        base.Deposit();

        m_Particle.Stop();
    }
    #endregion
}
