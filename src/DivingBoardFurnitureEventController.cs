/*
 * Furniture event controller whose generated interaction is a diving board one. After the base
 * generation, it builds the interaction from the inherited character animation container,
 * transform, initial anchor and waypoints plus this board's animator, character anchor and diving
 * data. It then registers the interaction through SetupBEI.
 */
using System.Collections.Generic;
using UnityEngine;

public class DivingBoardFurnitureEventController : BasePoolBasedFurnitureEventController
{
    #region Exposed Fields 
    [Header("Diving Board FEC - Components")]
    [SerializeField] private Animator m_DivingBoardAnimationController;
    [SerializeField] private Transform m_DivingBoardCharacterAnchor;

    [Header("Diving Board FEC - Parameters")]
    [SerializeField] private List<DivingData> m_DivingDatas = new List<DivingData>();
    #endregion Exposed Fields 

    #region Protected Functions
    protected override void GenerateBEI()
    {
        base.GenerateBEI();

        var newDivingBEI = new DivingBoardEventInteraction(m_CharacterAnimationContainer, m_CharacterAnimationTransform, m_CharacterAnimationTransformInitialAnchor,
                                                    m_AnimationWaypoints, m_DivingBoardAnimationController, m_DivingBoardCharacterAnchor, m_DivingDatas);
        SetupBEI(newDivingBEI);
    }
    #endregion Protected Functions
}
