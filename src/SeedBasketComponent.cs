/*
 * Shows one seed-bag icon per configured plant type and sets each icon mesh's UVs for that plant.
 * Initialize gives each icon a private mesh copy, and StartDestruction destroys those copies.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Rendering;

public class SeedBasketComponent : BaseInteractiveComponent
{
    [SerializeField]
    protected List<SeedBagIcon> m_SeedBagIcons = null;

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        for (int i = 0; i < m_SeedBagIcons.Count; ++i)
        {
            // Copying the shared mesh first keeps ChangeUV from editing the mesh asset that other
            // filters share.
            m_SeedBagIcons[i].SavedMesh = Object.Instantiate(m_SeedBagIcons[i].Icon.sharedMesh);
            m_SeedBagIcons[i].Icon.sharedMesh = m_SeedBagIcons[i].SavedMesh;
            SeedComponent.ChangeUV(m_SeedBagIcons[i].PlantType, SeedDataAccesser.GetSeedData(), m_SeedBagIcons[i].SavedMesh);
        }
    }

    public override void StartDestruction(bool detachGameplayDependencies = false)
    {
        base.StartDestruction(detachGameplayDependencies);

        for (int i = 0; i < m_SeedBagIcons.Count; ++i)
        {
            if (m_SeedBagIcons[i].SavedMesh != null)
            {
                Object.Destroy(m_SeedBagIcons[i].SavedMesh);
            }
        }
    }

    [System.Serializable]
    protected class SeedBagIcon
    {
        [SerializeField]
        protected MeshFilter m_Icon = null;
        [SerializeField]
        protected GameEnums.ePlantType m_PlantType = GameEnums.ePlantType.NONE;

        /// <summary>
        /// A runtime-only copy that is not serialized. It stays null until Initialize runs, which
        /// is why StartDestruction checks it.
        /// </summary>
        protected Mesh m_SavedMesh;

        public MeshFilter Icon { get { return m_Icon; } }
        public GameEnums.ePlantType PlantType { get { return m_PlantType; } }
        public Mesh SavedMesh { get { return m_SavedMesh; } set { m_SavedMesh = value; } }
    }
}
