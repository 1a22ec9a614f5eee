using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lookup of physical memory for device models listed here.
/// </summary>
public class BDHHardwareInfo
{
    // Memory amounts below are PHYSICAL memory of the devices.
    // Memory amounts are in MB.
    private static readonly Dictionary<string, int> CUSTOM_DEVICE_MODEL_MEMORY_MAP = new Dictionary<string, int>()
    {       
        // iPad Pro 11in 1st Gen 4GB
        { "iPad8,1", 4 * 1024 },
        { "iPad8,2", 4 * 1024 },
        { "iPad8,3", 4 * 1024 },
        { "iPad8,4", 4 * 1024 },

        // iPad Pro 12.9in 3rd Gen 6GB
        { "iPad8,5", 6 * 1024 },
        { "iPad8,6", 6 * 1024 },
        { "iPad8,7", 6 * 1024 },
        { "iPad8,8", 6 * 1024 },

        // iPhone XS, iPhone XS Max - 4GB 
        { "iPhone11,2", 4 * 1024 },
        { "iPhone11,6", 4 * 1024 },

        // iPhone XR - 3GB 
        { "iPhone11,8", 3 * 1024 },
    };

    /// <summary>
    /// Returns memory in MB, e.g. 4096 for a 4 GB entry, or -1 for any unlisted model.
    /// </summary>
    public static int GetCurrentDeviceMemory()
    {
        string deviceModel = SystemInfo.deviceModel;
        if (CUSTOM_DEVICE_MODEL_MEMORY_MAP.ContainsKey(deviceModel))
        {
            return CUSTOM_DEVICE_MODEL_MEMORY_MAP[deviceModel];
        }

        return -1;
    }
}
