/*
 * Microphone anchor that lets a character who is playing a guitar keep it and sing. Adding a
 * character subscribes to that character's hand changes and records whether it is playing a
 * guitar; the hand callback then switches between singing and the normal anchor animation. Both
 * removal and destruction unsubscribe.
 */
using UnityEngine;

public class MicrophoneInstrumentCharacterAnimationAnchorComponent : InstrumentCharacterAnimationAnchorComponent
{
    protected CharacterHandsManager m_CharacterHandsManager;
    /// <summary>
    /// Read once in OnCharacterAdded; the hands callback does not refresh it.
    /// </summary>
    protected bool m_IsPlayingGuitar;

    #region Monobehaviour Methods
    private void OnDestroy()
    {
        base.OnDestroy();

        if (m_CharacterHandsManager != null)
        {
            // Unsubscribing here as well covers an anchor that is destroyed while still occupied.
            m_CharacterHandsManager.m_OnBothHandsStatusChanged -= OnCharacterHandsStatusChanged;
        }
    }
    #endregion

    #region Anchor Methods
    protected override void OnCharacterAdded()
    {
        m_CharacterHandsManager = m_Character.GetInteractiveComponent<CharacterComponent>().CharacterHandsManager;
        m_CharacterHandsManager.m_OnBothHandsStatusChanged += OnCharacterHandsStatusChanged;
        m_IsPlayingGuitar = m_CharacterHandsManager.IsPlayingGuitar;

        // Saved so they can be restored after the base call.
        Transform handsConnectorAnchor = m_AnchorToDropObjectFromCharacterHands;
        bool dropObjectsFromHand = m_DropObjectsFromHand;
        if (m_IsPlayingGuitar)
        {
            // Clearing the drop settings stops the base add from taking the guitar out of the
            // character's hands.
            m_DropObjectsFromHand = false;
            m_AnchorToDropObjectFromCharacterHands = null;
        }

        base.OnCharacterAdded();

        //Only after last overridden action, put back the reference, since most of the methods rely on the anchor object
        if (m_IsPlayingGuitar)
        {
            m_AnchorToDropObjectFromCharacterHands = handsConnectorAnchor;
            m_DropObjectsFromHand = dropObjectsFromHand;
        }
    }

    public override void OnCharacterRemoved()
    {
        if (m_CharacterHandsManager != null)
        {
            m_CharacterHandsManager.m_OnBothHandsStatusChanged -= OnCharacterHandsStatusChanged;
        }

        base.OnCharacterRemoved();
    }
    #endregion

    protected override void PlayAnimation(CharacterComponent characterComponent)
    {
        base.PlayAnimation(characterComponent);
        if (m_IsPlayingGuitar)
        {
            // Singing plays on the head, on top of the base animation.
            characterComponent.CharacterAnimationController.PlayHeadAnimation(GameEnums.eCharacterAnimation.SING);
        }
    }

    protected void OnCharacterHandsStatusChanged(bool added, InteractiveObject interactiveObject)
    {
        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        // When an object is added to the hands the character sings; when one is removed the full
        // anchor animation is replayed, which adds singing only if a guitar was recorded at add
        // time.
        if (added)
        {
            characterComponent.CharacterAnimationController.PlayHeadAnimation(GameEnums.eCharacterAnimation.SING);
        }
        else
        {
            PlayAnimation(characterComponent);
        }
    }
}
