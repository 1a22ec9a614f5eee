/*
 * Maps a wish subject to the voice-over identifier string a character uses when hinting at that
 * wish. The lookup is chosen first by character kind and then by fetch object, activity or
 * species. The per-character tables hold VOConstants values. The outer tables, keyed by
 * WishBubbleBase.eCharacterRalvovikOrGender, hold references to those same dictionary instances,
 * so a caller does two lookups: character kind, then wish subject. All tables are built once by
 * static field initializers, which run in textual order, so every inner table must sit above any
 * outer table that uses it.
 */
using System.Collections.Generic;

/// <summary>
/// Voice over constants based on WishBubbleBase eCharacterBarbieOrGender enum
/// </summary>
public static class CharacterVOConstants
{
    #region Barbie Enum to wish VO //Keep this in sync with naming convention
    /// <summary>
    /// Fetch-wish lines for the RALVOVIK character kind, which FETCH_WISH_TO_CHARACTER_VO maps to
    /// this table. DECORATION has an entry holding string.Empty, so looking it up returns an empty
    /// string instead of throwing KeyNotFoundException, as the indexer does for an absent key. A
    /// caller that needs to know whether a line exists has to test the result as well as the key.
    /// </summary>
    public static readonly Dictionary<GameEnums.eFetchWishObjectType, string> BARBIE_FETCH_TO_WISH_VO = new Dictionary<GameEnums.eFetchWishObjectType, string>()
    {
        { GameEnums.eFetchWishObjectType.DECORATION, string.Empty},
        { GameEnums.eFetchWishObjectType.DRINK, VOConstants.WISH_HINT_DRINK_1_BARBIE },
        { GameEnums.eFetchWishObjectType.FOOD, VOConstants.WISH_HINT_FOOD_1_BARBIE },
    };

    /// <summary>
    /// Activity-wish lines for RALVOVIK. MUSIC_DRUMS, MUSIC_PIANO and MUSIC_SING all give the
    /// instrument line, and POOL_DIVE and POOL_SWIM both give the pool line, so one constant can
    /// serve several keys. BATH is the only entry using a _SEQUENCE constant rather than a numbered
    /// hint. The sixteen keys here match those in MALE_ACTIVITY_TO_WISH_VO and
    /// FEMALE_ACTIVITY_TO_WISH_VO. An activity added to one table but not the others throws through
    /// the indexer for the character kinds that lack it.
    /// </summary>
    public static readonly Dictionary<GameEnums.eActivityType, string> BARBIE_ACTIVITY_TO_WISH_VO = new Dictionary<GameEnums.eActivityType, string>()
    {
        { GameEnums.eActivityType.COMPUTER, VOConstants.WISH_HINT_COMPUTER_1_BARBIE },
        { GameEnums.eActivityType.DANCE_FLOOR, VOConstants.WISH_HINT_DANCING_1_BARBIE },
        { GameEnums.eActivityType.MOVIE_NIGHT, VOConstants.WISH_HINT_TV_1_BARBIE },
        { GameEnums.eActivityType.MUSIC_DRUMS, VOConstants.WISH_HINT_INSTRUMENT_1_BARBIE },
        { GameEnums.eActivityType.MUSIC_PIANO, VOConstants.WISH_HINT_INSTRUMENT_1_BARBIE },
        { GameEnums.eActivityType.MUSIC_SING, VOConstants.WISH_HINT_INSTRUMENT_1_BARBIE },
        { GameEnums.eActivityType.PHOTOSHOOT, VOConstants.WISH_HINT_PHOTOSHOOT_1_BARBIE },
        { GameEnums.eActivityType.POOL_DIVE, VOConstants.WISH_HINT_POOL_1_BARBIE },
        { GameEnums.eActivityType.POOL_DJ_TABLE, VOConstants.WISH_HINT_DJ_1_BARBIE },
        { GameEnums.eActivityType.POOL_SLIDE, VOConstants.WISH_HINT_SLIDE_1_BARBIE },
        { GameEnums.eActivityType.POOL_SWIM, VOConstants.WISH_HINT_POOL_1_BARBIE },
        { GameEnums.eActivityType.SLEEPING, VOConstants.WISH_HINT_TIRED_1_BARBIE },
        { GameEnums.eActivityType.VIRTUAL_MIRROR_DRESSUP, VOConstants.WISH_HINT_DRESSUP_1_BARBIE },
        { GameEnums.eActivityType.YOGA, VOConstants.WISH_HINT_YOGA_1_BARBIE },
        { GameEnums.eActivityType.CHAIR_TAN,VOConstants.WISH_HINT_TAN_1_BARBIE },
        { GameEnums.eActivityType.BATH,VOConstants.WISH_HINT_BATH_BARBIE_SEQUENCE },
    };

