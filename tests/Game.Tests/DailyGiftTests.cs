using System;
using Xunit;

[Collection("Engine")]
public class DailyGiftTests
{
    [Fact]
    public void AFirstGiftIsDueAtOnceAndAClaimedDayWaitsADayWithTheBasicSeedAllowance()
    {
        SaveManager.Instance.Remove(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME);
        DailyGiftManager.UseCalendar = false;
        DailyGiftManager.InitSaveManager();
        DailyGiftCalendarSaveManager calendar = DailyGiftManager.DailyGiftCalendarSaveManager;
        calendar.ResetCalendarSlotsSavedInfo();

        Assert.True(DailyGiftManager.ShouldShowDailyGift());
        Assert.Equal(TimeSpan.Zero, DailyGiftManager.GetTimeLeftToNextGift());

        DailyGiftCalendarSaveManager.DailyGiftCalendarSlotSaveManager today = calendar.GetDailyGiftCalendarSlotSaveManager(calendar.CurrentCalendarDayIndex);
        today.IsDiscovered = true;
        today.CalendarSlotWinnableObjects = new DailyGiftProgressionHelper.CalendarSlotWinnableObjects();
        Assert.True(calendar.ContainsGiftsReadyToBeClaimed());

        today.GainUnclaimedBasicItems();

        Assert.False(calendar.IsCalendarSlotUnclaimed(0));
        Assert.False(DailyGiftManager.ShouldShowDailyGift());
        Assert.InRange(DailyGiftManager.GetTimeLeftToNextGift().TotalHours, 23.9, 24);
        Assert.Equal(1, SaveManager.Instance.Load(DailyGiftManager.SaveManagerKeys.SEED_HEART_GIFT_DAILY_LIMIT, 0));
    }
}
