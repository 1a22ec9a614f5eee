/*
 * Decides when the daily gift is offered and records when it was taken, using static state shared
 * by all callers. ShouldShowDailyGift checks the cooldown and the calendar's claimable slots, and
 * claim paths call OnDailyGiftShown, which saves the claim time and refills the heart seed limit.
 * The calendar save manager is created and initialized lazily on first access, and a fully claimed
 * calendar is reset at that point.
 */
using System;

using UnityEngine;

using TelraTia;
using TelraTia.Utilities;
using TelraTia.Telemetry;


public class DailyGiftManager: MonoBehaviour
{
	public static class SaveManagerKeys
	{
		public const string LAST_GIFT_WON_TIME = "LastGiftWonTime";

		public const string SEED_HEART_GIFT_DAILY_LIMIT = "SeedHeartGiftDailyLimit";
	}

	private const string DAILY_GIFT_FIVE_MINUTE_TIMER_CONFIGURATIONS_KEY = "EnableDailyGiftFiveMinutesTimer";

	private const bool DAILY_GIFT_FIVE_MINUTE_TIMER_DEFAULT_VALUE = false;

	private const string SEED_HEART_GIFT_BASIC_DAILY_LIMIT_KEY = "SeedLimitPerDayBasic";

	private const string SEED_HEART_GIFT_VIP_DAILY_LIMIT_KEY = "SeedLimitPerDayVIP";

	private static bool m_SkipDailyGift = false;
	private static bool m_UseCalendar = false;
	private static bool m_ShowDailyGiftDebugButtons = false;
	private static bool m_IsDebugInFastSequence = false;

	private static TimeSpan m_DailyTimeSpan = new TimeSpan(24, 00, 00);
	private static TimeSpan m_FiveMinuteTimeSpan = new TimeSpan(0, 5, 00);

	public static bool SkipDailyGift
	{
		get { return m_SkipDailyGift; }
		set { m_SkipDailyGift = value; }
	}

	public static bool UseCalendar
	{
		get { return m_UseCalendar; }
		set { m_UseCalendar = value; }
	}

	public static bool ShowDailyGiftDebugButtons
	{
		get { return m_ShowDailyGiftDebugButtons; }
		set { m_ShowDailyGiftDebugButtons = value; }
	}

	public static bool IsDebugInFastSequence
	{
		get { return m_IsDebugInFastSequence; }
		set { m_IsDebugInFastSequence = value; }
	}

	private static bool IsDailyGiftFiveMinuteTimerEnabled
	{
		get { return ConfigurationManager.Instance.GetBoolValue(DAILY_GIFT_FIVE_MINUTE_TIMER_CONFIGURATIONS_KEY, DAILY_GIFT_FIVE_MINUTE_TIMER_DEFAULT_VALUE);  }
	}

	private static TimeSpan DailyGiftTimeSpan
	{
		// Reads the configuration flag on every access, so the cooldown switches between 24 hours
		// and 5 minutes as soon as the flag changes.
		get { return IsDailyGiftFiveMinuteTimerEnabled ? m_FiveMinuteTimeSpan : m_DailyTimeSpan; }
	}

	private static DailyGiftCalendarSaveManager m_DailyGiftCalendarSaveManager;

	private static string m_BestAdvertisedObject;

	public static DailyGiftCalendarSaveManager DailyGiftCalendarSaveManager
	{
		get
		{
			if (m_DailyGiftCalendarSaveManager == null)
			{
				// The first access from any caller therefore loads, and possibly resets, the
				// calendar state.
				InitSaveManager();
			}
			return m_DailyGiftCalendarSaveManager;
		}
	}

	public static string BestCurrentUpselledObject
	{
		get { return m_BestAdvertisedObject; }
		set { m_BestAdvertisedObject = value; }
	}

	// Returns whether or not the daily gift should be shown
	public static bool ShouldShowDailyGift()
	{
		if (m_SkipDailyGift) return false;

		// A gift is also offered during the cooldown while a discovered slot is still waiting to
		// be claimed.
		return HasEnoughTimePassed() || DailyGiftCalendarSaveManager.ContainsGiftsReadyToBeClaimed();
	}

	public static void OnDailyGiftShown()
	{
		// The time is saved only once the cooldown has elapsed, so claims made during the cooldown
		// do not restart it.
		if (HasEnoughTimePassed())
		{
			SaveGiftWonTime();
		}

		RestockHeartSeedGifts();
	}

	// Returns the time left [hours:minutes:seconds]
	public static TimeSpan GetTimeLeftToNextGift()
	{
		SingletonComponent<ValidatedTime>.PrewarmInstance();
		DateTime lastGiftWonTime = LoadGiftWonTime();

		if (lastGiftWonTime == default(DateTime))
		{
			return TimeSpan.Zero;
		}

		// E.g. with a 24-hour span and the last gift 20 hours ago, 4 hours remain; 30 hours ago
		// gives minus 6, clamped to zero.
		TimeSpan timeLeft = DailyGiftTimeSpan - (ValidatedTimeHelper.CurrentTime - lastGiftWonTime);
		return timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
	}

	public static void InitSaveManager()
	{
		if (m_DailyGiftCalendarSaveManager == null)
		{
			m_DailyGiftCalendarSaveManager = new DailyGiftCalendarSaveManager();
		}
		m_DailyGiftCalendarSaveManager.Init();

		// A calendar with every slot claimed is cleared here, which also returns the day index to
		// 0.
		if(m_DailyGiftCalendarSaveManager.AreAllSlotsClaimed())
		{
			m_DailyGiftCalendarSaveManager.ResetCalendarSlotsSavedInfo();
		}
	}

	//Used to limit the number of gifts a player can gain on a given day.
	private static void RestockHeartSeedGifts()
	{
		// VIP users get the VIP limit (default 3), others the basic limit (default 1); the saved
		// value is overwritten, not added to.
		int seedHeartGiftDailyLimit = BDHHelper.IsUserVIP() ? ConfigurationManager.Instance.GetIntValue(SEED_HEART_GIFT_VIP_DAILY_LIMIT_KEY, 3) : ConfigurationManager.Instance.GetIntValue(SEED_HEART_GIFT_BASIC_DAILY_LIMIT_KEY, 1);
		SaveManager.Instance.Save(SaveManagerKeys.SEED_HEART_GIFT_DAILY_LIMIT, seedHeartGiftDailyLimit);
	}

	private static void SaveGiftWonTime()
	{
		SaveManager.Instance.Save(SaveManagerKeys.LAST_GIFT_WON_TIME, ValidatedTimeHelper.CurrentTime.ToString());
	}

	private static DateTime LoadGiftWonTime()
	{
		// With nothing saved, the default string parses back to DateTime.MinValue, which equals
		// default(DateTime) and means no gift taken yet.
		DateTime minValue = DateTime.MinValue;
		string minValueString = minValue.ToString();

		string savedTime = SaveManager.Instance.Load(SaveManagerKeys.LAST_GIFT_WON_TIME, minValueString);
		minValue = DateTime.Parse(savedTime);

		return minValue;
	}

	private static bool HasEnoughTimePassed()
	{
		SingletonComponent<ValidatedTime>.PrewarmInstance();
		DateTime lastBonusTime = LoadGiftWonTime();

        // A never-claimed gift is always due; otherwise the elapsed time must reach the span and
        // ValidatedTime must report trusted time.
        return lastBonusTime == default(DateTime) || (ValidatedTimeHelper.CurrentTime - lastBonusTime >= DailyGiftTimeSpan && ValidatedTime.IsTrusted);
    }
}
