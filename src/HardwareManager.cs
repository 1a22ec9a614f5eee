using UnityEngine;

/// <summary>
/// What the game knows of the device: its model family, memory, the screen's shape and the
/// resolution bucket of its art. A screen no wider than 16:10 is a tablet's.
/// </summary>
public class HardwareManager
{
    protected const float TABLET_MAX_SCREEN_RATIO = 1.6f;

    private static HardwareManager s_Instance;

    public static HardwareManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new HardwareManager();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Long side over short side, e.g. 1.333 for 4:3 and 1.778 for 16:9.
    /// </summary>
    public float ScreenRatio
    {
        get
        {
            float shortSide = Mathf.Min(Screen.width, Screen.height);
            return shortSide > 0f ? Mathf.Max(Screen.width, Screen.height) / shortSide : 1f;
        }
    }

    /// <summary>
    /// The model family from the device model name; models are not told apart within a family.
    /// </summary>
    public DeviceType HardwareDeviceType
    {
        get
        {
            string model = SystemInfo.deviceModel ?? string.Empty;
            if (model.StartsWith("iPhone")) { return DeviceType.iPhoneUnknown; }
            if (model.StartsWith("iPad")) { return DeviceType.iPadUnknown; }
            if (model.StartsWith("iPod")) { return DeviceType.iPodTouchUnknown; }
            if (model.StartsWith("AppleTV")) { return DeviceType.AppleTV; }
            return Application.platform == RuntimePlatform.IPhonePlayer ? DeviceType.iOSUnknown : DeviceType.Other;
        }
    }

    /// <summary>
    /// The screen's diagonal in inches; 0 when the screen's dpi is unknown.
    /// </summary>
    public float GetDeviceScreenSize()
    {
        return Screen.dpi > 0f ? (float)System.Math.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi : 0f;
    }

    public bool IsTablet()
    {
        return ScreenRatio <= TABLET_MAX_SCREEN_RATIO;
    }

    /// <summary>
    /// True when the device's memory, in MB, is at most the given amount.
    /// </summary>
    public bool IsWorstOrEqualInMemoryThen(int memoryInMB)
    {
        return SystemInfo.systemMemorySize <= memoryInMB;
    }

    /// <summary>
    /// Art resolution buckets by the screen's short side: under 720, under 1440, and above.
    /// </summary>
    public bool IsRunning1xResolution()
    {
        return Mathf.Min(Screen.width, Screen.height) < 720;
    }

    public bool IsRunning2xResolution()
    {
        int shortSide = Mathf.Min(Screen.width, Screen.height);
        return shortSide >= 720 && shortSide < 1440;
    }

    public bool IsRunning4xResolution()
    {
        return Mathf.Min(Screen.width, Screen.height) >= 1440;
    }
}
