using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "DancePatternData", menuName = "ScriptableObjects/Dance Floor/Dance Pattern Data", order = 0)]
public class DancePatternData : ScriptableObject
{
    [SerializeField]
    private List<CarpetDanceAreaPattern> m_Patterns;

    /// <summary>
    /// Pattern indices not currently in use; filled with every index when both lists are empty.
    /// </summary>
    private List<int> m_FreePatterns = new List<int>();
    private List<int> m_UsedPatterns = new List<int>();

    public List<CarpetDanceAreaPattern> Patterns => m_Patterns;

    public void AddPattern(CarpetDanceAreaPattern pattern)
    {
        if (m_Patterns == null)
            m_Patterns = new List<CarpetDanceAreaPattern>();

        // Adds at runtime; existing free lists are not refreshed to include the new index.
        m_Patterns.Add(pattern);
    }

    public CarpetDanceAreaPattern GrabRandomPattern()
    {
        int tempIndex = -1;

        // If the grabbed list is empty, pool the free list
        if (m_UsedPatterns.Count < 1)
        {
            if (m_FreePatterns.Count < 1)
            {
                // If the free list is also empty, fill it with all possible sets
                for (int i = 0; i < m_Patterns.Count; i++)
                    m_FreePatterns.Add(i);
            }

            // Start a new random cycle
            tempIndex = Random.Range(0, m_Patterns.Count);
        }
        else
        {
            System.Random random = new System.Random();
            tempIndex = random.Next(m_FreePatterns.Count);
        }

        // Return the previously used set to the free list
        if (m_UsedPatterns.Count > 0)
        {
            m_FreePatterns.Add(m_UsedPatterns[0]);
            m_UsedPatterns.RemoveAt(0);
        }

        // Move our chosen set into the "used" list
        m_UsedPatterns.Add(m_FreePatterns[tempIndex]);
        m_FreePatterns.RemoveAt(tempIndex);
        
        return m_Patterns[m_UsedPatterns[0]];
    }
}
