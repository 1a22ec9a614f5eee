/*
 * Drives a scrollable item tray panel bound to a TrayData. Showing a tray that is not already
 * shown frees unused assets, registers it as the tray handler's current tray, and starts the hint
 * timer. It then repopulates the scroll list from the tray data, snaps back to the saved item
 * index and plays an open sound. Hiding saves the scroll index into the tray data, stops and
 * cancels hints, and clears the current-tray reference only if it still points here. Initialize
 * subscribes to store purchase success so visible items refresh their lock state, and OnDestroy
 * unsubscribes and releases the tween and references.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Note: The Tray class stores which LOD is useable for the UI
/// </summary>
public class Tray : EliteUIPanel
{
    private const string MIRROR_KEY = "MIRROR";
    [SerializeField] protected ScrollItemController m_ScrollItemController;

    protected TrayData m_TrayData;
    //Payoff Data
    protected WinnableObject m_CurrentPayoffWinnableObject;
    protected List<WinnableObject> m_PayoffWinnableObjects = new List<WinnableObject>();
    protected BDHScrollDataItem m_CurrentPayoffScrollDataItem = null;
    /// <summary>
    /// Killed in OnDestroy so no tween keeps running against a destroyed tray.
    /// </summary>
    protected Tweener m_PayoffTweener = null;

    private Action<bool, TrayData> m_OnTrayAnimationCompleteAction;
    
    public TrayData TrayData
    {
        get
        {
            return m_TrayData;
        }
        set
        {
            m_TrayData = value;
        }
    }

    /// <summary>
    /// Null when the serialized controller is not a BDHScrollItemController, which is why callers
    /// below check it before use.
    /// </summary>
    public BDHScrollItemController BDHScrollItemController
    {
        get
        {
            return m_ScrollItemController as BDHScrollItemController;
        }
    }

    /// <summary>
    /// OnTrayAnimationComplete
    /// params bool: True if animation was a hide animation, False if it was a show animation
    /// </summary>
    public event Action<bool, TrayData> OnTrayAnimationComplete
    {
        add
        {
            // Removing the handler first makes subscription idempotent: a handler added twice is
            // still called only once per completion.
            m_OnTrayAnimationCompleteAction -= value;
            m_OnTrayAnimationCompleteAction += value;
        }

        remove
        {
            m_OnTrayAnimationCompleteAction -= value;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Pairs with the subscription in Initialize. Without it, the static event would keep
        // calling this destroyed tray.
        TelraTia.UnityIAP.Store.PurchaseSucceeded -= OnStorePurchaseSucceeded;
        m_OnTrayAnimationCompleteAction = null;

        if (m_PayoffWinnableObjects != null)
        {
            m_PayoffWinnableObjects.Clear();
            m_PayoffWinnableObjects = null;
        }

        if (m_PayoffTweener != null)
        {
            m_PayoffTweener.Kill();
            m_PayoffTweener = null;
        }

        m_CurrentPayoffWinnableObject = null;
        m_CurrentPayoffScrollDataItem = null;

        if (BDHScrollItemController != null)
        {
            BDHScrollItemController.UnregisterObserver(this);
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        TelraTia.UnityIAP.Store.PurchaseSucceeded += OnStorePurchaseSucceeded;
    }

	public override void Show(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        // Prevent showing the tray if it's already visible
        if (!m_IsShowing)
        {
            base.Show(duration, playSFX, triggerCallback);

            // Unload Resources which are hanging around needlessly
            Resources.UnloadUnusedAssets();

            if (!GameServices.IsInstanceNull)
            {
                // Set before repopulation so that other code sees this tray as current. The
                // reference is cleared by ClearCurrentTrayRef on hide.
                GameServices.Instance.UIService.TrayHandler.CurrentTray = this;
                // m_TrayData must be assigned before Show while the service instance exists,
                // because this line and PlayTabOpenSFX both call GetTrayType on it.
                GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.TryStartHintTimer(m_TrayData.GetTrayType());
            }

            if (m_TrayData != null && BDHScrollItemController != null && triggerCallback && RepopulateScrollDataOnShow())
            {
                //if a tray is shown from a notification (ex: from the notifications bar in the messaging), calling "triggerCallback = false" will prevent the repopulation of the data!
                BDHScrollItemController.PopulateScrollData(m_TrayData);
                // Snapping after repopulation restores the index saved by the last hide or
                // reinitialization.
                SnapToLastKnownItemIndex();
            }

            PlayTabOpenSFX();
        }
    }

    /// <summary>
    /// Subclasses can return false to keep the existing scroll contents when the tray is shown.
    /// </summary>
    public virtual bool RepopulateScrollDataOnShow()
    {
        return true;
    }

    public virtual void ShowPanel(bool playSFX = false, bool triggerCallback = true)
    {
        // Calls the base show directly. This skips the visibility guard, current-tray
        // registration, repopulation and open sound that Show adds.
        base.Show(m_AnimationDuration, playSFX, triggerCallback);
    }

    public virtual void HidePanel(bool playSFX = false, bool triggerCallback = true)
    {
        // Saves the position and stops hints, but unlike Hide it leaves the tray handler's
        // current-tray reference in place.
        OnHideBegin();
        base.Hide(m_AnimationDuration, playSFX, triggerCallback);
    }

    public override void Hide(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        // Order: hints stop and the position is saved first, then the current-tray reference is
        // cleared, then the base hide runs.
        OnHideBegin();
        ClearCurrentTrayRef();
        base.Hide(duration, playSFX, triggerCallback);
    }
    
    public override void Hide(bool playSFX = false, bool triggerCallback = true)
    {
        // This overload clears the current-tray reference but does not itself call OnHideBegin.
        ClearCurrentTrayRef();
        base.Hide(playSFX, triggerCallback);
    }

    public virtual void ReinitializeTray()
    {
        // Saving first lets the snap below return to the same item after PopulateScrollData
        // rebuilds the list.
        SaveLastKnownPosition();
        if (BDHScrollItemController != null)
        {
            BDHScrollItemController.PopulateScrollData(m_TrayData);
        }
        SnapToLastKnownItemIndex();
    }

    public virtual void OnItemTouched(string itemId)
    { }

    protected virtual void OnHideBegin()
    {
        SaveLastKnownPosition();

        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.StopHintTimer();
            GameServices.Instance.UIService.TrayHandler.TrayHintGenerator.CancelHint();
        }
    }

    protected virtual void SnapToLastKnownItemIndex()
    {
        if (BDHScrollItemController != null && BDHScrollItemController.IsScrollable)
        {
            // FirstItemAtBegin is turned off only for this snap and then set to true, whatever its
            // earlier value was.
            BDHScrollItemController.FirstItemAtBegin = false;
            // The index is -1 in TrayData until a position has been saved.
            BDHScrollItemController.SnapToItem(m_TrayData.LastKnowPositionIndex);
            BDHScrollItemController.FirstItemAtBegin = true;
        }        
    }

    protected virtual void SaveLastKnownPosition()
    {
        if (m_TrayData != null)
        {
            // Uses the base controller field directly, so that field must be assigned even when it
            // is not a BDHScrollItemController.
            m_TrayData.LastKnowPositionIndex = m_ScrollItemController.GetSelectedComponentIndex();
        }
    }

    protected override void OnAnimationComplete(bool isHidden, bool triggerCallback = true)
    {
        base.OnAnimationComplete(isHidden, triggerCallback);
        // isHidden is false when a show animation has finished.
        if (!isHidden)
        {
            TryPlayVOOnFirstTimeTrayOpened();
        }

        if (m_OnTrayAnimationCompleteAction != null)
        {
            // Subscribers receive the hidden flag and the current tray data after the base
            // completion handling.
            m_OnTrayAnimationCompleteAction(isHidden, m_TrayData);
        }
    }

    protected virtual void ClearCurrentTrayRef()
    {
        // Compares identity so that hiding one tray never clears another tray that has become
        // current in the meantime.
        if (!GameServices.IsInstanceNull 
            && GameServices.Instance.UIService.TrayHandler.CurrentTray != null 
            && GameServices.Instance.UIService.TrayHandler.CurrentTray == this)
        {
            GameServices.Instance.UIService.TrayHandler.CurrentTray = null;
        }
    }

    protected virtual void OnStorePurchaseSucceeded(TelraTia.UnityIAP.Products.StoreProduct product)
    {
        // Only a visible tray refreshes. Scroll items that are not BDHScrollDataItem are skipped
        // by the cast below.
        if (!m_IsHidden && m_ScrollItemController != null)
        {
            List<ScrollDataItem> scrolldataItems = m_ScrollItemController.ScrollData.ComponentList;
            for (int scrollDataItemIndex = 0; scrollDataItemIndex < scrolldataItems.Count; scrollDataItemIndex++)
            {
                BDHScrollDataItem scrollDataItem = scrolldataItems[scrollDataItemIndex] as BDHScrollDataItem;
                if (scrollDataItem != null)
                {
                    for (int dataHolderIndex = 0; dataHolderIndex < scrollDataItem.ItemDataHolders.Count; dataHolderIndex++) 
                    {
                        ItemDataHolder dataHolder = scrollDataItem.ItemDataHolders[dataHolderIndex];      
                        // Each holder rechecks its lock state after any successful purchase,
                        // whatever product was bought.
                        dataHolder.UpdateLockStatus();
                    }

                }
            }    
        }
    }

    private void PlayTabOpenSFX()
    {
        // Example: VIRTUAL_MIRROR_TOPS_TRAY and PET_VIRTUAL_MIRROR_CLOTHING_TRAY both contain the
        // key, so neither plays a sound here.
        if (m_TrayData.GetTrayType().ToString().Contains(MIRROR_KEY)) //handled by another audio profile already
        {
            return;
        }
        GameEnums.eContextualTray contextualTray = GameEnums.eContextualTray.NONE;
        TabTrayData tabTrayData = m_TrayData as TabTrayData;
        // Only tab trays resolve a contextual tray. Other trays keep NONE, and the lookup below
        // decides their sound.
        if (tabTrayData != null)
        {
            contextualTray = tabTrayData.GetRelatedContextualTray();
        }

        // A category sound is used only when the table holds a non-empty list for this contextual
        // tray; otherwise the default tab-open sound plays.
        if (GameConstants.ContextualTrayRelated.TRAY_CATEGORY_TO_OPEN_CLOSE_SFX.ContainsKey(contextualTray)
            && GameConstants.ContextualTrayRelated.TRAY_CATEGORY_TO_OPEN_CLOSE_SFX[contextualTray].Count > 0)
        {
            AudioManager.Instance.PlaySFX(GameConstants.ContextualTrayRelated.TRAY_CATEGORY_TO_OPEN_CLOSE_SFX[contextualTray][GameConstants.Common.OPEN_SFX], false, 0, 1);
        }
        else
        {
            AudioManager.Instance.PlaySFX("BDH_UI_TabOpen", false, 0, 1);
        }
    }

    private void TryPlayVOOnFirstTimeTrayOpened()
    {
    }
}
