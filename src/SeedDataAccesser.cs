/*
 * Loads the SeedData asset from Resources on first request and caches it for every later call.
 */
using UnityEngine;

public static class SeedDataAccesser
{
    private static SeedData s_LoadedSeedData;
    
    public static SeedData GetSeedData()
    {
        // If the load finds nothing, the field stays null and the next call tries again.
        if (s_LoadedSeedData == null)
        {
            s_LoadedSeedData = Resources.Load<SeedData>("ScriptableObjects/SeedData");
        }

        return s_LoadedSeedData;
    }
}
