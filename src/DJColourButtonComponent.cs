using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the changing of colors on the DJ Dancefloor Pattern
/// </summary>

public class DJColourButtonComponent : BaseTapActivityButtonComponent
{
    // What Color values are for the shader graph.
    private const string PROPERTY_TO_TARGET = "_Color";

    /// <summary>
    /// NONE is the value UpdateSpecifiedColors uses when a pattern step's stored colours must be
    /// left alone.
    /// </summary>
    public enum DJButtonSideEnum
    {
        LEFT,
        RIGHT,
        NONE
    }

    // The starting color of the button, used when the button is initialized
    [SerializeField] protected GameEnums.eColour m_StartingColor;
    public GameEnums.eColour StartingColor { get { return m_StartingColor; } }

    // The reference to the renderer for the dj buttons
    [SerializeField] protected Renderer m_ButtonRenderer;

    // The material of the renderer to set values to in the SetCurrentColour method
    private Material m_Material;

    // The current color and value of the button, can be controlled by the DJ controller or by gameplay actions.
    private KeyValuePair<GameEnums.eColour, Color> m_CurrentColor;
    public KeyValuePair<GameEnums.eColour, Color> CurrentColor
    {
        get { return m_CurrentColor; }
    }

    // The DJ controller reference, will receive messages via this reference
    public DJColourButtonController m_ColourController;

    // The side of the table this button is on, needed for the DJ controller to make specific changes.
    [SerializeField] private DJButtonSideEnum m_DJButtonSide = DJButtonSideEnum.LEFT;
    public DJButtonSideEnum DJButtonSide { get { return m_DJButtonSide; } }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_Material = m_ButtonRenderer.GetComponent<Renderer>().material;
        // At start-up the controller gives the button its StartingColor and takes that colour out
        // of the shared pool; NONE is passed so nothing is put back in the pool.
        m_ColourController.ChangeColour(GameEnums.eColour.NONE, this, m_DJButtonSide, true);
    }

    public override void OnTapped()
    {
        base.OnTapped();
        // The colour being replaced goes back into the shared pool, so the left and right buttons
        // never hold the same colour.
        m_ColourController.ChangeColour(m_CurrentColor.Key, this, m_DJButtonSide);
    }

    /// <summary>
    /// The colour is stored even while the material is unset, so CurrentColor is correct before
    /// Initialize has run.
    /// </summary>
    public void SetCurrentColour(KeyValuePair<GameEnums.eColour, Color> newColour)
    {
        m_CurrentColor = newColour;
        if (m_Material != null)
        {
            m_Material.SetColor(PROPERTY_TO_TARGET, m_CurrentColor.Value);
        }
    }
}
