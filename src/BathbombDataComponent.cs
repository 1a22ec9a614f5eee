/*
 * Exposes a bath bomb colour set in the inspector as a read-only value on an interactive object.
 */
using UnityEngine;

public class BathbombDataComponent : BaseInteractiveComponent
{
    [SerializeField]
    protected Color m_BathBombColor;

    //--------------------------------------------------------------------------------------------------------------

    /// <summary>
    /// The bath bomb color.
    /// </summary>
    public Color BathBombColor
    {   
        get { return m_BathBombColor; }
    }
}
