/*
 * Works out a quality level for each of a fixed set of game features and keeps the results in a
 * map that other code reads through GetFeatureStatus. Initialize loads a stored benchmark score,
 * turns it into a memory tier with two thresholds, and samples the screen scale. It then runs one
 * setter per feature, and each setter switches on the tier and writes a single map entry. Callers
 * must run Initialize before reading statuses, because until then every lookup yields UNDEFINED.
 * Separate helpers can instead derive a tier from device memory gates, and can overwrite every
 * stored status with LOW when a known OS version is below 9.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// As a MonoBehaviour, its memory gates and editor toggle are set per object in the Inspector,
/// while the OS version is static and shared by every instance.
/// </summary>
public class BDHTierSystemService : MonoBehaviour
{
    /// <summary>
    /// Scale bucket returned by GetScreenResolution; X1 is also the fallback when none of the
    /// hardware checks match.
    /// </summary>
    protected enum eScreenResolution
    {
        X1_RESOLUTION,
        X2_RESOLUTION,
        X4_RESOLUTION
    }

    /// <summary>
    /// Device class that drives every feature setter; Initialize fills it from the benchmark score,
    /// and GetMemoryTier fills it from memory gates.
    /// </summary>
    public enum eMemoryTier
    {
        /// <summary>
        /// Means no tier was found: TryGetCustomDeviceMemoryTier leaves this in its out value when
        /// it returns false, and no feature setter has a case for it.
        /// </summary>
        NONE,
        LOW,
        MID,
        HIGH
    }

    /// <summary>
    /// Per-feature level stored in m_IdToStatus; DISABLED is separate from LOW, so a feature can be
    /// turned off instead of merely reduced.
    /// </summary>
    public enum eFeatureStatus
    {
        /// <summary>
        /// Returned by GetFeatureStatus for ids with no map entry, and kept by a setter whose
        /// switch finds no matching tier.
        /// </summary>
        UNDEFINED,

        DISABLED, // off
        LOW,
        MID,
        HIGH,
    }

    /// <summary>
    /// Each id is a key of m_IdToStatus, written by its own setter during Initialize;
    /// WEATHER_SYSTEM and DAY_NIGHT_SYSTEM have setters that write nothing.
    /// </summary>
    public enum eFeatureID
    {
        FLOOR_REFLECTIONS,
        DYNAMIC_LIGHTING,
        SHADOW_QUALITY,
        WEATHER_SYSTEM,
        DAY_NIGHT_SYSTEM,
        OBJECT_COUNT_SYSTEM,
        ANTI_ALIASING,
        CHARACTER_TRAY_RENDERING,
        POPUP,
        TEXTURE_QUALITY,
        TARGET_FRAME_RATE,
        GRID_SPACE_UNIT,
        VIDEO_PLAYBACK,
        LOADING,
        VIRTUAL_MIRROR_MANNEQUIN,
        MAIN_MENU_LENS_FLARE,
        MIRROR_QUALITY,
        TV_VIDEO_QUALITY,
        LOW_MEMORY_ITEM_HANDLER,
        LOW_END_ROOMS,
        MAIN_MENU_FTUX_SEQUENCE,
        MORE_APPS,
        PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS,
        GARDEN_VFX,
        DAILY_GIFT_SEQUENCE,
        PLANT_STATUS_DISPLAY,
        ROOM_ITEM_LOADER_TIER,
        SYSTEM_LOADING_SCREEN,
    }

    /// <summary>
    /// Zero marks the OS version as unknown; HasSystemOSVersion compares against it, so a real
    /// version of exactly 0 would also read as unknown.
    /// </summary>
    public const float DEFAULT_OS_VERSION = 0.0f;
    /// <summary>
    /// Versions strictly below this force the LOW override in ProcessSystemOSOverride, for example
    /// 8.1, while 9.0 itself does not.
    /// </summary>
    public const float FORCE_LOW_END_OS_THRESHOLD = 9.0f;

    /// <summary>
    /// Benchmark score cut-offs for AndroidScoreToTier, both inclusive: 1100 up to 1999.9 gives
    /// MID, 2000 and above gives HIGH, and anything lower, including the -1 default for a missing
    /// score, gives LOW.
    /// </summary>
    readonly float ANDROID_MID_END_THRESHOLD = 1100;
    readonly float ANDROID_HIGH_END_THRESHOLD = 2000;

    /// <summary>
    /// Inclusive upper limits for the LOW and MID tiers in GetMemoryTier and
    /// TryGetCustomDeviceMemoryTier, in whatever unit BDHHardwareInfo.GetCurrentDeviceMemory
    /// reports; the values must rise from low to mid for the tiers to come out in order.
    /// </summary>
    [SerializeField]
    [Header("Memory tiers")]
    protected int m_LowEndMemoryGate = 512;
    [SerializeField]
    protected int m_MidEndMemoryGate = 1024;
    [SerializeField]
    protected int m_HighEndMemoryGate = 2048;

    [SerializeField]
    [Header("Editor Testing")]
    protected bool m_ForceEditorQualityLevel = false;
    [SerializeField]
    protected eFeatureStatus m_EditorQualityLevel = eFeatureStatus.LOW;

    /// <summary>
    /// Static, so one value serves all instances; its start value of 0 equals DEFAULT_OS_VERSION,
    /// which makes HasSystemOSVersion false and stops any OS override.
    /// </summary>
    private static float s_OSVersion = 0;

    /// <summary>
    /// Maps feature id to the chosen level; entries are written through the indexer, so a repeated
    /// Initialize overwrites earlier results instead of throwing on duplicate keys.
    /// </summary>
    protected Dictionary<eFeatureID, eFeatureStatus> m_IdToStatus = new Dictionary<eFeatureID, eFeatureStatus>();
    /// <summary>
    /// Set by Initialize before the feature setters run; before that it holds the enum default,
    /// NONE.
    /// </summary>
    eMemoryTier m_CurrentMemoryTier;

    public eMemoryTier CurrentMemoryTier
    {
        get
        {
            return m_CurrentMemoryTier;
        }
    }

    /// <summary>
    /// Read-only view of the Inspector toggle; nothing in this class changes it at run time.
    /// </summary>
    public bool ForceEditorQualityLevel
    {
        get
        {
            return m_ForceEditorQualityLevel;
        }
    }

    /// <summary>
    /// True once any nonzero OS version is stored; guards ForceLowEndByOS so that an unknown
    /// version never forces the low override.
    /// </summary>
    public static bool HasSystemOSVersion
    {
        get
        {
            return SystemOSVersion != DEFAULT_OS_VERSION;
        }
    }

    public static float SystemOSVersion
    {
        get
        {
            if (s_OSVersion == DEFAULT_OS_VERSION)
            {
            }

            return s_OSVersion;
        }
    }

    /// <summary>
    /// True only for a known version below 9.0: 8.1 gives true, 9.0 gives false, and 0 gives false
    /// because HasSystemOSVersion fails first.
    /// </summary>
    public static bool ForceLowEndByOS
    {
        get
        {
            return HasSystemOSVersion && SystemOSVersion < FORCE_LOW_END_OS_THRESHOLD;
        }
    }

    /// <summary>
    /// Looks the id up once with ContainsKey and returns UNDEFINED for a missing key instead of
    /// letting the indexer throw, so it is callable before Initialize.
    /// </summary>
    public eFeatureStatus GetFeatureStatus(eFeatureID featureID)
    {
        if (m_IdToStatus.ContainsKey(featureID))
        {
            return m_IdToStatus[featureID];
        }

        return eFeatureStatus.UNDEFINED;
    }

    /// <summary>
    /// Recomputes every feature entry from scratch; each setter writes exactly one key, so the map
    /// ends up with one entry per setter that writes.
    /// </summary>
    public void Initialize()
    {
        // A missing saved score loads as -1, which falls below both thresholds and yields LOW; for
        // example, a stored 1500 gives MID and 2400 gives HIGH. AndroidScoreToTier never returns
        // NONE, so the setters below always hit a tier case.
        eMemoryTier deviceMemoryTier = AndroidScoreToTier(SaveManager.Instance.Load(GameConstants.ANDROID_BENCHMARK_KEY, -1f));
        // Sampled once and passed to every setter together with the tier.
        eScreenResolution screenResolutionEnum = GetScreenResolution();

        // Stored before the setters run, so CurrentMemoryTier already reflects this call while the
        // map is being filled.
        m_CurrentMemoryTier = deviceMemoryTier;

        // The setters are independent of one another, each writing a different key, so their order
        // does not change the result.
        SetFloorReflectionsStatus(deviceMemoryTier, screenResolutionEnum);
        SetDynamicLightingStatus(deviceMemoryTier, screenResolutionEnum);
        SetShadowsStatus(deviceMemoryTier, screenResolutionEnum);
        SetWeatherStatus(deviceMemoryTier, screenResolutionEnum);
        SetDayNightStatus(deviceMemoryTier, screenResolutionEnum);
        SetObjectCountStatus(deviceMemoryTier, screenResolutionEnum);
        SetAntiAliasingStatus(deviceMemoryTier, screenResolutionEnum);
        SetCharacterRenderingStatus(deviceMemoryTier, screenResolutionEnum);
        SetPopupStatus(deviceMemoryTier, screenResolutionEnum);
        SetTargetFrameRate(deviceMemoryTier, screenResolutionEnum);
        SetGridSpaceUnitStatus(deviceMemoryTier, screenResolutionEnum);
        SetTextureQualityStatus(deviceMemoryTier, screenResolutionEnum);
        SetVideoPlaybackStatus(deviceMemoryTier, screenResolutionEnum);
        SetLoadingStatus(deviceMemoryTier, screenResolutionEnum);
        SetVirtualMirrorMannequinStatus(deviceMemoryTier, screenResolutionEnum);
        SetMainMenuLensFlareStatus(deviceMemoryTier, screenResolutionEnum);
        SetMirrorQualityStatus(deviceMemoryTier, screenResolutionEnum);
        SetTVVideoStatus(deviceMemoryTier, screenResolutionEnum);
        SetLowMemoryItemHandlerStatus(deviceMemoryTier, screenResolutionEnum);
        SetLowEndRoomStatus(deviceMemoryTier, screenResolutionEnum);
        SetMainMenuFtuxSequenceStatus(deviceMemoryTier, screenResolutionEnum);
        SetMoreAppsStatus(deviceMemoryTier, screenResolutionEnum);
        SetPerformanceHeavyGameplayElements(deviceMemoryTier, screenResolutionEnum);
        SetGardenVFXStatus(deviceMemoryTier, screenResolutionEnum);
        SetDailyGiftSequence(deviceMemoryTier, screenResolutionEnum);
        SetGardenStatusDisplay(deviceMemoryTier, screenResolutionEnum);
        SetRoomItemLoaderTier(deviceMemoryTier, screenResolutionEnum);
        SetSystemLoadingScreenTier(deviceMemoryTier, screenResolutionEnum);
    }

    /// <summary>
    /// Same pattern as most setters below: start from UNDEFINED, map LOW, MID and HIGH one-to-one,
    /// and write the result under the feature's key; any tier without a case, such as NONE, stores
    /// UNDEFINED.
    /// </summary>
    protected void SetTargetFrameRate(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        // Indexer assignment adds the key on the first call and replaces it on later calls.
        m_IdToStatus[eFeatureID.TARGET_FRAME_RATE] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping from memory tier to texture quality level.
    /// </summary>
    protected void SetTextureQualityStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.TEXTURE_QUALITY] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping; a NONE tier would store UNDEFINED rather than LOW.
    /// </summary>
    protected void SetMirrorQualityStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.MIRROR_QUALITY] = featureStatus;
    }

    protected void SetPopupStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.POPUP] = featureStatus;
    }

    /// <summary>
    /// Unlike the one-to-one setters, MID is mapped down to LOW, so only HIGH tier devices get HIGH
    /// tray rendering.
    /// </summary>
    protected void SetCharacterRenderingStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.CHARACTER_TRAY_RENDERING] = featureStatus;
    }

    /// <summary>
    /// LOW tier turns anti-aliasing off entirely rather than choosing a low setting.
    /// </summary>
    protected void SetAntiAliasingStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.ANTI_ALIASING] = featureStatus;
    }

    /// <summary>
    /// LOW tier disables floor reflections; MID and HIGH keep their own levels.
    /// </summary>
    protected void SetFloorReflectionsStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.FLOOR_REFLECTIONS] = featureStatus;
    }

    /// <summary>
    /// Only two outcomes come from a real tier here: DISABLED for LOW and HIGH for both MID and
    /// HIGH.
    /// </summary>
    protected void SetDynamicLightingStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
            case eMemoryTier.MID: //Dynamic lighting is using same for both mid and high. There is no low configuration.
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.DYNAMIC_LIGHTING] = featureStatus;
    }

    /// <summary>
    /// LOW tier stores DISABLED for shadows; MID and HIGH map one-to-one.
    /// </summary>
    protected void SetShadowsStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.SHADOW_QUALITY] = featureStatus;
    }

    /// <summary>
    /// Both bodies are empty, so WEATHER_SYSTEM and DAY_NIGHT_SYSTEM never get a map entry and
    /// GetFeatureStatus returns UNDEFINED for them.
    /// </summary>
    protected void SetWeatherStatus(eMemoryTier memoryTier, eScreenResolution screenResolution) { }
    protected void SetDayNightStatus(eMemoryTier memoryTier, eScreenResolution screenResolution) { }

    /// <summary>
    /// One-to-one mapping from memory tier to object count level.
    /// </summary>
    protected void SetObjectCountStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.OBJECT_COUNT_SYSTEM] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping, following the pattern described at SetTargetFrameRate.
    /// </summary>
    protected void SetGridSpaceUnitStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.GRID_SPACE_UNIT] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for video playback.
    /// </summary>
    protected void SetVideoPlaybackStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.VIDEO_PLAYBACK] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for loading.
    /// </summary>
    protected void SetLoadingStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.LOADING] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for the virtual mirror mannequin.
    /// </summary>
    protected void SetVirtualMirrorMannequinStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.VIRTUAL_MIRROR_MANNEQUIN] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for the main menu lens flare.
    /// </summary>
    protected void SetMainMenuLensFlareStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.MAIN_MENU_LENS_FLARE] = featureStatus;
    }

    /// <summary>
    /// LOW tier disables TV video; MID and HIGH map one-to-one.
    /// </summary>
    protected void SetTVVideoStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.TV_VIDEO_QUALITY] = featureStatus;
    }

    /// <summary>
    /// Inverted compared with most setters: the handler is active (LOW) only on LOW tier devices
    /// and DISABLED on MID and HIGH.
    /// </summary>
    protected void SetLowMemoryItemHandlerStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
        }

        m_IdToStatus[eFeatureID.LOW_MEMORY_ITEM_HANDLER] = featureStatus;
    }

    /// <summary>
    /// Like the handler above, low-end rooms are on only for the LOW tier.
    /// </summary>
    protected void SetLowEndRoomStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        // Starts at DISABLED rather than UNDEFINED, so a tier with no case, such as NONE, still
        // stores DISABLED.
        eFeatureStatus featureStatus = eFeatureStatus.DISABLED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
        }

        m_IdToStatus[eFeatureID.LOW_END_ROOMS] = featureStatus;
    }

    /// <summary>
    /// The switch is followed by a collapse step, so only two results are possible.
    /// </summary>
    protected void SetMainMenuFtuxSequenceStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        // Folds every status other than HIGH into LOW: MID becomes LOW, and the UNDEFINED left by
        // a NONE tier also becomes LOW.
        if (featureStatus != eFeatureStatus.HIGH)
        {
            featureStatus = eFeatureStatus.LOW;
        }

        m_IdToStatus[eFeatureID.MAIN_MENU_FTUX_SEQUENCE] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for more apps.
    /// </summary>
    protected void SetMoreAppsStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.MORE_APPS] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for the performance-heavy gameplay elements.
    /// </summary>
    protected void SetPerformanceHeavyGameplayElements(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for garden effects.
    /// </summary>
    protected void SetGardenVFXStatus(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.GARDEN_VFX] = featureStatus;
    }

    /// <summary>
    /// LOW tier disables the daily gift sequence; MID and HIGH map one-to-one.
    /// </summary>
    protected void SetDailyGiftSequence(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.DISABLED;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.DAILY_GIFT_SEQUENCE] = featureStatus;
    }

    /// <summary>
    /// Writes under PLANT_STATUS_DISPLAY, with a one-to-one mapping from the tier.
    /// </summary>
    protected void SetGardenStatusDisplay(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.PLANT_STATUS_DISPLAY] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for the room item loader.
    /// </summary>
    protected void SetRoomItemLoaderTier(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.ROOM_ITEM_LOADER_TIER] = featureStatus;
    }

    /// <summary>
    /// One-to-one mapping for the system loading screen.
    /// </summary>
    protected void SetSystemLoadingScreenTier(eMemoryTier memoryTier, eScreenResolution screenResolution)
    {
        eFeatureStatus featureStatus = eFeatureStatus.UNDEFINED;

        switch (memoryTier)
        {
            case eMemoryTier.LOW:
                {
                    featureStatus = eFeatureStatus.LOW;
                }
                break;
            case eMemoryTier.MID:
                {
                    featureStatus = eFeatureStatus.MID;
                }
                break;
            case eMemoryTier.HIGH:
                {
                    featureStatus = eFeatureStatus.HIGH;
                }
                break;
        }

        m_IdToStatus[eFeatureID.SYSTEM_LOADING_SCREEN] = featureStatus;
    }

    /// <summary>
    /// Overwrites only ids already in the map, so it changes nothing before Initialize has filled
    /// it, and it never adds WEATHER_SYSTEM or DAY_NIGHT_SYSTEM.
    /// </summary>
    protected void ForceAllFeaturesToStatus(eFeatureStatus status)
    {
        // Loops over a copied key list so that the loop does not enumerate the dictionary it is
        // writing to.
        var ids = m_IdToStatus.Keys.ToList();

        for (int i = 0; i < ids.Count; i++)
        {
            m_IdToStatus[ids[i]] = status;
        }
    }

    /// <summary>
    /// Must run after Initialize to have any effect, because it forces only existing entries; a
    /// later Initialize call writes tier-based values over the forced LOWs.
    /// </summary>
    protected void ProcessSystemOSOverride()
    {
        if (ForceLowEndByOS)
        {
            // DO NOT FORCE DISABLED STATUS, BC IT'S USED FOR FORCEING LOW END HARDWARE!
            ForceAllFeaturesToStatus(eFeatureStatus.LOW);
        }
    }

    /// <summary>
    /// Alternative tier source: a memory reading for certain device types wins outright, and
    /// otherwise the hardware manager is checked against the low gate and then the mid gate, with
    /// HIGH as the fallback.
    /// </summary>
    protected eMemoryTier GetMemoryTier()
    {
        eMemoryTier customDeviceTier = eMemoryTier.NONE;

        // The out value is read only when the call returns true, so its NONE default never
        // escapes.
        if (TryGetCustomDeviceMemoryTier(out customDeviceTier))
        {
            return customDeviceTier;
        }

        // The low gate is tested first; testing the mid gate first would report MID for devices
        // that also pass the low gate.
        if (HardwareManager.Instance.IsWorstOrEqualInMemoryThen(m_LowEndMemoryGate))
        {
            return eMemoryTier.LOW;
        }

        if (HardwareManager.Instance.IsWorstOrEqualInMemoryThen(m_MidEndMemoryGate))
        {
            return eMemoryTier.MID;
        }

        return eMemoryTier.HIGH;
    }

    /// <summary>
    /// Returns true with a tier only when the device type is one of the listed unknown or other
    /// kinds and a memory amount other than -1 is read; every other device type returns false with
    /// NONE.
    /// </summary>
    protected bool TryGetCustomDeviceMemoryTier(out eMemoryTier memoryTier)
    {
        memoryTier = eMemoryTier.NONE;

        DeviceType deviceType = HardwareManager.Instance.HardwareDeviceType;
        // -1 marks "no reading", both for device types outside the switch and for a memory query
        // that itself returns -1.
        int memoryDeviceAmount = -1;

        switch (deviceType)
        {
            case DeviceType.iOSUnknown:
            case DeviceType.Other:
            case DeviceType.iPodTouchUnknown:
            case DeviceType.iPadUnknown:
            case DeviceType.iPhoneUnknown:
                // The memory is queried only for these five device types; all others skip straight
                // to the false result.
                memoryDeviceAmount = BDHHardwareInfo.GetCurrentDeviceMemory();
                break;
        }

        if (memoryDeviceAmount != -1)
        {
            // Both comparisons are inclusive: with the default gates, 512 gives LOW, 513 and 1024
            // give MID, and 1025 gives HIGH.
            if (memoryDeviceAmount <= m_LowEndMemoryGate)
            {
                memoryTier = eMemoryTier.LOW;
            }
            else if (memoryDeviceAmount <= m_MidEndMemoryGate)
            {
                memoryTier = eMemoryTier.MID;
            }
            else
            {
                memoryTier = eMemoryTier.HIGH;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks 1x, then 2x, then 4x, and returns the first match, so a device reporting more than
    /// one scale gets the smallest.
    /// </summary>
    protected eScreenResolution GetScreenResolution()
    {
        if (HardwareManager.Instance.IsRunning1xResolution())
        {
            return eScreenResolution.X1_RESOLUTION;
        }

        if (HardwareManager.Instance.IsRunning2xResolution())
        {
            return eScreenResolution.X2_RESOLUTION;
        }

        if (HardwareManager.Instance.IsRunning4xResolution())
        {
            return eScreenResolution.X4_RESOLUTION;
        }

        // Fallback when no scale check matches.
        return eScreenResolution.X1_RESOLUTION;
    }

    /// <summary>
    /// Maps any score to LOW, MID or HIGH and never to NONE; NaN fails both comparisons and so
    /// lands on LOW.
    /// </summary>
    eMemoryTier AndroidScoreToTier(float score)
    {
        // The higher threshold is tested first; testing MID first would send every score of 2000
        // or more to MID.
        if (score >= ANDROID_HIGH_END_THRESHOLD)
        {
            return eMemoryTier.HIGH;
        }
        else if (score >= ANDROID_MID_END_THRESHOLD)
        {
            return eMemoryTier.MID;
        }

        return eMemoryTier.LOW;
    }
}
