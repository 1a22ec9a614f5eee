/*
 * Plays a list of flame patterns one at a time, tinted with the console's color choice. Awake
 * gives every pattern the color component, and each pattern then follows color changes.
 * StartEffect plays the current pattern if it has not started. Once that pattern is done,
 * StartEffect resets it and moves on to the next. StopEffect signals release so the running
 * pattern can reverse.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles simple fire start/stop along with pattern fires colors and pattern handling.
/// </summary>
public class StageFireEffectController : MonoBehaviour
{
    [SerializeField]
    protected List<StageFlamePattern> m_Patterns = new List<StageFlamePattern>();
    [SerializeField]
    protected EffectConsoleColorChoiceComponent m_ColorComponent;

    protected int m_CurrentPatternIndex;

    private List<string> m_SFXPaths = new List<string>();

    protected void Awake()
    {
        for (int i = 0; i < m_Patterns.Count; i++)
        {
            m_Patterns[i].EffectConsoleColorChoiceComponent = m_ColorComponent;
        }

        m_SFXPaths.Add("BDH_Band_ConsoleFireworks_1");
        m_SFXPaths.Add("BDH_Band_ConsoleFireworks_2");
        m_SFXPaths.Add("BDH_Band_ConsoleFireworks_3");
    }

    public void StartEffect()
    {
        // While the current pattern is still running, a start request does nothing.
        if (m_Patterns[m_CurrentPatternIndex].IsNotStartedYet)
        {
            m_Patterns[m_CurrentPatternIndex].PlayPattern();
            AudioManager.Instance.PlayRandom3DSFXUnderTransform(m_SFXPaths.ToArray(), this.gameObject, AudioManager.eSfxType.SFX, transform);
        }
        else if (m_Patterns[m_CurrentPatternIndex].IsDone)
        {
            m_Patterns[m_CurrentPatternIndex].ResetValues();

            m_CurrentPatternIndex++;
            // Wraps around: with three patterns, index 2 becomes 3, which is reset to 0.
            if (m_CurrentPatternIndex >= m_Patterns.Count)
            {
                m_CurrentPatternIndex = 0;
            }

            m_Patterns[m_CurrentPatternIndex].PlayPattern();
            AudioManager.Instance.PlayRandom3DSFXUnderTransform(m_SFXPaths.ToArray(), this.gameObject, AudioManager.eSfxType.SFX, transform);
        }
    }

    public void StopEffect()
    {
        m_Patterns[m_CurrentPatternIndex].OnPlayButtonReleased();
    }
}
