/*
 * Keeps an arrow hint playing on one character for as long as at least one clothing customization
 * component is registered with it. Constructing a handler subscribes to the character's
 * interactive object destroy and drag-begin callbacks, then registers the first component, which
 * tries to play the hint and pause the character's ongoing wish. Removing the last component, or
 * the character being destroyed or dragged, hides the hint and runs CleanUp. CleanUp detaches the
 * callbacks, drops its references and raises OnCleanedUp so that the owning solver can drop this
 * handler from its list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterClothingHintHandler
{
    #region Members

    /// <summary>
    /// Backing delegate for OnCleanedUp, invoked with this handler at the end of CleanUp.
    /// </summary>
    private Action<CharacterClothingHintHandler> m_OnCleanedUp;

    private CharacterComponent m_CharacterComponent;
    /// <summary>
    /// Components keeping the hint alive; each is added once, and emptying the list ends the
    /// handler.
    /// </summary>
    private List<CharacterCustomizationComponent> m_AssociatedCustomizationComponents = new List<CharacterCustomizationComponent>();

    #endregion
    #region Public

    /// <summary>
    /// One callback serves both destruction and drag start, so either event hides the hint and
    /// cleans up. Registering the first component here already attempts to play the hint.
    /// </summary>
    public CharacterClothingHintHandler(CharacterComponent characterCompnent, CharacterCustomizationComponent characterCustomizationComponent)
    {
        m_CharacterComponent = characterCompnent;

        m_CharacterComponent.InteractiveObject.AddOnObjectDestroyedAction(OnInteractiveObjectNoLongerAvailable);
        m_CharacterComponent.InteractiveObject.AddOnObjectDragBeginAction(OnInteractiveObjectNoLongerAvailable);

        RegisterCharacterCustomizationCompoment(characterCustomizationComponent);
    }

    /// <summary>
    /// add removes before adding, so subscribing the same delegate twice leaves one subscription
    /// and CleanUp notifies it once.
    /// </summary>
    public event Action<CharacterClothingHintHandler> OnCleanedUp
    {
        add
        {
            m_OnCleanedUp -= value;
            m_OnCleanedUp += value;
        }
        remove
        {
            m_OnCleanedUp -= value;
        }
    }
    public GameEnums.eCharacters CharacterType
    {
        get
        {
            return m_CharacterComponent.CharacterName;
        }
    }

    /// <summary>
    /// True only when both arguments are non-null, the character accepts the customization and is
    /// not in a conversation.
    /// </summary>
    public static bool CanCreateCharacterClothingHintHanlder(CharacterComponent characterComponent, CharacterCustomizationComponent characterCustomizationComponent)
    {
        if(characterComponent == null || characterCustomizationComponent == null)
        {
            return false;
        }

        if(characterComponent.IsCustomizationAcceptable(characterCustomizationComponent) 
            && !characterComponent.IsInConversation)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Callbacks are detached before the character reference is dropped; the notification comes
    /// last, once the handler is emptied. The hint is not stopped here, so callers hide it first.
    /// </summary>
    public void CleanUp()
    {
        if(m_CharacterComponent != null)
        {
            m_CharacterComponent.InteractiveObject.RemoveOnObjectDestroyedAction(OnInteractiveObjectNoLongerAvailable);
            m_CharacterComponent.InteractiveObject.RemoveOnObjectDragBeginAction(OnInteractiveObjectNoLongerAvailable);
        }

        m_CharacterComponent = null;

        if(m_AssociatedCustomizationComponents != null)
        {
            m_AssociatedCustomizationComponents.Clear();
            m_AssociatedCustomizationComponents = null;
        }

        if(m_OnCleanedUp != null)
        {
            m_OnCleanedUp(this);
        }
    }

    /// <summary>
    /// Registering is idempotent, and TryShowArrowHint only plays when the hint is not already
    /// playing.
    /// </summary>
    public void RegisterCharacterCustomizationCompoment(CharacterCustomizationComponent characterCustomizationComponent)
    {
        if (!m_AssociatedCustomizationComponents.Contains(characterCustomizationComponent))
        {
            m_AssociatedCustomizationComponents.Add(characterCustomizationComponent);
        }

        TryShowArrowHint();
    }
    public void UnregisterCahracterCustomizationComponent(CharacterCustomizationComponent characterCustomizationComponent)
    {
        m_AssociatedCustomizationComponents.Remove(characterCustomizationComponent);

        // If there are no more characterCustomizationComponents, we perform clean up.
        if(m_AssociatedCustomizationComponents.Count <= 0)
        {
            // Hiding must come before CleanUp, which nulls the character reference that
            // HasValidComponents checks.
            TryHideArrowHint();
            CleanUp();
        }
    }
    #endregion

    #region Private

    private bool HasValidComponents()
    {
        if (m_CharacterComponent != null && m_CharacterComponent.CharacterClothingArrorHint != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The character's ongoing wish is paused before the hint plays, so the two do not run
    /// together.
    /// </summary>
    private void TryShowArrowHint()
    {
        if (HasValidComponents() && !m_CharacterComponent.CharacterClothingArrorHint.IsHintPlaying)
        {
            m_CharacterComponent.WishReceiver.TryPauseOngoingWish();
            m_CharacterComponent.CharacterClothingArrorHint.PlayHint();
        }
    }

    /// <summary>
    /// Undoes TryShowArrowHint: resumes the wish, shows its bubble when one exists, then stops the
    /// hint.
    /// </summary>
    private void TryHideArrowHint()
    {
        if (HasValidComponents() && m_CharacterComponent.CharacterClothingArrorHint.IsHintPlaying)
        {
            m_CharacterComponent.WishReceiver.TryResumeOngoingWish();

            if(m_CharacterComponent.WishReceiver.WishBubble != null)
            {
                m_CharacterComponent.WishReceiver.WishBubble.Show();
            }

            m_CharacterComponent.CharacterClothingArrorHint.StopHint();
        }
    }

    /// <summary>
    /// The passed object is not used; any destroy or drag-begin event of the character ends this
    /// handler.
    /// </summary>
    private void OnInteractiveObjectNoLongerAvailable(InteractiveObject interactiveObject)
    {
        TryHideArrowHint();
        CleanUp();
    }

    #endregion
}