    /// <summary>
    /// Social-wish lines for RALVOVIK, keyed by the species of the other party. DOG and CAT share
    /// the pet sequence and HUMAN gets the general social sequence; any species not listed has no
    /// entry.
    /// </summary>
    public static readonly Dictionary<GameEnums.eSpeciesType, string> BARBIE_SOCIAL_TO_WISH_VO = new Dictionary<GameEnums.eSpeciesType, string>()
    {
        { GameEnums.eSpeciesType.DOG, VOConstants.WISH_SOCIAL_PET_BARBIE_SEQUENCE },
        { GameEnums.eSpeciesType.CAT, VOConstants.WISH_SOCIAL_PET_BARBIE_SEQUENCE },
        { GameEnums.eSpeciesType.HUMAN, VOConstants.WISH_SOCIAL_BARBIE_SEQUENCE },
    };

    /// <summary>
    /// Counterpart of BARBIE_FETCH_TO_WISH_VO with the same three keys and the same empty
    /// DECORATION entry, reached through the BOY key of FETCH_WISH_TO_CHARACTER_VO.
    /// </summary>
    public static readonly Dictionary<GameEnums.eFetchWishObjectType, string> MALE_FETCH_TO_WISH_VO = new Dictionary<GameEnums.eFetchWishObjectType, string>()
    {
        { GameEnums.eFetchWishObjectType.DECORATION, string.Empty},
        { GameEnums.eFetchWishObjectType.DRINK, VOConstants.WISH_HINT_DRINK_1_BOY },
        { GameEnums.eFetchWishObjectType.FOOD, VOConstants.WISH_HINT_FOOD_1_BOY },
    };

    /// <summary>
    /// Reached through the BOY key of ACTIVITY_WISH_TO_CHARACTER_VO; it has the same keys and the
    /// same shared instrument and pool lines as the RALVOVIK table, using _BOY constants.
    /// </summary>
    public static readonly Dictionary<GameEnums.eActivityType, string> MALE_ACTIVITY_TO_WISH_VO = new Dictionary<GameEnums.eActivityType, string>()
    {
        { GameEnums.eActivityType.COMPUTER, VOConstants.WISH_HINT_COMPUTER_1_BOY },
        { GameEnums.eActivityType.DANCE_FLOOR, VOConstants.WISH_HINT_DANCING_1_BOY },
        { GameEnums.eActivityType.MOVIE_NIGHT, VOConstants.WISH_HINT_TV_1_BOY },
        { GameEnums.eActivityType.MUSIC_DRUMS, VOConstants.WISH_HINT_INSTRUMENT_1_BOY },
        { GameEnums.eActivityType.MUSIC_PIANO, VOConstants.WISH_HINT_INSTRUMENT_1_BOY },
        { GameEnums.eActivityType.MUSIC_SING, VOConstants.WISH_HINT_INSTRUMENT_1_BOY },
        { GameEnums.eActivityType.PHOTOSHOOT, VOConstants.WISH_HINT_PHOTOSHOOT_1_BOY },
        { GameEnums.eActivityType.POOL_DIVE, VOConstants.WISH_HINT_POOL_1_BOY },
        { GameEnums.eActivityType.POOL_DJ_TABLE, VOConstants.WISH_HINT_DJ_1_BOY },
        { GameEnums.eActivityType.POOL_SLIDE, VOConstants.WISH_HINT_SLIDE_1_BOY},
        { GameEnums.eActivityType.POOL_SWIM, VOConstants.WISH_HINT_POOL_1_BOY },
        { GameEnums.eActivityType.SLEEPING, VOConstants.WISH_HINT_TIRED_1_BOY },
        { GameEnums.eActivityType.VIRTUAL_MIRROR_DRESSUP, VOConstants.WISH_HINT_DRESSUP_1_BOY },
        { GameEnums.eActivityType.YOGA, VOConstants.WISH_HINT_YOGA_1_BOY },
        { GameEnums.eActivityType.CHAIR_TAN,VOConstants.WISH_HINT_TAN_1_BOY },
        { GameEnums.eActivityType.BATH, VOConstants.WISH_HINT_BATH_BOY_SEQUENCE },
    };

