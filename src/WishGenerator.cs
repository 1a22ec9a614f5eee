/*
 * Chooses a wish for a character from three generators: fetch, activity and social. GenerateWish
 * shuffles them once per call and then makes up to 101 attempts. Each attempt first asks the needs
 * handler for a need type and stores it in m_CurrentCharacterNeedsType, which the generators read.
 * Each generator refills a reused candidate list, reseeds Unity's random generator, and picks one
 * candidate or returns null. A result is discarded if its object is a coming-soon character, is
 * unlocked per BDHHelper, or is the requesting character's own object. Init must run before
 * GenerateWish, and after CleanUp the lists are null.
 */
using TelraTia.Extensions;
using static GameEnums;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WishGenerator
{
    /// <summary>
    /// Appended to the character's enum name to form the name of its own object, which is compared
    /// in upper case.
    /// </summary>
    private const string INTERACTIVE_OBJECT_STRING = "InteractiveObject";
    /// <summary>
    /// Group wish ids mapped to name fragments; an object in hand whose name contains any fragment
    /// counts as that wish already held.
    /// </summary>
    private static readonly Dictionary<string, List<string>> GLOBAL_WISH_ID_TO_OBJECT_LIST = new Dictionary<string, List<string>>
    {
        { "AnyBook", new List<string> { "Book", "Magazin" } }
    };

    /// <summary>
    /// The generators, tried in an order that is shuffled once per GenerateWish call.
    /// </summary>
    private List<Func<WishReceiver, Wish>> m_WishGenerationMethods;
    /// <summary>
    /// Set before each attempt, and read by all three generators during it.
    /// </summary>
    private eCharacterNeedsType m_CurrentCharacterNeedsType;
    /// <summary>
    /// Scratch lists cleared at the start of each generator's run and reused across calls.
    /// </summary>
    private List<eActivityType> m_AvailableActivities = new List<eActivityType>();
    private List<eCharacters> m_AvailableCharacters = new List<eCharacters>();
    private List<string> m_AvailableFetchItems = new List<string>();

    private int TimeBasedRandomSeed
    {
        // Draws from Unity's generator in the range 0 up to, but not including, elapsed
        // milliseconds times 1000. At 2.5 s that is 0 to 2,499,999, and at time 0 the range is
        // empty, so Range returns 0.
        get { return UnityEngine.Random.Range(0, (int)(Time.time * 1000000)); }
    }

    public void Init()
    {
        // Adds fetch, then activity, then social; GenerateWish shuffles this order before use.
        m_WishGenerationMethods = new List<Func<WishReceiver, Wish>>();
        m_WishGenerationMethods.Add(GenerateFetchWish);
        m_WishGenerationMethods.Add(GenerateActivityWish);
        m_WishGenerationMethods.Add(GenerateSocialWish);
    }

    public void CleanUp()
    {
        // Each list is checked for null, so repeated calls do nothing more.
        if (m_WishGenerationMethods != null)
        {
            m_WishGenerationMethods.Clear();
            m_WishGenerationMethods = null;
        }

        if (m_AvailableActivities != null)
        {
            m_AvailableActivities.Clear();
            m_AvailableActivities = null;
        }

        if (m_AvailableCharacters != null)
        {
            m_AvailableCharacters.Clear();
            m_AvailableCharacters = null;
        }

        if (m_AvailableFetchItems != null)
        {
            m_AvailableFetchItems.Clear();
            m_AvailableFetchItems = null;
        }
    }

    public Wish GenerateWish(WishReceiver requestingWishReceiver, CharacterNeedsHandler characterNeedsHandler)
    {
        // Shuffled once, so every attempt in this call tries the generators in the same order.
        m_WishGenerationMethods.Shuffle();
        Wish wish = null;

        int wishCreationAttempts = 0;

        // The counter runs from 0 to 100, so there are at most 101 attempts; if all fail, null is
        // returned.
        while (wish == null && wishCreationAttempts <= 100)
        {
            wishCreationAttempts++;
            // A fresh need type per attempt gives need-dependent generators different candidates.
            m_CurrentCharacterNeedsType = characterNeedsHandler.GetNextCharacterNeedsType();

            for (int i = 0; i < m_WishGenerationMethods.Count; i++)
            {
                Wish tempWish = m_WishGenerationMethods[i](requestingWishReceiver);

                if (tempWish != null)
                {
                    // Both names are upper-cased, so the comparisons below ignore case.
                    string wishedForObjectName = tempWish.WishedForObject.ToUpper();
                    string characterInteractiveObject = requestingWishReceiver.CharacterComponent.CharacterName + INTERACTIVE_OBJECT_STRING;
                    characterInteractiveObject = characterInteractiveObject.ToUpper();

                    // Each continue here rejects only this generator's result; the loop goes on to
                    // the next generator in the same attempt.
                    if (ApplicationServices.Instance.CharactersService.ComingSoonCharacters.Contains(wishedForObjectName))
                    {
                        continue;
                    }

                    if (BDHHelper.IsItemUnlocked(wishedForObjectName))
                    {
                        continue;
                    }

                    // For example, KEN gives "KENINTERACTIVEOBJECT", so a character is never asked
                    // to fetch its own object.
                    if (wishedForObjectName.Equals(characterInteractiveObject))
                    {
                        continue;
                    }

                    wish = tempWish;
                    break;
                }
            }
        }

        return wish;
    }

    protected bool IsActivityAvailableInCurrentLifeEvent(eActivityType activityType)
    {
        // If the service is unavailable, every activity counts as available.
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LifeEventService != null)
        {
            Pelsavia.LifeEvents.LifeEvent.LifeEventID currentLifeEventID = ApplicationServices.Instance.LifeEventService.ActiveLifeEventID;

            // The active life event's disabled-activity list decides the result; an event with no
            // entry disables nothing.
            if (GameConstants.LifeEventInfo.LIFE_EVENT_DISABLED_ACTIVITIES.ContainsKey(currentLifeEventID) &&
                GameConstants.LifeEventInfo.LIFE_EVENT_DISABLED_ACTIVITIES[currentLifeEventID].Contains(activityType))
            {
                return false;
            }
        }

        return true;
    }

    private ActivityWish GenerateActivityWish(WishReceiver requestingWishReceiver)
    {
        // Every activity runs through all four filters, even after one has already marked it
        // ineligible: pack lock, object-specific exclusion, life event, and the current anchor
        // activity.
        m_AvailableActivities.Clear();

        List<eActivityType> receiverActivities = WishRelatedDatabase.GetEligibleActivityList(requestingWishReceiver.CharacterComponent.InteractiveObject, m_CurrentCharacterNeedsType);
        CharacterAnimationAnchorComponent currentWishAnchor = requestingWishReceiver.CharacterComponent.CharacterAnimationAnchorComponent;

        if (receiverActivities != null)
        {
            for (int i = 0; i < receiverActivities.Count; ++i)
            {
                eActivityType activityType = receiverActivities[i];
                bool isEligibleActivity = true;

                if (GameConstants.STORE_RELATED.ACTIVITY_TO_STORE_PACK_DICTIONARY.ContainsKey(activityType))
                {
                    string packName = GameConstants.STORE_RELATED.ACTIVITY_TO_STORE_PACK_DICTIONARY[activityType];

                    if (!BDHHelper.IsPackUnlocked(packName))
                    {
                        isEligibleActivity = false;
                    }
                }

                if (WishRelatedDatabase.IsObjectSpecificallyExcludedByActivity(requestingWishReceiver.CharacterComponent.InteractiveObject, activityType))
                {
                    isEligibleActivity = false;
                }

                if (!IsActivityAvailableInCurrentLifeEvent(activityType))
                {
                    isEligibleActivity = false;
                }

                // Excludes the activity the character is already doing at its animation anchor.
                if (currentWishAnchor != null && activityType == currentWishAnchor.ActivityType)
                {
                    isEligibleActivity = false;
                }

                if (isEligibleActivity)
                {
                    m_AvailableActivities.Add(activityType);
                }
            }
        }

        if (m_AvailableActivities.Count > 0)
        {
            // Reseeds, then picks uniformly; the wish carries the activity's enum name as a
            // string.
            UnityEngine.Random.InitState(TimeBasedRandomSeed);
            return new ActivityWish(m_AvailableActivities[UnityEngine.Random.Range(0, m_AvailableActivities.Count)].ToString());
        }

        return null;
    }

    private SocialWish GenerateSocialWish(WishReceiver requestingWishReceiver)
    {
        // Only a SOCIAL need produces a social wish; for any other need this generator returns
        // null.
        if (m_CurrentCharacterNeedsType == eCharacterNeedsType.SOCIAL)
        {
            m_AvailableCharacters.Clear();
            eCharacters requestingCharacter = requestingWishReceiver.CharacterComponent.CharacterName;

            foreach (eCharacters characterType in Enum.GetValues(typeof(eCharacters)))
            {
                // BLISSA is never offered as a social target.
                if (characterType == eCharacters.BLISSA)
                {
                    continue;
                }

                if (characterType != requestingCharacter &&
                    GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY.ContainsKey(characterType))
                {
                    string characterWinnableObjectName = GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY[characterType];
                    WinnableObject characterWinnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(characterWinnableObjectName);

                    // The target's winnable object must exist and count as unlocked.
                    if (characterWinnableObject != null && BDHHelper.IsItemUnlocked(characterWinnableObject.WinnableObjectName))
                    {
                        // At least one of the two characters must be near the camera, and two
                        // animal characters are never paired, for example two characters that are
                        // both in ANIMAL_CHARACTERS.
                        if ((ApplicationServices.Instance.CharactersService.IsCharacterNearChamera(requestingCharacter) ||
                             ApplicationServices.Instance.CharactersService.IsCharacterNearChamera(characterType)) &&
                            !(GameConstants.Character.ANIMAL_CHARACTERS.Contains(requestingCharacter) && GameConstants.Character.ANIMAL_CHARACTERS.Contains(characterType)))
                        {
                            m_AvailableCharacters.Add(characterType);
                        }
                    }
                }
            }

            if (m_AvailableCharacters.Count > 0)
            {
                UnityEngine.Random.InitState(TimeBasedRandomSeed);
                eCharacters character = m_AvailableCharacters[UnityEngine.Random.Range(0, m_AvailableCharacters.Count)];
                // The wish holds the formatted name rather than the enum name.
                string characterName = GameConstants.Character.CHARACTER_TYPE_TO_FORMATTED_NAME_DICTIONARY[character];
                return new SocialWish(characterName);
            }
        }

        return null;
    }

    private FetchWish GenerateFetchWish(WishReceiver requestingWishReceiver)
    {
        m_AvailableFetchItems.Clear();

        // The persistent fetch completion index selects the tier that limits which fetch items are
        // eligible.
        float characterNeedCompletionIndex = GameServices.Instance.WishManagerService.WishCompletionTracker.GetWishPersistentCompletionIndex(eWishType.FETCH_OBJECT);

        eFetchWishTierType currentTier = WishRelatedDatabase.GetCurrentTierType(characterNeedCompletionIndex);
        List<WishRelatedDatabase.FetchWishData> receiverFetchItems = WishRelatedDatabase.GetEligibleFetchItems(requestingWishReceiver.CharacterComponent.InteractiveObject, m_CurrentCharacterNeedsType, currentTier);

        InteractiveObject leftHandInteractiveObject = requestingWishReceiver.CharacterComponent.CharacterHandsManager.GetInteractiveObjectInHand(eCharacterHand.LEFT);
        InteractiveObject rightHandInteractiveObject = requestingWishReceiver.CharacterComponent.CharacterHandsManager.GetInteractiveObjectInHand(eCharacterHand.RIGHT);

        bool isVIP = BDHHelper.IsUserVIP();

        if (receiverFetchItems != null)
        {
            for (int i = 0; i < receiverFetchItems.Count; ++i)
            {
                // skip locked / unavailable objects
                ePlantType plantType = ePlantType.NONE;

                // Produce items are skipped when their seed data is missing, locked, or VIP-only
                // for a non-VIP user; items with no plant type skip this check.
                if (GameConstants.Garden.PRODUCE_OBJECT_ID_TO_PLANT_TYPE.TryGetValue(receiverFetchItems[i].Id, out plantType))
                {
                    var seedDataForPlantType = SeedDataAccesser.GetSeedData().GetDataForPlantType(plantType);
                    if (seedDataForPlantType == null || seedDataForPlantType.IsLocked || (seedDataForPlantType.IsVIPOnly && !isVIP))
                    {
                    continue;
                    }
                }

                // Skips items already held in either hand, whether by exact id or by group match
                // through GlobalWishCheck.
                if (leftHandInteractiveObject != null && (leftHandInteractiveObject.CachedFormattedName == receiverFetchItems[i].Id || GlobalWishCheck(receiverFetchItems[i].Id, leftHandInteractiveObject.CachedFormattedName)))
                {
                    continue;
                }

                if (rightHandInteractiveObject != null && (rightHandInteractiveObject.CachedFormattedName == receiverFetchItems[i].Id || GlobalWishCheck(receiverFetchItems[i].Id, rightHandInteractiveObject.CachedFormattedName)))
                {
                    continue;
                }

                WinnableObject fetchWishWinnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(receiverFetchItems[i].Id);

                // Items with no winnable object are kept; items with one are kept only if it is
                // neither locked nor store-pack locked.
                if (fetchWishWinnableObject == null || (!fetchWishWinnableObject.IsLocked && !fetchWishWinnableObject.IsStorePackLocked))
                {
                    m_AvailableFetchItems.Add(receiverFetchItems[i].Id);
                }
            }
        }

        if (m_AvailableFetchItems.Count > 0)
        {
            UnityEngine.Random.InitState(TimeBasedRandomSeed);
            // A candidate is picked only when the component and its hands manager are present;
            // otherwise null is returned.
            if (requestingWishReceiver.CharacterComponent != null && requestingWishReceiver.CharacterComponent.CharacterHandsManager != null)
            {
                string fetchItem = m_AvailableFetchItems[UnityEngine.Random.Range(0, m_AvailableFetchItems.Count)];
                return new FetchWish(fetchItem);
            }
        }

        return null;
    }

    private bool GlobalWishCheck(string wishId, string objectInHand)
    {
        // Matching is a case-sensitive substring test; for example, "AnyBook" with a held
        // "Magazin_01" returns true, and ids not in the map always return false.
        if (GLOBAL_WISH_ID_TO_OBJECT_LIST.ContainsKey(wishId))
        {
            List<string> itemList = GLOBAL_WISH_ID_TO_OBJECT_LIST[wishId];
            for (int i = 0; i < itemList.Count; i++)
            {
                if (objectInHand.Contains(itemList[i]))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
