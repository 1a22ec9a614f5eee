/*
 * Cycles hint icons over the soil patches attached to one stretch of the garden. Initialize maps
 * each hint step (harvest, watering, planting) to a zone-wide test, a display type and a per-soil
 * filter. It also wires two timers ticked in Update: a display timer that ends each shown hint and
 * a swap timer that drives CheckForPlayableHint. Each check either shows the current step's hint
 * on every matching soil or moves on shortly, wrapping back to harvest after the last step.
 * Initialize must run before PlayHints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GardenZone : MonoBehaviour
{
	#region Initialization and Monobehaviour

	// Nested
	public enum eHintStep
	{
		HARVEST = 0,
		WATERING,
		PLANTING
	}

	// Constant
	protected const float DISPLAY_DURATION = 5f;
	protected const float COOLDOWN_DURATION = 15f;
	protected const float SWAP_DURATION = .1f;
	protected const float SMALL_COOLDOWN_DURATION = 1f;
	protected const float MEDIUM_COOLDOWN_DURATION = 3f;

	[Header("Limits")]
	[SerializeField]
	protected Transform m_BeginAnchor;
	[SerializeField]
	protected Transform m_EndAnchor;

	[Header("GardenPatches")]
	[SerializeField]
	protected List<SoilAnchor> m_AssociatedAnchors;

	// Members
	protected eHintStep m_CurrentHintStep = eHintStep.HARVEST;

	protected Dictionary<eHintStep, Func<bool>> m_HintTypeToRequest;
	protected Dictionary<eHintStep, GameEnums.ePlantStatusInGameDisplayType> m_HintTypeToDisplayType;
	protected Dictionary<eHintStep, Func<SoilComponent, bool>> m_HintTypeToSoilCompatibility;

	protected int m_MaxStepIndex;
	/// <summary>
	/// Set once a hint shows and cleared only by Reset. After the first shown hint, every wrap
	/// therefore waits COOLDOWN_DURATION.
	/// </summary>
	protected bool m_WasHintPlayedDuringCycle = false;
	protected bool m_AreHintBeingPlayed = false;
	protected Timer m_DisplayHintTimer = new Timer(DISPLAY_DURATION);
	protected Timer m_HintSwapTimer = new Timer(1f);

	// Accessor
	public bool AreHintsPlaying { get { return m_AreHintBeingPlayed; } }

	// Monobehavior
	protected void Update()
	{
		m_DisplayHintTimer.Update();
		m_HintSwapTimer.Update();
	}
	#endregion 

	#region methods

	public void Initialize()
	{
		m_HintTypeToRequest = new Dictionary<eHintStep, Func<bool>>();
		m_HintTypeToRequest.Add(eHintStep.HARVEST, CanPlayHarvestHint);
		m_HintTypeToRequest.Add(eHintStep.WATERING, CanPlayWaterHint);
		m_HintTypeToRequest.Add(eHintStep.PLANTING, CanPlayPlantingHint);

		m_HintTypeToDisplayType = new Dictionary<eHintStep, GameEnums.ePlantStatusInGameDisplayType>();
		m_HintTypeToDisplayType.Add(eHintStep.HARVEST, GameEnums.ePlantStatusInGameDisplayType.HARVEST);
		m_HintTypeToDisplayType.Add(eHintStep.WATERING, GameEnums.ePlantStatusInGameDisplayType.WATER);
		m_HintTypeToDisplayType.Add(eHintStep.PLANTING, GameEnums.ePlantStatusInGameDisplayType.PLANTING);

		m_HintTypeToSoilCompatibility = new Dictionary<eHintStep, Func<SoilComponent, bool>>();
		m_HintTypeToSoilCompatibility.Add(eHintStep.HARVEST, CanSoilPlayHarvest);
		m_HintTypeToSoilCompatibility.Add(eHintStep.WATERING, CanSoilPlayWater);
		m_HintTypeToSoilCompatibility.Add(eHintStep.PLANTING, CanSoilPlayPlanting);

		m_DisplayHintTimer.m_OnDone = OnCurrentHintRoundDone;
		m_DisplayHintTimer.IsHandlingPauseManager = true;

		m_HintSwapTimer.m_OnDone = CheckForPlayableHint;
		m_HintSwapTimer.IsHandlingPauseManager = true;

		// There are three names, so steps 0 to 2 are valid and 3 means the pass is over.
		m_MaxStepIndex = System.Enum.GetNames(typeof(eHintStep)).Length;
	}

	/// <summary>
	/// Only the x coordinate counts, and both anchors are inclusive. If the begin anchor lies to
	/// the right of the end anchor, no point matches.
	/// </summary>
	public bool IsPointContainedInZone(Vector3 worldPosition)
	{
		float x = worldPosition.x;
		float beginRange = m_BeginAnchor.position.x;
		float endRange = m_EndAnchor.position.x;

		return x >= beginRange && x <= endRange;
	}

	/// <summary>
	/// forceReset restarts from the harvest step with a clean cycle. delayHints waits one second
	/// before the first check instead of checking at once.
	/// </summary>
	public void PlayHints(bool forceReset = false, bool delayHints = false)
	{
		m_AreHintBeingPlayed = true;

		if(forceReset)
		{
			Reset();
		}

		if (delayHints)
		{
			m_HintSwapTimer.Start(SMALL_COOLDOWN_DURATION);
		}
		else
		{
			CheckForPlayableHint();
		}
	}

	/// <summary>
	/// Clears the playing flag and stops both timers, so no further check is scheduled.
	/// </summary>
	public void StopHints(bool returnDisplay = true)
	{
		m_AreHintBeingPlayed = false;
		StopCurrentHints(returnDisplay);
	}

	#endregion

	#region protected methods

	// Cycle System
	protected void Reset()
	{
		m_CurrentHintStep = eHintStep.HARVEST;
		m_WasHintPlayedDuringCycle = false;
	}

	/// <summary>
	/// Example starting at HARVEST with no ripe crop but a dry plant: harvest fails, the swap timer
	/// fires after 0.1 seconds and the step becomes WATERING. Watering succeeds, its icons show for
	/// five seconds and the step becomes PLANTING. Three seconds after that round ends, planting is
	/// tested. The next check sees step 3, wraps to HARVEST and, because a hint was shown, waits
	/// fifteen seconds.
	/// </summary>
	protected void CheckForPlayableHint()
	{
		bool resolvedHintStep = false;

		if (m_CurrentHintStep >= (eHintStep)m_MaxStepIndex)
		{
			m_CurrentHintStep = eHintStep.HARVEST;

			if (m_WasHintPlayedDuringCycle)
			{
				m_HintSwapTimer.Start(COOLDOWN_DURATION);
				return;
			}
		}

		if (m_HintTypeToRequest.ContainsKey(m_CurrentHintStep))
		{
			resolvedHintStep = m_HintTypeToRequest[m_CurrentHintStep].Invoke();

			if (resolvedHintStep)
			{
				PlayCurrentHint();
			}
		}

		if (resolvedHintStep)
		{
			m_WasHintPlayedDuringCycle = true;
			m_DisplayHintTimer.Start();
		}
		else
		{
			m_HintSwapTimer.Start(SWAP_DURATION);
		}

		// The step advances even after a shown hint, so the check after the display round tests
		// the following step.
		m_CurrentHintStep++;
	}

	/// <summary>
	/// Stops both timers and hides every anchor's hint display. Soil without a display component is
	/// skipped.
	/// </summary>
	protected void StopCurrentHints(bool returnDisplay)
	{
		m_DisplayHintTimer.Stop();
		m_HintSwapTimer.Stop();

		for (int i = 0; i < m_AssociatedAnchors.Count; i++)
		{
			if (m_AssociatedAnchors[i] != null)
			{
				InteractiveObject anchorInteractiveObject = m_AssociatedAnchors[i].AttachedSoilObject;

				if (anchorInteractiveObject != null)
				{
					PlantStatusDisplayComponent display = anchorInteractiveObject.GetInteractiveComponent<PlantStatusDisplayComponent>();

					if (display != null)
					{
						display.StopHintDisplay(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Called by the display timer. It hides this round's icons and waits three seconds before
	/// checking the next step.
	/// </summary>
	protected void OnCurrentHintRoundDone()
	{
		StopCurrentHints(false);
		m_HintSwapTimer.Start(MEDIUM_COOLDOWN_DURATION);
	}

	/// <summary>
	/// Returns true as soon as any attached soil can be harvested. An empty or all-null list gives
	/// false.
	/// </summary>
	protected bool CanPlayHarvestHint()
	{
		for (int i = 0; i < m_AssociatedAnchors.Count; i++)
		{
			if (m_AssociatedAnchors[i] != null)
			{
				SoilComponent anchorSoilComponent = m_AssociatedAnchors[i].AttachedSoilComponent;

				if (anchorSoilComponent != null && anchorSoilComponent.CanBeHarvested)
				{
					return true;
				}
			}
		}

		return false;
	}

	protected bool CanPlayWaterHint()
	{
		for (int i = 0; i < m_AssociatedAnchors.Count; i++)
		{
			if (m_AssociatedAnchors[i] != null)
			{
				SoilComponent anchorSoilComponent = m_AssociatedAnchors[i].AttachedSoilComponent;

				if (anchorSoilComponent != null && CanSoilPlayWater(anchorSoilComponent))
				{
					return true;
				}
			}
		}

		return false;
	}

	protected bool CanPlayPlantingHint()
	{
		for (int i = 0; i < m_AssociatedAnchors.Count; i++)
		{
			if (m_AssociatedAnchors[i] != null)
			{
				SoilComponent anchorSoilComponent = m_AssociatedAnchors[i].AttachedSoilComponent;

				if (anchorSoilComponent != null && anchorSoilComponent.PlantComponent == null)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Uses NONE when the step has no display mapping. Icons show only on soil that has both a
	/// display component and passes the step's filter.
	/// </summary>
	protected void PlayCurrentHint()
	{
		GameEnums.ePlantStatusInGameDisplayType displayType = GameEnums.ePlantStatusInGameDisplayType.NONE;

		if (m_HintTypeToDisplayType.ContainsKey(m_CurrentHintStep))
		{
			displayType = m_HintTypeToDisplayType[m_CurrentHintStep];
		}
		
		for (int i = 0; i < m_AssociatedAnchors.Count; i++)
		{
			if (m_AssociatedAnchors[i] != null)
			{
				InteractiveObject anchorInteractiveObject = m_AssociatedAnchors[i].AttachedSoilObject;
				SoilComponent anchorSoilComponent = m_AssociatedAnchors[i].AttachedSoilComponent;
				
				if (anchorSoilComponent != null)
				{
					bool soilCompatible = false;

					if (m_HintTypeToSoilCompatibility.ContainsKey(m_CurrentHintStep))
					{
						soilCompatible = m_HintTypeToSoilCompatibility[m_CurrentHintStep].Invoke(anchorSoilComponent);
					}

					if (anchorInteractiveObject != null)
					{
						PlantStatusDisplayComponent display = anchorInteractiveObject.GetInteractiveComponent<PlantStatusDisplayComponent>();
						
						if (display != null && soilCompatible)
						{
							display.PlayHintDisplay(displayType);
						}
					}
				}
			}
		}
	}
	
	// Hint Filter
	protected bool CanSoilPlayHarvest(SoilComponent soilComponent)
	{
		return soilComponent.CanBeHarvested;
	}

	/// <summary>
	/// A watering hint needs a plant that is neither rotten nor ripe on soil that reports it can be
	/// watered. The exact-type checks do not match subclasses of those states.
	/// </summary>
	protected bool CanSoilPlayWater(SoilComponent soilComponent)
	{
		bool isPlantEnabled = true;
		PlantComponent plant = soilComponent.PlantComponent;

		if (plant != null)
		{
			if (plant.PlantContext.CurrentState.GetType() == typeof(RottenPlantState) ||
				plant.PlantContext.CurrentState.GetType() == typeof(RipePlantState))
			{
				isPlantEnabled = false;
			}
		}
		else if (plant == null)
		{
			isPlantEnabled = false;
		}
				
		return soilComponent.CanBeWatered && isPlantEnabled;
	}


	protected bool CanSoilPlayPlanting(SoilComponent soilComponent)
	{
		return soilComponent.PlantComponent == null;
	}
	#endregion
}