    /// <summary>
    /// Used by the BOY key of SOCIAL_WISH_TO_GENDER_VO, with the same shape as the RALVOVIK social
    /// table: DOG and CAT share one sequence, HUMAN gets the other.
    /// </summary>
    public static readonly Dictionary<GameEnums.eSpeciesType, string> MALE_SOCIAL_TO_WISH_VO = new Dictionary<GameEnums.eSpeciesType, string>()
    {
        { GameEnums.eSpeciesType.DOG, VOConstants.WISH_SOCIAL_PET_MALE_SEQUENCE },
        { GameEnums.eSpeciesType.CAT, VOConstants.WISH_SOCIAL_PET_MALE_SEQUENCE },
        { GameEnums.eSpeciesType.HUMAN, VOConstants.WISH_SOCIAL_MALE_SEQUENCE },
    };

    /// <summary>
    /// Read through the BOY key of ANIMAL_SOCIAL_WISH_TO_GENDER_VO rather than
    /// SOCIAL_WISH_TO_GENDER_VO. The pairing is the reverse of MALE_SOCIAL_TO_WISH_VO: DOG and CAT
    /// give WISH_SOCIAL_MALE_SEQUENCE, while HUMAN gives the puppy-petting sequence. Swapping this
    /// table with the plain social one changes which value each species returns.
    /// </summary>
    public static readonly Dictionary<GameEnums.eSpeciesType, string> ANIMAL_MALE_SOCIAL_TO_WISH_VO = new Dictionary<GameEnums.eSpeciesType, string>()
    {
        { GameEnums.eSpeciesType.DOG, VOConstants.WISH_SOCIAL_MALE_SEQUENCE },
        { GameEnums.eSpeciesType.CAT, VOConstants.WISH_SOCIAL_MALE_SEQUENCE },
        { GameEnums.eSpeciesType.HUMAN, VOConstants.WISH_PUPPY_PETTING_MALE_SEQUENCE },
    };

    /// <summary>
    /// Reached through the GIRL key of FETCH_WISH_TO_CHARACTER_VO; like the other fetch tables, it
    /// returns string.Empty for DECORATION.
    /// </summary>
    public static readonly Dictionary<GameEnums.eFetchWishObjectType, string> FEMALE_FETCH_TO_WISH_VO = new Dictionary<GameEnums.eFetchWishObjectType, string>()
    {
        { GameEnums.eFetchWishObjectType.DECORATION, string.Empty},
        { GameEnums.eFetchWishObjectType.DRINK, VOConstants.WISH_HINT_DRINK_1_GIRL },
        { GameEnums.eFetchWishObjectType.FOOD, VOConstants.WISH_HINT_FOOD_1_GIRL },
    };

