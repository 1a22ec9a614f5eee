/*
 * Plays the cooking reward reveal: the recipe set by AssignCurrentRecipe picks the item, and after
 * the base reveal the item's tray opens and the item flies into its slot. Three seconds into the
 * base reveal sequence the tray is shown, and the slot's holder is looked up and prepared in
 * m_ItemDataHolderInTray. Once the tray panel finishes opening, the glow is placed and the move
 * sequence runs, with fades, a pulse and a flip of the numbered sprite. When the move ends, the
 * item is parented to the slot and the home UI and audio are restored.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CookingGiftPayoff : GiftPayoff
{
	private const float FLIP_ICON_DURATION = 0.5f;

	private const float TRAY_GIFT_FADE_DURATION = 0.5f;

	private ItemDataHolder m_ItemDataHolderInTray;

	private Recipe m_CurrentRecipe;

	private readonly Vector3 FULL_FLIP_VECTOR3 = new Vector3(0f, 180f, 0f);

	/// <summary>
	/// A null recipe is ignored, so the previously assigned recipe stays in use.
	/// </summary>
	public void AssignCurrentRecipe(Recipe recipe)
	{
		if (recipe != null)
		{
			m_CurrentRecipe = recipe;
		}
	}

	protected override WinnableObject GetItemToReveal()
	{
		return ApplicationServices.Instance.WinnableObjectManagerService.GetCookingPayoffWinnableObject(m_CurrentRecipe);
	}

	/// <summary>
	/// Parenting the revealed item under the tray slot makes it move with the slot from then on;
	/// both holders must exist for that.
	/// </summary>
	protected override void OnGiftMovedToDestination()
	{
		if (m_ItemDataHolderToReveal != null && m_ItemDataHolderInTray != null)
		{
			m_ItemDataHolderToReveal.transform.SetParent(m_ItemDataHolderInTray.transform);
		}
		GameServices.Instance.UIService.ShowHomePanel(false);
		GameServices.Instance.UIService.RestartMoreApps();
		GameServices.Instance.UIService.HideFadeScreen(0.4f);
		if (m_ItemDataHolderInTray != null)
		{
			m_ItemDataHolderInTray.RowItemInfo.IsLocked = false;
		}
		base.OnGiftMovedToDestination();
		ApplicationServices.Instance.AudioService.ManuallyUnmute();
	}

	protected override void StartGiftReveal()
	{
		base.StartGiftReveal();
		// The tray step is only scheduled when the base reveal found an item and a holder for it.
		if (!(m_NextWinnableObject == null) && !(m_ItemDataHolderToReveal == null))
		{
			// Time 3f is an offset inside the base reveal sequence, so the tray opens while that
			// sequence is still playing.
			m_GiftRevealSequence.InsertCallback(3f, delegate
			{
				ShowItemDestination(m_GiftLocked, OnPanelOpened);
			});
		}
	}

	/// <summary>
	/// Used as the tray panel's completion callback; it unsubscribes itself on the first show so a
	/// later show of the same panel does not replay the move.
	/// </summary>
	protected void OnPanelOpened(bool panelHidden, EliteUIPanel panel)
	{
		if (!panelHidden)
		{
			panel.OnCompleteCallback = (Action<bool, EliteUIPanel>)Delegate.Remove(panel.OnCompleteCallback, new Action<bool, EliteUIPanel>(OnPanelOpened));
			OnItemDestinationShown(m_GiftLocked);
			MoveItemToDestination();
		}
	}

	protected override void ShowItemDestination(bool wasItemLocked, Action<bool, EliteUIPanel> onPanelShown = null)
	{
		ShowWonItemTray(onPanelShown);
		// Requested before SetupItemDataHolderInTrayVisual so the slot's visuals can reflect the
		// newly won item.
		ApplicationServices.Instance.WinnableObjectManagerService.RequestNumberedWinnableObject(m_NextWinnableObject.WinnableObjectName, false);
		SetupItemDataHolderInTrayVisual(wasItemLocked);
		base.ShowItemDestination(wasItemLocked);
	}

	protected override void OnItemDestinationShown(bool wasLocked)
	{
		// Puts the glow 50 units along negative Z from the slot it surrounds.
		m_TrayGlowCircle.transform.position = m_ItemDataHolderInTray.transform.position - Vector3.forward * 50f;
		base.OnItemDestinationShown(wasLocked);
	}

	/// <summary>
	/// Timeline, with t in seconds: at t=0.5 the slot's icon holder fades in over 0.5. After
	/// everything the base added, the item pulses to 1.2x and back (0.2 each way) while the glow
	/// grows over 0.6 and flashes up to alpha 1 and back to 0. A 1s pause follows.
	/// </summary>
	protected override void MoveItemToDestination()
	{
		// Must run before base.MoveItemToDestination, which targets m_DestinationPosition.
		m_DestinationPosition = m_ItemDataHolderInTray.transform.position;
		base.MoveItemToDestination();
		m_MoveItemToDestinationSequence.Insert(0.5f, DOTween.ToAlpha(() => (m_ItemDataHolderInTray.IconHolderSprite == null) ? Color.white : m_ItemDataHolderInTray.IconHolderSprite.color, delegate(Color x)
		{
			SetIconHolderAlpha(m_ItemDataHolderInTray, x);
		}, 1f, 0.5f).SetEase(Ease.InCirc)).Append(m_ItemDataHolderToReveal.transform.DOScale(m_ItemScaleAtDestination * 1.2f, 0.2f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine))
			.Join(m_TrayGlowCircle.transform.DOScale(m_TrayGlowCircle.transform.localScale * GLOW_CIRCLE_PULSE_END_MULTIPLIER, 0.6f))
			.Join(DOTween.ToAlpha(() => m_TrayGlowCircle.color, delegate(Color x)
			{
				m_TrayGlowCircle.color = x;
			}, 1f, 0.2f))
			.Join(DOTween.ToAlpha(() => m_TrayGlowCircle.color, delegate(Color x)
			{
				m_TrayGlowCircle.color = x;
			}, 0f, 0.2f).SetDelay(0.2f))
			.AppendInterval(1f);
		if (m_ItemDataHolderInTray.NumberedSprite != null)
		{
			// The numbered sprite fades in from t=0.5 to 1.0, then turns to 90° by t=1.25. The
			// halfway callback adds 180°, giving 270°, and the last tween turns the remaining 90°
			// to 360°, so it ends facing front with the updated visuals.
			m_MoveItemToDestinationSequence.Insert(0.5f, DOTween.ToAlpha(() => m_ItemDataHolderInTray.NumberedSprite.color, delegate(Color x)
			{
				m_ItemDataHolderInTray.NumberedSprite.color = x;
			}, 1f, 0.5f)).Insert(1f, m_ItemDataHolderInTray.NumberedSprite.transform.DOLocalRotate(FULL_FLIP_VECTOR3 / 2f, 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(delegate
			{
				OnNumberedIconFlipAtHalfway();
			}))
				.Insert(1.25f, m_ItemDataHolderInTray.NumberedSprite.transform.DOLocalRotate(FULL_FLIP_VECTOR3 * 2f, 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
		}
		if (m_ItemDataHolderToReveal.VisualSprite != null && m_ItemDataHolderToReveal.Renderers.Count > 0)
		{
			// From t=0.75 the revealed item's material fades out over 0.25, and from t=1.25 its
			// icon holder fades out over 0.25.
			Material sharedMaterial = m_ItemDataHolderToReveal.Renderers[0].material;
			if (sharedMaterial != null)
			{
				m_MoveItemToDestinationSequence.Insert(0.75f, sharedMaterial.DOFade(0f, 0.25f).SetEase(Ease.InCirc)).Insert(1.25f, DOTween.ToAlpha(() => m_ItemDataHolderToReveal.IconHolderSprite.color, delegate(Color x)
				{
					m_ItemDataHolderToReveal.IconHolderSprite.color = x;
				}, 0f, 0.25f));
			}
		}
	}

	/// <summary>
	/// Depends on the tray being shown first, since it reads the current tray's scroll data. The
	/// icon holder starts at alpha 0 so the move sequence can fade it in.
	/// </summary>
	private void SetupItemDataHolderInTrayVisual(bool itemWasLocked)
	{
		HouseScrollData houseScrollData = (HouseScrollData)GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.ScrollData;
		m_ItemDataHolderInTray = houseScrollData.GetItemDataHolder(m_NextWinnableObject.WinnableObjectName);
		if (itemWasLocked && m_ItemDataHolderInTray.VisualContainer != null)
		{
			m_ItemDataHolderInTray.VisualContainer.SetActive(false);
		}
		if (m_ItemDataHolderInTray.IconHolderSprite != null)
		{
			m_ItemDataHolderInTray.IconHolderSprite.gameObject.SetActive(true);
			m_ItemDataHolderInTray.IconHolderSprite.Alpha = 0f;
		}
		if (m_ItemDataHolderInTray.NumberedSprite != null)
		{
			m_ItemDataHolderInTray.NumberedSprite.gameObject.SetActive(true);
			m_ItemDataHolderInTray.TryUpdateItemVisuals(m_NextWinnableObject);
			// A locked item's number starts hidden and fades in during the move; an unlocked one
			// shows at once.
			m_ItemDataHolderInTray.NumberedSprite.Alpha = ((!itemWasLocked) ? 1f : 0f);
		}
		// lossyScale is the slot's world scale, which becomes the size the item pulses from at the
		// destination.
		m_ItemScaleAtDestination = m_ItemDataHolderInTray.transform.lossyScale;
	}

	private void ShowWonItemTray(Action<bool, EliteUIPanel> onPanelShown = null)
	{
		GameServices.Instance.UIService.TrayHandler.ShowTray(m_NextWinnableObject.TrayType, onPanelShown);
		if (GameServices.Instance.UIService.TrayHandler.CurrentTray != null && GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.IsScrollable)
		{
			// FirstItemAtBegin is false only during the snap to the won item and is set back to
			// true right after.
			GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.FirstItemAtBegin = false;
			GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.SnapToItem(m_NextWinnableObject.WinnableObjectName);
			GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.FirstItemAtBegin = true;
		}
	}

	/// <summary>
	/// Runs while the sprite is edge-on at 90°, so the count change and the visual refresh are not
	/// seen mid-turn.
	/// </summary>
	private void OnNumberedIconFlipAtHalfway()
	{
		ApplicationServices.Instance.WinnableObjectManagerService.OnNumberedWinnableObjectDestruction(m_NextWinnableObject.WinnableObjectName, false, false);
		m_ItemDataHolderInTray.TryUpdateItemVisuals(m_NextWinnableObject);
		m_ItemDataHolderInTray.NumberedSprite.transform.localEulerAngles += FULL_FLIP_VECTOR3;
	}
}
