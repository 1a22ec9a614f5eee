/*
 * Shows a periodic garden reminder panel driven by one wait timer. After Initialize the timer
 * waits 20 s. Each expiry then either hides a visible panel and waits 600 s, or fetches the most
 * urgent plant need, updates the icon and a scaled plant model, and shows the panel for 20 s. It
 * retries in 10 s if the UI refuses, or waits 600 s if nothing is needed. Starting a floor change
 * stops the timer and hides the panel, and finishing on a non-garden floor restarts it at 5 s.
 * Tapping the panel moves the camera to the garden floor.
 */
using System;
using UnityEngine;
using Pelsavia;

public class GardenStatusPanel : MonoBehaviour 
{
	private const float FIRST_ENTERING_HOUSE_WAIT_TIME = 20.0f;
	private const float FLOOR_CHANGE_WAIT_TIME = 5.0f;
	private const float UI_BUSY_WAIT_TIME = 10.0f;
	private const float PANEL_SHOWING_DURATION = 20.0f;
	private const float PANEL_RE_SHOW_WAIT_TIME = 600.0f;

	private const string PLANT_NEEDS_WATER_SPRITE_NAME = "InGame_WaterHint_Icon";
	private const string PLANT_NEEDS_HARVEST_SPRITE_NAME = "InGame_HarvestHint_Icon";

	[Header("GardenStatusPanel - Parameters")]
	[SerializeField] private UIButton m_UIButton = null;
	[SerializeField] private EliteUIPanel m_UIPanel = null;
	[SerializeField] private AlriLix m_PlantNeedsSprite = null;
	[SerializeField] private Transform m_PlantVisualAnchor = null;
	[SerializeField] private BoxCollider m_PlantVisualSizeCollider = null;

	private ItemDataHolder m_PlantVisual = null;

	private Timer m_WaitTimer = new Timer(0.0f);
	/// <summary>
	/// Starts as NONE/NONE, so the first real status differs on both fields and triggers both the
	/// icon and the model update in UpdatePlantNeedsStatus.
	/// </summary>
	private PlantStatusInfo m_CurrentDisplayedPlantStatusInfo = new PlantStatusInfo(GameEnums.ePlantType.NONE, GameEnums.ePlantNeedsType.NONE, TimeSpan.MinValue);
	
	public bool IsShowing
	{
		get
		{
			return m_UIPanel.IsHidden == false;
		}
	}

	private bool IsPlantStatusReadyToShow
	{
		get 
		{
			// Either field being NONE means nothing is urgent, so the timer falls back to the long
			// 600 s wait.
			return m_CurrentDisplayedPlantStatusInfo.PlantType != GameEnums.ePlantType.NONE 
				 && m_CurrentDisplayedPlantStatusInfo.PlantNeeds != GameEnums.ePlantNeedsType.NONE;
		}
	}

	private bool CanShowPanel
	{
		get
		{
			// False while GameServices is gone, so TryShowPanel fails and the timer retries after
			// 10 s.
			return !GameServices.IsInstanceNull
				 && GameServices.Instance.UIService.CanShowGardenStatusPanel;
		}
	}

	private void Update()
	{
		m_WaitTimer.Update();
	}

	private void OnDestroy()
	{
		CleanUp();
	}
	
	public void Initialize()
	{
		GameServices.Instance.FloorChangeService.OnStartChangingFloor += OnStartChangingFloor;
		GameServices.Instance.FloorChangeService.OnFinishedChangingFloor += OnFinishedChangingFloor;

		m_WaitTimer.IsHandlingPauseManager = true;
		// Removing before adding keeps a single OnWaitTimerDone subscription if Initialize runs
		// more than once.
		m_WaitTimer.m_OnDone -= OnWaitTimerDone;
		m_WaitTimer.m_OnDone += OnWaitTimerDone;
        
		m_UIButton.ButtonFiredResponse += OnUIButtonTapped;

		m_WaitTimer.Start(FIRST_ENTERING_HOUSE_WAIT_TIME);
	}

