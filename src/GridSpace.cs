/*
 * Holds a 3D grid of cells for one interactive object and places other grid spaces onto it. Init
 * copies the cells into a flat list, indexes them by coordinates in m_OrganizedCells, finds the
 * middle cell and picks a small sample of cells for fit tests, so it must run before any lookup.
 * TryToFitGridSpace uses breadth-first search from the cell closest to the other space's centre
 * until the other space's sampled cells land on free cells that pass the height check.
 * SetAttachGridSpaceAtCell then marks the matching cells as filled, or frees them. Instances are
 * pooled: ReturnToPool marks one as available, and Init claims it again.
 */
using System.Collections.Generic;

using UnityEngine;

using TelraTia.Extensions;

[System.Serializable]
public class GridSpace
{
	/// <summary>
	/// Starting capacity for the cell list and the deletion buffer.
	/// </summary>
	protected const int INITIAL_CELL_COUNT = 36;

	/// <summary>
	/// Upper limit on how many cells the diagonal walks in AddCellsToFitSeachList may collect.
	/// </summary>
	protected const int MAX_SEARCHED_CELLS = 50;

	protected const float MAX_GRID_SPACE_SEARCH_RANGE = 75.0f;
	protected const float MIN_GRID_SPACE_SEARCH_RANGE = 35.0f;

	#region Variables
	/// <summary>
	/// True for instances built by the parameterless constructor, which pooling creates before any
	/// Init.
	/// </summary>
	protected bool m_IsFromPool;
	protected bool m_IsAvailable;

	/// <summary>
	/// Object whose cells this grid describes; also used to tag cells that another space's object
	/// fills.
	/// </summary>
	protected InteractiveObject m_InteractiveObject;
	protected Transform m_AnchorTransform;
	/// <summary>
	/// Cell at the truncated half of each dimension, which serves as the anchor when another space
	/// is mapped onto this one.
	/// </summary>
	protected Cell m_CenterCell;
	/// <summary>
	/// Grid dimensions, truncated from the float size given to Init.
	/// </summary>
	protected int m_SizeX;
	protected int m_SizeY;
	protected int m_SizeZ;

	/// <summary>
	/// Coordinates of m_CenterCell, kept as a Vector3 so that world-space offsets can be added to
	/// them in FindClosestCellToPoint.
	/// </summary>
	protected Vector3 m_CenterCellCoordinates = Vector3.zero;

	protected Color m_GizmoContourColor;
	protected Color m_GizmoEmptyFillingColor;
	protected Color m_GizmoFilledFillingColor;
	protected Color m_GizmoCenterCellFillingColor;

	protected List<Cell> m_Cells;
	/// <summary>
	/// Indexed as [x, y, z] by each cell's own coordinates; slots with no cell stay null.
	/// </summary>
	protected Cell[,,] m_OrganizedCells;

	/// <summary>
	/// Sample of this space's own cells (diagonals and face centres) that another grid checks in
	/// CanGridSpaceFitAtCell instead of checking every cell.
	/// </summary>
	protected List<Cell> m_FitSearchCells;
	/// <summary>
	/// Mirrors m_FitSearchCells so that a cell already in the sample is not added twice.
	/// </summary>
	protected HashSet<Cell> m_FitSearchHashSet;

	/// <summary>
	/// Reusable buffer for DeleteCellsWithGridSpace, cleared at the start of each call.
	/// </summary>
	protected List<Cell> m_CellsToBeDeleted;
	#endregion

	#region Properties
	public bool IsFromPool { get { return m_IsFromPool; } }
	public bool IsAvailable { get { return m_IsAvailable; } }

	public InteractiveObject InteractiveObject { get { return m_InteractiveObject; } }
	public Cell CenterCell { get { return m_CenterCell; } }
	public List<Cell> Cells { get { return m_Cells; } }
	#endregion

