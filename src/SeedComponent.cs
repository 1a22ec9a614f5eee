/*
 * Tints a seed icon by moving the UVs of a private mesh copy into the atlas cell set for its plant
 * type. Initialize copies the shared mesh so the shift does not reach other objects using it, and
 * OnDestroy destroys that copy.
 */
using UnityEngine;

public class SeedComponent: BaseInteractiveComponent
{
    [SerializeField]
    protected GameEnums.ePlantType m_PlantType;
    [SerializeField]
    protected MeshFilter m_SeedIconMeshFilter;

    private Mesh m_Mesh;

    public GameEnums.ePlantType PlantType
    {
        get
        {
            return m_PlantType;
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_Mesh != null)
        {
            Destroy(m_Mesh);
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject); //always call this
        m_Mesh = Instantiate(m_SeedIconMeshFilter.sharedMesh);
        m_SeedIconMeshFilter.sharedMesh = m_Mesh;

        // Change seed color
        SeedData seedData = SeedDataAccesser.GetSeedData();
        ChangeUV(m_PlantType, seedData, m_Mesh);
    }

    /// <summary>
    /// The cell index becomes a column and row, for example 4 by 2 cells with index 6 gives x = 2,
    /// y = 1 and offset (0.5, 0.5). The offsets are added to the current UVs, so calling this twice
    /// on one mesh shifts it twice. An index past the last cell is logged and nothing changes.
    /// </summary>
    public static void ChangeUV(GameEnums.ePlantType plantType, SeedData seedData, Mesh meshToSwap)
    {
        if (seedData.HasDataForPlantType(plantType))
        {
            int uvIndex = seedData.GetUVForType(plantType);
            if (uvIndex > seedData.HorizontalTextureCount * seedData.VerticalTextureCount - 1)
            {
                Debug.LogError("Color index given is too large");
                return;
            }

            int x = uvIndex % seedData.HorizontalTextureCount;
            int y = System.Convert.ToInt32(Mathf.Floor(uvIndex / seedData.HorizontalTextureCount)) % seedData.VerticalTextureCount;

            float offsetX = (float)x / seedData.HorizontalTextureCount;
            float offsetY = (float)y / seedData.VerticalTextureCount;

            Vector2[] uvs = meshToSwap.uv;
            for (int i = 0; i < uvs.Length; ++i)
            {
                uvs[i] = new Vector2(uvs[i].x + offsetX, uvs[i].y + offsetY);
            }

            meshToSwap.uv = uvs;
        }
    }
}
