using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This component manages the painting of objects given a list of MeshFilters.
/// It takes presets into account when deciding a random colour.
/// </summary>
public class VertexColorRandomizerComponent : BaseInteractiveComponent
{
    #region Constants

    public const string SAVED_COLOR_KEY = "SavedColor";

    #endregion

    #region Serialized Fields

    /// <summary>
    /// Vertex colours are written to these meshes; an empty list skips colouring entirely.
    /// </summary>
    [SerializeField, HeaderAttribute("Custom Properties")]
    protected List<MeshFilter> m_MeshFilters = new List<MeshFilter>();

    [SerializeField]
    protected List<Color> m_PresetColors = new List<Color>();

    #endregion

    #region Protected Fields

    protected Hashtable m_SaveHashTable = new Hashtable();

    protected Hashtable m_SaveColorHashTable = new Hashtable();

    /// <summary>
    /// The color in which the object is painted.
    /// </summary>
    protected Color m_SavedColor = Color.white;

    #endregion

    #region Overridden Methods

    /// <summary>
    /// OnDestroy method of this component.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_SaveHashTable.Clear();
        m_SaveHashTable = null;

        m_SaveColorHashTable.Clear();
        m_SaveColorHashTable = null;
    }

    /// <summary>
    /// Called when this object saves its values.
    /// </summary>
    /// <returns>Returns the saved values.</returns>
    public override Hashtable Save()
    {
        // Both tables are reused across saves, so any table returned earlier is cleared and
        // refilled in place.
        m_SaveHashTable.Clear();

        m_SaveColorHashTable.Clear();

        // Save the Color.
        m_SaveHashTable.Add(SAVED_COLOR_KEY, SerializationHelper.SerializeColor(m_SavedColor, m_SaveColorHashTable));

        // Return the hashtable.
        return m_SaveHashTable;
    }

    /// <summary>
    /// Called when this object needs to load its values at start.
    /// </summary>
    /// <param name="content">The saved values of this component.</param>
    public override void Load(Hashtable content)
    {
        base.Load(content);

        // Handle loading correctly.
        if(content.ContainsKey(SAVED_COLOR_KEY))
        {
            // A missing key leaves the colour white, which Initialize then treats as not yet
            // coloured.
            m_SavedColor = SerializationHelper.DeSerializeColor(content[SAVED_COLOR_KEY] as Hashtable);
        }
    }

    /// <summary>
    /// Method that handles the initialization logic for the component
    /// </summary>
    /// <param name="interactiveObject">The object that this component is initialized on.</param>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        // Call the parent Init.
        base.Initialize(interactiveObject);

        // If we have mesh filter, apply a color.
        if (m_MeshFilters.Count > 0)
        {
            // White is the marker for "no colour yet", so a saved white is re-randomised; this is
            // why presets may not be white.
            if (m_SavedColor == Color.white)
            {
                // Get a random color.
                m_SavedColor = GetRandomColor();
            }

            // Apply the color on the vertices of the meshes.
            ApplicationServices.Instance.ColorationService.SetColor(m_MeshFilters, m_SavedColor);
        }
    }

    #endregion

    #region Protected Functions

    /// <summary>
    /// Finds a random color.
    /// </summary>
    protected Color GetRandomColor()
    {
        Color t_Color;

        if (m_PresetColors.Count > 0)
        {
            // Get a random color from the preset list.
            t_Color = m_PresetColors[Random.Range(0, m_PresetColors.Count)];
        }
        else
        {
            // Get a random color from all colors.
            t_Color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        }

        // Return the final color.
        return t_Color;
    }

    #endregion

    #region Debug Methods

    /// <summary>
    /// Method that allows for checks to happen before each component should be Initialized.
    /// </summary>
    /// <param name="isExecutingOffline">Whether the object we're testing was instantiated Offline or not.</param>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        // Execute parent logic.
        base.InitializationIntegrityCheck(isExecutingOffline);

        // Check if we're executing Online.
        if(!isExecutingOffline)
        {
            // Go through all colors.
            for(int i = 0; i < m_PresetColors.Count; i++)
            {
                // Check if any preset color is white.
                if(m_PresetColors[i] == Color.white)
                {
                    // Show an error.
                    Debug.LogErrorFormat("[Preset Colors] Component {0} of object {1} cannot have the color white as a preset color.", this.CachedName, this.m_InteractiveObject.CachedName);
                }
            }
        }
    }

    #endregion
}
