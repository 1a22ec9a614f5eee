/*
 * Furniture event controller for the puppy fortress. It exposes its ball-pit controller to the
 * slide interaction and initializes that controller once all interactive objects are initialized.
 * When event interactions are generated, it registers a single slide interaction built from the
 * inspector's container, transform, initial anchor and waypoint list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuppyFortressFurnitureEventController : BaseFurnitureEventController
{
    [Header("Slide BEI - Components")]

    [SerializeField]
    protected BallpitResurfaceController m_BallpitResurfaceController = null;

    [SerializeField]
    protected Transform m_CharacterAnimationContainer = null;

    [SerializeField]
    protected Transform m_CharacterAnimationTransform = null;

    [SerializeField]
    protected Transform m_CharacterAnimationTransformInitialAnchor = null;

    [SerializeField]
    protected List<Transform> m_AnimationWaypoints = new List<Transform>();


    public BallpitResurfaceController BallpitResurfaceController
    {
        get { return m_BallpitResurfaceController; }
    }

    public override void OnAllInteractiveObjectsInitialized()
    {
        base.OnAllInteractiveObjectsInitialized();
        // Runs after the base initialization, so the ball pit's anchor hooks and collider state
        // are set only once every interactive object is ready.
        m_BallpitResurfaceController.Initialize();
    }

    protected override void GenerateBEI()
    {
        base.GenerateBEI();
        PuppyFortressSlideEventInteraction firstEvent = new PuppyFortressSlideEventInteraction(m_CharacterAnimationContainer, m_CharacterAnimationTransform, m_CharacterAnimationTransformInitialAnchor, m_AnimationWaypoints);
        SetupBEI(firstEvent, true, 1, true, true);
    }
}
