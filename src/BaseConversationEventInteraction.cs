/*
 * Runs a repeating, timed conversation among a group of characters: one speaker plus a list of
 * listeners. After a start delay a random topic is picked. The speaker shows a bubble and talks
 * while listeners play listen animations. When a random talk time ends, each listener reacts with
 * an icon, an emoji callback, a voice effect and a gesture. Five timers, ticked from UpdateEvent,
 * pace these stages, and the handler methods move the flow on through sub-rounds and full rounds,
 * swapping roles each time. Taps, completed wishes and removed characters end a round early or
 * stop the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BaseConversationEventInteraction : BaseEventInteraction
{
    public BaseConversationEventInteraction()
    {
    }

    /// <summary>
    /// Seconds between ProcessEventStarted restarting the start timer and the first topic
    /// selection.
    /// </summary>
    protected const float EVENT_START_DELAY_TIME = 1.5f;

    protected const float TOPIC_SELECTION_WAIT_TIME = 8.0f;

    /// <summary>
    /// Upper bound for RandomConversationDuration and also the default length the duration timer is
    /// built with.
    /// </summary>
    protected const float MAX_CONVERSATION_DURATION = 3.5f;

    protected const float MIN_CONVERSATION_DURATION = 2.0f;

    protected const float REACTION_WAIT_TIME = 2.0f;

    /// <summary>
    /// Idle pause after a full round of MAX_SUB_ROUND_COUNT sub-rounds, and the default wait for
    /// EndCurrentConversationRound.
    /// </summary>
    protected const float BETWEEN_ROUNDS_IDLE_WAIT_TIME = 15.0f;

    /// <summary>
    /// Retry interval used by OnBetweenRoundsIdleWaitTimerDone while any participant still has a
    /// heads-up display active.
    /// </summary>
    protected const float SHORTENED_ROUNDS_IDLE_WAIT_TIME = 1.0f;

    /// <summary>
    /// Short pause between sub-rounds, started on the idle timer after a role swap.
    /// </summary>
    protected const float BETWEEN_SUB_ROUNDS_WAIT_TIME = 0.5f;

    /// <summary>
    /// Longer wait before the next round when a participant completes a wish, compared with the 3 s
    /// used after a removal.
    /// </summary>
    protected const float COMPLETE_WISH_NEXT_ROUND_WAIT_TIME = 5.5f;

    protected const float CHARACTER_REMOVED_NEXT_ROUND_WAIT_TIME = 3.0f;

    /// <summary>
    /// Number of talk animation variants. The integer Random.Range excludes its upper bound, so the
    /// talk index is 0, 1 or 2.
    /// </summary>
    protected const int TALK_ANIMATION_COUNT = 3;

    /// <summary>
    /// Number of listen animation variants, giving a listen index from 0 to 4.
    /// </summary>
    protected const int LISTEN_ANIMATION_COUNT = 5;

    protected const int MAX_SUB_ROUND_COUNT = 3;

    /// <summary>
    /// Static, so it is shared by every instance. It is raised once per listener reaction with the
    /// reaction and the world position of that listener's wish receiver.
    /// </summary>
    public static Action<GameEnums.eCharacterReactionType, Vector3> m_OnCharacterReaction;

    /// <summary>
    /// Participants other than the speaker. After RoleSwap the speaker is never in this list.
    /// </summary>
    protected List<CharacterComponent> m_Listeners = new List<CharacterComponent>(4);

    protected CharacterComponent m_Speaker;

    /// <summary>
    /// Listener the speaker turns its head toward. RoleSwap picks it at random.
    /// </summary>
    protected CharacterComponent m_CurrentlyLookedAtListener;

    protected List<GameEnums.eConversationTopicType> m_CurrentPossibleTopics = new List<GameEnums.eConversationTopicType>(5);

    protected GameEnums.eConversationTopicType m_CurrentConversationTopic;

    /// <summary>
    /// Counts finished sub-rounds (0 to 2). It is reset at event start and whenever it reaches
    /// MAX_SUB_ROUND_COUNT.
    /// </summary>
    protected int m_CurrentSubRound;

    protected Timer m_EventStartDelayTimer = new Timer(EVENT_START_DELAY_TIME);

    protected Timer m_TopicSelectionWaitTimer = new Timer(TOPIC_SELECTION_WAIT_TIME);

    protected Timer m_ConversationDurationTimer = new Timer(MAX_CONVERSATION_DURATION);

    protected Timer m_ReactionWaitTimer = new Timer(REACTION_WAIT_TIME);

    protected Timer m_BetweenRoundsIdleWaitTimer = new Timer(BETWEEN_ROUNDS_IDLE_WAIT_TIME);

    /// <summary>
    /// Topic cache shared by all instances and filled lazily by
    /// TryGeneratePossibleConversationTopics. StartTopicSelection indexes it, so it must be
    /// non-empty first: Random.Range(0, 0) returns 0 and indexing an empty list throws.
    /// </summary>
    private static List<GameEnums.eConversationTopicType> PossibleConversationTopics = new List<GameEnums.eConversationTopicType>();

    /// <summary>
    /// One shared set of audio settings passed with every reaction sound.
    /// </summary>
    private AudioManager.AudioSourceData m_AudioSourceData = new AudioManager.AudioSourceData(false, 1.0f, 1.0f, 1.0f, 15.0f, AudioRolloffMode.Linear);

    /// <summary>
    /// The float overload of Random.Range includes both ends, so each talk lasts between 2.0 and
    /// 3.5 seconds, for example 2.7.
    /// </summary>
    private float RandomConversationDuration
    {
        get
        {
            return UnityEngine.Random.Range(MIN_CONVERSATION_DURATION, MAX_CONVERSATION_DURATION);
        }
    }

    /// <summary>
    /// Returns the instance to an empty state while keeping the list objects, unlike
    /// ProcessEventCleanUp, which nulls them.
    /// </summary>
    public override void Recycle()
    {
        base.Recycle();
        m_Speaker = null;
        m_Listeners.Clear();
        m_CurrentlyLookedAtListener = null;
        if (m_CurrentPossibleTopics != null)
        {
            m_CurrentPossibleTopics.Clear();
        }

        // Clearing each m_OnDone detaches its callback so a handler from the previous use cannot
        // fire on the next one.
        m_EventStartDelayTimer.Stop();
        m_EventStartDelayTimer.m_OnDone = null;
        m_TopicSelectionWaitTimer.Stop();
        m_TopicSelectionWaitTimer.m_OnDone = null;
        m_ConversationDurationTimer.Stop();
        m_ConversationDurationTimer.m_OnDone = null;
        m_ReactionWaitTimer.Stop();
        m_ReactionWaitTimer.m_OnDone = null;
        m_BetweenRoundsIdleWaitTimer.Stop();
        m_BetweenRoundsIdleWaitTimer.m_OnDone = null;
    }

    /// <summary>
    /// The timers only advance while this runs. Any timer finishing here can trigger the next stage
    /// within the same update.
    /// </summary>
    public override void UpdateEvent()
    {
        base.UpdateEvent();
        m_EventStartDelayTimer.Update();
        m_TopicSelectionWaitTimer.Update();
        m_ConversationDurationTimer.Update();
        m_ReactionWaitTimer.Update();
        m_BetweenRoundsIdleWaitTimer.Update();
    }

    /// <summary>
    /// When a participant leaves, it is dropped from both lists and its head, body and animation
    /// are reset. Example: with a speaker and two listeners, removing the speaker leaves two
    /// listeners. RoleSwap promotes one, the count is 2, and the round ends with a 3 s wait. With
    /// only two participants, a removal leaves 1 and the event stops.
    /// </summary>
    public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
    {
        base.ProcessObjectRemoved(objectRemoved);
        if (objectRemoved != null)
        {
            CharacterComponent character = objectRemoved.GetInteractiveComponent<CharacterComponent>();
            if (character != null)
            {
                if ((m_Speaker != null && character == m_Speaker) || m_Listeners != null && m_Listeners.Contains(character))
                {
                    m_Listeners.Remove(character);
                    m_CharactersInBEI.Remove(character);
                    if (m_Speaker == character)
                    {
                        m_Speaker = null;
                    }

                    character.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
                    character.IsInConversation = false;
                    character.StopLookAtTransform();
                    character.ResetBodyRotation(false);
                    character.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
                    // Promotes a listener when the removed character was the speaker, so the count
                    // below reflects the new arrangement.
                    RoleSwap();
                    int charactersInBEI = m_Speaker != null ? 1 : 0;
                    charactersInBEI += m_Listeners.Count;
                    if (charactersInBEI < 2)
                    {
                        StopEvent();
                    }
                    else
                    {
                        EndCurrentConversationRound(CHARACTER_REMOVED_NEXT_ROUND_WAIT_TIME);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tapping any participant cuts the current round short and uses the default 15 s idle wait.
    /// </summary>
    public override void ProcessObjectTapped(InteractiveObject objectTapped)
    {
        base.ProcessObjectTapped(objectTapped);
        if (objectTapped != null && m_Listeners != null && m_Speaker != null)
        {
            CharacterComponent character = objectTapped.GetInteractiveComponent<CharacterComponent>();
            if (character != null)
            {
                if (character == m_Speaker || m_Listeners.Contains(character))
                {
                    EndCurrentConversationRound();
                }
            }
        }
    }

    public override void ProcessCharacterWishCompleted(InteractiveObject characterObject)
    {
        if (characterObject == null) { return; }
        // These guards run before the base call, so the base is not notified when no speaker or
        // listener list is set up.
        if (m_Speaker == null || m_Listeners == null) { return; }
        base.ProcessCharacterWishCompleted(characterObject);

        CharacterComponent character = characterObject.GetInteractiveComponent<CharacterComponent>();
        if (character != null)
        {
            if (character == m_Speaker || m_Listeners.Contains(character))
            {
                EndCurrentConversationRound(COMPLETE_WISH_NEXT_ROUND_WAIT_TIME);
            }
        }
    }

    /// <summary>
    /// A character that starts holding an object with its own animation is treated as removed from
    /// the conversation.
    /// </summary>
    public override void ProcessObjectInHandsAdded(string handModifiedKey, InteractiveObject characterObject, InteractiveObject objectAdded)
    {
        base.ProcessObjectInHandsAdded(handModifiedKey, characterObject, objectAdded);
        CharacterComponent character = characterObject.GetInteractiveComponent<CharacterComponent>();
        if (character.CharacterHandsManager.ContainsObjectWithAnimation())
        {
            ProcessObjectRemoved(characterObject);
        }
    }

    /// <summary>
    /// The sub-round counter is reset so each event begins a fresh round of three. The start delay
    /// timer is restarted only after the base setup.
    /// </summary>
    protected override void ProcessEventStarted()
    {
        m_CheckSocialWishOnEventStarted = true;
        m_CurrentSubRound = 0;
        base.ProcessEventStarted();
        m_EventStartDelayTimer.Restart();
    }

    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();
        // Timers are stopped first so no stage callback can run after the event has stopped.
        StopAllTimers();
        ResetAnimations();
        if (m_Speaker != null)
        {
            m_Speaker.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
            m_Speaker.IsInConversation = false;
        }
        for (int i = 0; i < m_Listeners.Count; i++)
        {
            CharacterComponent character = m_Listeners[i];
            character.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
            character.IsInConversation = false;
        }
        SetCharacterLookAtEachOther(false);
    }

    /// <summary>
    /// Leaves m_Listeners and m_CurrentPossibleTopics null, so any later code that touches them
    /// must handle null.
    /// </summary>
    protected override void ProcessEventCleanUp()
    {
        base.ProcessEventCleanUp();
        m_Speaker = null;
        m_Listeners.Clear();
        m_Listeners = null;
        m_CurrentlyLookedAtListener = null;
        if (m_CurrentPossibleTopics != null)
        {
            m_CurrentPossibleTopics.Clear();
            m_CurrentPossibleTopics = null;
        }

        m_EventStartDelayTimer.Stop();
        m_EventStartDelayTimer.m_OnDone = null;
        m_TopicSelectionWaitTimer.Stop();
        m_TopicSelectionWaitTimer.m_OnDone = null;
        m_ConversationDurationTimer.Stop();
        m_ConversationDurationTimer.m_OnDone = null;
        m_ReactionWaitTimer.Stop();
        m_ReactionWaitTimer.m_OnDone = null;
        m_BetweenRoundsIdleWaitTimer.Stop();
        m_BetweenRoundsIdleWaitTimer.m_OnDone = null;
    }

    /// <summary>
    /// When true, the speaker looks at the chosen listener's head and every listener looks at the
    /// speaker's head. Participants with no head bone are skipped. When false, all look-at targets
    /// are dropped.
    /// </summary>
    protected virtual void SetCharacterLookAtEachOther(bool lookAtEachOther)
    {
        if (lookAtEachOther)
        {
            if (m_Speaker != null && m_CurrentlyLookedAtListener != null && m_CurrentlyLookedAtListener.HeadBoneTransform != null)
            {
                m_Speaker.LookAtTransform(m_CurrentlyLookedAtListener.HeadBoneTransform);
            }

            if (m_Listeners != null && m_Listeners.Count > 0 && m_Speaker != null && m_Speaker.HeadBoneTransform != null)
            {
                for (int i = 0; i < m_Listeners.Count; i++)
                {
                    if (m_Listeners[i] != null)
                    {
                        m_Listeners[i].LookAtTransform(m_Speaker.HeadBoneTransform);
                    }
                }
            }
        }
        else
        {
            if (m_Speaker != null)
            {
                m_Speaker.StopLookAtTransform();
            }

            if (m_Listeners != null && m_Listeners.Count > 0)
            {
                for (int i = 0; i < m_Listeners.Count; i++)
                {
                    if (m_Listeners[i] != null)
                    {
                        m_Listeners[i].StopLookAtTransform();
                    }
                }
            }
        }
    }

    protected override void RetrieveCharacterList()
    {
        base.RetrieveCharacterList();
        // The speaker is added ahead of the listeners.
        m_CharactersInBEI.Add(m_Speaker);
        m_CharactersInBEI.AddRange(m_Listeners);
    }

    /// <summary>
    /// Runs its body only while the static cache is null or empty, so one instance fills it for all
    /// of them. Every enum value except NONE is kept. For example, an enum with NONE plus four
    /// topics yields four entries.
    /// </summary>
    protected void TryGeneratePossibleConversationTopics()
    {
        if (PossibleConversationTopics == null || PossibleConversationTopics.Count <= 0)
        {
            PossibleConversationTopics = new List<GameEnums.eConversationTopicType>(10);
            System.Array allConversationTopics = System.Enum.GetValues(typeof(GameEnums.eConversationTopicType));

            // Don't want to add unknown to the list of possible topics
            for (var i = 0; i < allConversationTopics.Length; i++)
            {
                if (((GameEnums.eConversationTopicType)allConversationTopics.GetValue(i)) != GameEnums.eConversationTopicType.NONE)
                {
                    PossibleConversationTopics.Add((GameEnums.eConversationTopicType)allConversationTopics.GetValue(i));
                }
            }
        }
    }

    /// <summary>
    /// First stage after the start delay.
    /// </summary>
    protected void OnEventStartDelayTimerDone()
    {
        StartTopicSelection();
    }

    /// <summary>
    /// Clears each participant's conversation display, then picks a topic uniformly. The integer
    /// Range upper bound is exclusive, so every index is valid for a non-empty cache. The display
    /// step is called directly, with no wait in between.
    /// </summary>
    protected virtual void StartTopicSelection()
    {
        m_Speaker.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION);
        for (int i = 0; i < m_Listeners.Count; i++)
        {
            CharacterComponent character = m_Listeners[i];
            character.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION);
        }

        m_CurrentConversationTopic = PossibleConversationTopics[UnityEngine.Random.Range(0, PossibleConversationTopics.Count)];
        OnTopicDisplayAnimationDone();
    }

    /// <summary>
    /// Starts the talk: bubble and talk animation for the speaker, listen animations for the
    /// listeners, mutual gaze, and then the duration timer with a freshly drawn length.
    /// </summary>
    protected virtual void OnTopicDisplayAnimationDone()
    {
        if (m_Speaker != null && m_Speaker.CharacterConversationDisplayHandler != null && m_Speaker.CharacterAnimationController != null)
        {
            m_Speaker.CharacterConversationDisplayHandler.ShowConversationBubble(m_CurrentConversationTopic, m_Speaker);
            m_Speaker.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_START_TALK, true);
            m_Speaker.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.CONVERSATION_TALK_INDEX, UnityEngine.Random.Range(0, TALK_ANIMATION_COUNT));
        }

        if (m_Listeners != null)
        {
            for (int i = 0; i < m_Listeners.Count; i++)
            {
                CharacterComponent character = m_Listeners[i];
                if (character != null && character.CharacterAnimationController != null)
                {
                    character.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_START_LISTEN, true);
                    character.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.CONVERSATION_LISTEN_INDEX, UnityEngine.Random.Range(0, LISTEN_ANIMATION_COUNT));
                }
            }
        }

        SetCharacterLookAtEachOther(true);
        m_ConversationDurationTimer.Start(RandomConversationDuration);
    }

    /// <summary>
    /// Ends a talk. It hides the bubble and, for each listener, chooses a reaction and plays it
    /// four ways. The speaker cancels its talk animation, and the 2 s reaction wait is restarted.
    /// </summary>
    protected void OnConversationDone()
    {
        m_Speaker.CharacterConversationDisplayHandler.HideConversationBubble();

        for (int i = 0; i < m_Listeners.Count; i++)
        {
            CharacterComponent character = m_Listeners[i];

            character.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.NORMAL_REACTION);
            GameEnums.eCharacterReactionType reaction = GetReactionForCharacter(character.CharacterName, m_CurrentConversationTopic);
            character.CharacterReactionIconHandler.StartReactionSequence(reaction);

            // Emoji
            if (m_OnCharacterReaction != null)
            {
                m_OnCharacterReaction(reaction, character.WishReceiver.transform.position);
            }
            // SFX
            PlayerCharacterSpecificEmotionSFX(character.CharacterName, reaction, character);

            // Gestures
            float reactionValue = CharacterAnimationController.CHARACTER_REACTION_TO_BLEND_TREE_VALUE_DICTIONARY[reaction];
            character.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.REACTION_INDEX, reactionValue);
            character.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.REACTION, true);

        }

        m_Speaker.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_CANCEL_ANIM, true);
        m_ReactionWaitTimer.Restart();
    }

    /// <summary>
    /// Liked topics win over frustrating ones. A character whose love and frustration lists both
    /// contain the topic gets LOVE. Otherwise a random reaction comes from the topic's default
    /// list, which must exist and be non-empty.
    /// </summary>
    protected GameEnums.eCharacterReactionType GetReactionForCharacter(GameEnums.eCharacters characterType, GameEnums.eConversationTopicType topicType)
    {
        if (CharacterReactionInfoDatabase.LOVE_TOPICS_BY_CHARACTER.ContainsKey(characterType)
            && CharacterReactionInfoDatabase.LOVE_TOPICS_BY_CHARACTER[characterType].Contains(topicType))
        {
            return GameEnums.eCharacterReactionType.LOVE;
        }
        else if (CharacterReactionInfoDatabase.FRUSTATION_TOPICS_BY_CHARACTER.ContainsKey(characterType)
            && CharacterReactionInfoDatabase.FRUSTATION_TOPICS_BY_CHARACTER[characterType].Contains(topicType))
        {
            return GameEnums.eCharacterReactionType.FRUSTRATION;
        }

        List<GameEnums.eCharacterReactionType> defaultReactionOptions = CharacterReactionInfoDatabase.DEFAULT_TOPIC_REACTIONS[topicType];
        return defaultReactionOptions[UnityEngine.Random.Range(0, defaultReactionOptions.Count)];
    }

    /// <summary>
    /// Traced over one round: the first and second calls raise the counter to 1 and 2 and end a
    /// sub-round. The third call reaches 3, resets it to 0 and ends the full round with a 15 s idle
    /// wait.
    /// </summary>
    protected virtual void OnReactionWaitTimerDone()
    {
        m_CurrentSubRound++;
        if (m_CurrentSubRound >= MAX_SUB_ROUND_COUNT)
        {
            m_CurrentSubRound = 0;
            EndCurrentConversationRound(BETWEEN_ROUNDS_IDLE_WAIT_TIME);
        }
        else
        {
            EndCurrentSubConversationRound();
        }
    }

    /// <summary>
    /// Between sub-rounds, roles rotate and conversation displays are cleared. The idle timer then
    /// runs only 0.5 s before its handler starts the next topic.
    /// </summary>
    protected virtual void EndCurrentSubConversationRound()
    {
        RoleSwap();

        m_Speaker.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION);

        for (int i = 0; i < m_Listeners.Count; i++)
        {
            CharacterComponent character = m_Listeners[i];
            character.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION);
        }

        m_BetweenRoundsIdleWaitTimer.Start(BETWEEN_SUB_ROUNDS_WAIT_TIME);
    }

    /// <summary>
    /// Order matters here. StopAllTimers also stops the idle timer, so the idle wait can only be
    /// started at the end. Wish validation runs before roles change, and wish bubbles are shown
    /// again for everyone.
    /// </summary>
    protected virtual void EndCurrentConversationRound(float betweenRoundsWaitTime = BETWEEN_ROUNDS_IDLE_WAIT_TIME)
    {
        SetCharacterLookAtEachOther(false);
        TryValidateSocialWishes();

        StopAllTimers();
        ResetAnimations();
        RoleSwap();

        if (m_Speaker != null)
        {
            m_Speaker.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
            if (m_Speaker.WishReceiver.WishBubble != null)
            {
                m_Speaker.WishReceiver.WishBubble.Show();
            }
        }

        if (m_Listeners != null && m_Listeners.Count > 0)
        {
            for (int i = 0; i < m_Listeners.Count; i++)
            {
                CharacterComponent character = m_Listeners[i];
                character.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
                if (character.WishReceiver.WishBubble != null)
                {
                    character.WishReceiver.WishBubble.Show();
                }
            }
        }

        if (m_BetweenRoundsIdleWaitTimer != null)
        {
            m_BetweenRoundsIdleWaitTimer.Start(betweenRoundsWaitTime);
        }
    }

    protected void StopAllTimers()
    {
        m_EventStartDelayTimer.Stop();
        m_TopicSelectionWaitTimer.Stop();
        m_ConversationDurationTimer.Stop();
        m_ReactionWaitTimer.Stop();
        m_BetweenRoundsIdleWaitTimer.Stop();
    }

    /// <summary>
    /// The cancel trigger is skipped for characters holding an object with its own animation, so
    /// that animation is not overridden.
    /// </summary>
    protected void ResetAnimations()
    {
        if (m_Speaker != null && m_Speaker.CharacterHandsManager != null && !m_Speaker.CharacterHandsManager.ContainsObjectWithAnimation()
            && m_Speaker.CharacterAnimationController != null)
        {
            m_Speaker.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_CANCEL_ANIM, true);
        }

        for (int i = 0; i < m_Listeners.Count; i++)
        {
            CharacterComponent character = m_Listeners[i];
            if (character != null && character.CharacterHandsManager != null && !character.CharacterHandsManager.ContainsObjectWithAnimation()
                && character.CharacterAnimationController != null)
            {
                character.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.CONVERSATION_CANCEL_ANIM, true);
            }
        }
    }

    /// <summary>
    /// Folds the current speaker back into the listeners and picks a new one, either forceSpeaker
    /// or a random pick. Trace: listeners [A, B], speaker C gives [A, B, C]. If C is drawn, its
    /// index 2 is not 0, so A becomes speaker, leaving [B, C]. If the speaker was null, any
    /// listener may be chosen.
    /// </summary>
    protected void RoleSwap(CharacterComponent forceSpeaker = null)
    {
        if (m_Listeners == null || m_Listeners.Count == 0)
        {
            return;
        }

        if (m_Speaker != null && !m_Listeners.Contains(m_Speaker))
        {
            m_Listeners.Add(m_Speaker);
        }

        CharacterComponent newSpeaker = null;

        if (forceSpeaker != null && forceSpeaker != m_Speaker)
        {
            newSpeaker = forceSpeaker;
        }
        else
        {
            if (m_Listeners.Count > 0)
            {
                newSpeaker = m_Listeners[UnityEngine.Random.Range(0, m_Listeners.Count)];
                if (m_Speaker != null && newSpeaker == m_Speaker)
                {
                    // A repeat pick is replaced without another random draw. If it is not at index
                    // 0 the first entry is taken, otherwise the last. For [C, B] with speaker C, B
                    // is taken.
                    newSpeaker = m_Listeners.IndexOf(newSpeaker) != 0 ? m_Listeners[0] : m_Listeners[m_Listeners.Count - 1];
                }
            }
        }

        m_Listeners.Remove(newSpeaker);
        m_Speaker = newSpeaker;

        // With no listeners left, the looked-at listener keeps its previous value.
        if (m_Listeners.Count > 0)
        {
            m_CurrentlyLookedAtListener = m_Listeners[UnityEngine.Random.Range(0, m_Listeners.Count)];
        }
    }

    /// <summary>
    /// The next topic is held back while any participant has a heads-up display showing,
    /// re-checking every 1 s.
    /// </summary>
    protected void OnBetweenRoundsIdleWaitTimerDone()
    {
        if (m_Speaker.IsHeadsUpDisplayActive || m_Listeners.Exists(l => l.IsHeadsUpDisplayActive))
        {
            m_BetweenRoundsIdleWaitTimer.Start(SHORTENED_ROUNDS_IDLE_WAIT_TIME);
        }
        else
        {
            StartTopicSelection();
        }
    }


    /// <summary>
    /// Finds the first listener with this character name, then reads the female table for female
    /// characters and the male table for every other gender. If no listener matches, nothing plays.
    /// </summary>
    private void DetermineSFXToPlay(GameEnums.eGender characterGender, GameEnums.eCharacters characterType, GameEnums.eCharacterReactionType reactionType)
    {
        CharacterComponent characterComponent = m_Listeners.Find(x => x.CharacterName == characterType);
        if (characterGender == GameEnums.eGender.FEMALE)
        {
            if ( characterComponent != null)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, FemaleVOConstants.EMOTION_TO_CHARACTER_SFX[characterType][reactionType], m_AudioSourceData);
            }
        }
        else
        {
            if (characterComponent != null)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(characterComponent.gameObject, AudioManager.eSfxType.SFX, characterComponent.transform, MaleVOConstants.EMOTION_TO_CHARACTER_SFX[characterType][reactionType], m_AudioSourceData);
            }
        }
    }

    private void PlayerCharacterSpecificEmotionSFX(GameEnums.eCharacters characterType, GameEnums.eCharacterReactionType reactionType, CharacterComponent characterComponent)
    {
        // Characters missing from the gender map play no reaction sound.
        if (GameConstants.CHARACTER_TO_GENDER.ContainsKey(characterType))
        {
            GameEnums.eGender characterGender = GameConstants.CHARACTER_TO_GENDER[characterType];
            DetermineSFXToPlay(characterGender, characterType, reactionType);
        }

    }
}
