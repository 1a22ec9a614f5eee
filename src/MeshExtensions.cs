/*
 * Recomputes a mesh's vertex normals by averaging the face normals of triangles that meet at the
 * same position, when their faces lie within a smoothing angle of each other. SmoothNormals groups
 * every triangle corner by its vertex position, rounded so that split vertices at the same spot
 * fall into one group. For each corner it then sums the unit normals of the faces in its group
 * that pass the angle test, and writes the normalized sum back into the mesh. All working lists,
 * dictionary keys and corner records are static and reused across calls. Init must therefore run
 * before the first SmoothNormals and again after CleanUp, and calls must not overlap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Some code from https://forum.unity3d.com/threads/tools-for-meshes.104662/.
/// </summary>
public static class MeshExtensions
{
    #region Vertex Data Class

    /// <summary>
    /// Records one triangle corner: its sub-mesh, the triangle's index within that sub-mesh, and
    /// the mesh vertex index, so the face normal and the output slot can be found later.
    /// </summary>
    private class VertexData
    {
        #region Variables
        public int m_MeshIndex;
        public int m_TriangleIndex;
        public int m_VertexIndex;
        #endregion //Variables

        #region Methods
        public VertexData(int meshIndex, int triangleIndex, int vertexIndex)
        {
            this.UpdateData(meshIndex, triangleIndex, vertexIndex);
        }

        public void UpdateData(int meshIndex, int triangleIndex, int vertexIndex)
        {
            this.m_MeshIndex = meshIndex;
            this.m_TriangleIndex = triangleIndex;
            this.m_VertexIndex = vertexIndex;
        }
        #endregion //Methods
    }
    #endregion // Vertex Data Class

    #region Vertex Coord Class
    /// <summary>
    /// Dictionary key for a vertex position, stored as integers scaled by ROUNDING_ACCURACY so
    /// near-equal floats compare equal. Keys are mutable, so a key must not be updated while it is
    /// stored in a dictionary.
    /// </summary>
    private class VertexCoord
    {
        #region Constants
        private const int ROUNDING_ACCURACY = 100000;
        #endregion // Constants

        #region Variables
        private long m_X;
        private long m_Y;
        private long m_Z;
        #endregion //Variables

        #region Methods
        public VertexCoord(Vector3 vertexPos)
        {
            this.UpdateVertex(vertexPos);
        }

        public void UpdateVertex(Vector3 vertexPos)
        {
            // Example: x values of 0.1234540 and 0.1234549 scale to about 12345.40 and 12345.49,
            // both round to 12345, and the two positions merge.
            this.m_X = (long)Mathf.Round(vertexPos.x * ROUNDING_ACCURACY);
            this.m_Y = (long)Mathf.Round(vertexPos.y * ROUNDING_ACCURACY);
            this.m_Z = (long)Mathf.Round(vertexPos.z * ROUNDING_ACCURACY);
        }

        public override bool Equals(System.Object obj)
        {
            VertexCoord vertexCoordToCheck = (VertexCoord)obj;
            if (vertexCoordToCheck == null)
            {
                return false;
            }
            else
            {
                return (this.m_X == vertexCoordToCheck.m_X) && (this.m_Y == vertexCoordToCheck.m_Y) && (this.m_Z == vertexCoordToCheck.m_Z);
            }
        }

        /// <summary>
        /// Sums the three rounded coordinates, so positions such as (1,2,0) and (2,1,0) share a
        /// hash; Equals still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.m_X + this.m_Y + this.m_Z).GetHashCode();
        }
        #endregion //Methods
    }
    #endregion // Vertex Coord Class

    #region Static Variables
    private const int VERTEX_POOL_SIZE = 10000; // Max is 65535 for 16-bit meshes
    private const int VERTEX_COORD_POOL_SIZE = VERTEX_POOL_SIZE;
    /// <summary>
    /// Each triangle adds three corner records; the pool grows when a mesh needs more records than
    /// this.
    /// </summary>
    private const int VERTEX_DATA_POOL_SIZE = 35000; // Based on 65535 vertices, probably approximately 3.5 average number of triangles per vertex.
    /// <summary>
    /// One pooled corner list is taken per distinct position, so this matches the vertex limit.
    /// </summary>
    private const int VERTEX_DATA_LIST_POOL_SIZE = VERTEX_POOL_SIZE;
    /// <summary>
    /// This is only an initial capacity; lists grow past it when more corners share a position.
    /// </summary>
    private const int VERTEX_DATA_LIST_SIZE = 10; // 10 meshes needing to be merged is already alot
    private const int MESH_TRIANGLES_LIST_SIZE = 3333; // Using full mesh and vertex range of values, average triganon count below 3333.
    private const int SUB_MESH_LIST_SIZE = 32; // 32 is a lot of meshes

    /// <summary>
    /// The buffers below are filled by SmoothNormals and reused on every call; they are null until
    /// Init and after CleanUp.
    /// </summary>
    private static List<Vector3> m_Vertices = null;
    private static List<List<VertexData>> m_VertexDataListPool = null;
    /// <summary>
    /// Ring index: it wraps to 0 at the end of the pool and is not reset between calls.
    /// </summary>
    private static int m_NextAvailableVertexDataListIndex = 0;
    private static List<VertexCoord> m_VertexCoordPool = null;
    private static int m_NextAvailableVertexCoordIndex = 0;
    private static List<VertexData> m_VertexDataPool = null;
    /// <summary>
    /// Linear index: it is reset to 0 at the start of each SmoothNormals call, and the pool grows
    /// if a call needs more records.
    /// </summary>
    private static int m_NextAvailableVertexDataIndex = 0;
    /// <summary>
    /// Maps each rounded position to the corners that sit there; cleared at the start of each call.
    /// </summary>
    private static Dictionary<VertexCoord, List<VertexData>> m_VertexDataDictionary = null;
    private static List<List<int>> m_SubMeshTriangles = null;
    private static List<Vector3> m_Normals = null;
    /// <summary>
    /// Face normals per sub-mesh, indexed by triangle number (position in the index list divided by
    /// 3).
    /// </summary>
    private static List<List<Vector3>> m_TriangleNormals = null;
    private static bool m_IsUsingPoolingSystem = true;
    /// <summary>
    /// Scratch keys used only for lookups. They are overwritten for every triangle, so they are
    /// never stored in the dictionary.
    /// </summary>
    private static VertexCoord m_LookupVertexCoordA = new VertexCoord(Vector3.zero);
    private static VertexCoord m_LookupVertexCoordB = new VertexCoord(Vector3.zero);
    private static VertexCoord m_LookupVertexCoordC = new VertexCoord(Vector3.zero);
    #endregion // Static Variables

    #region Functions

    /// <summary>
    /// Preallocates 32 sub-mesh index lists and 32 face-normal lists, then fills the three object
    /// pools so SmoothNormals can run without allocating for meshes within the limits.
    /// </summary>
    public static void Init()
    {
        m_Vertices = new List<Vector3>(VERTEX_POOL_SIZE);
        m_VertexDataListPool = new List<List<VertexData>>(VERTEX_DATA_LIST_POOL_SIZE);
        m_NextAvailableVertexDataListIndex = 0;
        m_VertexCoordPool = new List<VertexCoord>(VERTEX_COORD_POOL_SIZE);
        m_NextAvailableVertexCoordIndex = 0;
        m_VertexDataPool = new List<VertexData>(VERTEX_DATA_POOL_SIZE);
        m_NextAvailableVertexDataIndex = 0;
        m_VertexDataDictionary = new Dictionary<VertexCoord, List<VertexData>>(VERTEX_POOL_SIZE);
        m_SubMeshTriangles = new List<List<int>>(SUB_MESH_LIST_SIZE);
        m_Normals = new List<Vector3>(VERTEX_POOL_SIZE);
        m_TriangleNormals = new List<List<Vector3>>(SUB_MESH_LIST_SIZE);

        for(int poolIter = 0; poolIter < m_SubMeshTriangles.Capacity; poolIter++ )
        {
            m_SubMeshTriangles.Add(new List<int>(MESH_TRIANGLES_LIST_SIZE));
        }

        for (int poolIter = 0; poolIter < m_TriangleNormals.Capacity; poolIter++)
        {
            // Capacity of 1111 face normals, one for every three of the 3333 reserved indices.
            m_TriangleNormals.Add(new List<Vector3>(Mathf.CeilToInt(MESH_TRIANGLES_LIST_SIZE / 3f)));
        }
        
        GenerateVertexPoolList();
        GenerateVertexCoordPool();
        GenerateVertexDataPool();
    }

    public static void CleanUp()
    {
        m_Vertices.Clear();
        m_Vertices = null;

        m_VertexDataListPool.Clear();
        m_VertexDataListPool = null;
        m_VertexCoordPool.Clear();
        m_VertexCoordPool = null;
        m_VertexDataPool.Clear();
        m_VertexDataPool = null;

        m_VertexDataDictionary.Clear();
        m_VertexDataDictionary = null;
        m_SubMeshTriangles.Clear();
        m_SubMeshTriangles = null;
        m_Normals.Clear();
        m_Normals = null;
        m_TriangleNormals.Clear();
        m_TriangleNormals = null;
    }

    /// <summary>
    /// smoothAngle sets the threshold. With the default 180 the cosine is -1, so every face meeting
    /// at a position is averaged. With 60 the cosine is 0.5, so at a split cube corner, whose face
    /// normals have dot 0, each face keeps its own normal and the edge stays hard.
    /// </summary>
    public static void SmoothNormals(this Mesh self, float smoothAngle = 180.0f)
    {
        m_Vertices.Clear();
        self.GetVertices(m_Vertices);
        m_VertexDataDictionary.Clear();
        // Corner records are reused from the start of the pool on each call, since the dictionary
        // that held the previous ones was just cleared.
        m_NextAvailableVertexDataIndex = 0;

        for(int subMeshIter = 0; subMeshIter < m_SubMeshTriangles.Count; subMeshIter++)
        {
            m_SubMeshTriangles[subMeshIter].Clear();
        }

        m_Normals.Clear();
        // Vertices that no triangle references keep this zero normal in the output.
        for(int normalsIter = 0; normalsIter < m_Vertices.Count; normalsIter++)
        {
            m_Normals.Add(Vector3.zero);
        }

        // Main code
        for (int normalsIter = 0; normalsIter < m_TriangleNormals.Count; normalsIter++)
        {
            m_TriangleNormals[normalsIter].Clear();
        }

        float cos = Mathf.Cos(smoothAngle * Mathf.Deg2Rad);

        // Meshes with 10000 or more vertices are left untouched, because this returns before
        // SetNormals. The limit also keeps distinct positions below the 10000 pooled keys and
        // lists, so the ring pools never hand out an entry already in use during this call.
        if (m_Vertices.Count >= VERTEX_POOL_SIZE)
        {
            return;
        }

        // The sub-mesh count must not exceed the 32 lists made in Init.
        for (int subMeshIter = 0; subMeshIter < self.subMeshCount; subMeshIter++)
        {
            self.GetTriangles(m_SubMeshTriangles[subMeshIter], subMeshIter);
            List<int> subMeshTriangle = m_SubMeshTriangles[subMeshIter];

            // Adds one zero per triangle so the face normals can be written by index below.
            for (int subMeshTriangleNormalsIter = 0; subMeshTriangleNormalsIter < subMeshTriangle.Count / 3; subMeshTriangleNormalsIter++)
            {
                m_TriangleNormals[subMeshIter].Add(Vector3.zero);
            }

            VertexCoord currentVertexCoord;

            // Each step reads one triangle (three indices), stores its face normal, and adds a
            // corner record under each of its three rounded positions.
            for (int triIter = 0; triIter < subMeshTriangle.Count; triIter += 3)
            {
                int iV1 = subMeshTriangle[triIter]; // index of vertex 1
                int iV2 = subMeshTriangle[triIter + 1];
                int iV3 = subMeshTriangle[triIter + 2];

                // Lookups use scratch keys; a key is taken from the ring pool only when a new
                // position is added to the dictionary.
                if (m_IsUsingPoolingSystem)
                {
                    currentVertexCoord = m_LookupVertexCoordA;
                }
                else
                {
                    currentVertexCoord = new VertexCoord(m_Vertices[iV1]);
                }
                currentVertexCoord.UpdateVertex(m_Vertices[iV1]);

                VertexCoord vB;
                if (m_IsUsingPoolingSystem)
                {
                    vB = m_LookupVertexCoordB;
                }
                else
                {
                    vB = new VertexCoord(m_Vertices[iV2]);
                }
                vB.UpdateVertex(m_Vertices[iV2]);

                VertexCoord vC;
                if(m_IsUsingPoolingSystem)
                {
                    vC = m_LookupVertexCoordC;
                }
                else
                {
                    vC = new VertexCoord(m_Vertices[iV3]);
                }
                vC.UpdateVertex(m_Vertices[iV3]);

                Vector3 sideAB = m_Vertices[iV2] - m_Vertices[iV1];
                Vector3 sideAC = m_Vertices[iV3] - m_Vertices[iV1];
                // Cross product of the two edges from the first corner. Its direction follows the
                // winding order, and a degenerate triangle gives a zero vector, which then adds
                // nothing to any sum.
                Vector3 triNormal = Vector3.Cross(sideAB, sideAC).normalized;

                int triangleIndex = triIter / 3;
                m_TriangleNormals[subMeshIter][triangleIndex] = triNormal;

                List<VertexData> vertexDataList;
                // A new position needs its own key object because the dictionary keeps a reference
                // to the key. Storing the scratch key would let the next triangle's UpdateVertex
                // change a key already in the table.
                if (!m_VertexDataDictionary.TryGetValue(currentVertexCoord, out vertexDataList))
                {
                    if(m_IsUsingPoolingSystem)
                    {
                        vertexDataList = GetNextAvailableVertextDataList();
                        // The key is taken from the ring pool and set to this position before Add,
                        // since pooled keys hold stale coordinates.
                        currentVertexCoord = GetNextAvailableVertexCoord();
                        currentVertexCoord.UpdateVertex(m_Vertices[iV1]);
                    }
                    else
                    {
                        vertexDataList = new List<VertexData>(VERTEX_DATA_LIST_SIZE);
                    }
                    m_VertexDataDictionary.Add(currentVertexCoord, vertexDataList);
                }

                if(m_IsUsingPoolingSystem)
                {
                    // Each corner takes one record, so a call uses three records per triangle.
                    VertexData vertexData = GetNextAvailableVertexData();
                    vertexData.UpdateData(subMeshIter, triangleIndex, iV1);
                    vertexDataList.Add(vertexData);
                }
                else
                {
                    vertexDataList.Add(new VertexData(subMeshIter, triangleIndex, iV1));
                }

                if (!m_VertexDataDictionary.TryGetValue(vB, out vertexDataList))
                {
                    if(m_IsUsingPoolingSystem)
                    {
                        vertexDataList = GetNextAvailableVertextDataList();
                        vB = GetNextAvailableVertexCoord();
                        vB.UpdateVertex(m_Vertices[iV2]);
                    }
                    else
                    {
                        vertexDataList = new List<VertexData>(VERTEX_DATA_LIST_SIZE);
                    }
                    m_VertexDataDictionary.Add(vB, vertexDataList);
                }

                if (m_IsUsingPoolingSystem)
                {
                    VertexData vertexData = GetNextAvailableVertexData();
                    vertexData.UpdateData(subMeshIter, triangleIndex, iV2);
                    vertexDataList.Add(vertexData);
                }
                else
                {
                    vertexDataList.Add(new VertexData(subMeshIter, triangleIndex, iV2));
                }

                if (!m_VertexDataDictionary.TryGetValue(vC, out vertexDataList))
                {
                    if(m_IsUsingPoolingSystem)
                    {
                        vertexDataList = GetNextAvailableVertextDataList();
                        vC = GetNextAvailableVertexCoord();
                        vC.UpdateVertex(m_Vertices[iV3]);
                    }
                    else
                    {
                        vertexDataList = new List<VertexData>(VERTEX_DATA_LIST_SIZE);
                    }
                    m_VertexDataDictionary.Add(vC, vertexDataList);
                }

                if (m_IsUsingPoolingSystem)
                {
                    VertexData vertexData = GetNextAvailableVertexData();
                    vertexData.UpdateData(subMeshIter, triangleIndex, iV3);
                    vertexDataList.Add(vertexData);
                }
                else
                {
                    vertexDataList.Add(new VertexData(subMeshIter, triangleIndex, iV3));
                }
            }
        }

        // For each corner, sums the face normals of every corner at the same position that either
        // shares its vertex index or whose face is within the smoothing angle of this corner's
        // face. The corner's own face is always included.
        foreach(KeyValuePair<VertexCoord, List<VertexData>> kvP in m_VertexDataDictionary)
        {
            List<VertexData> vertexDatasList = kvP.Value;
            for(int vertexDataIter = 0; vertexDataIter < vertexDatasList.Count; vertexDataIter++)
            {
                Vector3 currentNormal = new Vector3();
                VertexData currentVertexData = vertexDatasList[vertexDataIter];

                for (int vertexDataIter2 = 0; vertexDataIter2 < vertexDatasList.Count; vertexDataIter2++)
                {
                    VertexData verteDataToCheck2 = vertexDatasList[vertexDataIter2];

                    // Passing smooth angle check
                    if (currentVertexData.m_VertexIndex == verteDataToCheck2.m_VertexIndex)
                    {
                        // Corners that share a vertex index are added without the angle test,
                        // since that vertex can hold only one normal.
                        currentNormal += (m_TriangleNormals[verteDataToCheck2.m_MeshIndex][verteDataToCheck2.m_TriangleIndex]);
                    }
                    else
                    {
                        float dotResult = Vector3.Dot(m_TriangleNormals[currentVertexData.m_MeshIndex][currentVertexData.m_TriangleIndex], m_TriangleNormals[verteDataToCheck2.m_MeshIndex][verteDataToCheck2.m_TriangleIndex]);
                        // The dot product of two unit normals is the cosine of the angle between
                        // them, so this passes when that angle is at most smoothAngle.
                        if (dotResult >= cos)
                        {
                            currentNormal += (m_TriangleNormals[verteDataToCheck2.m_MeshIndex][verteDataToCheck2.m_TriangleIndex]);
                        }
                    }
                }

                // When several corners share a vertex index, each writes this slot and the last
                // one in the list sets the result. The sum is not weighted by triangle area.
                m_Normals[currentVertexData.m_VertexIndex] = (currentNormal.normalized);
            }
        }

        self.SetNormals(m_Normals);
    }
    
    /// <summary>
    /// Returns the next list in the ring after clearing it; the error branch runs only when the
    /// pool is empty.
    /// </summary>
    private static List<VertexData> GetNextAvailableVertextDataList()
    {
        if (m_VertexDataListPool.Count > m_NextAvailableVertexDataListIndex)
        {
            List<VertexData> vertexDataListToBeUsed = m_VertexDataListPool[m_NextAvailableVertexDataListIndex];
            vertexDataListToBeUsed.Clear();
            m_NextAvailableVertexDataListIndex++;
            if(m_NextAvailableVertexDataListIndex >= m_VertexDataListPool.Count)
            {
                m_NextAvailableVertexDataListIndex = 0;
            }
            return vertexDataListToBeUsed;
        }
        else
        {
            Debug.LogError("Error, cannot find available vertex data list!");
            return null;
        }
    }

    /// <summary>
    /// Hands out keys in ring order without checking whether they are in use; SmoothNormals relies
    /// on its vertex limit for that.
    /// </summary>
    private static VertexCoord GetNextAvailableVertexCoord()
    {
        VertexCoord vertexCoord = m_VertexCoordPool[m_NextAvailableVertexCoordIndex];
        m_NextAvailableVertexCoordIndex++;
        if (m_NextAvailableVertexCoordIndex >= m_VertexCoordPool.Count)
        {
            m_NextAvailableVertexCoordIndex = 0;
        }
        return vertexCoord;
    }

    private static VertexData GetNextAvailableVertexData()
    {
        // Grows the pool by one record when a call needs more than it holds; the new record stays
        // in the pool for later calls.
        if (m_NextAvailableVertexDataIndex >= m_VertexDataPool.Count)
        {
            m_VertexDataPool.Add(new VertexData(0, 0, 0));
        }
        VertexData vertexData = m_VertexDataPool[m_NextAvailableVertexDataIndex];
        m_NextAvailableVertexDataIndex++;
        return vertexData;
    }

    /// <summary>
    /// Fills the pool up to the capacity set in Init, which is 10000 lists.
    /// </summary>
    private static void GenerateVertexPoolList()
    {
        for(int poolIter = 0; poolIter < m_VertexDataListPool.Capacity; poolIter++)
        {
            m_VertexDataListPool.Add(new List<VertexData>(VERTEX_DATA_LIST_SIZE));
        }

        m_NextAvailableVertexDataListIndex = 0;
    }

    private static void GenerateVertexCoordPool()
    {
        for (int poolIter = 0; poolIter < m_VertexCoordPool.Capacity; poolIter++)
        {
            m_VertexCoordPool.Add(new VertexCoord(Vector3.zero));
        }

        m_NextAvailableVertexCoordIndex = 0;
    }

    private static void GenerateVertexDataPool()
    {
        for (int poolIter = 0; poolIter < m_VertexDataPool.Capacity; poolIter++)
        {
            m_VertexDataPool.Add(new VertexData(0, 0, 0));
        }

        m_NextAvailableVertexDataIndex = 0;
    }
    #endregion // Methods
}
