/*
 * Pool slide controller that, after the base class builds its interaction, creates a
 * PoolSlideEventInteraction from the base animation setup plus the slide's splash particles and
 * the separate animal waypoints, then registers it through SetupBEI.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolSlideFurnitureEventController : BasePoolBasedFurnitureEventController
{
    [SerializeField]
    protected ParticleSystem m_SlideSplash;
    
    [SerializeField]
    protected List<Transform> m_AnimalAnimationWaypoints = new List<Transform>();
    public List<Transform> AnimalAnimationWaypoints
    {
        get { return m_AnimalAnimationWaypoints; }
    }

    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        PoolSlideEventInteraction poolSlide = new PoolSlideEventInteraction(m_CharacterAnimationContainer, m_CharacterAnimationTransform, m_CharacterAnimationTransformInitialAnchor, m_AnimationWaypoints, m_AnimalAnimationWaypoints, m_SlideSplash);
        SetupBEI(poolSlide);
    }
}