	public void CleanUp()
	{
		CleanUpPlantVisual();

		// The guards let CleanUp run during teardown even when services or the button are already
		// destroyed. Setting m_OnDone to null drops every timer handler, not only this one.
		if(m_WaitTimer != null)
		{
			m_WaitTimer.Stop();
			m_WaitTimer.m_OnDone = null;
		}

		if(!GameServices.IsInstanceNull)
		{
			GameServices.Instance.FloorChangeService.OnStartChangingFloor -= OnStartChangingFloor;
			GameServices.Instance.FloorChangeService.OnFinishedChangingFloor -= OnFinishedChangingFloor;
		}

		if(m_UIButton != null)
		{
			m_UIButton.ButtonFiredResponse -= OnUIButtonTapped;
		}
	}

	private void OnStartChangingFloor(GameEnums.eFloor prevFloorType, GameEnums.eFloor nextFloorType)
	{
		m_WaitTimer.Stop();
		// Stopping the timer and hiding the panel keeps a reminder from appearing mid-change.
		// OnFinishedChangingFloor decides whether to restart the timer.
		m_UIPanel.Hide(false, true);
	}

	private void OnFinishedChangingFloor(GameEnums.eFloor currentFloorType)
	{
		// Don't do anything if changed floor ended on Garden
		if(currentFloorType == GameEnums.eFloor.GARDEN)
		{
			return;
		}

		// On the garden floor the timer stays stopped, so reminders resume only 5 s after a later
		// change ends on another floor.
		m_WaitTimer.Start(FLOOR_CHANGE_WAIT_TIME);
	}

	private void OnWaitTimerDone()
	{
		// A shown panel hides and waits to show again; otherwise the most urgent need shows, or
		// is tried again soon while the UI is busy.
		if(TryHidePanelAfterIdleTimer())
		{
			// Example: the panel is shown at t=20 s, hidden at t=40 s, and the next check happens
			// at t=640 s.
			m_WaitTimer.Start(PANEL_RE_SHOW_WAIT_TIME);
			return;
		}

		UpdatePlantNeedsStatus();

		if(!IsPlantStatusReadyToShow)
		{
			m_WaitTimer.Start(PANEL_RE_SHOW_WAIT_TIME);
		}
		else
		{
			// TryShowPanel fails when the panel is already visible or the UI service refuses, and
			// the 10 s wait retries. On success, the next expiry 20 s later hides the panel.
			m_WaitTimer.Start(TryShowPanel() ? PANEL_SHOWING_DURATION : UI_BUSY_WAIT_TIME);
		}
	}

	private bool TryHidePanelAfterIdleTimer()
	{
		if(IsShowing)
		{
			m_UIPanel.Hide(false, true);
			return true;
		}

		return false;
	}

	private bool TryShowPanel()
	{
		if(IsShowing == false
		&& CanShowPanel)
		{
			m_UIPanel.Show(false, true);
			return true;
		}

		return false;
	}

	private void UpdatePlantNeedsStatus()
	{
		PlantStatusInfo plantStatusInfo = ApplicationServices.Instance.PlantEvolutionService.GetMostUrgentPlantStatusInfo();

		// Only changed parts are rebuilt: a new need swaps the icon and a new plant type reloads
		// the model. The stored status is replaced afterwards, so the next comparison uses it.
		if(m_CurrentDisplayedPlantStatusInfo.PlantNeeds != plantStatusInfo.PlantNeeds)
		{
			UpdateNeedsSprite(plantStatusInfo);
		}

		if(m_CurrentDisplayedPlantStatusInfo.PlantType != plantStatusInfo.PlantType)
		{
			SetPlantVisual(plantStatusInfo);
		}

		m_CurrentDisplayedPlantStatusInfo = plantStatusInfo;
	}

