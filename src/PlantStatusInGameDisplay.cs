/*
 * One floating widget made of several display elements, each tagged with a display type, plus a
 * progress bar shown beside most of them. At most one non-progress element is current. Show swaps
 * the current element, and Hide drops it and brings the progress bar back. IsShowing reflects only
 * the current element. Button presses from the current element are forwarded through an event to
 * the owning plot. Initialize builds the type lookup table and must run before Show, and ownership
 * moves through AttachToAnchor and ForceDetach.
 */
using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class PlantStatusInGameDisplay : MonoBehaviour {
    [SerializeField]
    [Header("PlantStatusInGameDisplay - Components")]
    private List<PlantStatusDisplayElement> m_PlantStatusDisplayElements = new List<PlantStatusDisplayElement>();
    /// <summary>
    /// If two elements share a display type, the later one in the list wins the entry.
    /// </summary>
    private Dictionary<GameEnums.ePlantStatusInGameDisplayType, PlantStatusDisplayElement> m_PlantStatusElementLookUpTable = new Dictionary<GameEnums.ePlantStatusInGameDisplayType, PlantStatusDisplayElement>();

    private PlantStatusDisplayElement m_CurrentDisplayElement;
    private PlantStatusDisplayElement m_ProgressBarDisplay;

    private Action<PlantStatusInGameDisplay> m_OnForceDetached;

    private string m_AttachedSoilId;
    /// <summary>
    /// Read once in Initialize; LOW makes every show and hide snap without animation.
    /// </summary>
    private BDHTierSystemService.eFeatureStatus m_CurrentFeatureStatus;

    private Action m_OnPlantStatusDisplayElementButtonFired;

    public bool IsShowing {
        get {
            return m_CurrentDisplayElement != null && m_CurrentDisplayElement.IsShowing;
        }
    }

    public string AttachedSoilId {
        get {
            return m_AttachedSoilId;
        }
    }

    public GameEnums.ePlantStatusInGameDisplayType CurrentDisplayType {
        get {
            return m_CurrentDisplayElement != null ? m_CurrentDisplayElement.DisplayType : GameEnums.ePlantStatusInGameDisplayType.NONE;
        }
    }
    #region Public Events
    /// <summary>
    /// Removing before adding means a handler is registered at most once; Reset and ForceDetach
    /// drop all subscribers.
    /// </summary>
    public event Action OnPlantStusDisplayelementButtonFired {
        add {
            m_OnPlantStatusDisplayElementButtonFired -= value;
            m_OnPlantStatusDisplayElementButtonFired += value;
        }
        remove {
            m_OnPlantStatusDisplayElementButtonFired -= value;
        }
    }
    #endregion

    #region Monobehaviour
    private void OnDestroy() {
        CleanUp();
    }
    #endregion

    #region Public Static Methods
    /// <summary>
    /// NONE, PROGRESS_BAR, PLANTING and every other type get 0. Callers compare with &gt;=, so a
    /// request never replaces an element of equal priority.
    /// </summary>
    public static int GetPriorityBasedTypeOfDisplay(GameEnums.ePlantStatusInGameDisplayType displayType) {
        switch (displayType) {
        case GameEnums.ePlantStatusInGameDisplayType.WATER:
            return 1;
        case GameEnums.ePlantStatusInGameDisplayType.TIMER:
            return 2;
        case GameEnums.ePlantStatusInGameDisplayType.HARVEST:
            return 3;
        default:
            return 0;
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Elements are given their back-reference before the lookup table is built.
    /// </summary>
    public void Initialize() {
        // Grab current device status flag
        m_CurrentFeatureStatus = ApplicationServices.IsInstanceNull ? BDHTierSystemService.eFeatureStatus.UNDEFINED : ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);

        for (int i = 0; i < m_PlantStatusDisplayElements.Count; ++i) {
            PlantStatusDisplayElement plantStatusDisplayElement = m_PlantStatusDisplayElements[i];
            plantStatusDisplayElement.Initialize(this);
        }

        // Construct lookup table
        m_PlantStatusElementLookUpTable.Clear();
        for (int i = 0; i < m_PlantStatusDisplayElements.Count; ++i) {
            GameEnums.ePlantStatusInGameDisplayType displayType = m_PlantStatusDisplayElements[i].DisplayType;
            m_PlantStatusElementLookUpTable[displayType] = m_PlantStatusDisplayElements[i];
        }
    }

    /// <summary>
    /// The current element and the progress bar are both hidden with snap, and all button
    /// subscribers are cleared. The progress bar reference itself is kept.
    /// </summary>
    public void Reset() {
        ResetCurrentDisplayElement();

        if (m_ProgressBarDisplay != null) {
            m_ProgressBarDisplay.Hide(true);
        }

        m_OnPlantStatusDisplayElementButtonFired = null;
    }

    /// <summary>
    /// The null defaults overwrite the previous owner's soil ID and callback, which is how
    /// ReturnDisplay unlinks a display.
    /// </summary>
    public void AttachToAnchor(Transform anchorTransform, string attachedSoilId = null, Action<PlantStatusInGameDisplay> onForceDetached = null) {
        // Assign Transform
        transform.parent = anchorTransform;
        transform.ResetLocalValues();

        // Assign params
        m_AttachedSoilId = attachedSoilId;
        m_OnForceDetached = onForceDetached;
    }

    /// <summary>
    /// For example, Show(TIMER) snaps the old element hidden, makes the timer element current and
    /// hides the progress bar. Show(PROGRESS_BAR) leaves no current element, so IsShowing is false
    /// while only the bar is visible. Asking for the type already showing does nothing.
    /// </summary>
    public void Show(GameEnums.ePlantStatusInGameDisplayType displayType) {
        // optimize refresh for low end device, play immediately
        bool isShowImmediate = m_CurrentFeatureStatus == BDHTierSystemService.eFeatureStatus.LOW;

        // Already in a matched state
        if (m_CurrentDisplayElement != null && m_CurrentDisplayElement.IsShowing && m_CurrentDisplayElement.DisplayType == displayType) {
            return;
        }

        //reset current display element
        ResetCurrentDisplayElement();

        //reset new display element
        if (displayType != GameEnums.ePlantStatusInGameDisplayType.PROGRESS_BAR) {
            m_CurrentDisplayElement = GetDisplayElement(displayType);
        } else {
            m_CurrentDisplayElement = null;
        }

        // The progress bar is looked up again on every Show and is null when the prefab has no
        // such element.
        m_ProgressBarDisplay = GetDisplayElement(GameEnums.ePlantStatusInGameDisplayType.PROGRESS_BAR);

        //show the current display
        if (m_CurrentDisplayElement != null) {
            m_CurrentDisplayElement.Show(isShowImmediate);
            // Every path that clears the current element also unhooks this handler, which keeps
            // one subscription per element.
            m_CurrentDisplayElement.OnUIButtonFired += OnDisplayElementButtonFired;
        }

        if (m_ProgressBarDisplay != null && displayType != GameEnums.ePlantStatusInGameDisplayType.TIMER) {
            m_ProgressBarDisplay.Show(isShowImmediate);
        } else if (m_ProgressBarDisplay != null) {
            m_ProgressBarDisplay.Hide(false);
        }
    }

    /// <summary>
    /// The snap flag is also passed to the progress bar's Show as its immediate flag. Nothing else
    /// happens when there is no current element, but the field is still cleared.
    /// </summary>
    public void Hide(bool snap = false) {
        if (m_CurrentDisplayElement != null) {
            if (m_CurrentFeatureStatus == BDHTierSystemService.eFeatureStatus.LOW) {
                snap = true;
            }

            m_CurrentDisplayElement.OnUIButtonFired -= OnDisplayElementButtonFired;
            m_CurrentDisplayElement.Hide(snap);

            if (m_ProgressBarDisplay != null) {
                m_ProgressBarDisplay.Show(snap);
            }
        }

        m_CurrentDisplayElement = null;
    }

    /// <summary>
    /// An idle display reports 0, the same priority as PLANTING and the progress bar.
    /// </summary>
    public int GetCurrentDisplayPriority() {
        if (m_CurrentDisplayElement != null && m_CurrentDisplayElement.IsShowing) {
            return GetPriorityBasedTypeOfDisplay(m_CurrentDisplayElement.DisplayType);
        }

        return GetPriorityBasedTypeOfDisplay(GameEnums.ePlantStatusInGameDisplayType.NONE);
    }

    /// <summary>
    /// The old owner is notified before the reset so it drops its reference; the display is then
    /// parented under the given anchor.
    /// </summary>
    public void ForceDetach(bool reset, Transform newAnchorTransform) {
        m_OnForceDetached.SafeInvoke(this);
        m_OnPlantStatusDisplayElementButtonFired = null;

        Reset();

        transform.parent = newAnchorTransform;
        transform.ResetLocalValues();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// The hide snaps, so a swapped-out element disappears at once instead of animating.
    /// </summary>
    private void ResetCurrentDisplayElement() {
        if (m_CurrentDisplayElement != null) {
            m_CurrentDisplayElement.OnUIButtonFired -= OnDisplayElementButtonFired;
            m_CurrentDisplayElement.Hide(snap: true);
            m_CurrentDisplayElement = null;
        }
    }

    /// <summary>
    /// The lookup table is set to null here, so GetDisplayElement cannot be used after cleanup.
    /// </summary>
    private void CleanUp() {
        if (m_PlantStatusElementLookUpTable != null) {
            m_PlantStatusElementLookUpTable.Clear();
            m_PlantStatusElementLookUpTable = null;
        }

        if (m_CurrentDisplayElement != null) {
            m_CurrentDisplayElement.OnUIButtonFired -= OnDisplayElementButtonFired;
        }

        for (int i = 0; i < m_PlantStatusDisplayElements.Count; ++i) {
            PlantStatusDisplayElement plantStatusDisplayElement = m_PlantStatusDisplayElements[i];
            plantStatusDisplayElement.CleanUp();
        }

        m_OnForceDetached = null;
        m_OnPlantStatusDisplayElementButtonFired = null;
    }

    /// <summary>
    /// Returns null for a type the prefab has no element for; Show then shows only the progress
    /// bar.
    /// </summary>
    private PlantStatusDisplayElement GetDisplayElement(GameEnums.ePlantStatusInGameDisplayType displayType) {
        if (m_PlantStatusElementLookUpTable.ContainsKey(displayType)) {
            return m_PlantStatusElementLookUpTable[displayType];
        }

        return null;
    }

    private void OnDisplayElementButtonFired() {
        m_OnPlantStatusDisplayElementButtonFired.SafeInvoke();
    }
    #endregion
}
