/*
 * Links a tappable storage object in the scene to a contextual UI tray. Opening it shows the tray
 * of its configured type and animates a set of child objects open, and closing reverses both.
 * Initialize registers the component with the shared ContextualTrayData for its type, gathers
 * slide and rotate components from the listed children, and subscribes to heart meter gift
 * payoffs; OnDestroy undoes these links. The open state moves from OPENING or CLOSING to OPENED or
 * CLOSED by counting per-child completion callbacks. Hint particles play while any related tab
 * holds a new item, and refrigerator and garden shed trays add voice overs and upsell telemetry
 * through tray events.
 */
using System.Collections.Generic;
using UnityEngine;

//**********************************************************************
public class ContextualStorageComponent : BaseTapOpenComponent
{
    /// <summary>
    /// Chooses which shared ContextualTrayData this component registers with and which tray
    /// OpenTray shows; with NONE, OpenTray does nothing and GetTrayData returns null.
    /// </summary>
    [SerializeField]
    protected GameEnums.eContextualTray m_ContextualTrayType = GameEnums.eContextualTray.NONE;
    public GameEnums.eContextualTray ContextualTrayType { get { return m_ContextualTrayType; } }

    /// <summary>
    /// Set once by Initialize. It keeps repeated Initialize calls from registering twice, appending
    /// the related tab list again or adding a second heart meter handler.
    /// </summary>
    protected bool m_IsInit = false;
    /// <summary>
    /// Counts completion callbacks since the last open or close animation started; both reset it to
    /// 0 before any child is told to move.
    /// </summary>
    protected int m_AnimationDoneCount = 0;
    /// <summary>
    /// Number of child slide plus rotate components found by FeedAnimationComponentsLists; the
    /// state becomes OPENED or CLOSED when the done count equals it.
    /// </summary>
    protected int m_TotalAnimationCount = 0;

    /// <summary>
    /// Child objects whose slide or rotate components open and close together with this storage.
    /// </summary>
    [SerializeField]
    protected List<InteractiveObject> m_InteractiveObjectToOpen = new List<InteractiveObject>();

    /// <summary>
    /// Played while a related tab has a new item and stopped otherwise; refreshed on init, on close
    /// and on gift payoff.
    /// </summary>
    [SerializeField]
    protected List<ParticleSystem> m_NewItemHintParticles = new List<ParticleSystem>();

    /// <summary>
    /// Played when the storage opens and stopped when it closes.
    /// </summary>
    [SerializeField]
    protected List<ParticleSystem> m_OnOpenGlowParticles = new List<ParticleSystem>();

    /// <summary>
    /// Rebuilt by FeedAnimationComponentsLists and set to null in OnDestroy.
    /// </summary>
    protected List<TapSlideOpenComponent> m_TapSlideOpenComponents = new List<TapSlideOpenComponent>();
    protected List<TapRotateOpenComponent> m_TapRotateOpenComponents = new List<TapRotateOpenComponent>();

    /// <summary>
    /// Tab types mapped to this contextual tray, filled once in Initialize and scanned for new
    /// items.
    /// </summary>
    protected List<GameEnums.eTrayType> m_RelatedTrayTypes = new List<GameEnums.eTrayType>();

    //------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Unregisters from the shared tray data so its list stops holding a destroyed component;
        // GetTrayData returns null for NONE or unmapped types.
        ContextualTrayData trayData = ContextualTrayData.GetTrayData(m_ContextualTrayType);

        if (trayData != null)
        {
            //remove from the storage component list
            trayData.RemoveContextualStorageComponent(this);
        }

        if (m_TapSlideOpenComponents != null)
        {
            m_TapSlideOpenComponents.Clear();
            m_TapSlideOpenComponents = null;
        }

        if (m_TapRotateOpenComponents != null)
        {
            m_TapRotateOpenComponents.Clear();
            m_TapRotateOpenComponents = null;
        }