	#region Construction & Destruction
	/// <summary>
	/// Creates an empty pooled instance with lists already allocated; Init must run before the grid
	/// is usable.
	/// </summary>
	public GridSpace()
	{
		m_IsFromPool = true;
		m_IsAvailable = true;
		m_InteractiveObject = null;
		m_AnchorTransform = null;
		m_Cells = new List<Cell>(INITIAL_CELL_COUNT);
		m_FitSearchCells = new List<Cell>(MAX_SEARCHED_CELLS);
		m_FitSearchHashSet = new HashSet<Cell>(CellHelper.PlaceholderCellList);
		m_CellsToBeDeleted = new List<Cell>(INITIAL_CELL_COUNT);
	}

	/// <summary>
	/// Builds a non-pooled grid (m_IsFromPool stays false) and initializes it at once.
	/// </summary>
	public GridSpace(InteractiveObject interactiveObject, List<Cell> cells, Vector3 size, Transform anchorTransform = null)
	{
		m_Cells = new List<Cell>(cells.Count + 5);
		m_FitSearchCells = new List<Cell>(MAX_SEARCHED_CELLS);
		m_FitSearchHashSet = new HashSet<Cell>(CellHelper.PlaceholderCellList);
		m_CellsToBeDeleted = new List<Cell>();

		Init(interactiveObject, cells, size, anchorTransform);
	}

	/// <summary>
	/// The order matters: the organized array must be built before the centre cell lookup and
	/// before GenerateFitSearchCells, since both read it. A null anchorTransform falls back to the
	/// interactive object's transform, so interactiveObject must not be null. Example: size (3, 1,
	/// 4) gives centre coordinates (1, 0, 2).
	/// </summary>
	public void Init(InteractiveObject interactiveObject, List<Cell> cells, Vector3 size, Transform anchorTransform = null)
	{
		m_IsAvailable = false;
		m_InteractiveObject = interactiveObject;
		m_AnchorTransform = anchorTransform != null ? anchorTransform : m_InteractiveObject.transform;

		m_SizeX = (int)size.x;
		m_SizeY = (int)size.y;
		m_SizeZ = (int)size.z;

		m_Cells.Clear();
		m_Cells.AddRange(cells);

		InitializeOrganizedCells();

		m_CenterCellCoordinates = new Vector3((int)(size.x * 0.5f), (int)(size.y * 0.5f), (int)(size.z * 0.5f));
		m_CenterCell = FindCellWithCoordinates(m_CenterCellCoordinates);

		GenerateFitSearchCells();
	}

	/// <summary>
	/// Keeps the cells and the arrays so a later Init can reuse their capacity; only the object
	/// references are dropped.
	/// </summary>
	public void ReturnToPool()
	{
		m_IsAvailable = true;
		m_InteractiveObject = null;
		m_AnchorTransform = null;
	}

	~GridSpace()
	{
	}

	/// <summary>
	/// Unlocks and resets every cell before the lists are cleared, because the cells are reachable
	/// only through m_Cells.
	/// </summary>
	public void CleanUp()
	{
		SetResetLockedStatus(false);

		if (m_Cells != null)
		{
			for (int i = 0; i < m_Cells.Count; ++i)
			{
				if (m_Cells[i] != null)
				{
					m_Cells[i].ResetCell();
				}
			}
		}

		m_InteractiveObject = null;
		m_AnchorTransform = null;
		m_CenterCell = null;

		if (m_Cells != null)
		{
			m_Cells.Clear();
		}

		if (m_OrganizedCells != null)
		{
			System.Array.Clear(m_OrganizedCells, 0, m_OrganizedCells.Length);
		}

		if (m_FitSearchCells != null)
		{
			m_FitSearchCells.Clear();
		}

		if (m_FitSearchHashSet != null)
		{
			m_FitSearchHashSet.Clear();
		}

		if (m_CellsToBeDeleted != null)
		{
			m_CellsToBeDeleted.Clear();
		}
	}
	#endregion

