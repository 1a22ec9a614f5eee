/*
 * Stores how long a plant spends in each growth state and how many yields each state gives, keyed
 * by state ID. The lists given to the constructor are copied into two dictionaries, and a lookup
 * for an unknown state ID returns zero instead of throwing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

[Serializable]
public class PlantStatsData {
    protected Dictionary<string, TimeSpan> m_StateDurations = new Dictionary<string, TimeSpan>();
    protected Dictionary<string, int> m_YieldsPerState = new Dictionary<string, int>();

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so a state ID may appear only once in each list; a
    /// null list throws when Count is read.
    /// </summary>
    public PlantStatsData(List<KeyValuePair<string, TimeSpan>> stateDurations, List<KeyValuePair<string, int>> stateYields) {
        m_StateDurations.Clear();
        for (int i = 0; i < stateDurations.Count; ++i) {
            m_StateDurations.Add(stateDurations[i].Key, stateDurations[i].Value);
        }

        m_YieldsPerState.Clear();
        for (int i = 0; i < stateYields.Count; ++i) {
            m_YieldsPerState.Add(stateYields[i].Key, stateYields[i].Value);
        }
    }

    public TimeSpan GetStateDuration(string stateId) {
        if (m_StateDurations.ContainsKey(stateId)) {
            return m_StateDurations[stateId];
        }

        return TimeSpan.Zero;
    }

    public int GetYields(string stateId) {
        if (m_YieldsPerState.ContainsKey(stateId)) {
            return m_YieldsPerState[stateId];
        }

        return 0;
    }
}
