/*
 * Runs an Easter egg-hunt gift payoff that hands out one entry of a fixed reward list per payoff.
 * The count of rewards already given is loaded from SaveManager on Awake, saved as one higher
 * before the items are granted, and reloaded when the payoff completes. Rewards whose first item
 * has no entry in REWARD_TO_VISUAL_PREFAB are revealed by opening their tray, fading the item into
 * its tray slot and flipping its numbered icon. Outfit rewards instead load a full-outfit prefab,
 * fly it into the virtual mirror panel and hide that panel. When every reward list has been given,
 * the egg hunt is completed.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EasterGiftPayoff : GiftPayoff
{
    /// <summary>
    /// Save key for the count of reward lists already handed out. It is written in StartGiftPayoff
    /// and read in Awake and OnPayoffComplete.
    /// </summary>
    private static string EASTER_REWARDS_EARNED_SAVE_KEY = "EASTER_REWARDS_EARNED";

    [SerializeField]
    protected EliteUIPanel m_VirtualMirrorPanel;

    /// <summary>
    /// Half of this rotation is one 90° quarter turn of the numbered icon flip. The flip callback
    /// adds the full vector, and the last tween rotates by twice the vector.
    /// </summary>
    private static readonly Vector3 FULL_FLIP_VECTOR3 = new Vector3(0f, 180f, 0f);
    private const float FLIP_ICON_DURATION = 0.5f;
    private const float TRAY_GIFT_FADE_DURATION = 0.5f;
    /// <summary>
    /// One inner list per payoff, indexed by m_RewardsEarned. Every item in the current list is
    /// granted together. Only the first entry decides whether the reveal goes through the tray or
    /// the virtual mirror.
    /// </summary>
    private static readonly List<List<string>> GIFT_REWARDS = new List<List<string>>()
    {
        new List<string>()
        {
            "BlueBunnyEars"
        },
        new List<string>()
        {
            "AnimalTopBonny01Tex01InteractiveObject",
            "AnimalHatBonny01Tex01InteractiveObject",
            "AnimalCollarBonny01Tex01InteractiveObject"
        },
        new List<string>()
        {
            "PinkBunnyEars"
        },
        new List<string>()
        {
            "AnimalTopBonny01Tex02InteractiveObject",
            "AnimalHatBonny01Tex02InteractiveObject",
            "AnimalCollarBonny01Tex02InteractiveObject"
        }
        // Expand if we have more than 4 rewards to hand out!
    };

    /// <summary>
    /// Maps each outfit item to the Resources path of its full-outfit visual. Any reward whose
    /// first item is a key here is revealed in the virtual mirror. With the current list, index 1
    /// uses Outfit01 and index 3 uses Outfit02, while indices 0 and 2 (the bunny ears) use the
    /// tray.
    /// </summary>
    private static readonly Dictionary<string, string> REWARD_TO_VISUAL_PREFAB = new Dictionary<string, string>()
    {
        { "AnimalTopBonny01Tex01InteractiveObject", "Prefabs/Gameplay/Characters/Customizations/AnimalBonnyOutfit01FullVisualEaster"},
        { "AnimalHatBonny01Tex01InteractiveObject", "Prefabs/Gameplay/Characters/Customizations/AnimalBonnyOutfit01FullVisualEaster"},
        { "AnimalCollarBonny01Tex01InteractiveObject", "Prefabs/Gameplay/Characters/Customizations/AnimalBonnyOutfit01FullVisualEaster"},

        { "AnimalTopBonny01Tex02InteractiveObject", "Prefabs/Gameplay/Characters/Customizations/AnimalBonnyOutfit02FullVisualEaster"},
        { "AnimalHatBonny01Tex02InteractiveObject", "Prefabs/Gameplay/Characters/Customizations/AnimalBonnyOutfit02FullVisualEaster"},
        { "AnimalCollarBonny01Tex02InteractiveObject", "Prefabs/Gameplay/Characters/Customizations/AnimalBonnyOutfit02FullVisualEaster"}
    };

    // This number is used to track how many rewards of gift_rewards we've already given.
    protected int m_RewardsEarned = 0;
    /// <summary>
    /// Tray slot (from the open tray's scroll data) that the revealed item flies into. It is set
    /// only on the tray path, by SetupItemDataHolderInTrayVisual.
    /// </summary>
    private ItemDataHolder m_ItemDataHolderInTray;

    /// <summary>
    /// Restores progress across sessions, so that GIFT_REWARDS indexing resumes at the next
    /// unclaimed list.
    /// </summary>
    private void Awake()
    {
        m_RewardsEarned = SaveManager.Instance.Load(EASTER_REWARDS_EARNED_SAVE_KEY, 0);
    }

    protected override void InstantiateAndSetupItemToReveal()
    {
        // Set before the base call so that the base setup works with the current reward's item.
        // For outfit rewards this is null.
        m_NextWinnableObject = GetItemToReveal();
        base.InstantiateAndSetupItemToReveal();

        if (m_ItemDataHolderToReveal != null)
        {
            for(int index = 0; index < m_ItemDataHolderToReveal.Renderers.Count; index++)
            {
                // Goes through sharedMaterial, so the tray lighting change applies to every
                // renderer that shares that material, not just this instance.
                GameServices.Instance.HouseLightingService.ApplyTrayLightToMaterial(m_ItemDataHolderToReveal.Renderers[index].sharedMaterial);
            }
        }
    }

    /// <summary>
    /// Besides the regular Gift unboxing logic, register the new item in Saved Rewards, before the Awards are deliverd.
    /// </summary>
    /// <param name="giftSpawningPosition"></param>
    /// <param name="itemDestination"></param>
    public override void StartGiftPayoff(Vector3 giftSpawningPosition, Vector3 itemDestination = default)
    {
        // Let's save this before we distribute awards, so if the player quits the game by the time we distribute
        // the awards they will be saved!
        SaveManager.Instance.Save(EASTER_REWARDS_EARNED_SAVE_KEY, m_RewardsEarned + 1);

        // Distribute the Awards!
        for (int rewardIndex = 0; rewardIndex < GIFT_REWARDS[m_RewardsEarned].Count; rewardIndex++)
        {
            // Expects m_RewardsEarned to be below GIFT_REWARDS.Count. Each name is resolved to its
            // WinnableObject and granted once. For index 1, all three Tex01 outfit pieces are
            // granted here.
            ApplicationServices.Instance.WinnableObjectManagerService.GainWinnableObject(ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(GIFT_REWARDS[m_RewardsEarned][rewardIndex]), 1);
        }

        // Fade the screen and hide the panels.
        GameServices.Instance.UIService.ShowFadeScreen(0.75f, 0.4f);
        // The UI hidden here and the fade shown above are restored in OnPayoffComplete.
        GameServices.Instance.UIService.HideAllPanels(false);
        GameServices.Instance.UIService.HideMoreApps();

        // Then perform the payoff.
        base.StartGiftPayoff(giftSpawningPosition, itemDestination);
    }

    /// <summary>
    /// Chooses the reveal path. A non-null item uses the base reveal and opens its tray 3 seconds
    /// in. A null item (an outfit reward, or no rewards left) goes to the virtual mirror reveal.
    /// </summary>
    protected override void StartGiftReveal()
    {
        m_NextWinnableObject = GetItemToReveal();
        if (m_NextWinnableObject != null)
        {
            base.StartGiftReveal();
            m_GiftRevealSequence.InsertCallback(3f, () =>
            {
                // OnPanelOpened is handed on as the tray's shown callback. It starts the flight
                // into the tray once the panel has finished opening.
                ShowItemDestination(m_GiftLocked, OnPanelOpened);
            });
        }
        else
        {
            // We're revealing an item with no trays so we're bringing it up to showcase it.
            StartVirtualMirrorGiftReveal();
        }
    }

    /// <summary>
    /// Reveal for outfit rewards, which have no single tray item. If the current reward's first
    /// item has no visual prefab mapping and m_ItemDataHolderToReveal is null, no sequence is built
    /// and the mirror never opens.
    /// </summary>
    protected void StartVirtualMirrorGiftReveal()
    {
        AudioManager.Instance.StopLoopingSFX("GiftPayoffloopingSFX", isFading: true);
        AudioManager.Instance.PlaySFX("BDH_Jingle_GiftPayoff", false, unduckDelay: 0, volume: GameConstants.AudioVolumes.GIFT_PAYOFF_SFX_VOLUME);

        // Indexes with the same m_RewardsEarned as StartGiftPayoff, which has not changed yet
        // because the count is only reloaded in OnPayoffComplete.
        if (REWARD_TO_VISUAL_PREFAB.ContainsKey(GIFT_REWARDS[m_RewardsEarned][0]))
        {
            m_ItemDataHolderToReveal = Resources.Load<ItemDataHolder>(REWARD_TO_VISUAL_PREFAB[GIFT_REWARDS[m_RewardsEarned][0]]);
        }

        if (m_ItemDataHolderToReveal != null)
        {
            m_ItemDataHolderToReveal = Instantiate<ItemDataHolder>(m_ItemDataHolderToReveal, transform); // we don't need to quaternify this since starting position is zero.

            if (m_ItemDataHolderToReveal.GiftVisual != null)
            {
                // The gift box and number visuals belong to tray items and are not wanted on a
                // full-outfit preview.
                m_ItemDataHolderToReveal.GiftVisual.gameObject.SetActive(false);
            }

            if (m_ItemDataHolderToReveal.NumberedSprite != null)
            {
                m_ItemDataHolderToReveal.NumberedSprite.gameObject.SetActive(false);
            }

            // Put the item behind the camera so the trays aren't in the way.
            m_ItemDataHolderToReveal.transform.localPosition = m_ItemDataHolderToReveal.transform.localPosition + (Vector3.back * 200f);
            // Starts hidden at zero scale. The callback appended after the 0.5 s glow expansion
            // pops it to itemScale.
            m_ItemDataHolderToReveal.transform.localScale = Vector3.zero;
            float itemScale = 2f;

            // Timeline: at 0 s the front glow grows and the godrays start rotating. At 0.5 s the
            // item appears at scale 2 and the glows hide. At 0.75 s the front glow fades. At 1 s
            // the item swells to 4 and back as a yoyo, while the back glow and godrays fade out
            // over 0.25 s, and then the godray spin is killed. At 3 s the mirror is shown.
            m_GiftRevealSequence = DOTween.Sequence();
            m_GiftRevealSequence
                .Insert(0f, m_FrontRevealGlow.transform.DOScale(Vector3.one * 19f, 0.5f).SetEase(Ease.InOutSine))
                .AppendCallback(() => m_ItemDataHolderToReveal.transform.localScale = Vector3.one * itemScale)
                .InsertCallback(0.5f, HideGlows)
                .InsertCallback(0f, RotateGiftGodrays)
                .Insert(0.75f, DOTween.ToAlpha(() => m_FrontRevealGlow.color, x => m_FrontRevealGlow.color = x, 0f, 0.5f))
                .Insert(1f, m_ItemDataHolderToReveal.transform.DOScale(itemScale * 2f, GIFT_SCALE_DURATION)
                                                                                 .SetLoops(2, LoopType.Yoyo)
                                                                                 .SetEase(Ease.InOutSine))
                .OnStart(() => OnGiftRevealStart())
                .Join(DOTween.ToAlpha(() => m_BackRevealGlow.color, x => m_BackRevealGlow.color = x, 0f, 0.25f))
                .Join(DOTween.ToAlpha(() => m_Godrays.color, x => m_Godrays.color = x, 0f, 0.25f).OnComplete(() => m_GodraySpinLoop.Kill()));

            // Moving the item starts only after the panel reports it has been shown (see
            // OnVirtualMirrorDesitnationShown).
            m_GiftRevealSequence.InsertCallback(3f, () => ShowVirtualMirrorDestination());
        }
    }

	/// <summary>
	/// Tray path only, because it dereferences m_ItemDataHolderInTray. The mirror path calls
	/// base.MoveItemToDestination directly to skip these additions.
	/// </summary>
	protected override void MoveItemToDestination()
    {
        base.MoveItemToDestination();

        // Fades the tray slot's icon holder in from 0 (set in SetupItemDataHolderInTrayVisual) to
        // 1 between 0.5 s and 1 s. The getter falls back to white when the sprite is null. After
        // that comes a 1.2x arrival pulse (0.4 s total as a yoyo), a glow ring burst and a 1 s
        // hold.
        m_MoveItemToDestinationSequence.Insert(TRAY_GIFT_FADE_DURATION, DOTween.ToAlpha(
                            () => m_ItemDataHolderInTray.IconHolderSprite == null ? Color.white : m_ItemDataHolderInTray.IconHolderSprite.color,
                            x => SetIconHolderAlpha(m_ItemDataHolderInTray, x), 1f, TRAY_GIFT_FADE_DURATION)
                                    .SetEase(Ease.InCirc))
            .Append(m_ItemDataHolderToReveal.transform.DOScale(m_ItemScaleAtDestination * 1.2f, 0.2f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine))
                .Join(m_TrayGlowCircle.transform.DOScale(m_TrayGlowCircle.transform.localScale * GLOW_CIRCLE_PULSE_END_MULTIPLIER, 0.6f))
                .Join(DOTween.ToAlpha(() => m_TrayGlowCircle.color, x => m_TrayGlowCircle.color = x, 1f, 0.2f))
                .Join(DOTween.ToAlpha(() => m_TrayGlowCircle.color, x => m_TrayGlowCircle.color = x, 0f, 0.2f).SetDelay(0.2f))
                .AppendInterval(1f);

        // Flip: fade the number in, turn to 90° (edge-on) by 1.25 s, then swap visuals in
        // OnNumberedIconFlipAtHalfway, then finish the turn to 360° by 1.5 s.
        if(m_ItemDataHolderInTray.NumberedSprite != null)
        {
            m_MoveItemToDestinationSequence.Insert(TRAY_GIFT_FADE_DURATION, DOTween.ToAlpha(
                () => m_ItemDataHolderInTray.NumberedSprite.color,
                x => m_ItemDataHolderInTray.NumberedSprite.color = x, 1f, TRAY_GIFT_FADE_DURATION))
                .Insert(1f, m_ItemDataHolderInTray.NumberedSprite.transform.DOLocalRotate(FULL_FLIP_VECTOR3 * 0.5f, 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() => OnNumberedIconFlipAtHalfway()))
                .Insert(1.25f, m_ItemDataHolderInTray.NumberedSprite.transform.DOLocalRotate(FULL_FLIP_VECTOR3 * 2f, 0.25f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        }

        // Hides the flying item as it lands: its first renderer's material fades from 0.75 s and
        // its icon holder sprite fades from 1.25 s, leaving the tray slot visible in its place.
        if (m_ItemDataHolderToReveal.VisualSprite != null && m_ItemDataHolderToReveal.Renderers.Count > 0)
        {
            // Renderer.material gives this renderer its own material instance, so the fade does
            // not touch the shared material that was lit in InstantiateAndSetupItemToReveal.
            Material iconHolderMaterial = m_ItemDataHolderToReveal.Renderers[0].material;
            if(iconHolderMaterial != null)
            {
                m_MoveItemToDestinationSequence.Insert(0.75f, iconHolderMaterial.DOFade(0f, 0.25f).SetEase(Ease.InCirc))
                        .Insert(1.25f, DOTween.ToAlpha(
                            () => m_ItemDataHolderToReveal.IconHolderSprite.color,
                            x => m_ItemDataHolderToReveal.IconHolderSprite.color = x, 0f, 0.25f));
            }
        }
    }

    protected override void OnGiftMovedToDestination()
    {
        base.OnGiftMovedToDestination();

        if(!m_VirtualMirrorPanel.IsHidden || !m_VirtualMirrorPanel.IsHidding)
        {
            m_VirtualMirrorPanel.Hide();
        }
    }

    /// <summary>
    /// On the tray path it opens the tray and prepares the slot, and motion starts later from
    /// OnPanelOpened. Otherwise it moves straight to m_ItemDataHolderInTray's position, which
    /// requires that slot to have been set earlier. The base call receives null, so the callback is
    /// passed only to the tray.
    /// </summary>
    protected override void ShowItemDestination(bool wasItemLocked, System.Action<bool, EliteUIPanel> onPanelShown = null)
    {
        if (m_NextWinnableObject != null)
        {
            ShowWonItemTray(onPanelShown);
            // Requests the numbered object for this item before the slot visuals are refreshed
            // from it in SetupItemDataHolderInTrayVisual.
            ApplicationServices.Instance.WinnableObjectManagerService.RequestNumberedWinnableObject(m_NextWinnableObject.WinnableObjectName, false);
            SetupItemDataHolderInTrayVisual(wasItemLocked);
        }
        else
        {
            m_DestinationPosition = m_ItemDataHolderInTray.transform.position;
            MoveItemToDestination();
        }

        base.ShowItemDestination(wasItemLocked, null);
    }

    protected void ShowVirtualMirrorDestination()
    {
        // The handler removes itself once the panel reports shown, so it runs for one show per
        // subscription.
        m_VirtualMirrorPanel.OnCompleteCallback += OnVirtualMirrorDesitnationShown;
        m_VirtualMirrorPanel.Show();
    }

    protected void OnVirtualMirrorDesitnationShown(bool isHidden, EliteUIPanel panel)
    {
        if(!isHidden)
        {
            panel.OnCompleteCallback -= OnVirtualMirrorDesitnationShown;

            m_DestinationPosition = panel.transform.position;
            // A zero destination scale makes the outfit shrink away into the mirror panel rather
            // than settle at a size.
            m_ItemScaleAtDestination = Vector3.zero;
            base.MoveItemToDestination();

            var portraitScale = 0.5f;
            var duration = 0.25f;
            // Pulses the mirror panel by +0.5 of its scale (relative) and back as a yoyo, holds
            // for 1 s, hides it, then waits out the hide animation before the sequence ends.
            m_MoveItemToDestinationSequence.Append(m_VirtualMirrorPanel.transform.DOScale(Vector3.one * portraitScale, duration).SetRelative().SetLoops(2, LoopType.Yoyo));
            m_MoveItemToDestinationSequence.AppendInterval(1f);
            m_MoveItemToDestinationSequence.AppendCallback(() => m_VirtualMirrorPanel.Hide());
            m_MoveItemToDestinationSequence.AppendInterval(m_VirtualMirrorPanel.AnimationDuration);
        }
    }

    protected void ShowWonItemTray(System.Action<bool, EliteUIPanel> onPanelShown = null)
    {
        // We're showing the tray that has this specific item in it.
        GameServices.Instance.UIService.TrayHandler.ShowTray(m_NextWinnableObject.TrayType, onPanelShown);

        // The snap runs only when the tray is scrollable. FirstItemAtBegin is turned off just for
        // the SnapToItem call and is turned back on right after it.
        if (GameServices.Instance.UIService.TrayHandler.CurrentTray != null &&
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.IsScrollable)
        {
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.FirstItemAtBegin = false;
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.SnapToItem(m_NextWinnableObject.WinnableObjectName);
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.FirstItemAtBegin = true;
        }
    }

    /// <summary>
    /// Finds the item data holder that matches our item.
    /// Updates it to show our next locked gift based on the data of the item, and it's numbered data.
    /// Puts it in the same position of the gift box + it's scale.
    /// </summary>
    private void SetupItemDataHolderInTrayVisual(bool itemWasLocked)
    {
        // Must run after ShowWonItemTray, because it reads CurrentTray and assumes it is a tray
        // backed by HouseScrollData that contains this item.
        HouseScrollData scrollData = (HouseScrollData)GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.ScrollData;
        m_ItemDataHolderInTray = scrollData.GetItemDataHolder(m_NextWinnableObject.WinnableObjectName);

        if(m_ItemDataHolderInTray.VisualContainer != null)
        {
            m_ItemDataHolderInTray.VisualContainer.SetActive(false);
        }

        if(m_ItemDataHolderInTray.IconHolderSprite != null)
        {
            m_ItemDataHolderInTray.IconHolderSprite.gameObject.SetActive(true);
            // Starts transparent so that MoveItemToDestination can fade it in as the gift arrives.
            m_ItemDataHolderInTray.IconHolderSprite.Alpha = 0f;
        }

        if (m_ItemDataHolderInTray.NumberedSprite != null)
        {
            m_ItemDataHolderInTray.NumberedSprite.gameObject.SetActive(true);
            m_ItemDataHolderInTray.TryUpdateItemVisuals(m_NextWinnableObject);
            // A newly unlocked item's number starts invisible and is faded in during the flip. An
            // item the player already had keeps its number fully visible.
            m_ItemDataHolderInTray.NumberedSprite.Alpha = itemWasLocked ? 0f : 1f; // itemWasLocked so we just added it.
        }

        // lossyScale (world scale) is used because the revealed item is parented elsewhere and has
        // to match the slot's apparent size when it lands.
        m_ItemScaleAtDestination = m_ItemDataHolderInTray.transform.lossyScale;
    }

    /// <summary>
    /// Returns null when all reward lists are used up, or when the current list's first item is an
    /// outfit piece mapped to a visual prefab. Either way, StartGiftReveal takes the virtual mirror
    /// path.
    /// </summary>
    protected override WinnableObject GetItemToReveal()
    {
        WinnableObject nextItem = null;
        if (m_RewardsEarned < GIFT_REWARDS.Count && !REWARD_TO_VISUAL_PREFAB.ContainsKey(GIFT_REWARDS[m_RewardsEarned][0]))
        {
            nextItem = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(GIFT_REWARDS[m_RewardsEarned][0]);
        }
        return nextItem;
    }

    protected override void OnPayoffComplete()
    {
        base.OnPayoffComplete();

        // Activate the UI and default panels, hide fade screen.
        GameServices.Instance.UIService.ShowUI(true);
        GameServices.Instance.UIService.ShowDefaultPanels(false);
        GameServices.Instance.UIService.HideFadeScreen(0.4f);

        // Move to the next Reward index, now that we're done with this one.
        m_RewardsEarned = SaveManager.Instance.Load(EASTER_REWARDS_EARNED_SAVE_KEY, m_RewardsEarned + 1);
        // After the fourth reward list (index 3), the count reaches 4 and the egg hunt ends.
        if (m_RewardsEarned >= GIFT_REWARDS.Count)
        {
            EasterLifeEventManager.CompleteEggHunt();
        }
    }

    /// <summary>
    /// Acts only on the shown event, and unsubscribes itself so later tray opens do not restart the
    /// flight.
    /// </summary>
    protected void OnPanelOpened(bool panelHidden, EliteUIPanel panel)
    {
        if(!panelHidden)
        {
            panel.OnCompleteCallback -= OnPanelOpened;

            OnItemDestinationShown(m_GiftLocked);
            m_DestinationPosition = m_ItemDataHolderInTray.transform.position;
            MoveItemToDestination();
        }
    }

    private void OnNumberedIconFlipAtHalfway()
    {
        // Runs while the icon is edge-on at 90°. It destroys the numbered object for this item and
        // refreshes the slot so that the new number appears during the second half of the turn.
        ApplicationServices.Instance.WinnableObjectManagerService.OnNumberedWinnableObjectDestruction(m_NextWinnableObject.WinnableObjectName, false, false);
        m_ItemDataHolderInTray.TryUpdateItemVisuals(m_NextWinnableObject);
        // Adds 180° (to 270°), so that finishing the turn to 360° ends with the new visual facing
        // front rather than reversed.
        m_ItemDataHolderInTray.NumberedSprite.transform.localEulerAngles += FULL_FLIP_VECTOR3;
    }
}
