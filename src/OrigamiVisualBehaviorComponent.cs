using UnityEngine;
using System.Collections;

/// <summary>
/// Special case of visual behavior for Origami prefabs (only case of a prefab made in Unity).
/// Allows the change of UV for different type of Origami.
/// </summary>
public class OrigamiVisualBehaviorComponent : VisualBehaviourComponent
{
    private const string SAVE_COLOR_INDEX = "SAVE_COLOR_INDEX";

    //Info about Atlas. Vertical = 4, Horizontal = 2, total combinations = 8
    protected const int m_HorizontalTexturesCount = 2;
    protected const int m_VerticalTexturesCount = 4;

    [SerializeField]
    protected MeshFilter m_OrigamiMeshFilter;

    //Current index is the color of object
    [Header("Texture UV different count")]
    protected int m_ColorIndex = -1;

    private Mesh m_Mesh;
    private Vector2[] m_BaseUVs;

    public int ColorIndex { get { return m_ColorIndex; } }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_Mesh != null)
        {
            Destroy(m_Mesh);
        }

        if (m_OrigamiMeshFilter != null)
        {
            Destroy(m_OrigamiMeshFilter);
        }
    }

    /// <summary>
    /// Set the UV based on index
    /// </summary>
    public void ChangeUV(int index = -1)
    {
        //If index is inferior to 0, then randomly set it
        if (index < 0)
        {
            // Random.Range with ints excludes the upper bound, so a random index is 0..7, one of
            // the eight atlas cells.
            index = UnityEngine.Random.Range(0, 8);
        }

        m_ColorIndex = index;

        // The stored index stays at the out-of-range value even though no UV is applied.
        if (m_ColorIndex > m_VerticalTexturesCount * m_HorizontalTexturesCount - 1)
        {
            Debudge.LogError("Origami Color index given is too large");
            return;
        }

        //Do the calculations to determine which Texture to take in atlas
        int horizontalIndex = m_ColorIndex % m_VerticalTexturesCount;
        int verticalIndex = System.Convert.ToInt32(Mathf.Floor((m_ColorIndex / m_VerticalTexturesCount)) % m_HorizontalTexturesCount);

        float horizontalOffset = (float)horizontalIndex / (float)m_VerticalTexturesCount;
        float verticalOffset = (float)verticalIndex / (float)m_HorizontalTexturesCount;

        // Reading MeshFilter.mesh gives this object its own mesh instance, which OnDestroy then
        // destroys.
        m_Mesh = m_OrigamiMeshFilter.mesh;
        if (m_BaseUVs == null)
        {
            m_BaseUVs = m_Mesh.uv;
        }
        Vector2[] meshUVs = (Vector2[])m_BaseUVs.Clone();

        for (int i = 0; i < meshUVs.Length; i++)
        {
            // Offsets are added to the mesh's original UVs, so each call starts from the same base.
            meshUVs[i] = new Vector2(meshUVs[i].x + verticalOffset, meshUVs[i].y + horizontalOffset);
        }

        m_Mesh.uv = meshUVs;
    }

    public override Hashtable Save()
    {
        Hashtable savedTable = base.Save();

        if (savedTable == null)
        {
            savedTable = new Hashtable();
        }

        // Hashtable.Add throws if the base save already holds this key.
        savedTable.Add(SAVE_COLOR_INDEX, m_ColorIndex);

        return savedTable;
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);

        // Throws if the save has no colour entry, since content[key] is then null.
        m_ColorIndex = int.Parse(content[SAVE_COLOR_INDEX].ToString());

        // A stored -1 makes ChangeUV pick a new random colour on load.
        ChangeUV(m_ColorIndex);
    }
}
