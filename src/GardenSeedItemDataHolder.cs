/*
 * Gives each seed item its own copy of the icon mesh, with UVs set for m_PlantType through
 * SeedComponent.ChangeUV. Awake and Initialize both call SetUV, and the m_SerializedUVInitialized
 * flag makes every call after the first do nothing. OnDestroy destroys the copied mesh.
 */
using UnityEngine;


public class GardenSeedItemDataHolder: ItemDataHolder
{
    [SerializeField] protected GameEnums.ePlantType     m_PlantType;
    [SerializeField] protected MeshFilter               m_SeedIconVisual;
    [SerializeField, HideInInspector] protected bool    m_SerializedUVInitialized;

    protected Mesh m_SavedMesh;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Destroy(m_SavedMesh);
    }

    protected void Awake()
    {
        SetUV();
    }

    public override void Initialize(bool checkForLocks)
    {
        base.Initialize(checkForLocks);

        SetUV();
    }

    protected void SetUV()
    {
        if (!m_SerializedUVInitialized)
        {
            // Copying first means ChangeUV alters only this object's mesh, not the original
            // sharedMesh.
            m_SavedMesh = Instantiate(m_SeedIconVisual.sharedMesh);
            m_SeedIconVisual.sharedMesh = m_SavedMesh;
            SeedData seedData = SeedDataAccesser.GetSeedData();
            SeedComponent.ChangeUV(m_PlantType, seedData, m_SavedMesh);
            m_SerializedUVInitialized = true;
        }
    }
}
