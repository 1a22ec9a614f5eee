/*
 * Runs the character wish loop. A repeating generation timer picks a character to receive a wish.
 * Each character's own timer limits how long that wish lasts and then serves as a cooldown.
 * Completion, expiry or a forced clear removes the character from the wishing list and restarts
 * generation while fewer than MAX_CONCURRENT_WISHES wishes are open. Init must run first because
 * it builds the per-character WishTimer dictionary, the bubble pool and the needs handlers that
 * the other methods index; Update then drives every timer, but only while a GameSceneView is
 * current. Open wishes are saved as a type name plus wished-for object and rebuilt through a
 * name-to-constructor table on load.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameEnums;
using static Telemetry;
using Newtonsoft.Json;
using System;
using TelraTia.Extensions;
using System.Collections;
using Random = UnityEngine.Random;

public class WishManagerService : MonoBehaviour
{
    /// <summary>
    /// Order matters here. The per-character WishTimer dictionary must exist before LoadWishes,
    /// because StartWish indexes it, and the needs handlers must exist before ResetDatas iterates
    /// them.
    /// </summary>
    public void Init()
    {
        InitializeWishBubblePool();
        m_WishGenerator = new WishGenerator();
        m_WishGenerator.Init();

        m_CharacterWishCompletionTracker = new CharacterWishCompletionTracker();
        m_CharacterWishCompletionTracker.Init();

        InitializeCharacterWishDictionary();

        // Hooks the generation timer to OnWishGenerationTimerDone, which either assigns a wish or
        // schedules a retry.
        m_WishGenerationTimer.IsHandlingPauseManager = true;
        m_WishGenerationTimer.m_OnDone = OnWishGenerationTimerDone;

        LoadWishes();

        // During the FTUX this character's restored wish is cleared through the expiry path, which
        // also saves. Generation does not restart from that path because
        // TryStartWishGenerationTimer checks the same FTUX flags.
        if (GameServices.Instance.FTUXService.IsInLockedFTUX || GameServices.Instance.FTUXService.RoomFTUXController.IsFtuxActive)
        {
            ForceClearWish(eCharacters.RALVOVIK);
        }

        if (!GameServices.Instance.FTUXService.IsInLockedFTUX && !GameServices.Instance.FTUXService.RoomFTUXController.IsFtuxActive && m_CurrentlyWishingCharacters.Count < MAX_CONCURRENT_WISHES)
        {
            // Example: with no restored wishes the count is 0, so the first wish is generated
            // after WISH_GENERATION_DELAY_FIRST_TIME (10) rather than 45.
            StartWishGeneration(m_CurrentlyWishingCharacters.Count == 0);
        }

        InitializeCharacterNeedsHandlers();

        // A persisted flag requests a one-time reset of tracker and needs data; it is cleared
        // straight after so the reset runs on only one Init.
        if (SaveManager.Instance.Load<bool>(SAVE_RESET_WISH_DATA_ON_INIT_KEY, false))
        {
            ResetDatas();
            SaveManager.Instance.Save(SAVE_RESET_WISH_DATA_ON_INIT_KEY, false);
        }
    }

    /// <summary>
    /// Empties the lists and dictionaries and detaches timer callbacks. The generation timer
    /// reference is set to null, which Update checks for, and the bubble list is emptied without
    /// destroying the bubble objects.
    /// </summary>
    public void CleanUp()
    {
        m_CurrentlyWishingCharacters.Clear();

        m_CharactersInCameraFrustrum.Clear();
        m_WishReceiversSearchList.Clear();

        // Each WishTimer drops its callbacks, releasing the closures built in
        // InitializeCharacterWishDictionary.
        for (int i = 0; i < m_WishTimers.Count; i++)
        {
            m_WishTimers[i].CleanUp();
        }

        m_CharacterWishDictionary.Clear();
        m_WishTimers.Clear();

        if (m_WishBubbles != null)
        {
            m_WishBubbles.Clear();
        }

        if (m_WishGenerationTimer != null)
        {
            m_WishGenerationTimer.Stop();
            m_WishGenerationTimer.m_OnDone = null;
            m_WishGenerationTimer = null;
        }

        if (m_WishGenerator != null)
        {
            m_WishGenerator.CleanUp();
        }

        m_CharacterNeedsHandlerDictionary.Clear();

        if (m_CharacterWishCompletionTracker != null)
        {
            m_CharacterWishCompletionTracker.CleanUp();
        }
    }

    /// <summary>
    /// All timers, including every character's wish timer, advance only while a GameSceneView is
    /// current, so wishes neither expire nor cool down in other views.
    /// </summary>
    protected void Update()
    {
        GameSceneView currentGamePlayView = FlowManager.Instance.CurrentView as GameSceneView;
        if (currentGamePlayView != null)
        {
            if (m_WishGenerationTimer != null)
            {
                m_WishGenerationTimer.Update();
            }
            for (int i = 0; i < m_WishTimers.Count; i++)
            {
                var wishTimerData = m_WishTimers[i];

                if (wishTimerData != null && wishTimerData.m_Timer != null)
                {
                    wishTimerData.m_Timer.Update();
                }
            }
        }
    }

    /// <summary>
    /// Builds a hashtable keyed by the character enum's name, each value holding the wish type name
    /// and wished-for object, then saves tracker and needs data as well. Characters whose wish is
    /// null are skipped, and a character listed twice is written once.
    /// </summary>
    public void SaveWishes()
    {
        m_SaveHashtable.Clear();

        for (int i = 0; i < m_CurrentlyWishingCharacters.Count; i++)
        {
            eCharacters character = m_CurrentlyWishingCharacters[i];
            Wish wish = m_CharacterWishDictionary[character].m_Wish;

            if (wish != null)
            {
                Hashtable wishHashtable = new Hashtable();
                wishHashtable.Add(WISH_TYPE_NAME_KEY, wish.CachedTypeName);
                wishHashtable.Add(WISHED_FOR_OBJECT_KEY, wish.WishedForObject);

                if (!m_SaveHashtable.ContainsKey(character.ToString()))
                {
                    m_SaveHashtable.Add(character.ToString(), wishHashtable);
                }
            }
        }

        ApplicationServices.Instance.SaveManagerService.SaveWishesData(m_SaveHashtable);

        SaveRelatedDatas();
    }

    /// <summary>
    /// Rebuilds each saved wish through m_WishTypeInstantiationDictionary and restarts it with
    /// StartWish. A restored wish therefore gets a fresh full WISH_DURATION and fires its telemetry
    /// again, since remaining time is not saved, and no bubble is attached here. Enum.Parse throws
    /// on an unknown character name and the dictionary indexer throws on a type name other than its
    /// four keys; entries missing either key are skipped.
    /// </summary>
    public void LoadWishes()
    {
        Hashtable wishHashtable = ApplicationServices.Instance.SaveManagerService.LoadWishesData();

        foreach (DictionaryEntry entry in wishHashtable)
        {
            eCharacters character = (eCharacters)Enum.Parse(typeof(eCharacters), (string)entry.Key);
            Hashtable wishData = entry.Value as Hashtable;

            if (wishData != null && wishData.ContainsKey(WISH_TYPE_NAME_KEY) && wishData.ContainsKey(WISHED_FOR_OBJECT_KEY))
            {
                Wish restoredWish = m_WishTypeInstantiationDictionary[(string)wishData[WISH_TYPE_NAME_KEY]](
                    (string)wishData[WISHED_FOR_OBJECT_KEY]);

                StartWish(character, restoredWish);
            }
        }
    }

    /// <summary>
    /// firstTime picks the 10 delay instead of 45. This starts the timer without the cap or FTUX
    /// checks that TryStartWishGenerationTimer applies.
    /// </summary>
    public void StartWishGeneration(bool firstTime)
    {
        float delayTime = firstTime ? WISH_GENERATION_DELAY_FIRST_TIME : WISH_GENERATION_DELAY;

        m_WishGenerationTimer.Start(delayTime);
    }

    public void StopWishGeneration()
    {
        m_WishGenerationTimer.Stop();
    }

    /// <summary>
    /// Records a success, removes the character from the wishing list and tray, and clears its
    /// wish. Outside the FTUX the character's own timer is reused as a WISH_COMPLETED_DELAY
    /// cooldown: AssignWish rejects a character whose timer is running. When that cooldown ends,
    /// OnWishTimerDone does nothing because the character is no longer wishing.
    /// </summary>
    public void NotifyWishCompletion(WishReceiver wishReceiver)
    {
        if (m_CharacterWishCompletionTracker != null)
        {
            m_CharacterWishCompletionTracker.ProcessWishCompleted(wishReceiver, true);
        }

        m_CurrentlyWishingCharacters.Remove(wishReceiver.CharacterComponent.CharacterName);
        GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.UpdateWishesDotIcons(m_CurrentlyWishingCharacters);
        TryClearWishInTray(wishReceiver.CharacterComponent.CharacterName);
        m_CharacterWishDictionary[wishReceiver.CharacterComponent.CharacterName].m_Wish = null;

        if (!GameServices.Instance.FTUXService.IsInLockedFTUX && !GameServices.Instance.FTUXService.RoomFTUXController.IsFtuxActive)
        {
            WishTimer localWishTimer = m_CharacterWishDictionary[wishReceiver.CharacterComponent.CharacterName];

            localWishTimer.m_Timer.Start(WISH_COMPLETED_DELAY);
            // Resets the bubble re-show counter used by OnWishTimerUpdate.
            localWishTimer.m_TimeElapsed = 0;

            TryStartWishGenerationTimer();
        }
    }

    /// <summary>
    /// Restores a bubble to its idle layer and transform under this component and marks it
    /// inactive, which is the only flag RequestWishBubble checks for reuse.
    /// </summary>
    public void ReturnWishBubbleToPool(WishBubble wishBubble)
    {
        wishBubble.StopAllTimersAndAnimations();
        wishBubble.ForceClearWish();

        wishBubble.SwapLayer(GameConstants.WISH_RELATED.WISH_LAYER);
        wishBubble.transform.parent = transform;
        wishBubble.transform.localPosition = Vector3.zero;
        wishBubble.transform.localEulerAngles = Vector3.zero;
        wishBubble.transform.localScale = Vector3.one;

        wishBubble.IsActive = false;
    }

    /// <summary>
    /// Returns the first inactive pooled bubble. When all are in use a new one is instantiated and
    /// added, so the pool grows past its initial MAX_CONCURRENT_WISHES bubbles.
    /// </summary>
    public WishBubble RequestWishBubble()
    {
        for (int i = 0; i < m_WishBubbles.Count; i++)
        {
            if (!m_WishBubbles[i].IsActive)
            {
                m_WishBubbles[i].IsActive = true;
                return m_WishBubbles[i];
            }
        }

        WishBubble generatedWishBubble = GenerateWishBubble();
        generatedWishBubble.IsActive = true;

        return generatedWishBubble;
    }

    /// <summary>
    /// Bypasses receiver selection and the generator. With canExpire false the character's timer is
    /// stopped, so the wish lasts until completion or ForceClearWish. A bubble is attached only if
    /// the character is on the current floor; otherwise the hint plays on the character pool's
    /// component.
    /// </summary>
    public void ForceWishToCharacter(eCharacters character, Wish wish, bool canExpire = true)
    {
        StartWish(character, wish, canExpire);

        WishReceiver wishReceiver = TryGetWishReceiverOnCurrentFloor(character);

        if (wishReceiver != null)
        {
            AssignWishBubbleToWishReceiver(wishReceiver, wish);
        }

        GameServices.Instance.WishHintService.Play(wishReceiver != null ? wishReceiver.CharacterComponent : GameServices.Instance.CharacterAnchorService.CharacterPool.GetCharacterComponent(character), wish);
    }

    /// <summary>
    /// Returns NONE for any character without a handler, including eCharacters.NONE, which
    /// InitializeCharacterNeedsHandlers skips.
    /// </summary>
    public eCharacterNeedsType GetCharacterCurrentNeedsType(eCharacters characterType)
    {
        if (m_CharacterNeedsHandlerDictionary.ContainsKey(characterType))
        {
            return m_CharacterNeedsHandlerDictionary[characterType].CurrentCharacterNeeds;
        }

        return eCharacterNeedsType.NONE;
    }

    /// <summary>
    /// Attaches a freshly requested bubble when the character has an open wish; with no wish
    /// nothing changes.
    /// </summary>
    public void RefreshWishStatus(WishReceiver wishReceiver)
    {
        Wish currentWish = m_CharacterWishDictionary[wishReceiver.CharacterComponent.CharacterName].m_Wish;

        if (currentWish != null)
        {
            AssignWishBubbleToWishReceiver(wishReceiver, currentWish);
        }
    }

    /// <summary>
    /// These indexers throw KeyNotFoundException before Init or after CleanUp, since entries are
    /// added only by InitializeCharacterWishDictionary.
    /// </summary>
    public Wish GetCharacterWish(eCharacters character)
    {
        return m_CharacterWishDictionary[character].m_Wish;
    }

    public Timer GetCharacterTimer(eCharacters character)
    {
        return m_CharacterWishDictionary[character].m_Timer;
    }

    /// <summary>
    /// Null for eCharacters.NONE and for any character before Init.
    /// </summary>
    public CharacterNeedsHandler GetCharacterNeedsHandler(eCharacters characterType)
    {
        if (m_CharacterNeedsHandlerDictionary.ContainsKey(characterType))
        {
            return m_CharacterNeedsHandlerDictionary[characterType];
        }

        return null;
    }

    /// <summary>
    /// Returns the bubble if the character is on the current floor, stops its timer, then runs the
    /// expiry path. An open wish is therefore recorded as not completed and the receiver is told of
    /// the failure, while a character with no open wish only has its timer stopped. Saves
    /// afterwards in either case.
    /// </summary>
    public void ForceClearWish(eCharacters character)
    {
        WishTimer timerData = null;

        if (m_CharacterWishDictionary.TryGetValue(character, out timerData))
        {
            WishReceiver wishReceiver = TryGetWishReceiverOnCurrentFloor(character);

            if (wishReceiver != null)
            {
                if (wishReceiver.WishBubble != null)
                {
                    ReturnWishBubbleToPool(wishReceiver.WishBubble);
                }
            }

            timerData.m_Timer.Stop();
            timerData.m_TimeElapsed = 0f;

            OnWishTimerDone(character);
            SaveWishes();
        }
    }

    /// <summary>
    /// Resources path for the bubble prefab, loaded by GenerateWishBubble for each new bubble.
    /// </summary>
    protected const string WISH_BUBBLE_PREFAB_PATH = "Prefabs/Gameplay/Wishes/WishBubble";

    public const string SAVE_RESET_WISH_DATA_ON_INIT_KEY = "resetWishDataOnInit";

    /// <summary>
    /// Caps how many wishes generation keeps open and sets the initial bubble pool size;
    /// ForceWishToCharacter and LoadWishes do not check it.
    /// </summary>
    private const int MAX_CONCURRENT_WISHES = 3;
    /// <summary>
    /// Store-locked characters are tried on one of every three receiver searches during upsell; see
    /// GetRandomLockedCharacter.
    /// </summary>
    private const int UPSELL_LOCKED_CHARACTER_MAX_COUNT = 3;
    private const float WISH_GENERATION_DELAY_FIRST_TIME = 10f;
    private const float WISH_GENERATION_DELAY = 45f;
    private const float WISH_GENERATION_FAILURE_DELAY = 5f;
    private const float WISH_DURATION = 120f;
    private const float WISH_COMPLETED_DELAY = 45f;
    /// <summary>
    /// WISH_SHOW_BEFORE_END_TIME is compared with the timer's TimeLeft, and WISH_SHOW_REFRESH_TIME
    /// with accumulated Time.deltaTime, in OnWishTimerUpdate.
    /// </summary>
    private const float WISH_SHOW_BEFORE_END_TIME = 2f;
    private const float WISH_SHOW_REFRESH_TIME = 30f;
    /// <summary>
    /// Keys of each saved wish entry and of the persisted upsell counter.
    /// </summary>
    private const string WISH_TYPE_NAME_KEY = "WishTypeNameKey";
    private const string WISHED_FOR_OBJECT_KEY = "WishedForObjectKey";
    private const string UPSELL_LOCKED_CHARACTER_COUNT_KEY = "UpsellCharacterCountKey";
    /// <summary>
    /// Maps a saved CachedTypeName to a constructor taking the wished-for object string; LoadWishes
    /// can restore only these four types.
    /// </summary>
    private static readonly Dictionary<string, Func<string, Wish>> m_WishTypeInstantiationDictionary = new Dictionary<string, Func<string, Wish>>
    {
        {"FetchWish", (wishedForObject) => new FetchWish(wishedForObject)},
        {"ActivityWish", (wishedForObject) => new ActivityWish(wishedForObject)},
        {"FindHiddenWish", (wishedForObject) => new FindHiddenWish(wishedForObject)},
        {"SocialWish", (wishedForObject) => new SocialWish(wishedForObject)},
    };
    

    /// <summary>
    /// WishGenerator is the class that computes which wish to give based on a character's needs and what's available currently.
    /// </summary>
    protected WishGenerator m_WishGenerator = null;

    /// <summary>
    /// The list of wish bubble instances
    /// </summary>
    private List<WishBubble> m_WishBubbles = null;

    /// <summary>
    /// Tracks information on what the characters wished on/completed.
    /// </summary>
    private CharacterWishCompletionTracker m_CharacterWishCompletionTracker = null;

    /// <summary>
    /// Dictionary that keeps track of what characters currently have needs.
    /// </summary>
    private Dictionary<eCharacters, CharacterNeedsHandler> m_CharacterNeedsHandlerDictionary = new Dictionary<eCharacters, CharacterNeedsHandler>();

    /// <summary>
    /// Dictionary with character key and timer values to handle how long they can be wishing and timing before another one of their wishes are generated.
    /// </summary>
    private Dictionary<eCharacters, WishTimer> m_CharacterWishDictionary = new Dictionary<eCharacters, WishTimer>();
    
    /// <summary>
    /// List of the WishTimerData from the above dictionary everytime it's updated
    /// </summary>
    private List<WishTimer> m_WishTimers = new List<WishTimer>();

    /// <summary>
    /// Timer used to determine when to generate wish
    /// </summary>
    private Timer m_WishGenerationTimer = new Timer(0, false);

    /// <summary>
    /// List of characters that currently have wishes.
    /// </summary>
    private List<eCharacters> m_CurrentlyWishingCharacters = new List<eCharacters>(MAX_CONCURRENT_WISHES);

    /// <summary>
    /// Scratch list reused by the three receiver searches, each clearing it first.
    /// </summary>
    private List<WishReceiver> m_WishReceiversSearchList = new List<WishReceiver>();
    private List<eCharacters> m_CharacterSearchList = new List<eCharacters>();
    /// <summary>
    /// Filled only by GetValidWishReceiverInFrustrum with the characters it found eligible on
    /// screen. The nearby and tray searches exclude these characters, so they offer characters
    /// elsewhere.
    /// </summary>
    private List<eCharacters> m_CharactersInCameraFrustrum = new List<eCharacters>();

    /// <summary>
    /// Reused between saves and cleared at the start of SaveWishes.
    /// </summary>
    private Hashtable m_SaveHashtable = new Hashtable();

    /// <summary>
    /// Live list with the most recently started wish first; callers see later changes.
    /// </summary>
    public List<eCharacters> CurrentlyWishingCharacters
    {
        get
        {
            return m_CurrentlyWishingCharacters;
        }
    }

    public CharacterWishCompletionTracker WishCompletionTracker
    {
        get
        {
            return m_CharacterWishCompletionTracker;
        }
    }

    #region Save/Loading

    /// <summary>
    /// Links a pooled bubble and its receiver in both directions; the bubble comes from
    /// RequestWishBubble, so it is already marked active.
    /// </summary>
    private void AssignWishBubbleToWishReceiver(WishReceiver wishReceiver, Wish wish)
    {
        WishBubble currentWishBubble = RequestWishBubble();

        currentWishBubble.Wish = wish;
        currentWishBubble.AssociatedWishReceiver = wishReceiver;
        wishReceiver.SetWishBubble(currentWishBubble);
    }

    #endregion

    #region Logic

    /// <summary>
    /// A failed assignment schedules a retry after WISH_GENERATION_FAILURE_DELAY (5) without
    /// checking the cap or FTUX. A success starts the normal delay only if
    /// TryStartWishGenerationTimer's conditions hold, so with three open wishes generation pauses
    /// until one ends.
    /// </summary>
    private void OnWishGenerationTimerDone()
    {
        bool wishAssigned = AssignWish();

        if (!wishAssigned)
        {
            m_WishGenerationTimer.Start(WISH_GENERATION_FAILURE_DELAY);
        }
        else
        {
            TryStartWishGenerationTimer();
        }
    }

    /// <summary>
    /// Runs from the character timer's update callback and adds Time.deltaTime, so it assumes one
    /// call per frame. Example with a 120 wish: a hidden bubble is re-shown at elapsed 30, 60 and
    /// 90, then on every call once TimeLeft is 2 or less, because elapsed resets whenever either
    /// condition fires.
    /// </summary>
    private void OnWishTimerUpdate(eCharacters character, WishTimer wishTimer)
    {
        wishTimer.m_TimeElapsed += Time.deltaTime;

        if (wishTimer.m_Wish != null)
        {
            if (wishTimer.m_Timer.TimeLeft <= WISH_SHOW_BEFORE_END_TIME || wishTimer.m_TimeElapsed >= WISH_SHOW_REFRESH_TIME)
            {
                wishTimer.m_TimeElapsed = 0f;

                WishReceiver wishReceiver = TryGetWishReceiverOnCurrentFloor(character);

                if (wishReceiver != null && wishReceiver.WishBubble != null && !wishReceiver.WishBubble.IsBubbleVisible)
                {
                    wishReceiver.WishBubble.Show();
                }
            }
        }
    }

    /// <summary>
    /// Returns false, which triggers the short retry, in four cases: video mode is hiding UI, no
    /// valid receiver is found, the chosen character's timer is still running (an open wish or a
    /// completion cooldown), or the generator returns no wish.
    /// </summary>
    private bool AssignWish()
    {
        if (!SingletonComponent<BDHVideoMode>.IsInstanceNull &&  SingletonComponent<BDHVideoMode>.Instance.IsHidingUI)
        {
            return false;
        }

        WishReceiver wishReceiverToAssign = GetValidWishReceiver();

        if (!IsWishReceiverValid(wishReceiverToAssign))
        {
            return false;
        }
        else if (wishReceiverToAssign != null && m_CharacterWishDictionary[wishReceiverToAssign.CharacterComponent.CharacterName].m_Timer.IsStarted)
        {
            return false;
        }

        Wish generatedWish = null;

        if (wishReceiverToAssign != null)
        {
            eCharacters characterName = wishReceiverToAssign.CharacterComponent.CharacterName;
            CharacterNeedsHandler characterNeedsHandler = GetCharacterNeedsHandler(characterName);

            generatedWish = m_WishGenerator.GenerateWish(wishReceiverToAssign, characterNeedsHandler);
        }

        if ((wishReceiverToAssign != null) && (generatedWish != null))
        {
            StartWish(wishReceiverToAssign.CharacterComponent.CharacterName, generatedWish);

            // The chosen receiver may come from the tray or upsell search and be off the current
            // floor, so the bubble is attached only to a receiver found on this floor.
            WishReceiver availableWishReceiver = TryGetWishReceiverOnCurrentFloor(wishReceiverToAssign.CharacterComponent.CharacterName);

            if (availableWishReceiver != null)
            {
                AssignWishBubbleToWishReceiver(availableWishReceiver, generatedWish);
            }

            GameServices.Instance.WishHintService.Play(availableWishReceiver != null ? availableWishReceiver.CharacterComponent : wishReceiverToAssign.CharacterComponent, generatedWish);

            // An open character tray is updated directly so it shows the new wish.
            if (GameServices.Instance.UIService.TrayHandler.CurrentTray != null && GameServices.Instance.UIService.TrayHandler.CurrentTray.TrayData.GetTrayType() == eTrayType.CHARACTER_TRAY)
            {
                (GameServices.Instance.UIService.TrayHandler.CurrentTray as CharacterTray).AssignWishToCharacter(wishReceiverToAssign.CharacterComponent.CharacterName, generatedWish);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Requires the character, an interactive object that has not started destruction, and a hands
    /// manager; a null receiver fails.
    /// </summary>
    private bool IsWishReceiverValid(WishReceiver wishReceiver)
    {
        if (wishReceiver != null && wishReceiver.CharacterComponent != null &&
            wishReceiver.CharacterComponent.InteractiveObject != null && !wishReceiver.CharacterComponent.InteractiveObject.HasStartedDestruction &&
            wishReceiver.CharacterComponent.CharacterHandsManager != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fires telemetry with the asset-name form of the wish type, then marks the character as
    /// wishing at the front of the list. canExpire true starts the WISH_DURATION lifetime; false
    /// stops the timer, which also cancels any running cooldown. CustomTelem's dictionary must
    /// contain the character or its indexer throws.
    /// </summary>
    private void StartWish(eCharacters character, Wish wish, bool canExpire = true)
    {
        string wishType = EnumExtensions.EnumToAssetName(Enum.GetName(typeof(eWishType), wish.WishType));

        Telemetry.Wish_Triggered(wishType);
        CustomTelem.CharacterToTelemetryDictionary[character].m_WishTriggered(wishType);

        m_CurrentlyWishingCharacters.Insert(0, character);

        WishTimer localWishTimer = m_CharacterWishDictionary[character];

        localWishTimer.m_Wish = wish;

        if (canExpire)
        {
            localWishTimer.m_Timer.Start(WISH_DURATION);
            localWishTimer.m_TimeElapsed = 0f;
        }
        else
        {
            localWishTimer.m_Timer.Stop();
        }

        GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.UpdateWishesDotIcons(m_CurrentlyWishingCharacters);
    }

    /// <summary>
    /// Acts only for a character still in the wishing list; this guard turns the end of a
    /// completion cooldown into a no-op. An expired wish is recorded as not completed, the receiver
    /// on this floor is told of the failure, and generation may restart.
    /// </summary>
    private void OnWishTimerDone(eCharacters character)
    {
        if (m_CurrentlyWishingCharacters.Contains(character))
        {
            WishTimer localWishTimer = m_CharacterWishDictionary[character];

            if (m_CharacterWishCompletionTracker != null)
            {
                m_CharacterWishCompletionTracker.ProcessWishCompleted(localWishTimer.m_Wish, false);
            }

            localWishTimer.m_Wish = null;
            m_CurrentlyWishingCharacters.Remove(character);
            GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.UpdateWishesDotIcons(m_CurrentlyWishingCharacters);

            WishReceiver wishReceiver = TryGetWishReceiverOnCurrentFloor(character);
            if (wishReceiver != null)
            {
                wishReceiver.NotifyWishFailure();
            }

            TryClearWishInTray(character);
            TryStartWishGenerationTimer();
        }
    }

    /// <summary>
    /// Starts the normal delay only outside the FTUX, when the generation timer is idle and fewer
    /// than MAX_CONCURRENT_WISHES wishes are open.
    /// </summary>
    private void TryStartWishGenerationTimer()
    {
        if (!GameServices.Instance.FTUXService.IsInLockedFTUX && !GameServices.Instance.FTUXService.RoomFTUXController.IsFtuxActive && !m_WishGenerationTimer.IsStarted &&  m_CurrentlyWishingCharacters.Count < MAX_CONCURRENT_WISHES)
        {
            m_WishGenerationTimer.Start(WISH_GENERATION_DELAY);
        }
    }

    /// <summary>
    /// Only an open character tray needs clearing; other trays are left alone.
    /// </summary>
    private void TryClearWishInTray(eCharacters character)
    {
        if (GameServices.Instance.UIService.TrayHandler.CurrentTray != null && GameServices.Instance.UIService.TrayHandler.CurrentTray.TrayData.GetTrayType() == eTrayType.CHARACTER_TRAY)
        {
            (GameServices.Instance.UIService.TrayHandler.CurrentTray as CharacterTray).ClearCharacterWish(character);
        }
    }

    #endregion

    #region Utilities

    /// <summary>
    /// Tries searches in priority order and takes the first non-null result: a store-locked
    /// character during upsell, an on-screen character, a nearby one, then any unlocked tray
    /// character. Outside upsell the persisted counter is zeroed, so the first upsell attempt
    /// searches at once. The frustum search must run before the nearby and tray searches because it
    /// refreshes the exclusion list they read.
    /// </summary>
    private WishReceiver GetValidWishReceiver()
    {
        WishReceiver receiverToReturn = null;

        if (ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell())
        {
            receiverToReturn = GetRandomLockedCharacter();
        }
        else
        {
            SaveManager.Instance.Save(UPSELL_LOCKED_CHARACTER_COUNT_KEY, 0);
        }

        if (receiverToReturn == null)
        {
            // Default to one is in frustrum
            receiverToReturn = GetValidWishReceiverInFrustrum();
        }

        if (receiverToReturn == null)
        {
            receiverToReturn = GetValidNearbyWishReceiver();
        }

        if (receiverToReturn == null)
        {
            receiverToReturn = GetValidTrayWishReceiver();
        }

        return receiverToReturn;
    }

    /// <summary>
    /// Candidates are on the current floor, not already wishing, not picked as on-screen by the
    /// last frustum search, and allowed a nearby hint; one is chosen uniformly at random.
    /// </summary>
    private WishReceiver GetValidNearbyWishReceiver()
    {
        m_WishReceiversSearchList.Clear();

        List<CharacterComponent> matchingCharacters = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();

        for (int i = 0; i < matchingCharacters.Count; i++)
        {
            CharacterComponent character = matchingCharacters[i];

            if (!m_CurrentlyWishingCharacters.Contains(character.CharacterName) &&
                !m_CharactersInCameraFrustrum.Contains(character.CharacterName) &&
                WishHintService.CanShowNearbyHint(character))
            {
                m_WishReceiversSearchList.Add(character.WishReceiver);
            }
        }

        return m_WishReceiversSearchList.Count > 0 ? m_WishReceiversSearchList[Random.Range(0, m_WishReceiversSearchList.Count)] : null;
    }

    /// <summary>
    /// Maps each character-tray winnable's name to a character through
    /// FORMATTED_NAME_TO_CHARACTER_TYPE_DICTIONARY, whose indexer throws on a missing name. The
    /// picked character may be off the current floor.
    /// </summary>
    private WishReceiver GetValidTrayWishReceiver()
    {
        m_WishReceiversSearchList.Clear();

        List<WinnableObject> winnableObjects = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObjects(eTrayType.CHARACTER_TRAY);

        for (int i = 0; i < winnableObjects.Count; i++)
        {
            WinnableObject winnableObject = winnableObjects[i];
            eCharacters characterType = GameConstants.Character.FORMATTED_NAME_TO_CHARACTER_TYPE_DICTIONARY[winnableObject.WinnableObjectName];
            CharacterComponent wishReceiverCharacter = GameServices.Instance.CharacterAnchorService.CharacterPool.GetCharacterComponent(characterType);

            if (wishReceiverCharacter != null && !m_CurrentlyWishingCharacters.Contains(characterType) && !m_CharactersInCameraFrustrum.Contains(characterType) && BDHHelper.IsItemUnlocked(winnableObject.WinnableObjectName))
            {
                m_WishReceiversSearchList.Add(wishReceiverCharacter.WishReceiver);
            }
        }

        return m_WishReceiversSearchList.Count > 0 ? m_WishReceiversSearchList[Random.Range(0, m_WishReceiversSearchList.Count)] : null;
    }

    /// <summary>
    /// Rebuilds the on-screen exclusion list as it searches. A character in view but busy in an
    /// activity is not added, so the nearby search can still offer it.
    /// </summary>
    private WishReceiver GetValidWishReceiverInFrustrum()
    {
        m_WishReceiversSearchList.Clear();
        m_CharactersInCameraFrustrum.Clear();

        List<CharacterComponent> matchingCharacters = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();

        for (int i = 0; i < matchingCharacters.Count; i++)
        {
            CharacterComponent character = matchingCharacters[i];

            if (!m_CurrentlyWishingCharacters.Contains(character.CharacterName) &&
            ApplicationServices.Instance.CharactersService.IsCharacterInFrustrum(character.CharacterName) &&
            !character.WishReceiver.CharacterComponent.IsInActivity()
           )
            {
                m_WishReceiversSearchList.Add(character.WishReceiver);
                m_CharactersInCameraFrustrum.Add(character.CharacterName);
            }
        }

        return m_WishReceiversSearchList.Count > 0 ? m_WishReceiversSearchList[Random.Range(0, m_WishReceiversSearchList.Count)] : null;
    }

    /// <summary>
    /// Uses a persisted counter so only one call in three searches store-pack-locked characters.
    /// Example: stored 0 searches and saves 1, stored 1 skips and saves 2, stored 2 skips and saves
    /// 0. The chosen character comes from the character pool and need not be on the current floor;
    /// the result is null when none is locked or the pool lacks it.
    /// </summary>
    private WishReceiver GetRandomLockedCharacter()
    {
        WishReceiver receiverToReturn = null;
        int upsellLockedCharcterCount = SaveManager.Instance.Load<int>(UPSELL_LOCKED_CHARACTER_COUNT_KEY, 0);

        if ((upsellLockedCharcterCount % UPSELL_LOCKED_CHARACTER_MAX_COUNT) == 0)
        {
            m_CharacterSearchList.Clear();
            List<WinnableObject> winnableObjects = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObjects(eTrayType.CHARACTER_TRAY);

            for (int i = 0; i < winnableObjects.Count; i++)
            {
                WinnableObject winnableObject = winnableObjects[i];

                if (winnableObject.IsStorePackLocked)
                {
                    m_CharacterSearchList.Add(GameConstants.Character.FORMATTED_NAME_TO_CHARACTER_TYPE_DICTIONARY[winnableObject.WinnableObjectName]);
                }
            }

            if (m_CharacterSearchList.Count > 0)
            {
                eCharacters wishCharacter = m_CharacterSearchList[Random.Range(0, m_CharacterSearchList.Count)];

                if (!GameServices.IsInstanceNull && GameServices.Instance.CharacterAnchorService.CharacterPool != null && GameServices.Instance.CharacterAnchorService.CharacterPool.GetCharacterComponent(wishCharacter) != null)
                {
                    receiverToReturn = GameServices.Instance.CharacterAnchorService.CharacterPool.GetCharacterComponent(wishCharacter).WishReceiver;
                }
            }
        }

        upsellLockedCharcterCount++;

        SaveManager.Instance.Save(UPSELL_LOCKED_CHARACTER_COUNT_KEY, upsellLockedCharcterCount % UPSELL_LOCKED_CHARACTER_MAX_COUNT);

        return receiverToReturn;
    }

    /// <summary>
    /// Null when the character is not among those on the current floor.
    /// </summary>
    private WishReceiver TryGetWishReceiverOnCurrentFloor(eCharacters character)
    {
        List<CharacterComponent> matchingCharacters = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();

        for (int i = 0; i < matchingCharacters.Count; i++)
        {
            if (matchingCharacters[i].CharacterName.Equals(character))
            {
                return matchingCharacters[i].WishReceiver;
            }
        }

        return null;
    }

    /// <summary>
    /// Pre-creates one bubble per allowed concurrent wish.
    /// </summary>
    private void InitializeWishBubblePool()
    {
        m_WishBubbles = new List<WishBubble>();

        for (int i = 0; i < MAX_CONCURRENT_WISHES; i++)
        {
            GenerateWishBubble();
        }
    }

    /// <summary>
    /// Loads the prefab on each call, then instantiates and initializes it under this component and
    /// adds it to the pool. Returns null and adds nothing if the prefab cannot be loaded.
    /// </summary>
    private WishBubble GenerateWishBubble()
    {
        WishBubble wishBubble = null;

        WishBubble wishBubblePrefab = Resources.Load<WishBubble>(WISH_BUBBLE_PREFAB_PATH);

        if (wishBubblePrefab != null)
        {
            wishBubble = Instantiate(wishBubblePrefab);

            wishBubble.Init();

            wishBubble.transform.parent = transform;

            m_WishBubbles.Add(wishBubble);
        }

        return wishBubble;
    }


    /// <summary>
    /// Per-character state. m_Wish is the open wish or null, m_Timer runs as the wish lifetime and
    /// later as the completion cooldown, and m_TimeElapsed counts toward the next bubble re-show.
    /// </summary>
    protected class WishTimer
    {
        public WishTimer()
        {
            m_Wish = null;
            m_Timer = new Timer(0, false);
            m_TimeElapsed = 0;
            m_Timer.IsHandlingPauseManager = true;
        }

        public Wish m_Wish;
        public Timer m_Timer;
        public float m_TimeElapsed;

        public void CleanUp()
        {
            m_Wish = null;
            m_Timer.m_OnDone = null;
            m_Timer.m_OnUpdate = null;
        }
    }

    /// <summary>
    /// Adds an entry for every eCharacters value, NONE included; Dictionary.Add throws if this runs
    /// twice without CleanUp. Each iteration's lambdas capture that iteration's character and
    /// WishTimer, and m_WishTimers mirrors the values so Update can iterate by index.
    /// </summary>
    private void InitializeCharacterWishDictionary()
    {
        foreach (eCharacters characterType in System.Enum.GetValues(typeof(eCharacters)))
        {
            WishTimer wishTimer = new WishTimer();

            wishTimer.m_Timer.m_OnUpdate = () => OnWishTimerUpdate(characterType, wishTimer);

            wishTimer.m_Timer.m_OnDone = () => OnWishTimerDone(characterType);

            m_CharacterWishDictionary.Add(characterType, wishTimer);
            m_WishTimers.Add(wishTimer);
        }
    }

    /// <summary>
    /// NONE gets no handler, so lookups for it return null or NONE.
    /// </summary>
    private void InitializeCharacterNeedsHandlers()
    {
        m_CharacterNeedsHandlerDictionary.Clear();

        foreach (eCharacters characterType in System.Enum.GetValues(typeof(eCharacters)))
        {
            if (characterType != eCharacters.NONE)
            {
                CharacterNeedsHandler characterNeedsHandler = new CharacterNeedsHandler(characterType);

                m_CharacterNeedsHandlerDictionary.Add(characterType, characterNeedsHandler);
            }
        }
    }

    /// <summary>
    /// Handlers are reset only when the tracker exists.
    /// </summary>
    private void ResetDatas()
    {
        if (m_CharacterWishCompletionTracker != null)
        {
            m_CharacterWishCompletionTracker.ResetDatas();

            foreach (KeyValuePair<eCharacters, CharacterNeedsHandler> entry in m_CharacterNeedsHandlerDictionary)
            {
                entry.Value.ResetDatas();
            }
        }
    }

    /// <summary>
    /// Handlers are saved only when the tracker exists; SaveWishes calls this after writing the
    /// wishes.
    /// </summary>
    private void SaveRelatedDatas()
    {
        if (m_CharacterWishCompletionTracker != null)
        {
            m_CharacterWishCompletionTracker.SaveData();

            foreach (KeyValuePair<eCharacters, CharacterNeedsHandler> entry in m_CharacterNeedsHandlerDictionary)
            {
                entry.Value.Save();
            }
        }
    }

    #endregion
}
