/*
 * Lights groups of flame particle systems one after another and later puts them out in reverse
 * order. A state machine moves through NONE, INCREMENTING, INCREMENTATION_DONE, DECREMENTING and
 * DONE, driven by one timer. Each unit's systems are played or stopped, then the timer waits that
 * unit's m_FollowingDelay before OnPatternUnitDone moves to the next unit. Release may arrive at
 * any time, but reversing begins only after every unit has been lit. After DONE the pattern stays
 * idle until ResetValues returns it to NONE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles pattern spawn for fire effects on stage. Incrementaly spawns fires based on time defined by developer.
/// Allows developer to release button and cut off incrmental spawning process. Begins decremental spawning which is playing in reverse.
/// </summary>
public class StageFlamePattern : MonoBehaviour
{
    /// <summary>
    /// Represents one spawn point on incremental spawning pattern.
    /// </summary>
    [Serializable]
    public class FlamePatternUnit
    {
        /// <summary>
        /// Delay waited after this unit's flames start or stop before the next unit is handled.
        /// </summary>
        public float m_FollowingDelay;

        public List<ParticleSystem> m_FlameParticleSystems = new List<ParticleSystem>();
    }

    public enum eFlamePatternState
    {
        NONE,
        INCREMENTING,
        INCREMENTATION_DONE,
        DECREMENTING,
        DONE
    }

    public List<FlamePatternUnit> m_FlamePatternUnits = new List<FlamePatternUnit>(); 
    protected Timer m_PatternUnitFollowingDelayTimer = new Timer(0.0f);

    protected const float LIGHTEN = 0.35f;

    public EffectConsoleColorChoiceComponent EffectConsoleColorChoiceComponent
    {
        get { return m_ColorComponent; }
        // Expects a non-null value: the old component is unsubscribed before the new one is
        // subscribed, so the pattern follows only one color source.
        set
        {
            if (m_ColorComponent != null)
            {
                m_ColorComponent.m_OnColorChanged -= OnColorChanged;
            }

            m_ColorComponent = value;
            m_ColorComponent.m_OnColorChanged += OnColorChanged;
        }
    }

    public bool IsNotStartedYet { get { return m_FlamePatternState == eFlamePatternState.NONE; } }
    public bool IsDone { get { return m_FlamePatternState == eFlamePatternState.DONE; } }

    protected EffectConsoleColorChoiceComponent m_ColorComponent;

    protected int m_CurrentPatternUnitIndex;

    protected eFlamePatternState m_FlamePatternState;

    /// <summary>
    /// Records a release that arrives while units are still being lit, so the reverse can start as
    /// soon as the last unit finishes.
    /// </summary>
    protected bool m_PlayButtonReleased;

    protected void Awake()
    {
        m_PatternUnitFollowingDelayTimer.IsHandlingPauseManager = true;
        m_PatternUnitFollowingDelayTimer.m_OnDone = OnPatternUnitDone;
    }

    protected void Update()
    {
        m_PatternUnitFollowingDelayTimer.Update();
    }

    #region Public Methods

    public void ResetValues()
    {
        m_FlamePatternState = eFlamePatternState.NONE;
        m_CurrentPatternUnitIndex = 0;
        m_PlayButtonReleased = false;
    }

    public void PlayPattern()
    {
        // Only starts from NONE, so a finished pattern needs ResetValues first; at least one unit
        // is required, since index 0 is read right away.
        if (m_FlamePatternState == eFlamePatternState.NONE)
        {
            m_CurrentPatternUnitIndex = 0;
            m_PlayButtonReleased = false;
            m_FlamePatternState = eFlamePatternState.INCREMENTING;

            PlayNextPatternUnit();
        }
    }

    public void OnPlayButtonReleased()
    {
        m_PlayButtonReleased = true;

        // During INCREMENTING only the flag is set and OnPatternUnitDone starts the reverse later;
        // in DECREMENTING or DONE the call changes nothing else.
        if (m_FlamePatternState == eFlamePatternState.INCREMENTATION_DONE)
        {
            PlayDecrementalPattern();
        }
    }

    #endregion

    #region Helper Methods

    protected void PlayDecrementalPattern()
    {
        m_CurrentPatternUnitIndex = m_FlamePatternUnits.Count - 1;
        m_FlamePatternState = eFlamePatternState.DECREMENTING;

        PlayNextPatternUnit();
    }

    #endregion

    #region Event Handlers

    protected void OnPatternUnitDone()
    {
        switch (m_FlamePatternState)
        {
            case eFlamePatternState.INCREMENTING:
                m_CurrentPatternUnitIndex++;
                // Example with three units: after index 2's delay the index becomes 3, so lighting
                // is finished and the pattern either reverses at once or waits for release.
                if (m_CurrentPatternUnitIndex >= m_FlamePatternUnits.Count)
                {
                    if (m_PlayButtonReleased)
                    {
                        PlayDecrementalPattern();
                    }
                    else
                    {
                        m_FlamePatternState = eFlamePatternState.INCREMENTATION_DONE;
                    }
                }
                else
                {
                    PlayNextPatternUnit();
                }

                break;
            case eFlamePatternState.DECREMENTING:
                m_CurrentPatternUnitIndex--;
                // Units stop in the order 2, 1, 0; after unit 0's delay the index reaches -1 and
                // the pattern is DONE.
                if (m_CurrentPatternUnitIndex < 0)
                {
                    m_FlamePatternState = eFlamePatternState.DONE;
                }
                else
                {
                    PlayNextPatternUnit();
                }

                break;
        }

    }

    protected void PlayNextPatternUnit()
    {
        FlamePatternUnit flamePatternUnit = m_FlamePatternUnits[m_CurrentPatternUnitIndex];
        for (int i = 0; i < flamePatternUnit.m_FlameParticleSystems.Count; i++)
        {
            if (flamePatternUnit.m_FlameParticleSystems[i] != null)
            {
                switch (m_FlamePatternState)
                {
                    case eFlamePatternState.INCREMENTING:
                        ParticleSystem.MainModule mainModule = flamePatternUnit.m_FlameParticleSystems[i].main;
                        // The tint is read at the moment each unit lights, keeping each system's
                        // own start alpha and spreading colors between the tint and its lightened
                        // form.
                        Color flameTint = m_ColorComponent.CurrentColor;
                        flameTint = new Color(flameTint.r, flameTint.g, flameTint.b, mainModule.startColor.color.a);
                        mainModule.startColor = new ParticleSystem.MinMaxGradient(flameTint, flameTint.Lighten(LIGHTEN));

                        flamePatternUnit.m_FlameParticleSystems[i].Play();
                        break;
                    case eFlamePatternState.DECREMENTING:
                        flamePatternUnit.m_FlameParticleSystems[i].Stop();
                        break;
                }
            }
        }

        // The delay also runs while reversing, so putting the flames out takes as long as the sum
        // of all unit delays.
        m_PatternUnitFollowingDelayTimer.Start(flamePatternUnit.m_FollowingDelay);
    }

    protected void OnColorChanged(Color color)
    {
        // Recolors every flame system, lit or not, so both units lit later and units already
        // burning follow a new color choice.
        for (int i = 0; i < m_FlamePatternUnits.Count; i++)
        {
            List<ParticleSystem> particleSystems = m_FlamePatternUnits[i].m_FlameParticleSystems;
            for (int j = 0; j < particleSystems.Count; j++)
            {
                if (particleSystems[j] == null)
                {
                    continue;
                }
                ParticleSystem.MainModule mainModule = particleSystems[j].main;
                color = new Color(color.r, color.g, color.b, mainModule.startColor.color.a);
                mainModule.startColor = new ParticleSystem.MinMaxGradient(color, color.Lighten(LIGHTEN));
            }
        }
    }

    #endregion
}
