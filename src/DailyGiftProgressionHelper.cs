/*
 * Builds the daily gift calendar. Each day gets either an animal outfit group or an exclusive
 * object, plus seeds, a fixed fertilizer and produce consumables. GetFullCalendarWinnableObjects
 * clears a shared static name list and then calls GetCalendarSlotWinnableObjects once per day.
 * Every pick is appended to that list, so later days in the same calendar skip names already
 * chosen. Outfits come from the ordered outfit groups, and exclusive objects from
 * EXCLUSIVE_OBJECTS_LIST in its order, with locked objects first and numbered ones as a random
 * fallback. The IsAdvertisedAsDailyGift flags set on picked objects outlive a single calendar and
 * steer what later calendars offer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Every member used to build the calendar is static, so no instance of this component takes part
/// in it.
/// </summary>
public class DailyGiftProgressionHelper : MonoBehaviour
{
    /// <summary>
    /// One calendar day. A field left null means that kind of content was not picked, and both
    /// DebugContent and Reset accept that.
    /// </summary>
    public class CalendarSlotWinnableObjects
    {
        public List<string> m_AnimalOutfitObjectNames;
        /// <summary>
        /// Set when the day was given, or fell back to, an exclusive object and one was found.
        /// </summary>
        public string m_ExclusiveObject;
        public string m_BasicSeedName;
        /// <summary>
        /// Stays null when the seed service is unavailable. Otherwise it holds zero to two names.
        /// </summary>
        public List<string> m_VIPSeedNames;
        /// <summary>
        /// Always "GardenFertilizer" once the slot is built.
        /// </summary>
        public string m_Fertilizer;
        /// <summary>
        /// Never null after GetCalendarSlotWinnableObjects, though it can be empty.
        /// </summary>
        public List<string> m_ConsumableNames;

        /// <summary>
        /// Clears the lists before dropping them. The outfit list is a copy of an entry of
        /// ORDERED_EXCLUSIVE_ANIMAL_OUTFITS_LIST, so clearing it leaves that shared entry intact.
        /// </summary>
        public void Reset()
        {
            if (m_AnimalOutfitObjectNames != null)
            {
                m_AnimalOutfitObjectNames.Clear();
                m_AnimalOutfitObjectNames = null;
            }

            m_ExclusiveObject = null;
            m_BasicSeedName = null;

            if (m_VIPSeedNames != null)
            {
                m_VIPSeedNames.Clear();
                m_VIPSeedNames = null;
            }

            m_Fertilizer = null;

            if (m_ConsumableNames != null)
            {
                m_ConsumableNames.Clear();
                m_ConsumableNames = null;
            }
        }

        /// <summary>
        /// Joins every non-empty field into one line and logs it through Debug.LogError, so it
        /// shows as an error in the console. A list that is non-null but empty still prints its
        /// label.
        /// </summary>
        public void DebugContent()
        {
            string debugLine = String.Empty;

            if (m_AnimalOutfitObjectNames != null)
            {
                debugLine += "m_AnimalOutfitObjectNames: ";
                for (int i = 0; i < m_AnimalOutfitObjectNames.Count; i++)
                {
                    debugLine += m_AnimalOutfitObjectNames[i] + " ";
                }
            }

            if (!String.IsNullOrEmpty(m_ExclusiveObject))
            {
                debugLine += "      m_ExclusiveObject: " + m_ExclusiveObject;
            }

            if (!String.IsNullOrEmpty(m_BasicSeedName))
            {
                debugLine += "      m_BasicSeedName: " + m_BasicSeedName;
            }

            if (m_VIPSeedNames != null)
            {
                debugLine += "      m_VIPSeedNames: ";
                for (int i = 0; i < m_VIPSeedNames.Count; i++)
                {
                    debugLine += m_VIPSeedNames[i] + " ";
                }
            }

            if (!String.IsNullOrEmpty(m_Fertilizer))
            {
                debugLine += "      m_Fertilizer: " + m_Fertilizer;
            }

            if (m_ConsumableNames != null)
            {
                debugLine += "      m_ConsumableNames: ";

                for (int i = 0; i < m_ConsumableNames.Count; i++)
                {
                    debugLine += m_ConsumableNames[i] + " ";
                }
            }

            Debug.LogError(debugLine);
        }
    }


    /// <summary>
    /// Position in this list sets priority: GetOrderedExclusiveList sorts exclusive objects by it.
    /// An object absent from this list can never become a day's exclusive object.
    /// </summary>
    public static List<string> EXCLUSIVE_OBJECTS_LIST = new List<string>
    {
        "Top14Tex01InteractiveObject",
        "Wallpaper_Large_Diamonds_04",
        "TallPlant3",
        "Wallpaper_000000",
        "DeskLamp2",
        "Wallpaper_Mermaid_BlueGreenPale",
        "SmallVase1",
        "Wallpaper_efe8ff",
        "Umbrella",
        "Wallpaper_Stripes_Vert_Beige",
        "TallPlant1",
        "Wallpaper_43c2cc",
        "MediumVase2",
        "Wallpaper_Leaves_Retro_02",
        "EarthGlobe",
        "Wallpaper_f8c5ee",
        "CushionRectangle01",
        "Wallpaper_FloorWood03",
        "GreenPlant",
        "Wallpaper_651944",
        "CupcakeTrophy",
        "Wallpaper_Ceramic_01",
        "RecordPlayerPlantPattern",
        "Wallpaper_a9173b",
        "TeaPotChelsea",
        "Wallpaper_Carpet_Line",
        "LargeVase1",
        "Wallpaper_e3b5ff",
        "SmallVase3",
        "Wallpaper_Chevrons_01",
        "FloorLamp4",
        "Wallpaper_ffc084",
        "MediumPlant3",
        "Wallpaper_Chevrons_02",
        "PlushToyElephant",
        "Wallpaper_f6589f",
        "PortableBlueRadio",
        "Wallpaper_Leaves_NonRetro_01",
        "FlowerVase1",
        "Wallpaper_e01e4e",
        "DeskClock",
        "Wallpaper_WardrobesDoor",
        "CushionBow",
        "Wallpaper_ffffff",
        "SmallPlant3",
        "Wallpaper_WoodPoolDeck",
        "PlushToyRat",
        "Wallpaper_bfb5b3",
        "MediumPlant2",
        "Wallpaper_Leopard_Blue",
        "SoccerBall",
        "Wallpaper_758090",
        "LargeVase3",
        "Wallpaper_Dots_03",
        "FloorLamp2",
        "Wallpaper_ff9ec2",
        "SmallVase2",
        "Wallpaper_Banana_Cherries",
        "TallPlant2",
        "Wallpaper_8fe1ed",
        "CandleSmallRound",
        "Wallpaper_Marble_Geen",
        "OceanSunset",
        "Wallpaper_f4a5ee",
        "CushionRound01",
        "Wallpaper_Mosaic_Blue",
        "MediumVase1",
        "Wallpaper_c2f5f7",
        "MediumVase3",
        "Wallpaper_Wave_Blue",
        "WallPlant1",
        "Wallpaper_da49bd",
        "LargeVase2",
        "Wallpaper_Leopard_Green",
        "Wallpaper_68d8e9",
        "StarCushion",
        "Wallpaper_FlameStitch_BluePurple",
        "CushionSquare02",
        "Wallpaper_f03994",
        "ArtTrophy",
        "Wallpaper_FlameStitch_BlueGreen",
        "SoccerTrophy",
        "Wallpaper_edd3ff",
        "Wallpaper_Cabinet_Wood14",
        "Wallpaper_43ccd7",
        "Wallpaper_Chevrons_03",
        "Wallpaper_d393ff",
        "Wallpaper_Leopard_Purple",
        "Wallpaper_ff77b0",
        "Wallpaper_Marble_Red",
        "Wallpaper_b97ae4",
        "Wallpaper_Mosaic_BluePink",
        "Wallpaper_FlameStitch_PinkBanana",
        "Wallpaper_Wave_Green",
        "Wallpaper_Marble_White",
        "Wallpaper_Leopard_Pink",
        "Wallpaper_Mosaic_GoldPurple",
        "Wallpaper_Wave_Pink",
        "Wallpaper_Leopard_Yellow",

        // Interactable Walls
        "Wallpaper_Beton",
        "Wallpaper_Clay",
        "Wallpaper_Porcelain",
        "Wallpaper_SimpleMarble",
        "Wallpaper_SimpleMarbleStripe",
        "Wallpaper_SimpleWood"
    };

    public static List<string> REJECTED_EXCLUSIVE_OBJECTS_LIST = new List<string>
    {
        // Should be exclusive only to players that have played summer life event, but that content has expired
        "CushionRound02",
        "CushionSquare04",
        "WallPlant2",
        "WallPlant3",
        "DeskLamp",
        "DeskLamp3",
        "FlowerVase2",
        "FlowerVase3",
        "SmallPlant2",
        "MediumPlant1",
        "HandMirror",
        "MapDreamtopia",
        "MapWorld1",
        "MapWorld2", 

        // Other objects, shouldn't be displayed
        "CandleSconce",
        "CandleTrio"
    };

    // Not really perfect, but better than fully randomizing
    public static List<List<string>> ORDERED_EXCLUSIVE_ANIMAL_OUTFITS_LIST = new List<List<string>>
    {
        new List<string> // Chef cook
        {
            "AnimalHatChef01Tex01InteractiveObject", 
            "AnimalCollarChef01InteractiveObject", 
            "AnimalTopChef01Tex01InteractiveObject", 
        },
        new List<string> // Ballerina
        {
            "AnimalTopBallerina01Tex01InteractiveObject", 
        },
        new List<string> // Bath robe
        {
            "AnimalTopBathrobe01Tex01InteractiveObject", 
        },
        new List<string> // Gardener
        {
            "AnimalTopGarden01Tex02InteractiveObject", 
        },
        new List<string> // Dress color 1
        {
            "AnimalTopDress01Tex02InteractiveObject", 
        },
        new List<string> // HipHop 1
        {
            "AnimalTopHipHop01Tex01InteractiveObject",
            "AnimalCollarHipHopHeadPhones01Tex01InteractiveObject",
            "AnimalHipHopHat01Tex01InteractiveObject"
        },
        new List<string> // Painter
        {
            "AnimalCollarPainter01Tex01InteractiveObject",
            "AnimalHatPainter01Tex01InteractiveObject",
            "AnimalTopPainter01Tex01InteractiveObject"
        },
        new List<string> // Pyjama 2
        {
            "AnimalTopPyjama01Tex02InteractiveObject"
        },
        new List<string> // Dance wear
        {
            "AnimalTopDanceDress01Tex01InteractiveObject",
            "AnimalHeadBow01Tex01InteractiveObject"
        },
        new List<string> // Emo
        {
            "AnimalTopJeanJacket01Tex01InteractiveObject",
            "AnimalGlassesGoogles01Tex01InteractiveObject",
            "AnimalMohawk01Tex01InteractiveObject"
        },
        new List<string> // Surfer
        {
            "AnimalTopSurfer01Tex01InteractiveObject"
        },
        new List<string> // Water suit color 1
        {
            "AnimalTopWaterSuitShark01Tex02InteractiveObject"
        },
        new List<string> // Water suit shorts 1
        {
            "AnimalTopWaterSuitShorts01Tex01InteractiveObject"
        },
        new List<string> // Water suit tex 1
        {
            "AnimalTopWaterSuit01Tex01InteractiveObject"
        },
        new List<string> // Yoga 1
        {
            "AnimalTopYoga01Tex01InteractiveObject",
        },
        new List<string> // HipHop 2
        {
            "AnimalTopHipHop02Tex01InteractiveObject",
            "AnimalCollarHipHopChain01Tex01InteractiveObject",
            "AnimalHipHopCap01Tex01InteractiveObject",
            "AnimalGlassesHipHop01Tex01InteractiveObject"
        },
        new List<string> // Dev
        {
            "AnimalCollarGameDevMic01Tex01InteractiveObject",
            "AnimalTopGameDev01Tex01InteractiveObject",
            "AnimalGlassesGameDev01Tex01InteractiveObject",
        },
        // TEXTURES START
        new List<string> // Ballerina Tex2
        {
            "AnimalTopBallerina01Tex02InteractiveObject"
        },
        new List<string> // Bath robe tex2
        {
            "AnimalTopBathrobe01Tex02InteractiveObject"
        },
        new List<string> // Dress color 1 tex 1
        {
            "AnimalTopDress01Tex01InteractiveObject"
        },
        new List<string> // Gardener tex1
        {
            "AnimalTopGarden01Tex01InteractiveObject"
        },
        new List<string> // HipHop 1 tex 2
        {
            "AnimalTopHipHop01Tex02InteractiveObject",
            "AnimalCollarHipHopHeadPhones01Tex02InteractiveObject",
            "AnimalHipHopHat01Tex02InteractiveObject"
        },
        new List<string> // Pyjama 1 tex 1
        {
            "AnimalTopPyjama01Tex01InteractiveObject"
        },
        new List<string> // Dance wear tex2
        {
            "AnimalTopDanceDress01Tex02InteractiveObject",
            "AnimalHeadBow01Tex02InteractiveObject"
        },
        new List<string> // Emo Tex2
        {
            "AnimalTopJeanJacket01Tex02InteractiveObject",
            "AnimalGlassesShades01Tex01InteractiveObject",
            "AnimalGlassesShades01Tex02InteractiveObject",
            "AnimalMohawk01Tex02InteractiveObject"
        },
        new List<string> // Surfer Tex2
        {
            "AnimalTopSurfer01Tex02InteractiveObject"
        },
        new List<string> // Water suit color 1 tex 1
        {
            "AnimalTopWaterSuitShark01Tex01InteractiveObject"
        },
        new List<string> // Water suit tex 1 tex 2
        {
            "AnimalTopWaterSuitShorts01Tex02InteractiveObject"
        },
        new List<string> // Yoga tex1
        {
            "AnimalTopYoga01Tex02InteractiveObject",
        },
        new List<string> // Dress 2 tex1
        {
            "AnimalTopDress02Tex01InteractiveObject",
        },
        new List<string> // Dev tex 2
        {
            "AnimalCollarGameDevMic01Tex02InteractiveObject",
            "AnimalTopGameDev01Tex02InteractiveObject",
            "AnimalGlassesGameDev01Tex02InteractiveObject",
        },
        new List<string> // HipHop 2 tex2
        {
            "AnimalTopHipHop02Tex02InteractiveObject",
            "AnimalCollarHipHopChain01Tex02InteractiveObject",
            "AnimalHipHopCap01Tex02InteractiveObject",
            "AnimalGlassesHipHop01Tex02InteractiveObject"
        },
        // TEXTURES END
        new List<string> // pyjama 2 tex3
        {
            "AnimalTopPyjama01Tex03InteractiveObject"
        },
        new List<string> // Water suit tex 1 tex2
        {
            "AnimalTopWaterSuit01Tex02InteractiveObject"
        },
        new List<string> // dress2 tex2
        {
            "AnimalTopDress02Tex02InteractiveObject"
        },
        new List<string> // dress2 tex3
        {
            "AnimalTopDress02Tex03InteractiveObject"
        },
        new List<string> // Pyjama 2 tex 4
        {
            "AnimalTopPyjama01Tex04InteractiveObject"
        },
        new List<string> // Dress 2 tex 4
        {
            "AnimalTopDress02Tex04InteractiveObject"
        },

    };

    /// <summary>
    /// Names already placed in the calendar being built, shared by all the static pickers below. It
    /// is cleared only at the start of GetFullCalendarWinnableObjects, so a picker called on its
    /// own sees whatever the last calendar left. The 10 is only an initial capacity.
    /// </summary>
    private static List<string> m_AllCalendarContentNames = new List<string>(10);

    /// <summary>
    /// Returns DAILY_GIFT_DAYS_COUNT slots in day order.
    /// </summary>
    public static List<CalendarSlotWinnableObjects> GetFullCalendarWinnableObjects()
    {
        // Clearing here lets a new calendar reuse names. Advertisement flags set during earlier
        // runs are not touched.
        m_AllCalendarContentNames.Clear();

        List<CalendarSlotWinnableObjects> returnValue = new List<CalendarSlotWinnableObjects>();

        for (int i = 0; i < GameConstants.DailyGift.DAILY_GIFT_DAYS_COUNT; i++)
        {
            bool tryGetAnimalOutfit = false;
            bool tryGetExclusiveObject = false;

            // Exactly one of the two flags is set per day. Day 0 always tries an outfit, because 0
            // modulo any count is 0. The other days of each cycle try an exclusive object.
            if (i % GameConstants.DailyGift.DAILY_GIFT_ANIMAL_OUTFIT_DAYS_MODULO == 0)
            {
                tryGetAnimalOutfit = true;
            }
            else
            {
                tryGetExclusiveObject = true;
            }

            returnValue.Add(GetCalendarSlotWinnableObjects(tryGetAnimalOutfit, tryGetExclusiveObject));
        }

        return returnValue;
    }

    /// <summary>
    /// The order of steps matters: each pick writes to m_AllCalendarContentNames before the next
    /// pick reads it, so the outfit or exclusive object is settled before seeds and produce are
    /// recorded.
    /// </summary>
    private static CalendarSlotWinnableObjects GetCalendarSlotWinnableObjects(bool tryGetAnimalOutfit, bool tryGetExclusiveObject)
    {
        CalendarSlotWinnableObjects returnValue = new CalendarSlotWinnableObjects();

        if (tryGetAnimalOutfit)
        {
            // GetNextAnimalOutfit has already marked the group's first object as advertised before
            // returning it.
            List<string> nextAnimalOutfit = GetNextAnimalOutfit();

            if (nextAnimalOutfit != null && nextAnimalOutfit.Count > 0)
            {
                // Stores a copy of the shared outfit group, not a reference to it.
                returnValue.m_AnimalOutfitObjectNames = new List<string>(nextAnimalOutfit);

                // Every name of the group is recorded, although group selection only ever checks a
                // group's first name.
                m_AllCalendarContentNames.AddRange(nextAnimalOutfit);
            }
            else
            {
                tryGetExclusiveObject = true; // SafetyNet to no give the player an AnimalOutfit.
            }
        }

        if (tryGetExclusiveObject)
        {

            // Rebuilt on every exclusive pick, so flag changes made by earlier days are visible
            // here.
            List<WinnableObject> orderedExclusiveList = GetOrderedExclusiveList(EXCLUSIVE_OBJECTS_LIST);


            // Locked objects are preferred. A random numbered object is tried only when no locked
            // object remains eligible for this calendar.
            WinnableObject nextLockedObject = TryGetNextLockedWinnableObject(orderedExclusiveList);
            if (nextLockedObject == null)
            {
                nextLockedObject = TryGetNextDuplicatedWinnableObject(orderedExclusiveList);
            }

            if (nextLockedObject != null)
            {
                returnValue.m_ExclusiveObject = nextLockedObject.WinnableObjectName;
                m_AllCalendarContentNames.Add(nextLockedObject.WinnableObjectName);
            }
            else
            {
                // Reached when every locked and every numbered exclusive object is already in this
                // calendar. The day then has neither an outfit nor an exclusive object.
                Debug.LogError(
                    "[DailyGiftProgressionHelper] Should never happen. Check logic.");
            }
        }


        // The basic and VIP seeds are skipped when the service is missing. The consumable loop
        // below is skipped in that case too.
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.SeedSpotlightService != null)
        {
            // Retrieve BasicSeed
            SeedData.SeedTypeToSeedData seedData =
                ApplicationServices.Instance.SeedSpotlightService.GetSeedFromBasicPool();
            // A seed with no visual name is dropped, which leaves m_BasicSeedName null.
            if (seedData != null && !String.IsNullOrEmpty(seedData.SeedVisualName))
            {
                returnValue.m_BasicSeedName = seedData.SeedVisualName;
                m_AllCalendarContentNames.Add(seedData.SeedVisualName);
            }

            // Retrieve VIPSeeds
            returnValue.m_VIPSeedNames = new List<string>(2);
            // Two draws are made. A VIP user draws from the total pool, anyone else from the VIP
            // pool. A draw that returns nothing or an unnamed seed is skipped, so the list can end
            // with zero, one or two names.
            for (int i = 0; i < 2; i++)
            {
                SeedData.SeedTypeToSeedData vipSeedData = null;
                if (BDHHelper.IsUserVIP())
                {
                    vipSeedData =
                        ApplicationServices.Instance.SeedSpotlightService.GetSeedFromTotalPool();
                }
                else
                {
                    vipSeedData =
                        ApplicationServices.Instance.SeedSpotlightService.GetSeedFromVIPPool();
                }

                if (vipSeedData != null && !String.IsNullOrEmpty(vipSeedData.SeedVisualName))
                {
                    returnValue.m_VIPSeedNames.Add(vipSeedData.SeedVisualName);
                    m_AllCalendarContentNames.Add(vipSeedData.SeedVisualName);
                }
            }
        }


        // Retrieve Fertilizer
        returnValue.m_Fertilizer = "GardenFertilizer";
        // Added on every day regardless of the seed service, so the name list gains this entry
        // once per slot.
        m_AllCalendarContentNames.Add("GardenFertilizer");

        // Retrieve Consumable
        returnValue.m_ConsumableNames = new List<string>(2);

        // Two produce items are drawn with the same VIP rule as the seeds. A missing pick is
        // skipped.
        for (int i = 0; i < 2; i++)
        {
            // Same condition as the seed block above. With no service the loop stops at once and
            // the list stays empty.
            if (ApplicationServices.IsInstanceNull || ApplicationServices.Instance.SeedSpotlightService == null)
            {
                break;
            }

            SeedData.SeedTypeToSeedData seedData;
            if (BDHHelper.IsUserVIP())
            {
                seedData = ApplicationServices.Instance.SeedSpotlightService.GetSeedFromTotalPool();
            }
            else
            {
                seedData = ApplicationServices.Instance.SeedSpotlightService.GetSeedFromVIPPool();
            }

            if (seedData == null)
            {
                continue;
            }

            string produceName = seedData.ProduceObjectId;
            returnValue.m_ConsumableNames.Add(produceName);

            m_AllCalendarContentNames.Add(produceName);
        }

        return returnValue;
    }



    /// <summary>
    /// Walks the list in order and returns the first locked object not yet in this calendar that is
    /// either not yet advertised or is wanted by a VIP user, marking it advertised. A non-VIP user
    /// who finds every eligible object already advertised gets the first of them, and all other
    /// flags in the list are cleared. Trace with locked A and B, both advertised, non-VIP: the scan
    /// remembers A, clears B's flag and returns A. The next call skips A, which is now in the
    /// calendar, and returns B because its flag is clear.
    /// </summary>
    public static WinnableObject TryGetNextLockedWinnableObject(List<WinnableObject> objectsToPickFrom)
    {
        WinnableObject advertisedIfNotVIP = null;

        for (int i = 0; i < objectsToPickFrom.Count; i++)
        {
            WinnableObject candidate = objectsToPickFrom[i];
            if (candidate.IsLocked && !m_AllCalendarContentNames.Contains(candidate.WinnableObjectName))
            {
                if (!candidate.IsAdvertisedAsDailyGift || BDHHelper.IsUserVIP())
                {
                    candidate.IsAdvertisedAsDailyGift = true;
                    return candidate;
                }
                
                // Only the first already-advertised candidate is kept, so list order decides the
                // fallback.
                if (advertisedIfNotVIP == null)
                {
                    advertisedIfNotVIP = candidate;
                }
            }
        }

        // Reached only for non-VIP users. A VIP user returns from inside the loop whenever any
        // eligible candidate exists.
        if (advertisedIfNotVIP != null)
        {
            for(int i = 0; i < objectsToPickFrom.Count; i++)
            {
                // Clearing the other flags lets the next call treat them as fresh, which rotates
                // non-VIP users through the list instead of repeating one object.
                if (ReferenceEquals(objectsToPickFrom[i], advertisedIfNotVIP) == false)
                {
                    objectsToPickFrom[i].IsAdvertisedAsDailyGift = false;
                }
            }

            advertisedIfNotVIP.IsAdvertisedAsDailyGift = true;
            return advertisedIfNotVIP;
        }

        return null;
    }

    /// <summary>
    /// Fallback for an exclusive slot. It collects every numbered object whose name is not yet in
    /// this calendar and picks one at random. The returned object is fetched again from the service
    /// by name, not taken from the input list.
    /// </summary>
    public static WinnableObject TryGetNextDuplicatedWinnableObject(List<WinnableObject> objectsToPickFrom)
    {
        List<string> eligibleCandidates = new List<string>();

        if (eligibleCandidates.Count == 0)
        {
            for (int i = 0; i < objectsToPickFrom.Count; i++)
            {
                WinnableObject candidate = objectsToPickFrom[i];
                if (candidate.IsNumbered && !m_AllCalendarContentNames.Contains(candidate.WinnableObjectName))
                {
                    eligibleCandidates.Add(candidate.WinnableObjectName);
                }
            }
        }

        if (eligibleCandidates.Count > 0)
        {
            // PICK
            string winnableName = eligibleCandidates[Random.Range(0, eligibleCandidates.Count)];
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Count - 1 can be drawn. With three candidates, indexes 0, 1 and 2 are possible.
            return ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(winnableName);
        }

        return null;
    }


    /// <summary>
    /// Outfit groups are tried in list order. A group is chosen by its first name alone: that
    /// object must be locked, absent from this calendar and not yet advertised. Unlike exclusive
    /// objects, no VIP exception exists and no flag is ever cleared here. Once every group's
    /// leading object is advertised or unlocked, the method returns null and the caller falls back
    /// to an exclusive object.
    /// </summary>
    private static List<string> GetNextAnimalOutfit()
    {
        for (int i = 0; i < ORDERED_EXCLUSIVE_ANIMAL_OUTFITS_LIST.Count; i++)
        {
            WinnableObject winnableObject = ApplicationServices.Instance.WinnableObjectManagerService
                .GetWinnableObject(ORDERED_EXCLUSIVE_ANIMAL_OUTFITS_LIST[i][0]);
            if (winnableObject.IsLocked && !m_AllCalendarContentNames.Contains(winnableObject.WinnableObjectName)
                && !winnableObject.IsAdvertisedAsDailyGift)
            {
                // Only the leading object of the group is flagged. The other names in the group
                // keep whatever flag they had.
                winnableObject.IsAdvertisedAsDailyGift = true;
                // Returns the shared inner list itself, which the caller copies before storing it.
                return ORDERED_EXCLUSIVE_ANIMAL_OUTFITS_LIST[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Returns the service's exclusive objects, restricted to names in orderedList and sorted into
    /// that list's order. Walking backwards and inserting each hit at index 0 leaves the earliest
    /// name at the front. Trace with orderedList X, Y, Z and objects Z, X, Y: Z moves to the front
    /// giving Z, X, Y; then Y gives Y, Z, X; then X gives X, Y, Z.
    /// </summary>
    private static List<WinnableObject> GetOrderedExclusiveList(List<string> orderedList)
    {
        List<WinnableObject> returnValue = ApplicationServices.Instance.WinnableObjectManagerService
            .GetExclusiveWinnableObjects();

        // Drops any exclusive object not named in orderedList, so nothing outside that list
        // reaches the pickers.
        returnValue.RemoveAll(w => !orderedList.Contains(w.WinnableObjectName));

        for (int i = orderedList.Count-1; i >= 0; i--)
        {
            string name = orderedList[i];
            WinnableObject winnableObject = ApplicationServices.Instance.WinnableObjectManagerService
                .GetWinnableObject(name);

            if (winnableObject != null)
            {
                // When Remove finds nothing, the service's object is not in the filtered list, so
                // nothing is inserted and the list does not grow.
                if (returnValue.Remove(winnableObject))
                {
                    returnValue.Insert(0, winnableObject);
                    
                }
            }
        }

        return returnValue;
    }
}
