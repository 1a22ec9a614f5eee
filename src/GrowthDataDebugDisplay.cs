/*
 * Builds multi-line debug text from a GrowthData: a plant block with the soil id, watering and
 * plant details, and a tree block appended to it for tree growth data. The soil id shown comes
 * from the serialized field, not from the growth data. Awake logs an error whenever the component
 * wakes.
 */
using System;
using UnityEngine;

/// <summary>
/// This is a temporary Debug GUI that displays PlantGrowthData, and TreeData during play mode.
/// This script should be removed from the final build!
/// </summary>
public class GrowthDataDebugDisplay : MonoBehaviour
{
    #region Private members

    private GUIStyle m_CustomGuiStyle;

    [Header("GrowthDataDebugDisplay - Display Parameters")]
    [SerializeField]
    private float m_ButtonXPlacementScreenWidthRatio = 0.100f;
    [SerializeField]
    private float m_ButtonYPlacementScreenHeightRatio = 0.100f;
    [SerializeField]
    private int m_FontSize = 16;
    [SerializeField]
    private float m_DisplayWidth = 100.0f;
    [SerializeField]
    private float m_DisplayHeight = 100.0f;

    [Header("GrowthDataDebugDisplay - Debug Parameters")]
    [SerializeField]
    private string m_SoilId = string.Empty;

    #endregion Private members

    #region Unity callbacks

    // Use this for initialization
    private void Awake()
    {
        Debug.LogError("[Temp GUI Display] This script (GrowthDataDebugDisplay) should not be in the final build!! Remove it!!");
    }

    #endregion Unity callbacks

    #region Private methods

    /// <summary>
    /// Lines are joined with newlines and the last one has none, so the tree text adds a newline
    /// before its section.
    /// </summary>
    private string GetPlantDataDebugLog(GrowthData growthData)
    {
        var soilIdString = "SoilID: " + m_SoilId;
        var isWateredString = "Is Watered: " + growthData.IsInWateringState;
        var wateringTimeLeftString = "Watering Time Left: " + growthData.WateringStateDurationLeftDebugOnly;
        var hasPlantString = "Has Plant: " + growthData.PlantGrowthData.HasPlant;
        var plantTypeString = "Plant Type: " + growthData.PlantGrowthData.PlantType;
        string plantStageString;
        string lifetimeString;
        // State and lifetime are read only when a plant exists; otherwise N/A is shown.
        if (growthData.PlantGrowthData.HasPlant)
        {
            plantStageString = "Plant State: " + growthData.PlantGrowthData.CurrentState;
            lifetimeString = "Lifetime: " + growthData.PlantGrowthData.PlantTotalAdjustedLifetime;
        }
        else
        {
            plantStageString = "Plant State: N/A";
            lifetimeString = "Lifetime: N/A";
        }

        var displayString = soilIdString + "\n";
        displayString += isWateredString + "\n";
        displayString += wateringTimeLeftString + "\n";
        displayString += hasPlantString + "\n";
        displayString += plantTypeString + "\n";
        displayString += plantStageString + "\n";
        displayString += lifetimeString;

        return displayString;
    }

    private string GetTreeDataDebugLog(GrowthData growthData)
    {
        var plantDataString = GetPlantDataDebugLog(growthData);

        // The tree block reads TreePlantGrowthData members, so it expects tree growth data.
        var treeGrowthData = growthData.PlantGrowthData as TreePlantGrowthData;

        var treeString = "----Tree----------------------";
        var isMatureTreeString = "Is Mature tree: " + treeGrowthData.IsMaturedTree;
        var qualifiedForOldTreeString = "Qualified Old Tree: ";
        var timeToOldTreeString = "~Time To Old Tree: ";
        // Time to old tree is shown only for a matured tree.
        if (!treeGrowthData.IsMaturedTree)
        {
            timeToOldTreeString += "N/A";
        }
        else
        {
            var currentTime = ValidatedTimeHelper.CurrentTime;
            // Remaining time is the first mature-ripe date plus the mature-to-old span minus now.
            // Example: a tree that first ripened 1 day ago with a 3-day span shows 2.00:00:00;
            // once the span has passed, the value turns negative.
            var oldnessTimeSpan = (treeGrowthData.FirstTimeMatureRipeDate + GameConstants.Garden.TREE_MATURE_TO_OLD_TIME_SPAN) - currentTime;
            timeToOldTreeString += oldnessTimeSpan;
        }

        // Unlike the plant text, this result ends with a newline.
        plantDataString += "\n" + treeString + "\n";
        plantDataString += isMatureTreeString + "\n";
        plantDataString += qualifiedForOldTreeString + "\n";
        plantDataString += timeToOldTreeString + "\n";

        return plantDataString;
    }

    #endregion Private methods
}
