/*
 * Runs the reward reveal after a daily gift is opened and the claim flow that follows. StartPayoff
 * either plays an intro (a bag zoom and explosion with the calendar, or the DailyGiftPayoff
 * sequence without it) or skips it. It then calls MoveObjectTowardSections, which places the item
 * holders given through the properties into the basic and VIP sections. Once the sections report
 * their items in place, the claim buttons are enabled and an inactivity timer, ticked in Update,
 * plays alternating hint voiceovers. A claim sends items along a path to the house icon, and the
 * onPayoffDone callback given to Init runs once the whole movement sequence completes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TelraTia.Extensions;
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;

public class DailyGiftCalendarPayoff : MonoBehaviour
{
	#region Members

	// Constants
	protected const float BASE_BASIC_ITEM_MOVEMENT_TOWARD_HOUSE_DURATION = 1.5f;
	protected const float BASE_VIP_ITEM_MOVEMENT_TOWARD_HOUSE_DURATION = 1.5f;
	/// <summary>
	/// Extra seconds added per item index when sending a list to the house: basic items arrive 0.60
	/// s apart and VIP items 0.08 s apart, because VIP claims can send many more objects.
	/// </summary>
	protected const float ADDITIONAL_BASIC_ITEM_MOVEMENT_TOWARD_HOUSE_DURATION = 0.60f;
	protected const float ADDITIONAL_VIP_ITEM_MOVEMENT_TOWARD_HOUSE_DURATION = 0.08f;
	/// <summary>
	/// Seconds before the first inactivity hint; after any hint has played,
	/// INACTIVITY_TIMER_DURATION is used instead.
	/// </summary>
	protected const float INACTIVITY_TIMER_FIRST_DELAY = 2;
	protected const float INACTIVITY_TIMER_DURATION = 10;
	// The SFX ID for the looping vip fly sound
	protected const string VIP_FLY_LOOPING_SFX_ID = "VIP_FLY_LOOPING_SFX_ID";
	// Save key linked to the number of days the daily gift has been used
	protected const string EXIT_VO_DAYS_COUNT_SAVE_KEY = "ExitVoDaysCount";
	// The number of days to wait when playing the exit VO
	protected const int EXIT_VO_DAYS_DELAY = 4;

	// Actions
	public Action m_OnBasicItemsClaimedAction;
	/// <summary>
	/// Raised when the matching claim is accepted. For VIP this happens only when the user is VIP,
	/// since a non-VIP tap opens the store instead. Both are cleared by CleanUp and Reset.
	/// </summary>
	public Action m_OnVIPItemsClaimedAction;

	// Inspector members
	[SerializeField]
	protected DailyGiftCalendarPayoffBasicSection m_DailyGiftCalendarPayoffBasicSection;
	[SerializeField]
	protected DailyGiftCalendarPayoffVIPSection m_DailyGiftCalendarPayoffVIPSection;

	[SerializeField]
	protected DailyGiftPayoff m_DailyGiftPayoff;

	// Bag zoom
	[SerializeField]
	protected Transform m_GiftExplosionAnchor;
	[SerializeField]
	protected DailyGiftExplosionSequencer m_DailyGiftExplosionSequencer;

	// Overlay
	[SerializeField]
	protected AlriLix m_BlueToGoldOverlaySprite;

	// Particle system
	[SerializeField]
	protected ParticleSystem m_GenericBagParticleSystem;

	// House icon move
	[SerializeField]
	protected List<Transform> m_BasicPathPointsTowardHouse = new List<Transform>();
	[SerializeField]
	protected List<Transform> m_VIPPathPointsTowardHouse = new List<Transform>();
	[SerializeField]
	protected EliteUIPanel m_HouseIconPanel;
	[SerializeField]
	protected Transform m_HouseIconShakeAnchor;
	[SerializeField]
	protected List<ParticleSystem> m_HouseImpactParticleSystems = new List<ParticleSystem>(); // One of each type only
	/// <summary>
	/// Slot being paid off; its SlotIndex is used to look up the best item name for telemetry, so
	/// it must be set by StartPayoff before any claim button fires.
	/// </summary>
	protected DailyGiftCalendarSlot m_CurrentDailyGiftCalendarSlot;

	// Payoff objects
	protected ItemDataHolder m_SurpriseBagItemDataHolder;

	// VIP
	protected ItemDataHolder m_AnimalOutfitItemDataHolder;
	protected ItemDataHolder m_ExclusiveObjectItemDataHolder;

	// Basic
	protected List<ItemDataHolder> m_BasicSeedObjectItemDataHolder = new List<ItemDataHolder>();
	/// <summary>
	/// Seed holders destined for the VIP section, kept apart from the basic seeds, which only go to
	/// the basic section for non-VIP users.
	/// </summary>
	protected List<ItemDataHolder> m_VipSeedObjectItemDataHolder = new List<ItemDataHolder>();

	// Both
	protected ItemDataHolder m_FertilizerItemDataHolder;
	protected List<ItemDataHolder> m_ConsummableItemDataHolders = new List<ItemDataHolder>();
	protected List<ItemDataHolder> m_PastBestItemDataHolders = new List<ItemDataHolder>();

	// Tier progression system
	protected BDHTierSystemService.eFeatureStatus m_TierFeatureStatus;

	// Paths definition
	protected Vector3[] m_BasicPathTowardHouse;
	/// <summary>
	/// World-space paths built lazily on first use and then cached, so later moves of the path
	/// point transforms or the house panel are not picked up.
	/// </summary>
	protected Vector3[] m_VIPPathTowardHouse;

	// House icon logic
	protected int m_ObjectMovedToHouseIconCount;
	/// <summary>
	/// Compared with m_ObjectMovedToHouseIconCount to detect the last arrival, which is when the
	/// looping VIP flight sound is stopped.
	/// </summary>
	protected int m_TotalObjectToMoveToHouseIconCount;

	// Sequence options
	protected bool m_SkipPayoffIntro;

	// Click logic
	protected bool m_BasicSectionReady;
	/// <summary>
	/// Each flag is set when its section reports that items reached their anchors; the claim
	/// buttons stay disabled until the required sections are ready.
	/// </summary>
	protected bool m_VIPSectionReady;
	/// <summary>
	/// Set by the first claim tap; every later timer or voiceover callback checks it and does
	/// nothing, so no hint plays after a claim.
	/// </summary>
	protected bool m_IsAnyClaimButtonTapped;

	// Inactivity
	protected Timer m_InactivityTimer = new Timer(INACTIVITY_TIMER_FIRST_DELAY, false);
	protected bool m_FirstInactivityHintPlayed;
	/// <summary>
	/// For non-VIP users, hints alternate between the upsell line and the free hint, starting with
	/// the upsell.
	/// </summary>
	protected bool m_NextVOIsUpsell = true;

	// Utilities
	protected Tweener m_OverlayTweener;
	protected Tweener m_HouseIconShakeTweener;
	/// <summary>
	/// Guards the endless pulse so that many arrivals start it only once; OnPayoffDone clears it.
	/// </summary>
	protected bool m_IsHouseIconShaking;
	protected StoppableCoroutine m_HideHouseIconPanelCoroutine;
	/// <summary>
	/// Invoked once at the end of the house movement and then cleared, so a payoff reports
	/// completion only once per Init.
	/// </summary>
	private Action m_OnPayoffDone;

	#endregion

	#region Properties

	/// <summary>
	/// Each item setter reparents the holder under this object and deactivates it, so items stay
	/// hidden until a section moves them into view. The single-item setters dereference the value
	/// directly.
	/// </summary>
	public ItemDataHolder AnimalOutfitItemDataHolder
	{
		get { return m_AnimalOutfitItemDataHolder; }
		set
		{
			m_AnimalOutfitItemDataHolder = value;
			m_AnimalOutfitItemDataHolder.transform.parent = transform;
			m_AnimalOutfitItemDataHolder.gameObject.SetActive(false);
		}
	}
	public ItemDataHolder ExclusiveObjectItemDataHolder
	{
		get { return m_ExclusiveObjectItemDataHolder; }
		set
		{
			m_ExclusiveObjectItemDataHolder = value;
			m_ExclusiveObjectItemDataHolder.transform.parent = transform;
			m_ExclusiveObjectItemDataHolder.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// List setters accept null and skip null entries, applying the same reparent and hide step to
	/// the rest.
	/// </summary>
	public List<ItemDataHolder> BasicSeedObjectItemDataHolder
	{
		get { return m_BasicSeedObjectItemDataHolder; }
		set
		{
			m_BasicSeedObjectItemDataHolder = value;
			if (m_BasicSeedObjectItemDataHolder != null)
			{
				for (int i = 0; i < m_BasicSeedObjectItemDataHolder.Count; ++i)
				{
					if (m_BasicSeedObjectItemDataHolder[i] != null)
					{
						m_BasicSeedObjectItemDataHolder[i].transform.parent = transform;
						m_BasicSeedObjectItemDataHolder[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
	public List<ItemDataHolder> VipSeedObjectItemDataHolder
	{
		get { return m_VipSeedObjectItemDataHolder; }
		set
		{
			m_VipSeedObjectItemDataHolder = value;
			if (m_VipSeedObjectItemDataHolder != null)
			{
				for (int i = 0; i < m_VipSeedObjectItemDataHolder.Count; ++i)
				{
					if (m_VipSeedObjectItemDataHolder[i] != null)
					{
						m_VipSeedObjectItemDataHolder[i].transform.parent = transform;
						m_VipSeedObjectItemDataHolder[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
	public ItemDataHolder FertilizerItemDataHolder
	{
		get { return m_FertilizerItemDataHolder; }
		set
		{
			m_FertilizerItemDataHolder = value;
			m_FertilizerItemDataHolder.transform.parent = transform;
			m_FertilizerItemDataHolder.gameObject.SetActive(false);
		}
	}
	public List<ItemDataHolder> ConsummableItemDataHolders
	{
		get { return m_ConsummableItemDataHolders; }
		set
		{
			m_ConsummableItemDataHolders = value;
			if (m_ConsummableItemDataHolders != null)
			{
				for (int i = 0; i < m_ConsummableItemDataHolders.Count; ++i)
				{
					if (m_ConsummableItemDataHolders[i] != null)
					{
						m_ConsummableItemDataHolders[i].transform.parent = transform;
						m_ConsummableItemDataHolders[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
	public List<ItemDataHolder> PastBestItemDataHolders
	{
		get { return m_PastBestItemDataHolders; }
		set
		{
			m_PastBestItemDataHolders = value;
			if (m_PastBestItemDataHolders != null)
			{
				for (int i = 0; i < m_PastBestItemDataHolders.Count; ++i)
				{
					if (m_PastBestItemDataHolders[i] != null)
					{
						m_PastBestItemDataHolders[i].transform.parent = transform;
						m_PastBestItemDataHolders[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	public bool SkipPayoffIntro
	{
		get { return m_SkipPayoffIntro; }
		set { m_SkipPayoffIntro = value; }
	}

	#endregion

	#region Unity Methods

	/// <summary>
	/// Releases references, tweens, coroutines and the timer callback when the object is destroyed,
	/// without destroying the item objects.
	/// </summary>
	protected void OnDestroy()
	{
		CleanUp();
	}

	/// <summary>
	/// Drives the inactivity timer each frame; PlayInactivityHint is called from inside this update
	/// when the timer runs out.
	/// </summary>
	protected void Update()
	{
		if (m_InactivityTimer != null)
		{
			m_InactivityTimer.Update();
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Must be called before StartPayoff. The callback is removed before being added so a repeated
	/// Init with the same delegate does not make it fire twice. The overlay starts transparent and
	/// hidden, and DailyGiftPayoff is given MoveObjectTowardSections as its callback, which is how
	/// the no-calendar intro continues.
	/// </summary>
	public void Init(Action onPayoffDone, BDHTierSystemService.eFeatureStatus tierFeatureStatus)
	{
		m_OnPayoffDone -= onPayoffDone;
		m_OnPayoffDone += onPayoffDone;
		m_TierFeatureStatus = tierFeatureStatus;

		m_DailyGiftCalendarPayoffBasicSection.Init();
		m_DailyGiftCalendarPayoffVIPSection.Init();

		// Transition overlay
		m_BlueToGoldOverlaySprite.Alpha = 0.0f;
		m_BlueToGoldOverlaySprite.gameObject.SetActive(false);

		// Payoff
		m_DailyGiftPayoff.Initialize(MoveObjectTowardSections);
	}

	/// <summary>
	/// Drops references to item holders without destroying their objects and unloads all voiceover
	/// resources; Reset is the variant that destroys the spawned items.
	/// </summary>
	public void CleanUp()
	{
		VOController.UnloadAllVOResources();

		// Actions
		m_OnBasicItemsClaimedAction = null;
		m_OnVIPItemsClaimedAction = null;
		m_OnPayoffDone = null;

		// Collections
		m_CurrentDailyGiftCalendarSlot = null;

		m_AnimalOutfitItemDataHolder = null;
		m_ExclusiveObjectItemDataHolder = null;

		if (m_BasicSeedObjectItemDataHolder != null)
		{
			m_BasicSeedObjectItemDataHolder.Clear();
			m_BasicSeedObjectItemDataHolder = null;
		}
		if (m_VipSeedObjectItemDataHolder != null)
		{
			m_VipSeedObjectItemDataHolder.Clear();
			m_VipSeedObjectItemDataHolder = null;
		}
		m_FertilizerItemDataHolder = null;

		if (m_ConsummableItemDataHolders != null)
		{
			m_ConsummableItemDataHolders.Clear();
			m_ConsummableItemDataHolders = null;
		}

		// Sections
		if (m_DailyGiftCalendarPayoffBasicSection != null)
		{
			m_DailyGiftCalendarPayoffBasicSection.CleanUp();
		}
		if (m_DailyGiftCalendarPayoffVIPSection != null)
		{
			m_DailyGiftCalendarPayoffVIPSection.CleanUp();
		}

		// Tweener
		if(m_OverlayTweener != null)
		{
			m_OverlayTweener.Kill();
			m_OverlayTweener = null;
		}

		// Coroutines
		if (m_HideHouseIconPanelCoroutine != null)
		{
			m_HideHouseIconPanelCoroutine.Stop();
		}

		// Timers
		if (m_InactivityTimer != null)
		{
			m_InactivityTimer.Stop();
			m_InactivityTimer.m_OnDone = null;
		}
	}

	/// <summary>
	/// Returns the payoff to a reusable state: callbacks cleared, spawned item objects destroyed,
	/// sections reset, overlay hidden, timer stopped and impact particles stopped.
	/// </summary>
	public void Reset()
	{
		// Actions
		m_OnBasicItemsClaimedAction = null;
		m_OnVIPItemsClaimedAction = null;
		m_OnPayoffDone = null;

		// Collections
		m_CurrentDailyGiftCalendarSlot = null;

		if (m_AnimalOutfitItemDataHolder != null)
		{
			Destroy(m_AnimalOutfitItemDataHolder.gameObject);
			m_AnimalOutfitItemDataHolder = null;
		}

		if (m_ExclusiveObjectItemDataHolder != null)
		{
			Destroy(m_ExclusiveObjectItemDataHolder.gameObject);
			m_ExclusiveObjectItemDataHolder = null;
		}

		if (m_BasicSeedObjectItemDataHolder != null)
		{
			// Walks backward while destroying; Clear and null follow, so the setter must run again
			// before the next payoff uses seeds.
			for (int i = m_BasicSeedObjectItemDataHolder.Count - 1; i >= 0; --i)
			{
				if (m_BasicSeedObjectItemDataHolder[i] != null)
				{
					Destroy(m_BasicSeedObjectItemDataHolder[i].gameObject);
				}
			}
			m_BasicSeedObjectItemDataHolder.Clear();
			m_BasicSeedObjectItemDataHolder = null;
		}
		if (m_VipSeedObjectItemDataHolder != null)
		{
			for (int i = m_VipSeedObjectItemDataHolder.Count - 1; i >= 0; --i)
			{
				if (m_VipSeedObjectItemDataHolder[i] != null)
				{
					Destroy(m_VipSeedObjectItemDataHolder[i].gameObject);
				}
			}
			m_VipSeedObjectItemDataHolder.Clear();
			m_VipSeedObjectItemDataHolder = null;
		}
		if (m_FertilizerItemDataHolder != null)
		{
			Destroy(m_FertilizerItemDataHolder.gameObject);
			m_FertilizerItemDataHolder = null;
		}

		if (m_ConsummableItemDataHolders != null)
		{
			for (int i = m_ConsummableItemDataHolders.Count - 1; i >= 0; --i)
			{
				if (m_ConsummableItemDataHolders[i] != null)
				{
					Destroy(m_ConsummableItemDataHolders[i].gameObject);
				}
			}
			m_ConsummableItemDataHolders.Clear();
			m_ConsummableItemDataHolders = null;
		}

		// Sections
		if (m_DailyGiftCalendarPayoffBasicSection != null)
		{
			m_DailyGiftCalendarPayoffBasicSection.Reset();
		}
		if (m_DailyGiftCalendarPayoffVIPSection != null)
		{
			m_DailyGiftCalendarPayoffVIPSection.Reset();
		}

		// Overlay
		if (m_BlueToGoldOverlaySprite != null)
		{
			if (m_OverlayTweener != null)
			{
				m_OverlayTweener.Kill();
				m_OverlayTweener = null;
			}

			m_BlueToGoldOverlaySprite.Alpha = 0;
			m_BlueToGoldOverlaySprite.gameObject.SetActive(false);
		}

		// Timers
		if(m_InactivityTimer != null)
		{
			m_InactivityTimer.Stop();
			m_InactivityTimer.m_OnDone = null;
		}

		// VFXs
		for (int i = 0; i < m_HouseImpactParticleSystems.Count; ++i)
		{
			// Stops each impact system so PlayHouseImpactParticle finds them not alive and free to
			// reuse on the next payoff.
			m_HouseImpactParticleSystems[i].Stop();
		}

		// States
		m_IsAnyClaimButtonTapped = false;

		// Active by default since tutorial that don't use a panel will set this to false
		m_NextVOIsUpsell = true;
		// Restores the first hint to the short delay and the subscriber first-hint branch for the
		// next payoff.
		m_FirstInactivityHintPlayed = false;
	}

	/// <summary>
	/// Entry point after Init and the item properties have been set. The slot's content holder
	/// becomes the surprise bag, and one of four paths is chosen from UseCalendar and
	/// SkipPayoffIntro. Every path ends in MoveObjectTowardSections, directly or through a
	/// callback.
	/// </summary>
	public void StartPayoff(DailyGiftCalendarSlot dailyGiftCalendarSlot)
	{
		m_CurrentDailyGiftCalendarSlot = dailyGiftCalendarSlot;

		// Surprise bag
		m_SurpriseBagItemDataHolder = dailyGiftCalendarSlot.DailyGiftCalendarSlotContentContainer.ItemDataHolder;
		// Parenting under the explosion anchor lets the zoom tween move the bag to local zero,
		// which is the anchor itself.
		m_SurpriseBagItemDataHolder.transform.parent = m_GiftExplosionAnchor;
		m_SurpriseBagItemDataHolder.transform.localEulerAngles = Vector3.zero;

		// Current slot is first tray of a week
		if (DailyGiftManager.UseCalendar)
		{
			// Calendar with intro: sections animate open while the bag zooms and explodes, and the
			// explosion's all-white callback moves the items.
			if (!m_SkipPayoffIntro)
			{
				// Reset panel
				ShowSections(snap: false);

				// Play surprise bag anim
				ShowAndExplodeDailyGiftBag();
			}
			else
			{
				// Active panel
				ShowSections(snap: true);

				// Start first part
				MoveObjectTowardSections();
			}
		}
		// No calendar
		else
		{
			// Without the calendar, the bag is hidden and the DailyGiftPayoff sequence is played
			// instead; its completion callback, set in Init, moves the items.
			if (!m_SkipPayoffIntro)
			{
				// Reset panel
				ShowSections(snap: false);

				// Hide surprise bag
				m_SurpriseBagItemDataHolder.gameObject.SetActive(false);

				// Show surprise bag
				m_SurpriseBagItemDataHolder.transform.localPosition = Vector3.zero;
				// Zero x and y scale keeps the bag invisible even if it is reactivated before
				// being scaled up.
				m_SurpriseBagItemDataHolder.transform.localScale = new Vector3(0, 0, 1);
				m_DailyGiftPayoff.StartGiftPayoff(Vector3.zero, Vector3.zero);
			}
			else
			{
				// Active panel
				ShowSections(snap: true);

				// Start first part
				MoveObjectTowardSections();
			}
		}
	}

	#endregion

	#region Misc anims

	/// <summary>
	/// Zooms the bag to the explosion anchor while shaking it, then triggers the explosion. When
	/// the screen turns fully white the bag is hidden and items are moved into the sections, so the
	/// swap is masked by the flash.
	/// </summary>
	protected void ShowAndExplodeDailyGiftBag()
	{
		Transform initialGenericBagParticleSystemParent = null;

		if(m_GenericBagParticleSystem != null)
		{
			initialGenericBagParticleSystemParent = m_GenericBagParticleSystem.transform.parent;

			// Confetti plays only for tiers other than DISABLED; the particle system is borrowed
			// by the bag's confetti anchor, which requires the bag holder to be a
			// DailyGiftGenericBagItemDataHolder in that case.
			if (m_TierFeatureStatus != BDHTierSystemService.eFeatureStatus.DISABLED)
			{
				m_GenericBagParticleSystem.transform.parent = (m_SurpriseBagItemDataHolder as DailyGiftGenericBagItemDataHolder).ConfettiParticlesAnchor;
				m_GenericBagParticleSystem.transform.localPosition = Vector3.zero;
				m_GenericBagParticleSystem.transform.localEulerAngles = Vector3.zero;
				m_GenericBagParticleSystem.transform.localScale = Vector3.one;

				m_GenericBagParticleSystem.Play();
			}
		}

		// Zoom anim
		Sequence surpriseBagAppearAndZoomSequence = DOTween.Sequence();
		// Fast debug sequences shorten the zoom from 0.5 s to 0.15 s and the shake from 3.5 s to
		// 0.5 s.
		float animDuration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 0.5f;
		surpriseBagAppearAndZoomSequence.Append(m_SurpriseBagItemDataHolder.transform.DOLocalMove(Vector3.zero, animDuration).SetEase(Ease.InOutQuad));
		surpriseBagAppearAndZoomSequence.Join(m_SurpriseBagItemDataHolder.transform.DOScale(Vector3.one, animDuration).SetEase(Ease.InOutQuad));
		float shakeDuration = DailyGiftManager.IsDebugInFastSequence ? 0.5f : 3.5f;
		// Shakes are joined to the zoom, so all four tweens start together and the shake keeps
		// running after the 0.5 s move and scale have ended.
		surpriseBagAppearAndZoomSequence.Join(m_SurpriseBagItemDataHolder.VisualContainer.transform.DOShakePosition(shakeDuration, new Vector3(3f, 3f, 0), 15, 0f, false, fadeOut: false));
		surpriseBagAppearAndZoomSequence.Join(m_SurpriseBagItemDataHolder.VisualContainer.transform.DOShakeRotation(shakeDuration, new Vector3(0f, 0f, 45f), 10, 25f, fadeOut: false));

		// Explosion anim
		m_DailyGiftExplosionSequencer.m_OnScreenAllWhiteAction = delegate ()
		{
			// The handler clears itself first so a second all-white event cannot move the items
			// again.
			m_DailyGiftExplosionSequencer.m_OnScreenAllWhiteAction = null;
			m_SurpriseBagItemDataHolder.gameObject.SetActive(false);
			MoveObjectTowardSections();

			if (m_GenericBagParticleSystem != null && m_TierFeatureStatus != BDHTierSystemService.eFeatureStatus.DISABLED)
			{
				m_GenericBagParticleSystem.Stop();
				m_GenericBagParticleSystem.Clear();
				m_GenericBagParticleSystem.transform.parent = initialGenericBagParticleSystemParent;
			}
		};
		// Played at the anchor's world position, where the bag has just been zoomed.
		m_DailyGiftExplosionSequencer.PlayAnimation(m_GiftExplosionAnchor.position);
	}

	/// <summary>
	/// Toggles sections open if needed
	/// </summary>
	protected void ShowSections(bool snap)
	{
		// VIP users see only the VIP section, moved to world x = 0; non-VIP users see both panels.
		if (BDHHelper.IsUserVIP())
		{
			// Move section
			SnapVIPSectionAtScreenXCenter();

			// Show section
			m_DailyGiftCalendarPayoffVIPSection.ShowPanel(snap);
		}
		else
		{
			// Show
			m_DailyGiftCalendarPayoffVIPSection.ShowPanel(snap);
			m_DailyGiftCalendarPayoffBasicSection.ShowPanel(snap);
		}
	}

	/// <summary>
	/// Fills the sections with the reward items and starts the reveal voiceover. Non-VIP users also
	/// get the basic seeds in the basic section and, for HIGH or MID tiers, the overlay fades in
	/// over 0.5 s (0.15 s in fast debug). The VIP section always receives the outfit, exclusive
	/// object, VIP seeds, fertilizer and consumables, so a non-VIP user can see what they are
	/// missing.
	/// </summary>
	protected void MoveObjectTowardSections()
	{
		if (!BDHHelper.IsUserVIP())
		{
			// A running overlay tween is killed before a new one starts so two tweens never fight
			// over Alpha.
			if (m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.HIGH ||
				m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.MID)
			{
				// Blue overlay
				m_BlueToGoldOverlaySprite.gameObject.SetActive(true);
				float duration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 0.5f;
				if (m_OverlayTweener != null)
				{
					m_OverlayTweener.Kill();
				}
				m_OverlayTweener = DOTween.To(() => m_BlueToGoldOverlaySprite.Alpha, (x) => m_BlueToGoldOverlaySprite.Alpha = x, 1, duration);
			}

			// Basic
			m_DailyGiftCalendarPayoffBasicSection.m_OnItemsMovedToAnchor += OnItemMovedToBasicSection;

			if (m_BasicSeedObjectItemDataHolder != null)
			{
				for (int i = 0; i < m_BasicSeedObjectItemDataHolder.Count; ++i)
				{
					if (m_BasicSeedObjectItemDataHolder[i] != null)
					{
						m_DailyGiftCalendarPayoffBasicSection.MoveItemToAnchor(m_BasicSeedObjectItemDataHolder[i], DailyGiftCalendarPayoffBasicSection.DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.SEED);
					}
				}
			}
		}

		// VIP
		m_DailyGiftCalendarPayoffVIPSection.m_OnItemsMovedToAnchor += OnItemMovedToVIPSection;

		// These handlers are added with += and never removed in this class, so each section's
		// item-moved event reaches this object once per call here.
		m_DailyGiftCalendarPayoffVIPSection.MoveItemToAnchor(m_AnimalOutfitItemDataHolder, DailyGiftCalendarPayoffBasicSection.DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.CUSTOMIZATION_OR_OBJECT);
		m_DailyGiftCalendarPayoffVIPSection.MoveItemToAnchor(m_ExclusiveObjectItemDataHolder, DailyGiftCalendarPayoffBasicSection.DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.CUSTOMIZATION_OR_OBJECT);

		if (m_VipSeedObjectItemDataHolder != null)
		{
			for (int i = 0; i < m_VipSeedObjectItemDataHolder.Count; ++i)
			{
				if (m_VipSeedObjectItemDataHolder[i] != null)
				{
					m_DailyGiftCalendarPayoffVIPSection.MoveItemToAnchor(m_VipSeedObjectItemDataHolder[i], DailyGiftCalendarPayoffBasicSection.DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.SEED);
				}
			}
		}

		m_DailyGiftCalendarPayoffVIPSection.MoveItemToAnchor(m_FertilizerItemDataHolder, DailyGiftCalendarPayoffBasicSection.DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.FERTILIZER);

		if(m_ConsummableItemDataHolders != null)
		{
			for (int i = 0; i < m_ConsummableItemDataHolders.Count; ++i)
			{
				if (m_ConsummableItemDataHolders[i] != null)
				{
					m_DailyGiftCalendarPayoffVIPSection.MoveItemToAnchor(m_ConsummableItemDataHolders[i], DailyGiftCalendarPayoffBasicSection.DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.CONSUMMABLE);
				}
			}
		}

		// Best past items
		m_DailyGiftCalendarPayoffVIPSection.FillBestPastItemsBag(m_PastBestItemDataHolders);

		// VFX
		m_DailyGiftCalendarPayoffVIPSection.ActivateVFX(true, m_TierFeatureStatus);

		// The reveal voiceover's completion is what starts the inactivity timer, so hints never
		// overlap it.
		PlayItemAppearanceVO();
	}

	protected void PlayItemAppearanceVO() 
	{
		VOController.PlayVoiceOver("DAILY_CALENDAR_FINAL_REWARD_REVEAL_RANDOM", StartInactivityTimer);
	}

	/// <summary>
	/// Receives the voiceover completion and starts the timer, skipping any start once a claim was
	/// tapped. The wait is 2 s before the first hint and 10 s between later ones.
	/// </summary>
	protected void StartInactivityTimer(VoiceoverResource voiceoverResource)
	{
		if (m_IsAnyClaimButtonTapped)
		{
			return;
		}

		m_InactivityTimer.IsHandlingPauseManager = true;
		m_InactivityTimer.m_OnDone = PlayInactivityHint;
		float inactivityTimerDuration = m_FirstInactivityHintPlayed ? INACTIVITY_TIMER_DURATION : INACTIVITY_TIMER_FIRST_DELAY;
		m_InactivityTimer.Start(inactivityTimerDuration);
	}

	/// <summary>
	/// Called when the timer expires. VIP users hear the subscriber hint once, and at the next
	/// expiry the VIP claim fires on its own. Non-VIP users alternate: upsell with the VIP
	/// highlight, then free hint with the basic highlight, 10 s apart after the first 2 s.
	/// </summary>
	protected void PlayInactivityHint()
	{
		if (m_IsAnyClaimButtonTapped)
		{
			return;
		}

		if (BDHHelper.IsUserVIP())
		{
			if (!m_FirstInactivityHintPlayed)
			{
				VOController.PlayVoiceOver("DAILY_CALENDAR_HINT_SUBSCRIBER", OnVIPHintDone);
				m_DailyGiftCalendarPayoffVIPSection.PlayHint();
			}
			else
			{
				// Second expiry for a VIP user claims the rewards automatically through the same
				// path as a button tap.
				OnVIPSectionFired();
			}
		}
		else
		{
			if(m_NextVOIsUpsell)
			{
				m_NextVOIsUpsell = false;
				VOController.PlayVoiceOver("DAILY_CALENDAR_FREE_UPSELL_1", OnVIPHintDone);
				m_DailyGiftCalendarPayoffVIPSection.PlayHint();
			}
			else
			{
				m_NextVOIsUpsell = true;
				VOController.PlayVoiceOver("DAILY_CALENDAR_HINT_FREE", OnBasicHintDone);
				m_DailyGiftCalendarPayoffBasicSection.PlayHint();
			}
		}
		// Set after either branch so every later timer start uses the 10 s wait.
		m_FirstInactivityHintPlayed = true;
    }

	/// <summary>
	/// Each hint voiceover ends by stopping its section highlight and arming the timer again, which
	/// forms the hint loop until a claim is tapped.
	/// </summary>
	protected void OnBasicHintDone(VoiceoverResource voiceoverResource)
	{
		StopBasicSectionHint();
		StartInactivityTimer(null);
	}

	protected void OnVIPHintDone(VoiceoverResource voiceoverResource)
	{
		StopVIPSectionHint();
		StartInactivityTimer(null);
	}

	protected void StopBasicSectionHint()
	{
		m_DailyGiftCalendarPayoffBasicSection.StopHint();
	}

	protected void StopVIPSectionHint()
	{
		m_DailyGiftCalendarPayoffVIPSection.StopHint();
	}

	protected void SnapVIPSectionAtScreenXCenter()
	{
		// Only world x changes; y and z are kept so the section stays on its row and depth.
		m_DailyGiftCalendarPayoffVIPSection.transform.position = new Vector3(0f, m_DailyGiftCalendarPayoffVIPSection.transform.position.y, m_DailyGiftCalendarPayoffVIPSection.transform.position.z);
	}
	#endregion

	#region Daily gift claim anim

	/// <summary>
	/// Buttons are enabled only by whichever section reports last, so neither claim can be tapped
	/// while items are still flying in.
	/// </summary>
	protected void OnItemMovedToBasicSection()
	{
		m_BasicSectionReady = true;

		if (m_VIPSectionReady)
		{
			SetSectionButtonsEnabled(true);
		}
	}

	protected void OnItemMovedToVIPSection()
	{
		m_VIPSectionReady = true;

		// VIP users never get basic items moved, so the VIP section alone is enough for them.
		if (m_BasicSectionReady || BDHHelper.IsUserVIP())
		{
			SetSectionButtonsEnabled(true);
		}
	}

	/// <summary>
	/// Enabling removes each handler before adding it, keeping one subscription however often this
	/// runs; disabling detaches both handlers and disables both buttons whatever the user type.
	/// </summary>
	protected void SetSectionButtonsEnabled(bool isEnabled)
	{
		if (isEnabled)
		{
			if(!BDHHelper.IsUserVIP())
			{
				m_DailyGiftCalendarPayoffBasicSection.m_OnButtonFired -= OnBasicSectionFired;
				m_DailyGiftCalendarPayoffBasicSection.m_OnButtonFired += OnBasicSectionFired;
				m_DailyGiftCalendarPayoffBasicSection.SetButtonEnable(true);
			}

			m_DailyGiftCalendarPayoffVIPSection.m_OnButtonFired -= OnVIPSectionFired;
			m_DailyGiftCalendarPayoffVIPSection.m_OnButtonFired += OnVIPSectionFired;
			m_DailyGiftCalendarPayoffVIPSection.SetButtonEnable(true);
		}
		else
		{
			m_DailyGiftCalendarPayoffBasicSection.m_OnButtonFired -= OnBasicSectionFired;
			m_DailyGiftCalendarPayoffVIPSection.m_OnButtonFired -= OnVIPSectionFired;

			m_DailyGiftCalendarPayoffBasicSection.SetButtonEnable(false);
			m_DailyGiftCalendarPayoffVIPSection.SetButtonEnable(false);
		}
	}

	/// <summary>
	/// Free claim: the guide voiceover ends by trying the come-back voiceover, the basic claimed
	/// action runs, then VIP items are either absorbed into the past-best bag (calendar) or the VIP
	/// panel is hidden (no calendar). Both routes end in OnVIPBagAbsorptionDone, which sends the
	/// basic seeds to the house.
	/// </summary>
	protected void OnBasicSectionFired() 
	{
		OnSectionButtonFired();

		//play a random VO from the list
		VOController.PlayVoiceOver("DAILY_CALENDAR_FINAL_REWARD_GUIDE", TryPlayComeBackEveryDayVO);

		if (m_OnBasicItemsClaimedAction != null)
		{
			m_OnBasicItemsClaimedAction();
		}

		// Send items
		if (DailyGiftManager.UseCalendar)
		{
			// VIP BAG
			SendVIPObjectsTowardBestPastBag();
		}
		else
		{
			m_DailyGiftCalendarPayoffVIPSection.HidePanel(false);
			OnVIPBagAbsorptionDone();
		}

		// VFX
		m_DailyGiftCalendarPayoffVIPSection.ActivateVFX(false, m_TierFeatureStatus);

		// Telemetry
		string itemId = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(m_CurrentDailyGiftCalendarSlot.SlotIndex).GetBestItemName();
		// The date is today's validated time formatted with the "d" standard format, the current
		// culture's short date pattern.
		Telemetry.Upsell_DailyReward_PopupClosed(itemId, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
	}

	/// <summary>
	/// For VIP users this claims the rewards and sends all VIP items to the house. For non-VIP
	/// users it records the best item as the upsold object and opens the store; nothing here sends
	/// items toward the house in that case, and the claim buttons stay disabled.
	/// </summary>
	protected void OnVIPSectionFired()
	{
		OnSectionButtonFired();
		if (BDHHelper.IsUserVIP())
		{
			//play a random VO from the list
			VOController.PlayVoiceOver("DAILY_CALENDAR_FINAL_REWARD_GUIDE");

			// Send items
			SendVIPItemsTowardHouse();

			if (m_OnVIPItemsClaimedAction != null)
			{
				m_OnVIPItemsClaimedAction();
			}

			string itemId = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(m_CurrentDailyGiftCalendarSlot.SlotIndex).GetBestItemName();
			Telemetry.DailyReward_VIP_Claimed(itemId, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
		}
		else
		{
			// Telemetry
			string item = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(m_CurrentDailyGiftCalendarSlot.SlotIndex).GetBestItemName();
			Telemetry.Upsell_DailyReward_StoreOpened(item, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));

			//Do not play VO. Open STORE flow. 
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("FromDailyGiftPopup", null);
			DailyGiftManager.BestCurrentUpselledObject = item;

			// The parameter key is present with a null value, so the store receives a marker key
			// rather than data.
			ApplicationServices.Instance.StoreService.OpenStore(param, StoreService.eStoreForcedPopupType.NON_POPUP, null);
		}
	}

	/// <summary>
	/// Shared first step of every claim: marking the tap blocks pending hint callbacks, and touches
	/// are cancelled so a held or second touch cannot act on the now disabled buttons.
	/// </summary>
	protected void OnSectionButtonFired()
	{
		m_IsAnyClaimButtonTapped = true;

		StopBasicSectionHint();
		StopVIPSectionHint();

		m_InactivityTimer.Stop();

		VOController.StopAllVoiceOvers();

		SingletonComponent<TouchManager>.Instance.CancelAllTouches ();

		SetSectionButtonsEnabled(false);
	}

	/// <summary>
	/// Collects the VIP-side holders into the past-best bag, skipping nulls, in the order outfit,
	/// exclusive object, consumables, VIP seeds, fertilizer.
	/// </summary>
	protected void SendVIPObjectsTowardBestPastBag()
	{
		List<ItemDataHolder> vipData = new List<ItemDataHolder>();
		if (m_AnimalOutfitItemDataHolder != null)
		{
			vipData.Add(m_AnimalOutfitItemDataHolder);
		}
		if (m_ExclusiveObjectItemDataHolder != null)
		{
			vipData.Add(m_ExclusiveObjectItemDataHolder);
		}
		if (m_ConsummableItemDataHolders != null)
		{
			for (int i = 0; i < m_ConsummableItemDataHolders.Count; ++i)
			{
				if (m_ConsummableItemDataHolders[i] != null)
				{
					vipData.Add(m_ConsummableItemDataHolders[i]);
				}
			}
		}
		if (m_VipSeedObjectItemDataHolder != null)
		{
			for (int i = 0; i < m_VipSeedObjectItemDataHolder.Count; ++i)
			{
				if (m_VipSeedObjectItemDataHolder[i] != null)
				{
					vipData.Add(m_VipSeedObjectItemDataHolder[i]);
				}
			}
		}
		if (m_FertilizerItemDataHolder != null)
		{
			vipData.Add(m_FertilizerItemDataHolder);
		}

		// The absorption callback is set before the sequence starts so a quick finish still
		// reaches OnVIPBagAbsorptionDone.
		m_DailyGiftCalendarPayoffVIPSection.DailyGiftPastBestItemsBag.m_OnAbsorptionDoneAction = OnVIPBagAbsorptionDone;
		m_DailyGiftCalendarPayoffVIPSection.DailyGiftPastBestItemsBag.PlayVIPBagAbsorptionSequence(vipData);
	}

	/// <summary>
	/// Clears the bag callback so it fires once, then continues the free claim with the basic
	/// seeds.
	/// </summary>
	protected void OnVIPBagAbsorptionDone()
	{
		m_DailyGiftCalendarPayoffVIPSection.DailyGiftPastBestItemsBag.m_OnAbsorptionDoneAction = null;
		SendBasicItemsTowardHouse();
	}

	protected void SendBasicItemsTowardHouse()
	{
		List<Transform> objectsToSendTowardHouse = new List<Transform>();

		if (m_BasicSeedObjectItemDataHolder != null)
		{
			for (int i = 0; i < m_BasicSeedObjectItemDataHolder.Count; ++i)
			{
				if (m_BasicSeedObjectItemDataHolder[i] != null)
				{
					objectsToSendTowardHouse.Add(m_BasicSeedObjectItemDataHolder[i].transform);
				}
			}
		}

		// Basic path with 1.5 s base and 0.60 s stagger: three seeds take 1.5 s, 2.1 s and 2.7 s.
		SendItemDataHoldersTowardHouse(objectsToSendTowardHouse, BASE_BASIC_ITEM_MOVEMENT_TOWARD_HOUSE_DURATION, ADDITIONAL_BASIC_ITEM_MOVEMENT_TOWARD_HOUSE_DURATION, true);
	}

	/// <summary>
	/// Sends fertilizer, VIP seeds, consumables, exclusive object, outfit and, if not empty, the
	/// past-best bag itself, in that order, along the VIP path, then turns the section VFX off.
	/// </summary>
	protected void SendVIPItemsTowardHouse()
	{
		List<Transform> objectsToSendTowardHouse = new List<Transform>();

		if (m_FertilizerItemDataHolder != null)
		{
			objectsToSendTowardHouse.Add(m_FertilizerItemDataHolder.transform);
		}

		if (m_VipSeedObjectItemDataHolder != null)
		{
			for (int i = 0; i < m_VipSeedObjectItemDataHolder.Count; ++i)
			{
				if (m_VipSeedObjectItemDataHolder[i] != null)
				{
					objectsToSendTowardHouse.Add(m_VipSeedObjectItemDataHolder[i].transform);
				}
			}
		}

		if (m_ConsummableItemDataHolders != null)
		{
			for (int i = 0; i < m_ConsummableItemDataHolders.Count; ++i)
			{
				if (m_ConsummableItemDataHolders[i] != null)
				{
					objectsToSendTowardHouse.Add(m_ConsummableItemDataHolders[i].transform);
				}
			}
		}

		if (m_ExclusiveObjectItemDataHolder != null)
		{
			objectsToSendTowardHouse.Add(m_ExclusiveObjectItemDataHolder.transform);
		}

		if (m_AnimalOutfitItemDataHolder != null)
		{
			objectsToSendTowardHouse.Add(m_AnimalOutfitItemDataHolder.transform);
		}

		if (!m_DailyGiftCalendarPayoffVIPSection.DailyGiftPastBestItemsBag.IsEmpty)
		{
			objectsToSendTowardHouse.Add(m_DailyGiftCalendarPayoffVIPSection.DailyGiftPastBestItemsBag.transform);
		}

		// With the 0.08 s stagger, ten objects land between 1.5 s and 2.22 s.
		SendItemDataHoldersTowardHouse(objectsToSendTowardHouse, BASE_VIP_ITEM_MOVEMENT_TOWARD_HOUSE_DURATION, ADDITIONAL_VIP_ITEM_MOVEMENT_TOWARD_HOUSE_DURATION, false);

		// VFX
		m_DailyGiftCalendarPayoffVIPSection.ActivateVFX(false, m_TierFeatureStatus);
	}

	/// <summary>
	/// Shows the house panel and flies every transform along the chosen path inside one sequence.
	/// All item tweens are joined, so they start together and differ only in duration, which
	/// staggers the arrivals. The whole sequence completes when the slowest item lands, and that
	/// calls OnPayoffDone.
	/// </summary>
	protected void SendItemDataHoldersTowardHouse(List<Transform> objectsToSendTowardHouse, float baseItemMovementDuration, float delayBetweenItems, bool useBasicPath)
	{
		// Icon movement
		if (DailyGiftManager.IsDebugInFastSequence)
		{
			m_HouseIconPanel.Show(0.15f);
		}
		else
		{
			m_HouseIconPanel.Show();
		}
		Sequence sequence = DOTween.Sequence();
		// Fast debug scales both base and stagger by 0.15: a 1.5 s base becomes 0.225 s and a 0.60
		// s stagger 0.09 s.
		float movementDuration = DailyGiftManager.IsDebugInFastSequence ? (baseItemMovementDuration * 0.15f) : baseItemMovementDuration;
		float delayTweenDelay = DailyGiftManager.IsDebugInFastSequence ? (delayBetweenItems * 0.15f) : delayBetweenItems;

		// SFX
		if (useBasicPath)
		{
			AudioManager.Instance.PlaySFX("BDH_PO_FreeDailyReward", volume: 0.35f);
		}
		else
		{
			AudioManager.Instance.PlayLoopingSFX(VIP_FLY_LOOPING_SFX_ID, "BDH_UI_LotsoGiftsFly_START", "BDH_UI_LotsoGiftsFly_LOOP", "BDH_UI_LotsoGiftsFly_END");
		}

		// Items
		m_ObjectMovedToHouseIconCount = 0;
		// Counters are reset here because OnObjectReachedHouseIcon compares against them for this
		// batch only.
		m_TotalObjectToMoveToHouseIconCount = objectsToSendTowardHouse.Count;
		for (int i = 0; i < objectsToSendTowardHouse.Count; ++i)
		{
			// Item i runs for movementDuration + i × stagger; each sub-sequence's own completion
			// counts one arrival.
			sequence.Join(GetItemMovementTowardHouseSequence(objectsToSendTowardHouse[i], movementDuration + (i * delayTweenDelay), useBasicPath).OnComplete(OnObjectReachedHouseIcon));
		}

		sequence.OnComplete(OnPayoffDone);

		// Remove Overlay
		if (m_TierFeatureStatus != BDHTierSystemService.eFeatureStatus.DISABLED)
		{
			float duration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 0.5f;
			if (m_OverlayTweener != null)
			{
				m_OverlayTweener.Kill();
			}
			// The overlay fades back to 0 and is deactivated once the fade is complete; the check
			// uses not DISABLED, a wider set than the HIGH or MID check that faded it in.
			m_OverlayTweener = DOTween.To(() => m_BlueToGoldOverlaySprite.Alpha, (x) => m_BlueToGoldOverlaySprite.Alpha = x, 0, duration).OnComplete(() =>
			{
				m_BlueToGoldOverlaySprite.gameObject.SetActive(false);
			});
		}
	}

	/// <summary>
	/// Every arrival triggers a house impact; when the count reaches the batch total the looping
	/// VIP flight sound, if playing, is stopped.
	/// </summary>
	protected void OnObjectReachedHouseIcon()
	{
		PlayHouseImpactParticle();

		// Stop vip flying sound if needed
		m_ObjectMovedToHouseIconCount++;
		if(m_ObjectMovedToHouseIconCount == m_TotalObjectToMoveToHouseIconCount)
		{
			if (AudioManager.Instance.IsLoopingSFXPlaying(VIP_FLY_LOOPING_SFX_ID))
			{
				AudioManager.Instance.StopLoopingSFX(VIP_FLY_LOOPING_SFX_ID);
			}
		}
	}

	/// <summary>
	/// The first arrival starts an endless 0.1 s pulse to 1.1 times scale, which OnPayoffDone ends.
	/// Each arrival plays the first impact system that is not alive, so overlapping arrivals use
	/// different systems, and none plays when all are busy.
	/// </summary>
	protected void PlayHouseImpactParticle()
	{
		// Shake house icon
		if (!m_IsHouseIconShaking)
		{
			m_IsHouseIconShaking = true;

			if (m_HouseIconShakeTweener != null)
			{
				m_HouseIconShakeTweener.Kill();
			}
			m_HouseIconShakeAnchor.localScale = Vector3.one;
			// Scale is reset to one before the target is computed so the pulse always aims at 1.1
			// and not at a compounded value.
			m_HouseIconShakeTweener = m_HouseIconShakeAnchor.DOScale(new Vector3(m_HouseIconShakeAnchor.localScale.x * 1.1f, m_HouseIconShakeAnchor.localScale.y * 1.1f, 1f), 0.1f).SetEase(Ease.InOutBack).SetLoops(-1);
		}

		// Play a particle system
		for (int i = 0; i < m_HouseImpactParticleSystems.Count; ++i)
		{
			if (!m_HouseImpactParticleSystems[i].IsAlive())
			{
				m_HouseImpactParticleSystems[i].Play();
				break;
			}
		}
	}

	/// <summary>
	/// Builds one item's flight: a Catmull-Rom path over the full duration while the item grows to
	/// twice its scale during the first 65 %, then shrinks to zero in the last 35 %. For 2.1 s it
	/// grows until 1.365 s and vanishes at 2.1 s.
	/// </summary>
	protected Sequence GetItemMovementTowardHouseSequence(Transform objectTransformToSend, float duration, bool useBasicPath)
	{
		Sequence subSequence = DOTween.Sequence();

		if (useBasicPath)
		{
			// The path array holds every path point's world position plus a final point at the
			// house panel's default world x and y. It uses the first point's z, so at least one
			// path point must be assigned.
			if (m_BasicPathTowardHouse == null)
			{
				m_BasicPathTowardHouse = new Vector3[m_BasicPathPointsTowardHouse.Count + 1];
				for (int i = 0; i < m_BasicPathPointsTowardHouse.Count; i++)
				{
					m_BasicPathTowardHouse[i] = m_BasicPathPointsTowardHouse[i].position;
				}
				m_BasicPathTowardHouse[m_BasicPathPointsTowardHouse.Count] = new Vector3(m_HouseIconPanel.DefaultWorldPosition.x, m_HouseIconPanel.DefaultWorldPosition.y, m_BasicPathPointsTowardHouse[0].position.z);
			}

			subSequence.Join(objectTransformToSend.DOPath(m_BasicPathTowardHouse, duration, PathType.CatmullRom, PathMode.Full3D, resolution: 10, color: null).SetEase(Ease.InCubic));
		}
		else
		{
			if (m_VIPPathTowardHouse == null)
			{
				m_VIPPathTowardHouse = new Vector3[m_VIPPathPointsTowardHouse.Count + 1];
				for (int i = 0; i < m_VIPPathPointsTowardHouse.Count; i++)
				{
					m_VIPPathTowardHouse[i] = m_VIPPathPointsTowardHouse[i].position;
				}
				m_VIPPathTowardHouse[m_VIPPathPointsTowardHouse.Count] = new Vector3(m_HouseIconPanel.DefaultWorldPosition.x, m_HouseIconPanel.DefaultWorldPosition.y, m_VIPPathPointsTowardHouse[0].position.z);
			}

			subSequence.Join(objectTransformToSend.DOPath(m_VIPPathTowardHouse, duration, PathType.CatmullRom, PathMode.Full3D, resolution: 10, color: null).SetEase(Ease.InCubic));
		}

		subSequence.Join(objectTransformToSend.DOScale(objectTransformToSend.localScale * 2, duration * 0.65f).SetEase(Ease.InCubic));
		// Inserted at the 65 % mark so the shrink starts exactly as the growth ends.
		subSequence.Insert(duration * 0.65f, objectTransformToSend.DOScale(Vector3.zero, duration * 0.35f).SetEase(Ease.InCubic));

		return subSequence;
	}

	/// <summary>
	/// Ends the house pulse with a 0.1 s return to normal scale and schedules the panel to hide. It
	/// invokes the done callback once, clearing it, and then asks Unity to unload unused assets.
	/// </summary>
	protected void OnPayoffDone()
	{
		// Stop house shaking
		m_IsHouseIconShaking = false;
		if (m_HouseIconShakeTweener != null)
		{
			m_HouseIconShakeTweener.Kill();
		}
		m_HouseIconShakeTweener = m_HouseIconShakeAnchor.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear);

		// Hide house icon panel
		m_HideHouseIconPanelCoroutine = this.StartStoppableCoroutine(HideHouseIconPanelAfterDelay());

		// Done action
		if (m_OnPayoffDone != null)
		{
			m_OnPayoffDone();
			m_OnPayoffDone = null;
		}

		// Reset memory
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Waits 0.5 s (0.1 s in fast debug) so the last impact is visible before the panel hides;
	/// CleanUp stops it through the stored coroutine.
	/// </summary>
	protected IEnumerator HideHouseIconPanelAfterDelay()
	{
		yield return new WaitForSeconds(DailyGiftManager.IsDebugInFastSequence ? 0.1f : 0.5f);

		if (DailyGiftManager.IsDebugInFastSequence)
		{
			m_HouseIconPanel.Hide(0.15f);
		}
		else
		{
			m_HouseIconPanel.Hide();
		}
	}

	/// <summary>
	/// Plays the exit voiceover when the saved counter is a multiple of 4, then increments and
	/// saves it. Starting from 0: the voiceover plays and 1 is saved; 1, 2 and 3 save 2, 3 and 4;
	/// at 4 it plays, resets to 0 and saves 1, so it plays on every fourth free claim.
	/// </summary>
	protected void TryPlayComeBackEveryDayVO(VoiceoverResource voiceoverResource)
	{
		int exitVoDaysCount = SaveManager.Instance.Load(EXIT_VO_DAYS_COUNT_SAVE_KEY, 0);

		if ((exitVoDaysCount % EXIT_VO_DAYS_DELAY) == 0)
		{
			// Resetting at exactly 4 keeps the saved counter cycling from 1 to 4 instead of
			// growing without end.
			if (exitVoDaysCount == EXIT_VO_DAYS_DELAY)
			{
				exitVoDaysCount = 0;
			}

			VOController.PlayVoiceOver("NEW_DAILY_REWARD_EXIT_1");
		}

		// Increase count and save
		exitVoDaysCount++;
		SaveManager.Instance.Save(EXIT_VO_DAYS_COUNT_SAVE_KEY, exitVoDaysCount);
	}

	#endregion
}