    /// <summary>
    /// Reached through the GIRL key of ACTIVITY_WISH_TO_CHARACTER_VO. For example, a lookup with
    /// GIRL and then MUSIC_PIANO first selects this table and then returns
    /// WISH_HINT_INSTRUMENT_1_GIRL, the same value that MUSIC_DRUMS and MUSIC_SING return.
    /// </summary>
    public static readonly Dictionary<GameEnums.eActivityType, string> FEMALE_ACTIVITY_TO_WISH_VO = new Dictionary<GameEnums.eActivityType, string>()
    {
        { GameEnums.eActivityType.COMPUTER, VOConstants.WISH_HINT_COMPUTER_1_GIRL },
        { GameEnums.eActivityType.DANCE_FLOOR, VOConstants.WISH_HINT_DANCING_1_GIRL },
        { GameEnums.eActivityType.MOVIE_NIGHT, VOConstants.WISH_HINT_TV_1_GIRL },
        { GameEnums.eActivityType.MUSIC_DRUMS, VOConstants.WISH_HINT_INSTRUMENT_1_GIRL },
        { GameEnums.eActivityType.MUSIC_PIANO, VOConstants.WISH_HINT_INSTRUMENT_1_GIRL },
        { GameEnums.eActivityType.MUSIC_SING, VOConstants.WISH_HINT_INSTRUMENT_1_GIRL },
        { GameEnums.eActivityType.PHOTOSHOOT, VOConstants.WISH_HINT_PHOTOSHOOT_1_GIRL },
        { GameEnums.eActivityType.POOL_DIVE, VOConstants.WISH_HINT_POOL_1_GIRL },
        { GameEnums.eActivityType.POOL_DJ_TABLE, VOConstants.WISH_HINT_DJ_1_GIRL },
        { GameEnums.eActivityType.POOL_SLIDE, VOConstants.WISH_HINT_SLIDE_1_GIRL},
        { GameEnums.eActivityType.POOL_SWIM, VOConstants.WISH_HINT_POOL_1_GIRL },
        { GameEnums.eActivityType.SLEEPING, VOConstants.WISH_HINT_TIRED_1_GIRL },
        { GameEnums.eActivityType.VIRTUAL_MIRROR_DRESSUP, VOConstants.WISH_HINT_DRESSUP_1_GIRL },
        { GameEnums.eActivityType.YOGA, VOConstants.WISH_HINT_YOGA_1_GIRL },
        { GameEnums.eActivityType.CHAIR_TAN, VOConstants.WISH_HINT_TAN_1_GIRL },
        { GameEnums.eActivityType.BATH, VOConstants.WISH_HINT_BATH_GIRL_SEQUENCE },
    };

    /// <summary>
    /// Used by the GIRL key of SOCIAL_WISH_TO_GENDER_VO, with DOG and CAT sharing
    /// WISH_SOCIAL_PET_FEMALE_SEQUENCE and HUMAN getting WISH_SOCIAL_FEMALE_SEQUENCE.
    /// </summary>
    public static readonly Dictionary<GameEnums.eSpeciesType, string> FEMALE_SOCIAL_TO_WISH_VO = new Dictionary<GameEnums.eSpeciesType, string>()
    {
        { GameEnums.eSpeciesType.DOG, VOConstants.WISH_SOCIAL_PET_FEMALE_SEQUENCE },
        { GameEnums.eSpeciesType.CAT, VOConstants.WISH_SOCIAL_PET_FEMALE_SEQUENCE },
        { GameEnums.eSpeciesType.HUMAN, VOConstants.WISH_SOCIAL_FEMALE_SEQUENCE },
    };

    /// <summary>
    /// Read through the GIRL key of ANIMAL_SOCIAL_WISH_TO_GENDER_VO, with the same reversed pairing
    /// as ANIMAL_MALE_SOCIAL_TO_WISH_VO. That outer table has only GIRL and BOY keys and no
    /// RALVOVIK entry. A RALVOVIK lookup there throws KeyNotFoundException through the indexer and
    /// returns false through TryGetValue.
    /// </summary>
    public static readonly Dictionary<GameEnums.eSpeciesType, string> ANIMAL_FEMALE_SOCIAL_TO_WISH_VO = new Dictionary<GameEnums.eSpeciesType, string>()
    {
        { GameEnums.eSpeciesType.DOG, VOConstants.WISH_SOCIAL_FEMALE_SEQUENCE },
        { GameEnums.eSpeciesType.CAT, VOConstants.WISH_SOCIAL_FEMALE_SEQUENCE },
        { GameEnums.eSpeciesType.HUMAN, VOConstants.WISH_PUPPY_PETTING_FEMALE_SEQUENCE },
    };


