/*
 * Ties a character's drop and removal at this anchor to a sink's hand-washing cycle. When a
 * character with both hands empty is dropped, it subscribes OnHandWashingDone to the sink and
 * starts washing. When washing completes, that handler unsubscribes itself and plays
 * m_AnimationNameOnActivityDone on the character. Dropping also closes the listed taps and makes
 * them untappable, and removing the character stops washing, unsubscribes and makes the taps
 * tappable again. PlayAnimation runs the base animation only for empty-handed characters.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameEnums;

/// <summary>
/// Custom character animation anchor component 
/// for lavatory minigame
/// </summary>
public class LavatoryCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    #region Inspector Fields and properties 
    /// <summary>
    /// Trigger played on the character once the sink reports that hand washing is done.
    /// </summary>
    [Header("Lavatory CAAC")]
    [SerializeField]
    protected eCharacterAnimationTriggers m_AnimationNameOnActivityDone = default(eCharacterAnimationTriggers);

    [SerializeField]
    protected BathroomSinkComponent m_BathroomSinkComponent;

    [SerializeField]
    protected List<BaseTapOpenComponent> m_BaseTapOpenComponents;
    #endregion

    #region Base Overidden
    public override void OnCharacterRemoved()
    {
        base.OnCharacterRemoved();

        if (m_BathroomSinkComponent != null)
        {
            m_BathroomSinkComponent.StopHandWashing();
            m_BathroomSinkComponent.RemoveActionFromOnHandWashingDone(OnHandWashingDone);

            // Undoes the untappable state that OnCharacterDropped sets on these taps.
            for (int i = 0; i < m_BaseTapOpenComponents.Count; ++i)
            {
                m_BaseTapOpenComponents[i].InteractiveObject.IsTappable = true;
            }
        }
    }

    protected override bool OnCharacterDropped(InteractiveObject interactiveObject)
    {
        bool result = base.OnCharacterDropped(interactiveObject);

        CharacterComponent droppedCharacterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();

        // A character holding something in either hand is dropped without starting hand washing.
        if (m_BathroomSinkComponent != null && IsHandEmpty(droppedCharacterComponent))
        {
            // Subscribed before StartHandWashing so the completion callback is attached before
            // washing begins.
            m_BathroomSinkComponent.AddActionToOnHandWashingDone(OnHandWashingDone);
            m_BathroomSinkComponent.StartHandWashing();
        }

        // Runs even when no sink is set or the hands are full, so the taps are closed and locked
        // while any character is here.
        for (int i = 0; i < m_BaseTapOpenComponents.Count; ++i)
        {
            m_BaseTapOpenComponents[i].SetOpenState(false, false);
            m_BaseTapOpenComponents[i].InteractiveObject.IsTappable = false;
        }

        return result;
    }
    #endregion

    #region Protected Main Methods
    /// <summary>
    /// On final event callback to
    /// trigger finishing character animation.
    /// </summary>
    protected void OnHandWashingDone()
    {
        if (m_BathroomSinkComponent != null)
        {
            // Unsubscribing here keeps a later completion on the same sink from replaying the
            // trigger.
            m_BathroomSinkComponent.RemoveActionFromOnHandWashingDone(OnHandWashingDone);
        }

        if (m_Character != null)
        {
            m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController.PlayTrigger(m_AnimationNameOnActivityDone, true);
        }
    }

    protected override void PlayAnimation(CharacterComponent characterComponent)
    {
        if (!IsHandEmpty(characterComponent))
        {
            return;
        }

        base.PlayAnimation(characterComponent);
    }

    #endregion


    #region Private and Helper Methods
    private bool IsHandEmpty(CharacterComponent characterComponent)
    {
        // A null component or a missing hands manager counts as empty, so both checks fall through
        // to true.
        if (characterComponent != null)
        {
            CharacterHandsManager characterHandsManager = characterComponent.CharacterHandsManager;
            if (characterHandsManager != null)
            {
                if (characterHandsManager.ContainsObjectInHand(eCharacterHand.LEFT)
                    || characterHandsManager.ContainsObjectInHand(eCharacterHand.RIGHT))
                {
                    return false;
                }
            }
        }

        return true;
    }
    #endregion
}
