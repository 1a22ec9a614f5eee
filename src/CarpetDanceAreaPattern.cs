/*
 * Holds an ordered list of dance floor steps and a repeat count, and walks through the steps one
 * at a time. IterateStep moves to the next step and wraps back to the first one at the end of the
 * list. It returns false once the list has been played through RepeatAmount times. The constructor
 * copies the given list and reads its first entry, so the list needs at least one step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains information about dance floor patterns. Holds a list of all possible steps for a pattern
/// </summary>

[Serializable]
public class CarpetDanceAreaPattern
{
    [SerializeField] protected List<CarpetDanceAreaStep> m_Steps;

    protected CarpetDanceAreaStep m_CurrentStep;

    public CarpetDanceAreaStep CurrentStep { get { return m_CurrentStep; } }

    public List<CarpetDanceAreaStep> Steps { get { return m_Steps; } }

    [SerializeField]
    protected int m_RepeatAmount;

    public int RepeatAmount { get { return m_RepeatAmount; } }

    private int m_CurrentRepeatIndex;

    public CarpetDanceAreaPattern(List<CarpetDanceAreaStep> steps, int repeatAmount)
    {
        m_Steps = new List<CarpetDanceAreaStep>(steps);

        m_CurrentStep = m_Steps[0];

        m_RepeatAmount = repeatAmount;
    }

    public bool IterateStep()
    {
        // The position is found by searching with Equals. If the current step is not in the list,
        // FindIndex returns -1, and the next step becomes the first entry.
        int index = m_Steps.FindIndex(x => x.Equals(m_CurrentStep));

        if (index < m_Steps.Count - 1)
        {
            m_CurrentStep = m_Steps[index + 1];
            return true;
        }
        else
        {
            // Example with three steps and RepeatAmount 2: after the first pass the counter is 1
            // and true is returned. After the second pass it reaches 2, is reset to 0 and false is
            // returned, with the current step already back at the first entry.
            m_CurrentRepeatIndex++;

            m_CurrentStep = m_Steps[0];
            
            if (m_CurrentRepeatIndex >= m_RepeatAmount)
            {
                m_CurrentRepeatIndex = 0;
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Only the current step is rewound; the repeat counter keeps its value.
    /// </summary>
    public void Reset()
    {
        m_CurrentStep = m_Steps[0];
    }
}
