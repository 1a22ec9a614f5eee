/*
 * Sends a character meant for a sleep anchor to a linked sit anchor when it can't sleep there.
 * That happens when the character is reading, or when neighbor sleeping is disallowed and any
 * listed neighbor sleep anchor already holds a character. In that case, a different character
 * already on this anchor is removed first. The multiple-anchor owner is then forced onto the sit
 * anchor, and the drop is replayed there as DROPPED_ON. Otherwise the base handles the drop
 * normally.
 */
using System.Collections.Generic;
using UnityEngine;

public class SleepCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    [SerializeField]
    protected CharacterAnimationAnchorComponent m_SitCharacterAnimationAnchorComponent = null;
    [SerializeField]
    protected List<SleepCharacterAnimationAnchorComponent> m_NeighborsSleepCharacterAnchorComponents = new List<SleepCharacterAnimationAnchorComponent>();
    /// <summary>
    /// When true, a sleep anchor with an occupied neighbor turns drops into sitting.
    /// </summary>
    [SerializeField]
    protected bool m_CharacterCantSleepNextToEachOther = true;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_SitCharacterAnimationAnchorComponent = null;
    }

    protected override bool OnCharacterDropped(InteractiveObject interactiveObject)
    {
        if (IsCharacterReading(interactiveObject) || (m_CharacterCantSleepNextToEachOther && IsCharacterSleepingInNeighborSleepAnchor()))
        {
            // When the same character is dropped again, it is not removed from this anchor before
            // being redirected.
            if (m_Character != interactiveObject)
            {
                TryRemoveExistingCharacter();
            }

            m_MultipleCharacterAnchorComponentAssociated.ForceCharacterAnimationAnchorComponent(m_SitCharacterAnimationAnchorComponent);

            return m_SitCharacterAnimationAnchorComponent.ProcessInteraction(interactiveObject, GameEnums.eActionType.DROPPED_ON);
        }
        else
        {
            return base.OnCharacterDropped(interactiveObject);
        }
    }

    protected bool IsCharacterReading(InteractiveObject interactiveObject)
    {
        CharacterComponent characterComponent = interactiveObject.GetInteractiveComponent<CharacterComponent>();
        return characterComponent.CharacterHandsManager.IsReading;
    }

    /// <summary>
    /// True as soon as any non-null neighbor has a character. Null entries and an empty list give
    /// false.
    /// </summary>
    protected bool IsCharacterSleepingInNeighborSleepAnchor()
    {
        for (int i = 0; i < m_NeighborsSleepCharacterAnchorComponents.Count; i++)
        {
            if (m_NeighborsSleepCharacterAnchorComponents[i] != null && m_NeighborsSleepCharacterAnchorComponents[i].Character != null)
            {
                return true;
            }
        }

        return false;
    }
}
