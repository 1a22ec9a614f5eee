using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Handles the logic of the calendar of daily gifts during the dialy gift rewards screen.
/// </summary>
public class DailyGiftCalendar : MonoBehaviour
{
    protected const string DAILY_GIFT_PATH_PREFIX = "Prefabs/Gameplay/DailyGifts/";

    protected const string DAILY_GENERIC_BAG_PREFAB_PATH = "Prefabs/Gameplay/DailyGifts/DailyGiftGenericBag";
    protected const string DAILY_GENERIC_BAG_PINK_PREFAB_PATH = "Prefabs/Gameplay/DailyGifts/DailyGiftGenericBagPink";
    protected const string SEED_GENERIC_WORD_CONTAINED = "Seed";

    public int DailyGiftCount
    {
        get
        {
            return m_Slots.Count;
        }
    }

    [SerializeField]
    protected List<DailyGiftCalendarSlot> m_Slots = new List<DailyGiftCalendarSlot>();

    [SerializeField]
    protected EliteUIPanel m_UIPanel = null;

    [SerializeField]
    protected GameObject m_CalendarVisualContainer = null;

    [SerializeField]
    protected Transform m_StarRotationAnchor = null;

    [SerializeField]
    protected Transform m_StarRotationAnchorShownAnchor = null;

    [SerializeField]
    protected Transform m_StarRotationAnchorHiddenAnchor = null;

    [SerializeField]
    protected Transform m_GoldenBagAnchor = null;

    [SerializeField]
    protected Transform m_GoldenBagAnchorShownAnchor = null;

    [SerializeField]
    protected Transform m_GoldenBagAnchorHiddenAnchor = null;

    [SerializeField]
    protected GameObject m_StartTrail = null;

    [SerializeField]
    protected DailyGiftCalendarSlotContentScaler m_DailyGiftCalendarSlotContentScaler = null;

    [SerializeField]
    protected AlriLix m_SlotSeparatorSprite = null;

    [SerializeField]
    protected Transform m_IntroObjectsCenter = null;

    [SerializeField]
    protected DailyGiftCalendarPayoff m_DailyGiftCalendarPayoff = null;

    [SerializeField]
    protected DailyGiftExplosionSequencer m_DailyGiftExplosionSequencer = null;

    // this tells that this calendar is showing a completely new calendar after the prior one was finished so the
    // objects will change kind of randomly at first.
    protected bool m_IsFillingNewCalendar = false;

    protected BDHTierSystemService.eFeatureStatus m_TierFeatureStatus;

    protected List<int> m_RandomizedOrderForCalendarIntro;

    // this is the number of slots that already call OnShwon.
    protected int m_SlotCount = 0;

    // this is the number of slots that already show the appropriate cell content.
    protected int m_SlotContentCount = 0;

    // this is the number of slots that are going to be shown at the end of the calculation.
    protected int m_TotalSlotToShowCount = 0;

    protected DailyGiftCalendarSlot m_TappedDailyGiftCalendarSlot = null;

    // this what will ask for continuning with the calendar intro after the slots have been shown.
    public Action m_OnCalendarContentHidden = null;

    protected Sequence m_BackgroundIntroSequence = null;

    protected Sequence m_RandomizationSequence;

    protected Timer m_HintTimer = new Timer(3f, false);

    protected Timer m_InactivityTimer = new Timer(8f, false);

    #region Main
    protected void OnDestroy()
    {
        CleanUp();
    }

