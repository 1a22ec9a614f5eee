/*
 * Handles dropping food onto a puppy feeder with several bowls. Drops are refused once every bowl
 * reports full. While an item is dragged over the feeder, every bowl's lid opens, and the lids
 * close again when that hint stops. A processed DROPPED_ON plays a particle effect over each bowl
 * that is not yet full, fills every bowl, then asks each puppy animation component to try its eat
 * animation, and finally completes the transformation.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuppyFeederTransformationComponent : TransformationComponent
{
    [SerializeField]
    protected List<PuppyFoodBowl> m_FoodBowls = new List<PuppyFoodBowl>();

    [SerializeField]
    protected List<PuppyFeederCharacterAnimationComponent> m_PuppyFeederCharacterAnimationComponents = new List<PuppyFeederCharacterAnimationComponent>();

    #region Public Functions

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Each bowl is initialised after the base setup.
        for (int i = 0; i < m_FoodBowls.Count; i++)
        {
            m_FoodBowls[i].Init();
        }
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        // Checked before the base rules, so a full feeder refuses any item; with an empty bowl
        // list it counts as full and every drop is refused.
        if (AreAllBowlFull())
        {
            return false;
        }

        return base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType, true, false);
        // Built before the null check but only used when transformation data exists.
        TransformationAnimationData transformationAnimationData = new TransformationAnimationData(this, otherTransformationComponent, actionType, transformationData, outputAnchor);

        if (transformationData != null)
        {
            // Only DROPPED_ON changes the bowls; other action types with data are still completed
            // below.
            switch (actionType)
            {
                case GameEnums.eActionType.DROPPED_ON:

                    OnDroppedOn(otherTransformationComponent);

                    break;
            }

            CompleteProcessTransformation(transformationAnimationData, false);
        }
    }

    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        base.PlayDropppedOnTransformationHintAsReceiver(draggingTransformationComponent);

        TryOpenLids();
    }

    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        base.StopDroppedOnTransformationHintAsReceiver(draggingTransformationComponent);

        TryCloseLids();
    }

    #endregion

    #region Private Functions

    protected void OnDroppedOn(TransformationComponent otherTransformationComponent)
    {
        // Runs before FillBowls because it picks bowls by their state before this drop.
        PlayFillEffect();

        FillBowls();

        for (int i = 0; i < m_PuppyFeederCharacterAnimationComponents.Count; i++)
        {
            m_PuppyFeederCharacterAnimationComponents[i].TryPlayEatAnimation();
        }
    }

    protected void PlayFillEffect()
    {
        for (int i = 0; i < m_FoodBowls.Count; i++)
        {
            if (!m_FoodBowls[i].IsFull)
            {
                // Pooled effect fetched by name for each bowl that is not full.
                ParticleSystem particleSystem = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);

                particleSystem.transform.position = m_FoodBowls[i].FillFXAnchor.position;

                particleSystem.Play();
            }
        }
    }

    protected void TryOpenLids()
    {
        for (int i = 0; i < m_FoodBowls.Count; i++)
        {
            m_FoodBowls[i].Open(true, false);
        }
    }

    protected void TryCloseLids()
    {
        for (int i = 0; i < m_FoodBowls.Count; i++)
        {
            m_FoodBowls[i].Close(false);
        }
    }

    protected void FillBowls()
    {
        for (int i = 0; i < m_FoodBowls.Count; i++)
        {
            m_FoodBowls[i].Fill();
        }
    }

    /// <summary>
    /// Returns true for an empty list.
    /// </summary>
    protected bool AreAllBowlFull()
    {
        for (int i = 0; i < m_FoodBowls.Count; i++)
        {
            if (!m_FoodBowls[i].IsFull)
            {
                return false;
            }
        }

        return true;
    }

    #endregion
}
