/*
 * Holds the fixed lookup tables for character reactions as static readonly collections: a priority
 * order and per-type chance values for six reaction types, item names and conversation topics that
 * characters react to, default reaction candidates per topic, and the reactions possible during a
 * pool activity. The class has no methods and no state beyond these tables. Each table is built by
 * a collection initializer when the type is first touched. readonly only stops the fields from
 * being reassigned, so any code can still add or remove entries at runtime, and every reader sees
 * that change.
 */
using System.Collections.Generic;
using static GameEnums;

/// <summary>
/// A duplicate key in any dictionary initializer below throws during type initialization, and after
/// that every access to this class fails, so each key must appear once per table.
/// </summary>
public static class CharacterReactionInfoDatabase
{
    #region Static Info

    /// <summary>
    /// Six types in written order. Dictionary enumeration order isn't guaranteed, so this list, not
    /// the key order of the chance table, is the one to rely on for an ordering. It holds exactly
    /// the six types that key REACTION_CHANCES_PER_TYPE, whose five-float lists all start and end
    /// at 1f and stay within 0 to 1; JOY and LOVE are 1f throughout, while PANIC rises 0, 0.05, 0.1
    /// in its middle slots. Adding a type here without a chance entry leaves indexer lookups for it
    /// throwing KeyNotFoundException.
    /// </summary>
    public static readonly List<eCharacterReactionType> REACTION_PRIORITY_LIST = new List<eCharacterReactionType>()
        {
            eCharacterReactionType.PANIC,
            eCharacterReactionType.EXCITEMENT,
            eCharacterReactionType.LOVE,
            eCharacterReactionType.FRUSTRATION,
            eCharacterReactionType.SURPRISE,
            eCharacterReactionType.JOY
        };
    //No Need for laughter, nobody ever laughs

    /// <summary>
    /// All of the list info excludes laughter since no one ever laughs
    /// </summary>
    public static readonly Dictionary<eCharacterReactionType, List<float>> REACTION_CHANCES_PER_TYPE = new Dictionary<eCharacterReactionType, List<float>>()
        {
            {
                eCharacterReactionType.PANIC,
                new List<float>(){1f,0f,0.05f,0.1f,1f}
            },
            {
               eCharacterReactionType.EXCITEMENT,
                new List<float>(){1f,0f,0.1f,0.25f,1f}
            },
            {
               eCharacterReactionType.FRUSTRATION,
                new List<float>(){1f,0f,0.1f,0.15f,1f}
            },
            {
               eCharacterReactionType.JOY,
                new List<float>(){1f,1f,1f,1f,1f}
            },
            {
               eCharacterReactionType.SURPRISE,
                new List<float>(){1f,0.25f,0.5f,0.75f,1f}
            },
            {
               eCharacterReactionType.LOVE,
                new List<float>(){1f,1f,1f,1f,1f}
            },
        };

    /// <summary>
    /// Exact item names, matched by List&lt;string&gt;.Contains with the default ordinal,
    /// case-sensitive comparison. That is why "Sushi" and "Sushi_AutoLoader" are listed separately:
    /// a name that differs only in case or suffix finds no match.
    /// </summary>
    public static readonly List<string> EXCITEMENT_ITEMS = new List<string>(){
        "Sushi_AutoLoader",
        "Sushi",
        "ChocolateCakeSlices_AutoLoader",
        "RainbowCakeSlices_AutoLoader",
        "RedVelvetCakeSlices_AutoLoader",
        "StrawberryCakeSlices_AutoLoader"};


