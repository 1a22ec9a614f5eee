/*
 * Holds static tables that decide which activities and which fetch items a character can be asked
 * for, and checks whether an object satisfies a fetch wish. The tables are split by need and by
 * human versus animal, using the ANIMAL attribute; fetch items are also split by tier.
 * GetCurrentTierType maps a persistent completion index to a category, then rolls a random number
 * against that category's cumulative bounds to pick a tier, and GetEligibleFetchItems reads the
 * matching table. Activity and fetch lists are filtered by platform feature state and returned in
 * shared static buffers. ValidateFetchWish lazily merges every fetch table into one lookup keyed
 * by id hash, then runs the evaluators in turn; each one accepts a wish only when the wish has the
 * validation type that evaluator handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class WishRelatedDatabase
{
    /// <summary>
    /// Shared result buffer for GetEligibleActivityList. It is cleared and refilled on every call
    /// and returned directly, so a caller still holding an earlier result sees it change.
    /// </summary>
    private static List<GameEnums.eActivityType> s_TempActivityTypeList = new List<GameEnums.eActivityType>();
    /// <summary>
    /// Shared result buffer for GetEligibleFetchItems, with the same reuse rule: the next call
    /// clears and refills the list a caller may still hold.
    /// </summary>
    private static List<FetchWishData> s_TempFetchWishDatas = new List<FetchWishData>();

    /// <summary>
    /// Chance value per need. The six entries sum to 0.9, not 1, and HUNGER_THIRST and PLAY carry
    /// the largest share at 0.25 each.
    /// </summary>
    public static readonly Dictionary<GameEnums.eCharacterNeedsType, float> NEEDS_OCCURRING_CHANCES = new Dictionary<GameEnums.eCharacterNeedsType, float>()
    {
        { GameEnums.eCharacterNeedsType.HUNGER_THIRST, 0.25f },
        { GameEnums.eCharacterNeedsType.PLAY, 0.25f },
        { GameEnums.eCharacterNeedsType.EXERCISE, 0.05f },
        { GameEnums.eCharacterNeedsType.RELAXATION, 0.15f },
        { GameEnums.eCharacterNeedsType.HYGIENE, 0.1f },
        { GameEnums.eCharacterNeedsType.SOCIAL, 0.1f },
    };

    // This dictionary controls which human activities are available for each need.
    private static readonly Dictionary<GameEnums.eCharacterNeedsType, List<GameEnums.eActivityType>> HUMAN_ACTIVITY_PER_NEEDS_DICTIONARY = new Dictionary<GameEnums.eCharacterNeedsType, List<GameEnums.eActivityType>>()
    {
        {
            GameEnums.eCharacterNeedsType.EXERCISE,
            new List<GameEnums.eActivityType>()
            {
                GameEnums.eActivityType.YOGA,
                GameEnums.eActivityType.POOL_DIVE,
                GameEnums.eActivityType.POOL_SWIM,
            }
        },
        {
            GameEnums.eCharacterNeedsType.HYGIENE,
            new List<GameEnums.eActivityType>()
            {
                GameEnums.eActivityType.PHOTOSHOOT,
                GameEnums.eActivityType.VIRTUAL_MIRROR_DRESSUP,
                GameEnums.eActivityType.HAIR_STYLING,
                GameEnums.eActivityType.SHOWER,
            }
        },
        {
            GameEnums.eCharacterNeedsType.PLAY,
            new List<GameEnums.eActivityType>()
            {
                GameEnums.eActivityType.POOL_SLIDE,
                GameEnums.eActivityType.MUSIC_DRUMS,
                GameEnums.eActivityType.MUSIC_SING,
                GameEnums.eActivityType.MUSIC_PIANO,
                GameEnums.eActivityType.DANCE_FLOOR,
                GameEnums.eActivityType.POOL_DJ_TABLE,
            }
        },
        {
            GameEnums.eCharacterNeedsType.RELAXATION,
            new List<GameEnums.eActivityType>()
            {
                GameEnums.eActivityType.MOVIE_NIGHT,
                GameEnums.eActivityType.SLEEPING,
                GameEnums.eActivityType.COMPUTER,
                GameEnums.eActivityType.BATH,
            }
        }
    };
    /// <summary>
    /// Animal counterpart of the human activity table. It has a HUNGER_THIRST entry but no HYGIENE
    /// or SOCIAL entry, so an animal with those needs gets null from GetEligibleActivityList. The
    /// human table lacks HUNGER_THIRST and SOCIAL in the same way.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacterNeedsType, List<GameEnums.eActivityType>> ANIMAL_ACTIVITY_PER_NEEDS_DICTIONARY = new Dictionary<GameEnums.eCharacterNeedsType, List<GameEnums.eActivityType>>()
    {
        {
            GameEnums.eCharacterNeedsType.EXERCISE,
            new List<GameEnums.eActivityType>()
            {
                GameEnums.eActivityType.YOGA,
                GameEnums.eActivityType.POOL_DIVE,
                GameEnums.eActivityType.POOL_SWIM,
            }
        },
        {
            GameEnums.eCharacterNeedsType.PLAY,
            new List<GameEnums.eActivityType>()
            {
                GameEnums.eActivityType.POOL_SLIDE,
                GameEnums.eActivityType.PHOTOSHOOT,
                GameEnums.eActivityType.MUSIC_SING,
                GameEnums.eActivityType.DANCE_FLOOR,
                GameEnums.eActivityType.PET_CATCH_OBJECT,
            }
        },
        {
            GameEnums.eCharacterNeedsType.RELAXATION,
            new List<GameEnums.eActivityType>()
            {
                GameEnums.eActivityType.SLEEPING,
            }
        },
        {
            GameEnums.eCharacterNeedsType.HUNGER_THIRST,
            new List<GameEnums.eActivityType>()
            {
                GameEnums.eActivityType.PUPPY_FEEDER,
            }
        }
    };
    /// <summary>
    /// Maps activities to attributes that bar a character from them; having any one listed
    /// attribute is enough. SLEEPING bars any object with the HUMAN attribute, so a human offered
    /// SLEEPING by the RELAXATION list is still reported as excluded from it.
    /// </summary>
    private static readonly Dictionary<GameEnums.eActivityType, List<GameEnums.eAttributes>> ACTIVITY_SPECIFIC_EXCLUSION_DICTIONARY = new Dictionary<GameEnums.eActivityType, List<GameEnums.eAttributes>>()
    {
        {
            GameEnums.eActivityType.PUPPY_FEEDER, new List<GameEnums.eAttributes>()
            {
                GameEnums.eAttributes.KEN,
                GameEnums.eAttributes.NIKKI,
                GameEnums.eAttributes.DAISY,
                GameEnums.eAttributes.RENEE,
                GameEnums.eAttributes.SKIPPER,
                GameEnums.eAttributes.CHELSEA,
                GameEnums.eAttributes.STACIE,
                GameEnums.eAttributes.TERESA,
                GameEnums.eAttributes.BLISSA,
            }
        },
        {
            GameEnums.eActivityType.SLEEPING, new List<GameEnums.eAttributes>()
            {
                GameEnums.eAttributes.HUMAN
            }
        }

    };

    /// <summary>
    /// Activities offered only while a platform feature is ENABLED; GetEligibleActivityList drops
    /// them for any other state. Example: with BATHROOM_CONTENT off, the human HYGIENE list shrinks
    /// from four activities to PHOTOSHOOT and VIRTUAL_MIRROR_DRESSUP.
    /// </summary>
    private static readonly Dictionary<GameEnums.eActivityType, FeatureByPlatformService.eFeatureType> ACTIVITY_PER_FEATURE_DICTIONARY = new Dictionary<GameEnums.eActivityType, FeatureByPlatformService.eFeatureType>()
    {
        { GameEnums.eActivityType.BATH, FeatureByPlatformService.eFeatureType.BATHROOM_CONTENT },
        { GameEnums.eActivityType.SHOWER, FeatureByPlatformService.eFeatureType.BATHROOM_CONTENT },
        { GameEnums.eActivityType.TOILET, FeatureByPlatformService.eFeatureType.BATHROOM_CONTENT },
        { GameEnums.eActivityType.HAIR_STYLING, FeatureByPlatformService.eFeatureType.BATHROOM_CONTENT },
    };

    /// <summary>
    /// Human tier 1 fetch items by need. Under DEFAULT validation each entry's id is also the match
    /// text, so "Apple" is met by any object whose cached name contains Apple, including one named
    /// AppleHalf. "Orange" uses EXACT and must equal the formatted name. The RELAXATION entry uses
    /// KEYWORD_OR and is met by a name containing either keyword.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>> HUMAN_TIER_1_FETCH_WISH_PER_NEEDS_DICTIONARY = new Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>>()
    {
        {
            GameEnums.eCharacterNeedsType.HUNGER_THIRST,
            new List<FetchWishData>()
            {
                new FetchWishData("Apple", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("AppleHalf", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("FishCooked", GameEnums.eFetchWishObjectType.FOOD,GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Orange", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.EXACT),
                new FetchWishData("Banana", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Strawberry", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("ChocolateBar", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Cheese", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("RocketPopsicle", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
            }
        },
        {
            GameEnums.eCharacterNeedsType.PLAY,
            new List<FetchWishData>()
            {
                new FetchWishData("PlushToyRat", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("PlushToyElephant", GameEnums.eFetchWishObjectType.DECORATION,GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("PlushToyCloud", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("PlushToyDinosaur", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.DEFAULT),
            }
        },
        {
            GameEnums.eCharacterNeedsType.RELAXATION,
            new List<FetchWishData>()
            {
                new FetchWishData("AnyBook", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.KEYWORD_OR, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Book", "Magazin"}),
            }
        }
    };
    /// <summary>
    /// Human tier 2 items. The Sandwich entry is the only CUSTOM one in any table;
    /// TryValidateCustomFetchWish sends it to ValidateSandwiches because its id contains Sandwich.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>> HUMAN_TIER_2_FETCH_WISH_PER_NEEDS_DICTIONARY = new Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>>()
    {
        {
            GameEnums.eCharacterNeedsType.HUNGER_THIRST,
            new List<FetchWishData>()
            {
                new FetchWishData("Sandwich", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.CUSTOM), // Custom
                new FetchWishData("FrenchToast", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("DeviledEgg", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SunnySideEgg_Cooked", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Pancake", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("GlazedHamSlice", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Spaghetti", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Ramen", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("MacAndCheese", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Croissant", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("TomatoSoup", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("BroccoliSoup", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("IrishStew", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("StuffedGreenPepper", GameEnums.eFetchWishObjectType.FOOD,GameEnums.eFetchWishValidationType.DEFAULT),
            }
        },
        {
            GameEnums.eCharacterNeedsType.PLAY,
            new List<FetchWishData>()
            {
                new FetchWishData("OrigamiButterfly", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("OrigamiCrane", GameEnums.eFetchWishObjectType.DECORATION,GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("OrigamiFlower", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("OrigamiFox", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.DEFAULT),
            }
        }
    };
    /// <summary>
    /// Human tier 3 items, the only fetch table declared public. The sliced pie entries use
    /// KEYWORD_AND, so an object name must contain all three keywords, such as Apple, Pie and
    /// Slice, in any order and position.
    /// </summary>
    public static readonly Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>> HUMAN_TIER_3_FETCH_WISH_PER_NEEDS_DICTIONARY = new Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>>()
    {
        {
            GameEnums.eCharacterNeedsType.HUNGER_THIRST,
            new List<FetchWishData>()
            {
                new FetchWishData("FishChip", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SlicedCookedApplePie", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Apple", "Pie", "Slice" }),
                new FetchWishData("SlicedCookedBananaPie", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Banana", "Pie", "Slice" }),
                new FetchWishData("SlicedCookedCreamPie", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Cream", "Pie", "Slice" }),
                new FetchWishData("SlicedCookedEggPie", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Egg", "Pie", "Slice" }),
                new FetchWishData("SlicedCookedMeatPie", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Meat", "Pie", "Slice" }),
                new FetchWishData("SlicedCookedOrangePie", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Orange", "Pie", "Slice" }),
                new FetchWishData("SlicedCookedStawberryPie", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Strawberry", "Pie", "Slice" }),
                new FetchWishData("FettucciniAlfredo", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
            }
        }
    };
    /// <summary>
    /// Animal tier 1 items. Several ids repeat human tier 1 ids, and when the tables are merged for
    /// validation the human entry wins. So for wish id Orange the EXACT rule from the human table
    /// applies, even though this table marks it DEFAULT. Sausage and PetSportBall use KEYWORD_AND
    /// with a single keyword, which acts as a plain substring check on the name.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>> ANIMAL_TIER_1_FETCH_WISH_PER_NEEDS_DICTIONARY = new Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>>()
    {
        {
            GameEnums.eCharacterNeedsType.HUNGER_THIRST,
            new List<FetchWishData>()
            {
                new FetchWishData("Orange", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Apple", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Banana", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Strawberry", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("FishCooked", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SteakRaw", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Broccoli", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Sausage", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "Sausage" }),
                new FetchWishData("GroundBeef_Raw", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Egg", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("GreenPepper", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
            }
        },
        {
            GameEnums.eCharacterNeedsType.PLAY,
            new List<FetchWishData>()
            {
                new FetchWishData("PetSportBall", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.KEYWORD_AND, FeatureByPlatformService.eFeatureType.NONE, new string[]{ "PetSportBall" }),
                new FetchWishData("PetBone", GameEnums.eFetchWishObjectType.DECORATION, GameEnums.eFetchWishValidationType.DEFAULT),
            }
        }
    };
    /// <summary>
    /// Animal tier 2 items, for HUNGER_THIRST only, so any other need at this tier yields null from
    /// GetEligibleFetchItems. SunnySideEgg_Cooked and Croissant also appear in human tier 2, whose
    /// entries are absorbed first.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>> ANIMAL_TIER_2_FETCH_WISH_PER_NEEDS_DICTIONARY = new Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>>()
    {
        {
            GameEnums.eCharacterNeedsType.HUNGER_THIRST,
            new List<FetchWishData>()
            {
                new FetchWishData("HamSlice", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("HotDog", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SunnySideEgg_Cooked", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("Croissant", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SlicedTomato", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SlicedLettuce", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SlicedCheese", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SlicedPepperoni", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("SlicedBread", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
                new FetchWishData("BeefAndBroccoli", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
            }
        }
    };
    /// <summary>
    /// Animal tier 3 holds a single HUNGER_THIRST item, so a hungry animal rolled into tier 3 is
    /// offered Sushi as its only candidate.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>> ANIMAL_TIER_3_FETCH_WISH_PER_NEEDS_DICTIONARY = new Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>>()
    {
        {
            GameEnums.eCharacterNeedsType.HUNGER_THIRST,
            new List<FetchWishData>()
            {
                new FetchWishData("Sushi", GameEnums.eFetchWishObjectType.FOOD, GameEnums.eFetchWishValidationType.DEFAULT),
            }
        }
    };

    /// <summary>
    /// Merged lookup of every fetch entry, keyed by the hash of its id. It stays null until
    /// TryInitializeCompleteFetchWishDictionary first runs.
    /// </summary>
    private static Dictionary<int, FetchWishData> s_CompleteFetchWishDictionary = null;
    /// <summary>
    /// Holds the same hashes as the dictionary's keys and is filled alongside it. It serves as the
    /// membership test before the dictionary is indexed.
    /// </summary>
    private static HashSet<int> s_CompleteFetchWishHashSet = null;    
    /// <summary>
    /// Evaluators tried in order by ValidateFetchWish. Each returns false unless the wish has the
    /// validation type that evaluator handles, so at most one of them can accept a given wish and
    /// the list order does not change the outcome.
    /// </summary>
    private static readonly List<Func<FetchWishData, InteractiveObject, bool>> FETCH_WISH_EVALATION_FUNCTIONS = new List<Func<FetchWishData, InteractiveObject, bool>>()
    {
        TryValidateDefaultFetchWish,
        TryValidateKeywordANDFetchWish,
        TryValidateKeywordORFetchWish,
        TryValidateLiquidFetchWish,
        TryValidateCustomFetchWish,
        TryValidateExactFetchWishKeyword,
    };

    /// <summary>
    /// Looks up the human or animal table by the ANIMAL attribute, copies the list for the need
    /// into the shared buffer, then removes feature-gated entries. It returns null instead of an
    /// empty list when the need has no entry or every entry was filtered out, so callers must check
    /// for null. A non-null result is the shared buffer and is overwritten by the next call.
    /// </summary>
    public static List<GameEnums.eActivityType> GetEligibleActivityList(InteractiveObject characterObject, GameEnums.eCharacterNeedsType currentNeedsType)
    {
        // Clearing first keeps entries from a previous call out of this result.
        s_TempActivityTypeList.Clear();
        // The ANIMAL attribute alone picks the table; any object without it, whatever other
        // attributes it has, uses the human table.
        bool isAnimal = InteractiveObjectHelper.HasAttribute(characterObject, GameEnums.eAttributes.ANIMAL);
        
        if (!isAnimal)
        {
            if (HUMAN_ACTIVITY_PER_NEEDS_DICTIONARY.ContainsKey(currentNeedsType))
            {
                // AddRange copies the entries, so the later RemoveAt calls change only the buffer
                // and never the static table.
                s_TempActivityTypeList.AddRange(HUMAN_ACTIVITY_PER_NEEDS_DICTIONARY[currentNeedsType]);
            }
        }
        else
        {
            if (ANIMAL_ACTIVITY_PER_NEEDS_DICTIONARY.ContainsKey(currentNeedsType))
            {
                s_TempActivityTypeList.AddRange(ANIMAL_ACTIVITY_PER_NEEDS_DICTIONARY[currentNeedsType]);
            }
        }
        // Walking backwards lets RemoveAt run without shifting entries that have not been visited
        // yet.
        for (int i = s_TempActivityTypeList.Count - 1; i >= 0; i--)
        {
            if (ACTIVITY_PER_FEATURE_DICTIONARY.ContainsKey(s_TempActivityTypeList[i]))
            {
                FeatureByPlatformService.eFeatureType featureType = ACTIVITY_PER_FEATURE_DICTIONARY[s_TempActivityTypeList[i]];
                // Any state other than ENABLED removes the activity.
                if (ApplicationServices.Instance.FeatureByPlatformService.GetFeatureState(featureType) != FeatureByPlatformService.eFeatureState.ENABLED)
                {
                    s_TempActivityTypeList.RemoveAt(i);
                }
            }
        }
        if (s_TempActivityTypeList.Count > 0)
        {
            return s_TempActivityTypeList;
        }
        return null;
    }

    /// <summary>
    /// Reports whether the character has any attribute listed against the activity; an activity
    /// with no entry excludes nobody. Example: for SLEEPING, a character with the HUMAN attribute
    /// returns true on the first check of the one-entry list.
    /// </summary>
    public static bool IsObjectSpecificallyExcludedByActivity(InteractiveObject characterObject, GameEnums.eActivityType activityType)
    {
        if (ACTIVITY_SPECIFIC_EXCLUSION_DICTIONARY.ContainsKey(activityType))
        {
            List<GameEnums.eAttributes> exclusionAttributeList = ACTIVITY_SPECIFIC_EXCLUSION_DICTIONARY[activityType];
            for (int i = 0; i < exclusionAttributeList.Count; i++)
            {
                if (InteractiveObjectHelper.HasAttribute(characterObject, exclusionAttributeList[i]))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the fetch table from the ANIMAL attribute and the tier, copies the entries for the
    /// need into the shared buffer, and drops those whose feature is not ENABLED. It returns null
    /// when the table has no entry for the need. When entries existed but all were filtered out, it
    /// returns an empty shared list instead, unlike GetEligibleActivityList. A non-null result is
    /// replaced on the next call.
    /// </summary>
    public static List<FetchWishData> GetEligibleFetchItems(InteractiveObject characterObject, GameEnums.eCharacterNeedsType currentNeedsType, GameEnums.eFetchWishTierType fetchWishTierType)
    {
        s_TempFetchWishDatas.Clear();

        bool isAnimal = InteractiveObjectHelper.HasAttribute(characterObject, GameEnums.eAttributes.ANIMAL);
        
        // Stays null for a tier value outside the three cases, which leads to the null return
        // below.
        Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>> eligibleFetchWishDictionary = null;
        if (isAnimal)
        {
            switch(fetchWishTierType)
            {
                case GameEnums.eFetchWishTierType.TIER_1:
                    eligibleFetchWishDictionary = ANIMAL_TIER_1_FETCH_WISH_PER_NEEDS_DICTIONARY;
                    break;
                case GameEnums.eFetchWishTierType.TIER_2:
                    eligibleFetchWishDictionary = ANIMAL_TIER_2_FETCH_WISH_PER_NEEDS_DICTIONARY;
                    break;
                case GameEnums.eFetchWishTierType.TIER_3:
                    eligibleFetchWishDictionary = ANIMAL_TIER_3_FETCH_WISH_PER_NEEDS_DICTIONARY;
                    break;
            }
        }
        else
        {
            switch(fetchWishTierType)
            {
                case GameEnums.eFetchWishTierType.TIER_1:
                    eligibleFetchWishDictionary = HUMAN_TIER_1_FETCH_WISH_PER_NEEDS_DICTIONARY;
                    break;
                case GameEnums.eFetchWishTierType.TIER_2:
                    eligibleFetchWishDictionary = HUMAN_TIER_2_FETCH_WISH_PER_NEEDS_DICTIONARY;
                    break;
                case GameEnums.eFetchWishTierType.TIER_3:
                    eligibleFetchWishDictionary = HUMAN_TIER_3_FETCH_WISH_PER_NEEDS_DICTIONARY;
                    break;
            }
        }

        if (eligibleFetchWishDictionary != null && eligibleFetchWishDictionary.ContainsKey(currentNeedsType))
        {
            // AddRange copies the entries, so the RemoveAt calls below touch only the buffer.
            s_TempFetchWishDatas.AddRange(eligibleFetchWishDictionary[currentNeedsType]);
            for (int i = s_TempFetchWishDatas.Count - 1; i >= 0; i--)
            {
                // Entries with feature NONE skip the check. When ApplicationServices has no
                // instance, gated entries are kept rather than removed. Every entry in the tables
                // is built with NONE, either by the default parameter or explicitly, so this loop
                // currently removes nothing.
                if (s_TempFetchWishDatas[i].FeatureType != FeatureByPlatformService.eFeatureType.NONE && !ApplicationServices.IsInstanceNull)
                {
                    if (ApplicationServices.Instance.FeatureByPlatformService.GetFeatureState(s_TempFetchWishDatas[i].FeatureType) != FeatureByPlatformService.eFeatureState.ENABLED)
                    {
                        s_TempFetchWishDatas.RemoveAt(i);
                    }
                }
            }
            return s_TempFetchWishDatas;
        }
        return null;
    }

    /// <summary>
    /// Turns the persistent completion index into a category, fetches that category's cumulative
    /// bounds, and compares one roll from UnityEngine.Random.Range(0, 1) against them. Example: an
    /// index of 30 falls in CATEGORY_3, giving bounds 0.6 and 0.85. A roll of 0.7 fails the first
    /// test and passes the second, returning TIER_2, while 0.9 returns TIER_3.
    /// </summary>
    public static GameEnums.eFetchWishTierType GetCurrentTierType(float persistentWishCompletionIndex)
    {
        WishCompletionIndexCategory completionCategory = ConvertToCompletionCategory(persistentWishCompletionIndex);
        float tier1Value = 0.0f;
        float tier2Value = 0.0f;
        float tier3Value = 0.0f;
        GetTierProbabilities(completionCategory, out tier1Value, out tier2Value, out tier3Value);

        // Only the tier 1 and tier 2 bounds are compared; any roll above the tier 2 bound falls
        // through to TIER_3. In CATEGORY_1 the bounds split the range 95 to 5 between TIER_1 and
        // TIER_2, leaving no share for TIER_3.
        float determinedValue = UnityEngine.Random.Range(0.0f, 1.0f);

        if (determinedValue <= tier1Value)
        {
            return GameEnums.eFetchWishTierType.TIER_1;
        }
        else if (determinedValue <= tier2Value)
        {
            return GameEnums.eFetchWishTierType.TIER_2;
        }
        else
        {
            return GameEnums.eFetchWishTierType.TIER_3;
        }
    }

    /// <summary>
    /// Returns true when the wish id is known and some evaluator accepts the target object; an
    /// unknown id returns false without calling any evaluator. Lookups use string.GetHashCode of
    /// the id, the same key the merge step used, and a null wishId throws when its hash is taken.
    /// </summary>
    public static bool ValidateFetchWish(string wishId, InteractiveObject targetObject)
    {
        // Builds the merged lookup on first use, so this method needs no separate setup call.
        TryInitializeCompleteFetchWishDictionary();

        int wishHashValue = wishId.GetHashCode();
        // Testing the hash set first keeps the dictionary indexer from throwing
        // KeyNotFoundException for an unknown id.
        if (s_CompleteFetchWishHashSet.Contains(wishHashValue))
        {
            FetchWishData fetchData = s_CompleteFetchWishDictionary[wishHashValue];
            for (int i = 0; i < FETCH_WISH_EVALATION_FUNCTIONS.Count; i++)
            {
                // Stops at the first evaluator that accepts the object.
                if (FETCH_WISH_EVALATION_FUNCTIONS[i].Invoke(fetchData, targetObject))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the merged entry for the id, or null when no table contains it. For an id present in
    /// several tables this is the first one absorbed: for Orange, that is the human tier 1 entry
    /// with EXACT validation.
    /// </summary>
    public static FetchWishData ValidateFetchWishData(string wishId)
    {
        TryInitializeCompleteFetchWishDictionary();

        int wishHashValue = wishId.GetHashCode();
        if (s_CompleteFetchWishHashSet.Contains(wishHashValue))
        {
            return s_CompleteFetchWishDictionary[wishHashValue];
        }

        return null;
    }

    /// <summary>
    /// Maps the index to one of four bands with inclusive upper bounds: up to 10, up to 25, up to
    /// 100, then above 100. Example: exactly 25 gives CATEGORY_2 and 25.01 gives CATEGORY_3;
    /// negative values land in CATEGORY_1.
    /// </summary>
    private static WishCompletionIndexCategory ConvertToCompletionCategory(float persistentIndex)
    {
        if (persistentIndex <= 10f)
        {
            return WishCompletionIndexCategory.CATEGORY_1;
        }
        else if (persistentIndex <= 25f)
        {
            return WishCompletionIndexCategory.CATEGORY_2;
        }
        else if (persistentIndex <= 100f)
        {
            return WishCompletionIndexCategory.CATEGORY_3;
        }
        return WishCompletionIndexCategory.CATEGORY_4;
    }

    /// <summary>
    /// Writes cumulative bounds, so each value is the previous one plus that tier's share. For
    /// CATEGORY_2 that is 0.80, then 0.80 + 0.15 = 0.95, then 0.95 + 0.05 = 1.0, meaning 80, 15 and
    /// 5 percent for tiers 1 to 3. All three start at zero, so the out parameters are assigned even
    /// if no case matches.
    /// </summary>
    private static void GetTierProbabilities(WishCompletionIndexCategory completionCategory, out float tier1MaxValue, out float tier2MaxValue, out float tier3MaxValue)
    {
        tier1MaxValue = 0.0f;
        tier2MaxValue = 0.0f;
        tier3MaxValue = 0.0f;

        switch(completionCategory)
        {
            case WishCompletionIndexCategory.CATEGORY_1:
                {
                    tier1MaxValue = 0.950f;
                    tier2MaxValue = tier1MaxValue + 0.050f;
                    // This band has no tier 3 share; the third bound simply repeats the second.
                    tier3MaxValue = tier2MaxValue;
                    break;
                }
            case WishCompletionIndexCategory.CATEGORY_2:
                {
                    tier1MaxValue = 0.800f;
                    tier2MaxValue = tier1MaxValue + 0.150f;
                    tier3MaxValue = tier2MaxValue + 0.050f;
                    break;
                }
            case WishCompletionIndexCategory.CATEGORY_3:
                {
                    tier1MaxValue = 0.600f;
                    tier2MaxValue = tier1MaxValue + 0.250f;
                    tier3MaxValue = tier2MaxValue + 0.150f;
                    break;
                }
            case WishCompletionIndexCategory.CATEGORY_4:
                {
                    // The highest band gives tier 1 only half the range, with tiers 2 and 3
                    // sharing the rest equally.
                    tier1MaxValue = 0.500f;
                    tier2MaxValue = tier1MaxValue + 0.250f;
                    tier3MaxValue = tier2MaxValue + 0.250f;
                    break;
                }
        }
    }

    /// <summary>
    /// Lazily builds the merged lookup from all six fetch tables; later calls return at once. Order
    /// matters: human tables go in before animal ones and lower tiers before higher. Because
    /// duplicates are skipped, the earliest table decides which entry an id maps to.
    /// </summary>
    private static void TryInitializeCompleteFetchWishDictionary()
    {
        // Skipping requires both collections to exist; they are always assigned together below.
        if (s_CompleteFetchWishHashSet != null && s_CompleteFetchWishDictionary != null) return;

        s_CompleteFetchWishHashSet = new HashSet<int>();
        s_CompleteFetchWishDictionary = new Dictionary<int, FetchWishData>();

        AbsorbFetchWishDictionary(HUMAN_TIER_1_FETCH_WISH_PER_NEEDS_DICTIONARY, s_CompleteFetchWishDictionary, s_CompleteFetchWishHashSet);
        AbsorbFetchWishDictionary(HUMAN_TIER_2_FETCH_WISH_PER_NEEDS_DICTIONARY, s_CompleteFetchWishDictionary, s_CompleteFetchWishHashSet);
        AbsorbFetchWishDictionary(HUMAN_TIER_3_FETCH_WISH_PER_NEEDS_DICTIONARY, s_CompleteFetchWishDictionary, s_CompleteFetchWishHashSet);
        AbsorbFetchWishDictionary(ANIMAL_TIER_1_FETCH_WISH_PER_NEEDS_DICTIONARY, s_CompleteFetchWishDictionary, s_CompleteFetchWishHashSet);
        AbsorbFetchWishDictionary(ANIMAL_TIER_2_FETCH_WISH_PER_NEEDS_DICTIONARY, s_CompleteFetchWishDictionary, s_CompleteFetchWishHashSet);
        AbsorbFetchWishDictionary(ANIMAL_TIER_3_FETCH_WISH_PER_NEEDS_DICTIONARY, s_CompleteFetchWishDictionary, s_CompleteFetchWishHashSet);
    }

    /// <summary>
    /// Adds every entry of every need to the merged collections, keyed by the hash of its id. An id
    /// seen before, in this table or an earlier one, is skipped, so the first entry kept wins. The
    /// Contains check also keeps Dictionary.Add from throwing on a repeated key.
    /// </summary>
    private static void AbsorbFetchWishDictionary(Dictionary<GameEnums.eCharacterNeedsType, List<FetchWishData>> fetchWishDictionary, Dictionary<int, FetchWishData> completeDictionary, HashSet<int> completeHashSet)
    {
        foreach(var item in fetchWishDictionary)
        {
            List<FetchWishData> fetchWishDataList = item.Value;
            for (int i = 0; i < fetchWishDataList.Count; i++)
            {
                // Keys are hash codes, not the id strings themselves.
                int wishIdHash = fetchWishDataList[i].Id.GetHashCode();
                if (!completeHashSet.Contains(wishIdHash))
                {
                    completeHashSet.Add(wishIdHash);
                    completeDictionary.Add(wishIdHash, fetchWishDataList[i]);
                }
            }
        }
    }

    #region Evaluation Helper Functions
    /// <summary>
    /// DEFAULT rule: the wish id must appear as a substring of the object's cached name, or of an
    /// item's name in its stack when the object has a StackableComponent. Contains is
    /// case-sensitive, and Apple inside AppleHalf counts as a match.
    /// </summary>
    private static bool TryValidateDefaultFetchWish(FetchWishData fetchWishData, InteractiveObject targetObject)
    {
        if (fetchWishData.FetchWishValidationType != GameEnums.eFetchWishValidationType.DEFAULT) return false;

        // When a stack is present only the stack items are searched; unlike the keyword rules,
        // there is no later check of the object's own name.
        StackableComponent targetStackable = targetObject.GetInteractiveComponent<StackableComponent>();
        if (targetStackable != null)
        {
            return targetStackable.GetAllItemsInStack(true).Exists((i) =>
            {
                return i.InteractiveObject.CachedName.Contains(fetchWishData.Id);
            });
        }
        else
        {
            return targetObject.CachedName.Contains(fetchWishData.Id);
        }
    }

    /// <summary>
    /// KEYWORD_AND rule: succeeds when any stack item's name, or else the object's own name,
    /// contains every keyword. The object's own name is checked after the stack loop even when a
    /// stack exists.
    /// </summary>
    private static bool TryValidateKeywordANDFetchWish(FetchWishData fetchWishData, InteractiveObject targetObject)
    {
        if (fetchWishData.FetchWishValidationType != GameEnums.eFetchWishValidationType.KEYWORD_AND) return false;

        List<string> keywords = fetchWishData.SearchKeyWords;

        StackableComponent targetStackable = targetObject.GetInteractiveComponent<StackableComponent>();
        if (targetStackable != null)
        {
            List<StackableComponent> allObjects = targetStackable.GetAllItemsInStack(true);
            for (int i = 0; i < allObjects.Count; i++)
            {
                if (KeywordsContainsCheckAND(allObjects[i].InteractiveObject.CachedName, keywords))
                {
                    return true;
                }
            }
        }

        return KeywordsContainsCheckAND(targetObject.CachedName, keywords);
    }

    /// <summary>
    /// KEYWORD_OR rule, built like the AND rule but needing only one keyword per name. Example: the
    /// AnyBook wish accepts a name containing either Book or Magazin.
    /// </summary>
    private static bool TryValidateKeywordORFetchWish(FetchWishData fetchWishData, InteractiveObject targetObject)
    {
        if (fetchWishData.FetchWishValidationType != GameEnums.eFetchWishValidationType.KEYWORD_OR) return false;

        List<string> keywords = fetchWishData.SearchKeyWords;

        StackableComponent targetStackable = targetObject.GetInteractiveComponent<StackableComponent>();
        if (targetStackable != null)
        {
            List<StackableComponent> allObjects = targetStackable.GetAllItemsInStack(true);
            for (int i = 0; i < allObjects.Count; i++)
            {
                if (KeywordsContainsCheckOR(allObjects[i].InteractiveObject.CachedName, keywords))
                {
                    return true;
                }
            }
        }

        return KeywordsContainsCheckOR(targetObject.CachedName, keywords);
    }

    /// <summary>
    /// Returns false at the first missing keyword. An empty keyword list returns true, so a
    /// KEYWORD_AND wish built without keywords would match any name.
    /// </summary>
    private static bool KeywordsContainsCheckAND(string stringToCheck, List<string> keywords)
    {
        for (int i = 0; i < keywords.Count; i++)
        {
            if(!stringToCheck.Contains(keywords[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true at the first keyword found. An empty keyword list returns false, the opposite
    /// of the AND helper.
    /// </summary>
    private static bool KeywordsContainsCheckOR(string stringToCheck, List<string> keywords)
    {
        for (int i = 0; i < keywords.Count; i++)
        {
            if (stringToCheck.Contains(keywords[i]))
            {
                return true;
            }
        }
        return false;
    }

    private static bool TryValidateLiquidFetchWish(FetchWishData fetchWishData, InteractiveObject targetObject)
    {
        return false;
    }

    /// <summary>
    /// CUSTOM rule: dispatches on the wish id. Only ids containing Sandwich have a validator; any
    /// other CUSTOM id is rejected.
    /// </summary>
    private static bool TryValidateCustomFetchWish(FetchWishData fetchWishData, InteractiveObject targetObject)
    {
        if (fetchWishData.FetchWishValidationType != GameEnums.eFetchWishValidationType.CUSTOM) return false;

        if (fetchWishData.Id.Contains("Sandwich"))
        {
            return ValidateSandwiches(targetObject);
        }
        return false;
    }

    /// <summary>
    /// EXACT rule: compares the cached formatted name, not the cached name, to the wish id as a
    /// whole string, case-sensitive. Orange therefore does not match a name such as OrangeSlice or
    /// orange.
    /// </summary>
    private static bool TryValidateExactFetchWishKeyword(FetchWishData fetchWishData, InteractiveObject targetObject)
    {
         if (fetchWishData.FetchWishValidationType != GameEnums.eFetchWishValidationType.EXACT) return false;

        StackableComponent targetStackable = targetObject.GetInteractiveComponent<StackableComponent>();
        if (targetStackable != null)
        {
            return targetStackable.GetAllItemsInStack(true).Exists((i) =>
            {
                return i.InteractiveObject.CachedFormattedName.Equals(fetchWishData.Id);
            });
        }
        else
        {
            return targetObject.CachedFormattedName.Equals(fetchWishData.Id);
        }

    }

    /// <summary>
    /// Needs a stack with at least two items whose names contain the target's own cached name, plus
    /// one other item that is neither such an item nor a child of the last one found. Example:
    /// bread, cheese, bread gives two bread entries and leaves cheese, so it returns true; bread on
    /// bread alone leaves nothing and returns false. Without a StackableComponent it returns false.
    /// </summary>
    private static bool ValidateSandwiches(InteractiveObject targetObject)
    {
        StackableComponent targetStackable = targetObject.GetInteractiveComponent<StackableComponent>();
        if (targetStackable != null)
        {
            // This evaluator passes false to GetAllItemsInStack, unlike the others; the variable
            // name records the order the search relies on when it takes the last bread.
            List<StackableComponent> allItems_bottomToTop = targetStackable.GetAllItemsInStack(false);
            
            // This is a trick to narrow down the search. Since we know this specific stack started with a bread,
            // we find all breads in the stack; the last one found is taken as the top slice of bread.
            List<StackableComponent> breadList = allItems_bottomToTop.FindAll((s) => s.InteractiveObject.CachedName.Contains(targetObject.CachedName));
            if (breadList.Count >= 2) // Since the top & bottom bread SHOULD be in the list, we need at least two entries
            {
                StackableComponent topBread = breadList[breadList.Count - 1];
                // The top bread's child stack entries are left out of the count along with the
                // breads themselves.
                List<StackableComponent> topBreadChildStackList = topBread.ChildStackableComponents;

                // Except works as a set difference and also drops duplicates, which does not
                // matter here because only a count above zero is tested.
                if (allItems_bottomToTop.Except(breadList).Except(topBreadChildStackList).Count() > 0) // If this is true, all components needed for a sandwich was found.
                {
                    return true;
                }
            }            
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Describes one fetchable item: its id, its object and validation types, optional keywords and
    /// a feature gate. The id also serves as match text for DEFAULT, EXACT and the Sandwich CUSTOM
    /// check.
    /// </summary>
    public class FetchWishData
    {
        private string m_Id;
        private GameEnums.eFetchWishObjectType m_FetchWishObjectType;
        private GameEnums.eFetchWishValidationType m_FetchWishValidationType;
        /// <summary>
        /// Starts empty, so entries built with the shorter constructor have no keywords rather than
        /// a null list.
        /// </summary>
        private List<string> m_SearchKeyWords = new List<string>();
        private FeatureByPlatformService.eFeatureType m_FeatureType;

        /// <summary>
        /// Shorter form for rules that need no keywords. The feature defaults to NONE, which
        /// GetEligibleFetchItems treats as always available.
        /// </summary>
        public FetchWishData(string id, GameEnums.eFetchWishObjectType objectType, GameEnums.eFetchWishValidationType validationType, FeatureByPlatformService.eFeatureType featureType = FeatureByPlatformService.eFeatureType.NONE)
        {
            this.m_Id = id;
            this.m_FetchWishObjectType = objectType;
            this.m_FetchWishValidationType = validationType;
            this.m_FeatureType = featureType;
        }

        /// <summary>
        /// Chains to the shorter constructor, then copies the params array into the keyword list.
        /// Keyword entries in the tables pass NONE for the feature explicitly because the params
        /// array must come after it.
        /// </summary>
        public FetchWishData(string id, GameEnums.eFetchWishObjectType objectType, GameEnums.eFetchWishValidationType validationType, FeatureByPlatformService.eFeatureType featureType, params string[] searchKeyWords )
            : this(id, objectType, validationType, featureType)
        {
            m_SearchKeyWords.Clear();

            for (int i = 0; i < searchKeyWords.Length; i++)
            {
                m_SearchKeyWords.Add(searchKeyWords[i]);
            }
        }

        public string Id { get { return m_Id; } }
        public GameEnums.eFetchWishObjectType FetchWishObjectType { get { return m_FetchWishObjectType; } }
        public GameEnums.eFetchWishValidationType FetchWishValidationType { get { return m_FetchWishValidationType; } }
        /// <summary>
        /// Returns the internal list itself, so the keyword evaluators read it without copying, and
        /// any change made through it alters the entry.
        /// </summary>
        public List<string> SearchKeyWords { get { return m_SearchKeyWords; } }
        public FeatureByPlatformService.eFeatureType FeatureType { get { return m_FeatureType; } }
    }

    /// <summary>
    /// Bands produced by ConvertToCompletionCategory and read only by GetTierProbabilities, ordered
    /// from the lowest completion index to the highest.
    /// </summary>
    private enum WishCompletionIndexCategory
    {
        CATEGORY_1,
        CATEGORY_2,
        CATEGORY_3,
        CATEGORY_4,
    }
}
