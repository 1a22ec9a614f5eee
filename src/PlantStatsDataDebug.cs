using UnityEngine;

/// <summary>
/// This is a temporary Debug GUI that displays various PlantStatsData and PlantSizeData
/// This script should be removed from the final build!
/// </summary>
public class PlantStatsDataDebug : MonoBehaviour
{
    #region Public members

    [Header("PlantStatsDataDebug - Display Parameters")]
    [SerializeField]
    private float m_ButtonXPlacementScreenWidthRatio = 0.1f;
    [SerializeField]
    private float m_ButtonYPlacementScreenHeightRatio = 0.1f;

    [SerializeField]
    private float m_DisplayWidth = 100.0f;
    [SerializeField]
    private float m_DisplayHeight = 100.0f;

    #endregion Public members

    #region Unity Callbacks
    // Use this for initialization
    private void Awake()
    {
        // The message names GrowthDataDebugDisplay even though this is PlantStatsDataDebug.
        Debug.LogError("[Temp GUI Display] This script (GrowthDataDebugDisplay) should not be in the final build!! Remove it!!");
    }

    #endregion Unity callbacks
}
