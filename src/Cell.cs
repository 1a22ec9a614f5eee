using UnityEngine;

/* Cells are basically individual tiles of the GridSpace. Each GridSpace is composed of several cells. 
 * It can be used for both surfaces or interactive objects. They are meant to be agnostic of the very specific situation.
 * For example, they should not be aware what if the object is the most top of a stack or not.
 * A cell can have its position calculated from its GetCenterWorldSpacePosition function.
 * It only a relative position based on an anchor transform and some values such as scale and can be rotated if wanted.
 */ 

[System.Serializable]
public class Cell
{
    // DATA
    // Coordinate stored as shorts
    // All local positions are floats
    public const float DEFAULT_HEIGHT_INFO = -1f;
    /// <summary>
    /// Scale used by ConvertToShort/ConvertToFloat: 1.23 becomes 123. Values beyond ±327.67 are
    /// clamped to the short range.
    /// </summary>
    private const float FLOAT_TO_SHORT_CONVERSATION = 100f;

    private Transform m_AnchorTransform;
    private string m_AnchorTransformRootPath = string.Empty;
    /// <summary>
    /// Coordinates are cast to short, so grid indices above 32767 wrap around.
    /// </summary>
    private short m_CoordinatesX;
    private short m_CoordinatesY;
    private short m_CoordinatesZ;
    private float m_CenterLocalPositionX;
    private float m_CenterLocalPositionY;
    private float m_CenterLocalPositionZ;
    private bool m_IsAvailable;
    private InteractiveObject m_FilledInteractiveObject;

    private bool m_HasHeightInfo;
    private float m_HeightInfo;

    private bool m_IsCellInitialized;
    private bool m_IsResetLocked;

    // To calculated without the need to create a new Vector3
    private static Vector3 s_SharedCoordinatesVector = new Vector3();
    private static Vector3 s_SharedCenterLocalPositionVector = new Vector3();

    public Cell()
    {
        m_IsCellInitialized = false;
        m_IsAvailable = true;
        m_AnchorTransform = null;
        m_CoordinatesX = 0;
        m_CoordinatesY = 0;
        m_CoordinatesZ = 0;
        m_CenterLocalPositionX = 0f;
        m_CenterLocalPositionY = 0f;
        m_CenterLocalPositionZ = 0f;
        m_HeightInfo = DEFAULT_HEIGHT_INFO;
        m_HasHeightInfo = false;
        m_FilledInteractiveObject = null;
    }

    public Cell(Transform anchorTransform, int coordinateX, int coordinateY, int coordinateZ, float centerLocalPositionX, float centerLocalPositionY, float centerLocalPositionZ, float heightInfo = DEFAULT_HEIGHT_INFO)
    {
        Init(anchorTransform, coordinateX, coordinateY, coordinateZ, centerLocalPositionX, centerLocalPositionY, centerLocalPositionZ, heightInfo);
    }

    public Vector3 Coordinates
    {
        get
        {
            s_SharedCoordinatesVector.x = m_CoordinatesX;
            s_SharedCoordinatesVector.y = m_CoordinatesY;
            s_SharedCoordinatesVector.z = m_CoordinatesZ;

            return s_SharedCoordinatesVector;
        }
    }

    public int CoordinatesX => m_CoordinatesX;
    public int CoordinatesY => m_CoordinatesY;
    public int CoordinatesZ => m_CoordinatesZ;
    public bool IsAvailable => m_IsAvailable;
    public InteractiveObject FilledInteractiveObject => m_FilledInteractiveObject;
    public bool HasHeightInfo => m_HasHeightInfo;
    public float HeightInfo => m_HeightInfo;
    public bool IsCellInitialized => m_IsCellInitialized;

    // Center of the cell is relative to anchor transform, so you must use GetCenterWorldSpacePosition to get the real position
    public Vector3 CenterLocalPosition
    {
        get
        {
            s_SharedCenterLocalPositionVector.x = m_CenterLocalPositionX;
            s_SharedCenterLocalPositionVector.y = m_CenterLocalPositionY;
            s_SharedCenterLocalPositionVector.z = m_CenterLocalPositionZ;

            return s_SharedCenterLocalPositionVector;
        }
    }

    public Transform AnchorTransform => m_AnchorTransform;
    public bool IsResetLocked => m_IsResetLocked;

