/*
 * Persists daily gift calendar progress through SaveManager. The outer class keeps the started
 * flag, the current day index and one slot object per calendar day. Each nested slot object keeps
 * its own discovered and claimed flags and the names of its winnable objects, under keys suffixed
 * with the slot index. Init must run before any slot query, since it creates the slots and loads
 * their flags; object names load only when the calendar is started. Claim methods grant items
 * through the winnable object service and then notify DailyGiftManager, and the two reset paths
 * differ in whether saved keys are also cleared.
 */
using System.Collections.Generic;


using TelraTia.Telemetry;


public class DailyGiftCalendarSaveManager
{
	/// <summary>
	/// Per-day slot; each instance owns the keys ending in its m_SlotIndex, so two slots with the
	/// same index would overwrite each other's saves.
	/// </summary>
	public class DailyGiftCalendarSlotSaveManager
	{
		protected const string CALENDAR_SLOT_IS_ASSIGNED_SAVE_KEY = "CalendarSlotIsAssigned";
		protected const string CALENDAR_SLOT_IS_DISCOVERED_SAVE_KEY = "CalendarSlotIsDiscovered";
		protected const string CALENDAR_SLOT_BASIC_ITEMS_CLAIMED_SAVE_KEY = "CalendarSlotBasicItemsClaimed";
		protected const string CALENDAR_SLOT_VIP_ITEMS_CLAIMED_SAVE_KEY = "CalendarSlotVIPItemsClaimed";
		protected const string CALENDAR_SLOT_ANIMAL_OUTFIT_SAVE_KEY = "CalendarSlotAnimalOutfit";
		protected const string CALENDAR_SLOT_EXCLUSIVE_OBJECT_SAVE_KEY = "CalendarSlotExclusiveObject";
		protected const string CALENDAR_SLOT_BASIC_SEED_SAVE_KEY = "CalendarSlotBasicSeed";
		protected const string CALENDAR_SLOT_VIP_SEED_SAVE_KEY = "CalendarSlotVipSeed";
		protected const string CALENDAR_SLOT_FERTILIZER_SAVE_KEY = "CalendarSlotFertilizer";
		protected const string CALENDAR_SLOT_CONSUMABLES_SAVE_KEY = "CalendarSlotConsumables";
		/// <summary>
		/// Joins list fields into one saved string; a name that itself contains this separator
		/// would be read back as two entries.
		/// </summary>
		protected const string CALENDAR_SLOT_OBJECT_NAMES_SEPARATOR = "--";

		protected int m_SlotIndex;
		protected bool m_IsDiscovered;
		protected bool m_BasicItemsClaimed;
		protected bool m_VIPItemsClaimed;

		/// <summary>
		/// Null until assigned from outside or created by LoadObjectNames; the claim methods
		/// dereference it without a null check.
		/// </summary>
		protected DailyGiftProgressionHelper.CalendarSlotWinnableObjects m_CalendarSlotWinnableObjects;

		public bool IsDiscovered
		{
			get { return m_IsDiscovered; }
			// Writes through to storage at once, whereas the claimed flags change only inside the
			// claim methods.
			set { 
				m_IsDiscovered = value;
				SaveManager.Instance.Save(CALENDAR_SLOT_IS_DISCOVERED_SAVE_KEY + m_SlotIndex.ToString(), value);
			}
		}

		public bool BasicItemsClaimed
		{
			get { return m_BasicItemsClaimed; }
		}

		public bool VIPItemsClaimed
		{
			get { return m_VIPItemsClaimed; }
		}

		public DailyGiftProgressionHelper.CalendarSlotWinnableObjects CalendarSlotWinnableObjects
		{
			set { m_CalendarSlotWinnableObjects = value; }
			get { return m_CalendarSlotWinnableObjects; }
		}

