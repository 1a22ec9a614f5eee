using System;
using TelraTia.Utilities;
using Xunit;

[Collection("Engine")]
public class DailyGiftTests : EngineTest
{
    [Fact]
    public void AFirstGiftIsDueAtOnceAClaimedDayWaitsADayWithTheBasicSeedAllowanceAndTheNextStartADayLaterGivesTheNextGift()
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

        // 24 h on the clock, then the next start asks the time server again.
        DateTime wonTime = DateTime.Parse(SaveManager.Instance.Load(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME, ""));
        SaveManager.Instance.Save(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME, wonTime.AddHours(-24).ToString());
        UnityEngine.Object.DestroyImmediate(ValidatedTime.Instance.gameObject);
        DailyGiftManager.InitSaveManager();

        Assert.True(DailyGiftManager.ShouldShowDailyGift());
    }
}
