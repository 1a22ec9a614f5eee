/*
 * Tests daily gift timing, claiming and the calendar UI through DailyGiftManager and its calendar
 * save manager. Timing tests set or clear the saved last-gift time, call InitSaveManager and read
 * ShouldShowDailyGift and GetTimeLeftToNextGift. UI tests reset the calendar slots, build a
 * calendar with one slot per saved slot, run the engine and reset the slots again at the end.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TelraTia.Utilities;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class DailyGiftTests : EngineTest
{
    [Fact]
    public void AFirstGiftIsDueAtOnceAClaimedDayWaitsADayWithTheBasicSeedAllowanceAndTheNextStartADayLaterGivesTheNextGift()
    {
        // The last win time is cleared before InitSaveManager runs, so no earlier gift counts.
        SaveManager.Instance.Remove(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME);
        DailyGiftManager.UseCalendar = false;
        DailyGiftManager.InitSaveManager();
        DailyGiftCalendarSaveManager calendar = DailyGiftManager.DailyGiftCalendarSaveManager;
        calendar.ResetCalendarSlotsSavedInfo();

        Assert.True(DailyGiftManager.ShouldShowDailyGift());
        Assert.Equal(TimeSpan.Zero, DailyGiftManager.GetTimeLeftToNextGift());

        DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager today = calendar.GetDailyGiftCalendarSlotSaveManager(calendar.CurrentCalendarDayIndex);
        today.IsDiscovered = true;
        // Today's slot is discovered and given an empty set of winnable objects, which is enough
        // for it to count as ready to claim.
        today.CalendarSlotWinnableObjects = new DailyGiftProgressionHelper.CalendarSlotWinnableObjects();
        Assert.True(calendar.ContainsGiftsReadyToBeClaimed());

        today.GainUnclaimedBasicItems();

        Assert.False(calendar.IsCalendarSlotUnclaimed(0));
        Assert.False(DailyGiftManager.ShouldShowDailyGift());
        // A range is used since a little time passes after the claim: the wait is just under 24
        // hours.
        Assert.InRange(DailyGiftManager.GetTimeLeftToNextGift().TotalHours, 23.9, 24);
        // Claiming saves a seed-heart daily limit of 1.
        Assert.Equal(1, SaveManager.Instance.Load(DailyGiftManager.SaveManagerKeys.SEED_HEART_GIFT_DAILY_LIMIT, 0));

        // 24 h on the clock, then the next start asks the time server again.
        DateTime wonTime = DateTime.Parse(SaveManager.Instance.Load(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME, ""));
        // The win time is moved back exactly 24 hours, so the full wait has passed.
        SaveManager.Instance.Save(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME, wonTime.AddHours(-24).ToString());
        UnityEngine.Object.DestroyImmediate(ValidatedTime.Instance.gameObject);
        DailyGiftManager.InitSaveManager();

        Assert.True(DailyGiftManager.ShouldShowDailyGift());
    }

    [Fact]
    public void AGiftWonMoreThanADayAgoLeavesNoTimeToWait()
    {
        // 30 hours ago is past the 24-hour wait, so no time is left; the key is removed
        // afterwards.
        SaveManager.Instance.Save(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME, DateTime.Now.AddHours(-30).ToString());

        Assert.Equal(TimeSpan.Zero, DailyGiftManager.GetTimeLeftToNextGift());
        SaveManager.Instance.Remove(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME);
    }

    // A calendar with a slot for each saved slot, as the scene holds it.
    private static DailyGiftCalendar CalendarWithSlots(DailyGiftCalendarSaveManager save, out List<DailyGiftCalendarSlot> slots)
    {
        DailyGiftCalendar calendar = new GameObject("Calendar").AddComponent<DailyGiftCalendar>();
        Fill(calendar);
        slots = (List<DailyGiftCalendarSlot>)Get(calendar, "m_Slots");
        // One slot per saved slot manager, in the same order, so slot i matches saved slot i.
        for (int i = 0; i < save.DailyGiftCalendarSlotSaveManagers.Count; i++)
        {
            slots.Add(new GameObject("Slot" + i).AddComponent<DailyGiftCalendarSlot>());
            Fill(slots[i]);
        }
        return calendar;
    }

    [Fact]
    public void HidingTheShownSlotsTellsTheCalendarItsContentIsHidden()
    {
        LaunchScene();
        DailyGiftManager.InitSaveManager();
        DailyGiftCalendarSaveManager save = DailyGiftManager.DailyGiftCalendarSaveManager;
        save.ResetCalendarSlotsSavedInfo();
        save.IsCurrentCalendarStarted = true;
        DailyGiftCalendar calendar = CalendarWithSlots(save, out List<DailyGiftCalendarSlot> slots);
        calendar.Init(null);
        bool hidden = false;
        calendar.m_OnCalendarContentHidden = () => hidden = true;

        // Every slot is shown first, then the private HideSlots is invoked by reflection and the
        // engine runs for 1 s.
        slots.ForEach(slot => slot.Show(true));
        typeof(DailyGiftCalendar).GetMethod("HideSlots", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(calendar, null);
        EngineLoop.Run(0.1f, 10);

        Assert.True(hidden);
        save.ResetCalendarSlotsSavedInfo();
    }

    [Fact]
    public void TheDailyGiftPanelOpensOnTodaysBagAndStartsItsPayoffWithIt()
    {
        LaunchScene();
        DailyGiftManager.UseCalendar = false;
        DailyGiftManager.InitSaveManager();
        DailyGiftCalendarSaveManager save = DailyGiftManager.DailyGiftCalendarSaveManager;
        save.ResetCalendarSlotsSavedInfo();
        save.IsCurrentCalendarStarted = true;
        // Only slot 0, the first day's bag, gets winnable objects.
        save.GetDailyGiftCalendarSlotSaveManager(0).CalendarSlotWinnableObjects = new DailyGiftProgressionHelper.CalendarSlotWinnableObjects();
        // The main menu's panel and its calendar of slots, as the scene holds them.
        DailyGiftCalendar calendar = CalendarWithSlots(save, out List<DailyGiftCalendarSlot> slots);
        DailyGiftPanel panel = new GameObject("DailyGiftPanel").AddComponent<DailyGiftPanel>();
        Set(panel, "m_DailyGiftCalendar", calendar);
        Fill(panel);

        panel.Initialize(null);
        panel.Show();
        EngineLoop.Run(0.1f, 20);

        // After 2 s the first slot is discovered and its item holder sits under the payoff's
        // gift-explosion anchor, showing the payoff started with today's bag.
        Assert.True(save.DailyGiftCalendarSlotSaveManagers[0].IsDiscovered);
        Assert.Same(Get(Get(calendar, "m_DailyGiftCalendarPayoff"), "m_GiftExplosionAnchor"), slots[0].DailyGiftCalendarSlotContentContainer.ItemDataHolder.transform.parent);
        // Resets the slots so later tests start clean.
        save.ResetCalendarSlotsSavedInfo();
    }
}