	private void UpdateNeedsSprite(PlantStatusInfo plantStatusInfo)
	{
		// Needs other than HARVEST and WATER, including NONE, leave the previous icon in place.
		switch(plantStatusInfo.PlantNeeds)
		{
			case GameEnums.ePlantNeedsType.HARVEST:
			{
				m_PlantNeedsSprite.CurrentSprite = PLANT_NEEDS_HARVEST_SPRITE_NAME;
				break;
			}

			case GameEnums.ePlantNeedsType.WATER:
			{
				m_PlantNeedsSprite.CurrentSprite = PLANT_NEEDS_WATER_SPRITE_NAME;
				break;
			}
		}
	}

	private void SetPlantVisual(PlantStatusInfo plantStatusInfo)
	{
		// The old model is destroyed first, so a NONE plant type or an empty visual path leaves
		// the anchor with no model.
		CleanUpPlantVisual();

		if(plantStatusInfo.PlantType != GameEnums.ePlantType.NONE)
		{
			string produceObjectUIVisualPath = SeedDataAccesser.GetSeedData().GetDataForPlantType(plantStatusInfo.PlantType).ProduceObjectUIVisualPath;

			if(string.IsNullOrEmpty(produceObjectUIVisualPath) == false)
			{
				LoadPlantVisual(produceObjectUIVisualPath);
			}
		}
	}

	private void LoadPlantVisual(string prefabPath)
	{
		ItemDataHolder prefabResource = Resources.Load<ItemDataHolder>(prefabPath);
			
		if(prefabResource != null)
		{
			m_PlantVisual = Instantiate(prefabResource) as ItemDataHolder;
				
			// The prefab's gift and number children are hidden, so only the produce itself shows.
			m_PlantVisual.GiftVisual.gameObject.SetActive(false);
			m_PlantVisual.NumberedSprite.gameObject.SetActive(false);
				
			Vector3 plantVisualSize = m_PlantVisual.BoxCollider.bounds.size;
			Vector3 boundsSize = m_PlantVisualSizeCollider.bounds.size;
				
			// A uniform scale fits the model's longest side to the sizing box's longest side, both
			// measured in world space before parenting. Example: a model of 4 x 2 x 1 and a box of
			// 2 x 2 x 2 give 2 / 4 = 0.5.
			float plantVisualLongestDimensionValue = Mathf.Max(plantVisualSize.x, plantVisualSize.y, plantVisualSize.z);
			float boundsLongestDimensionValue = Mathf.Max(boundsSize.x, boundsSize.y, boundsSize.z);
				
			float scaleMultiplier = boundsLongestDimensionValue / plantVisualLongestDimensionValue;
				
			m_PlantVisual.gameObject.transform.parent = m_PlantVisualAnchor;
			m_PlantVisual.gameObject.transform.localScale = new Vector3(scaleMultiplier, scaleMultiplier, scaleMultiplier);
			m_PlantVisual.gameObject.transform.localPosition = Vector3.zero;
		}
	}

	private void CleanUpPlantVisual()
	{
		if(m_PlantVisual != null)
		{
			Destroy(m_PlantVisual.gameObject);
			m_PlantVisual = null;
		}
	}

	private void OnUIButtonTapped()
	{
		// Taps are ignored unless the game scene view is current and no loading screen is showing.
		if(FlowManager.IsInstanceNull 
		|| !(FlowManager.Instance.CurrentView is GameSceneView)
		|| ApplicationServices.Instance.LoadingScreenService.IsShowing)
		{
			return;
		}

		string currentRoomId = GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition();
		Floor currentFloor = GameServices.Instance.HouseService.GetFloorOfRoom(currentRoomId);
		Floor gardenFloor = GameServices.Instance.HouseService.GetFloorOfType(GameEnums.eFloor.GARDEN);

		// The room under the camera gives the source floor. Nothing happens if the camera is
		// already on the garden floor or if either floor is not found.
		if(currentFloor != gardenFloor
		&& currentFloor != null
		&& gardenFloor != null)
		{
			GameServices.Instance.FloorChangeService.MoveToFloorFromCamera(gardenFloor.FloorIndex, currentFloor.FloorIndex, "RoomGarden");
		}
	}
};
