/*
 * Holds the renderers and mesh filters of a cake topping, either assigned in the Inspector or
 * gathered from the Inspector context menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class CakeTopping : MonoBehaviour
{
    [SerializeField]
    [Header( "Cake Topping - Components")]
    private List< Renderer > m_Renderers = new List< Renderer >();

    [SerializeField]
    private List< MeshFilter > m_MeshFilters = new List< MeshFilter >();

    /// <summary>
    /// Returns the serialized list itself, so callers that change it change this component's data.
    /// </summary>
    public List< Renderer > Renderers
    {
        get
        {
            return m_Renderers;
        }
    }

    public List< MeshFilter > MeshFilters
    {
        get
        {
            return m_MeshFilters;
        }
    }

    [ ContextMenu( "Populate Renderers and Mesh Filters") ]
    private void PopulateRenderersAndMeshFilters()
    {
        // Clearing first keeps repeated menu runs from adding duplicate entries.
        m_Renderers.Clear();
        m_MeshFilters.Clear();

        // Searches this object and its active children.
        m_Renderers.AddRange(
            GetComponentsInChildren< Renderer >() );

        m_MeshFilters.AddRange(
            GetComponentsInChildren< MeshFilter >() );
    }

}
