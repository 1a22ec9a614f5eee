using static GameEnums;
using UnityEngine;

/// <summary>
/// Held-instrument behaviour: plays while a human holds it and pauses while it is being dragged.
/// </summary>
public class InstrumentInHandSpecificationsComponent : InHandSpecificationsComponent
{
    // Serialized Fields
    [SerializeField]
    protected MusicInstrument m_MusicInstrument;

    // Private Members
    private bool m_WasForceStopped;

    // Properties
    public MusicInstrument MusicInstrument
    {
        get { return m_MusicInstrument; }
    }

    /// <summary>
    /// Initializes the component.
    /// </summary>
    /// <param name="interactiveObject"></param>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_MusicInstrument.Initialize();
        m_OnCharacterHandsManagerAssigned += OnAssignedToCharacter;
        m_OnCharacterHandsManagerUnassigned += OnUnassignedFromCharacter;
    }

    /// <summary>
    /// Triggers start prefab dragging initialization.
    /// </summary>
    public override void OnDragBegin()
    {
        base.OnDragBegin();
        // Records a forced stop only when the instrument was actually playing, so a drag never
        // starts an instrument that was silent.
        if (m_MusicInstrument.IsPlaying)
        {
            m_MusicInstrument.Stop();
            m_MusicInstrument.PauseVFX();
            m_WasForceStopped = true;
        }
    }

    /// <summary>
    /// Triggers on end prefab dragging initialization.
    /// </summary>
    public override void OnDragEnd()
    {
        base.OnDragEnd();
        if (m_WasForceStopped) 
        {
            // If drag has ended and character is still owning the instrument. Resume playing.
            if (m_MusicInstrument.CurrentCharacterComponent != null)
            {
                m_MusicInstrument.Play(m_MusicInstrument.CurrentCharacterComponent);
                m_MusicInstrument.ResumeVFX();
                m_WasForceStopped = false;
            }
        }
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
    /// Triggers when the instrument Assigned to character.
    /// </summary>
    private void OnAssignedToCharacter()
    {
        // Only humans play the instrument; animals can hold it silently and
        // CurrentCharacterComponent stays unset.
        if (InteractiveObjectHelper.IsAttributeContainedInList(m_CurrentCharacterHandsManager.CharacterComponent.InteractiveObject.Attributes, eAttributes.HUMAN))
        {
            m_MusicInstrument.Play(m_CurrentCharacterHandsManager.CharacterComponent);
            m_MusicInstrument.CurrentCharacterComponent = m_CurrentCharacterHandsManager.CharacterComponent;
        }
    }

    /// <summary>
    /// Triggers when the instrument Unassigned from character.
    /// </summary>
    private void OnUnassignedFromCharacter()
    {
        m_MusicInstrument.Stop();
        m_MusicInstrument.CurrentCharacterComponent = null;
        // Clearing the flag stops a later drag end from restarting playback for a character that
        // no longer holds the instrument.
        m_WasForceStopped = false;
    }
}
