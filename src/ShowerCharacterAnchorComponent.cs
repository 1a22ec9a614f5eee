/*
 * Adds shower-specific rules to a character animation anchor. A character dropped onto it is
 * refused while the linked shower door is closed. The character's wish receiver is paused while it
 * is on the anchor. A held pet can be put down at a set anchor. ProcessInteraction stores the
 * action type before delegating, so the drop check can tell a DROPPED_ON drop from other actions.
 * Preview listeners are told only about characters that are being touched or were just dragged out
 * of the tray, and the listener is cleared on pre-destruction and on destroy.
 */
using System;
using UnityEngine;

public class ShowerCharacterAnchorComponent : CharacterAnimationAnchorComponent
{
    [SerializeField]
    protected TapRotateOpenComponent m_ShowerDoor = null;
    [SerializeField]
    protected Transform m_PetDropAnchor = null;

    /// <summary>
    /// Action type of the most recent ProcessInteraction call, read later by OnCharacterDropped.
    /// </summary>
    protected GameEnums.eActionType m_CurrentActionType = default(GameEnums.eActionType);

    public Action<CharacterComponent> m_OnCharacterPreviewStart = null;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_OnCharacterPreviewStart = null;
    }

    /// <summary>
    /// The base handling always runs. The listener is only raised for previews caused by direct
    /// touch or a fresh drag from the tray.
    /// </summary>
    public override void OnCharacterPreviewStart(CharacterComponent characterComponent)
    {
        base.OnCharacterPreviewStart(characterComponent);

        if (characterComponent.InteractiveObject.IsBeingPhysicallyTouched || characterComponent.InteractiveObject.IsJustDraggedOutOfTray)
        {
            m_OnCharacterPreviewStart.SafeInvoke(characterComponent);
        }
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        m_OnCharacterPreviewStart = null;
    }

    /// <summary>
    /// Resumes the wish receiver before the base removal runs, while m_Character still points at
    /// the character on the anchor.
    /// </summary>
    public override void OnCharacterRemoved()
    {
        ToggleWishBubblePause(false);
        base.OnCharacterRemoved();
    }

    public override bool ProcessInteraction(InteractiveObject interactiveObject, GameEnums.eActionType actionType)
    {
        m_CurrentActionType = actionType;

        return base.ProcessInteraction(interactiveObject, actionType);
    }

    /// <summary>
    /// Drops only when the character holds, with both hands, an object that itself has a
    /// CharacterComponent. The objects are released at m_PetDropAnchor.
    /// </summary>
    public void DropPetInCharacterHand()
    {
        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            if (characterComponent != null)
            {
                InteractiveObject interactiveHand = characterComponent.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.BOTH);
                if (interactiveHand != null && interactiveHand.GetInteractiveComponent<CharacterComponent>() != null)
                {
                    characterComponent.DropObjects(m_PetDropAnchor, false);
                }
            }
        }
    }

    protected override void OnCharacterAdded()
    {
        base.OnCharacterAdded();
        ToggleWishBubblePause(true);
    }

    /// <summary>
    /// A closed door blocks only DROPPED_ON drops. Without a door reference, or for other action
    /// types, the base decides.
    /// </summary>
    protected override bool OnCharacterDropped(InteractiveObject interactiveObject)
    {
        if(m_CurrentActionType == GameEnums.eActionType.DROPPED_ON && m_ShowerDoor!=null && m_ShowerDoor.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSED)
        {
            return false;
        }
        return base.OnCharacterDropped(interactiveObject);
    }

    private void ToggleWishBubblePause(bool pause)
    {
        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        if (characterComponent != null && characterComponent.WishReceiver != null)
        {
            if (pause)
            {
                characterComponent.WishReceiver.PauseReceiver();
            }
            else
            {
                characterComponent.WishReceiver.ResumeReceiver();
            }
        }
    }
}
