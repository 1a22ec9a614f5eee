/*
 * Runs a TV-watching session for the human characters around a TV, with one instance for each TV
 * behaviour (weather or DVD). Initialization collects the humans sitting on anchors into a
 * listener list, and it succeeds only while the TV is on and showing this instance's behaviour.
 * Starting the event makes listeners on a couch facing the TV look at it and starts two timers
 * with random durations; stopping undoes this and clears the lists. Only the DVD instance attaches
 * callbacks to those timers, and each callback restarts its own timer. Stack, tap and remove
 * notifications stop the event when the behaviour changes, the TV is off, no occupied couch faces
 * it, or no listeners remain.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BaseTVEventInteraction : BaseEventInteraction
{
    /// <summary>
    /// Bounds for the random wait between movie reactions, passed to the float Random.Range so each
    /// wait lands between 8 and 20.
    /// </summary>
    private const float MIN_REACTION_DELAY = 8.0f;
    private const float MAX_REACTION_DELAY = 20.0f;

    /// <summary>
    /// Bounds for the random wait between popcorn bites, giving a wait between 2 and 4 on each
    /// restart.
    /// </summary>
    private const float MIN_POPCORN_DELAY = 2.0f;
    private const float MAX_POPCORN_DELAY = 4.0f;

    private readonly TVFurnitureEventController m_Controller;
    /// <summary>
    /// The TV behaviour this instance serves, compared against TVController.CurrentBehaviour to
    /// decide whether the session may start or must stop.
    /// </summary>
    private readonly TVController.eTVBehaviour m_Behaviour;

    /// <summary>
    /// Human characters taking part in the session. It is filled on initialization and by
    /// ProcessObjectAdded, is emptied on stop and recycle, and is copied into CharactersInBEI by
    /// RetrieveCharacterList.
    /// </summary>
    protected List<CharacterComponent> m_Listeners = new List<CharacterComponent>();

    /// <summary>
    /// Scratch list of popcorn-eating candidates, rebuilt and cleared on every DoEatPopcorn pass.
    /// </summary>
    protected List<CharacterComponent> m_CachedRandomCharacter = new List<CharacterComponent>();

    /// <summary>
    /// Both timers are created idle, and each Start call supplies a fresh random duration.
    /// </summary>
    private Timer m_ReactionTimer = new Timer(0, false);
    private Timer m_PopcornTimer = new Timer(0, false);

    public BaseTVEventInteraction(TVFurnitureEventController controller, TVController.eTVBehaviour behaviour)
    {
        m_Controller = controller;
        m_Behaviour = behaviour;
        // Only the DVD session reacts to the timers. The weather session still starts and ticks
        // them, but when they finish nothing runs and nothing restarts them.
        if (m_Behaviour == global::TVController.eTVBehaviour.DVD)
        {
            m_ReactionTimer.m_OnDone += DoReaction;
            m_PopcornTimer.m_OnDone += DoEatPopcorn;
        }

        m_ReactionTimer.IsHandlingPauseManager = true;
        m_PopcornTimer.IsHandlingPauseManager = true;
    }

    protected TVController TVController
    {
        get { return m_Controller.TVController; }
    }

    public override List<CharacterComponent> CharactersInBEI
    {
        get
        {
            // Refreshes the base list from m_Listeners first, so callers always get the current
            // participants.
            RetrieveCharacterList();
            return base.CharactersInBEI;
        }
    }

    public override bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
    {
        // The base call is expected to fill m_InitializationParameters, which the key check below
        // reads.
        bool isInitialized = base.TryInitializeEventInteraction(parameters);
        if (!isInitialized)
        {
            return false;
        }

        // Without the anchor list there is no way to find the seated characters.
        if (!m_InitializationParameters.ContainsKey(INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY))
        {
            return false;
        }

        // The instance is reused across sessions, so entries left over from an earlier session are
        // dropped here.
        m_Listeners.Clear();

        m_CachedRandomCharacter.Clear();

        // The stored value must be a List<BaseInteractiveComponent> whose elements are all
        // CharacterAnimationAnchorComponent, because the foreach casts each element to that type.
        var characterAnchors = m_InitializationParameters[INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY] as List<BaseInteractiveComponent>;
        foreach (CharacterAnimationAnchorComponent characterComponent in characterAnchors)
        {
            // Empty anchors and non-human characters are skipped.
            if (characterComponent.Character != null && InteractiveObjectHelper.HasAttribute(characterComponent.Character, GameEnums.eAttributes.HUMAN))
            {
                m_Listeners.Add(characterComponent.Character.GetInteractiveComponent<CharacterComponent>());
            }
        }

        // Initialization fails with no human listener, when the TV has switched to the other
        // behaviour, or when the TV is off.
        if (m_Listeners.Count < 1 || m_Controller.TVController.CurrentBehaviour != m_Behaviour || !m_Controller.TVController.IsOn)
        {
            return false;
        }

        m_IsInitialized = true;

        return true;
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();

        // The timers advance only through this call, so they run only while the event is being
        // updated.
        if (m_ReactionTimer != null)
        {
            m_ReactionTimer.Update();
        }

        if (m_PopcornTimer != null)
        {
            m_PopcornTimer.Update();
        }
    }

    public override void ProcessObjectRemovedFromStack(InteractiveObject objectRemoved)
    {
        // Any stack change re-checks the behaviour. For example, when the DVD player switches off,
        // the TV reports WEATHER and the DVD session stops.
        if (m_Controller.TVController.CurrentBehaviour != m_Behaviour)
        {
            StopEvent();
        }
    }

    public override void ProcessObjectAddedToStack(InteractiveObject objectAdded)
    {
        if (m_Controller.TVController.CurrentBehaviour != m_Behaviour)
        {
            StopEvent();
        }
    }

    public override void ProcessObjectTapped(InteractiveObject objectTapped)
    {
        // Any tap ends the session if no couch both faces the TV and has an occupied anchor, or if
        // the TV is off. The listeners' look-at is then released.
        if (!m_Controller.IsAnyCouchFacingTV(true) || !TVController.IsOn)
        {
            StopEvent();
            if (m_Listeners != null)
            {
                for (var i = 0; i < m_Listeners.Count; i++)
                {
                    m_Listeners[i].StopLookAtTransform();
                }
            }
        }
    }

    public override void Recycle()
    {
        // Clears both lists before the base class recycles the instance, so no character
        // references carry over.
        if (m_Listeners != null)
        {
            m_Listeners.Clear();
        }

        if (m_CachedRandomCharacter != null)
        {
            m_CachedRandomCharacter.Clear();
        }

        base.Recycle();
    }

    protected override void ProcessEventStarted()
    {
        // Every listener gets the movie-night wish check, but only those on a couch facing the TV
        // turn to look at it.
        for (var i = 0; i < m_Listeners.Count; i++)
        {
            CharacterComponent component = m_Listeners[i];
            if (component != null)
            {
                // Try to initiate Movie Night wish.
                TryValidateMovieNightWish(component);

                if (m_Controller.IsCharacterOnCouchFacingTV(component))
                {
                    component.LookAtTransform(m_Controller.TVController.transform);
                }
            }
        }

        // For example, the first reaction fires after a random 8 to 20 and the first bite after 2
        // to 4.
        m_ReactionTimer.Start(Random.Range(MIN_REACTION_DELAY, MAX_REACTION_DELAY));
        m_PopcornTimer.Start(Random.Range(MIN_POPCORN_DELAY, MAX_POPCORN_DELAY));
    }

    protected override void ProcessEventStopped()
    {
        // Releases the look-at and halts both timers before clearing the lists, so the next
        // initialization starts from nothing.
        for (var i = 0; i < m_Listeners.Count; i++)
        {
            CharacterComponent component = m_Listeners[i];
            if (component != null)
            {
                component.StopLookAtTransform();
            }
        }

        m_ReactionTimer.Stop();
        m_PopcornTimer.Stop();

        m_Listeners.Clear();

        m_CachedRandomCharacter.Clear();
    }

    protected override void ProcessObjectAdded(InteractiveObject objectAdded)
    {
        base.ProcessObjectAdded(objectAdded);

        CharacterComponent characterComponent = objectAdded.GetInteractiveComponent<CharacterComponent>();

        // Late joiners are added only if they are human and not already listed, which keeps the
        // list free of duplicates.
        if (characterComponent != null && !m_Listeners.Contains(characterComponent) && InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, GameEnums.eAttributes.HUMAN))
        {
            // Movie Night wish needs to be validated whenever a character is added to the session, not only when the session is initialized.
            TryValidateMovieNightWish(characterComponent);

            m_Listeners.Add(characterComponent);
        }
    }

    public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
    {
        base.ProcessObjectRemoved(objectRemoved);

        CharacterComponent characterComponent = objectRemoved.GetInteractiveComponent<CharacterComponent>();

        // A listed human who leaves is removed and stops looking at the TV.
        if (characterComponent != null && m_Listeners.Contains(characterComponent) && InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, GameEnums.eAttributes.HUMAN))
        {
            m_Listeners.Remove(characterComponent);
            characterComponent.StopLookAtTransform();
        }

        // Once no listeners remain, the session stops. The leaving character's look-at is released
        // here even if that character was never in the list.
        if (m_Listeners.Count <= 0)
        {
            if (characterComponent != null)
            {
                characterComponent.StopLookAtTransform();
            }

            StopEvent();
        }
    }

    protected override void RetrieveCharacterList()
    {
        base.RetrieveCharacterList();

        // Replaces whatever the base class gathered with a copy of the listeners. With no
        // listeners, the list is emptied instead.
        if (m_Listeners != null && m_Listeners.Count > 0)
        {
            if (m_CharactersInBEI == null)
            {
                m_CharactersInBEI = new List<CharacterComponent>();
            }

            m_CharactersInBEI.Clear();
            m_CharactersInBEI.AddRange(m_Listeners);
        }
        else if (m_CharactersInBEI != null)
        {
            m_CharactersInBEI.Clear();
        }
    }

    private void TryValidateMovieNightWish(CharacterComponent characterComponent)
    {
        characterComponent.WishReceiver.ForceValidateActivityWish(GameEnums.eActivityType.MOVIE_NIGHT);
    }

    private void DoEatPopcorn()
    {
        // A bite needs listeners, an occupied couch facing the TV, the TV on, and a selected video
        // other than NONE.
        if (m_Listeners.Count > 0 && m_Controller.IsAnyCouchFacingTV(true) && TVController.IsOn && m_Controller.TVController.CurrentVideoType != GameEnums.eVideoType.NONE)
        {
            for (var i = 0; i < m_Listeners.Count; i++)
            {
                if (m_Listeners[i] == null)
                {
                    continue;
                }

                // A candidate must sit on a couch facing the TV and hold a popcorn bucket in both
                // hands that is not empty. A bucket in the right hand only does not count here,
                // unlike in FlyPopcorn.
                if (m_Controller.IsCharacterOnCouchFacingTV(m_Listeners[i]))
                {
                    InteractiveObject objectInHand = m_Listeners[i].CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.BOTH);

                    // If the character is holding a brand new (or at least unfinished) popcorn bucket
                    if (objectInHand != null && InteractiveObjectHelper.HasAttribute(objectInHand, GameEnums.eAttributes.POPCORN_BUCKET))
                    {
                        PopcornLiquidContainerComponent popcornComponent = objectInHand.GetInteractiveComponent<PopcornLiquidContainerComponent>();
                        if (popcornComponent != null)
                        {
                            // Add to cached list as potential eaters
                            if (!popcornComponent.IsEmpty)
                            {
                                m_CachedRandomCharacter.Add(m_Listeners[i]);
                            }
                        }
                    }
                }
            }

            // Only one candidate eats per pass. Random.Range with ints excludes its upper bound,
            // so with 3 candidates the index is 0, 1 or 2.
            if (m_CachedRandomCharacter.Count > 0)
            {
                // Random eater
                int randomValue = Random.Range(0, m_CachedRandomCharacter.Count);

                m_CachedRandomCharacter[randomValue].CharacterAnimationController.LowerRightArm();
                m_CachedRandomCharacter[randomValue].CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.EAT_POPCORN);
            }
        }

        // The candidates are cleared even when the guard failed, and the timer is rearmed with a
        // new wait, so bites keep recurring until the event stops.
        m_CachedRandomCharacter.Clear();
        m_PopcornTimer.Reset();
        m_PopcornTimer.Start(Random.Range(MIN_POPCORN_DELAY, MAX_POPCORN_DELAY));
    }

    private void DoReaction()
    {
        // Uses the same guard as DoEatPopcorn, but every listener on a couch facing the TV reacts,
        // not just one.
        if (m_Listeners.Count > 0 && m_Controller.IsAnyCouchFacingTV(true) && TVController.IsOn && m_Controller.TVController.CurrentVideoType != GameEnums.eVideoType.NONE)
        {
            for (var i = 0; i < m_Listeners.Count; i++)
            {
                if (m_Listeners[i] == null)
                {
                    continue;
                }

                if (m_Controller.IsCharacterOnCouchFacingTV(m_Listeners[i]))
                {
                    // The reaction index is the video type's integer value minus one. For example,
                    // a type whose value is 2 selects index 1.
                    m_Listeners[i].CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.MOVIE_REACTION_INDEX, (int)m_Controller.TVController.CurrentVideoType - 1f);
                    m_Listeners[i].CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.MOVIE_REACTION);

                    // Only comedy and horror reactions also make popcorn fly.
                    if (m_Controller.TVController.CurrentVideoType == GameEnums.eVideoType.COMEDY || m_Controller.TVController.CurrentVideoType == GameEnums.eVideoType.HORROR)
                    {
                        FlyPopcorn(m_Listeners[i]);
                    }
                }
            }
        }

        // Rearms with a new random wait between 8 and 20, so reactions repeat until the event
        // stops.
        m_ReactionTimer.Reset();
        m_ReactionTimer.Start(Random.Range(MIN_REACTION_DELAY, MAX_REACTION_DELAY));
    }

    /// <summary>
    /// Looks for a popcorn bucket held in both hands first, then in the right hand. If that bucket
    /// is not empty, it plays the popcorn particle effect at the bucket's position.
    /// </summary>
    private void FlyPopcorn(CharacterComponent character)
    {
        InteractiveObject targetPopcornObject = null;

        // If the character is holding two hands popcorn (brand new popcorn bucket or partially depleted popcorn bucket)
        InteractiveObject twoHandsObject = character.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.BOTH);
        if (twoHandsObject != null && InteractiveObjectHelper.HasAttribute(twoHandsObject, GameEnums.eAttributes.POPCORN_BUCKET))
        {
            targetPopcornObject = twoHandsObject;
        }
        // Maybe in right hand there is a partially depleted popcorn bucket
        else
        {
            InteractiveObject rightHandObject = character.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);
            if (rightHandObject != null && InteractiveObjectHelper.HasAttribute(rightHandObject, GameEnums.eAttributes.POPCORN_BUCKET))
            {
                targetPopcornObject = rightHandObject;
            }
        }

        if (targetPopcornObject != null)
        {
            PopcornLiquidContainerComponent popcornComponent = targetPopcornObject.GetInteractiveComponent<PopcornLiquidContainerComponent>();
            if (popcornComponent != null && !popcornComponent.IsEmpty)
            {
                // Fly
                ParticleSystem particleSystem = GameServices.Instance.GameVFXService.GetVFX("GenericPopcornEffect");
                particleSystem.transform.position = targetPopcornObject.transform.position;

                particleSystem.Play();
            }
        }
    }
}
