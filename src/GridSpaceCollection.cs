/*
 * Gives an interactive object one optional grid space for each axis plane (XY, XZ and YZ). Grid
 * spaces are registered per axis and fetched by axis, and lock-status changes and cleanup are
 * forwarded to every slot that is filled. Empty slots are skipped, except in lookup, which logs an
 * error for them.
 */
using UnityEngine;

[System.Serializable]
public class GridSpaceCollection
{
    /// <summary>
    /// Reference of the owner object of the items that grid space is handling.
    /// </summary>
    protected InteractiveObject m_OwnerObject = null;

    protected GameEnums.eGridSpaceAxisType m_DefaultGridSpaceAxisType;

    protected GridSpace m_XYGridspace = null;

    protected GridSpace m_XZGridspace = null;

    protected GridSpace m_YZGridSpace = null;

    #region Functions

    /// <summary>
    /// The owner must not be null, because its axis type is read here and its name is used in the
    /// lookup error message.
    /// </summary>
    public GridSpaceCollection( InteractiveObject ownerObject )
    {
        m_OwnerObject = ownerObject;
        m_DefaultGridSpaceAxisType = m_OwnerObject.GridSpaceAxisType;
    }

    /// <summary>
    /// Registering a second grid space for the same axis replaces the first one; an axis value
    /// outside the three handled cases is ignored.
    /// </summary>
    public void AddGridSpace( GameEnums.eGridSpaceAxisType axisType, GridSpace gridSpace )
    {
        switch ( axisType )
        {
            case GameEnums.eGridSpaceAxisType.X_Y:
                m_XYGridspace = gridSpace;
                break;

            case GameEnums.eGridSpaceAxisType.X_Z:
                m_XZGridspace = gridSpace;
                break;

            case GameEnums.eGridSpaceAxisType.Y_Z:
                m_YZGridSpace = gridSpace;
                break;
        }
    }

    /// <summary>
    /// Returns null after logging an error when nothing is registered for the axis, so callers must
    /// check the result.
    /// </summary>
    public GridSpace GetGridSpace( GameEnums.eGridSpaceAxisType axisType )
    {
        GridSpace gridSpace = null;
        switch( axisType )
        {
            case GameEnums.eGridSpaceAxisType.X_Y:
                gridSpace = m_XYGridspace;
                break;

            case GameEnums.eGridSpaceAxisType.X_Z:
                gridSpace = m_XZGridspace;
                break;

            case GameEnums.eGridSpaceAxisType.Y_Z:
                gridSpace = m_YZGridSpace;
                break;
        }

        if ( gridSpace != null )
        {
            return gridSpace;
        }

        Debug.LogErrorFormat( "[Grid Space Collection] The grid space collection of object [{0}] does not have the asking axis type [{1}].", m_OwnerObject.name, axisType );
        return null;
    }

    /// <summary>
    /// Passes the status to each registered grid space, so the three planes stay in step.
    /// </summary>
    public void SetResetLockedStatus( bool newStatus )
    {
        if ( m_XYGridspace != null)
        {
            m_XYGridspace.SetResetLockedStatus( newStatus );
        }

        if ( m_XZGridspace != null)
        {
            m_XZGridspace.SetResetLockedStatus( newStatus );
        }

        if ( m_YZGridSpace != null)
        {
            m_YZGridSpace.SetResetLockedStatus( newStatus );
        }
    }

    /// <summary>
    /// Cleans up each registered grid space but keeps the references in their slots.
    /// </summary>
    public void CleanUp()
    {
        if ( m_XYGridspace != null)
        {
            m_XYGridspace.CleanUp();
        }

        if ( m_XZGridspace != null)
        {
            m_XZGridspace.CleanUp();
        }

        if ( m_YZGridSpace != null)
        {
            m_YZGridSpace.CleanUp();
        }
    }

    #endregion
}
