using UnityEngine;

/// <summary>
/// Anchor that plays the instrument while a character is anchored to it.
/// </summary>
public class InstrumentCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    // Serialized Fields
    [SerializeField]
    protected MusicInstrument m_MusicInstrument;

    // Protected
    protected bool m_DropObjectsFromHand = true;

    /// <summary>
    /// Initializes the component.
    /// </summary>
    /// <param name="interactiveObject"></param>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_MusicInstrument.Initialize();
    }

    /// <summary>
    /// Triggers destruction of the interactive object to which the interactive component is attached.
    /// This accounts for the ownership removal and reclaiming of the fixture for furniture.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        m_MusicInstrument.StartDestruction();
    }

    /// <summary>
    /// Play the instrument solo.
    /// </summary>
    public void PlaySolo()
    {
        if (m_MusicInstrument != null)
        {
            m_MusicInstrument.PlaySolo();
        }
    }

    /// <summary>
    /// Triggers when a character has been anchored on it.
    /// </summary>
    protected override void OnCharacterAdded()
    {
        // Hands are cleared only when there is no specific anchor to drop held objects onto and
        // subclasses have not turned this off.
        if (m_AnchorToDropObjectFromCharacterHands == null && m_DropObjectsFromHand)
        {
            // Clearing happens before the base call, so the character is already empty-handed when
            // it is anchored.
            m_Character.GetInteractiveComponent<CharacterComponent>().CharacterHandsManager.ClearHands(null, false);
        }

        base.OnCharacterAdded();

        // Checked after the base call, since the base may leave no character anchored.
        if (m_Character != null)
        {
            m_MusicInstrument.Play(m_Character.GetInteractiveComponent<CharacterComponent>());
        }
    }

    /// <summary>
    /// Triggers when the character anchored on it has been removed.
    /// </summary>
    public override void OnCharacterRemoved()
    {
        base.OnCharacterRemoved();
        m_MusicInstrument.Stop();
        m_MusicInstrument.CurrentCharacterComponent = null;
    }
}