	#region API
	/// <summary>
	/// Returns null for coordinates outside the grid. The lower bound of -0.5 lets values just
	/// below zero reach rounding, and each axis is then rounded with the FastRoundToInt extension
	/// before the bounds test.
	/// </summary>
	public Cell FindCellWithCoordinates(Vector3 coordinates)
	{
		if (coordinates.x < -0.5f || coordinates.y < -0.5f || coordinates.z < -0.5f)
		{
			return null;
		}

		int x = coordinates.x.FastRoundToInt(0.5f);
		int y = coordinates.y.FastRoundToInt(0.5f);
		int z = coordinates.z.FastRoundToInt(0.5f);

		if (m_SizeX <= x || m_SizeY <= y || m_SizeZ <= z)
		{
			return null;
		}

		return m_OrganizedCells[x, y, z];
	}

	/// <summary>
	/// Turns the world offset from the centre cell into a cell offset by dividing by the grid unit,
	/// then clamps it into the grid. Example: with a unit of 0.5, a point 1.0 along x from centre
	/// (1, 0, 2) in a grid with m_SizeX of 3 gives x = 3, which is clamped to 2. Returns null when
	/// there is no centre cell.
	/// </summary>
	public Cell FindClosestCellToPoint(Vector3 targetPosition)
	{
		Cell closestCell = null;
		if (CenterCell != null)
		{
			Vector3 centerCellCenterPosition = CenterCell.GetCenterWorldSpacePosition(true, true);
			Vector3 vectorDifference = targetPosition - centerCellCenterPosition;
			Vector3 closestCellOffset = vectorDifference / GridSpaceHelper.GetGridSpaceUnit();
			Vector3 closestCellCoordinates = m_CenterCellCoordinates + closestCellOffset;
			Vector3 validatedClosestCellCoordinates = new Vector3(Mathf.Clamp(closestCellCoordinates.x, 0, m_SizeX - 1),
																	Mathf.Clamp(closestCellCoordinates.y, 0, m_SizeY - 1),
																	Mathf.Clamp(closestCellCoordinates.z, 0, m_SizeZ - 1));
			closestCell = FindCellWithCoordinates(validatedClosestCellCoordinates);
		}

		return closestCell;
	}

