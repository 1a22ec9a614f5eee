/*
 * Owns a pool of plant status displays instantiated from one Resources prefab under an anchor,
 * sized by the device tier. Plots borrow a display through RequestDisplay, which prefers an idle
 * one and otherwise takes one showing a strictly lower-priority element. That display is
 * force-detached from its previous plot first. ReturnDisplay resets a display and reparents it
 * under the anchor, while pool membership stays the same. Initialize must run before
 * RequestDisplay, and CleanUp destroys every instance and sets the list to null.
 */
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class PlantStatusDisplayManager : MonoBehaviour {
    private const string PLANT_STATUS_IN_GAME_DISPLAY_PATH = "Prefabs/Gameplay/Gardening/PlantStatusDisplay/PlantStatusInGameDisplay";
    /// <summary>
    /// Used when ApplicationServices is gone or the tier status has no entry in the map.
    /// </summary>
    private const int FALLBACK_POOL_MAX_COUNT = 5;
    private static readonly Dictionary<BDHTierSystemService.eFeatureStatus, int> MAX_POOL_COUNT_DEVICE_TIER_MAP = new Dictionary<BDHTierSystemService.eFeatureStatus, int>() {
        { BDHTierSystemService.eFeatureStatus.LOW, 8 },
        { BDHTierSystemService.eFeatureStatus.MID, 24 },
        { BDHTierSystemService.eFeatureStatus.HIGH, 24}
    };

    [SerializeField]
    [Header("PlantStatusDisplayManager - Components")]
    private Transform m_AnchorTransform;

    private PlantStatusInGameDisplay m_CachedDisplayResource;
    private List<PlantStatusInGameDisplay> m_StatusDisplayPool = new List<PlantStatusInGameDisplay>();

    /// <summary>
    /// For example, a LOW tier gives 8 displays and MID or HIGH gives 24.
    /// </summary>
    private int CurrentMaxPoolCount {
        get {
            if (!ApplicationServices.IsInstanceNull) {
                BDHTierSystemService.eFeatureStatus featureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(
                    BDHTierSystemService.eFeatureID.PLANT_STATUS_DISPLAY);

                if (MAX_POOL_COUNT_DEVICE_TIER_MAP.ContainsKey(featureStatus)) {
                    return MAX_POOL_COUNT_DEVICE_TIER_MAP[featureStatus];
                }
            }

            return FALLBACK_POOL_MAX_COUNT;
        }
    }

    #region MonoBehaviour Methods
    private void OnDestroy() {
        CleanUp();
    }
    #endregion

    #region Public Methods
    public void Initialize() {
        InitializePool();
    }

    /// <summary>
    /// Destroy removes each GameObject at the end of the frame, and each display's own OnDestroy
    /// then runs its cleanup. The list is set to null afterwards.
    /// </summary>
    public void CleanUp() {
        if (m_StatusDisplayPool != null) {
            for (int i = 0; i < m_StatusDisplayPool.Count; ++i) {
                PlantStatusInGameDisplay statusDisplay = m_StatusDisplayPool[i];
                if (statusDisplay != null) {
                    Destroy(statusDisplay.gameObject);
                    statusDisplay = null;
                    m_StatusDisplayPool[i] = null;
                }
            }

            m_StatusDisplayPool.Clear();
            m_StatusDisplayPool = null;
        }

        ReleaseDisplayObjectResource();
    }

    /// <summary>
    /// IsShowing looks only at the current element, so a display showing just the progress bar
    /// counts as idle. In the second pass a HARVEST (3) request can take a display showing WATER or
    /// TIMER, and a WATER (1) request can take one showing PLANTING (0). The first match in list
    /// order wins, not the lowest priority.
    /// </summary>
    public PlantStatusInGameDisplay RequestDisplay(GameEnums.ePlantStatusInGameDisplayType displayTypeToShow) {
        // Happy path - grab one that is not activated
        for (int i = 0; i < m_StatusDisplayPool.Count; ++i) {
            PlantStatusInGameDisplay statusDisplay = m_StatusDisplayPool[i];

            if (!statusDisplay.IsShowing) {
                // ForceDetach tells the previous owner through its callback, resets the display
                // and parents it under this anchor; the caller then attaches it to its own anchor.
                statusDisplay.ForceDetach(true, m_AnchorTransform);
                return statusDisplay;
            }
        }

        // Less-Happy path - Found someone that is not as important
        int requestedTypePriority = PlantStatusInGameDisplay.GetPriorityBasedTypeOfDisplay(displayTypeToShow);
        for (int i = 0; i < m_StatusDisplayPool.Count; ++i) {
            PlantStatusInGameDisplay statusDisplay = m_StatusDisplayPool[i];
            int currentDisplayTypePriority = statusDisplay.GetCurrentDisplayPriority();

            if (currentDisplayTypePriority < requestedTypePriority) {
                statusDisplay.ForceDetach(true, m_AnchorTransform);
                return statusDisplay;
            }
        }

        // Fallback - return null, maybe no one is available
        return null;
    }

    /// <summary>
    /// Attaching with no soil ID and no callback breaks the link to the previous owner, so a later
    /// ForceDetach will not call it.
    /// </summary>
    public void ReturnDisplay(PlantStatusInGameDisplay displayToReturn) {
        // Reset Display State
        displayToReturn.Reset();

        // Display Detaching and Parenting
        displayToReturn.AttachToAnchor(m_AnchorTransform);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// CurrentMaxPoolCount is read again on each loop check. If the prefab fails to load, the pool
    /// stays empty and RequestDisplay returns null.
    /// </summary>
    private void InitializePool() {
        if (m_StatusDisplayPool == null) {
            m_StatusDisplayPool = new List<PlantStatusInGameDisplay>();
        }

        m_StatusDisplayPool.Clear();

        // Instantiate and Add Displays
        for (int i = 0; i < CurrentMaxPoolCount; ++i) {
            CreateInstanceAndAddToPool();
        }
    }

    /// <summary>
    /// Each instance is initialized before it is parented, so its element lookup table exists
    /// before any request.
    /// </summary>
    private PlantStatusInGameDisplay CreateInstanceAndAddToPool() {
        PlantStatusInGameDisplay displayObjectResource = GetDisplayObjectResource();

        if (displayObjectResource != null) {
            PlantStatusInGameDisplay instance = Instantiate(displayObjectResource);
            instance.Initialize();
            instance.transform.parent = m_AnchorTransform;
            instance.transform.ResetLocalValues();

            // Add to pool
            m_StatusDisplayPool.Add(instance);

            return instance;
        }

        return null;
    }

    /// <summary>
    /// Grab one display prefab on the plant status display path
    /// </summary>
    private PlantStatusInGameDisplay GetDisplayObjectResource() {
        if (m_CachedDisplayResource == null) {
            m_CachedDisplayResource = Resources.Load<PlantStatusInGameDisplay>(PLANT_STATUS_IN_GAME_DISPLAY_PATH);
        }

        return m_CachedDisplayResource;
    }

    /// <summary>
    /// Only the cached reference is dropped; the next GetDisplayObjectResource would load the
    /// prefab again.
    /// </summary>
    private void ReleaseDisplayObjectResource() {
        if (m_CachedDisplayResource != null) {
            m_CachedDisplayResource = null;
        }
    }
    #endregion
}
