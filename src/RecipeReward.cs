/*
 * Rolls a random recipe reward once, at construction: one of three fruit names with equal chance,
 * plus a heart amount.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipeReward
{
    int m_RewardHeartsAmount;
    string m_RewardObject;

    private const int MIN_HEART_REWARD = 2;
    private const int MAX_HEART_REWARD = 5;

    private readonly static List<string> CONSUMABLE_REWARDS = new List<string>
    {
        { "Apple" },
        { "Banana" },
        { "Orange" }
    };

    public RecipeReward()
    {
        int rewardIndex = UnityEngine.Random.Range(0, CONSUMABLE_REWARDS.Count);
        // The int overload of Random.Range excludes its upper bound, so adding 1 makes the result
        // 2 to 5 inclusive.
        int heartReward = UnityEngine.Random.Range(MIN_HEART_REWARD, MAX_HEART_REWARD + 1);

        m_RewardObject = CONSUMABLE_REWARDS[rewardIndex];
        m_RewardHeartsAmount = heartReward;
    }

    public string RewardObject { get { return m_RewardObject; }}
    public int RewardHeartsAmount { get { return m_RewardHeartsAmount; }}
}
