/*
 * Drives a tabbed tray whose tabs, colours and patterns come from the assigned ContextualTrayData.
 * Show resolves the default tab and refreshes visuals, then opens the tray; a tab tap swaps the
 * scroll data in place. Assigning new data while the tray is visible makes Show hide it first, and
 * the hide-complete callback reopens it. When the current tab has winnable objects waiting, input
 * is switched off and a chain of scroll, bounce-scale and next-item steps runs until the list is
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// An instance of this class lives in the asset "ContextualTray.prefab"
/// Controls everything about the ContextualTray.
/// </summary>
public class ContextualTray : Tray
{
    [Header("Contextual Tray")]
    [SerializeField] protected ContextualTrayUpsellLoader m_UpsellLoader = null;
    /// <summary>
    /// Exposed through ContextualTrayItemManager; the code shown here does not otherwise use it.
    /// </summary>
    [SerializeField] protected ContextualTrayItemManager m_ContextualTrayItemManager;
    /// <summary>
    /// Tab slots in display order; slot i shows the i-th tray type from
    /// ContextualTrayData.GetTabs(), and DefaultTabIndex indexes into this list.
    /// </summary>
    [SerializeField] protected List<ContextualTrayTab> m_ContextualTabList = null;
    [SerializeField] protected Renderer m_SelectedBackgroundRenderer = null;
    /// <summary>
    /// Shares one material copy with m_SelectedBackgroundRenderer, so a single ramp assignment
    /// recolours both.
    /// </summary>
    [SerializeField] protected Renderer m_SelectedBackgroundIphoneExtendedRenderer = null;
    [SerializeField] protected Renderer m_PatternRenderer = null;
    [SerializeField] protected Renderer m_TabPatternRenderer = null;
    [SerializeField] protected LocalizedText m_LabelLocalizedText = null;
    [SerializeField] protected Transform m_LabelAnchor;
    [SerializeField] protected Transform m_TabPatternAnchor;
    [SerializeField] protected Transform m_SelectedBackgroundIphoneAnchor;
    [SerializeField] protected Transform m_TabContainerIphoneAnchor;
    [SerializeField] protected Transform m_CloseButtonAnchor;

    // Constants for the contextual panel's tab pattern
    private const float TAB_PATTERN_DEFAULT_OFFSET_X = -2.45f;
    /// <summary>
    /// Tab-pattern texture offsets advance by the DIFF value per tab index from the START value;
    /// iPad and iPhone use separate pairs because their tabs differ in scale and spacing.
    /// </summary>
    private const float IPAD_TAB_PATTERN_START_OFFSET_Y = -0.293f;
    private const float IPAD_TAB_PATTERN_DIFF_OFFSET_Y = 0.429f;
    private const float IPHONE_TAB_PATTERN_START_OFFSET_Y = -0.47f;
    private const float IPHONE_TAB_PATTERN_DIFF_OFFSET_Y = 0.257f;
    /// <summary>
    /// Extra scale applied in Initialize to the tab pattern, tab container, selected background and
    /// close button anchors.
    /// </summary>
    private const float IPHONE_TAB_SCALE = 1.3f;
    protected readonly Vector2 IPAD_TILING = new Vector2(0.45f, 0.5f);
    protected readonly Vector2 IPHONE_TILING = new Vector2(0.45f, 0.67f);

    /// <summary>
    /// Must be non-null before RefreshPattern or OnTabTapped run; Show sets it from
    /// DefaultTabIndex.
    /// </summary>
    protected ContextualTrayTab m_CurrentlySelectedTab;
    protected ContextualTrayData m_ContextualTrayData;
    /// <summary>
    /// Data that was assigned before the current value; TryTriggerTrayTransition compares it with
    /// the current data to decide whether a visible tray must close and reopen.
    /// </summary>
    protected ContextualTrayData m_PreviousTrayData;
    /// <summary>
    /// Set when Show hides the tray to switch data; OnAnimationComplete consumes it to reopen the
    /// tray.
    /// </summary>
    protected bool m_TriggerContextualTrayTransition;

    /// <summary>
    /// True while a payoff is pending for the current tab; CheckPayoffStatus sets it, and it is
    /// cleared just before TriggerTrayPayoff runs.
    /// </summary>
    private bool m_IsInPayoff;

    /// <summary>
    /// Decided once in Initialize and used to pick iPad or iPhone tiling and offsets for the tab
    /// pattern.
    /// </summary>
    private bool m_IsIpad = true;

    /// <summary>
    /// Label scale after device scaling; RefreshVisual restores it whenever HideLabel is false,
    /// because hiding the label sets the scale to zero.
    /// </summary>
    private Vector3 m_DefaultLabelAnchorScale;

    #region Shared Copy Materials

    /// <summary>
    /// Per-instance copies built in Initialize, so texture changes never reach the source
    /// materials; OnDestroy destroys them because they were created with new Material.
    /// </summary>
    private Material m_TabActiveMaterialSharedCopy;
    private Material m_SelectedBackgroundMaterialSharedCopy;
    private Material m_PatternMaterialSharedCopy;
    private Material m_TabPatternMaterialSharedCopy;

    #endregion

    /// <summary>
    /// Backing delegate for OnTabSwitched; invoked at the end of OnTabTapped with the new tab's
    /// data.
    /// </summary>
    private Action<TabTrayData> m_OnTabSwitched;

    #region Properties

    public ContextualTrayScrollItemController ContextualTrayScrollItemController
    {
        // Null if the inherited controller is of a different type.
        get { return m_ScrollItemController as ContextualTrayScrollItemController; }
    }

    public ContextualTrayItemManager ContextualTrayItemManager
    {
        get { return m_ContextualTrayItemManager; }
    }

    public ContextualTrayData ContextualTrayData
    {
        get { return m_ContextualTrayData; }
        set
        {
            // Keeps the outgoing data so Show can close its storage units and detect a switch
            // while the tray is open.
            m_PreviousTrayData = m_ContextualTrayData;
            m_ContextualTrayData = value;
        }
    }

    public Transform CloseButtonAnchor
    {
        get { return m_CloseButtonAnchor; }
    }
    #endregion

    #region Events

    public event Action<TabTrayData> OnTabSwitched
    {
        add
        {
            // Removing the handler before adding it keeps at most one copy subscribed, so
            // RegisterUpsellCallbacks can run on every Show without duplicate calls.
            m_OnTabSwitched -= value;
            m_OnTabSwitched += value;
        }
        remove
        {
            m_OnTabSwitched -= value;
        }
    }

    #endregion

    //--------------------------------------------------------------------------


    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Releases scroll data and cached resources before the material copies are destroyed.
        ClearTray();

        m_OnTabSwitched = null;

        if (m_TabActiveMaterialSharedCopy != null)
        {
            Destroy(m_TabActiveMaterialSharedCopy);
        }
        if (m_SelectedBackgroundMaterialSharedCopy != null)
        {
            Destroy(m_SelectedBackgroundMaterialSharedCopy);
        }
        if (m_PatternMaterialSharedCopy != null)
        {
            Destroy(m_PatternMaterialSharedCopy);
        }
        if (m_TabPatternMaterialSharedCopy != null)
        {
            Destroy(m_TabPatternMaterialSharedCopy);
        }
    }
    //--------------------------------------------------------------------------


    public override void Initialize()
    {
        base.Initialize();

        m_UpsellLoader.Init();

        // The label anchor is scaled once here and stored as the default, so later HideLabel
        // toggles restore this scaled value instead of compounding it.
        m_LabelAnchor.localScale *= BDHScrollDataItem.GetItemScale(1.0f, 1.55f);
        m_DefaultLabelAnchorScale = m_LabelAnchor.localScale;
        // Treated as iPad when GetItemScale returns its first argument (1.0) rather than the
        // alternate value.
        m_IsIpad = BDHScrollDataItem.GetItemScale(1.0f, 1.3f) == 1.0f;
        m_TabPatternAnchor.localScale *= BDHScrollDataItem.GetItemScale(1.0f, IPHONE_TAB_SCALE);
        m_TabContainerIphoneAnchor.localScale *= BDHScrollDataItem.GetItemScale(1.0f, IPHONE_TAB_SCALE);
        m_SelectedBackgroundIphoneAnchor.localScale *= BDHScrollDataItem.GetItemScale(1.0f, IPHONE_TAB_SCALE);
        m_CloseButtonAnchor.localScale *= BDHScrollDataItem.GetItemScale(1.0f, IPHONE_TAB_SCALE);
        
        
        // The active-tab material is copied from the first tab's selected renderer; with no tabs
        // the copy stays null and AssignTexture skips it.
        if ( m_ContextualTabList.Count > 0 )
        {
            m_TabActiveMaterialSharedCopy = new Material(m_ContextualTabList[0].SelectedRenderer.sharedMaterial);
        }

        // Both selected-background renderers receive the same copy, so one texture change updates
        // them together.
        m_SelectedBackgroundMaterialSharedCopy = new Material(m_SelectedBackgroundRenderer.sharedMaterial);
        m_SelectedBackgroundRenderer.sharedMaterial = m_SelectedBackgroundMaterialSharedCopy;
        m_SelectedBackgroundIphoneExtendedRenderer.sharedMaterial = m_SelectedBackgroundMaterialSharedCopy;

        m_PatternMaterialSharedCopy = new Material(m_PatternRenderer.sharedMaterial);
        m_PatternRenderer.sharedMaterial = m_PatternMaterialSharedCopy;

        m_TabPatternMaterialSharedCopy = new Material(m_TabPatternRenderer.sharedMaterial);
        m_TabPatternRenderer.sharedMaterial = m_TabPatternMaterialSharedCopy;

        for (int i = 0; i < m_ContextualTabList.Count; i++)
        {
            ContextualTrayTab tab = m_ContextualTabList[i];
            tab.Init();
            // Every tab shares one active material, so RefreshTabs recolours all selected tabs
            // with a single AssignTexture call.
            tab.SelectedRenderer.sharedMaterial = m_TabActiveMaterialSharedCopy;
            tab.OnTabTapped += OnTabTapped;
        }
    }
    //--------------------------------------------------------------------------


    public override void Show(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        // Closes the storage units of the data that was replaced, whether the tray reopens now or
        // after a transition.
        ClosePreviousLinkedStorageUnits();

        // No data means nothing to show; a pending transition means the tray is hiding and
        // OnAnimationComplete will call Show again.
        if ( ContextualTrayData == null ||
            TryTriggerTrayTransition() )
        {
            return;
        }

        // m_TrayData has to be set before RefreshVisual, which reads its tab name key.
        m_TrayData = TabTrayData.GetTabTrayData(ContextualTrayData.GetDefaultTabToOpen());

        RefreshVisual();
        
        // Must follow RefreshVisual, because RefreshTabs clears the selected state on every tab.
        m_CurrentlySelectedTab = m_ContextualTabList[ContextualTrayData.DefaultTabIndex];
        m_CurrentlySelectedTab.SetSelectedStatus(true);

        // During the garden first-time flow only the selected tab stays active; ReenableTabs turns
        // the others back on.
        if (GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
        {
            //Present only the selected tab when FTUX 
            for (int i = 0; i < m_ContextualTabList.Count; i++)
            {
                if (m_ContextualTabList[i] == m_CurrentlySelectedTab)
                {
                    m_ContextualTabList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_ContextualTabList[i].gameObject.SetActive(false);
                }
            }
        }

        // Runs after m_CurrentlySelectedTab is set because it reads that tab's visibility and
        // position.
        RefreshPattern();

        // Subscribes on the tray that TrayHandler reports as current, not necessarily on this
        // instance.
        RegisterUpsellCallbacks();

        base.Show(duration, playSFX, triggerCallback);

        // Any pending payoff found here is started in OnAnimationComplete once the opening
        // animation ends.
        m_UpsellLoader.LoadUpsell( m_TrayData.GetTrayType() );
        // Check if this tab has any winnable objects to be revealed in next payoff
        CheckPayoffStatus();
    }
    //--------------------------------------------------------------------------


    public override void Hide(bool playSFX = false, bool triggerCallback = true)
    {
        // Turn off the storage unit.
        CloseLinkedStorageUnits();

        // Save currently selected tab
        SaveCurrentlySelectedTab();

        // Paired with RegisterUpsellCallbacks in Show so the upsell service stops listening while
        // the tray is closed.
        UnregisterUpsellCallbacks();

        base.Hide(playSFX, triggerCallback);
    }
    //--------------------------------------------------------------------------


    public override void Hide(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        // Turn off the storage unit.
        CloseLinkedStorageUnits();

        // Save currently selected tab
        SaveCurrentlySelectedTab();

        UnregisterUpsellCallbacks();

        base.Hide(duration, playSFX, triggerCallback);
    }
    //--------------------------------------------------------------------------

    protected override void OnAnimationComplete(bool isHidden, bool triggerCallback)
    {
        // Clearing the previous data after any animation stops a later Show from seeing a stale
        // switch.
        m_PreviousTrayData = null;

        // A pending payoff starts only when the show animation has finished, so the scroll and
        // bounce play on a visible tray.
        if (!isHidden && m_IsInPayoff)
        {
            m_IsInPayoff = false;

            TriggerTrayPayoff();
        }

        // Second half of TryTriggerTrayTransition: the hide for the old data has finished, so
        // reopen with the new data and skip the base callback for this hide.
        if (isHidden && m_TriggerContextualTrayTransition)
        {
            m_TriggerContextualTrayTransition = false;
            Show(false, true);
            return;
        }

        // The Tray going away.
        if (isHidden && m_ContextualTrayData == null)
        {
            m_UpsellLoader.ClearUpsell();
            ClearTray();
        }

        base.OnAnimationComplete(isHidden, triggerCallback);
    }

    /// <summary>
    /// Undoes the first-time-flow restriction in Show by activating every tab slot.
    /// </summary>
    public void ReenableTabs()
    {
        for (int i = 0; i < m_ContextualTabList.Count; i++)
        {
            m_ContextualTabList[i].gameObject.SetActive(true);
        }
    }

    //--------------------------------------------------------------------------


    #region Refreshers

    protected void RefreshVisual()
    {
        RefreshTabs();

        // A zero scale hides the label without deactivating it.
        m_LabelAnchor.localScale = ContextualTrayData.HideLabel ? Vector3.zero : m_DefaultLabelAnchorScale;
        AssignTexture(m_SelectedBackgroundMaterialSharedCopy, m_ContextualTrayData.GetActiveTabColorRampPath(), "_RampTex");
        m_LabelLocalizedText.SetKey((m_TrayData as TabTrayData).GetTabNameLocalizedKey());
    }

    //--------------------------------------------------------------------------
    protected void RefreshTabs()
    {
        // Tray types for this data in tab order; the count decides how many slots are active.
        List<GameEnums.eTrayType> orderedTabs = ContextualTrayData.GetTabs();

        AssignTexture(m_TabActiveMaterialSharedCopy, m_ContextualTrayData.GetActiveTabColorRampPath(), "_RampTex");

        for (int i = 0; i < m_ContextualTabList.Count; i++)
        {
            ContextualTrayTab tab = m_ContextualTabList[i];

            // Example: 4 slots and 2 ordered types give slots 0 and 1 data and slots 2 and 3 none;
            // OnTabTapped ignores slots with no data. HideTabs deactivates all of them.
            bool activateTab = (orderedTabs.Count > i) && (!ContextualTrayData.HideTabs);

            tab.SetActiveStatus(activateTab);
            tab.SetSelectedStatus(false);
            tab.CurrentTrayData = activateTab ? TabTrayData.GetTabTrayData(orderedTabs[i]) : null;
        }
    }

    //--------------------------------------------------------------------------
    protected void RefreshPattern()
    {
        // The main pattern is always updated; the tab pattern only when the selected tab is
        // visible.
        AssignTexture(m_PatternMaterialSharedCopy, (m_TrayData as TabTrayData).GetTrayPatternTexturePath(), "_MainTex");

        bool tabIsVisible = m_CurrentlySelectedTab.IsVisible;
        m_TabPatternAnchor.gameObject.SetActive(tabIsVisible);

        if (tabIsVisible)
        {
            AssignTexture(m_TabPatternMaterialSharedCopy, (m_TrayData as TabTrayData).GetTrayPatternTexturePath(), "_MainTex");

            // Moves the tab pattern to the selected tab's height while keeping its x and z.
            m_TabPatternAnchor.position = new Vector3(m_TabPatternAnchor.position.x, m_CurrentlySelectedTab.transform.position.y, m_TabPatternAnchor.position.z);
            int index = m_ContextualTabList.IndexOf(m_CurrentlySelectedTab);

            Vector2 patternTiling =  m_IsIpad ? IPAD_TILING : IPHONE_TILING;
            float patternStartOffsetY =  m_IsIpad ? IPAD_TAB_PATTERN_START_OFFSET_Y : IPHONE_TAB_PATTERN_START_OFFSET_Y;
            float patternDifferenceOffset =   m_IsIpad ? IPAD_TAB_PATTERN_DIFF_OFFSET_Y : IPHONE_TAB_PATTERN_DIFF_OFFSET_Y;
            // Example: tab index 2 on iPad gives -0.293 + 2 × 0.429 = 0.565; on iPhone it gives
            // -0.47 + 2 × 0.257 = 0.044.
            float patternOffsetY = patternStartOffsetY + index * patternDifferenceOffset;

            m_TabPatternMaterialSharedCopy.SetTextureScale("_MainTex", patternTiling);
            m_TabPatternMaterialSharedCopy.SetTextureOffset("_MainTex", new Vector2(TAB_PATTERN_DEFAULT_OFFSET_X, patternOffsetY));
        }
    }

    #endregion
    //--------------------------------------------------------------------------

    protected void ClosePreviousLinkedStorageUnits()
    {
        if (m_PreviousTrayData != null)
        {
            List<ContextualStorageComponent> storageComponents = m_PreviousTrayData.ContextualStorageComponents;
            if (storageComponents != null)
            {
                for (int i = 0; i < storageComponents.Count; i++)
                {
                    storageComponents[i].PlayCloseAnimation(false);
                }
            }
        }
    }
    //--------------------------------------------------------------------------

    /// <summary>
    /// Turn off the storage unit.
    /// </summary>
    protected void CloseLinkedStorageUnits()
    {
        if (m_ContextualTrayData != null)
        {
            List<ContextualStorageComponent> storageComponents = m_ContextualTrayData.ContextualStorageComponents;
            if (storageComponents != null)
            {
                for (int i = 0; i < storageComponents.Count; i++)
                {
                    storageComponents[i].PlayCloseAnimation(false);
                }
            }
        }
    }
    //--------------------------------------------------------------------------

    protected void OnTabTapped(ContextualTrayTab tab)
    {
        // Ignores empty slots and taps on the tab that is already selected.
        if (tab != null && tab.CurrentTrayData != null &&
            m_CurrentlySelectedTab != tab)
        {
            // Stores the scroll position of the outgoing tab before its data is cleared.
            SaveLastKnownPosition();

            m_CurrentlySelectedTab.SetSelectedStatus(false);
            m_CurrentlySelectedTab = tab;
            m_CurrentlySelectedTab.SetSelectedStatus(true);
            m_TrayData = m_CurrentlySelectedTab.CurrentTrayData;
            
            RefreshPattern();
            // Old scroll data and cached resources are released before the new tab's data is
            // loaded.
            ClearTray();

            ContextualTrayScrollItemController.PopulateScrollData(m_CurrentlySelectedTab.CurrentTrayData);

            // Check if this tab has any winnable objects to be revealed in next payoff
            CheckPayoffStatus();

            // Skipped by the override when a payoff is pending, so the payoff scroll sets the
            // position instead.
            SnapToLastKnownItemIndex();
            // The tray is already shown, so a pending payoff starts at once rather than waiting
            // for an animation callback.
            if (m_IsInPayoff)
            {
                m_IsInPayoff = false;

                TriggerTrayPayoff();
            }
            // Records the new tab as the default so the next Show reopens on it.
            SaveCurrentlySelectedTab();
            m_LabelLocalizedText.SetKey((m_TrayData as TabTrayData).GetTabNameLocalizedKey());

            m_UpsellLoader.LoadUpsell(m_TrayData.GetTrayType() );
            // Restarts the idle timer and the hint cycle so hints refer to the new tray type.
            GameServices.Instance.UIService.TrayHandler.RestartIdleTimer();
            GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.CancelHint();
            GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.TryStartHintTimer(m_TrayData.GetTrayType());

            if (m_OnTabSwitched != null)
            {
                m_OnTabSwitched(tab.CurrentTrayData);
            }
        }
    }
    //--------------------------------------------------------------------------

    protected bool TryTriggerTrayTransition()
    {
        bool isHidden = m_IsHidden;
        // Example: the tray shows data A and the setter assigns B, so previous is A and differs
        // from B; with the tray visible, it hides and then reopens.
        bool isPanelDifferent = m_PreviousTrayData != null && m_PreviousTrayData != m_ContextualTrayData;

        m_TriggerContextualTrayTransition = (!isHidden && isPanelDifferent);

        if (m_TriggerContextualTrayTransition)
        {
            // Clearing previous data stops the reopening Show from detecting the switch a second
            // time.
            m_PreviousTrayData = null;
            HidePanel(false, true);
            return true;
        }
        return false;
    }
    //--------------------------------------------------------------------------

    protected void SaveCurrentlySelectedTab()
    {
        if (ContextualTrayData != null && m_CurrentlySelectedTab != null)
        {
            // IndexOf gives -1 if the selected tab is not in the list.
            ContextualTrayData.DefaultTabIndex = m_ContextualTabList.IndexOf(m_CurrentlySelectedTab);
        }
    }
    //--------------------------------------------------------------------------

    protected void ClearTray()
    {
        // Called on destroy, on tab switch and after the final hide; UnloadUnusedAssets then frees
        // assets that nothing references any more.
        ContextualTrayScrollItemController.ClearData( true );
        ContextualTrayScrollItemController.ClearCachedResources();
        Resources.UnloadUnusedAssets();
    }
    //--------------------------------------------------------------------------


    protected override void SnapToLastKnownItemIndex()
    {
        // While a payoff is pending the payoff sequence controls scrolling, so the saved position
        // is not restored.
        if (!m_IsInPayoff)
        {
            base.SnapToLastKnownItemIndex();
        }
    }
    //--------------------------------------------------------------------------

    protected override void ClearCurrentTrayRef()
    {
        base.ClearCurrentTrayRef();

        // Nulling the current data makes the next hide-complete callback treat the tray as closing
        // for good.
        m_PreviousTrayData = null;
        m_ContextualTrayData = null;
    }

    //--------------------------------------------------------------------------
    private void AssignTexture(Material material, string texturePath, string shaderTextureProperty)
    {
        // Does nothing when the material is null or no texture exists at the path, so the previous
        // texture stays.
        if (material != null)
        {
            Texture texture = Resources.Load<Texture>(texturePath);
            if (texture != null)
            {
                material.SetTexture(shaderTextureProperty, texture);
            }
        }
    }

    //--------------------------------------------------------------------------
    // Check if this tab has any payoffs
    //--------------------------------------------------------------------------
    private void CheckPayoffStatus()
    {
        // Its in Payoff if Payoff is not playing and there are Winnable Objects in this Tab
        m_IsInPayoff = !GameServices.Instance.UIService.HeartMeter.IsInPayoff() && m_TrayData.GetWinnableObjectsToRevealInNextPayoff().Count > 0;

        // We are registering for these events only if the scrolldata has payoffs.
        if (m_IsInPayoff && this.BDHScrollItemController != null)
        {
            // Observer registration delivers SCROLL_FINISHED to OnNotify; OnTrayPayoffDone removes
            // it.
            this.BDHScrollItemController.RegisterObserver(this);
            // No input should be taken while Payoff is going on
            SingletonComponent<TouchManager>.Instance.CancelAllTouches();
            // Touch handling stays off until OnTrayPayoffDone turns it back on.
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
        }
    }

    //--------------------------------------------------------------------------
    // Start the payoffs of this tab
    //--------------------------------------------------------------------------
    private void TriggerTrayPayoff()
    {
        if (this.BDHScrollItemController == null)
        {
            return;
        }

        // Works on a copy of the pending objects so ScrollToNextItemInPayoff can consume it from
        // the front.
        m_PayoffWinnableObjects.Clear();

        m_PayoffWinnableObjects.AddRange(m_TrayData.GetWinnableObjectsToRevealInNextPayoff());

        for (int i = 0; i < m_PayoffWinnableObjects.Count; i++)
        {
            WinnableObject winnableObject = m_PayoffWinnableObjects[i];

            // No longer need this reveal in next payoff
            // We don't want the showIndividualPayoffs to trigger somewhere (which might happen with is payoff being false)
            winnableObject.RevealInNextPayoff = false;
        }

        // Start the payoffs
        ScrollToNextItemInPayoff();
    }

    //--------------------------------------------------------------------------
    // Called when all payoffs of this tab are done
    //--------------------------------------------------------------------------
    private void OnTrayPayoffDone()
    {
        // Ends the sequence started by TriggerTrayPayoff: clears the current targets, restores
        // touch input and stops listening for scroll notifications.
        m_CurrentPayoffWinnableObject = null;
        m_CurrentPayoffScrollDataItem = null;

        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;

        this.BDHScrollItemController.UnregisterObserver(this);
    }

    // Finds the item and it's scrollitemdata in the ScrollData of this tray. Not through Active BDHScrollDataItem.
    private BDHScrollDataItem GetCurrentTrayScrollDataItem(string itemId)
    {
        // Searches the controller's full scroll data rather than only the items on screen,
        // returning the first item that holds itemId, or null.
        List<ScrollDataItem> scrollDataItems = this.BDHScrollItemController.ScrollData.ComponentList;
        for (int i = 0; i < scrollDataItems.Count; i++)
        {
            BDHScrollDataItem dataItem = scrollDataItems[i] as BDHScrollDataItem;
            ItemDataHolder holder = dataItem.GetItemDataHolder(itemId);
            if (holder != null)
            {
                // Found it. So return
                return dataItem;
            }
        }

        return null;
    }

    //-----------------------------------------
    // Event Handler for on Payoff Scroll finished
    //-----------------------------------------
    private void OnPayoffScrollFinished()
    {
        // Get the item
        ItemDataHolder collectableItem = m_CurrentPayoffScrollDataItem.GetItemDataHolder(m_CurrentPayoffWinnableObject.WinnableObjectName);
        // With no holder found no bounce is started, so OnPayoffItemScaled is not reached for this
        // object.
        if (collectableItem != null)
        {
            // DOScale Bounce payoff on it
            m_PayoffTweener = collectableItem.transform.DOScale(collectableItem.CachedLocalScale, 0.5f).SetEase(Ease.OutBounce).OnComplete(OnPayoffItemScaled);
        }
    }

    //-----------------------------------------
    // Event Handler for on payoff item scaled
    //-----------------------------------------
    private void OnPayoffItemScaled()
    {
        // Links each bounce to the next item, making the payoff sequential.
        ScrollToNextItemInPayoff();
    }

    //-----------------------------------------
    // Scroll to next item that needs a payoff
    //-----------------------------------------
    private void ScrollToNextItemInPayoff()
    {
        // Takes objects in list order; an empty list ends the payoff.
        if (m_PayoffWinnableObjects.Count > 0)
        {
            m_CurrentPayoffWinnableObject = m_PayoffWinnableObjects[0];
            m_PayoffWinnableObjects.Remove(m_CurrentPayoffWinnableObject);

            m_CurrentPayoffScrollDataItem = GetCurrentTrayScrollDataItem(m_CurrentPayoffWinnableObject.WinnableObjectName);

            if (m_CurrentPayoffScrollDataItem != null)
            {
                int index = this.BDHScrollItemController.ScrollData.ComponentList.IndexOf(m_CurrentPayoffScrollDataItem);
                if (this.BDHScrollItemController.CanScrollToIndex(index) && this.BDHScrollItemController.IsScrollable)
                {
                    // Completion arrives as SCROLL_FINISHED through OnNotify, which continues with
                    // OnPayoffScrollFinished.
                    this.BDHScrollItemController.ScrollTo(2000, index, true);
                }
                else
                {
                    // Call on scroll snapping done immediately if it is not scrollable or if the item does not fit in the current view
                    OnPayoffScrollFinished();
                }

                return;
            }
        }

        // Reached when the list is empty or the current object has no item in the scroll data;
        // either way the payoff sequence ends.
        OnTrayPayoffDone();
    }

    //-----------------------------------------
    // ISubject Callback implementation
    //-----------------------------------------
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Act upon the scroll finished of Payoffs
        if (subject is BaseItemController && args is BaseItemController.eNotifyState)
        {
            // Any SCROLL_FINISHED from a controller this tray observes continues the payoff; the
            // observer is registered only while a payoff runs.
            BaseItemController.eNotifyState state = (BaseItemController.eNotifyState)args;
            if (state == BaseItemController.eNotifyState.SCROLL_FINISHED)
            {
                OnPayoffScrollFinished();
            }
        }
    }

    //--------------------------------------------------------------------------

    private void RegisterUpsellCallbacks()
    {
        // Shows the consumable upsell after tab switches and finished tray animations.
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched += GameServices.Instance.ConsumableUpsellService.TryShowUpsell;
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += GameServices.Instance.ConsumableUpsellService.TryShowUpsell;

    }
    //--------------------------------------------------------------------------

    private void UnregisterUpsellCallbacks()
    {
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= GameServices.Instance.ConsumableUpsellService.TryShowUpsell;
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= GameServices.Instance.ConsumableUpsellService.TryShowUpsell;
    }
    //--------------------------------------------------------------------------
}
