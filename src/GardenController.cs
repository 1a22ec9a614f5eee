/*
 * Builds the garden's soil patches when the room is first seen. It loads one prefab per soil
 * shape, gives a copy to each anchor that accepts one, initializes those copies, then applies
 * saved growth data from the plant evolution service. After setup it listens for growth-data
 * changes and routes each change by soil ID to the matching soil, skipping the tutorial soil while
 * the tutorial is unfinished. It also locks and unlocks soil colliders for the tutorial, caps
 * shovel effects and plays a ripe-plant voice line when the garden becomes active. CleanUp removes
 * the subscriptions and clears loaded state, so initialization can run again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GardenController : RoomBoundObject
{
	/// <summary>
	/// An anchor whose shape is missing here, or whose prefab fails to load, never receives a soil
	/// object.
	/// </summary>
	private readonly Dictionary<GameEnums.eSoilObjectShapeType, string> SOIL_OBJECT_PATHS = new Dictionary<GameEnums.eSoilObjectShapeType, string>
		{
			{ GameEnums.eSoilObjectShapeType.STANDARD,                     "Prefabs/Gameplay/Gardening/Soils/SoilInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.FAN,                          "Prefabs/Gameplay/Gardening/Soils/SoilFanInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.FAN_PIECE_ONE,                "Prefabs/Gameplay/Gardening/Soils/SoilFanPieceOneInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.FAN_PIECE_TWO,                "Prefabs/Gameplay/Gardening/Soils/SoilFanPieceTwoInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.FAN_PIECE_THREE,              "Prefabs/Gameplay/Gardening/Soils/SoilFanPieceThreeInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.FAN_REVERSE,                  "Prefabs/Gameplay/Gardening/Soils/SoilFanReverseInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.FAN_PIECE_ONE_REVERSE,        "Prefabs/Gameplay/Gardening/Soils/SoilFanPieceOneReverseInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.FAN_PIECE_TWO_REVERSE,        "Prefabs/Gameplay/Gardening/Soils/SoilFanPieceTwoReverseInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.FAN_PIECE_THREE_REVERSE,      "Prefabs/Gameplay/Gardening/Soils/SoilFanPieceThreeReverseInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.TREE_ROUND,                   "Prefabs/Gameplay/Gardening/Soils/SoilTreeRoundInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.STANDARD_TILTED,              "Prefabs/Gameplay/Gardening/Soils/TiltedSoilInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.STANDARD_STEALTH,             "Prefabs/Gameplay/Gardening/Soils/StealthSoilInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.STANDARD_STEALTH_TILTED,      "Prefabs/Gameplay/Gardening/Soils/TiltedStealthSoilInteractiveObject" },
			{ GameEnums.eSoilObjectShapeType.STANDARD_STEALTH_HIGH_COLLIDER,"Prefabs/Gameplay/Gardening/Soils/HighColliderStealthSoilInteractiveObject" },
		};

	[Header("GardenController - Soil Anchors")]
	[SerializeField] private List<SoilAnchorGroup> m_SoilAnchorGroups = new List<SoilAnchorGroup>();
	/// <summary>
	/// Compared by reference against each anchor to pick out the tutorial soil.
	/// </summary>
	[SerializeField] private SoilAnchor m_FTUXSoilAnchor = null;
	[SerializeField] private GardenZoneController m_GardenZoneController = null;

	[Header("GardenController - Other Components")]
	[SerializeField] private PlantStatusDisplayManager m_PlantStatusDisplayManager = null;
	[SerializeField] private RingMaterialManager m_RingMaterialManager = null;

	/// <summary>
	/// Holds loaded prefabs, not scene instances; each anchor gets its own Object.Instantiate copy.
	/// </summary>
	private Dictionary<GameEnums.eSoilObjectShapeType, InteractiveObject> m_SoilObjectPool = new Dictionary<GameEnums.eSoilObjectShapeType, InteractiveObject>();
	/// <summary>
	/// Anchors that actually received a soil object; ID lookup, collider locking and growth-data
	/// application iterate only this list.
	/// </summary>
	private List<SoilAnchor> m_LoadedSoilAnchors = new List<SoilAnchor>();
	/// <summary>
	/// Once set by FTUXUnlockAllSoilPatches, IsInFTUX skips the save lookup; CleanUp does not reset
	/// it.
	/// </summary>
	private bool m_FTUXCompleted = false;
	private SoilComponent m_FTUXSoil = null;
	private const string SHOVEL_VFX_PREFAB_PATH = "Prefabs/Gameplay/Effects/GardenGenericVFX/GardenShovelVFX";
	private GardenShovelVFX m_shovelVFXResource = null;
	/// <summary>
	/// Incremented once per spawned shovel effect; once it reaches MAX_SHOVEL_VFX_COUNT, no more
	/// spawn until it is lowered through the public setter.
	/// </summary>
	private int m_CurrentShovelVFXCount = 0;
	private const int MAX_SHOVEL_VFX_COUNT = 5;
	private const float RIPE_HINT_DELAY = 300f;

	private Room m_Garden = null;
	private bool m_HasInitialized = false;

	public PlantStatusDisplayManager PlantStatusDisplayManager { get { return m_PlantStatusDisplayManager; } }
	public SoilComponent FTUXSoil { get { return m_FTUXSoil; } }
	public RingMaterialManager RingMaterialManager { get { return m_RingMaterialManager; } }
	public GardenZoneController GardenZoneController { get { return m_GardenZoneController; } }
	public List<SoilAnchor> LoadedSoilAnchors { get { return m_LoadedSoilAnchors; } }
	public int CurrentShovelVFXCount { get { return m_CurrentShovelVFXCount; } set { m_CurrentShovelVFXCount = value; } }

	private void Awake() { }
	private void OnDestroy() { CleanUp(); }

	/// <summary>
	/// When the room is not currently seen, setup waits for
	/// ProcessRoomBecomesCurrentlySeenPostInitialization.
	/// </summary>
	public override void Initialize(bool IsCurrentlySeenRoom = false)
	{
		if (IsCurrentlySeenRoom == false)
			return;

		ProcessInternalInitialization();
	}

	public override void ProcessRoomBecomesCurrentlySeenPostInitialization()
	{
		if (m_HasInitialized == true)
			return;

		ProcessInternalInitialization();
	}

	/// <summary>
	/// Anchors are cleaned by walking m_SoilAnchorGroups, not the cleared loaded list, so anchors
	/// that never received an object are cleaned too. m_PlantStatusDisplayManager is used without a
	/// null check.
	/// </summary>
	public override void CleanUp()
	{
		m_HasInitialized = false;

		if (ApplicationServices.IsInstanceNull == false)
		{
			ApplicationServices.Instance.PlantEvolutionService.OnGrowthDataStatusChanged -= OnGrowthDataStateChanged;
			ApplicationServices.Instance.PlantEvolutionService.SetCurrentlyInGarden(false);
		}

		m_SoilObjectPool.Clear();
		m_LoadedSoilAnchors.Clear();
		CleanUpAllSoilAnchors();
		m_PlantStatusDisplayManager.CleanUp();

		if (m_GardenZoneController != null)
			m_GardenZoneController.CleanUp();

		if (m_Garden != null)
			m_Garden.OnRoomChange -= OnRoomChanged;
	}

	/// <summary>
	/// Linear search returning the first anchor with a matching ID; returns null when none matches
	/// or the anchor has no soil component.
	/// </summary>
	public SoilComponent GetSoilComponentWithSoilID(string soilID)
	{
		for (int i = 0; i < m_LoadedSoilAnchors.Count; i++)
		{
			SoilAnchor currentSoilAnchor = m_LoadedSoilAnchors[i];
			
			if (currentSoilAnchor.SoilID == soilID)
				return currentSoilAnchor.AttachedSoilComponent;
		}
		
		return null;
	}

	/// <summary>
	/// Disables colliders on every loaded soil except the tutorial anchor's, leaving only that
	/// patch interactive.
	/// </summary>
	public void FTUXLockAllNonFTUXSoils()
	{
		for (int i = 0; i < m_LoadedSoilAnchors.Count; i++)
		{
			SoilAnchor currentSoilAnchor = m_LoadedSoilAnchors[i];

			if (m_FTUXSoilAnchor != currentSoilAnchor)
				currentSoilAnchor.AttachedSoilObject.SetCollidersEnabled(false);
		}
	}

	/// <summary>
	/// The flag is set first so that IsInFTUX returns false from now on and growth updates reach
	/// the tutorial soil as well.
	/// </summary>
	public void FTUXUnlockAllSoilPatches()
	{
		m_FTUXCompleted = true;

		for (int i = 0; i < m_LoadedSoilAnchors.Count; i++)
		{
			SoilAnchor currentSoilAnchor = m_LoadedSoilAnchors[i];
			currentSoilAnchor.AttachedSoilObject.SetCollidersEnabled(true);
		}
	}

	/// <summary>
	/// The prefab is loaded on first use and cached; a failed load spawns nothing and is retried on
	/// the next call. Example: with the count at 4, one more effect spawns and the count becomes 5,
	/// so the next call returns at once.
	/// </summary>
	public void PlayShovelTransformation(SoilState soilState)
	{
		if (m_CurrentShovelVFXCount >= MAX_SHOVEL_VFX_COUNT)
			return;
			
		if (m_shovelVFXResource == null)
			m_shovelVFXResource = Resources.Load<GardenShovelVFX>(SHOVEL_VFX_PREFAB_PATH);
			
		if (m_shovelVFXResource != null)
		{
			GardenShovelVFX vfx = GameObject.Instantiate(m_shovelVFXResource,this.transform);
			if(vfx != null)
			{
				m_CurrentShovelVFXCount ++;
				vfx.TriggerAnimation(soilState);
			}
		}
	}

	/// <summary>
	/// Order matters: the pool must exist before instantiation, instantiation fills
	/// m_LoadedSoilAnchors and m_FTUXSoil for the later steps, and objects are initialized before
	/// growth data is applied. The flag is set first so a second call does nothing.
	/// </summary>
	private void ProcessInternalInitialization()
	{
		if (m_HasInitialized == false)
		{
			m_HasInitialized = true;

			m_PlantStatusDisplayManager.Initialize();

			PopulateSoilObjectPool();
			InstantiateSoilObjects();
			InitializeAllLoadedSoilObjects();
			ApplyGrowthDatasAfterInitialization();

			ApplicationServices.Instance.PlantEvolutionService.OnGrowthDataStatusChanged += OnGrowthDataStateChanged;
			ApplicationServices.Instance.PlantEvolutionService.SetCurrentlyInGarden(true);

			if (m_GardenZoneController != null)
				m_GardenZoneController.Initialize();

			if (!GameServices.IsInstanceNull)
			{
				// The garden room is looked up by ID only to attach the ripe-hint callback.
				m_Garden = GameServices.Instance.HouseService.GetRoomById("RoomGarden");
				if (m_Garden != null)
					m_Garden.OnRoomChange += OnRoomChanged;
			}
		}
	}

	/// <summary>
	/// Reads a saved bool defaulting to false, so a missing save entry counts as being in the
	/// tutorial.
	/// </summary>
	private bool IsInFTUX()
	{
		if (m_FTUXCompleted == true)
			return false;

		return !SaveManager.Instance.Load("RoomFtuxCompleted_RoomGarden", false);
	}

	/// <summary>
	/// Fires only when the garden itself becomes active and at least one plant is ripe;
	/// RIPE_HINT_DELAY is passed as the delay argument.
	/// </summary>
	private void OnRoomChanged(Room room, bool active)
	{
		if (room == m_Garden && active == true)
		{
			if (ApplicationServices.Instance.PlantEvolutionService.IsOnePlantRipe())
			{
				VOController.PlayVoiceOver("GARDEN_PLANTS_RIPE_HINT_1", null, RIPE_HINT_DELAY);
			}
		}
	}

	private void PopulateSoilObjectPool()
	{
		// Cleared first so that repeated initialization keeps no stale entries; prefabs that fail
		// to load are skipped.
		m_SoilObjectPool.Clear();

		foreach (KeyValuePair<GameEnums.eSoilObjectShapeType, string> kvp in SOIL_OBJECT_PATHS)
		{
			InteractiveObject soilObject = Resources.Load<InteractiveObject>(kvp.Value);
			if (soilObject != null)
				m_SoilObjectPool[kvp.Key] = soilObject;
		}
	}

	private void InstantiateSoilObjects()
	{
		for (int i = 0; i < m_SoilAnchorGroups.Count; i++)
		{
			SoilAnchorGroup soilAnchorGroup = m_SoilAnchorGroups[i];

			for (int j = 0; j < soilAnchorGroup.SoilAnchors.Count; j++)
			{
				SoilAnchor soilAnchor = soilAnchorGroup.SoilAnchors[j];

				// Both conditions must hold; the Contains check below keeps an anchor listed in
				// two groups from being added twice.
				if (soilAnchor.CanAttachObject() && m_SoilObjectPool.ContainsKey(soilAnchor.SoilObjectShapeType))
				{
					InteractiveObject soilObject = m_SoilObjectPool[soilAnchor.SoilObjectShapeType];
					InteractiveObject newSoilObject = Object.Instantiate(soilObject);
					soilAnchor.AttachObject(newSoilObject);

					if (m_FTUXSoilAnchor == soilAnchor)
						m_FTUXSoil = newSoilObject.GetInteractiveComponent<SoilComponent>();

					if (!m_LoadedSoilAnchors.Contains(soilAnchor))
						m_LoadedSoilAnchors.Add(soilAnchor);
				}
			}
		}
	}

	private void CleanUpAllSoilAnchors()
	{
		for (int i = 0; i < m_SoilAnchorGroups.Count; i++)
		{
			SoilAnchorGroup soilAnchorGroup = m_SoilAnchorGroups[i];

			for (int j = 0; j < soilAnchorGroup.SoilAnchors.Count; j++)
			{
				SoilAnchor soilAnchor = soilAnchorGroup.SoilAnchors[j];
				soilAnchor.CleanUp();
			}
		}
	}

	private void ApplyGrowthDatasAfterInitialization()
	{
		for (int i = 0; i < m_LoadedSoilAnchors.Count; i++)
		{
			string soilID = m_LoadedSoilAnchors[i].SoilID;
			SoilComponent soilComponent = m_LoadedSoilAnchors[i].AttachedSoilComponent;

			// While the tutorial runs, the tutorial soil gets only its soil ID and no stored
			// growth data.
			if (IsInFTUX() && m_FTUXSoil == soilComponent)
			{
				m_FTUXSoil.FTUXSetSoilGUID(soilID);
				continue;
			}

			if (soilComponent != null)
			{
				GrowthData growthData = ApplicationServices.Instance.PlantEvolutionService.GetGrowthData(soilID);
				soilComponent.ApplyGrowthDataAfterInitialization(growthData);
			}
		}
	}

	private void InitializeAllLoadedSoilObjects()
	{
		for (int i = 0; i < m_LoadedSoilAnchors.Count; i++)
		{
			SoilAnchor soilAnchor = m_LoadedSoilAnchors[i];
			InteractiveObject soilObject = soilAnchor.AttachedSoilObject;

			if (soilObject != null)
				soilObject.Initialize();
		}
	}

	/// <summary>
	/// Changes for an unknown soil ID resolve to null and are dropped; the tutorial soil ignores
	/// them while IsInFTUX is true.
	/// </summary>
	private void OnGrowthDataStateChanged(GrowthData growthData)
	{
		SoilComponent soilComponent = GetSoilComponentWithSoilID(growthData.SoilID);

		if (IsInFTUX() && m_FTUXSoil == soilComponent)
			return;

		if (soilComponent != null)
			soilComponent.UpdateWithGrowthData(growthData);
	}
}