	/// <summary>
	/// Returns the cell in this grid where the other space's centre should go, or null if the
	/// search finds none.
	/// </summary>
	public Cell TryToFitGridSpace(GridSpace otherGridSpace, float customMinSearchRange = MIN_GRID_SPACE_SEARCH_RANGE, float customMaxSearchRange = MAX_GRID_SPACE_SEARCH_RANGE)
	{
		if (otherGridSpace.CenterCell == null)
		{
			Debug.LogErrorFormat("[Grid Space] Cannot find the closest cell with trying to attach grid space {0} to {1}!",
				otherGridSpace.InteractiveObject.CachedName, m_InteractiveObject.CachedName);

			return null;
		}

		Cell otherClosestCell = FindClosestCellToPoint(otherGridSpace.CenterCell.GetCenterWorldSpacePosition(true, true));
		if (otherClosestCell == null)
		{
			Debug.LogErrorFormat("[Grid Space] Cannot find the closest cell with trying to attach grid space {0} to {1}!",
				otherGridSpace.InteractiveObject.CachedName, m_InteractiveObject.CachedName);

			return null;
		}

		// Tests the nearest cell first, so a direct fit returns without any search.
		if (CanGridSpaceBeUsed(otherGridSpace, otherClosestCell))
		{
			return otherClosestCell;
		}

		// Breadth-first search over the six face neighbours, so nearer cells are tried before
		// farther ones. searchedCells keeps each cell from being queued twice, which makes the
		// loop end once every reachable cell has been tried.
		Queue<Cell> queuedCells = new Queue<Cell>();
		List<Cell> searchedCells = new List<Cell>();

		searchedCells.Add(otherClosestCell);
		queuedCells.Enqueue(otherClosestCell);
		while (queuedCells.Count > 0)
		{
			Cell originCell = queuedCells.Dequeue();
			List<Cell> originCellNeighbours = GetCellNeighbours(originCell);
			for (int i = 0; i < originCellNeighbours.Count; ++i)
			{
				if (searchedCells.Contains(originCellNeighbours[i]))
				{
					continue;
				}
				if (CanGridSpaceBeUsed(otherGridSpace, originCellNeighbours[i]))
				{
					return originCellNeighbours[i];
				}
				else
				{
					queuedCells.Enqueue(originCellNeighbours[i]);
					searchedCells.Add(originCellNeighbours[i]);
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Each of the other space's cells is placed at newCenterCell plus its offset from the other
	/// space's centre, and cells that fall outside this grid are skipped. Detaching ignores
	/// newCenterCell and frees every cell tagged with the other object.
	/// </summary>
	public void SetAttachGridSpaceAtCell(GridSpace otherGridSpace, Cell newCenterCell, bool isAttaching)
	{
		if (isAttaching)
		{
			for (int i = 0; i < otherGridSpace.Cells.Count; ++i)
			{
				Vector3 newCellCoordinates = newCenterCell.Coordinates + (otherGridSpace.Cells[i].Coordinates - otherGridSpace.CenterCell.Coordinates);
				Cell cellAtIndex = FindCellWithCoordinates(newCellCoordinates);
				if (cellAtIndex != null)
				{
					cellAtIndex.SetAvailability(false, otherGridSpace.InteractiveObject);
				}
			}
		}
		else
		{
			for (int i = 0; i < m_Cells.Count; ++i)
			{
				if (m_Cells[i].FilledInteractiveObject != null && m_Cells[i].FilledInteractiveObject == otherGridSpace.InteractiveObject)
				{
					m_Cells[i].SetAvailability(true, null);
				}
			}
		}
	}

	/// <summary>
	/// Frees every cell filled by targetObject without needing its grid space.
	/// </summary>
	public void ForceDetachObject(InteractiveObject targetObject)
	{
		for (int i = 0; i < m_Cells.Count; ++i)
		{
			if (m_Cells[i].FilledInteractiveObject != null && m_Cells[i].FilledInteractiveObject == targetObject)
			{
				m_Cells[i].SetAvailability(true, null);
			}
		}
	}

	/// <summary>
	/// Maps the other space onto this grid in the same way as attaching, then removes the matching
	/// cells from m_Cells. Rebuilding the organized array leaves their slots null, so later lookups
	/// treat them as missing.
	/// </summary>
	public void DeleteCellsWithGridSpace(GridSpace otherGridSpace, Cell newCenterCell)
	{
		m_CellsToBeDeleted.Clear();

		for (int i = 0; i < otherGridSpace.Cells.Count; ++i)
		{
			Vector3 newCellCoordinates = newCenterCell.Coordinates + (otherGridSpace.Cells[i].Coordinates - otherGridSpace.CenterCell.Coordinates);
			Cell cellAtIndex = FindCellWithCoordinates(newCellCoordinates);
			if (cellAtIndex != null)
			{
				m_CellsToBeDeleted.Add(cellAtIndex);
			}
		}

		for (int i = 0; i < m_CellsToBeDeleted.Count; ++i)
		{
			m_Cells.Remove(m_CellsToBeDeleted[i]);
			InitializeOrganizedCells();
		}
	}

	/// <summary>
	/// Fails if any mapped cell is outside the grid or fails the height check. On success
	/// scaleFactor holds the smallest per-cell height scale factor, capped at 1.0 by its starting
	/// value.
	/// </summary>
	public bool GetScaleFactorForCorrespondingGridSpace(GridSpace otherGridSpace, Cell testCenterCell, out float scaleFactor)
	{
		var otherCells = otherGridSpace.Cells;
		scaleFactor = 1.0f;
		for (int i = 0; i < otherCells.Count; ++i)
		{
			Vector3 newCellCoordinates = testCenterCell.Coordinates + (otherCells[i].Coordinates - otherGridSpace.CenterCell.Coordinates);
			Cell cellAtIndex = FindCellWithCoordinates(newCellCoordinates);
			if (cellAtIndex == null || !cellAtIndex.HeightCheckOtherCell(otherCells[i], 0.75f))
			{
				return false;
			}

			if (cellAtIndex.GetOtherCellHeightScaleFactor(otherCells[i]) < scaleFactor)
			{
				scaleFactor = cellAtIndex.GetOtherCellHeightScaleFactor(otherCells[i]);
			}
		}

		return true;
	}

	public void SetResetLockedStatus(bool newStatus)
	{
		for (int i = 0; i < m_Cells.Count; ++i)
		{
			if (m_Cells[i] != null)
			{
				m_Cells[i].SetResetLockedStatus(newStatus);
			}
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Checks the bounds first, then tests only the other space's sampled cells, each for presence,
	/// availability and height against its mapped cell.
	/// </summary>
	protected bool CanGridSpaceFitAtCell(GridSpace otherGridSpace, Cell testCenterCell)
	{
		if (!CellAsCenterCellDimensionCheck(otherGridSpace, testCenterCell))
		{
			return false;
		}

		var otherSearchCells = otherGridSpace.m_FitSearchCells;
		for (int i = 0; i < otherSearchCells.Count; ++i)
		{
			Vector3 newCellCoordinates = testCenterCell.Coordinates + (otherSearchCells[i].Coordinates - otherGridSpace.CenterCell.Coordinates);
			Cell cellAtIndex = FindCellWithCoordinates(newCellCoordinates);
			if (cellAtIndex == null || !cellAtIndex.IsAvailable || !cellAtIndex.HeightCheckOtherCell(otherSearchCells[i], 0.75f))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Allocates a new array each time, so cells removed from m_Cells are left out. At most
	/// sizeX*sizeY*sizeZ cells are placed.
	/// </summary>
	protected void InitializeOrganizedCells()
	{
		m_OrganizedCells = new Cell[m_SizeX, m_SizeY, m_SizeZ];

		int totalCells = m_SizeX * m_SizeY * m_SizeZ;
		for (int i = 0; i < totalCells && i < m_Cells.Count; ++i)
		{
			Cell cell = m_Cells[i];
			m_OrganizedCells[cell.CoordinatesX, cell.CoordinatesY, cell.CoordinatesZ] = cell;
		}
	}

	/// <summary>
	/// For each axis where the other space is wider than one cell, rejects a centre whose
	/// half-extent (floor of size / 2) would go past either edge. Example: other width 3 gives a
	/// half of 1, so centre x = 0 fails because 0 - 1 &lt; 0.
	/// </summary>
	protected bool CellAsCenterCellDimensionCheck(GridSpace otherGridSpace, Cell testCenterCell)
	{
		if (otherGridSpace.m_SizeX > 1.0f)
		{
			float spaceAroundSetCellCoordinatesX = Mathf.Floor((otherGridSpace.m_SizeX) * 0.5f);
			if (testCenterCell.Coordinates.x + spaceAroundSetCellCoordinatesX > m_SizeX)
			{
				return false;
			}
			if (testCenterCell.Coordinates.x - spaceAroundSetCellCoordinatesX < 0)
			{
				return false;
			}
		}

		if (otherGridSpace.m_SizeY > 1.0f)
		{
			float spaceAroundSetCellCoordinatesY = Mathf.Floor((otherGridSpace.m_SizeY) * 0.5f);
			if (testCenterCell.Coordinates.y + spaceAroundSetCellCoordinatesY > m_SizeY)
			{
				return false;
			}
			if (testCenterCell.Coordinates.y - spaceAroundSetCellCoordinatesY < 0)
			{
				return false;
			}
		}

		if (otherGridSpace.m_SizeZ > 1.0f)
		{
			float spaceAroundSetCellCoordinatesZ = Mathf.Floor((otherGridSpace.m_SizeZ) * 0.5f);
			if (testCenterCell.Coordinates.z + spaceAroundSetCellCoordinatesZ > m_SizeZ)
			{
				return false;
			}
			if (testCenterCell.Coordinates.z - spaceAroundSetCellCoordinatesZ < 0)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Samples the main diagonal, then an opposite diagonal flipped on the first axis longer than
	/// one, then the centre of each face on the longer axes. Example 3x1x3: (0,0,0), (1,0,1),
	/// (2,0,2), then (2,0,0) and (0,0,2), then (0,0,1), (2,0,1), (1,0,0), (1,0,2), which is 9
	/// cells. Half coordinates such as 1.5 are rounded by FindCellWithCoordinates.
	/// </summary>
	protected void GenerateFitSearchCells()
	{
		m_FitSearchCells.Clear();
		m_FitSearchHashSet.Clear();

		Vector3 originIndex = Vector3.zero;
		Vector3 endIndex = new Vector3(m_SizeX - 1, m_SizeY - 1, m_SizeZ - 1);
		AddCellsToFitSeachList(originIndex, endIndex);

		if (m_SizeX > 1)
		{
			originIndex.x = m_SizeX - 1;
			endIndex.x = 0.0f;
		}
		else if (m_SizeY > 1)
		{
			originIndex.y = m_SizeY - 1;
			endIndex.y = 0.0f;
		}
		else if (m_SizeZ > 1)
		{
			originIndex.z = m_SizeZ - 1;
			endIndex.z = 0.0f;
		}
		AddCellsToFitSeachList(originIndex, endIndex);

		float halfX = (m_SizeX - 1) * 0.5f;
		float halfY = (m_SizeY - 1) * 0.5f;
		float halfZ = (m_SizeZ - 1) * 0.5f;
		if (m_SizeX > 1)
		{
			TryAddCellToFitSeachList(new Vector3(0, halfY, halfZ));
			TryAddCellToFitSeachList(new Vector3(m_SizeX - 1, halfY, halfZ));
		}
		if (m_SizeY > 1)
		{
			TryAddCellToFitSeachList(new Vector3(halfX, 0.0f, halfZ));
			TryAddCellToFitSeachList(new Vector3(halfX, m_SizeY - 1, halfZ));
		}
		if (m_SizeZ > 1)
		{
			TryAddCellToFitSeachList(new Vector3(halfX, halfY, 0.0f));
			TryAddCellToFitSeachList(new Vector3(halfX, halfY, m_SizeZ - 1));
		}
	}

	/// <summary>
	/// Steps every axis by one at a time toward endIndex, clamping axes that have already reached
	/// it, so a long axis keeps moving after a short one stops. Mathf.Sign returns 1 for zero, so
	/// the clamping is what keeps an axis whose origin and end are equal in place.
	/// </summary>
	protected void AddCellsToFitSeachList(Vector3 originIndex, Vector3 endIndex)
	{
		Vector3 direction = endIndex - originIndex;
		direction = new Vector3(Mathf.Sign(direction.x), Mathf.Sign(direction.y), Mathf.Sign(direction.z));

		TryAddCellToFitSeachList(originIndex);
		Vector3 appliedDirectionIndex = originIndex;
		while (appliedDirectionIndex != endIndex &&
				m_FitSearchCells.Count < MAX_SEARCHED_CELLS)
		{
			appliedDirectionIndex += direction;
			if (direction.x > 0)
			{
				appliedDirectionIndex.x = appliedDirectionIndex.x > endIndex.x ? endIndex.x : appliedDirectionIndex.x;
			}
			else
			{
				appliedDirectionIndex.x = appliedDirectionIndex.x < endIndex.x ? endIndex.x : appliedDirectionIndex.x;
			}
			if (direction.y > 0)
			{
				appliedDirectionIndex.y = appliedDirectionIndex.y > endIndex.y ? endIndex.y : appliedDirectionIndex.y;
			}
			else
			{
				appliedDirectionIndex.y = appliedDirectionIndex.y < endIndex.y ? endIndex.y : appliedDirectionIndex.y;
			}
			if (direction.z > 0)
			{
				appliedDirectionIndex.z = appliedDirectionIndex.z > endIndex.z ? endIndex.z : appliedDirectionIndex.z;
			}
			else
			{
				appliedDirectionIndex.z = appliedDirectionIndex.z < endIndex.z ? endIndex.z : appliedDirectionIndex.z;
			}
			TryAddCellToFitSeachList(appliedDirectionIndex);
		}
	}

	/// <summary>
	/// Ignores coordinates outside the grid and cells already sampled.
	/// </summary>
	protected void TryAddCellToFitSeachList(Vector3 cellCoordinates)
	{
		Cell cellAtIndex = FindCellWithCoordinates(cellCoordinates);
		if (cellAtIndex != null && !m_FitSearchHashSet.Contains(cellAtIndex))
		{
			m_FitSearchCells.Add(cellAtIndex);
			m_FitSearchHashSet.Add(cellAtIndex);
		}
	}

	/// <summary>
	/// Returns up to six face neighbours in bounds of the array; entries can be null where a cell
	/// was removed, which CanGridSpaceBeUsed rejects.
	/// </summary>
	private List<Cell> GetCellNeighbours(Cell cellToUse)
	{
		var neighbours = new List<Cell>();
		if (cellToUse == null)
		{
			return neighbours;
		}

		if (cellToUse.CoordinatesX + 1 < m_OrganizedCells.GetLength(0))
		{
			neighbours.Add(m_OrganizedCells[cellToUse.CoordinatesX + 1, cellToUse.CoordinatesY, cellToUse.CoordinatesZ]);
		}
		if (cellToUse.CoordinatesX - 1 > -1)
		{
			neighbours.Add(m_OrganizedCells[cellToUse.CoordinatesX - 1, cellToUse.CoordinatesY, cellToUse.CoordinatesZ]);
		}
		if (cellToUse.CoordinatesY + 1 < m_OrganizedCells.GetLength(1))
		{
			neighbours.Add(m_OrganizedCells[cellToUse.CoordinatesX, cellToUse.CoordinatesY + 1, cellToUse.CoordinatesZ]);
		}
		if (cellToUse.CoordinatesY - 1 > -1)
		{
			neighbours.Add(m_OrganizedCells[cellToUse.CoordinatesX, cellToUse.CoordinatesY - 1, cellToUse.CoordinatesZ]);
		}
		if (cellToUse.CoordinatesZ + 1 < m_OrganizedCells.GetLength(2))
		{
			neighbours.Add(m_OrganizedCells[cellToUse.CoordinatesX, cellToUse.CoordinatesY, cellToUse.CoordinatesZ + 1]);
		}
		if (cellToUse.CoordinatesZ - 1 > -1)
		{
			neighbours.Add(m_OrganizedCells[cellToUse.CoordinatesX, cellToUse.CoordinatesY, cellToUse.CoordinatesZ - 1]);
		}

		return neighbours;
	}

	/// <summary>
	/// The cell's own availability is tested before the more costly fit check.
	/// </summary>
	private bool CanGridSpaceBeUsed(GridSpace otherGridSpace, Cell cell)
	{
		return (cell != null && cell.IsAvailable && CanGridSpaceFitAtCell(otherGridSpace, cell));
	}
	#endregion
}