    /// <summary>
    /// Only RALVOVIK and KEN have entries, so indexing with any other eCharacters value throws
    /// KeyNotFoundException, while TryGetValue returns false. KEN's list names pies in several
    /// forms (cooked whole pie, slice, sliced auto-loader) because matching is by exact string. A
    /// new pie variant is recognised only once each of its forms is added.
    /// </summary>
    public static readonly Dictionary<eCharacters, List<string>> CHARACTER_LOVED_ITEM_DICTIONARY = new Dictionary<eCharacters, List<string>>()
    {
        //BARBIE
        {
            eCharacters.RALVOVIK,
            new List<string>(){
                        "Salad"
            }

        },
        //KEN
        {
            eCharacters.KEN,
            new List<string>(){
                        "Pie",
                        "PieSlice",
                        "SlicedPie_AutoLoader",

                        "FruitOpenPieCooked",
                        "FruitOpenPieSlice",
                        "SlicedOpenFruitPie_AutoLoader",

                        "FruitClosedPieCooked",
                        "FruitClosedPieSlice",
                        "SlicedClosedFruitPie_AutoLoader",

                        "MeatClosedPieCooked",
                        "MeatClosedPieSlice",
                        "SlicedClosedMeatPie_AutoLoader",

                        "MeatOpenPieCooked",
                       "MeatOpenPieSlice",
                       "SlicedOpenMeatPie_AutoLoader",

                       "AppleClosedPieCooked",
                       "SlicedClosedApplePie_AutoLoader",

                        "AppleOpenPieCooked",
                        "SlicedOpenApplePie_AutoLoader",

                        "BananaOpenPieCooked",
                        "SlicedOpenBananaPie_AutoLoader",

                       "BananaClosedPieCooked",
                       "SlicedClosedBananaPie_AutoLoader",

                        "CreamOpenPieCooked",
                        "SlicedOpenCreamPie_AutoLoader",

                        "EggOpenPieCooked",
                        "SlicedOpenEggPie_AutoLoader",
                        "EggClosedPieCooked",
                        "SlicedClosedEggPie_AutoLoader",

                        "OrangeOpenPieCooked",
                        "SlicedOpenOrangePie_AutoLoader",

                        "OrangeClosedPieCooked",
                        "SlicedClosedOrangePie_AutoLoader",

                        "StrawberryOpenPieCooked",
                        "SlicedOpenStrawberryPie_AutoLoader",

                        "StrawberryClosedPieCooked",
                        "SlicedClosedStrawberryPie_AutoLoader"
    }
        }
    };

    /// <summary>
    /// Both lists are empty, so Contains on either returns false for every item name. The
    /// per-character entries still exist, so indexing by RALVOVIK or KEN does not throw.
    /// </summary>
    public static readonly Dictionary<eCharacters, List<string>> CHARACTER_FRUSTRATION_ITEM_DICTIONARY = new Dictionary<eCharacters, List<string>>()
    {
        //BARBIE
        {
            eCharacters.RALVOVIK,
            new List<string>(){
            }

        },
        //KEN
        {
            eCharacters.KEN,
            new List<string>(){
            }
        }
    };
       
