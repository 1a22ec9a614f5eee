/*
 * Builds batches of event interactions for character reactions to an object, soft dancing near
 * music sources and waving hello to a character taken out of the tray. For each kind it keeps one
 * pending interaction instance. A request walks the candidate characters (or music sources) and
 * tries to initialize the pending instance with named parameters. On success it moves that
 * instance into a reusable result list and creates a fresh pending one. Initialize must run before
 * any TryInitialize call, and CleanUp, also run from OnDestroy, cleans the pending instances and
 * drops the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicEventSolver : MonoBehaviour
{
    /// <summary>
    /// Pending instances are tried against candidates until one initialization succeeds; that
    /// instance is then handed out and replaced, so a handed-out instance is never offered again by
    /// this solver.
    /// </summary>
    private CharacterReactionEventInteraction m_CharacterReactionEventInteraction;
    private SoftDancingBEI m_SoftDancingEventInteraction;
    private CharacterWaveHelloEventInteraction m_CharacterWaveHelloEventInteraction;

    /// <summary>
    /// Result lists are cleared and refilled on every call and returned by reference, so a caller
    /// must copy the contents before the next call of the same kind overwrites them.
    /// </summary>
    private List<CharacterReactionEventInteraction> m_CachedTempCharacterReactionEventInteractions = new List<CharacterReactionEventInteraction>(10);
    private List<SoftDancingBEI> m_CachedTempSoftDancingEventInteractions = new List<SoftDancingBEI>(10);
    private List<CharacterWaveHelloEventInteraction> m_CachedCharacterWaveHelloEventInteractions = new List<CharacterWaveHelloEventInteraction>(10);

    #region Monobehaviour Functions
    /// <summary>
    /// Runs the same teardown as an explicit CleanUp call; because CleanUp null-checks every field,
    /// a second run does nothing.
    /// </summary>
    private void OnDestroy()
    {
        CleanUp();
    }
    #endregion

    #region Initialization
    public void Initialize()
    {
        CreateNewCharacterReactionEventInteraction();
        CreateNewSoftDancingEventInteraction();
        CreateNewCharacterWaveHelloEventInteraction();
    }

    /// <summary>
    /// Handed-out interactions are only dropped from the lists; CleanUp is called on the pending
    /// instances alone. Initialize does not recreate the lists, so no TryInitialize call may follow
    /// this.
    /// </summary>
    public void CleanUp()
    {
        if (m_CharacterReactionEventInteraction != null)
        {
            m_CharacterReactionEventInteraction.CleanUp();
            m_CharacterReactionEventInteraction = null;
        }

        if (m_CachedTempCharacterReactionEventInteractions != null)
        {
            m_CachedTempCharacterReactionEventInteractions.Clear();
            m_CachedTempCharacterReactionEventInteractions = null;
        }

        if (m_SoftDancingEventInteraction != null)
        {
            m_SoftDancingEventInteraction.CleanUp();
            m_SoftDancingEventInteraction = null;
        }

        if (m_CachedTempSoftDancingEventInteractions != null)
        {
            m_CachedTempSoftDancingEventInteractions.Clear();
            m_CachedTempSoftDancingEventInteractions = null;
        }

        if (m_CachedCharacterWaveHelloEventInteractions != null)
        {
            m_CachedCharacterWaveHelloEventInteractions.Clear();
            m_CachedCharacterWaveHelloEventInteractions = null;
        }

        if (m_CharacterWaveHelloEventInteraction != null)
        {
            m_CharacterWaveHelloEventInteraction.CleanUp();
            m_CharacterWaveHelloEventInteraction = null;
        }
    }
    #endregion

    #region Character Reaction BEI Initialization
    /// <summary>
    /// Finds the room holding the reacted-to object and offers one interaction per character there
    /// whose ITEMS_REACTION notice radius contains the object's position; characters without a
    /// radius handler are skipped. Example: four characters in the room, two in range and both
    /// accepted, gives a list of two distinct instances and leaves a third, new one pending.
    /// </summary>
    public List<CharacterReactionEventInteraction> TryInitializeCharacterReactionEventInteraction(CharacterReactionData characterReactionData)
    {
        m_CachedTempCharacterReactionEventInteractions.Clear();

        Vector3 reactToObjPosition = characterReactionData.ReactToObject.transform.position;
        Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(reactToObjPosition);

        List<CharacterComponent> characters = ApplicationServices.Instance.CharactersService.GetCharactersInRoom(room);
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].CharacterRadiusHandler != null &&
                characters[i].CharacterRadiusHandler.IsPointWithinNoticeRadius(reactToObjPosition, GameEnums.eCharacterNotificationRadiusType.ITEMS_REACTION))
            {
                // When this returns false the same pending instance is retried for the next
                // character; only a success swaps in a new one.
                if (m_CharacterReactionEventInteraction.TryInitializeEventInteraction
                    (new KeyValuePair<string, object>("InitCharacterComponent", characters[i]),
                    new KeyValuePair<string, object>("InitCharacterReactionData", characterReactionData)))
                {
                    m_CachedTempCharacterReactionEventInteractions.Add(m_CharacterReactionEventInteraction);
                    CreateNewCharacterReactionEventInteraction();
                }
            }
        }

        return m_CachedTempCharacterReactionEventInteractions;
    }
    #endregion

    #region Dancing BEI
    /// <summary>
    /// Same walk as the reaction case, but the room comes from the audio source's position and the
    /// range test is the music range of this one source.
    /// </summary>
    public List<SoftDancingBEI> TryInitializeSoftDancingEventInteraction(SoftDanceAudioSourceData softDanceData)
    {
        m_CachedTempSoftDancingEventInteractions.Clear();

        Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(softDanceData.AudioSourcePosition);

        List<CharacterComponent> characters = ApplicationServices.Instance.CharactersService.GetCharactersInRoom(room);
        for (int i = 0; i < characters.Count; i++)
        {
            if (softDanceData.IsCharacterWithinMusicRange(characters[i]))
            {
                if (m_SoftDancingEventInteraction.TryInitializeEventInteraction
                    (new KeyValuePair<string, object>("InitCharacterComponent", characters[i]),
                    new KeyValuePair<string, object>("SoftDanceAudioSourceData", softDanceData)))
                {
                    m_CachedTempSoftDancingEventInteractions.Add(m_SoftDancingEventInteraction);
                    CreateNewSoftDancingEventInteraction();
                }
            }
        }

        return m_CachedTempSoftDancingEventInteractions;
    }

    /// <summary>
    /// Inverse lookup: one character against every registered soft dance source, so a character in
    /// range of two sources can receive two interactions, one per source.
    /// </summary>
    public List<SoftDancingBEI> TryInitializeSoftDancingEventInteraction(CharacterComponent specifiedCharacter)
    {
        m_CachedTempSoftDancingEventInteractions.Clear();

        var registeredSoftDances = SoftDanceDataRegistry.RegisteredSoftDanceDatas;
        for (int i = 0; i < registeredSoftDances.Count; i++)
        {
            if (registeredSoftDances[i].IsCharacterWithinMusicRange(specifiedCharacter))
            {
                if (m_SoftDancingEventInteraction.TryInitializeEventInteraction
                    (new KeyValuePair<string, object>("InitCharacterComponent", specifiedCharacter),
                    new KeyValuePair<string, object>("SoftDanceAudioSourceData", registeredSoftDances[i])))
                {
                    m_CachedTempSoftDancingEventInteractions.Add(m_SoftDancingEventInteraction);
                    CreateNewSoftDancingEventInteraction();
                }
            }
        }

        return m_CachedTempSoftDancingEventInteractions;
    }
    #endregion

    #region Wave Hello Character BEI
    /// <summary>
    /// Every other non-null character on the current floor is offered an interaction as the waving
    /// character, with the dragged-out character as the receiver; the &amp;&amp; order means
    /// TryInitializeEventInteraction runs only after the null and self checks pass.
    /// </summary>
    public List<CharacterWaveHelloEventInteraction> TryInitializeWaveHelloEventInteraction(CharacterComponent draggedOutOfTrayCharacter)
    {
        m_CachedCharacterWaveHelloEventInteractions.Clear();

        var currentCharacters = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();

        for (int i = 0; i < currentCharacters.Count; i++)
        {
            var character = currentCharacters[i];
            if (character != null && character != draggedOutOfTrayCharacter && 
                m_CharacterWaveHelloEventInteraction.TryInitializeEventInteraction(
                new KeyValuePair<string, object>("InitWavingHelloCharacterComponent", character),
                new KeyValuePair<string, object>("InitReceivingWaveCharacterComponent", draggedOutOfTrayCharacter)))
            {
                m_CachedCharacterWaveHelloEventInteractions.Add(m_CharacterWaveHelloEventInteraction);
                CreateNewCharacterWaveHelloEventInteraction();
            }
        }

        return m_CachedCharacterWaveHelloEventInteractions;
    }
    #endregion

    #region Create New Event Interaction
    /// <summary>
    /// Creating a fresh instance after each success is what keeps the entries in a result list
    /// distinct objects.
    /// </summary>
    private void CreateNewCharacterReactionEventInteraction()
    {
        m_CharacterReactionEventInteraction = new CharacterReactionEventInteraction();
    }

    private void CreateNewSoftDancingEventInteraction()
    {
        m_SoftDancingEventInteraction = new SoftDancingBEI();
    }

    private void CreateNewCharacterWaveHelloEventInteraction()
    {
        m_CharacterWaveHelloEventInteraction = new CharacterWaveHelloEventInteraction();
    }
    #endregion
}
