using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pet Mic instrument class.
/// Note: edge case where pet and cat mic might be playing at the same time,
/// causes bug with nested particle 
/// </summary>
public class PetMicrophoneInstrument : MusicInstrument
{
    #region Constants

    // Hash maps
    protected static readonly Dictionary<eInstruments, GameEnums.eAttributes> INSTRUMENT_TYPE_TO_CHARACTER_ATTRIBUTES_MAP = new Dictionary<eInstruments, GameEnums.eAttributes>
    {
        {eInstruments.MICROPHONE_DOG, GameEnums.eAttributes.DOG},
        {eInstruments.MICROPHONE_CAT, GameEnums.eAttributes.CAT}
    };
    #endregion // Constants

    #region Components

    [Header("Pet Microphone Instrument - Components")]
    [SerializeField]
    protected PetMicrophoneInstrument m_OtherPetMicInstrument = null;
    #endregion // Components

    #region Methods

    /// <summary>
    /// If the other microphone is already playing the same instrument type, only this particle
    /// system starts and base.Play is skipped, so the shared effect is started once instead of
    /// twice.
    /// </summary>
    public override void Play(CharacterComponent characterComponent)
    {
        m_CurrentCharacterComponent = characterComponent;
        UpdateCurrentInstrumentType(characterComponent);
        m_IsPlaying = true;
        // m_Instrument was just updated from the character, so this compares against the current
        // pet type.
        if (m_OtherPetMicInstrument != null && m_OtherPetMicInstrument.IsPlaying && m_OtherPetMicInstrument.InstrumentType == m_Instrument)
        {
            // This causes bug with pausing/resuming nested particle system wise
            m_MusicParticleSystem.Play(true);
        }
        else
        {
            base.Play(characterComponent);
        }
    }

    /// <summary>
    /// base.Stop runs first. If the other microphone is still playing the same type, it is told to
    /// Play again so its effect starts back up.
    /// </summary>
    public override void Stop()
    {
        base.Stop();
        if (m_OtherPetMicInstrument != null && m_OtherPetMicInstrument.IsPlaying && m_OtherPetMicInstrument.InstrumentType == m_Instrument)
        {
            // Reached this point, means this is the stopping mic (subtract ONE mix channel), other mic will do the (subtract ONE mix channel),
            // because there's already 2 mix channels playing
            m_OtherPetMicInstrument.Play(m_OtherPetMicInstrument.CurrentCharacterComponent);
        }
    }

    private void UpdateCurrentInstrumentType(CharacterComponent characterComponent)
    {
        // Map order decides the result: a character with both attributes gets whichever entry
        // comes first. If neither attribute matches, m_Instrument keeps its previous value.
        foreach (KeyValuePair<eInstruments, GameEnums.eAttributes> kvP in INSTRUMENT_TYPE_TO_CHARACTER_ATTRIBUTES_MAP)
        {
            if(InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, kvP.Value))
            {
                m_Instrument = kvP.Key;
                break;
            }
        }
    }
    #endregion // Methods
}