		public bool ShouldShow
		{
			// A slot stays visible until it is discovered and its basic items are claimed, and for
			// a VIP user also until its VIP items are claimed; e.g. discovered, basic claimed and
			// VIP unclaimed shows only for a VIP user.
			get { return !m_IsDiscovered || !m_BasicItemsClaimed || (!m_VIPItemsClaimed && BDHHelper.IsUserVIP()); }
		}

		/// <summary>
		/// Flags always load, defaulting to false when absent; object names load only for a started
		/// calendar, so otherwise the slot keeps whatever winnable objects it holds in memory.
		/// </summary>
		public void Init(int slotIndex, bool isCurrentCalendarStarted)
		{
			m_SlotIndex = slotIndex;
			m_IsDiscovered = SaveManager.Instance.Load(CALENDAR_SLOT_IS_DISCOVERED_SAVE_KEY + m_SlotIndex.ToString(), false);
			m_BasicItemsClaimed = SaveManager.Instance.Load(CALENDAR_SLOT_BASIC_ITEMS_CLAIMED_SAVE_KEY + m_SlotIndex.ToString(), false);
			m_VIPItemsClaimed = SaveManager.Instance.Load(CALENDAR_SLOT_VIP_ITEMS_CLAIMED_SAVE_KEY + m_SlotIndex.ToString(), false);

			if (isCurrentCalendarStarted)
			{
				LoadObjectNames();
			}
		}