        // Services may already be gone during teardown, so each link is checked before handlers
        // are removed.
        if (!GameServices.IsInstanceNull && GameServices.Instance.UIService != null)
        {
            if (GameServices.Instance.UIService.HeartMeter != null)
            {
                GameServices.Instance.UIService.HeartMeter.m_OnHeartMeterGiftPayoffDone -= OnGiftPayoff;
            }

            if (GameServices.Instance.UIService.TrayHandler != null &&
                GameServices.Instance.UIService.TrayHandler.CurrentContextualTray != null)
            {
                GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= PlayVoiceOver;
                GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= PlayVoiceOver;
                GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= TriggerShedTelemetry;
                GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= TriggerShedTelemetry;
            }
        }
    }

    //------------------------------------------------------------------
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        if (!m_IsInit)
        {
            m_IsInit = true;

            // Built before registration so the child lists and total count exist before the first
            // open.
            FeedAnimationComponentsLists();

            //add to the right contextual tray storage component list
            ContextualTrayData trayData = ContextualTrayData.GetTrayData(m_ContextualTrayType);
            if (trayData != null)
            {
                trayData.AddContextualStorageComponent(this);
            }

            //get every trays associated with this contextual tray
            m_RelatedTrayTypes.AddRange(ApplicationServices.Instance.ScriptableObjectAccessService.ContextualTrayMapping.GetAssociatedTabs(m_ContextualTrayType));
            // Must follow the AddRange, because with an empty related list IsTrayContainsNewItems
            // always returns false.
            SetPlayNewItemHintParticles();

            //subscribe to heart meter gift payoff callback
            GameServices.Instance.UIService.HeartMeter.m_OnHeartMeterGiftPayoffDone += OnGiftPayoff;
        }
    }

    //------------------------------------------------------------------
    public void PlayOpenAnimation(bool snap)
    {
        // Without Initialize the child lists are built here so the loops below have components;
        // m_IsInit stays false, so they are rebuilt on each such call.
        if (!m_IsInit)
        {
            FeedAnimationComponentsLists();
        }

        // Reset before children move so each of their completion callbacks counts toward this
        // animation; with 2 slide and 1 rotate components, the third callback sets OPENED.
        m_AnimationDoneCount = 0;
        m_OpenComponentState = eOpenComponentState.OPENING;

        for (int i = 0; i < m_TapSlideOpenComponents.Count; i++)
        {
            m_TapSlideOpenComponents[i].SetOpenState(true, snap);
        }

        for (int i = 0; i < m_TapRotateOpenComponents.Count; i++)
        {
            m_TapRotateOpenComponents[i].SetOpenState(true, snap);
        }

        if (m_TotalAnimationCount == 0)
        {
            m_OpenComponentState = eOpenComponentState.OPENED;
        }

        PlayOnOpenGlowParticles();
    }

    //------------------------------------------------------------------
    public void PlayCloseAnimation(bool snap)
    {
        if (!m_IsInit)
        {
            FeedAnimationComponentsLists();
        }

        m_AnimationDoneCount = 0;
        m_OpenComponentState = eOpenComponentState.CLOSING;

        for (int i = 0; i < m_TapSlideOpenComponents.Count; i++)
        {
            m_TapSlideOpenComponents[i].SetOpenState(false, snap);
        }

        for (int i = 0; i < m_TapRotateOpenComponents.Count; i++)
        {
            m_TapRotateOpenComponents[i].SetOpenState(false, snap);
        }

        if (m_TotalAnimationCount == 0)
        {
            m_OpenComponentState = eOpenComponentState.CLOSED;
        }

        // Drops voice over and telemetry handlers from the current tray, whichever of them
        // OpenTray added.
        UnregisterTrayCallbacks();

        // Re-evaluates the hint against the current new item flags once the storage closes.
        SetPlayNewItemHintParticles();

        StopOnOpenGlowParticles();
    }

    //------------------------------------------------------------------
    protected override void Open(bool snap)
    {
        // While any cached panel is moving the whole open is ignored, including base.Open, so
        // neither the tray nor the open state changes.
        ButtonToActionUIPanelController pc = GameServices.Instance.UIService.TrayHandler.PanelController;
        if (!pc.IsAnyCachedPanelMoving())
        {
            base.Open(snap);
            OpenTray();
            PlayOpenAnimation(snap);
        }
    }

    //------------------------------------------------------------------
    protected override void Close(bool snap)
    {
        // Same guard as Open: a close during panel movement changes nothing.
        ButtonToActionUIPanelController pc = GameServices.Instance.UIService.TrayHandler.PanelController;
        if (!pc.IsAnyCachedPanelMoving())
        {
            base.Close(snap);
            CloseTray();
            PlayCloseAnimation(snap);
        }
    }

    //------------------------------------------------------------------
    protected virtual void OpenTray()
    {
        // NONE skips subscriptions, telemetry and showing any tray.
        if (m_ContextualTrayType != GameEnums.eContextualTray.NONE)
        {
            // Only these two types play voice overs. PlayVoiceOver has one overload per event
            // signature, so one method name subscribes to both the tab switch and animation
            // complete events.
            if (m_ContextualTrayType == GameEnums.eContextualTray.REFRIGERATOR ||
                m_ContextualTrayType == GameEnums.eContextualTray.GARDEN_SHED )
            {
                GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched += PlayVoiceOver;
                GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += PlayVoiceOver;
            }

            // Upsell telemetry goes only to users who are not VIP. Refrigerator and pool storage
            // report on open, while the garden shed waits for tray events because its event
            // depends on which tab is showing.
            if (!BDHHelper.IsUserVIP())
            {
                switch (m_ContextualTrayType)
                {
                    case GameEnums.eContextualTray.REFRIGERATOR:
                        Telemetry.Upsell_Ingredient_Viewed();
                        break;

                    case GameEnums.eContextualTray.GARDEN_SHED:
                        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched += TriggerShedTelemetry;
                        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete += TriggerShedTelemetry;
                        break;

                    case GameEnums.eContextualTray.POOL_STORAGE:
                        Telemetry.Upsell_PoolDeck_Viewed();
                        break;
                }
            }

            GameServices.Instance.UIService.TrayHandler.ShowContextualTray(m_ContextualTrayType);
        }
    }

    //------------------------------------------------------------------
    protected virtual void CloseTray()
    {
        // Closes only when the showing tray has this component's type, so closing one storage
        // leaves a tray of another type open.
        ContextualTray ctrl =  GameServices.Instance.UIService.TrayHandler.CurrentContextualTray;
        if (ctrl != null)
        {
            ContextualTrayData ctrlData = ctrl.ContextualTrayData;
            if (ctrlData != null && ctrlData.GetTrayType() == m_ContextualTrayType)
            {
                // Each type removes one handler pair here; PlayCloseAnimation then removes all
                // four from the current tray.
                if (m_ContextualTrayType == GameEnums.eContextualTray.REFRIGERATOR)
                {
                    GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= PlayVoiceOver;
                    GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= PlayVoiceOver;
                }
                else if (m_ContextualTrayType == GameEnums.eContextualTray.GARDEN_SHED)
                {
                    GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= TriggerShedTelemetry;
                    GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= TriggerShedTelemetry;
                }

                GameServices.Instance.UIService.TrayHandler.CloseContextualTray();
            }
        }
    }

    #region ANIMATION_HELPERS
    //------------------------------------------------------------------
    protected void FeedAnimationComponentsLists()
    {
        // Cleared first so a rebuild keeps no components from a previous call.
        m_TapSlideOpenComponents.Clear();
        m_TapRotateOpenComponents.Clear();

        for (int i = 0; i < m_InteractiveObjectToOpen.Count; i++)
        {
            InteractiveObject interactiveObj = m_InteractiveObjectToOpen[i];

            if (interactiveObj != null)
            {
                // Each child is initialized before its components are queried.
                interactiveObj.Initialize();

                TapSlideOpenComponent tapSlideOpenComp = interactiveObj.GetInteractiveComponent<TapSlideOpenComponent>();
                if (tapSlideOpenComp != null)
                {
                    m_TapSlideOpenComponents.Add(tapSlideOpenComp);
                    // Removing before adding keeps one subscription per component across rebuilds,
                    // so each child is counted once per animation.
                    tapSlideOpenComp.m_OnOpened -= OnAnimatedComponentOpened;
                    tapSlideOpenComp.m_OnOpened += OnAnimatedComponentOpened;
                    tapSlideOpenComp.m_OnClosed -= OnAnimatedComponentClosed;
                    tapSlideOpenComp.m_OnClosed += OnAnimatedComponentClosed;
                }

                TapRotateOpenComponent tapRotateOpenComp = interactiveObj.GetInteractiveComponent<TapRotateOpenComponent>();
                if (tapRotateOpenComp != null)
                {
                    m_TapRotateOpenComponents.Add(tapRotateOpenComp);
                    tapRotateOpenComp.m_OnOpened -= OnAnimatedComponentOpened;
                    tapRotateOpenComp.m_OnOpened += OnAnimatedComponentOpened;
                    tapRotateOpenComp.m_OnClosed -= OnAnimatedComponentClosed;
                    tapRotateOpenComp.m_OnClosed += OnAnimatedComponentClosed;
                }
            }
        }

        // When no child has a slide or rotate component the total is 0, so no callback arrives and
        // the open and close animations set OPENED or CLOSED directly.
        m_TotalAnimationCount = m_TapSlideOpenComponents.Count + m_TapRotateOpenComponents.Count;
    }

    //------------------------------------------------------------------
    protected void OnAnimatedComponentOpened()
    {
        // The state changes only on an exact match; callbacks beyond the total, such as a fourth
        // with a total of 3, leave it unchanged.
        m_AnimationDoneCount++;

        if (m_AnimationDoneCount == m_TotalAnimationCount)
        {
            m_OpenComponentState = eOpenComponentState.OPENED;
        }
    }

    //------------------------------------------------------------------
    protected void OnAnimatedComponentClosed()
    {
        // Mirrors OnAnimatedComponentOpened for closing, with the same exact-match rule.
        m_AnimationDoneCount++;

        if (m_AnimationDoneCount == m_TotalAnimationCount)
        {
            m_OpenComponentState = eOpenComponentState.CLOSED;
        }
    }

    #endregion

    #region NEW_ITEM_HINT_TOOLBAR_TRAY
    //------------------------------------------------------------------
    protected bool IsTrayContainsNewItems()
    {
        // Scans the shared tab-to-items map, checks only entries for this tray's related tabs, and
        // returns on the first item flagged new.
        Dictionary<GameEnums.eTrayType, List<WinnableObject>> tabData = WinnableObjects.TabToItemList;

        foreach (var entry in tabData)
        {
            if (m_RelatedTrayTypes.Contains(entry.Key))
            {
                List<WinnableObject> winnableObjectList = entry.Value;
                for (int i = 0; i < winnableObjectList.Count; i++)
                {
                    if (winnableObjectList[i].IsNewItem)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    //------------------------------------------------------------------
    protected void SetPlayNewItemHintParticles()
    {
        // Runs on init, on close and after each heart meter gift payoff, keeping the hint in step
        // with the new item flags.
        if (IsTrayContainsNewItems())
        {
            PlayNewItemHintParticles();
        }
        else
        {
            StopNewItemHintParticles();
        }
    }

    //------------------------------------------------------------------
    protected void PlayNewItemHintParticles()
    {
        // Null entries in the serialized list are skipped, here and in the other particle loops.
        for (int i = 0; i < m_NewItemHintParticles.Count; i++)
        {
            if (m_NewItemHintParticles[i] != null)
            {
                m_NewItemHintParticles[i].Play();
            }
        }
    }

    //------------------------------------------------------------------
    protected void StopNewItemHintParticles()
    {
        for (int i = 0; i < m_NewItemHintParticles.Count; i++)
        {
            if (m_NewItemHintParticles[i] != null)
            {
                m_NewItemHintParticles[i].Stop();
            }
        }
    }

    //------------------------------------------------------------------
    protected void PlayOnOpenGlowParticles()
    {
        for (int i = 0; i < m_OnOpenGlowParticles.Count; i++)
        {
            if (m_OnOpenGlowParticles[i] != null)
            {
                m_OnOpenGlowParticles[i].Play();
            }
        }
    }

    //------------------------------------------------------------------
    protected void StopOnOpenGlowParticles()
    {
        for (int i = 0; i < m_OnOpenGlowParticles.Count; i++)
        {
            if (m_OnOpenGlowParticles[i] != null)
            {
                m_OnOpenGlowParticles[i].Stop();
            }
        }
    }

    //------------------------------------------------------------------
    protected void OnGiftPayoff()
    {
        // Subscribed in Initialize and removed in OnDestroy.
        SetPlayNewItemHintParticles();
    }

    #endregion

    //------------------------------------------------------------------
    /// <summary>
    /// Intended To Play Voice Over Based On Current Contextual Tray
    /// </summary>
    void PlayVoiceOver(TabTrayData tabData)
    {
        // Tab switch handler: plays for the newly selected tab.
        PlayVoiceOver(tabData.GetTrayType());
    }

    /// <summary>
    /// Tray animation handler: hiding animations are ignored, so voice over plays only when the
    /// tray appears.
    /// </summary>
    void PlayVoiceOver(bool isHiding, TrayData trayData)
    {
        if (!isHiding)
        {
            PlayVoiceOver(trayData.GetTrayType());
        }
    }

    void PlayVoiceOver(GameEnums.eTrayType trayType)
    {
        // Routes by this component's type; other types play nothing.
        if (m_ContextualTrayType == GameEnums.eContextualTray.REFRIGERATOR)
        {
            HandleRefrigeratorVO(trayType);
        }
        else if (m_ContextualTrayType == GameEnums.eContextualTray.GARDEN_SHED)
        {
            HandleGardenShedVO(trayType);
        }
    }

    void HandleRefrigeratorVO(GameEnums.eTrayType trayType)
    {
        // A subscription made this session overrides every other line and returns early.
        if (BDHHelper.DidUserSubscribeThisSession)
        {
            VOController.PlayVoiceOver("COOKING_SUBSCRIBER_OPEN");
            return;
        }

        // Collects the tab's items that still have stock. The hint plays only when none remain,
        // choosing the restock line for VIP users and the free line otherwise.
        List<WinnableObject> amountInTrayList = new List<WinnableObject>(ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObjectsInTrayWithPredicate(trayType, x => x.AmountAvailableInTray > 0));

        if (amountInTrayList.Count < 1)
        {
            if (BDHHelper.IsUserVIP())
            {
                VOController.PlayVoiceOver("COOKING_SUBSCRIBER_RESTOCK_HINT");
            }
            else
            {
                VOController.PlayVoiceOver("COOKING_FREE_HINT");
            }
        }
    }

    void HandleGardenShedVO(GameEnums.eTrayType trayType)
    {
        if (BDHHelper.DidUserSubscribeThisSession)
        {
            VOController.PlayVoiceOver("GARDEN_SUBSCRIBER_SEED_TRAY_FIRST_OPEN");
            return;
        }

        // Same stock check, but the no-seeds line is for free users and plays once: the saved
        // FreeUserNoSeeds flag, default false, is set after it plays and blocks later plays.
        List<WinnableObject> amountInTrayList = new List<WinnableObject>(ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObjectsInTrayWithPredicate(trayType, x => x.AmountAvailableInTray > 0));

        if (amountInTrayList.Count < 1 && !BDHHelper.IsUserVIP() && !SaveManager.Instance.Load("FreeUserNoSeeds", false))
        {
            VOController.PlayVoiceOver("GARDEN_FREE_NO_SEEDS");
            SaveManager.Instance.Save("FreeUserNoSeeds", true);
        }
    }

    /// <summary>
    /// Subscribed only for garden shed users who are not VIP; hiding animations are ignored.
    /// </summary>
    void TriggerShedTelemetry(bool isHiding, TrayData trayData)
    {
        if (!isHiding)
        {
            TriggerShedTelemetry(trayData.GetTrayType());
        }
    }

    void TriggerShedTelemetry(TabTrayData tabData)
    {
        TriggerShedTelemetry(tabData.GetTrayType());
    }

    void TriggerShedTelemetry(GameEnums.eTrayType trayType)
    {
        // The three seed tabs share one seed event and the tools tab has its own; other tabs send
        // nothing.
        switch (trayType)
        {
            case GameEnums.eTrayType.CROP_SEEDS:
            case GameEnums.eTrayType.FLOWER_SEEDS:
            case GameEnums.eTrayType.TREE_SEEDS:
                Telemetry.Upsell_Seed_Viewed();
                break;
            case GameEnums.eTrayType.GARDEN_TOOLS:
                Telemetry.Upsell_GardenTools_Viewed();
                break;
        }
    }

    /// <summary>
    /// Removes all four handlers from whichever contextual tray is current, regardless of this
    /// component's type.
    /// </summary>
    private void UnregisterTrayCallbacks()
    {
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= PlayVoiceOver;
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= PlayVoiceOver;
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTabSwitched -= TriggerShedTelemetry;
        GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.OnTrayAnimationComplete -= TriggerShedTelemetry;
    }
}
