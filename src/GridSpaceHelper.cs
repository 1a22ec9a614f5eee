/*
 * Builds grid spaces, which are lattices of cells one grid unit wide, from an object's visual
 * bounds, stack bounds or surface bounds. It also keeps a pool of GridSpace objects for grids
 * built outside object initialization. Every build goes through
 * CreateGridSpaceFromBoundsWithAxisMask. That method counts cells per axis, places them from the
 * bounds' minimum corner, stores each centre relative to an anchor transform and can attach height
 * data. The temporary cell list is shared static state, cleared before and after each build.
 * Collections hold one grid per axis type, derived by moving the flattened axis of the bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GridSpaceHelper
{
    /// <summary>
    /// Initial number of pooled GridSpace objects; when none is free the pool grows by
    /// ADDITIONNAL_GRIDSPACE_POOL_SIZE at a time.
    /// </summary>
    private const int GRIDSPACE_POOL_SIZE = 32;
    private const int ADDITIONNAL_GRIDSPACE_POOL_SIZE = 32;

    /// <summary>
    /// Each axis keeps at least one cell, so flat or tiny bounds and masked-off axes still give a
    /// grid one cell thick.
    /// </summary>
    private const int MINIMUM_LENGTH_PER_AXIS = 1;

    /// <summary>
    /// Mask components are compared against these exact values: 1 means the grid spreads along that
    /// axis, 0 means it stays one cell thick.
    /// </summary>
    private const float AXIS_MASK_ON_VALUE = 1f;
    private const float AXIS_MASK_OFF_VALUE = 0f;

    /// <summary>
    /// Search ranges handed to TryToFitGridSpace when placing disabled regions inside a surface
    /// grid.
    /// </summary>
    private const float DISABLED_SURFACE_MIN_SEARCH_RANGE = 5f;
    private const float DISABLED_SURFACE_MAX_SEARCH_RANGE = 10f;

    /// <summary>
    /// Used for any axis type not in GRID_SPACE_AXIS_MASKS, such as ALL or NONE, so the grid
    /// spreads on all three axes.
    /// </summary>
    private static readonly Vector3 DEFAULT_AXIS_MASK = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Each planar type switches off the one axis it does not name; X_Z, with Y off, is the only
    /// one of these whose cells get height info.
    /// </summary>
    private static readonly Dictionary<GameEnums.eGridSpaceAxisType, Vector3> GRID_SPACE_AXIS_MASKS = new Dictionary<GameEnums.eGridSpaceAxisType, Vector3>() {
        {GameEnums.eGridSpaceAxisType.X_Y, new Vector3(1f, 1f, 0f)},
        {GameEnums.eGridSpaceAxisType.X_Z, new Vector3(1f, 0f, 1f)},
        {GameEnums.eGridSpaceAxisType.Y_Z, new Vector3(0f, 1f, 1f)},
    };

    // Cells
    private const int TEMP_CELL_LIST_SIZE = 50000; // Enough for each cell of 0.15
    /// <summary>
    /// Pooled GridSpace objects handed out by GetNextAvailableGridSpace;
    /// m_NextAvailableGridSpaceIndex is where its next scan starts.
    /// </summary>
    private static List<GridSpace> m_GridSpacePool;
    private static int m_NextAvailableGridSpaceIndex = 0;

    /// <summary>
    /// Scratch list reused by every build to gather cells before the GridSpace is built from them;
    /// m_TempWorldCenterPositionVector likewise avoids a new vector per cell.
    /// </summary>
    private static List<Cell> m_TempCells;
    private static Vector3 m_TempWorldCenterPositionVector = Vector3.zero;

    /// <summary>
    /// Each call replaces the pool with a fresh list of GRIDSPACE_POOL_SIZE new GridSpace objects,
    /// while the temp cell list is created only the first time and keeps its capacity afterwards.
    /// </summary>
    public static void Init()
    {
        // GridSpace
        m_GridSpacePool = new List<GridSpace>(GRIDSPACE_POOL_SIZE);

        for (int i = 0; i < GRIDSPACE_POOL_SIZE; i++)
        {
            m_GridSpacePool.Add(new GridSpace());
        }

        // Cells
        if (m_TempCells == null)
        {
            m_TempCells = new List<Cell>(TEMP_CELL_LIST_SIZE);
        }
    }

    /// <summary>
    /// Empties the pool and temp list but keeps both objects, and rewinds the scan index; a later
    /// GetNextAvailableGridSpace on the empty pool finds nothing and grows it by
    /// ADDITIONNAL_GRIDSPACE_POOL_SIZE.
    /// </summary>
    public static void CleanUp()
    {
        if(m_GridSpacePool != null)
        {
            m_GridSpacePool.Clear();
        }

        m_NextAvailableGridSpaceIndex = 0;

        if(m_TempCells != null)
        {
            m_TempCells.Clear();
        }
    }

    // Generates the GridSpace of an InteractiveObject
    public static GridSpaceCollection GenerateGridSpaceCollectionFromVisualBehaviourComponent(bool onObjectInit, InteractiveObject interactiveObject, GameEnums.eGridSpaceAxisType axisType)
    {
        var visualBounds = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>().InitialBoundsData.GetBounds(true, false, false); // The bounds center will be used as the grid center
        // No custom anchor is passed, so cells are anchored to the object's own transform; counts
        // round up so the grid covers the whole visual, and uniform height info is taken from the
        // bounds' Y size.
        return CreateGridSpaceCollection(onObjectInit, visualBounds, interactiveObject, false, axisType, null, true);
    }

    // If applyDisabledBounds == true, then the returned GridSpace will have bounds that only fits the Surface but empty cells where the disabled bounds are
    public static GridSpace GenerateGridSpaceFromSurfaceComponent(InteractiveObject interactiveObject, bool applyDisabledBounds = true, Transform customAnchorTransform = null)
    {
        var surfaceComponent = interactiveObject.GetInteractiveComponent<SurfaceComponent>();
        var surfaceBounds = surfaceComponent.GetInitialSurfaceBounds(true);
        // Lets individual surface cells take the height of the first custom region they overlap.
        var customHeightBounds = surfaceComponent.GetCustomHeightBounds();
        // Built with onObjectInit true, so it is newly allocated rather than pooled, and with
        // conservative estimation, so counts round down and no cell extends past the surface
        // bounds on a spread axis.
        GridSpace surfaceGridSpace = CreateGridSpaceFromBounds(true, surfaceBounds, interactiveObject, true, customAnchorTransform, false, customHeightBounds);

        // Without disabled bounds the surface grid is returned as built.
        if (!applyDisabledBounds)
        {
            return surfaceGridSpace;
        }

        var disabledBounds = surfaceComponent.GetDisabledGridSpaceBounds();
        var disabledGridSpaceList = new List<GridSpace>();
        for (int i = 0; i < disabledBounds.Count; i++)
        {
            // Each disabled region gets its own grid, rounded up rather than down so it covers at
            // least the whole disabled area.
            var disabledGridSpace = CreateGridSpaceFromBounds(true, disabledBounds[i], interactiveObject, false, customAnchorTransform);
            disabledGridSpaceList.Add(disabledGridSpace);
        }

        for (int i = 0; i < disabledGridSpaceList.Count; i++)
        {
            // Asks the surface grid for the cell where the disabled grid fits best within the
            // disabled search ranges; a null result means no fit, and that region is skipped.
            var bestFitCell = surfaceGridSpace.TryToFitGridSpace(disabledGridSpaceList[i], DISABLED_SURFACE_MIN_SEARCH_RANGE, DISABLED_SURFACE_MAX_SEARCH_RANGE);
            if (bestFitCell != null)
            {
                surfaceGridSpace.SetAttachGridSpaceAtCell(disabledGridSpaceList[i], bestFitCell, true);
            }
        }

        return surfaceGridSpace;
    }

    /// <summary>
    /// Picks the grid source by priority. A stack with at least one child stackable, unless it uses
    /// its own grid only, is measured as a whole stack. Otherwise the object's cached visual
    /// collection is reused, or one is generated from the pool with onObjectInit false. Returns
    /// null when the object has neither component.
    /// </summary>
    public static GridSpace GetVisualGridSpaceFromInteractiveObject(InteractiveObject targetInteractiveObject, GameEnums.eGridSpaceAxisType axisType)
    {
        GridSpace targetGridSpace = null;

        GridSpaceCollection gridSpaceCollection = null;
        StackableComponent targetStackableComponent = targetInteractiveObject.GetInteractiveComponent<StackableComponent>();
        VisualBehaviourComponent targetVisualBehaviourComponent = targetInteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

        if (targetStackableComponent != null && targetStackableComponent.ChildStackableComponents.Count > 0 
            && !targetStackableComponent.UseOwnGridSpaceOnly)
        {
            gridSpaceCollection = GenerateGridSpaceCollectionFromStack(targetInteractiveObject, axisType);
            // GetGridSpace is asked for the same axis type used to build, so a collection built
            // for a single type returns that grid.
            targetGridSpace = gridSpaceCollection.GetGridSpace(axisType);
        }
        else if (targetVisualBehaviourComponent != null)
        {
            if (targetVisualBehaviourComponent.VisualGridSpaceCollection != null)
            {
                gridSpaceCollection = targetVisualBehaviourComponent.VisualGridSpaceCollection;
            }
            else
            {
                // The generated collection is not stored back on the component here, so each call
                // without a cached collection builds another one from the pool.
                gridSpaceCollection = GenerateGridSpaceCollectionFromVisualBehaviourComponent(false, targetInteractiveObject, axisType);
            }

            targetGridSpace = gridSpaceCollection.GetGridSpace(axisType);
        }

        return targetGridSpace;
    }

    /// <summary>
    /// Rotates the point's offset from the pivot by the Euler angles in degrees, then adds the
    /// pivot back; example: point (1,0,0), pivot at the origin and angles (0,90,0) give (0,0,-1).
    /// </summary>
    public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot;
        dir = Quaternion.Euler(angles) * dir;
        point = dir + pivot;
        return point;
    }

    /// <summary>
    /// Fallback edge length of one cell, used when the tier system offers no mapped value.
    /// </summary>
    private const float DEFAULT_GRID_SPACE_UNIT = 0.45f;

    /// <summary>
    /// A negative value means nothing is cached yet.
    /// </summary>
    private static float m_CachedGridSpaceUnit = -1;

    public static float GetGridSpaceUnit()
    {
        if(m_CachedGridSpaceUnit > 0)
        {
            return m_CachedGridSpaceUnit;
        }

        // Reads the unit from the GRID_SPACE_UNIT feature status mapped through
        // FEATURE_STATUS_TO_GRID_SPACE_UNIT; an unmapped status or a missing service returns the
        // default without caching it, so that lookup repeats on every call.
        if (!ApplicationServices.IsInstanceNull
            && ApplicationServices.Instance.BDHTierSystem != null)
        {
            BDHTierSystemService.eFeatureStatus gridSpaceUnitFeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.GRID_SPACE_UNIT);

            if (GameConstants.Units.FEATURE_STATUS_TO_GRID_SPACE_UNIT.ContainsKey(gridSpaceUnitFeatureStatus))
            {
                m_CachedGridSpaceUnit = GameConstants.Units.FEATURE_STATUS_TO_GRID_SPACE_UNIT[gridSpaceUnitFeatureStatus];
                return m_CachedGridSpaceUnit;
            }
        }

        return DEFAULT_GRID_SPACE_UNIT;
    }

    private static Vector3 GenerateAxisMaskFromAxisType(GameEnums.eGridSpaceAxisType axisType)
    {
        // Planar types map to their mask; any other type gets the all-axes mask.
        if (GRID_SPACE_AXIS_MASKS.ContainsKey(axisType))
        {
            return GRID_SPACE_AXIS_MASKS[axisType];
        }
        return DEFAULT_AXIS_MASK;
    }

    /// <summary>
    /// Moves the length of the axis the mask switches off onto the axis it switches on, keeping the
    /// centre. Example: an X_Z object (mask 1,0,1) converted to X_Y (1,1,0) gives a diff of
    /// (0,1,-1), so size (2, 0.1, 3) becomes (2, 3, 0). Only the first axis with diff -1 and the
    /// first with diff +1 are handled. A change that only turns an axis on, as from X_Z to the
    /// all-axes mask, leaves the size unchanged. A change that only turns one off zeroes that axis.
    /// </summary>
    private static Bounds GenerateBoundsFromAxisMaskChange(Bounds originalBounds, Vector3 originalAxisMask, Vector3 newAxisMask)
    {
        Vector3 newBoundsSize = originalBounds.size;

        Vector3 axisMaskDiff = newAxisMask - originalAxisMask;
        // A value of -1 marks that no axis was turned off, which skips the second step.
        float previousLengthOnaxisWhereTurningOn = -1f;
        if(axisMaskDiff.x == -1f)
        {
            previousLengthOnaxisWhereTurningOn = originalBounds.size.x;
            newBoundsSize.x = 0;
        } else if(axisMaskDiff.y == -1f)
        {
            previousLengthOnaxisWhereTurningOn = originalBounds.size.y;
            newBoundsSize.y = 0;
        } else if(axisMaskDiff.z == -1f)
        {
            previousLengthOnaxisWhereTurningOn = originalBounds.size.z;
            newBoundsSize.z = 0;
        }

        if(previousLengthOnaxisWhereTurningOn != -1f)
        {
            if(axisMaskDiff.x == AXIS_MASK_ON_VALUE)
            {
                newBoundsSize.x = previousLengthOnaxisWhereTurningOn;
            } else if(axisMaskDiff.y == AXIS_MASK_ON_VALUE)
            {
                newBoundsSize.y = previousLengthOnaxisWhereTurningOn;
            } else if(axisMaskDiff.z == AXIS_MASK_ON_VALUE)
            {
                newBoundsSize.z = previousLengthOnaxisWhereTurningOn;
            }
        }

        return new Bounds(originalBounds.center, newBoundsSize);
    }

    private static GridSpaceCollection GenerateGridSpaceCollectionFromStack(InteractiveObject targetInteractiveObject, GameEnums.eGridSpaceAxisType axisType)
    {
        // The constraint bounds come from BoundsHelper's stack measurement instead of the object's
        // own visual bounds; the collection is pooled, with onObjectInit false, and uses uniform
        // height info.
        Bounds stackInitialBounds = BoundsHelper.GenerateInitialVisualBoundsFromStack(targetInteractiveObject);
        var collection = CreateGridSpaceCollection(false, stackInitialBounds, targetInteractiveObject, false, axisType, null, true);

        return collection;
    }

    // Constraint Bound = The Collider Bound
    private static GridSpaceCollection CreateGridSpaceCollection(bool onObjectInit, Bounds constraintBounds, InteractiveObject interactiveObject, bool useConservativeLengthEstimation, GameEnums.eGridSpaceAxisType axisType, Transform customAnchorTransform = null, 
        bool generateUniformHeightInfoFromContraintBounds = false, List<Bounds> customHeightBounds = null)
    {
        // The object's own axis type describes how the given bounds are oriented, and each
        // requested grid is converted from this mask.
        GameEnums.eGridSpaceAxisType originalAxisType = interactiveObject.GridSpaceAxisType;
        Vector3 originalAxisMask = GenerateAxisMaskFromAxisType(originalAxisType);
        var generatedCollection = new GridSpaceCollection(interactiveObject);

        // ALL builds one grid per enum value except NONE, each from bounds converted to that
        // value's mask and stored under that value; ALL itself is among them and gets the all-axes
        // mask.
        if (axisType == GameEnums.eGridSpaceAxisType.ALL)
        {
            var axisTypes = System.Enum.GetValues(typeof(GameEnums.eGridSpaceAxisType));
            foreach(var generatedAxisType in axisTypes)
            {
                if((GameEnums.eGridSpaceAxisType)generatedAxisType == GameEnums.eGridSpaceAxisType.NONE)
                {
                    continue;
                }

                var generatedAxisMask = GenerateAxisMaskFromAxisType((GameEnums.eGridSpaceAxisType)generatedAxisType);
                Bounds generatedGridSpaceBounds = GenerateBoundsFromAxisMaskChange(constraintBounds, originalAxisMask, generatedAxisMask);
                var generatedGridSpace = CreateGridSpaceFromBoundsWithAxisMask(onObjectInit, generatedGridSpaceBounds, generatedAxisMask, interactiveObject, useConservativeLengthEstimation, customAnchorTransform, generateUniformHeightInfoFromContraintBounds, customHeightBounds);
                generatedCollection.AddGridSpace((GameEnums.eGridSpaceAxisType)generatedAxisType, generatedGridSpace);
            }
        } else
        {
            // A single type builds and stores just one grid, keyed by the requested type.
            Vector3 generatedAxisMask = GenerateAxisMaskFromAxisType(axisType);
            Bounds generatedGridSpaceBounds = GenerateBoundsFromAxisMaskChange(constraintBounds, originalAxisMask, generatedAxisMask);
            var generatedGridSpace = CreateGridSpaceFromBoundsWithAxisMask(onObjectInit, generatedGridSpaceBounds, generatedAxisMask, interactiveObject, useConservativeLengthEstimation, customAnchorTransform, generateUniformHeightInfoFromContraintBounds, customHeightBounds);
            generatedCollection.AddGridSpace(axisType, generatedGridSpace);
        }

        return generatedCollection;
    }

    private static GridSpace CreateGridSpaceFromBounds(bool onObjectInit, Bounds constraintBounds, InteractiveObject interactiveObject, bool useConservativeLengthEstimation, Transform customAnchorTransform = null,
        bool generateUniformHeightInfoFromContraintBounds = false, List<Bounds> customHeightBounds = null)
    {
        // Uses the object's own axis mask, so the bounds are used without any conversion.
        var axisMask = GenerateAxisMaskFromAxisType(interactiveObject.GridSpaceAxisType);
        GridSpace gridSpace = CreateGridSpaceFromBoundsWithAxisMask(onObjectInit, constraintBounds, axisMask, interactiveObject, useConservativeLengthEstimation, customAnchorTransform, generateUniformHeightInfoFromContraintBounds, customHeightBounds);

        return gridSpace;
    }

    private static GridSpace CreateGridSpaceFromBoundsWithAxisMask(bool onObjectInit, Bounds constraintBounds, Vector3 axisMask, InteractiveObject interactiveObject, bool useConservativeLengthEstimation, Transform customAnchorTransform = null,
        bool generateUniformHeightInfoFromContraintBounds = false, List<Bounds> customHeightBounds = null)
    {
        // Clears leftover cells from the shared list; a null list means Init never ran, so it runs
        // here, which also builds the pool.
        if (m_TempCells != null)
        {
            m_TempCells.Clear();
        }
        else
        {
            Init();
        }

        Vector3 gridSpaceLength = GenerateGridSpaceSize(axisMask, constraintBounds, useConservativeLengthEstimation);

        // Calculate the cells, starting from the bottom left most corner (bottom left front if we were to look the top view of a cube) 
        Vector3 startSpawnPoint = constraintBounds.center - constraintBounds.extents + (Vector3.one * GetGridSpaceUnit() / 2);
        // A custom anchor, when given, replaces the object's transform as the reference for every
        // cell's local centre and for the GridSpace.
        Transform anchorTransform = (customAnchorTransform != null) ? customAnchorTransform : interactiveObject.transform;

        // Centres step by one grid unit from the minimum corner plus half a unit. With bounds min
        // (-0.5, 0, -0.5) and unit 0.45, the first centre is (-0.275, 0.225, -0.275) and the next
        // along X is (0.175, 0.225, -0.275). When counts round up, all of the overhang lies on the
        // positive side of the bounds. Z is the innermost loop, so cells are added X-major, then
        // Y, then Z.
        for (int x = 0; x < gridSpaceLength.x; x++)
        {
            for (int y = 0; y < gridSpaceLength.y; y++)
            {
                for (int z = 0; z < gridSpaceLength.z; z++)
                {
                    // World Position Vector of the current cell center
                    m_TempWorldCenterPositionVector.x = startSpawnPoint.x + (x * GetGridSpaceUnit());
                    m_TempWorldCenterPositionVector.y = startSpawnPoint.y + (y * GetGridSpaceUnit());
                    m_TempWorldCenterPositionVector.z = startSpawnPoint.z + (z * GetGridSpaceUnit());

                    // Local Position Vector of the current cell center 
                    // (basically a local vector describing how the cell cludge with the world center position vector is relative to the anchor transform)
                    var cellLocalCenterVectorGLitch = anchorTransform.InverseTransformPoint(m_TempWorldCenterPositionVector);

                    // -1 equals Cell.DEFAULT_HEIGHT_INFO, which the cell reads as having no height
                    // info.
                    var heightInfo = -1f;
                    // Height is generated only when the Y axis is masked off, that is for flat
                    // grids such as X_Z; other grids keep -1.
                    if (axisMask.y == AXIS_MASK_OFF_VALUE)
                    {
                        heightInfo = GenerateHeightInfoForCell(m_TempWorldCenterPositionVector, constraintBounds, generateUniformHeightInfoFromContraintBounds, customHeightBounds);
                    }

                    // Cells come from CellHelper rather than being allocated here. Cell.Init
                    // resets each cell's availability and filled object, and sets its anchor,
                    // coordinates (cast to short), local centre and height.
                    var newCell = CellHelper.GetAvailableCell();
                    newCell.Init(anchorTransform, x, y, z, cellLocalCenterVectorGLitch.x, cellLocalCenterVectorGLitch.y, cellLocalCenterVectorGLitch.z, heightInfo);

                    m_TempCells.Add(newCell);
                }
            }
        }

        GridSpace newGridSpace = null;
        // Grids built during object initialization are newly allocated and not pooled; all others
        // are taken from the pool and re-initialised.
        if (onObjectInit)
        {
            newGridSpace = new GridSpace(interactiveObject, m_TempCells, gridSpaceLength, anchorTransform);
        }
        else
        {
            newGridSpace = GetNextAvailableGridSpace();
            newGridSpace.Init(interactiveObject, m_TempCells, gridSpaceLength, anchorTransform);
        }

        // Emptied once the GridSpace is built, so the next build starts from an empty shared list.
        m_TempCells.Clear(); // Clean up the temp cells

        return newGridSpace;
    }

    /// <summary>
    /// The first custom height bounds, in list order, that overlaps a cube one grid unit wide
    /// around the cell centre supplies the cell's height as its Y size. With no overlap, the
    /// constraint bounds' Y size is used when uniform height is requested, otherwise -1. Example:
    /// with unit 0.45, a cell centred at (1,0,1) tests the cube from (0.775,-0.225,0.775) to
    /// (1.225,0.225,1.225).
    /// </summary>
    private static float GenerateHeightInfoForCell(Vector3 worldCenterPosition, Bounds constraintBounds, bool generateUniformHeightInfoFromContraintBounds, List<Bounds> customHeightBounds)
    {
        var defaultHeight = generateUniformHeightInfoFromContraintBounds ? constraintBounds.size.y : -1f;

        if (customHeightBounds != null && customHeightBounds.Count > 0)
        {
            var cellBounds = new Bounds(worldCenterPosition, Vector3.one * GetGridSpaceUnit());
            for (int i = 0; i < customHeightBounds.Count; i++)
            {
                var currentHeightBounds = customHeightBounds[i];
                if (currentHeightBounds.Intersects(cellBounds))
                {
                    defaultHeight = currentHeightBounds.size.y;
                    break;
                }
            }
        }

        return defaultHeight;
    }

    // Rounds up the gridspace length on the anchor transform local axis
    // If not useConservativeLengthEstimation => rounds up, otherwise => rounds down
    private static Vector3 GenerateGridSpaceSize(Vector3 axisMask, Bounds constraintBounds, bool useConservativeLengthEstimation)
    {
        // The GridSpace must have an interger length on each axis (can't have a length of 1.5 cell length, but 1 or 2)
        // If not useConservativeLengthEstimation => we round up (the grid will be larger than the constraints bounds)
        // otherwise => we round down (the grid will be smaller than the constraints bounds)
        int xAxisLength = useConservativeLengthEstimation ? Mathf.FloorToInt(constraintBounds.size.x / GetGridSpaceUnit()) : Mathf.CeilToInt(constraintBounds.size.x / GetGridSpaceUnit());
        // On each axis, with unit 0.45 and size 1.0: 1.0 / 0.45 ≈ 2.22, so conservative estimation
        // gives 2 cells (0.9 long, inside the bounds) and the default gives 3 (1.35 long, past
        // them).
        int yAxisLength = useConservativeLengthEstimation ? Mathf.FloorToInt(constraintBounds.size.y / GetGridSpaceUnit()) : Mathf.CeilToInt(constraintBounds.size.y / GetGridSpaceUnit());
        int zAxisLength = useConservativeLengthEstimation ? Mathf.FloorToInt(constraintBounds.size.z / GetGridSpaceUnit()) : Mathf.CeilToInt(constraintBounds.size.z / GetGridSpaceUnit());

        // A zero-size axis, or one shorter than a unit under floor rounding, would give 0 cells;
        // the minimum keeps it at 1.
        xAxisLength = Mathf.Max(xAxisLength, MINIMUM_LENGTH_PER_AXIS);
        yAxisLength = Mathf.Max(yAxisLength, MINIMUM_LENGTH_PER_AXIS);
        zAxisLength = Mathf.Max(zAxisLength, MINIMUM_LENGTH_PER_AXIS);

        // Axes the mask switches off are forced to one cell, whatever the bounds' size on them.
        xAxisLength = (axisMask.x == AXIS_MASK_ON_VALUE) ? xAxisLength : MINIMUM_LENGTH_PER_AXIS;
        yAxisLength = (axisMask.y == AXIS_MASK_ON_VALUE) ? yAxisLength : MINIMUM_LENGTH_PER_AXIS;
        zAxisLength = (axisMask.z == AXIS_MASK_ON_VALUE) ? zAxisLength : MINIMUM_LENGTH_PER_AXIS;

        return new Vector3(xAxisLength, yAxisLength, zAxisLength);
    }

    // Gets the next available GridSpace in the pool
    // If not available, generates a new GridSpace and adds it to the pool
    public static GridSpace GetNextAvailableGridSpace()
    {
        GridSpace availableGridSpace = null;

        // Scans from the saved index to the end, then from 0 up to the saved index, returning the
        // first GridSpace reporting IsAvailable and saving the index after it.
        for (int i = m_NextAvailableGridSpaceIndex; i < m_GridSpacePool.Count; i++)
        {
            if (m_GridSpacePool[i].IsAvailable)
            {
                UpdateNextAvailableGridSpaceIndex(i + 1);
                availableGridSpace = m_GridSpacePool[i];
                break;
            }
        }

        if (availableGridSpace == null)
        {
            if(m_NextAvailableGridSpaceIndex > 0) // We did not check from 0, so let's check from there
            {
                for (int i = 0; i < m_NextAvailableGridSpaceIndex; i++)
                {
                    if (m_GridSpacePool[i].IsAvailable)
                    {
                        UpdateNextAvailableGridSpaceIndex(i + 1);
                        availableGridSpace = m_GridSpacePool[i];
                        break;
                    }
                }
            }

            // Example: 32 pooled grids are all busy and the saved index is 5. Both scans fail, 32
            // new grids are added, index 32 is returned and the scan index moves to 33.
            if(availableGridSpace == null) // Still null
            {
                Debug.LogWarning("There are not enough GridSpace in the pool");
                int expandIndex = m_GridSpacePool.Count;

                for (int i = 0; i < ADDITIONNAL_GRIDSPACE_POOL_SIZE; i++)
                {
                    m_GridSpacePool.Add(new GridSpace());
                }

                UpdateNextAvailableGridSpaceIndex(expandIndex + 1);
                availableGridSpace = m_GridSpacePool[expandIndex];
            }
        }

        return availableGridSpace;
    }

    private static void UpdateNextAvailableGridSpaceIndex(int suggestedNextIndex)
    {
        m_NextAvailableGridSpaceIndex = suggestedNextIndex;

        // Wraps to 0 once past the last pool entry, so the next scan restarts at the front instead
        // of beyond the list.
        if (m_NextAvailableGridSpaceIndex >= m_GridSpacePool.Count)
        {
            m_NextAvailableGridSpaceIndex = 0;
        }
    }
}