    protected void Update()
    {
        if (m_HintTimer != null)
        {
            m_HintTimer.Update();
        }

        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.Update();
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Initializes the func.
    /// </summary>
    /// <param name="onPayoffDone">The function that will be called after the payoff is closed, and the
    /// calendar intro is playing again.</param>
    public void Init(Action onPayoffDone)
    {
        m_CalendarVisualContainer.SetActive(DailyGiftManager.UseCalendar);
        m_TierFeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.DAILY_GIFT_SEQUENCE);
        if (m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.DISABLED)
        {
            m_StartTrail.SetActive(false);
        }

        m_DailyGiftExplosionSequencer.Init(m_TierFeatureStatus);
        m_DailyGiftCalendarPayoff.Init(onPayoffDone, m_TierFeatureStatus);
        m_SlotSeparatorSprite.Alpha = 0f;
        DailyGiftManager.InitSaveManager();
        m_StarRotationAnchor.localEulerAngles = m_StarRotationAnchorHiddenAnchor.localEulerAngles;
        m_StarRotationAnchor.localScale = m_StarRotationAnchorHiddenAnchor.localScale;
        m_StarRotationAnchor.gameObject.SetActive(false);
        m_GoldenBagAnchor.localPosition = m_GoldenBagAnchorHiddenAnchor.localPosition;
        m_GoldenBagAnchor.localScale = m_GoldenBagAnchorHiddenAnchor.localScale;
        m_GoldenBagAnchor.gameObject.SetActive(false);

        for (int i = 0; i < m_Slots.Count; i++)
        {
            int slotIndex = i;
            DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager dailyGiftCalendarSlotSaveManager =
                DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(i);

            m_Slots[i].Init(i);
            m_Slots[i].m_OnShownAction = null;
            // OnShownAction is cleared before adding, because a lambda cannot be removed with -=.
            // Without the reset, every Init call would add another OnSlotShown per slot and count
            // each slot more than once.
            m_Slots[i].m_OnShownAction += () => OnSlotShown(slotIndex);
            // The same handler is removed and then added, so repeated Init calls leave exactly one
            // subscription per slot.
            m_Slots[i].m_OnHiddenAction -= OnSlotHidden;
            m_Slots[i].m_OnHiddenAction += OnSlotHidden;
            m_Slots[i].m_OnSlotTappedAction -= OnSlotTapped;
            m_Slots[i].m_OnSlotTappedAction += OnSlotTapped;

            // The slot counters are compared with this total elsewhere. Only slots that should
            // show are counted, so the total may be below the slot count.
            if (dailyGiftCalendarSlotSaveManager.ShouldShow)
            {
                // This total is never reset here, only in Reset. Calling Init twice without Reset
                // doubles it, and the equality checks in OnSlotContentShown and OnSlotHidden would
                // then never match.
                m_TotalSlotToShowCount++;
            }
        }

        // this means that we reached the end of the calendar and we have to start all over but with new winnable objects.
        if (!DailyGiftManager.DailyGiftCalendarSaveManager.IsCurrentCalendarStarted)
        {
            DailyGiftManager.DailyGiftCalendarSaveManager.CurrentCalendarDayIndex = 0;
            DailyGiftManager.DailyGiftCalendarSaveManager.IsCurrentCalendarStarted = true;
            FillCalendar();
        }
        else
        {
            int currentCalendarDayIndex = DailyGiftManager.DailyGiftCalendarSaveManager.CurrentCalendarDayIndex;

            // If today's slot has been fully claimed, the game moves on to the next day. If it is
            // still unclaimed, the same index is kept so the unfinished payoff can be resumed.
            if (!DailyGiftManager.DailyGiftCalendarSaveManager.IsCalendarSlotUnclaimed(currentCalendarDayIndex))
            {
                // Nothing here wraps or checks the bound. Index arithmetic assumes
                // IsCurrentCalendarStarted is cleared before this index passes the last slot.
                DailyGiftManager.DailyGiftCalendarSaveManager.CurrentCalendarDayIndex++;
            }
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: clean reference to any callback delegate that might leave references in some other class about this one.
    /// </summary>
    public void CleanUp()
    {
        // Outside callers subscribe to this delegate, so it is cleared first. Otherwise a
        // destroyed calendar could still be invoked.
        m_OnCalendarContentHidden = null;

        if (m_DailyGiftCalendarPayoff != null)
        {
            m_DailyGiftCalendarPayoff.CleanUp();
        }

        if (m_DailyGiftExplosionSequencer != null)
        {
            m_DailyGiftExplosionSequencer.CleanUp();
        }

        if (m_Slots != null)
        {
            for (int i = 0; i < m_Slots.Count; i++)
            {
                if (m_Slots[i] != null)
                {
                    m_Slots[i].CleanUp();
                }
            }
        }

        if (m_BackgroundIntroSequence != null)
        {
            // Killing the tween stops any pending OnComplete (ShowUndiscoveredSlots) from running
            // on a destroyed object.
            m_BackgroundIntroSequence.Kill();
            m_BackgroundIntroSequence = null;
        }

        if (m_RandomizationSequence != null)
        {
            m_RandomizationSequence.Kill();
            m_RandomizationSequence = null;
        }

        if (m_HintTimer != null)
        {
            m_HintTimer.Stop();
            m_HintTimer.m_OnDone = null;
        }

        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.Stop();
            m_InactivityTimer.m_OnDone = null;
        }

        m_TappedDailyGiftCalendarSlot = null;
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: Resets all the internal data of the calendar, hides all the objects.
    /// </summary>
    public void Reset()
    {
        // The panel is hidden with zero duration, so Reset takes effect at once, with no animation
        // and no completion callback.
        m_UIPanel.Hide(0f, false, false);
        m_IsFillingNewCalendar = false;
        m_SlotCount = 0;
        m_SlotContentCount = 0;
        // The total is reset here because Init adds to it rather than assigning it.
        m_TotalSlotToShowCount = 0;
        m_OnCalendarContentHidden = null;
        if (m_DailyGiftCalendarPayoff != null)
        {
            m_DailyGiftCalendarPayoff.Reset();
        }
        if (m_DailyGiftExplosionSequencer != null)
        {
            m_DailyGiftExplosionSequencer.Reset();
        }
        if (m_Slots != null)
        {
            for (int i = 0; i < m_Slots.Count; i++)
            {
                if (m_Slots[i] != null)
                {
                    m_Slots[i].Reset();
                }
            }
        }

        if (m_BackgroundIntroSequence != null)
        {
            m_BackgroundIntroSequence.Kill();
            m_BackgroundIntroSequence = null;
        }

        m_SlotSeparatorSprite.Alpha = 0f;

        if (m_HintTimer != null)
        {
            m_HintTimer.Stop();
            m_HintTimer.m_OnDone = null;
        }

        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.Stop();
            m_InactivityTimer.m_OnDone = null;
        }

        m_TappedDailyGiftCalendarSlot = null;
    }
    #endregion

    #region Main
    /// <summary>
    /// Descritption: displays this window with all the animations associated.
    /// </summary>
    public void ShowPanel()
    {
        // make sure the calendar always start that way, even if we are skipping the intro, because when finishing we will always trigger it.
        if (DailyGiftManager.UseCalendar)
        {
            // The callback is cleared in OnCalendarPanelMovementDone, so it fires only once per
            // show.
            m_UIPanel.OnCompleteCallback = OnCalendarPanelMovementDone;
            if (DailyGiftManager.IsDebugInFastSequence)
            {
                m_UIPanel.Show(0.15f, true, true);
            }
            else
            {
                m_UIPanel.Show(true, true);
            }
        }
        else
        {
            // Without the calendar the panel never moves, so the completion handler is called
            // directly to continue the same flow.
            OnCalendarPanelMovementDone(false, null);
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: This will hide the whole calendar which are all the containers apart from the Daily gift explosion seuquencer which is controlled by the
    /// root class continwith the intro.
    /// </summary>
    public void HideCalendarContent()
    {
        if (DailyGiftManager.UseCalendar)
        {
            m_UIPanel.Hide(true, false);
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: sets up a calendar with new winnable object per day.
    /// </summary>
    protected void FillCalendar()
    {
        // This flag makes OnSlotShown show real rewards in random order and leads to the
        // randomization animation instead of generic bags.
        m_IsFillingNewCalendar = true;
        List<DailyGiftProgressionHelper.CalendarSlotWinnableObjects> fullCalendarWinnableObjects = null;
        fullCalendarWinnableObjects = DailyGiftProgressionHelper.GetFullCalendarWinnableObjects();
        if (fullCalendarWinnableObjects != null)
        {
            if (DailyGiftManager.UseCalendar)
            {
                // The shuffle empties the list it is given, so the returned list must be the one
                // used from here on.
                fullCalendarWinnableObjects = RandomizeCalendarSlotWinnableObjects(fullCalendarWinnableObjects);
            }

            for (int i = 0; i < m_Slots.Count; i++)
            {
                DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager dailyGiftCalendarSlotSaveManager = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(i);
                if (dailyGiftCalendarSlotSaveManager != null)
                {
                    // Assigning by index assumes the list has at least as many entries as there
                    // are slots. A shorter list would throw here.
                    dailyGiftCalendarSlotSaveManager.CalendarSlotWinnableObjects = fullCalendarWinnableObjects[i];
                }
            }
        }

        if (DailyGiftManager.UseCalendar)
        {

            // This draws without replacement from the remaining indexes, giving a random
            // permutation of 0..n-1 that is used to map display slots to saved contents during the
            // intro. For example, with 3 slots, the draws could give [2, 0, 1].
            List<int> unUsedIndexes = new List<int>(m_Slots.Count);
            for (int i = 0; i < m_Slots.Count; i++)
            {
                unUsedIndexes.Add(i);
            }

            m_RandomizedOrderForCalendarIntro = new List<int>(m_Slots.Count);
            for (int i = 0; i < m_Slots.Count; i++)
            {
                int index = Random.Range(0, unUsedIndexes.Count);
                m_RandomizedOrderForCalendarIntro.Add(unUsedIndexes[index]);
                unUsedIndexes.RemoveAt(index);
            }
        }

        // The save runs even when no winnable objects came back, so the started flag and day index
        // are still saved.
        DailyGiftManager.DailyGiftCalendarSaveManager.SaveContents();
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: Takes a look at the list of all the possible winnable objects of this calendar and reshuffle it so it doesn't repeat daily.
    /// </summary>
    /// <param name="initialCalendarSlotWinnableObjects">All the possible winnable objects.</param>
    /// <returns></returns>
    protected List<DailyGiftProgressionHelper.CalendarSlotWinnableObjects> RandomizeCalendarSlotWinnableObjects(List<DailyGiftProgressionHelper.CalendarSlotWinnableObjects> initialCalendarSlotWinnableObjects)
    {
        List<DailyGiftProgressionHelper.CalendarSlotWinnableObjects> randomizedCalendarSlotWinnableObjects = new List<DailyGiftProgressionHelper.CalendarSlotWinnableObjects>(initialCalendarSlotWinnableObjects.Count);
        // Each pass takes a uniformly random remaining element, which is a simple shuffle. The
        // input list ends up empty, so callers must not reuse it.
        while (initialCalendarSlotWinnableObjects.Count > 0)
        {
            // With one element left, Random.Range(0, 1) would return 0 anyway, so this branch only
            // skips a random call.
            if (initialCalendarSlotWinnableObjects.Count == 1)
            {
                randomizedCalendarSlotWinnableObjects.Add(initialCalendarSlotWinnableObjects[0]);
                initialCalendarSlotWinnableObjects.RemoveAt(0);
            }
            else
            {
                // The integer overload of Random.Range excludes the maximum, so randomIndex stays
                // within 0..Count-1.
                int randomIndex = Random.Range(0, initialCalendarSlotWinnableObjects.Count);
                randomizedCalendarSlotWinnableObjects.Add(initialCalendarSlotWinnableObjects[randomIndex]);
                initialCalendarSlotWinnableObjects.RemoveAt(randomIndex);
            }
        }

        return randomizedCalendarSlotWinnableObjects;
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: called at the end of the calendar movement from the right screen towards the left.
    /// </summary>
    /// <param name="isHidden">ignored</param>
    /// <param name="uiPanel">ignored</param>
    protected void OnCalendarPanelMovementDone(bool isHidden, EliteUIPanel uiPanel)
    {
        // The callback is cleared before continuing, so a later Hide on the same panel does not
        // restart the intro.
        m_UIPanel.OnCompleteCallback = null;

        ShowTitle();

        ShowContent();
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: This will show the Title of the Calendar which are the golden bag and the stars behind it.
    /// This is if the calendar is in use.
    /// </summary>
    protected void ShowTitle()
    {
        if (!DailyGiftManager.UseCalendar)
        {
            return;
        }

        // The hidden pose is set again before tweening, so every show animates from the same
        // start, even after an earlier interrupted show.
        m_StarRotationAnchor.localEulerAngles = m_StarRotationAnchorHiddenAnchor.localEulerAngles;
        m_StarRotationAnchor.localScale = m_StarRotationAnchorHiddenAnchor.localScale;
        m_StarRotationAnchor.gameObject.SetActive(true);
        m_GoldenBagAnchor.localPosition = m_GoldenBagAnchorHiddenAnchor.localPosition;
        m_GoldenBagAnchor.localScale = m_GoldenBagAnchorHiddenAnchor.localScale;
        m_GoldenBagAnchor.gameObject.SetActive(true);

        Sequence sequence = DOTween.Sequence();

        float animationTime = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 0.5f;

        // RotateMode.Fast takes the shortest path, so the rotation never turns by more than 180
        // degrees.
        sequence.Append(m_StarRotationAnchor.DOLocalRotate(m_StarRotationAnchorShownAnchor.localEulerAngles, animationTime, RotateMode.Fast).SetEase(Ease.OutQuint));
        sequence.Join(m_StarRotationAnchor.DOScale(m_StarRotationAnchorShownAnchor.localScale, animationTime).SetEase(Ease.OutQuint));
        sequence.Join(m_GoldenBagAnchor.DOLocalMove(m_GoldenBagAnchorShownAnchor.localPosition, animationTime).SetEase(Ease.OutQuint));
        sequence.Join(m_GoldenBagAnchor.DOScale(m_GoldenBagAnchorShownAnchor.localScale, animationTime).SetEase(Ease.OutQuint));
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: This will make internally all the slots appear in sequence.
    /// </summary>
    protected void ShowContent()
    {
        if (DailyGiftManager.UseCalendar)
        {
            m_BackgroundIntroSequence = DOTween.Sequence();
            float animationTime = DailyGiftManager.IsDebugInFastSequence ? 0.05f : 0.3f;
            // make sure the separator sprites are ready to be shown.
            m_BackgroundIntroSequence.Append(DOTween.To(() => m_SlotSeparatorSprite.Alpha, x => m_SlotSeparatorSprite.Alpha = x, 1f, animationTime));
            // The slots start to appear only after the separators have faded in.
            m_BackgroundIntroSequence.OnComplete(ShowUndiscoveredSlots);
        }
        else
        {
            ShowUndiscoveredSlots();
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: This is the function bump from oneach slot that will trigger the payoff towards the right and the mechanism to have the slot playing beautifully.
    /// </summary>
    /// <param name="dailyGiftCalendarSlot">The slot</param>
    protected void OnSlotTapped(DailyGiftCalendarSlot dailyGiftCalendarSlot)
    {
        // Telemetry is sent on every tap, including automatic choices made through AutoChooseSlot.
        bool isUserVip = BDHHelper.IsUserVIP();
        if (isUserVip)
        {
            string itemName = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(dailyGiftCalendarSlot.SlotIndex).GetBestItemName();
            Telemetry.DailyReward_VIP_Displayed(itemName, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
        }
        else
        {
            string itemName = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(dailyGiftCalendarSlot.SlotIndex).GetBestItemName();
            Telemetry.Upsell_DailyReward_PopupOpened(itemName, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
        }
        // This is stored before claiming, so the claim callbacks and the resumed flow know which
        // slot's save entry to update.
        m_TappedDailyGiftCalendarSlot = dailyGiftCalendarSlot;

        // Pending touches are cancelled and all buttons disabled, so a second tap during the
        // payoff cannot start another one.
        SingletonComponent<TouchManager>.Instance.CancelAllTouches();

        if (m_HintTimer != null)
        {
            m_HintTimer.Stop();
        }

        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.Stop();
        }

        for (int i = 0; i < m_Slots.Count; i++)
        {
            m_Slots[i].EnableButton(false);
        }

        DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager dailyGiftCalendarSlotSaveManager = DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[m_TappedDailyGiftCalendarSlot.SlotIndex];
        // The slot is marked discovered as soon as it is tapped. If the player quits before
        // claiming, ShowUndiscoveredSlots finds it discovered but unclaimed and resumes it.
        dailyGiftCalendarSlotSaveManager.IsDiscovered = true;

        DailyGiftProgressionHelper.CalendarSlotWinnableObjects calendarSlotWinnableObjects = dailyGiftCalendarSlotSaveManager.CalendarSlotWinnableObjects;
        if (calendarSlotWinnableObjects.m_AnimalOutfitObjectNames != null && calendarSlotWinnableObjects.m_AnimalOutfitObjectNames.Count > 0)
        {
            // Only the first outfit piece is shown, mapped to its full-outfit visual. The lookup
            // throws if that piece has no entry in the map.
            string animalOutfitObjectName = GameConstants.Clothing.ANIMAL_OUTFIT_PIECE_TO_FULL_OUTFIT_VISUAL[calendarSlotWinnableObjects.m_AnimalOutfitObjectNames[0]];
            m_DailyGiftCalendarPayoff.AnimalOutfitItemDataHolder = GetScaledItemVisual(animalOutfitObjectName);
        }

        if (!string.IsNullOrEmpty(calendarSlotWinnableObjects.m_ExclusiveObject))
        {
            m_DailyGiftCalendarPayoff.ExclusiveObjectItemDataHolder = GetScaledItemVisual(calendarSlotWinnableObjects.m_ExclusiveObject);
        }

        if (!string.IsNullOrEmpty(calendarSlotWinnableObjects.m_BasicSeedName))
        {
            GameEnums.ePlantType plantType;
            GameEnums.ePlantCategory plantCategory;
            bool isTreeCategory = GameConstants.Garden.SEED_BAG_ID_TO_PLANT_TYPE.TryGetValue(calendarSlotWinnableObjects.m_BasicSeedName, out plantType) &&
                GameConstants.Garden.PLANT_TYPE_TO_CATEGORY.TryGetValue(plantType, out plantCategory) && plantCategory == GameEnums.ePlantCategory.TREES;
            // height of animation is 1.5x bigger than height of seed, width of animation is 1.25x bigger than width of seed
            // because the heaviest thing is the height we will allow there to be overlap so we can fit two seeds
            // in the space of the height.
            int seedCount = isTreeCategory ? 1 : 2;
            List<ItemDataHolder> basicSeedItemDataHolders = new List<ItemDataHolder>(seedCount);
            for (int i = 0; i < seedCount; i++)
            {
                basicSeedItemDataHolders.Add(GetScaledItemVisual(calendarSlotWinnableObjects.m_BasicSeedName));
            }
            m_DailyGiftCalendarPayoff.BasicSeedObjectItemDataHolder = basicSeedItemDataHolders;
        }

        if (calendarSlotWinnableObjects.m_VIPSeedNames != null && calendarSlotWinnableObjects.m_VIPSeedNames.Count > 0)
        {
            // Three visuals are created per VIP seed, so 2 seed names make 6 holders.
            List<ItemDataHolder> basicSeedItemDataHolders = new List<ItemDataHolder>(3 * calendarSlotWinnableObjects.m_VIPSeedNames.Count);
            for (int i = 0; i < calendarSlotWinnableObjects.m_VIPSeedNames.Count; i++)
            {
                // the synchronized animation has 3 seedlings so we need this to happen 3 times.
                for (int j = 0; j < 3; j++)
                {
                    basicSeedItemDataHolders.Add(GetScaledItemVisual(calendarSlotWinnableObjects.m_VIPSeedNames[i]));
                }
            }
            m_DailyGiftCalendarPayoff.VipSeedObjectItemDataHolder = basicSeedItemDataHolders;
        }

        if (!string.IsNullOrEmpty(calendarSlotWinnableObjects.m_Fertilizer))
        {
            m_DailyGiftCalendarPayoff.FertilizerItemDataHolder = GetScaledItemVisual(calendarSlotWinnableObjects.m_Fertilizer);
        }


        if (calendarSlotWinnableObjects.m_ConsumableNames != null && calendarSlotWinnableObjects.m_ConsumableNames.Count > 0)
        {
            // As with VIP seeds, 2 consumable names give 6 holders.
            List<ItemDataHolder> consumableItemDataHolders = new List<ItemDataHolder>(3 * calendarSlotWinnableObjects.m_ConsumableNames.Count);
            for (int i = 0; i < calendarSlotWinnableObjects.m_ConsumableNames.Count; i++)
            {
                // the synchronized animation has 3 items so we need this to happen 3 times.
                for (int j = 0; j < 3; j++)
                {
                    consumableItemDataHolders.Add(GetScaledItemVisual(calendarSlotWinnableObjects.m_ConsumableNames[i]));
                }
            }
            m_DailyGiftCalendarPayoff.ConsummableItemDataHolders = consumableItemDataHolders;
        }

        // This collects earlier discovered days whose VIP items are still unclaimed. The tapped
        // slot is skipped because its own rewards are shown separately.
        List<ItemDataHolder> pastBestItemDataHolders = new List<ItemDataHolder>();
        for (int i = 0; i < m_Slots.Count; i++)
        {
            if (DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[i].IsDiscovered &&
                !DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[i].VIPItemsClaimed && i != m_TappedDailyGiftCalendarSlot.SlotIndex)
            {
                string dailyGiftCalendarSlotBestItemName = DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[i].GetBestItemName();
                // this means that there is a chance that the user get seeds repeatedly so we want to insert the seed at first because there are more types (they are worth less coins).
                if (dailyGiftCalendarSlotBestItemName.Contains(SEED_GENERIC_WORD_CONTAINED))
                {
                    pastBestItemDataHolders.Insert(0, GetScaledItemVisual(dailyGiftCalendarSlotBestItemName));
                }
                else
                {
                    pastBestItemDataHolders.Add(GetScaledItemVisual(dailyGiftCalendarSlotBestItemName));
                }
            }
        }

        m_DailyGiftCalendarPayoff.PastBestItemDataHolders = pastBestItemDataHolders;

        // Both handlers are added on every tap. Each claim handler removes both, so only the first
        // claim event of a payoff reaches this class.
        m_DailyGiftCalendarPayoff.m_OnBasicItemsClaimedAction += OnBasicItemsClaimed;
        m_DailyGiftCalendarPayoff.m_OnVIPItemsClaimedAction += OnVIPItemsClaimed;

        // The payoff starts before the calendar hides, so the slot stays visible as the starting
        // point of the payoff.
        m_DailyGiftCalendarPayoff.StartPayoff(dailyGiftCalendarSlot);

        HideCalendarContent();
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: This is for when the basic winnable items of this calendar day slot were claimed.
    /// This will be called when this has happened.
    /// </summary>
    protected void OnBasicItemsClaimed()
    {
        // Both are removed here, so a later VIP claim for the same payoff is not handled by
        // OnVIPItemsClaimed.
        m_DailyGiftCalendarPayoff.m_OnBasicItemsClaimedAction -= OnBasicItemsClaimed;
        m_DailyGiftCalendarPayoff.m_OnVIPItemsClaimedAction -= OnVIPItemsClaimed;
        DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager dailyGiftCalendarSlotSaveManager =
            DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[m_TappedDailyGiftCalendarSlot.SlotIndex];
        if (dailyGiftCalendarSlotSaveManager != null)
        {
            dailyGiftCalendarSlotSaveManager.GainUnclaimedBasicItems();
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: This is for when the VIP winnable items of this calendar day slot were claimed.
    /// This will be called when this has happened.
    /// </summary>
    protected void OnVIPItemsClaimed()
    {
        m_DailyGiftCalendarPayoff.m_OnBasicItemsClaimedAction -= OnBasicItemsClaimed;
        m_DailyGiftCalendarPayoff.m_OnVIPItemsClaimedAction -= OnVIPItemsClaimed;

        // if the calendar is being used, we have to redeem all the vip items of all the calendar slots that are unclaimed and discovered.
        if (BDHHelper.IsUserVIP())
        {
            if (DailyGiftManager.UseCalendar)
            {
                // With the calendar, every discovered slot is claimed, not just the tapped one.
                // This matches the past best items collected in OnSlotTapped.
                for (int i = 0; i < DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers.Count; i++)
                {
                    DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager dailyGiftCalendarSlotSaveManager =
                        DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[i];
                    if (dailyGiftCalendarSlotSaveManager != null && dailyGiftCalendarSlotSaveManager.IsDiscovered)
                    {
                        dailyGiftCalendarSlotSaveManager.GainUnclaimedVIPItems();
                    }
                }
            }
            else
            {
                DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager dailyGiftCalendarSlotSaveManager = DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[m_TappedDailyGiftCalendarSlot.SlotIndex];
                if (dailyGiftCalendarSlotSaveManager != null)
                {
                    dailyGiftCalendarSlotSaveManager.GainUnclaimedVIPItems();
                }
            }
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: for a specific item, this will return the most adequate game object that we want to show in this occasion.
    /// </summary>
    /// <param name="objectName">The name of the item we want to get the object from.</param>
    /// <returns>The game object to show.</returns>
    protected ItemDataHolder GetScaledItemVisual(string objectName)
    {
        ItemDataHolder result = GetItemVisual(objectName);
        if (result != null)
        {
            m_DailyGiftCalendarSlotContentScaler.ScaleObjectToFit(result);
        }

        return result;
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: for all the slots that haven't been discovered, this will show the contents.
    /// </summary>
    protected void ShowUndiscoveredSlots()
    {
        if (DailyGiftManager.UseCalendar)
        {
            // Each slot's show is delayed by its index times 0.1 seconds, so slot 4 starts 0.4
            // seconds after slot 0.
            float intervalPerCell = 0.1f;
            m_DailyGiftCalendarPayoff.SkipPayoffIntro = false;
            for (int i = 0; i < m_Slots.Count; i++)
            {
                DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager dailyGiftCalendarSlotSaveManager = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(i);
                // Slots that are discovered and fully claimed are not shown. That is why Init
                // counts only the slots that should show.
                if (!dailyGiftCalendarSlotSaveManager.IsDiscovered)
                {
                    m_Slots[i].Show(false, true, i * intervalPerCell);
                }
                // in this case we might be in the middle of an un claimed daily gift, where the user has tappe the slot, but they didn't progress through the whole
                // payoff so those need to be show after.
                else if ((dailyGiftCalendarSlotSaveManager.IsDiscovered && !dailyGiftCalendarSlotSaveManager.BasicItemsClaimed) ||
                    (dailyGiftCalendarSlotSaveManager.IsDiscovered && !dailyGiftCalendarSlotSaveManager.VIPItemsClaimed && BDHHelper.IsUserVIP()))
                {
                    m_TappedDailyGiftCalendarSlot = m_Slots[i];
                    // The slot the player tapped earlier but did not finish is resumed without the
                    // payoff intro.
                    m_DailyGiftCalendarPayoff.SkipPayoffIntro = true;
                    m_Slots[i].Show(false, true, i * intervalPerCell);
                }
            }
        }
        else
        {
            int currentCalendarDayIndex = DailyGiftManager.DailyGiftCalendarSaveManager.CurrentCalendarDayIndex;
            DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager dailyGiftCalendarSlotSaveManager = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(currentCalendarDayIndex);
            // Without the calendar, only the current day's slot is used. A discovered day skips
            // the intro, so an interrupted payoff continues.
            if (!dailyGiftCalendarSlotSaveManager.IsDiscovered ||
                !dailyGiftCalendarSlotSaveManager.BasicItemsClaimed || (!dailyGiftCalendarSlotSaveManager.VIPItemsClaimed && BDHHelper.IsUserVIP()))
            {
                // in this case it hasn't been indiscovered of hasn't been completely payed off so we don't want to jump directly into new objects.
                m_DailyGiftCalendarPayoff.SkipPayoffIntro = dailyGiftCalendarSlotSaveManager.IsDiscovered;
                m_TappedDailyGiftCalendarSlot = m_Slots[currentCalendarDayIndex];
                ItemDataHolder itemDataHolder = GetGenericBagItemDataHolder(currentCalendarDayIndex);
                m_Slots[currentCalendarDayIndex].DailyGiftCalendarSlotContentContainer.AssignItemDataHolder(itemDataHolder);
            }

            // When the current day is already fully claimed, nothing is selected and the error
            // branch runs.
            if (m_TappedDailyGiftCalendarSlot != null)
            {
                AutoChooseSlot();
            }
            else
            {
                Debug.LogError("This should never happen, something is wrong in the DailyGift system when not using the calendar");
            }
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Make the whole calendar disappear at once.
    /// </summary>
    protected void HideSlots()
    {
        m_SlotCount = 0;
        for (int i = 0; i < m_Slots.Count; i++)
        {
            m_Slots[i].Hide(false, true);
        }
    }

    #endregion

    #region Main
    /// <summary>
    /// Description: This got triggered by Each of the slots when OnShown is called.
    /// This will in turn show the content of the containers.
    /// </summary>
    /// <param name="slotIndex">The index of the slot that called its OnShown.</param>
    protected void OnSlotShown(int slotIndex)
    {
        // The same counter is shared with OnSlotHidden, where it is compared with the total again.
        // HideSlots resets it between show and hide.
        m_SlotCount++;

        if (!m_IsFillingNewCalendar)
        {
            ItemDataHolder itemDataHolder = GetGenericBagItemDataHolder(slotIndex);
            m_Slots[slotIndex].DailyGiftCalendarSlotContentContainer.AssignItemDataHolder(itemDataHolder);
        }
        // if we are using the calendar and the calendar is still being filled and not being reshuffled.
        else
        {
            // During a fresh fill, slot k shows the best item of saved slot
            // m_RandomizedOrderForCalendarIntro[k], so the rewards appear in shuffled places.
            string itemName = DailyGiftManager.DailyGiftCalendarSaveManager.GetDailyGiftCalendarSlotSaveManager(m_RandomizedOrderForCalendarIntro[slotIndex]).GetBestItemName();
            // GetItemVisual is used here, and the scaler is applied only when a visual is
            // returned.
            ItemDataHolder itemDataHolder = GetItemVisual(itemName);
            if (itemDataHolder != null)
            {
                m_DailyGiftCalendarSlotContentScaler.ScaleObjectToFit(itemDataHolder);
                m_Slots[slotIndex].DailyGiftCalendarSlotContentContainer.AssignItemDataHolder(itemDataHolder);
            }
            else
            {
                Debug.LogError("itemDataHolder is null and objectVisualName is: " + itemName);
            }
        }

        bool playSound = m_IsFillingNewCalendar;

        // This is added on every show and removed in OnSlotContentShown once every slot is shown.
        m_Slots[slotIndex].DailyGiftCalendarSlotContentContainer.m_OnContentShownAction += OnSlotContentShown;
        m_Slots[slotIndex].ShowContent(false, true, playSound);
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: retrieves the object from the actual gift.
    /// </summary>
    /// <param name="itemName">The name of the item in the BDHDailyGifts file.</param>
    /// <returns></returns>
    protected ItemDataHolder GetItemVisual(string itemName)
    {
        if (string.IsNullOrEmpty(itemName))
        {
            return null;
        }

        ItemDataHolder result = null;

        // try at daily gift scope first which contains special but generic assets.
        ItemDataHolder newItemDataHolder = Resources.Load<ItemDataHolder>(DAILY_GIFT_PATH_PREFIX + itemName);

        if (newItemDataHolder != null)
        {
            result = Instantiate(newItemDataHolder);
            // Assigning the parent keeps the world position. The scaler and the slot container
            // position it later.
            result.transform.parent = transform;
        }

        if (result == null)
        {
            WinnableObject winnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(itemName);
            if (winnableObject != null)
            {
                TrayData trayData = TrayData.GetTrayData(winnableObject.TrayType);

                if (trayData != null)
                {
                    result = trayData.CreateVisual(null, itemName);
                    if (result != null)
                    {
                        result.transform.parent = transform;

                        // A collider is added when the visual has none, as slot content relies on
                        // it.
                        if (result.BoxCollider == null)
                        {
                            result.BoxCollider = result.VisualSprite.gameObject.AddComponent<BoxCollider>();
                        }

                        bool needsToRefreshRendereres = false;

                        for (int i = 0; i < result.Renderers.Count; i++)
                        {
                            if (result.Renderers[i] == null)
                            {
                                needsToRefreshRendereres = true;
                            }
                        }

                        // The renderers are rebuilt when the list is empty or holds destroyed
                        // entries, so the later shader and layer changes reach every visible
                        // renderer.
                        if (result.Renderers.Count == 0 || needsToRefreshRendereres)
                        {
                            List<Renderer> renderers = new List<Renderer>();
                            if (result.VisualContainer != null)
                            {
                                renderers.AddRange(result.VisualContainer.GetComponentsInChildren<Renderer>());
                            }
                            else if (result.VisualSprite != null)
                            {
                                renderers.Add(result.VisualSprite.MeshRenderer);
                            }

                            result.SetRenderers(renderers);
                        }

                        if (result.GiftVisual != null)
                        {
                            result.GiftVisual.gameObject.SetActive(false);
                        }

                        if (result.NumberedSprite != null)
                        {
                            result.NumberedSprite.gameObject.SetActive(false);
                        }

                        // The shader and layer are switched so tray visuals draw in the UI
                        // calendar.
                        result.ChangeShader("AlriLix/UnlitBlendColorZWriteOn");
                        result.ChangeRenderersLayer("UI");
                    }
                }
            }
        }

        if (result != null)
        {
            result.Initialize(false);
        }

        return result;
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: This will show slots order ina  prentoud way, like falling from above.
    /// </summary>
    protected void OnSlotContentShown()
    {
        m_SlotContentCount++;

        // when there are no objects to show or if the calendar is being used if all the slots already contain the content then we move forward.
        if (m_SlotContentCount == m_TotalSlotToShowCount)
        {
            for (int i = 0; i < m_Slots.Count; i++)
            {
                m_Slots[i].DailyGiftCalendarSlotContentContainer.m_OnContentShownAction -= OnSlotContentShown;
            }

            if (!m_IsFillingNewCalendar)
            {
                // A resumed unfinished slot, or debug fast mode, skips player input and goes
                // straight to the payoff.
                if (m_TappedDailyGiftCalendarSlot != null || DailyGiftManager.IsDebugInFastSequence)
                {
                    AutoChooseSlot();
                }
                else
                {
                    OnCalendarReadyForSelection();
                }
            }
            else
            {
                PlayRandomizationAnimation();
            }
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: Triggeres the randomization animation.
    /// </summary>
    protected void PlayRandomizationAnimation()
    {
        List<ItemDataHolder> allItemDataHolder = new List<ItemDataHolder>();

        for (int i = 0; i < m_Slots.Count; i++)
        {
            ItemDataHolder itemDataHolder = m_Slots[i].DailyGiftCalendarSlotContentContainer.ItemDataHolder;
            if (itemDataHolder != null)
            {
                allItemDataHolder.Add(itemDataHolder);
            }
        }

        if (m_RandomizationSequence != null)
        {
            m_RandomizationSequence.Kill();
        }

        m_RandomizationSequence = DOTween.Sequence();

        for (int i = 0; i < allItemDataHolder.Count; i++)
        {
            // Each object moves 5 to 12 percent of the way from its own position toward the
            // center, while z is reduced by twice its list index. Object 3 ends 6 units lower in
            // z, which stacks the objects apart in depth.
            Vector3 offset = Vector3.Lerp(m_IntroObjectsCenter.position, allItemDataHolder[i].transform.position, Random.Range(0.05f, 0.12f));
            Vector3 translateTarget = new Vector3(offset.x, offset.y, allItemDataHolder[i].transform.position.z - i * 2);
            m_RandomizationSequence.Join(allItemDataHolder[i].transform.DOMove(translateTarget, 0.5f).SetEase(Ease.InOutQuad));
            // The shake strength is divided by the local scale, so objects scaled down to 0.5
            // shake with strength 10. This keeps the movement similar across scales.
            float velocityMultipler = 5.0f / allItemDataHolder[i].transform.localScale.x;
            m_RandomizationSequence.Join(allItemDataHolder[i].VisualContainer.transform.DOShakePosition(3.0f, new Vector3(velocityMultipler, velocityMultipler, 0.0f), 15, 0f, false, false));
            m_RandomizationSequence.Join(allItemDataHolder[i].VisualContainer.transform.DOShakeRotation(3.0f, new Vector3(0.0f, 0.0f, 60.0f), 10, 35f, false));
        }

        // The swap to generic bags runs while the screen is fully white, so the change is hidden.
        // The handler clears itself so it runs only once.
        m_DailyGiftExplosionSequencer.m_OnScreenAllWhiteAction = () =>
        {
            m_DailyGiftExplosionSequencer.m_OnScreenAllWhiteAction = null;

            ChangeObjectsToGenericGifts();

            allItemDataHolder.Clear();

            for (int i = 0; i < m_Slots.Count; i++)
            {
                // Null holders are not filtered here, unlike the first pass. A slot without a
                // generic bag would make the DOLocalMove call throw.
                allItemDataHolder.Add(m_Slots[i].DailyGiftCalendarSlotContentContainer.ItemDataHolder);
            }

            if (m_RandomizationSequence != null)
            {
                m_RandomizationSequence.Kill();
            }

            m_RandomizationSequence = DOTween.Sequence();

            for (int i = 0; i < allItemDataHolder.Count; i++)
            {
                // The bags move back to local zero, which is the center of their containers,
                // undoing the pull toward the center.
                m_RandomizationSequence.Join(allItemDataHolder[i].transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.InOutQuint));
            }

            m_RandomizationSequence.OnComplete(OnCalendarReadyForSelection);
        };

        m_DailyGiftExplosionSequencer.PlayAnimation(m_IntroObjectsCenter.position);
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: Called after the content is initialied and we are ready to start getting input from players.
    /// </summary>
    protected void OnCalendarReadyForSelection()
    {
        for (int i = 0; i < m_Slots.Count; i++)
        {
            if (!DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[i].IsDiscovered)
            {
                m_Slots[i].EnableButton(true);
            }
        }

        m_HintTimer.m_OnDone = PlayHint;
        // The hint plays once right away. PlayHint restarts the 3 second timer, so it repeats
        // until a tap stops it.
        PlayHint();

        // After 8 seconds without a tap, a slot is chosen for the player.
        m_InactivityTimer.m_OnDone = AutoChooseSlot;
        m_InactivityTimer.Start();
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: This will play the hint animation on the content objects, and will loop until players make a selected.
    /// </summary>
    protected void PlayHint()
    {
        for (int i = 0; i < m_Slots.Count; i++)
        {
            m_Slots[i].DailyGiftCalendarSlotContentContainer.PlayWiggleHint();
        }

        if (m_HintTimer != null)
        {
            m_HintTimer.Start();
        }
    }

    #endregion

    #region Main
    /// <summary>
    /// Description: this will be called when a selection needs to be made for the players, either because the selection has expired of because
    /// we are using tools to fastforward calendar sequence.
    /// </summary>
    protected void AutoChooseSlot()
    {
        if (m_TappedDailyGiftCalendarSlot == null)
        {
            // If every slot is already discovered, slotsToChoose is empty and Random.Range(0, 0)
            // returns 0, so the indexer throws.
            List<int> slotsToChoose = new List<int>(GameConstants.DailyGift.DAILY_GIFT_DAYS_COUNT);
            for (int i = 0; i < m_Slots.Count; i++)
            {
                if (!DailyGiftManager.DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManagers[i].IsDiscovered)
                {
                    slotsToChoose.Add(i);
                }
            }

            int randomResult = slotsToChoose[Random.Range(0, slotsToChoose.Count)];
            m_TappedDailyGiftCalendarSlot = m_Slots[randomResult];
        }

        OnSlotTapped(m_TappedDailyGiftCalendarSlot);
    }

    #endregion

    #region Main
    /// <summary>
    /// Description: transform all the current objects in thier generic bags.
    /// </summary>
    protected void ChangeObjectsToGenericGifts()
    {
        // Positions are saved first, because the old visuals are destroyed before the bags are
        // placed. A slot with no visual stores Vector3.zero.
        List<Vector3> allPositions = new List<Vector3>();

        for (int i = 0; i < m_Slots.Count; i++)
        {
            ItemDataHolder itemDataHolder = m_Slots[i].DailyGiftCalendarSlotContentContainer.ItemDataHolder;
            if (itemDataHolder != null)
            {
                allPositions.Add(itemDataHolder.transform.position);
            }
            else
            {
                allPositions.Add(Vector3.zero);
            }
        }

        for (int i = 0; i < m_Slots.Count; i++)
        {
            ItemDataHolder itemDataHolder = m_Slots[i].DailyGiftCalendarSlotContentContainer.ItemDataHolder;
            if (itemDataHolder != null)
            {
                // Destroy is deferred until the end of the frame, but the container is given the
                // new holder at once.
                Destroy(itemDataHolder.gameObject);
            }

            ItemDataHolder genericItemDataHolder = GetGenericBagItemDataHolder(i);
            m_Slots[i].DailyGiftCalendarSlotContentContainer.AssignItemDataHolder(genericItemDataHolder);

            if (genericItemDataHolder != null)
            {
                genericItemDataHolder.transform.position = allPositions[i];
            }
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: Called when each slot is cascade hidden.
    /// </summary>
    protected void OnSlotHidden()
    {
        m_SlotCount++;

        if (m_SlotCount == m_TotalSlotToShowCount && m_OnCalendarContentHidden != null)
        {
            m_OnCalendarContentHidden.Invoke();
        }
    }
    #endregion

    #region Main
    /// <summary>
    /// Description: returns the respective generic gift based on the position of the slot in the calendar.
    /// </summary>
    /// <param name="index">The index of the slot in question.</param>
    /// <returns>The item data holder of the generic gift object.</returns>
    protected ItemDataHolder GetGenericBagItemDataHolder(int index)
    {
        ItemDataHolder result = null;
        // The colour depends only on index parity: even slots get the plain bag, odd slots the
        // pink one, so neighbours alternate.
        if (index % 2 == 0)
        {
            result = Instantiate(Resources.Load<ItemDataHolder>(DAILY_GENERIC_BAG_PREFAB_PATH));
        }
        else
        {
            result = Instantiate(Resources.Load<ItemDataHolder>(DAILY_GENERIC_BAG_PINK_PREFAB_PATH));
        }


        if (result != null)
        {
            result.transform.parent = transform;
            m_DailyGiftCalendarSlotContentScaler.ScaleObjectToFit(result);
        }

        return result;
    }
    #endregion
}