    public void Init(Transform anchorTransform, int coordinateX, int coordinateY, int coordinateZ, float centerLocalPositionX, float centerLocalPositionY, float centerLocalPositionZ, float heightInfo = DEFAULT_HEIGHT_INFO)
    {
        m_IsCellInitialized = true;
        m_IsAvailable = true;
        m_AnchorTransform = anchorTransform;

        if (m_AnchorTransform != null && m_AnchorTransform.gameObject != null)
        {
            // A missing anchor is stored as the literal path "Null".
            m_AnchorTransformRootPath = GenericFunctions.GetTransformParentRootPath(m_AnchorTransform.gameObject);
        }
        else
        {
            m_AnchorTransformRootPath = "Null";
        }

        m_CoordinatesX = (short)coordinateX;
        m_CoordinatesY = (short)coordinateY;
        m_CoordinatesZ = (short)coordinateZ;

        m_CenterLocalPositionX = centerLocalPositionX;
        m_CenterLocalPositionY = centerLocalPositionY;
        m_CenterLocalPositionZ = centerLocalPositionZ;

        m_HeightInfo = heightInfo;
        // Height info exactly equal to -1 counts as having no height.
        m_HasHeightInfo = (heightInfo == DEFAULT_HEIGHT_INFO) ? false : true;
        m_FilledInteractiveObject = null;
    }

    // Wastes very few memory creating a new vector (doesn't use the shared one)
    public Vector3 GetCenterWorldSpacePosition(bool withScaling = true, bool withRotation = true)
    {
        if (m_AnchorTransform != null)
        {
            Vector3 worldSpacePosition = CenterLocalPosition;

            if (withScaling)
            {
                worldSpacePosition.x = m_CenterLocalPositionX * m_AnchorTransform.lossyScale.x;
                worldSpacePosition.y = m_CenterLocalPositionY * m_AnchorTransform.lossyScale.y;
                worldSpacePosition.z = m_CenterLocalPositionZ * m_AnchorTransform.lossyScale.z;
            }

            if (withRotation)
            {
                worldSpacePosition = m_AnchorTransform.rotation * worldSpacePosition;
            }

            return worldSpacePosition + m_AnchorTransform.position;
        }

        return Vector3.zero;
    }

    public void SetAvailability(bool available, InteractiveObject filledInteractiveObject = null)
    {
        m_IsAvailable = available;
        m_FilledInteractiveObject = filledInteractiveObject;
    }

    /// <summary>
    /// A locked cell keeps its occupant and anchor unless forceReset is set.
    /// </summary>
    public void ResetCell(bool forceReset = false)
    {
        if(!m_IsResetLocked || forceReset)
        {
            m_IsAvailable = true;
            m_FilledInteractiveObject = null;
            m_AnchorTransform = null;
        }
    }

    public bool HeightCheckOtherCell(Cell otherCell, float minScaleThreshold = 0.75f)
    {
        float scaleFactor = GetOtherCellHeightScaleFactor(otherCell);

        return scaleFactor >= minScaleThreshold;
    }

    /// <summary>
    /// Returns 1 when either cell has no height. Example: heights 0.3 and 0.4 give 0.75, which just
    /// passes the default threshold. If the other cell's height is 0, the division yields infinity.
    /// </summary>
    public float GetOtherCellHeightScaleFactor(Cell otherCell)
    {
        float currentScaleFactor = 1f;

        if (!HasHeightInfo || !otherCell.HasHeightInfo)
        {
            return currentScaleFactor;
        }

        currentScaleFactor = m_HeightInfo / otherCell.HeightInfo;

        return currentScaleFactor;
    }

    public void SetResetLockedStatus(bool newStatus)
    {
        m_IsResetLocked = newStatus;
    }

    private short ConvertToShort(float floatVal)
    {
        float convertedFloat = floatVal * FLOAT_TO_SHORT_CONVERSATION;
        if (convertedFloat > short.MaxValue || convertedFloat < short.MinValue)
        {
            convertedFloat = Mathf.Clamp(convertedFloat, short.MinValue, short.MaxValue);
        }

        return (short)convertedFloat;
    }

    private float ConvertToFloat(short shortVal)
    {
        float floatVal = (float)shortVal / FLOAT_TO_SHORT_CONVERSATION;
        return floatVal;
    }
}
