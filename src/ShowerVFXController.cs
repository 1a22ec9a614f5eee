/*
 * Starts and stops three serialized particle systems together (the steam, the shower-head spray
 * and its sub-emitter) when ShowerTapComponent turns the water on or off.
 */
using UnityEngine;

public class ShowerVFXController : MonoBehaviour
{
  [SerializeField]
  private ParticleSystem m_SteamParticles;
  [SerializeField]
  private ParticleSystem m_ShowerHeadSprinkleWater;
  [SerializeField]
  private ParticleSystem m_ShowerHeadSprinkleWaterSubEmitter;

  public void PlayParticlesVFX()
  {
    m_SteamParticles.Play();
    m_ShowerHeadSprinkleWater.Play();
    m_ShowerHeadSprinkleWaterSubEmitter.Play();

  }

  public void StopParticlesVFX()
  {
    m_SteamParticles.Stop();
    m_ShowerHeadSprinkleWater.Stop();
    m_ShowerHeadSprinkleWaterSubEmitter.Stop();
  }
}
