/*
 * Puppy feeder anchor that runs a feeding loop between the character's animations and the food
 * bowl. When the anchor animation plays and the bowl is closed, the puppy pushes the feeder
 * button; the button callback opens the bowl, and the end of the push animation tries eating. Each
 * eating loop removes a portion, an emptied bowl ends with the eat-done animation, and a bowl that
 * is empty at the start triggers the deception animation. Animation callbacks are registered when
 * a character is added and unregistered when it is removed.
 */
using UnityEngine;
using System.Collections.Generic;
public class PuppyFeederCharacterAnimationComponent : CharacterAnimationAnchorComponent
{
    protected const float EXIT_MOVE_DURATION = 0.5f;
    protected const float EXIT_ROTATION_DURATION = 0.375f;

    [SerializeField]
    protected PuppyFoodBowl m_PuppyFoodBowl;

    #region Properties
    protected override float ExitMoveDuration { get { return EXIT_MOVE_DURATION; } }
    protected override float ExitRotationDuration { get { return EXIT_ROTATION_DURATION; } }

    #endregion

    public void TryPlayEatAnimation()
    {
        // Does nothing while no character occupies the anchor.
        if (!m_IsEmpty)
        {
            if (m_PuppyFoodBowl.IsEmpty)
            {
                m_Character.GetInteractiveComponent<AnimalCharacterComponent>().PlayDeceptionAnimation();
            }
            else
            {
                if (m_Character != null)
                {
                    AnimalCharacterComponent animalCharacterComponent = m_Character.GetInteractiveComponent<AnimalCharacterComponent>();
                    if (animalCharacterComponent != null)
                    {
                        // Flag set before the activity starts; OnCharacterAdded clears it for each
                        // new character.
                        m_CustomActivityWishCompletedOverride = true;
                        animalCharacterComponent.OnActivityStarted(this.InteractiveObject);
                        animalCharacterComponent.PlayEatInBowlAnimation();
                    }
                }
            }
        }
    }

    #region Anchor Methods

    protected override void PlayAnimation(CharacterComponent characterComponent)
    {
        // Feeding start announces the character as a removed common object;
        // OnCharacterIdleBehaviourStart sends the matching added notice.
        KeyValuePair<string, object> info = new KeyValuePair<string, object>("CommonObjectRemoved", m_Character);
        m_ComponentNotifier.Notify(info);

        // A closed bowl must be opened through the button first; an open bowl goes straight to
        // eating.
        if (m_PuppyFoodBowl.IsClosed)
        {
            PlayPushFeederButtonAnimation();
        }
        else
        {
            TryPlayEatAnimation();
        }
    }

    protected void PlayPushFeederButtonAnimation()
    {
        if (!m_IsEmpty)
        {
            m_Character.GetInteractiveComponent<AnimalCharacterComponent>().PlayPushFeederButtonAnimation();
        }
    }
    protected override void OnCharacterAdded()
    {
        // Cleared before the base add so a previous character's flag does not carry over.
        m_CustomActivityWishCompletedOverride = false;

        base.OnCharacterAdded();

        if (m_Character != null)
        {
            // The callbacks are registered only when the base add actually left a character on the
            // anchor.
            RegisterToEatInBowlActions();
            RegisterToCharacterIdleBehaviourStart();
        }
    }

    public override void OnCharacterRemoved()
    {
        UnregisterToEatInBowlActions();
        UnregisterToCharacterIdleBehaviourStart();

        base.OnCharacterRemoved();
    }

    protected void OnPuppyEatInBowlLoopAnimationDone()
    {
        // One portion is removed per finished loop; for example, a bowl with 3 portions is emptied
        // by the third loop, which then plays the done animation.
        m_PuppyFoodBowl.RemoveAPortion();

        if (m_PuppyFoodBowl.IsEmpty)
        {
            m_Character.GetInteractiveComponent<AnimalCharacterComponent>().PlayEatInBowlDoneAnimation();
        }
    }

    protected void OnPuppyPushFeederButtonAnimationDone()
    {
        // After the push animation, eating is tried again, and it turns into a deception animation
        // if the bowl is still empty.
        TryPlayEatAnimation();
    }

    protected void OnFeederButtonPushed()
    {
        // Callback from the character's animation controller; it opens the bowl so a later eat
        // attempt can find food.
        m_PuppyFoodBowl.Open(false, false);
    }

    protected void RegisterToEatInBowlActions()
    {
        if (m_Character != null)
        {
            // The cast assumes the character's controller is an
            // AnimalCharacterAnimationController.
            AnimalCharacterComponent animalCharacterComponent = m_Character.GetInteractiveComponent<AnimalCharacterComponent>();
            (animalCharacterComponent.CharacterAnimationController as AnimalCharacterAnimationController).RegisterToEatInBowlActions(OnPuppyEatInBowlLoopAnimationDone, OnPuppyPushFeederButtonAnimationDone, OnFeederButtonPushed);
        }
    }

    protected void UnregisterToEatInBowlActions()
    {
        if (m_Character != null)
        {
            AnimalCharacterComponent animalCharacterComponent = m_Character.GetInteractiveComponent<AnimalCharacterComponent>();
            (animalCharacterComponent.CharacterAnimationController as AnimalCharacterAnimationController).UnregisterToEatInBowlActions(OnPuppyEatInBowlLoopAnimationDone, OnPuppyPushFeederButtonAnimationDone, OnFeederButtonPushed);
        }
    }

    protected void RegisterToCharacterIdleBehaviourStart()
    {
        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            characterComponent.CharacterAnimationController.m_OnIdleBehaviourStart += OnCharacterIdleBehaviourStart;
        }
    }

    protected void UnregisterToCharacterIdleBehaviourStart()
    {
        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            characterComponent.CharacterAnimationController.m_OnIdleBehaviourStart -= OnCharacterIdleBehaviourStart;
        }
    }

    protected void OnCharacterIdleBehaviourStart()
    {
        KeyValuePair<string, object> info = new KeyValuePair<string, object>("CommonObjectAdded", m_Character);
        m_ComponentNotifier.Notify(info);
    }
    #endregion


}