		/// <summary>
		/// Clears both memory and storage, writing empty strings to the name keys so a later
		/// LoadObjectNames treats them as absent.
		/// </summary>
		public void ResetCalendarSlotSavedInfo()
		{
			m_IsDiscovered = false;
			m_BasicItemsClaimed = false;
			m_VIPItemsClaimed = false;

			SaveManager.Instance.Save(CALENDAR_SLOT_IS_DISCOVERED_SAVE_KEY + m_SlotIndex.ToString(), false);
			SaveManager.Instance.Save(CALENDAR_SLOT_BASIC_ITEMS_CLAIMED_SAVE_KEY + m_SlotIndex.ToString(), false);
			SaveManager.Instance.Save(CALENDAR_SLOT_VIP_ITEMS_CLAIMED_SAVE_KEY + m_SlotIndex.ToString(), false);
			SaveManager.Instance.Save(CALENDAR_SLOT_ANIMAL_OUTFIT_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			SaveManager.Instance.Save(CALENDAR_SLOT_EXCLUSIVE_OBJECT_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			SaveManager.Instance.Save(CALENDAR_SLOT_BASIC_SEED_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			SaveManager.Instance.Save(CALENDAR_SLOT_VIP_SEED_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			SaveManager.Instance.Save(CALENDAR_SLOT_FERTILIZER_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			SaveManager.Instance.Save(CALENDAR_SLOT_CONSUMABLES_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);

			if (m_CalendarSlotWinnableObjects != null)
				m_CalendarSlotWinnableObjects.Reset();
		}

		/// <summary>
		/// Clears in-memory state only; the saved keys keep their values and come back on the next
		/// Init.
		/// </summary>
		public void Reset()
		{
			m_IsDiscovered = false;
			m_BasicItemsClaimed = false;
			m_VIPItemsClaimed = false;

			if(m_CalendarSlotWinnableObjects != null)
				m_CalendarSlotWinnableObjects.Reset();
		}

		/// <summary>
		/// Null or empty fields are skipped, so the previously saved value for that key stays in
		/// storage; an empty list is still written, as an empty string.
		/// </summary>
		public void SaveObjectNames()
		{
			if (m_CalendarSlotWinnableObjects == null) return;

			if (m_CalendarSlotWinnableObjects.m_AnimalOutfitObjectNames != null)
			{
				SaveManager.Instance.Save(CALENDAR_SLOT_ANIMAL_OUTFIT_SAVE_KEY + m_SlotIndex.ToString(), MergeString(m_CalendarSlotWinnableObjects.m_AnimalOutfitObjectNames));
			}
			if (!string.IsNullOrEmpty(m_CalendarSlotWinnableObjects.m_ExclusiveObject))
			{
				SaveManager.Instance.Save(CALENDAR_SLOT_EXCLUSIVE_OBJECT_SAVE_KEY + m_SlotIndex.ToString(), m_CalendarSlotWinnableObjects.m_ExclusiveObject);
			}
			if (!string.IsNullOrEmpty(m_CalendarSlotWinnableObjects.m_BasicSeedName))
			{
				SaveManager.Instance.Save(CALENDAR_SLOT_BASIC_SEED_SAVE_KEY + m_SlotIndex.ToString(), m_CalendarSlotWinnableObjects.m_BasicSeedName);
			}
			if (m_CalendarSlotWinnableObjects.m_VIPSeedNames != null)
			{
				SaveManager.Instance.Save(CALENDAR_SLOT_VIP_SEED_SAVE_KEY + m_SlotIndex.ToString(), MergeString(m_CalendarSlotWinnableObjects.m_VIPSeedNames));
			}
			if (!string.IsNullOrEmpty(m_CalendarSlotWinnableObjects.m_Fertilizer))
			{
				SaveManager.Instance.Save(CALENDAR_SLOT_FERTILIZER_SAVE_KEY + m_SlotIndex.ToString(), m_CalendarSlotWinnableObjects.m_Fertilizer);
			}
			if (m_CalendarSlotWinnableObjects.m_ConsumableNames != null)
			{
				SaveManager.Instance.Save(CALENDAR_SLOT_CONSUMABLES_SAVE_KEY + m_SlotIndex.ToString(), MergeString(m_CalendarSlotWinnableObjects.m_ConsumableNames));
			}
		}

		public void GainUnclaimedBasicItems()
		{
			// An already-claimed slot grants nothing but still notifies the manager below.
			if(!m_BasicItemsClaimed)
			{
				if (!string.IsNullOrEmpty(m_CalendarSlotWinnableObjects.m_BasicSeedName))
				{
					GameEnums.ePlantType plant;
					GameEnums.ePlantCategory category;
					// a basic slotItem is either a free seed (not a tree) or a free tree
					bool isATreeSeed = GameConstants.Garden.SEED_BAG_ID_TO_PLANT_TYPE.TryGetValue(m_CalendarSlotWinnableObjects.m_BasicSeedName, out plant)
						&& GameConstants.Garden.PLANT_TYPE_TO_CATEGORY.TryGetValue(plant, out category) && category == GameEnums.ePlantCategory.TREES;
					// Tree seeds use a separate count; a seed name or plant type missing from
					// either lookup table is treated as a non-tree seed.
					int count = isATreeSeed ? GameConstants.DailyGift.DAILY_GIFT_BASIC_SEEDS_COUNT_TREE : GameConstants.DailyGift.DAILY_GIFT_BASIC_SEEDS_COUNT;

					GainWinnableObject(m_CalendarSlotWinnableObjects.m_BasicSeedName, count);

					// Reports the total seed count after the grant.
					LandanoTelemetry.SetUserProperty("SeedsInventoryNonVIP", ApplicationServices.Instance.WinnableObjectManagerService.GetTotalSeedCount().ToString());
					LandanoTelemetry.UpdateUserProperties();
				}
				m_BasicItemsClaimed = true;
				SaveManager.Instance.Save(CALENDAR_SLOT_BASIC_ITEMS_CLAIMED_SAVE_KEY + m_SlotIndex.ToString(), true);
			}
			// Runs on every path, so the manager's gift time and heart seed limit update even when
			// nothing new was granted.
			DailyGiftManager.OnDailyGiftShown();
		}

		public void GainUnclaimedVIPItems()
		{
			// Claiming VIP items also marks the basic tier claimed without granting the basic
			// seed, so a later GainUnclaimedBasicItems grants nothing.
			m_BasicItemsClaimed = true;
			SaveManager.Instance.Save(CALENDAR_SLOT_BASIC_ITEMS_CLAIMED_SAVE_KEY + m_SlotIndex.ToString(), true);
				
			if(!m_VIPItemsClaimed)
			{
				if (m_CalendarSlotWinnableObjects.m_AnimalOutfitObjectNames != null)
				{
					// Outfit pieces and the exclusive object are granted once each; fertilizer,
					// VIP seeds and consumables use their per-item counts from
					// GameConstants.DailyGift.
					for (int i = 0; i < m_CalendarSlotWinnableObjects.m_AnimalOutfitObjectNames.Count; i++)
					{
						GainWinnableObject(m_CalendarSlotWinnableObjects.m_AnimalOutfitObjectNames[i]);
					}
				}
				if (!string.IsNullOrEmpty(m_CalendarSlotWinnableObjects.m_ExclusiveObject))
				{
					GainWinnableObject(m_CalendarSlotWinnableObjects.m_ExclusiveObject);
				}
				if (!string.IsNullOrEmpty(m_CalendarSlotWinnableObjects.m_Fertilizer))
				{
					GainWinnableObject(m_CalendarSlotWinnableObjects.m_Fertilizer, GameConstants.DailyGift.DAILY_GIFT_FERTILIZER_COUNT);
				}
				if (m_CalendarSlotWinnableObjects.m_VIPSeedNames != null)
				{
					for (int i = 0; i < m_CalendarSlotWinnableObjects.m_VIPSeedNames.Count; i++)
					{
						GainWinnableObject(m_CalendarSlotWinnableObjects.m_VIPSeedNames[i], GameConstants.DailyGift.DAILY_GIFT_VIP_SEEDS_COUNT);
					}
					LandanoTelemetry.SetUserProperty("SeedsInventoryVIP", ApplicationServices.Instance.WinnableObjectManagerService.GetTotalSeedCount().ToString());
					LandanoTelemetry.UpdateUserProperties();
				}
				if (m_CalendarSlotWinnableObjects.m_ConsumableNames != null)
				{
					for (int i = 0; i < m_CalendarSlotWinnableObjects.m_ConsumableNames.Count; i++)
					{
						GainWinnableObject(m_CalendarSlotWinnableObjects.m_ConsumableNames[i], GameConstants.DailyGift.DAILY_GIFT_CONSUMMABLES_COUNT);
					}
				}
				m_VIPItemsClaimed = true;
				SaveManager.Instance.Save(CALENDAR_SLOT_VIP_ITEMS_CLAIMED_SAVE_KEY + m_SlotIndex.ToString(), true);
			}
			DailyGiftManager.OnDailyGiftShown();
		}

		/// <summary>
		/// Picks one name in priority order: the full outfit visual mapped from the first outfit
		/// piece, then the exclusive object, then the first VIP seed; the basic seed is never
		/// returned, and null means none apply.
		/// </summary>
		public string GetBestItemName()
		{
			if (CalendarSlotWinnableObjects == null)
			{
				return null;
			}
			List<string> animalOutfitObjectNames = CalendarSlotWinnableObjects.m_AnimalOutfitObjectNames;
			// Falls through to the exclusive object when the first piece has no full outfit
			// mapping, even if outfit pieces exist.
			if (animalOutfitObjectNames != null && animalOutfitObjectNames.Count > 0 && GameConstants.Clothing.ANIMAL_OUTFIT_PIECE_TO_FULL_OUTFIT_VISUAL.ContainsKey(animalOutfitObjectNames[0]))
			{
				return GameConstants.Clothing.ANIMAL_OUTFIT_PIECE_TO_FULL_OUTFIT_VISUAL[animalOutfitObjectNames[0]];
			}
			string exclusiveObjectName = CalendarSlotWinnableObjects.m_ExclusiveObject;
			if (!string.IsNullOrEmpty(exclusiveObjectName))
			{
				return exclusiveObjectName;
			}
			List<string> vipSeedNames = CalendarSlotWinnableObjects.m_VIPSeedNames;
			if (vipSeedNames != null && vipSeedNames.Count > 0)
			{
				return vipSeedNames[0];
			}
			return null;
		}

		protected void LoadObjectNames()
		{
			// Creates the holder when missing, then overwrites only fields whose saved string is
			// non-empty; the other fields keep what they held.
			if (m_CalendarSlotWinnableObjects == null) m_CalendarSlotWinnableObjects = new DailyGiftProgressionHelper.CalendarSlotWinnableObjects();

			string objectsString = SaveManager.Instance.Load(CALENDAR_SLOT_ANIMAL_OUTFIT_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			if (!string.IsNullOrEmpty(objectsString)) m_CalendarSlotWinnableObjects.m_AnimalOutfitObjectNames = SplitString(objectsString);
			
			objectsString = SaveManager.Instance.Load(CALENDAR_SLOT_EXCLUSIVE_OBJECT_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			if (!string.IsNullOrEmpty(objectsString)) m_CalendarSlotWinnableObjects.m_ExclusiveObject = objectsString;
			
			objectsString = SaveManager.Instance.Load(CALENDAR_SLOT_BASIC_SEED_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			if (!string.IsNullOrEmpty(objectsString)) m_CalendarSlotWinnableObjects.m_BasicSeedName = objectsString;
			
			objectsString = SaveManager.Instance.Load(CALENDAR_SLOT_VIP_SEED_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			if (!string.IsNullOrEmpty(objectsString)) m_CalendarSlotWinnableObjects.m_VIPSeedNames = SplitString(objectsString);
			
			objectsString = SaveManager.Instance.Load(CALENDAR_SLOT_FERTILIZER_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			if (!string.IsNullOrEmpty(objectsString)) m_CalendarSlotWinnableObjects.m_Fertilizer = objectsString;
			
			objectsString = SaveManager.Instance.Load(CALENDAR_SLOT_CONSUMABLES_SAVE_KEY + m_SlotIndex.ToString(), string.Empty);
			if (!string.IsNullOrEmpty(objectsString)) m_CalendarSlotWinnableObjects.m_ConsumableNames = SplitString(objectsString);
		}

		protected List<string> SplitString(string fullString)
		{
			if (!string.IsNullOrEmpty(fullString))
			{
				// StringSplitOptions.None keeps empty entries, e.g. "a----b" gives ["a", "", "b"].
				string[] itemsKeys = fullString.Split(new string[] { CALENDAR_SLOT_OBJECT_NAMES_SEPARATOR }, System.StringSplitOptions.None);
				return new List<string>(itemsKeys);
			}
			return null;
		}

		protected string MergeString(List<string> separatedStrings)
		{
			// Inverse of SplitString: ["a", "b"] becomes "a--b"; null or an empty list gives an
			// empty string, which reloads as a null list.
			string mergedString = string.Empty;
			if (separatedStrings != null)
			{
				for (int i = 0; i < separatedStrings.Count; i++)
				{
					mergedString += separatedStrings[i];
					if (i < separatedStrings.Count - 1) mergedString += CALENDAR_SLOT_OBJECT_NAMES_SEPARATOR;
				}
			}
			return mergedString;
		}

		protected void GainWinnableObject(string objectName, int count = 1)
		{
			// Names the service does not know are skipped without error.
			WinnableObject overheadFountain = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(objectName);
			if (overheadFountain != null)
			{
				ApplicationServices.Instance.WinnableObjectManagerService.GainWinnableObject(overheadFountain, count);
			}
		}
	}


	protected const string CALENDAR_STARTED_SAVE_KEY = "CalendarStarted";
	protected const string CALENDAR_DAY_INDEX_SAVE_KEY = "CalendarDayIndex";

	/// <summary>
	/// Mirrors the saved started flag; Init passes it to each slot to decide whether object names
	/// are loaded.
	/// </summary>
	protected bool m_CurrentCalendarStarted;
	protected int m_CurrentCalendarDayIndex;
	/// <summary>
	/// Capacity is preset to the day count; Init fills the list, and later Init calls reuse the
	/// same slot objects.
	/// </summary>
	protected List<DailyGiftCalendarSlotSaveManager> m_DailyGiftCalendarSlotSaveManagers = new List<DailyGiftCalendarSlotSaveManager>(GameConstants.DailyGift.DAILY_GIFT_DAYS_COUNT);

	public bool IsCurrentCalendarStarted
	{
		get { return m_CurrentCalendarStarted; }
		set { 
			m_CurrentCalendarStarted = value;
			SaveManager.Instance.Save(CALENDAR_STARTED_SAVE_KEY, value);
		}
	}

	public List<DailyGiftCalendarSlotSaveManager> DailyGiftCalendarSlotSaveManagers
	{
		get { return m_DailyGiftCalendarSlotSaveManagers; }
	}

	public int CurrentCalendarDayIndex
	{
		get { return m_CurrentCalendarDayIndex; }
		set { 
			// Wraps to day 0: setting DAYS_COUNT or more stores 0, while negative values pass
			// through unchanged.
			if (value >= GameConstants.DailyGift.DAILY_GIFT_DAYS_COUNT) value = 0;
			m_CurrentCalendarDayIndex = value;
			SaveManager.Instance.Save(CALENDAR_DAY_INDEX_SAVE_KEY, value);
		}
	}

	public void Init()
	{
		m_CurrentCalendarStarted = SaveManager.Instance.Load(CALENDAR_STARTED_SAVE_KEY, false);
		m_CurrentCalendarDayIndex = SaveManager.Instance.Load(CALENDAR_DAY_INDEX_SAVE_KEY, 0);
		// Adds slots only where missing, then reloads every slot, so repeated Init calls refresh
		// state without duplicating slots.
		for (int i = 0; i < GameConstants.DailyGift.DAILY_GIFT_DAYS_COUNT; i++)
		{
			if (m_DailyGiftCalendarSlotSaveManagers.Count <= i)
			{
				m_DailyGiftCalendarSlotSaveManagers.Add(new DailyGiftCalendarSlotSaveManager());
			}
			m_DailyGiftCalendarSlotSaveManagers[i].Init(i, m_CurrentCalendarStarted);
		}
	}

	public bool ContainsGiftsReadyToBeClaimed()
	{
		// In calendar mode any discovered slot awaiting its tier's claim counts; otherwise only
		// the current day index is checked.
		if (DailyGiftManager.UseCalendar)
		{
			for (int i = 0; i < m_DailyGiftCalendarSlotSaveManagers.Count; ++i)
			{
				if (IsCalendarSlotReadyToBeClaimed(i))
					return true;
			}
		}
		else if (IsCalendarSlotReadyToBeClaimed(m_CurrentCalendarDayIndex))
			return true;

		return false;
	}

	public bool AreAllSlotsClaimed()
	{
		// Calendar mode needs every slot claimed; otherwise the current day must be claimed and
		// the index must be at least 8.
		if(DailyGiftManager.UseCalendar)
		{
			for (int i = 0; i < m_DailyGiftCalendarSlotSaveManagers.Count; ++i)
			{
				if (IsCalendarSlotUnclaimed(i))
					return false;
			}
		}
		//Here UseCalendar is false : the current calendar day is the last
		else if (IsCalendarSlotUnclaimed(m_CurrentCalendarDayIndex) || m_CurrentCalendarDayIndex < 8)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Scans the whole list regardless of UseCalendar; returns true for zero or one unclaimed slot
	/// and false as soon as a second is found.
	/// </summary>
	public bool AreAllSlotsClaimedButOne()
	{
		bool hasUnclaimedSlot = false;
		for (int i = 0; i < m_DailyGiftCalendarSlotSaveManagers.Count; ++i)
		{
			if (IsCalendarSlotUnclaimed(i))
			{
				if (!hasUnclaimedSlot)
					hasUnclaimedSlot = true;
				else
					return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Unlike ShouldShow, a VIP user's slot counts as claimed once its VIP items are, ignoring the
	/// basic flag, and a non-VIP user's once its basic items are.
	/// </summary>
	public bool IsCalendarSlotUnclaimed(int index)
	{
		bool isVip = BDHHelper.IsUserVIP();
		return !m_DailyGiftCalendarSlotSaveManagers[index].IsDiscovered ||
			(!isVip && !m_DailyGiftCalendarSlotSaveManagers[index].BasicItemsClaimed) ||
			(isVip && !m_DailyGiftCalendarSlotSaveManagers[index].VIPItemsClaimed);
	}

	public void ResetCalendarSlotsSavedInfo()
	{
		// Sets the field and saves directly; the day index goes through its property so its saved
		// value is written too.
		m_CurrentCalendarStarted = false;
		SaveManager.Instance.Save(CALENDAR_STARTED_SAVE_KEY, false);
		CurrentCalendarDayIndex = 0;
		for (int i = 0; i < m_DailyGiftCalendarSlotSaveManagers.Count; ++i)
		{
			m_DailyGiftCalendarSlotSaveManagers[i].ResetCalendarSlotSavedInfo();
		}
	}

	public void Reset()
	{
		for (int i = 0; i < m_DailyGiftCalendarSlotSaveManagers.Count; ++i)
		{
			m_DailyGiftCalendarSlotSaveManagers[i].Reset();
		}
	}

	/// <summary>
	/// Leaves the first slot unclaimed for the user's tier and discovers and claims every later
	/// unclaimed one; with slots 2, 4 and 5 unclaimed, slot 2 stays open and slots 4 and 5 are
	/// granted, each claim notifying the manager.
	/// </summary>
	public void DebugLastDay()
	{
		bool lastAlreadyFoundItem = false;
		bool isVip = BDHHelper.IsUserVIP();
		for (int i = 0; i < m_DailyGiftCalendarSlotSaveManagers.Count; ++i)
		{
			if (isVip)
			{
				if (!m_DailyGiftCalendarSlotSaveManagers[i].VIPItemsClaimed)
				{
					if (!lastAlreadyFoundItem)
						lastAlreadyFoundItem = true;
					else
					{
						m_DailyGiftCalendarSlotSaveManagers[i].IsDiscovered = true;
						m_DailyGiftCalendarSlotSaveManagers[i].GainUnclaimedVIPItems();
					}
				}
			}
			else
			{
				if (!m_DailyGiftCalendarSlotSaveManagers[i].BasicItemsClaimed)
				{
					if (!lastAlreadyFoundItem)
						lastAlreadyFoundItem = true;
					else
					{
						m_DailyGiftCalendarSlotSaveManagers[i].IsDiscovered = true;
						m_DailyGiftCalendarSlotSaveManagers[i].GainUnclaimedBasicItems();
					}
				}
			}
		}
	}

	/// <summary>
	/// Slots without a winnable object holder write nothing.
	/// </summary>
	public void SaveContents()
	{
		for (int i = 0; i < m_DailyGiftCalendarSlotSaveManagers.Count; ++i)
		{
			m_DailyGiftCalendarSlotSaveManagers[i].SaveObjectNames();
		}
	}

	public DailyGiftCalendarSlotSaveManager GetDailyGiftCalendarSlotSaveManager(int index)
	{
		// Returns null for an index at or past the slot count.
		if (m_DailyGiftCalendarSlotSaveManagers.Count > index)
		{
			return m_DailyGiftCalendarSlotSaveManagers[index];
		}
		return null;
	}

	protected bool IsCalendarSlotReadyToBeClaimed(int index)
	{
		bool isVip = BDHHelper.IsUserVIP();
		// Ready means discovered but not yet claimed for the user's current tier.
		return m_DailyGiftCalendarSlotSaveManagers[index].IsDiscovered && 
			((!isVip && !m_DailyGiftCalendarSlotSaveManagers[index].BasicItemsClaimed) ||
			(isVip && !m_DailyGiftCalendarSlotSaveManagers[index].VIPItemsClaimed));
	}
}
