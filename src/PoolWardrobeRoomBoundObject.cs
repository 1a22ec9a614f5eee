/*
 * Room object for the pool wardrobe: initializing the room initializes each interactive object in
 * a configured list, and cleaning up destroys whatever lies on its surfaces and any wash cloth
 * hanging on its hangers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolWardrobeRoomBoundObject : RoomBoundObject
{
    [SerializeField]
    protected WardrobeDistributorComponent m_WardrobeDistributorComponent;

    [Header("Pool Wardrobe - Components")]
    [SerializeField]
    protected List<InteractiveObject> m_InteractiveObjectsToInitialize = new List<InteractiveObject>();
    [SerializeField]
    protected List<SurfaceComponent> m_SurfaceComponents = new List<SurfaceComponent>();
    [SerializeField]
    protected List<WashClothHangerComponent> m_WashClothHangerComponents = new List<WashClothHangerComponent>();


    public WardrobeDistributorComponent WardrobeDistributorComponent
    {
        get
        { 
            return m_WardrobeDistributorComponent; 
        }
    }
 
    /// <summary>
    /// Ignores IsCurrentlySeenRoom and skips null entries in the list.
    /// </summary>
    public override void Initialize(bool IsCurrentlySeenRoom = false)
    {
        for (int i = 0; i < m_InteractiveObjectsToInitialize.Count; i++)
        {
            if (m_InteractiveObjectsToInitialize[i] != null)
            {
                m_InteractiveObjectsToInitialize[i].Initialize();
            }
        }
    }

    /// <summary>
    /// Overridden with no body, so no extra step runs when this room becomes the one in view.
    /// </summary>
    public override void ProcessRoomBecomesCurrentlySeenPostInitialization()
    {

    }

    public override void CleanUp()
    {
        for (int i = 0; i < m_SurfaceComponents.Count; ++i)
        {
            SurfaceComponent surface = m_SurfaceComponents[i];
            if (surface)
            {
                List<InteractiveObject> objectsOnSurface = surface.AttachedObjects;
                if (objectsOnSurface != null)
                {
                    // Walks from the end so that, if DetachObject removes the entry from
                    // AttachedObjects, no object still waiting in the list is skipped.
                    for (int j = objectsOnSurface.Count - 1; j >= 0; --j)
                    {
                        InteractiveObject objectOnSurface = objectsOnSurface[j];
                        if (objectOnSurface != null)
                        {
                            surface.DetachObject(objectOnSurface); // detach to do cleanup on it properly in StartDestruction
                            objectOnSurface.StartDestruction(false);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < m_WashClothHangerComponents.Count; ++i)
        {
            WashClothHangerComponent hanger = m_WashClothHangerComponents[i];

            // Only hangers currently holding a cloth are touched; the cloth is captured first so
            // its object can still be destroyed after the hanger lets go of it.
            if (hanger != null && hanger.CurrentWashClothComponent != null)
            {
                WashClothComponent washCloth = hanger.CurrentWashClothComponent;

                hanger.DetachWatchCloth(); // detach to do cleanup on washCloth properly in StartDestruction
                washCloth.InteractiveObject.StartDestruction(false);
            }
        }
    }
}
