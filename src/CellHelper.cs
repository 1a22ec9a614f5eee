/*
 * Keeps a static pool of Cell objects sized by the GRID_SPACE_UNIT feature tier, plus 50
 * placeholder cells. Init creates the empty pool list and the placeholders. RePopulateCellPool
 * fills or resets the pool up to the tier size, GetAvailableCell hands cells out through a shared
 * cursor, and ResetCellPool rewinds that cursor and frees unlocked cells. Init must run first,
 * since GetAvailableCell and ResetCellPool read s_CellPool without a null check.
 */
using System;
using System.Collections.Generic;

public static class CellHelper
{
	private const int LOW_END_CELL_POOL_CAPACITY = 35000;

	private const int MID_END_CELL_POOL_CAPACITY = 115000;

	private const int HIGH_END_CELL_POOL_CAPACITY = 150000;

	private const int PLACEHOLDER_CELL_LIST_COUNT = 50;

	private const int NEW_CELLS_TO_CREATE_ON_POOL_FULL = 500;

	/// <summary>
	/// Statuses missing from this map fall back to LOW_END_CELL_POOL_CAPACITY in GetCellPoolSize.
	/// </summary>
	private static readonly Dictionary<BDHTierSystemService.eFeatureStatus, int> CELL_POOL_CAPACITY_TIERS = new Dictionary<BDHTierSystemService.eFeatureStatus, int>
	{
		{
			BDHTierSystemService.eFeatureStatus.UNDEFINED,
			LOW_END_CELL_POOL_CAPACITY
		},
		{
			BDHTierSystemService.eFeatureStatus.LOW,
			LOW_END_CELL_POOL_CAPACITY
		},
		{
			BDHTierSystemService.eFeatureStatus.MID,
			MID_END_CELL_POOL_CAPACITY
		},
		{
			BDHTierSystemService.eFeatureStatus.HIGH,
			HIGH_END_CELL_POOL_CAPACITY
		},
		{
			BDHTierSystemService.eFeatureStatus.DISABLED,
			LOW_END_CELL_POOL_CAPACITY
		}
	};

	private static List<Cell> s_CellPool;

	private static int s_NextAvailableCellIndex = 0;

	private static List<Cell> s_PlaceholderCellList;

	private static bool m_HasInit = false;

	public static List<Cell> PlaceholderCellList
	{
		get
		{
			if (!m_HasInit)
			{
				Init();
			}
			return s_PlaceholderCellList;
		}
	}

	public static void Init()
	{
		if (!m_HasInit)
		{
			m_HasInit = true;
			if (s_CellPool == null)
			{
				// Only reserves capacity; the pool holds no cells until PopulateCellPool runs.
				s_CellPool = new List<Cell>(GetCellPoolSize());
			}
			if (s_PlaceholderCellList == null)
			{
				s_PlaceholderCellList = new List<Cell>(PLACEHOLDER_CELL_LIST_COUNT);
				for (int i = 0; i < PLACEHOLDER_CELL_LIST_COUNT; i++)
				{
					s_PlaceholderCellList.Add(new Cell());
				}
			}
		}
	}

	public static void RePopulateCellPool()
	{
		PopulateCellPool();
	}

	public static void ResetCellPool()
	{
		s_NextAvailableCellIndex = 0;
		// Indexes up to the current tier size, so the pool must already hold at least that many
		// cells, as PopulateCellPool ensures.
		int cellPoolSize = GetCellPoolSize();
		for (int i = 0; i < cellPoolSize; i++)
		{
			// Reset-locked cells keep their state and are also skipped by GetAvailableCell.
			if (!s_CellPool[i].IsResetLocked)
			{
				s_CellPool[i].SetAvailability(true);
				s_CellPool[i].ResetCell();
			}
		}
	}

	public static Cell GetAvailableCell()
	{
		Cell cell = null;
		bool foundAvailableCell = false;
		if (s_NextAvailableCellIndex < s_CellPool.Count)
		{
			// Example: Count 3, cursor 1, cells 1 and 2 locked: both are skipped and the cursor
			// reaches 3. The code below then appends 500 cells and returns index 3 if it isn't
			// locked.
			while (!foundAvailableCell && s_NextAvailableCellIndex < s_CellPool.Count)
			{
				cell = s_CellPool[s_NextAvailableCellIndex];
				s_NextAvailableCellIndex++;
				foundAvailableCell = !cell.IsResetLocked;
			}
		}
		if (foundAvailableCell && cell != null)
		{
			return cell;
		}
		s_NextAvailableCellIndex = s_CellPool.Count;
		AppendEmptyCellsToCellPool(NEW_CELLS_TO_CREATE_ON_POOL_FULL);
		cell = s_CellPool[s_NextAvailableCellIndex];
		if (cell != null && !cell.IsResetLocked)
		{
			return cell;
		}
		cell = new Cell();
		s_CellPool.Add(cell);
		s_NextAvailableCellIndex = s_CellPool.Count - 1;
		return cell;
	}

	private static int GetCellPoolSize()
	{
		BDHTierSystemService.eFeatureStatus status = BDHTierSystemService.eFeatureStatus.HIGH;
		if (!ApplicationServices.IsInstanceNull)
		{
			status = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.GRID_SPACE_UNIT);
		}
		int cellPoolSize = LOW_END_CELL_POOL_CAPACITY;
		if (CELL_POOL_CAPACITY_TIERS.ContainsKey(status))
		{
			cellPoolSize = CELL_POOL_CAPACITY_TIERS[status];
		}
		return cellPoolSize;
	}

	private static void PopulateCellPool()
	{
		int count = s_CellPool.Count;
		int cellPoolSize = GetCellPoolSize();
		for (int i = 0; i < cellPoolSize; i++)
		{
			// Existing cells that were never initialized are left untouched, initialized ones are
			// reset, and indices past the current count get a new reset cell. Example: 10 cells
			// and a 35000 size reset the initialized ones among the first 10 and add 34990.
			if (count > i && !s_CellPool[i].IsCellInitialized)
			{
				continue;
			}
			if (count > i)
			{
				s_CellPool[i].ResetCell(true);
				continue;
			}
			Cell cell = new Cell();
			cell.ResetCell(true);
			s_CellPool.Add(cell);
		}
		s_NextAvailableCellIndex = 0;
	}

	private static void AppendEmptyCellsToCellPool(int amount)
	{
		if (s_CellPool != null)
		{
			for (int i = 0; i < amount; i++)
			{
				Cell item = new Cell();
				s_CellPool.Add(item);
			}
		}
	}
}