    /// <summary>
    /// Maps 28 topics to candidate reactions. Every list contains JOY, and none contains PANIC,
    /// FRUSTRATION or LOVE. LAUGHTER and CONFUSION appear here but are absent from
    /// REACTION_PRIORITY_LIST and REACTION_CHANCES_PER_TYPE, so a reaction taken from these lists
    /// may have no chance entry. SUITCASE's list holds JOY alone; its trailing comma is allowed by
    /// C# initializer syntax and adds no element.
    /// </summary>
    public static readonly Dictionary<eConversationTopicType,List<eCharacterReactionType>> DEFAULT_TOPIC_REACTIONS= new Dictionary<eConversationTopicType, List<eCharacterReactionType>>()
    {
        {
            eConversationTopicType.LOVE,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.CUPCAKE,
            new List<eCharacterReactionType>(){eCharacterReactionType.LAUGHTER,eCharacterReactionType.JOY,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.DONUT,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.SURPRISE,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.WHISK,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.HANDS,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.HOUSE,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.SURPRISE,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.LAUGHTER}
        },
        {
            eConversationTopicType.GIFT,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.LAUGHTER}
        },
        {
            eConversationTopicType.GLASSES,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.SUITCASE,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,}
        },
        {
            eConversationTopicType.CAMPER,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.LAUGHTER}
        },
        {
            eConversationTopicType.BOUQUET,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.SURPRISE}
        },
        {
            eConversationTopicType.GLOBE,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.SURPRISE,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.SHARPIE,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.SURPRISE,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.MAP,
            new List<eCharacterReactionType>(){eCharacterReactionType.SURPRISE,eCharacterReactionType.JOY,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.PENCILS,
            new List<eCharacterReactionType>(){eCharacterReactionType.SURPRISE,eCharacterReactionType.JOY,eCharacterReactionType.CONFUSION,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.SHOES,
            new List<eCharacterReactionType>(){eCharacterReactionType.SURPRISE,eCharacterReactionType.JOY,eCharacterReactionType.CONFUSION,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.TROPHY,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.CONFUSION,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.SKATEBOARD,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.CONFUSION,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.BIKE,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.CONFUSION,eCharacterReactionType.SURPRISE,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.PLANE,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.LAUGHTER,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.DISKJOCKEY,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.MUSICNOTE,

        new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.CONFUSION}
        },
        {eConversationTopicType.SPEAKER,
        new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.SURPRISE}
        },
        {
            eConversationTopicType.STARS,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.LAUGHTER,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.ELECTRICGUITAR,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.LAUGHTER,eCharacterReactionType.CONFUSION}
        },
        {
            eConversationTopicType.BASSGUITAR,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT}
        },
        {
            eConversationTopicType.HEADPHONES,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.LAUGHTER,eCharacterReactionType.SURPRISE}
        },
        {
            eConversationTopicType.MUSICSHEET,
            new List<eCharacterReactionType>(){eCharacterReactionType.JOY,eCharacterReactionType.EXCITEMENT,eCharacterReactionType.LAUGHTER,eCharacterReactionType.SURPRISE}
        },



    };

    /// <summary>
    /// Every topic listed for either character is a key in DEFAULT_TOPIC_REACTIONS, so looking up
    /// the default reactions for a loved topic always finds an entry; keep that true when adding
    /// topics. RALVOVIK has six topics and KEN has four; other characters have no entry.
    /// </summary>
    public static readonly Dictionary<eCharacters,List<eConversationTopicType>> LOVE_TOPICS_BY_CHARACTER = new Dictionary<eCharacters, List<eConversationTopicType>>()
    {
        //BARBIE
        {
            eCharacters.RALVOVIK,
            new List<eConversationTopicType>(){
                        eConversationTopicType.LOVE,
                        eConversationTopicType.CUPCAKE,
                        eConversationTopicType.HANDS,
                        eConversationTopicType.HOUSE ,
                        eConversationTopicType.WHISK,
                        eConversationTopicType.DONUT }

        },
        //KEN
        {
            eCharacters.KEN,
            new List<eConversationTopicType>(){
                        eConversationTopicType.SUITCASE,
                        eConversationTopicType.GLASSES,
                        eConversationTopicType.CAMPER,
                        eConversationTopicType.GIFT}
        },


    };

    /// <summary>
    /// Both lists are empty, so Contains returns false for every topic and no topic counts here for
    /// either character. As with the item table, the two keys exist, so indexing by them does not
    /// throw.
    /// </summary>
    public static readonly Dictionary<eCharacters, List<eConversationTopicType>> FRUSTATION_TOPICS_BY_CHARACTER = new Dictionary<eCharacters, List<eConversationTopicType>>()
    {
        //BARBIE
        {
            eCharacters.RALVOVIK,
            new List<eConversationTopicType>(){
            }

        },
        //KEN
        {
            eCharacters.KEN,
            new List<eConversationTopicType>(){
            }
        }
    };

    /// <summary>
    /// Five candidates, which include LAUGHTER, though it has no chance entry, and leave out PANIC
    /// and FRUSTRATION. List keeps insertion order, so an index-based pick finds JOY at 0 and
    /// EXCITEMENT at 4.
    /// </summary>
    public static readonly List<eCharacterReactionType> POOL_ACTIVITY_POSSIBLE_REACTIONS = new List<eCharacterReactionType>()
    {
        eCharacterReactionType.JOY,
        eCharacterReactionType.LOVE,
        eCharacterReactionType.LAUGHTER,
        eCharacterReactionType.SURPRISE,
        eCharacterReactionType.EXCITEMENT
    };

    #endregion
}
