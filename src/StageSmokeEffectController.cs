/*
 * Runs smoke on every stage spotlight pair in the console's current color. StartEffect tints and
 * plays each pair's continuous smoke and cancels any pending stop. It also plays a one-shot burst
 * with its sound if that burst is not already playing. StopEffect does not stop the smoke at once:
 * it starts a timer of SMOKE_PARTICLE_DURATION_TIME. Only when that timer finishes is each pair's
 * continuous smoke stopped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the colors and starting and stoping of smoke and other visuals on stage spotlight.
/// </summary>
public class StageSmokeEffectController : MonoBehaviour
{
    [Serializable]
    public class SmokeAndStageSpotLightPair
    {
        protected const float LIGHTEN = 0.35f;

        [SerializeField]
        protected ParticleSystem m_OnTapBurstSmoke;
        [SerializeField]
        protected ParticleSystem m_Smoke;

        protected readonly Color UNLIGHTEN_SMOKE_COLOR = new Color(0.45f, 0.45f, 0.45f, 1.0f);

        public void Play(Color currentColor)
        {
            Color smokeTint = currentColor;

            // Skipping a burst that is still playing keeps repeated starts from restarting it and
            // stacking its sound.
            if (!m_OnTapBurstSmoke.isPlaying)
            {
                ParticleSystem.MainModule mainModule = m_OnTapBurstSmoke.main;
                smokeTint = new Color(smokeTint.r, smokeTint.g, smokeTint.b, mainModule.startColor.color.a);

                mainModule.startColor = new ParticleSystem.MinMaxGradient(smokeTint, smokeTint.Lighten(LIGHTEN));
                m_OnTapBurstSmoke.Play();
                AudioManager.Instance.Play3DSFXAtPosition(m_OnTapBurstSmoke.gameObject, AudioManager.eSfxType.SFX, m_OnTapBurstSmoke.transform.position, "BDH_Band_Smoke");
            }

            ParticleSystem.MainModule smokeMainModule = m_Smoke.main;
            // Reapplies the tint with the smoke system's own alpha; the RGB is the same as for the
            // burst.
            smokeTint = new Color(smokeTint.r, smokeTint.g, smokeTint.b, smokeMainModule.startColor.color.a);
            smokeMainModule.startColor = new ParticleSystem.MinMaxGradient(smokeTint, smokeTint.Lighten(LIGHTEN));
            m_Smoke.Play();
        }

        public void Stop()
        {
            m_Smoke.Stop();
        }

        /// <summary>
        /// Besides changing the start color for new particles, rewrites the start color of
        /// particles already alive, each set to a random point between the color and its lightened
        /// form, for both the smoke and the burst.
        /// </summary>
        protected void UpdateParticleColors(Color color)
        {
            ParticleSystem.MainModule mainModule = m_Smoke.main;
            color = new Color(color.r, color.g, color.b, mainModule.startColor.color.a);
            mainModule.startColor = new ParticleSystem.MinMaxGradient(color, color.Lighten(LIGHTEN));

            ParticleSystem.Particle[] smokeParticles = new ParticleSystem.Particle[m_Smoke.particleCount];
            // The array is sized from particleCount, and SetParticles writes back only the alive
            // count returned here.
            int particlesAlive = m_Smoke.GetParticles(smokeParticles);
            for (int i = 0; i < smokeParticles.Length; i++)
            {
                smokeParticles[i].startColor = Color.Lerp(color, color.Lighten(LIGHTEN), UnityEngine.Random.Range(0.0f, 1.0f));
            }
            m_Smoke.SetParticles(smokeParticles, particlesAlive);

            mainModule = m_OnTapBurstSmoke.main;
            color = new Color(color.r, color.g, color.b, mainModule.startColor.color.a);
            mainModule.startColor = new ParticleSystem.MinMaxGradient(color, color.Lighten(LIGHTEN));
            ParticleSystem.Particle[] smokeOnTapParticles = new ParticleSystem.Particle[m_OnTapBurstSmoke.particleCount];
            particlesAlive = m_OnTapBurstSmoke.GetParticles(smokeOnTapParticles);
            for (int i = 0; i < smokeOnTapParticles.Length; i++)
            {
                smokeOnTapParticles[i].startColor = Color.Lerp(color, color.Lighten(LIGHTEN), UnityEngine.Random.Range(0.0f, 1.0f));
            }
            m_OnTapBurstSmoke.SetParticles(smokeOnTapParticles, particlesAlive);
        }
    }

    protected const float SMOKE_PARTICLE_DURATION_TIME = 7.0f;

    [SerializeField]
    protected List<SmokeAndStageSpotLightPair> m_SmokeAndStageSpotLightPairs = new List<SmokeAndStageSpotLightPair>();
    [SerializeField]
    protected EffectConsoleColorChoiceComponent m_ColorComponent;

    /// <summary>
    /// Delays the stop that follows StopEffect; only the continuous smoke is stopped when it
    /// finishes, never the burst.
    /// </summary>
    protected Timer m_ExtraDurationTimer = new Timer(SMOKE_PARTICLE_DURATION_TIME);

    public void StartEffect()
    {
        for (int i = 0; i < m_SmokeAndStageSpotLightPairs.Count; i++)
        {
            m_SmokeAndStageSpotLightPairs[i].Play(m_ColorComponent.CurrentColor);
        }

        // A new start within the delay cancels the pending stop, so the smoke keeps playing.
        if (m_ExtraDurationTimer.IsStarted)
        {
            m_ExtraDurationTimer.Stop();
        }
    }

    public void StopEffect()
    {
        m_ExtraDurationTimer.Start();
    }

    protected void Awake()
    {
        m_ExtraDurationTimer.IsHandlingPauseManager = true;
        m_ExtraDurationTimer.m_OnDone = OnExtraDurationDone;
    }

    protected void OnExtraDurationDone()
    {
        for (int i = 0; i < m_SmokeAndStageSpotLightPairs.Count; i++)
        {
            m_SmokeAndStageSpotLightPairs[i].Stop();
        }
    }

    protected void Update()
    {
        m_ExtraDurationTimer.Update();
    }
}
