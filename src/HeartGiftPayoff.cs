/*
 * Runs the heart-meter gift reward: it takes the next winnable object from the service, reveals
 * it, opens the tray for its type and flies the item into that object's row slot. There the slot's
 * icon fades in and its numbered icon flips. Three seconds into the reveal sequence,
 * ShowItemDestination opens the tray with OnPanelOpened as the callback. Once the panel is shown,
 * that callback runs OnItemDestinationShown and then MoveItemToDestination.
 * SetupItemDataHolderInTrayVisual fills m_ItemDataHolderInTray, which later steps read, so it must
 * run before them; unlocking and destruction clear it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class HeartGiftPayoff : GiftPayoff
{
    //Configurable Parameters
    private const float FLIP_ICON_DURATION = 0.5f;
    private const float TRAY_GIFT_FADE_DURATION = 0.5f;
    private readonly Vector3 FULL_FLIP_VECTOR3 = new Vector3(0, 180, 0);

    private ItemDataHolder m_ItemDataHolderInTray;

    /// <summary>
    /// Stops both looping payoff sounds on teardown, but only while an AudioManager instance
    /// exists.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_ItemDataHolderInTray = null;

        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopLoopingSFX("GiftPayoffloopingSFX", false);
            AudioManager.Instance.StopLoopingSFX("TORROFEN_Jingle_GiftPayoff", false);
        }
    }

    /// <summary>
    /// Only forwards to the base payoff.
    /// </summary>
    public override void StartGiftPayoff(Vector3 giftSpawningPosition, Vector3 itemDestination = new Vector3())
    {
        base.StartGiftPayoff(giftSpawningPosition, itemDestination);
    }

    protected override WinnableObject GetItemToReveal()
    {
        // Later steps read the object cached here, and the special FTUX path clears it.
        m_NextWinnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetNextWinnableObject();
        return m_NextWinnableObject;
    }

    protected override void OnGiftMovedToDestination()
    {
        if (m_ItemDataHolderToReveal != null && m_ItemDataHolderInTray != null)
        {
            // Passing true keeps the item's world position while it becomes a child of its tray
            // slot, so it stays where it landed and moves with the tray from then on.
            m_ItemDataHolderToReveal.transform.SetParent(m_ItemDataHolderInTray.transform, true);
        }

        if (GenericFunctions.ShouldShowChartboost())
        {
            Landano.Advertisements.AdvertisementHelper.ShowInterstitial("Reward", 0f, string.Empty);
        }

        GameServices.Instance.UIService.ShowHomePanel(false);
        GameServices.Instance.UIService.RestartMoreApps();

        GameServices.Instance.UIService.HideFadeScreen(0.4f);
        GameServices.Instance.UIService.HeartMeter.TryShowHeartPanel(false, false);

        if (m_ItemDataHolderInTray != null)
        {
            // The row is unlocked before the base handler runs, so the base handler sees the row
            // as owned.
            m_ItemDataHolderInTray.RowItemInfo.IsLocked = false;
        }

        base.OnGiftMovedToDestination();

        ApplicationServices.Instance.AudioService.ManuallyUnmute();
    }

    protected override void OnGiftRevealStart()
    {
        // When the tray type's first-time voice-over should play, the FTUX flow replaces the base
        // reveal start entirely.
        if (GameServices.Instance.FTUXService.ShouldPlayTrayFTUXVO(m_NextWinnableObject.TrayType))
        {
            GameServices.Instance.FTUXService.DoFirstTimeGiftEarnedFTUX(m_NextWinnableObject.TrayType);
        }
        else
        {
            base.OnGiftRevealStart();
        }
    }

    protected override void StartGiftReveal()
    {
        base.StartGiftReveal();

        //Special case object is being awarded
        if (IsSpecialFTUXGiftObject())
        {
            // Clearing the object makes the check below and OnPayoffComplete skip their work;
            // completion is then reported at once, with no tray step.
            m_NextWinnableObject = null;
            GameServices.Instance.UIService.HeartMeter.OnGiftAcquired();

            m_OnPayoffCompleteAction?.Invoke();
            return;
        }

        if (m_NextWinnableObject == null || m_ItemDataHolderToReveal == null)
        {
            return;
        }

        // Runs three seconds into the reveal sequence, so the tray opens after the reveal has
        // played.
        m_GiftRevealSequence.InsertCallback(3f, () =>
        {
            ShowItemDestination(m_GiftLocked, OnPanelOpened);
        });
    }

    /// <summary>
    /// Callbacks where the panel was hidden are ignored and stay subscribed; a shown panel
    /// unsubscribes, so the fly-in starts only once.
    /// </summary>
    protected void OnPanelOpened(bool panelHidden, EliteUIPanel panel)
    {
        if (panelHidden == false)
        {
            panel.OnCompleteCallback -= OnPanelOpened;

            OnItemDestinationShown(m_GiftLocked);
            MoveItemToDestination();
        }
    }

    protected override void ShowItemDestination(bool wasItemLocked, Action<bool, EliteUIPanel> onPanelShown = null)
    {
        // The tray must open first, because SetupItemDataHolderInTrayVisual reads CurrentTray's
        // scroll data to find the slot.
        ShowWonItemTray(onPanelShown);

        ApplicationServices.Instance.WinnableObjectManagerService
            .RequestNumberedWinnableObject(m_NextWinnableObject.WinnableObjectName, false);

        SetupItemDataHolderInTrayVisual(wasItemLocked);

        // The base call gets no callback, because onPanelShown was already handed to the tray.
        base.ShowItemDestination(wasItemLocked);
    }

    protected override void OnNextWinnableObjectUnlocked()
    {
        base.OnNextWinnableObjectUnlocked();

        GameServices.Instance.UIService.HeartMeter.OnGiftAcquired();
        Telemetry.HeartGauge_Gift_Received(m_NextWinnableObject.WinnableObjectName);
        // Any step after this that reads the tray holder would meet null.
        m_ItemDataHolderInTray = null;
    }

    protected override void OnItemDestinationShown(bool wasLocked)
    {
        // The glow ring is centred on the slot and moved 50 units toward negative z relative to
        // it.
        m_TrayGlowCircle.transform.position = m_ItemDataHolderInTray.transform.position - Vector3.forward * 50f;
        base.OnItemDestinationShown(wasLocked);
    }

    protected override void MoveItemToDestination()
    {
        // Set before the base call so the base movement tweens toward the slot's world position.
        m_DestinationPosition = m_ItemDataHolderInTray.transform.position;

        base.MoveItemToDestination();

        // Timeline: the slot's icon holder fades from 0.5s to 1.0s. Appended after that are a 1.2x
        // scale pulse on the item (0.2s up, 0.2s back) and, joined with it, a 0.6s glow growth and
        // a 0.2s glow alpha rise then fall. A final 1.0s pause follows.
        m_MoveItemToDestinationSequence
            .Insert(TRAY_GIFT_FADE_DURATION, DOTween.ToAlpha(() =>
                                                              m_ItemDataHolderInTray.IconHolderSprite == null
                                                                  ? Color.white
                                                                  : m_ItemDataHolderInTray.IconHolderSprite.color,
                                                             x =>
                                                             {
                                                                 SetIconHolderAlpha(m_ItemDataHolderInTray, x);
                                                             }, 1, TRAY_GIFT_FADE_DURATION).SetEase(Ease.InCirc))
            .Append(m_ItemDataHolderToReveal.transform.DOScale(m_ItemScaleAtDestination * 1.2f, 0.2f)
                                                      .SetLoops(2, LoopType.Yoyo)
                                                      .SetEase(Ease.InOutSine))
            .Join(m_TrayGlowCircle.transform.DOScale(m_TrayGlowCircle.transform.localScale * GLOW_CIRCLE_PULSE_END_MULTIPLIER, 0.6f))
            .Join(DOTween.ToAlpha(() => m_TrayGlowCircle.color, x => m_TrayGlowCircle.color = x, 1, 0.2f))
            .Join(DOTween.ToAlpha(() => m_TrayGlowCircle.color, x => m_TrayGlowCircle.color = x, 0, 0.2f).SetDelay(0.2f))
            .AppendInterval(FLIP_ICON_DURATION * 2);

        // The numbered icon fades in with the holder, turns to 90 degrees on y from 1.0s to 1.25s,
        // then turns toward 360 degrees from 1.25s to 1.5s.
        if (m_ItemDataHolderInTray.NumberedSprite != null)
        {
            m_MoveItemToDestinationSequence
                .Insert(TRAY_GIFT_FADE_DURATION, DOTween.ToAlpha(() => m_ItemDataHolderInTray.NumberedSprite.color, x => m_ItemDataHolderInTray.NumberedSprite.color = x, 1, TRAY_GIFT_FADE_DURATION))
                .Insert(FLIP_ICON_DURATION * 2, m_ItemDataHolderInTray.NumberedSprite.transform.DOLocalRotate(FULL_FLIP_VECTOR3 / 2, FLIP_ICON_DURATION / 2, RotateMode.FastBeyond360)
                                                                  .SetEase(Ease.Linear)
                                                                  .OnComplete(() =>
                                                                  {
                                                                      OnNumberedIconFlipAtHalfway();
                                                                  }))
                .Insert(FLIP_ICON_DURATION * 2.5f, m_ItemDataHolderInTray.NumberedSprite.transform.DOLocalRotate(FULL_FLIP_VECTOR3 * 2, FLIP_ICON_DURATION / 2, RotateMode.FastBeyond360)
                                                                .SetEase(Ease.Linear));
        }

        // Only when the item has a visual sprite and at least one renderer does its first
        // renderer's material take part in the fade.
        AlriLix visualSprite = m_ItemDataHolderToReveal.VisualSprite;
        if (visualSprite != null)
        {
            if (m_ItemDataHolderToReveal.Renderers.Count > 0)
            {
                Material currentMaterial = m_ItemDataHolderToReveal.Renderers[0].material;
                if (currentMaterial != null)
                {
                    // The revealed item's material fades at 0.75s while its icon holder fades at
                    // 1.25s, so the flown item disappears as the tray's numbered icon flips. The
                    // material is a per-renderer instance, so other objects keep their alpha.
                    m_MoveItemToDestinationSequence
                        .Insert(0.75f, currentMaterial.DOFade(0f, FLIP_ICON_DURATION / 2).SetEase(Ease.InCirc))
                        .Insert(FLIP_ICON_DURATION * 2.5f, DOTween.ToAlpha(() => m_ItemDataHolderToReveal.IconHolderSprite.color, x => m_ItemDataHolderToReveal.IconHolderSprite.color = x, 0, FLIP_ICON_DURATION / 2f));
                }
            }

        }
    }

    protected override void OnPayoffComplete()
    {
        if (m_NextWinnableObject != null)
        {
            // Only the three seed tray types bring back the default panels and the heart panel at
            // the end.
            if (m_NextWinnableObject.TrayType == GameEnums.eTrayType.CROP_SEEDS ||
                m_NextWinnableObject.TrayType == GameEnums.eTrayType.FLOWER_SEEDS ||
                m_NextWinnableObject.TrayType == GameEnums.eTrayType.TREE_SEEDS
                )
            {
                GameServices.Instance.UIService.TrayHandler.ShowDefaultPanels(true);
                GameServices.Instance.UIService.HeartMeter.TryShowHeartPanel(false, true);
            }
        }

        base.OnPayoffComplete();
    }

    #region Private Methods
    private void SetupItemDataHolderInTrayVisual(bool itemWasLocked)
    {
        // The cast assumes the current tray's scroll data is HouseScrollData, so this runs only
        // after ShowWonItemTray has opened the item's tray.
        HouseScrollData scrollData = (HouseScrollData)GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.ScrollData;
        m_ItemDataHolderInTray = scrollData.GetItemDataHolder(m_NextWinnableObject.WinnableObjectName);

        // A locked item's slot hides its normal visual, so only the icon animation is seen.
        if (itemWasLocked && m_ItemDataHolderInTray.VisualContainer != null)
        {
            m_ItemDataHolderInTray.VisualContainer.SetActive(false);
        }

        if (m_ItemDataHolderInTray.IconHolderSprite != null)
        {
            m_ItemDataHolderInTray.IconHolderSprite.gameObject.SetActive(true);
            // Starts invisible, so the tween in MoveItemToDestination can fade it in from 0 to 1.
            m_ItemDataHolderInTray.IconHolderSprite.Alpha = 0;
        }

        if (m_ItemDataHolderInTray.NumberedSprite != null)
        {
            m_ItemDataHolderInTray.NumberedSprite.gameObject.SetActive(true);
            m_ItemDataHolderInTray.TryUpdateItemVisuals(m_NextWinnableObject);
            // Locked items start with a hidden numbered icon that fades in; unlocked ones show it
            // at once.
            m_ItemDataHolderInTray.NumberedSprite.Alpha = itemWasLocked ? 0 : 1;
        }

        // The world-space scale of the slot is what the flown item is scaled to, including in the
        // 1.2x pulse.
        m_ItemScaleAtDestination = m_ItemDataHolderInTray.transform.lossyScale;
    }

    /// <summary>
    /// Shows the correct object tray for the item object, and shows the selected row that contains the object
    /// </summary>
    private void ShowWonItemTray(Action<bool, EliteUIPanel> onPanelShown = null)
    {
        //Show the correct win tray
        GameServices.Instance.UIService.TrayHandler.ShowTray(m_NextWinnableObject.TrayType, onPanelShown);

        //force row collider to move to the correct position
        if (GameServices.Instance.UIService.TrayHandler.CurrentTray != null &&
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.IsScrollable)
        {
            // FirstItemAtBegin is turned off only for the snap, so the row of the won object can
            // be scrolled into view, and is then set back to true.
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.FirstItemAtBegin = false;
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.SnapToItem(m_NextWinnableObject.WinnableObjectName);
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.FirstItemAtBegin = true;
        }
    }
    #endregion

    #region Event Functions

    /// <summary>
    /// Called when the first half-flip ends, when the icon is edge-on at 90 degrees. The service is
    /// told about the object and the visuals are refreshed here, so the new number appears on the
    /// second half-turn. Adding 180 makes y 270, so the turn toward 360 shows the face unmirrored.
    /// </summary>
    private void OnNumberedIconFlipAtHalfway()
    {
        ApplicationServices.Instance.WinnableObjectManagerService.OnNumberedWinnableObjectDestruction(m_NextWinnableObject.WinnableObjectName, false, false);
        m_ItemDataHolderInTray.TryUpdateItemVisuals(m_NextWinnableObject);
        m_ItemDataHolderInTray.NumberedSprite.transform.localEulerAngles += FULL_FLIP_VECTOR3;
    }
    #endregion
}
