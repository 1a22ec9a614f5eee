using UnityEngine;
using System;
using System.Collections.Generic;

// This class is in charge of returning ints randomly and evenly amongst each other.
[Serializable]
public class ShuffleIntBag
{
    [SerializeField]
    protected string m_Id;

    [SerializeField]
    protected List<int> m_InitialBag = new List<int>(10); // This list of integers should never change. It is the reference list.

    protected List<int> m_CurrentBag = new List<int>(10); // This list of integers is a copy of the initial list. Numbers are removed from it, and when empty, is refilled during runtime.

    protected int m_LastInt = int.MaxValue;


    public string Id { get { return m_Id; } }


    public void Add(int i)
    {
        m_InitialBag.Add(i);
        m_CurrentBag.Add(i);
    }

    // We can use ShuffleIntBag to handle exclusions for items like IDLE_SPECIAL_1 and IDLE_SPECIAL_2.  Once list is exhausted, this requires a dangerous call to ResetBag.
    public int Next(List<int> exclusions = null)
    {
        if (m_CurrentBag.Count == 0)
            ResetBag(true);

        // Handle Exclusions
        if (exclusions != null)
        {
            RemoveExclusionsFromCurrentBag(exclusions);

            if (m_CurrentBag.Count == 0)
            {
                // Fill the m_CurrentBag list again if it is empty.
                ResetBag(false);

                RemoveExclusionsFromCurrentBag(exclusions);

                // Handle the worse case scenario gracefully...if the exclusions will still fail to work(if exclusion list size is big) then we will just return a random value.
                if (m_CurrentBag.Count == 0)
                {
                    Debug.LogError("There are too many exclusions for the ShuffleBag to return a good value, returning a random value from the complete bag. Exclusions: " + exclusions);
                    ResetBag(false);
                }
            }
        }

        // Throws if the initial bag is empty, since the refill gives nothing to pick.
        int index = UnityEngine.Random.Range(0, m_CurrentBag.Count);
        m_LastInt = m_CurrentBag[index];
        m_CurrentBag.RemoveAt(index);

        return m_LastInt;
    }

    public bool InitiallyContains(int targetNumber)
    {
        return m_InitialBag.Contains(targetNumber);
    }

    /// <summary>
    /// With a single value the last value is kept, otherwise the bag would be empty after a refill.
    /// Only one copy of it is removed.
    /// </summary>
    protected void ResetBag(bool removeLastInt)
    {
        m_CurrentBag.Clear();
        m_CurrentBag.AddRange(m_InitialBag);

        // If a the initial array has at least two values, we want to remove the last int used,
        // so the same value cannot be used after the bag has been reset.
        if (m_CurrentBag.Count > 1 && removeLastInt)
        {
            for (int i = m_CurrentBag.Count - 1; i >= 0; --i)
            {
                if (m_CurrentBag[i] == m_LastInt)
                {
                    m_CurrentBag.RemoveAt(i);
                    break;
                }
            }
        }
    }

    protected void RemoveExclusionsFromCurrentBag(List<int> exclusions)
    {
        for (int i = 0; i < exclusions.Count; ++i)
        {
            for (int j = m_CurrentBag.Count - 1; j >= 0; --j)
            {
                if (m_CurrentBag[j] == exclusions[i])
                    m_CurrentBag.RemoveAt(j);
            }
        }
    }
}
