/*
 * Holds fixed lookup tables that turn an eCharacters value into strings: FEMALE_TO_SFX gives one
 * name string per character, and EMOTION_TO_CHARACTER_SFX gives each character its own table from
 * eCharacterReactionType to a sound string. The per-character tables live in nested static
 * classes, and the outer table only points at them. A reaction lookup therefore takes two steps:
 * first the character, then the reaction. Both outer tables cover the same eleven characters, but
 * the nested tables do not all hold the same reactions, so a caller must be ready for a reaction
 * that is missing.
 */
using System.Collections.Generic;

using static GameEnums;

/// <summary>
/// Every member is static, and no member does more than store and return data. The dictionaries are
/// built once, when the type is first used, and after that they are only read.
/// </summary>
public static class FemaleVOConstants
{
    /// <summary>
    /// Maps each character to one of the name constants declared below. The RALVOVIK key takes the
    /// BARBIE constant. Reading a character that is not listed through the indexer throws
    /// KeyNotFoundException; TryGetValue returns false instead. Adding the same key twice in this
    /// initializer throws ArgumentException while the type is being set up.
    /// </summary>
    public static readonly Dictionary<eCharacters, string> FEMALE_TO_SFX = new Dictionary<eCharacters, string>()
    {
        { eCharacters.RALVOVIK,     BARBIE },
        { eCharacters.BLISSA,     BLISSA },
        { eCharacters.CHELSEA,    CHELSEA },
        { eCharacters.DAISY,      DAISY },
        { eCharacters.HONEY,      HONEY },
        { eCharacters.NIKKI,      NIKKI },
        { eCharacters.RENEE,      RENEE },
        { eCharacters.STACIE,     STACIE },
        { eCharacters.TAFFY,      TAFFY },
        { eCharacters.TERESA,     TERESA },
        { eCharacters.SKIPPER,    SKIPPER }
    };

    /// <summary>
    /// Each value is the same dictionary object as the matching nested field, not a copy. Because
    /// of this, an entry added through one path is seen through the other. readonly only fixes
    /// which dictionary the field refers to; the contents can still change. Example:
    /// EMOTION_TO_CHARACTER_SFX[DAISY][SURPRISE] goes to DaisyVOConstants.DAISY_TO_EMOTION_SFX and
    /// returns "BDH_Emo_Surprise_Daisy".
    /// </summary>
    public static readonly Dictionary<eCharacters, Dictionary<eCharacterReactionType, string>> EMOTION_TO_CHARACTER_SFX = new Dictionary<eCharacters, Dictionary<eCharacterReactionType, string>>()
    {
        { eCharacters.RALVOVIK,     BarbieVOConstants.BARBIE_TO_EMOTION_SFX },
        { eCharacters.BLISSA,     BlissaVOConstants.BLISSA_TO_EMOTION_SFX },
        { eCharacters.CHELSEA,    ChelseaVOConstants.CHELSEA_TO_EMOTION_SFX },
        { eCharacters.DAISY,      DaisyVOConstants.DAISY_TO_EMOTION_SFX },
        { eCharacters.HONEY,      HoneyVOConstants.HONEY_TO_EMOTION_SFX },
        { eCharacters.NIKKI,      NikkiVOConstants.NIKKI_TO_EMOTION_SFX },
        { eCharacters.RENEE,      ReneeVOConstants.RENEE_TO_EMOTION_SFX },
        { eCharacters.STACIE,     StacieVOConstants.STACIE_TO_EMOTION_SFX },
        { eCharacters.TAFFY,      TaffyVOConstants.TAFFY_TO_EMOTION_SFX },
        { eCharacters.TERESA,     TeresaVOConstants.TERESA_TO_EMOTION_SFX },
        { eCharacters.SKIPPER,    SkipperVOConstants.SKIPPER_TO_EMOTION_SFX }
    };

    /// <summary>
    /// These are compile-time constants, so the dictionary above can use them even though they are
    /// declared after it. Code that reads them gets the values built into it when it was compiled,
    /// so changing a value here only reaches code that is compiled again.
    /// </summary>
    public const string BARBIE            = "CH_NAME_BARBIE";
    public const string BLISSA            = "CH_NAME_BLISSA";
    public const string CHELSEA           = "CH_NAME_CHELSEA";
    public const string DAISY             = "CH_NAME_DAISY";
    public const string HONEY             = "CH_NAME_HONEY";
    public const string NIKKI             = "CH_NAME_NIKKI";
    public const string RENEE             = "CH_NAME_RENEE";
    public const string STACIE            = "CH_NAME_STACIE";
    public const string TAFFY             = "CH_NAME_TAFFY";
    public const string TERESA            = "CH_NAME_TERESA";
    public const string SKIPPER           = "CH_NAME_SKIPPER";
    
