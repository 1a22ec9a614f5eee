/*
 * Extends the base notifier with a shared set of notification key strings and two dispatch routes.
 * NotifyFurnitureEventController triggers the registered callbacks when any exist, and
 * NotifyEventService fires the main callback. A subclass's Notify picks the order;
 * AnimationAnchorComponentNotifier tries the registered callbacks first and falls back to the main
 * callback only when none are registered. The main callback trigger is guarded, so with no main
 * callback assigned nothing is passed on to the base implementation.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Base component notifier that can ping EventService and furniture controllers about special notifications.
/// </summary>
[Serializable]
public class BaseBDHComponentNotifier : BaseComponentNotifier
{
    #region CONSTANTS
    //notify constants
    public const string NOTIFY_COMMON_OBJECT_ADDED = "CommonObjectAdded";
    public const string NOTIFY_COMMON_OBJECT_REMOVED = "CommonObjectRemoved";
    public const string NOTIFY_COMMON_OBJECT_TAPPED = "CommonObjectTapped";
    public const string NOTIFY_CHARACTER_OUT_OF_TRAY = "CharacterOutOfTray";

    /// <summary>
    /// Each constant is the text of a notification name or parameter key. Changing a value changes
    /// what every user of the constant sends or matches, so the values act as a shared contract.
    /// </summary>
    public const string NOTIFY_OBJECT_STACKED = "ObjectStacked";
    public const string NOTIFY_OBJECT_UNSTACKED = "ObjectUnstacked";

    public const string NOTIFY_CHARACTER_REACTION_DATA = "CharacterReactionData";

    public const string NOTIFY_TRANSFORMATION_NOTIFIER_NAME = "TransformationNotifierName";
    public const string NOTIFY_TRANSFORMATION_ACTION_TYPE = "TransformationActionType";
    public const string NOTIFY_TRANSFORMATION_OTHER_TRANSFORMATION_COMPONENT = "TransformationOtherTransformationComponent";
    public const string NOTIFY_TRANSFORMATION_CREATED_OBJECT_NAME = "TransformationCreatedObjectName";
    public const string NOTIFY_TRANSFORMATION_CREATED_OBJECT = "TransformationCreatedObject";

    public const string NOTIFY_CHARACTER_HANDS_LEFT_ADDED = "CharacterHandsLeftAdded";
    public const string NOTIFY_CHARACTER_HANDS_RIGHT_ADDED = "CharacterHandsRightAdded";
    public const string NOTIFY_CHARACTER_HANDS_BOTH_ADDED = "CharacterHandsBothAdded";
    public const string NOTIFY_CHARACTER_HANDS_LEFT_REMOVED = "CharacterHandsLeftRemoved";
    public const string NOTIFY_CHARACTER_HANDS_RIGHT_REMOVED = "CharacterHandsRightRemoved";
    public const string NOTIFY_CHARACTER_HANDS_BOTH_REMOVED = "CharacterHandsBothRemoved";
    public const string NOTIFY_CHARACTER_HANDS_CHARACTER_OBJECT = "CharacterHandsCharacterObject";
    public const string NOTIFY_CHARACTER_COMPONENT = "CharacterComponent";

    public const string NOTIFY_CHARACTER_WISH_COMPLETED = "CharacterWishCompleted";

    public const string NOTIFY_FURNITURE_SWAP_OLD_COMPONENT = "FurnitureSwapOldComponent";
    public const string NOTIFY_FURNITURE_SWAP_NEW_COMPONENT = "FurnitureSwapNewComponent";

    public const string NOTIFY_SOFT_DANCE_MUSIC_STARTED = "SoftDanceMusicStarted";
    public const string NOTIFY_SOFT_DANCE_MUSIC_STOPPED = "SoftDanceMusicStopped";
    public const string NOTIFY_SOFT_DANCE_MUSIC_SOURCE_DATA = "SoftDanceMusicSourceData";

    public const string NOTIFY_CHARACTER_ADDED_JUST_OUT_OF_THE_TRAY = "CharacterAddedJustOutOfTheTray";

    public const string NOTIFY_PAINTABLE_DROPPED = "PaintablePainterComponentDropped";
    #endregion

    #region VARIABLES
    #region MANAGER REFERENCES
    protected BaseFurnitureEventController m_FurnitureEventController;
    #endregion
    #endregion

    #region CONSTRUCTORS
    /// <summary>
    /// Passes the owner and the optional callback straight to the base; no extra state is set up
    /// here.
    /// </summary>
    public BaseBDHComponentNotifier(BaseInteractiveComponent owner, Action<BaseComponentNotifier, Dictionary<string, object>> onNotify = null)
        : base(owner, onNotify) { }
    #endregion

    #region NOTIFY METHODS
    /// <summary>
    /// Pings the event service with notifications being sent.
    /// </summary>
    protected void NotifyEventService()
    {
        //ping events only if not handled by meta control
        TriggerMainNotifyCallback();
    }

    /// <summary>
    /// Notifies furniture event controllers.
    /// </summary>
    /// <returns>True if notify callback is being handled by the furniture event controller.</returns>
    protected virtual bool NotifyFurnitureEventController()
    {
        // The registered-callback list decides the route. Any entry means those callbacks handle
        // the notification, and true tells the caller to stop. An empty list returns false so the
        // caller can fall back to the main callback. Example: with one registered callback,
        // AnimationAnchorComponentNotifier returns early and never calls NotifyEventService.
        if (m_RegisteredCallbacks.Count > 0)
        {
            TriggerRegisteredNotifyCallbacks();
            return true;
        }
        return false;
    }
    #endregion

    #region OVERRIDEN METHODS
    protected override void TriggerMainNotifyCallback()
    {
        // With no main callback assigned, the method returns before the base trigger runs, so
        // notifying without a listener ends here.
        if (m_MainNotifyCallback == null)
        {
            return;
        }
        
        base.TriggerMainNotifyCallback();
    }
    #endregion

    #region DEBUG METHODS
    /// <summary>
    /// Virtual so a subclass can return its own text; the base returns an empty string.
    /// </summary>
    public virtual string PrintDebugMessage()
    {
        string message = string.Empty;
        return message;
    }
    #endregion
}
