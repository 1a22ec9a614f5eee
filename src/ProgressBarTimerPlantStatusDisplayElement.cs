/*
 * Shows a plant's growth toward ripeness as a progress bar instead of the base timer's digits,
 * reusing the base polling that calls UpdateDisplayElement while the element is shown. The bar's X
 * scale is the elapsed fraction of the time to ripe, and its material follows the soil's watering
 * state. The element hides itself once the plant is ripe, old ripe or gone. Show adds gates on the
 * garden onboarding and the plant's state before handing off to the base class.
 */
using System;
using UnityEngine;

public class ProgressBarTimerPlantStatusDisplayElement : TimerPlantStatusDisplayElements
{
    [Header("ProgressBarTimerPlantStatusDisplayElement - Components")]
    [SerializeField]
    protected Transform m_ProgressBar;
    [SerializeField]
    protected Renderer m_ProgressBarRenderer;
    [SerializeField]
    protected Material m_UnwateredMaterial;
    [SerializeField]
    protected Material m_WateredMaterial;

    protected override void UpdateDisplayElement()
    {
        GrowthData growthData = null;
        // With no attached soil id no lookup is made, growthData stays null and neither branch
        // below runs, so the element keeps its current state instead of hiding as the base version
        // would.
        if (!string.IsNullOrEmpty(m_PlantStatusInGameDisplay.AttachedSoilId))
        {
            growthData = ApplicationServices.Instance.PlantEvolutionService.GetGrowthData(m_PlantStatusInGameDisplay.AttachedSoilId);
        }
        if (growthData != null && growthData.PlantGrowthData.HasPlant)
        {
            TimeSpan timeUntilRipeState = growthData.PlantGrowthData.GetTimeUntilRipeState;
            // The elapsed fraction: with 60 seconds to ripe in total and 15 left, progress is 1 -
            // 15/60 = 0.75.
            float progress = (float)(1 - (timeUntilRipeState.TotalSeconds / growthData.PlantGrowthData.GetTotalTimeUntilRipeStage().TotalSeconds));
            m_ProgressBar.localScale = new Vector3(progress, 1f, 1f);

            // The material is reassigned only when it differs, so repeated polling does not keep
            // setting sharedMaterial.
            if (growthData.IsInWateringState && m_ProgressBarRenderer.sharedMaterial != m_WateredMaterial)
            {
                m_ProgressBarRenderer.sharedMaterial = m_WateredMaterial;
            }
            else if(!growthData.IsInWateringState && m_ProgressBarRenderer.sharedMaterial != m_UnwateredMaterial)
            {
                m_ProgressBarRenderer.sharedMaterial = m_UnwateredMaterial;
            }

            // Once the plant is ripe the bar is tweened away, and the base polling stops re-arming
            // because Hide clears m_IsShown.
            if (growthData.PlantGrowthData.CurrentState.Equals(GameConstants.Garden.States.RIPE) || growthData.PlantGrowthData.CurrentState.Equals(GameConstants.Garden.States.OLD_RIPE))
            {
                Hide(false);
            }
        }
        else if (m_IsShown && growthData != null && !growthData.PlantGrowthData.HasPlant)
        {
            Hide(false);
        }

       
    }

    /// <summary>
    /// Every early return skips base.Show, so m_IsShown, the button and the update timer stay as
    /// they were. The element shows only when garden onboarding is off and the saved
    /// room-onboarding flag, read with a false default, is set. The soil must also have either no
    /// growth data or a plant that is neither ripe nor old ripe.
    /// </summary>
    public override void Show(bool snap = false)
    {
        //Room Ftux Completed
        if (GameServices.Instance.FTUXService.IsGardenFTUXEnabled() ||
            !SaveManager.Instance.Load("RoomFtuxCompleted_RoomGarden", false))
            return;

        GrowthData growthData = ApplicationServices.Instance.PlantEvolutionService.GetGrowthData(m_PlantStatusInGameDisplay.AttachedSoilId);
        if (growthData != null && !growthData.PlantGrowthData.HasPlant)
        {
            return;
        }

        if(growthData != null && growthData.PlantGrowthData.HasPlant)
        {
            if (growthData.PlantGrowthData.CurrentState.Equals(GameConstants.Garden.States.RIPE) || growthData.PlantGrowthData.CurrentState.Equals(GameConstants.Garden.States.OLD_RIPE))
            {
                return;
            }
        }

        if (m_IsShown && growthData != null && !growthData.PlantGrowthData.HasPlant)
        {
            return;
        }
        
        base.Show(snap);
    }

    /// <summary>
    /// Clears the bar to zero width; this subclass leaves the base text meshes untouched.
    /// </summary>
    protected override void ResetTimerDisplay()
    {
       m_ProgressBar.localScale = new Vector3(0f, 1f, 1f);
    }

    /// <summary>
    /// Left empty so the base background-sprite toggle does not run; the material swap in
    /// UpdateDisplayElement marks watering instead.
    /// </summary>
    protected override void UpdateBackgroundSprite()
    {
        
    }
}
