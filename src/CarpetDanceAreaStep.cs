using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Holds information on each step in a dance floor pattern
/// </summary>
[Serializable]
public class CarpetDanceAreaStep
{
    // The colour for colour one and it's locations
    [HideInInspector]
    public Color m_ColorOne;
    [SerializeField]
    [ReadOnly]
    private List<int> m_ColourOneLocations = null;
    public List<int> ColourOneLocations { get { return m_ColourOneLocations; } }

    // The colour for two and it's locations
    [HideInInspector]
    public Color m_ColorTwo;
    [SerializeField]
    [ReadOnly]
    private List<int> m_ColourTwoLocations = null;
    public List<int> ColourTwoLocations { get { return m_ColourTwoLocations; } }

    /// <summary>
    /// The location lists hold indexes into the dance floor's VertexColorAnimators; they are copied
    /// from the arguments.
    /// </summary>
    public CarpetDanceAreaStep(List<int> colorOne, List<int> colorTwo)
    {
        m_ColourOneLocations = new List<int>(colorOne);
        m_ColourTwoLocations = new List<int>(colorTwo);
    }
}