    /// <summary>
    /// Each nested class starts its own dictionary the first time it is used. That happens while
    /// the outer EMOTION_TO_CHARACTER_SFX is being built, so the field is already filled when it is
    /// read.
    /// </summary>
    public static class BarbieVOConstants
    {
        /// <summary>
        /// Holds nine reactions, ending with SPEAK. It has no SADNESS, TIRED or REFUSAL entry, so
        /// looking up those reactions through the indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<eCharacterReactionType, string> BARBIE_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "BDH_Emo_Joy_Barbie" },
            { eCharacterReactionType.LAUGHTER,      "BDH_Emo_Laugh_Barbie" },
            { eCharacterReactionType.SURPRISE,      "BDH_Emo_Surprise_Barbie" },
            { eCharacterReactionType.EXCITEMENT,    "BDH_Emo_Excite_Barbie" },
            { eCharacterReactionType.CONFUSION,     "BDH_Emo_Confu_Barbie" },
            { eCharacterReactionType.FRUSTRATION,   "BDH_Emo_Frustration_Barbie" },
            { eCharacterReactionType.LOVE,          "BDH_Emo_Love_Barbie" },
            { eCharacterReactionType.PANIC,         "BDH_Emo_Panic_Barbie" },
            { eCharacterReactionType.SPEAK,         "BDH_Emo_Speak_Barbie" }
        };
    }
    /// <summary>
    /// This class has the same shape as HoneyVOConstants and TaffyVOConstants: eleven reactions and
    /// no SPEAK entry.
    /// </summary>
    public static class BlissaVOConstants
    {
        /// <summary>
        /// These values carry no character name, and Honey and Taffy hold the same strings. A
        /// returned string therefore says which reaction it is for, but not which character.
        /// FRUSTRATION and PANIC use the RANDOM forms, and LOVE uses the CUTE form.
        /// </summary>
        public static readonly Dictionary<eCharacterReactionType, string> BLISSA_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "EMOTION_JOY" },
            { eCharacterReactionType.LAUGHTER,      "EMOTION_LAUGHTER" },
            { eCharacterReactionType.SURPRISE,      "EMOTION_SURPRISE" },
            { eCharacterReactionType.EXCITEMENT,    "EMOTION_EXCITEMENT" },
            { eCharacterReactionType.CONFUSION,     "EMOTION_CONFUSION" },
            { eCharacterReactionType.FRUSTRATION,   "EMOTION_FRUSTRATION_RANDOM" },
            { eCharacterReactionType.LOVE,          "EMOTION_LOVE_CUTE" },
            { eCharacterReactionType.SADNESS,       "EMOTION_SADNESS" },
            { eCharacterReactionType.TIRED,         "EMOTION_TIRED" },
            { eCharacterReactionType.REFUSAL,       "EMOTION_REFUSAL" },
            { eCharacterReactionType.PANIC,         "EMOTION_PANIC_RANDOM" }
        };
    }
    /// <summary>
    /// This class follows the nine-entry shape used for Barbie, with Chelsea as the suffix.
    /// </summary>
    public static class ChelseaVOConstants
    {
        /// <summary>
        /// Each value is built as the prefix, then the reaction word, then the character suffix.
        /// For example, CONFUSION gives "BDH_Emo_Confu_Chelsea". Looking up SPEAK works here, but
        /// looking up SADNESS throws.
        /// </summary>
        public static readonly Dictionary<eCharacterReactionType, string> CHELSEA_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "BDH_Emo_Joy_Chelsea" },
            { eCharacterReactionType.LAUGHTER,      "BDH_Emo_Laugh_Chelsea" },
            { eCharacterReactionType.SURPRISE,      "BDH_Emo_Surprise_Chelsea" },
            { eCharacterReactionType.EXCITEMENT,    "BDH_Emo_Excite_Chelsea" },
            { eCharacterReactionType.CONFUSION,     "BDH_Emo_Confu_Chelsea" },
            { eCharacterReactionType.FRUSTRATION,   "BDH_Emo_Frustration_Chelsea" },
            { eCharacterReactionType.LOVE,          "BDH_Emo_Love_Chelsea" },
            { eCharacterReactionType.PANIC,         "BDH_Emo_Panic_Chelsea" },
            { eCharacterReactionType.SPEAK,         "BDH_Emo_Speak_Chelsea" }
        };
    }
    /// <summary>
    /// This class follows the same nine-entry shape with the Daisy suffix.
    /// </summary>
    public static class DaisyVOConstants
    {
        public static readonly Dictionary<eCharacterReactionType, string> DAISY_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "BDH_Emo_Joy_Daisy" },
            { eCharacterReactionType.LAUGHTER,      "BDH_Emo_Laugh_Daisy" },
            { eCharacterReactionType.SURPRISE,      "BDH_Emo_Surprise_Daisy" },
            { eCharacterReactionType.EXCITEMENT,    "BDH_Emo_Excite_Daisy" },
            { eCharacterReactionType.CONFUSION,     "BDH_Emo_Confu_Daisy" },
            { eCharacterReactionType.FRUSTRATION,   "BDH_Emo_Frustration_Daisy" },
            { eCharacterReactionType.LOVE,          "BDH_Emo_Love_Daisy" },
            { eCharacterReactionType.PANIC,         "BDH_Emo_Panic_Daisy" },
            { eCharacterReactionType.SPEAK,         "BDH_Emo_Speak_Daisy" }
        };
    }
    /// <summary>
    /// This class follows the eleven-entry shape without SPEAK.
    /// </summary>
    public static class HoneyVOConstants
    {
        /// <summary>
        /// These strings match Blissa's one for one. Changing one entry here does not change the
        /// others, so keeping the three in step means editing each table.
        /// </summary>
        public static readonly Dictionary<eCharacterReactionType, string> HONEY_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "EMOTION_JOY" },
            { eCharacterReactionType.LAUGHTER,      "EMOTION_LAUGHTER" },
            { eCharacterReactionType.SURPRISE,      "EMOTION_SURPRISE" },
            { eCharacterReactionType.EXCITEMENT,    "EMOTION_EXCITEMENT" },
            { eCharacterReactionType.CONFUSION,     "EMOTION_CONFUSION" },
            { eCharacterReactionType.FRUSTRATION,   "EMOTION_FRUSTRATION_RANDOM" },
            { eCharacterReactionType.LOVE,          "EMOTION_LOVE_CUTE" },
            { eCharacterReactionType.SADNESS,       "EMOTION_SADNESS" },
            { eCharacterReactionType.TIRED,         "EMOTION_TIRED" },
            { eCharacterReactionType.REFUSAL,       "EMOTION_REFUSAL" },
            { eCharacterReactionType.PANIC,         "EMOTION_PANIC_RANDOM" }
        };
    }
    /// <summary>
    /// This class follows the nine-entry shape with the Nikki suffix.
    /// </summary>
    public static class NikkiVOConstants
    {
        /// <summary>
        /// The reactions are the same as in the other suffixed tables. For example, LAUGHTER gives
        /// "BDH_Emo_Laugh_Nikki".
        /// </summary>
        public static readonly Dictionary<eCharacterReactionType, string> NIKKI_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "BDH_Emo_Joy_Nikki" },
            { eCharacterReactionType.LAUGHTER,      "BDH_Emo_Laugh_Nikki" },
            { eCharacterReactionType.SURPRISE,      "BDH_Emo_Surprise_Nikki" },
            { eCharacterReactionType.EXCITEMENT,    "BDH_Emo_Excite_Nikki" },
            { eCharacterReactionType.CONFUSION,     "BDH_Emo_Confu_Nikki" },
            { eCharacterReactionType.FRUSTRATION,   "BDH_Emo_Frustration_Nikki" },
            { eCharacterReactionType.LOVE,          "BDH_Emo_Love_Nikki" },
            { eCharacterReactionType.PANIC,         "BDH_Emo_Panic_Nikki" },
            { eCharacterReactionType.SPEAK,         "BDH_Emo_Speak_Nikki" }
        };
    }
    /// <summary>
    /// This class follows the nine-entry shape with the Renee suffix.
    /// </summary>
    public static class ReneeVOConstants
    {
        public static readonly Dictionary<eCharacterReactionType, string> RENEE_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "BDH_Emo_Joy_Renee" },
            { eCharacterReactionType.LAUGHTER,      "BDH_Emo_Laugh_Renee" },
            { eCharacterReactionType.SURPRISE,      "BDH_Emo_Surprise_Renee" },
            { eCharacterReactionType.EXCITEMENT,    "BDH_Emo_Excite_Renee" },
            { eCharacterReactionType.CONFUSION,     "BDH_Emo_Confu_Renee" },
            { eCharacterReactionType.FRUSTRATION,   "BDH_Emo_Frustration_Renee" },
            { eCharacterReactionType.LOVE,          "BDH_Emo_Love_Renee" },
            { eCharacterReactionType.PANIC,         "BDH_Emo_Panic_Renee" },
            { eCharacterReactionType.SPEAK,         "BDH_Emo_Speak_Renee" }
        };
    }
    /// <summary>
    /// This class follows the nine-entry shape with the Stacie suffix.
    /// </summary>
    public static class StacieVOConstants
    {
        public static readonly Dictionary<eCharacterReactionType, string> STACIE_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "BDH_Emo_Joy_Stacie" },
            { eCharacterReactionType.LAUGHTER,      "BDH_Emo_Laugh_Stacie" },
            { eCharacterReactionType.SURPRISE,      "BDH_Emo_Surprise_Stacie" },
            { eCharacterReactionType.EXCITEMENT,    "BDH_Emo_Excite_Stacie" },
            { eCharacterReactionType.CONFUSION,     "BDH_Emo_Confu_Stacie" },
            { eCharacterReactionType.FRUSTRATION,   "BDH_Emo_Frustration_Stacie" },
            { eCharacterReactionType.LOVE,          "BDH_Emo_Love_Stacie" },
            { eCharacterReactionType.PANIC,         "BDH_Emo_Panic_Stacie" },
            { eCharacterReactionType.SPEAK,         "BDH_Emo_Speak_Stacie" }
        };
    }
    /// <summary>
    /// This class follows the eleven-entry shape without SPEAK.
    /// </summary>
    public static class TaffyVOConstants
    {
        /// <summary>
        /// Looking up SPEAK for Taffy through the indexer throws KeyNotFoundException. Use
        /// TryGetValue wherever the reaction may not be in the table.
        /// </summary>
        public static readonly Dictionary<eCharacterReactionType, string> TAFFY_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "EMOTION_JOY" },
            { eCharacterReactionType.LAUGHTER,      "EMOTION_LAUGHTER" },
            { eCharacterReactionType.SURPRISE,      "EMOTION_SURPRISE" },
            { eCharacterReactionType.EXCITEMENT,    "EMOTION_EXCITEMENT" },
            { eCharacterReactionType.CONFUSION,     "EMOTION_CONFUSION" },
            { eCharacterReactionType.FRUSTRATION,   "EMOTION_FRUSTRATION_RANDOM" },
            { eCharacterReactionType.LOVE,          "EMOTION_LOVE_CUTE" },
            { eCharacterReactionType.SADNESS,       "EMOTION_SADNESS" },
            { eCharacterReactionType.TIRED,         "EMOTION_TIRED" },
            { eCharacterReactionType.REFUSAL,       "EMOTION_REFUSAL" },
            { eCharacterReactionType.PANIC,         "EMOTION_PANIC_RANDOM" }
        };
    }
    /// <summary>
    /// This class follows the nine-entry shape with the Teresa suffix.
    /// </summary>
    public static class TeresaVOConstants
    {
        /// <summary>
        /// EXCITEMENT uses the shortened word "Excite", as in every suffixed table, and gives
        /// "BDH_Emo_Excite_Teresa".
        /// </summary>
        public static readonly Dictionary<eCharacterReactionType, string> TERESA_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "BDH_Emo_Joy_Teresa" },
            { eCharacterReactionType.LAUGHTER,      "BDH_Emo_Laugh_Teresa" },
            { eCharacterReactionType.SURPRISE,      "BDH_Emo_Surprise_Teresa" },
            { eCharacterReactionType.EXCITEMENT,    "BDH_Emo_Excite_Teresa" },
            { eCharacterReactionType.CONFUSION,     "BDH_Emo_Confu_Teresa" },
            { eCharacterReactionType.FRUSTRATION,   "BDH_Emo_Frustration_Teresa" },
            { eCharacterReactionType.LOVE,          "BDH_Emo_Love_Teresa" },
            { eCharacterReactionType.PANIC,         "BDH_Emo_Panic_Teresa" },
            { eCharacterReactionType.SPEAK,         "BDH_Emo_Speak_Teresa" }
        };
    }
    /// <summary>
    /// This is the last nested table. A new character needs its own nested class here and an entry
    /// in both outer dictionaries; otherwise looking up that character fails.
    /// </summary>
    public static class SkipperVOConstants
    {
        /// <summary>
        /// This table uses the nine-entry shape with the Skipper suffix. Skipper's name constant
        /// and its entries in the outer tables are declared in this same class.
        /// </summary>
        public static readonly Dictionary<eCharacterReactionType, string> SKIPPER_TO_EMOTION_SFX = new Dictionary<eCharacterReactionType, string>()
        {
            { eCharacterReactionType.JOY,           "BDH_Emo_Joy_Skipper" },
            { eCharacterReactionType.LAUGHTER,      "BDH_Emo_Laugh_Skipper" },
            { eCharacterReactionType.SURPRISE,      "BDH_Emo_Surprise_Skipper" },
            { eCharacterReactionType.EXCITEMENT,    "BDH_Emo_Excite_Skipper" },
            { eCharacterReactionType.CONFUSION,     "BDH_Emo_Confu_Skipper" },
            { eCharacterReactionType.FRUSTRATION,   "BDH_Emo_Frustration_Skipper" },
            { eCharacterReactionType.LOVE,          "BDH_Emo_Love_Skipper" },
            { eCharacterReactionType.PANIC,         "BDH_Emo_Panic_Skipper" },
            { eCharacterReactionType.SPEAK,         "BDH_Emo_Speak_Skipper" }
        };
    }
}