    /// <summary>
    /// A table to lookup VOs based on enum types for req activity type <param name="eActivityType"/> and character Type <param name="eCharacterBarbieOrGender"/>
    /// </summary>
    public static readonly Dictionary<WishBubbleBase.eCharacterRalvovikOrGender, Dictionary<GameEnums.eActivityType, string>> ACTIVITY_WISH_TO_CHARACTER_VO =
        new Dictionary<WishBubbleBase.eCharacterRalvovikOrGender, Dictionary<GameEnums.eActivityType, string>>()
    {
        { WishBubbleBase.eCharacterRalvovikOrGender.RALVOVIK,   BARBIE_ACTIVITY_TO_WISH_VO},
        { WishBubbleBase.eCharacterRalvovikOrGender.GIRL,FEMALE_ACTIVITY_TO_WISH_VO},
        { WishBubbleBase.eCharacterRalvovikOrGender.BOY,MALE_ACTIVITY_TO_WISH_VO},
    };

    /// <summary>
    /// Declared after all three fetch tables because static initializers run in textual order;
    /// placed above them, it would capture null values. Each outer table stores references, not
    /// copies, and readonly fixes only the field. An entry added to or changed in an inner
    /// dictionary at runtime is therefore seen through the outer tables too. A full lookup such as
    /// FETCH_WISH_TO_CHARACTER_VO[BOY][DRINK] selects MALE_FETCH_TO_WISH_VO and then gives
    /// WISH_HINT_DRINK_1_BOY.
    /// </summary>
    public static readonly Dictionary<WishBubbleBase.eCharacterRalvovikOrGender, Dictionary<GameEnums.eFetchWishObjectType, string>> FETCH_WISH_TO_CHARACTER_VO =
        new Dictionary<WishBubbleBase.eCharacterRalvovikOrGender, Dictionary<GameEnums.eFetchWishObjectType, string>>()
    {
        { WishBubbleBase.eCharacterRalvovikOrGender.RALVOVIK,  BARBIE_FETCH_TO_WISH_VO },
        { WishBubbleBase.eCharacterRalvovikOrGender.GIRL,FEMALE_FETCH_TO_WISH_VO},
        { WishBubbleBase.eCharacterRalvovikOrGender.BOY,MALE_FETCH_TO_WISH_VO},
    };
    #endregion

    /// <summary>
    /// A table to lookup VOs based on enum types for req social type <param name="GameEnums.eSpeciesType"/> and character Type <param name="eCharacterBarbieOrGender"/>
    /// </summary>
    public static readonly Dictionary<WishBubbleBase.eCharacterRalvovikOrGender, Dictionary<GameEnums.eSpeciesType, string>> SOCIAL_WISH_TO_GENDER_VO =
        new Dictionary<WishBubbleBase.eCharacterRalvovikOrGender, Dictionary<GameEnums.eSpeciesType, string>>()
    {
        { WishBubbleBase.eCharacterRalvovikOrGender.RALVOVIK,   BARBIE_SOCIAL_TO_WISH_VO},
        { WishBubbleBase.eCharacterRalvovikOrGender.GIRL,     FEMALE_SOCIAL_TO_WISH_VO},
        { WishBubbleBase.eCharacterRalvovikOrGender.BOY,      MALE_SOCIAL_TO_WISH_VO},
    };

    /// <summary>
    /// A table to lookup VOs based on enum types for req animal social type <param name="GameEnums.eSpeciesType"/> and character Type <param name="eCharacterBarbieOrGender"/>
    /// </summary>
    public static readonly Dictionary<WishBubbleBase.eCharacterRalvovikOrGender, Dictionary<GameEnums.eSpeciesType, string>> ANIMAL_SOCIAL_WISH_TO_GENDER_VO =
        new Dictionary<WishBubbleBase.eCharacterRalvovikOrGender, Dictionary<GameEnums.eSpeciesType, string>>()
    {
        { WishBubbleBase.eCharacterRalvovikOrGender.GIRL,     ANIMAL_FEMALE_SOCIAL_TO_WISH_VO},
        { WishBubbleBase.eCharacterRalvovikOrGender.BOY,      ANIMAL_MALE_SOCIAL_TO_WISH_VO},
    };
}
