/*
 * Describes how a character reacts to a player event: the kind of data, the object and item
 * involved, and optional timed observation and reaction phases, each with a target transform and a
 * look-at behaviour. The three constructors chain, each longer one calling the next shorter one
 * and then overwriting the fields it adds, so anything not supplied keeps zero duration, a null
 * target and LIMITED_FORWARD. The properties are read-only and no member changes a field after
 * construction, and as a struct the whole value is copied on assignment.
 */
using UnityEngine;

/// <summary>
/// Data that defines the character's reaction to a player event
/// </summary>
public struct CharacterReactionData
{
    /// <summary>
    /// The first constructor uses this for both phases; default(CharacterReactionData) skips
    /// constructors and gets the enum's zero value instead.
    /// </summary>
    private const GameEnums.eLookAtBehaviour DEFAULT_LOOK_AT_BEHAVIOUR = GameEnums.eLookAtBehaviour.LIMITED_FORWARD;

    private GameEnums.eCharacterReactionDataType m_CharacterReactionDataType;
    private string m_ItemId;
    private InteractiveObject m_ReactToObject;
    private bool m_ForceCharacterReaction;

    /// <summary>
    /// A duration of zero or less means there is no observation phase; see HasObservationPhase.
    /// </summary>
    private float m_ObservationPhaseDuration;
    private Transform m_ObservationTargetTransform;
    private GameEnums.eLookAtBehaviour m_ObservationLookAtBehaviour;

    /// <summary>
    /// No property tests this duration the way HasObservationPhase does, so callers get the raw
    /// value.
    /// </summary>
    private float m_ReactionPhaseDuration;
    private Transform m_ReactionTargetTransform;
    private GameEnums.eLookAtBehaviour m_ReactionLookAtBehaviour;

    #region Properties
    public GameEnums.eCharacterReactionDataType CharacterReactionDataType { get { return m_CharacterReactionDataType; } }
    public string ItemId { get { return m_ItemId; } }

    public InteractiveObject ReactToObject { get { return m_ReactToObject; } }
    public bool ForceCharacterReaction { get { return m_ForceCharacterReaction; } }

    /// <summary>
    /// The comparison is strictly greater than zero, so a negative duration also counts as no
    /// phase; a duration of 1.5 gives true and 0 gives false.
    /// </summary>
    public bool HasObservationPhase { get { return m_ObservationPhaseDuration > 0.0f; } }
    public float ObservationPhaseDuration { get { return m_ObservationPhaseDuration; } }
    public Transform ObservationTargetTransform { get { return m_ObservationTargetTransform; } }
    public GameEnums.eLookAtBehaviour ObservationLookAtBehaviour { get { return m_ObservationLookAtBehaviour; } }

    public float ReactionPhaseDuration { get { return m_ReactionPhaseDuration; } }
    public Transform ReactionTargetTransform { get { return m_ReactionTargetTransform; } }
    public GameEnums.eLookAtBehaviour ReactionLookAtBehaviour { get { return m_ReactionLookAtBehaviour; } }
    #endregion

    /// <summary>
    /// Sets the identity fields and resets both phases, so that every field is assigned, as a
    /// struct constructor requires before it returns.
    /// </summary>
    public CharacterReactionData( GameEnums.eCharacterReactionDataType reactionDataType,
                                  InteractiveObject reactToObject,
                                  string itemId,
                                  bool forceCharacterReaction = false )
    {
        m_CharacterReactionDataType = reactionDataType;
        m_ReactToObject = reactToObject;
        m_ItemId = itemId;
        m_ForceCharacterReaction = forceCharacterReaction;

        // A zero duration keeps HasObservationPhase false unless the longest constructor
        // overwrites it.
        m_ObservationPhaseDuration = 0.0f;
        m_ObservationTargetTransform = null;
        m_ObservationLookAtBehaviour = DEFAULT_LOOK_AT_BEHAVIOUR;

        m_ReactionPhaseDuration = 0.0f;
        m_ReactionTargetTransform = null;
        m_ReactionLookAtBehaviour = DEFAULT_LOOK_AT_BEHAVIOUR;
    }

    /// <summary>
    /// Adds a reaction phase only; the observation phase stays empty because the chained
    /// constructor has already zeroed it.
    /// </summary>
    public CharacterReactionData( GameEnums.eCharacterReactionDataType reactionDataType,
                                  InteractiveObject reactToObject,
                                  string itemId,
                                  bool forceCharacterReaction,
                                  float reactionPhaseDuration,
                                  Transform reactionTargetTransform,
                                  GameEnums.eLookAtBehaviour reactionLookAtBehaviour ) : this( reactionDataType, 
                                                                                               reactToObject,
                                                                                               itemId,
                                                                                               forceCharacterReaction )
    {
        // These run after the chained constructor, so they replace its defaults.
        m_ReactionPhaseDuration = reactionPhaseDuration;
        m_ReactionTargetTransform = reactionTargetTransform;
        m_ReactionLookAtBehaviour = reactionLookAtBehaviour;
    }

    /// <summary>
    /// Sets both phases by chaining through the reaction-only constructor, so the fields are
    /// written as base defaults, then reaction values, then the observation values below; passing
    /// observation 1.5 and reaction 2 yields HasObservationPhase true with durations 1.5 and 2.
    /// </summary>
    public CharacterReactionData( GameEnums.eCharacterReactionDataType reactionDataType,
                                  InteractiveObject reactToObject,
                                  string itemId,
                                  bool forceCharacterReaction,

                                  float observationDuration,
                                  Transform observationTargetTransform,
                                  GameEnums.eLookAtBehaviour observationLookAtBehaviour,
                                  
                                  float reactionPhaseDuration,
                                  Transform reactionTargetTransform,
                                  GameEnums.eLookAtBehaviour reactionLookAtBehaviour ) : this( reactionDataType, 
                                                                                               reactToObject,
                                                                                               itemId,
                                                                                               forceCharacterReaction,
                                                                                               reactionPhaseDuration,
                                                                                               reactionTargetTransform,
                                                                                               reactionLookAtBehaviour )
    {
        m_ObservationPhaseDuration = observationDuration;
        m_ObservationTargetTransform = observationTargetTransform;
        m_ObservationLookAtBehaviour = observationLookAtBehaviour;
    }
}
