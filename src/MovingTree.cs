using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tree holds references and bundles necessary data to exchange the art assets for groups of tree meshes with a tinting material.
/// </summary>
public class MovingTree : MonoBehaviour
{
    /// <summary>
    /// Keeps the original shared mesh alongside the per-instance copy so the copy can be destroyed
    /// and the original put back.
    /// </summary>
    public class TreeMeshData
    {
        public MeshFilter m_MeshFilter = null;
        public Mesh m_SharedMesh = null;
        public Mesh m_NewMesh = null;

        public TreeMeshData(MeshFilter meshFilter, Mesh sharedMesh, Mesh newMesh)
        {
            m_MeshFilter = meshFilter;
            m_SharedMesh = sharedMesh;
            m_NewMesh = newMesh;
        }

        public void CleanUp()
        {
            // The instanced copy is owned by this object, so it is destroyed here, and the filter
            // is pointed back at the shared asset.
            Destroy(m_NewMesh);
            m_MeshFilter.sharedMesh = m_SharedMesh;
        }
    }

    [SerializeField]
    protected Transform m_Anchor;

    [SerializeField]
    protected List<MeshFilter> m_MeshFilters = null;

    protected List<TreeMeshData> m_MeshDatas = null;

    /// <summary>
    /// Anchor transform to measure against.
    /// </summary>
    public Transform Anchor
    {
        get
        {
            return m_Anchor;
        }
    }

    /// <summary>
    /// Update the UV2 in each mesh of the group to represent a percent value of 0 - 1 based on world distance from the left edge of the world.
    /// </summary>
    /// <param name="colorRatio">0 - 1 ratio of the distance from the left edge of the world to the right.</param>
    public void UpdateGreenColorChannel(float colorRatio)
    {
        // Earlier copies are released and the originals restored before the list is rebuilt.
        CleanUp();
        m_MeshDatas = new List<TreeMeshData>();
        for (int a = 0; a < m_MeshFilters.Count; a++)
        {
            // The shared mesh must be read before .mesh, because reading .mesh swaps the filter to
            // an instanced copy.
            Mesh sharedMesh = m_MeshFilters[a].sharedMesh;
            Mesh newMesh = m_MeshFilters[a].mesh;

            // Mesh.colors returns a copy, so the edited array must be assigned back to take
            // effect.
            Color[] newColors = newMesh.colors;

            for (int i = 0; i < newColors.Length; i++)
            {
                // Only green is overwritten with the ratio; red, blue and alpha keep their
                // authored values.
                newColors[i].g = colorRatio;
            }

            newMesh.colors = newColors;
            m_MeshFilters[a].mesh = newMesh;

            m_MeshDatas.Add(new TreeMeshData(m_MeshFilters[a], sharedMesh, newMesh));
        }
    }

    /// <summary>
    /// Exchange the shared material for each mesh back to default in the group.
    /// </summary>
    public void CleanUp()
    {
        // Null when UpdateGreenColorChannel never ran, for example on low tiers.
        if (m_MeshDatas != null)
        {
            for (int a = 0; a < m_MeshDatas.Count; a++)
            {
                m_MeshDatas[a].CleanUp();
            }
            // Cleared so a second CleanUp does not destroy the meshes again.
            m_MeshDatas.Clear();
        }
    }
}
