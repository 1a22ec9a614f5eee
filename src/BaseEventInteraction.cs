/*
 * Holds the shared lifecycle for furniture events: keyed initialization parameters, a status moved
 * by StartEvent, StopEvent, PauseEvent, ResumeEvent and CancelEvent, and virtual Process hooks
 * that derived events override. Subclasses call the base TryInitializeEventInteraction to store
 * the parameters and then set m_IsInitialized themselves; StartEvent refuses to run until they do.
 * Social wishes are checked by rebuilding the character list through RetrieveCharacterList and
 * validating any wish whose target is in the same event. TryCleanUp ends an instance either with
 * Recycle, which keeps its collections for reuse, or with CleanUp, which releases them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BaseEventInteraction is a class that is to be used by the furniture event controllers to run an 
/// event involving the objects and characters placed on a piece of furniture.
/// </summary>
[Serializable]
public class BaseEventInteraction
{    
    // Hash Tables Keys.
    public const string INIT_CHARACTER_COMPONENT_KEY = "InitCharacterComponent";
    /// <summary>
    /// Keys for the parameters passed to TryInitializeEventInteraction and later looked up in
    /// m_InitializationParameters; BandMusicBEI requires the anchor list, floor surface list and
    /// FEC object keys.
    /// </summary>
    public const string INIT_CHARACTER_REACTION_DATA_KEY = "InitCharacterReactionData";
    public const string INIT_OBJECT_IN_CHARACTER_HAND_KEY = "InitObjectInCharacterHand";
    public const string INIT_CONVERSATION_CHARACTER_COMPONENTS = "InitConversationDroppedCharacterComponents";
    public const string INIT_CONVERSATION_DROPPED_CHARACTER_COMPONENT = "InitConversationDroppedCharacterComponent";
	public const string INIT_WAVING_HELLO_CHARACTER_COMPONENT = "InitWavingHelloCharacterComponent";
	public const string INIT_RECEIVING_WAVE_CHARACTER_COMPONENT = "InitReceivingWaveCharacterComponent";
    public const string INIT_FEC_SURFACE_COMPONENT_LIST_KEY = "InitSurfaceComponentList";
    public const string INIT_FEC_FLOOR_SURFACE_COMPONENT_LIST_KEY = "InitFloorSurfaceComponentList";
    public const string INIT_FEC_WALL_SURFACE_COMPONENT_LIST_KEY = "InitWallSurfaceComponentList";
    public const string INIT_FEC_TAP_COMPONENT_LIST_KEY = "InitTapComponentList";
    public const string INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY = "InitCharacterAnimationAnchorComponentList";
    public const string INIT_FEC_FURNITURE_COMPONENT_LIST_KEY = "InitFurnitureComponentList";
    public const string INIT_FEC_STACKABLE_COMPONENT_LIST_KEY = "InitStackableComponentList";
    public const string INIT_FEC_OBJECT = "InitFurnitureEventControllerObject";
    public const string INIT_FEC_POOL_RESURFACE_CONTROLLER = "InitPoolResurfaceComponent";
	public const string INIT_SOFT_DANCE_AUDIO_SOURCE_DATA = "SoftDanceAudioSourceData";

	// Subscribes.
	public Action m_OnCompleted;
    /// <summary>
    /// Raised by Recycle and, unlike m_OnCompleted, not cleared there; CleanUp clears both without
    /// raising either.
    /// </summary>
    public Action m_OnRecycled;

    // Status.
    public enum eStatus
    {
        NONE,
        STARTED,
        STOPPED,
        PAUSED,
        CANCELLED,
    }

    // ----- Protected Members -----------------------------------------------------------------------------------------------

    protected bool m_IsInitialized;
    /// <summary>
    /// Makes CleanUp run its body at most once per instance.
    /// </summary>
    protected bool m_IsCleanedUp;
    protected eStatus m_Status;
    protected int m_Priority;
    protected bool m_IsRecyclable;
    /// <summary>
    /// The capacity of 20 is only an initial size; Dictionary.Add throws on a repeated key, so
    /// duplicate keys in one initialization call end in an exception.
    /// </summary>
    protected Dictionary<string, object> m_InitializationParameters = new Dictionary<string, object>(20);
    protected List<CharacterComponent> m_CharactersInBEI = new List<CharacterComponent>();
    /// <summary>
    /// Starts true and is set false by the first StartEvent or by any StopEvent; Recycle does not
    /// reset it, so a reused instance skips the start-time wish check.
    /// </summary>
    protected bool m_CheckSocialWishOnEventStarted = true;

    // ----- Accessor Functions ------------------------------------------------------------------------------------------------

    public int Priority 
    { 
        get { return m_Priority; } 
        set { m_Priority = value; } 
    }

    public bool IsRecyclable
    {
        get { return m_IsRecyclable; }
        set { m_IsRecyclable = value; }
    }

    public eStatus Status { get { return m_Status; } }

    public virtual List<CharacterComponent> CharactersInBEI { get { return m_CharactersInBEI; } }

    // ----- Public Functions --------------------------------------------------------------------------------------------------
    
    public virtual void CleanUp()
    {
        // Unlike Recycle, this nulls the dictionary and list rather than clearing them, and
        // ProcessEventCleanUp runs last so subclasses release their own data after the base state.
        if (m_IsCleanedUp == false)
        {
            m_IsCleanedUp = true;
            m_OnCompleted = null;
            m_OnRecycled = null;

            if (m_InitializationParameters != null)
            {
                m_InitializationParameters.Clear();
                m_InitializationParameters = null;
            }

            if (m_CharactersInBEI != null)
            {
                m_CharactersInBEI.Clear();
                m_CharactersInBEI = null;
            }

            ProcessEventCleanUp();
        }
    }

    public virtual void Recycle()
    {
        // Reset callbacks and flags.
        m_OnCompleted = null;
        if (m_InitializationParameters != null)
        {
            m_InitializationParameters.Clear();
        }
        // Clearing the flag lets TryInitializeEventInteraction accept new parameters; the status
        // is left as it was.
        m_IsInitialized = false;
        if (m_OnRecycled != null)
        {
            m_OnRecycled();
        }

        if (m_CharactersInBEI != null)
        {
            m_CharactersInBEI.Clear();
        }
    }

    public void TryCleanUp()
    {
        // The choice depends only on IsRecyclable, which the owner sets through the property.
        if(IsRecyclable)
        {
            Recycle();
        }
        else
        {
            CleanUp();
        }
    }

    public virtual bool TryInitializeEventInteraction(params KeyValuePair<string, object>[] parameters)
    {
        // A second call on an initialized instance fails without touching the stored parameters.
        if (m_IsInitialized)
        {
            return false;
        }

        // Save local members.
        m_InitializationParameters.Clear();
        for (int i = 0; i < parameters.Length; ++i)
        {
            m_InitializationParameters.Add(parameters[i].Key, parameters[i].Value);
        }

        // The status becomes STOPPED while m_IsInitialized stays false; derived classes decide
        // when initialization is complete.
        m_Status = eStatus.STOPPED;
        return true;
    }

    public void StartEvent()
    {
        if (!m_IsInitialized)
        {
            Debug.LogErrorFormat("[Event Interaction] BEI of type {0} failed to start because it was not initialized.", this.GetType().ToString());
            return;
        }
        
        m_Status = eStatus.STARTED;
        ProcessEventStarted();

        // The wish check runs only on the first start, and only if no StopEvent came before it.
        if (m_CheckSocialWishOnEventStarted)
        {
            TryValidateSocialWishes();
            m_CheckSocialWishOnEventStarted = false;
        }
    }

    public void StopEvent()
    {
        // Unlike StartEvent this only logs, so the status change, the stop hook and m_OnCompleted
        // still run.
        if (!m_IsInitialized)
        {
            Debug.LogErrorFormat("[Event Interaction] BEI of type {0} failed to stop because it was not initialized.", this.GetType().ToString());
        }

        m_Status = eStatus.STOPPED;
        ProcessEventStopped();

        if (m_OnCompleted != null)
        {
            m_OnCompleted();
        }

        m_CheckSocialWishOnEventStarted = false;
    }

    /// <summary>
    /// Pause, resume and cancel only change the status; none of them calls a hook.
    /// </summary>
    public virtual void PauseEvent()
    {
        m_Status = eStatus.PAUSED;
    }

    public virtual void ResumeEvent()
    {
        m_Status = eStatus.STARTED;
    }

    public virtual void CancelEvent()
    {
        m_Status = eStatus.CANCELLED;
    }

    public virtual void UpdateEvent()
    {

    }

    public void OnObjectAdded(InteractiveObject objectAdded)
    {
        ProcessObjectAdded(objectAdded);

        // Wishes are rechecked only when the added object is a character, and only after the
        // subclass hook has updated its own list.
        if (objectAdded.GetInteractiveComponent<CharacterComponent>() != null)
        {
            TryValidateSocialWishes();
        }
    }

    public virtual void ProcessObjectRemoved(InteractiveObject objectRemoved)
    {
        
    }

    public virtual void ProcessObjectTapped(InteractiveObject objectTapped)
    {
    }

    public virtual void ProcessCharacterWishCompleted(InteractiveObject characterObject)
    {
    }

    public virtual void ProcessObjectInHandsAdded(string handModifiedKey, InteractiveObject characterObject, InteractiveObject objectAdded)
    {
    }

    public virtual void ProcessObjectInHandsRemoved(string handModifiedKey, InteractiveObject characterObject)
    {
    }

    public virtual void ProcessObjectAddedToStack(InteractiveObject objectAdded)
    {
    }

    public virtual void ProcessObjectRemovedFromStack(InteractiveObject objectRemoved)
    {
    }

    public virtual void ProcessSpecialParameters(Dictionary<string, object> parameters)
    {
    }

    public virtual void DrawGizmos()
    {
    }

    public virtual void ProcessCharacterOutOfTray(InteractiveObject characterObject)
    {
    }

	// ----- Protected Functions -----------------------------------------------------------------------------------------------

    protected virtual void ProcessEventStarted()
    {

    }

    protected virtual void ProcessEventStopped()
    {

    }

	protected virtual void ProcessEventCleanUp()
	{

	}

	protected virtual void ProcessObjectAdded(InteractiveObject objectAdded)
	{

	}

    /// <summary>
    /// Example: if A wishes for the name that B's CachedName holds and B is also listed, A's wish
    /// is validated with B; the inner loop stops at the first name match, and a wisher without a
    /// match is left unchanged.
    /// </summary>
    protected void TryValidateSocialWishes()
    {
        if (m_CharactersInBEI != null)
        {
            m_CharactersInBEI.Clear();
        }

        RetrieveCharacterList();
        if (m_CharactersInBEI != null)
        {
            // Iterate on all characters in the event.
            // In case any has a social wish, iterate again on the list and validate its wish, in case the wished character is in 
            // the event too.
            for (int i = 0; i < m_CharactersInBEI.Count; ++i)
            {
                CharacterComponent character = m_CharactersInBEI[i];
                if (IsValidCharacterComponent(character))
                {
                    // Characters passing IsValidCharacterComponent have an active SocialWish, so
                    // every link in this chain is present.
                    string wishedCharacter = character.WishReceiver.WishBubble.Wish.WishedForObject;
                    for (int j = 0; j < m_CharactersInBEI.Count; ++j)
                    {
                        CharacterComponent eventCharacter = m_CharactersInBEI[j];
                        if (eventCharacter == null)
                        {
                            continue;
                        }

                        InteractiveObject characterInteractiveObject = eventCharacter.InteractiveObject;
                        if (characterInteractiveObject == null)
                        {
                            continue;
                        }

                        bool isValid = characterInteractiveObject != null && 
                                        characterInteractiveObject.CachedName.Equals(wishedCharacter);
                        if (isValid)
                        {
                            character.WishReceiver.ValidateWish(characterInteractiveObject);
                            break;
                        }
                    }
                }
            }
        }
    }
    
    protected bool IsValidCharacterComponent(CharacterComponent character)
    {
        // The whole chain from receiver to wish must be present and the wish must be a SocialWish;
        // any missing link gives false.
        bool isValid = character != null;
        if (isValid)
        {
            isValid = character.WishReceiver != null
                    && character.WishReceiver.HasActiveWish
                    && character.WishReceiver.WishBubble != null
                    && character.WishReceiver.WishBubble.Wish != null
                    && character.WishReceiver.WishBubble.Wish is SocialWish;
        }
        return isValid;
    }

    /// <summary>
    /// The default adds nothing, so an event that does not override this never validates wishes.
    /// </summary>
    protected virtual void RetrieveCharacterList()
    {
        
    }

}
