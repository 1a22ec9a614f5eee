/*
 * Watches character animation anchors and plays a timed reaction on a character that arrives at
 * one. When a character is added to an anchor while none of this controller's event interactions
 * is running, a confusion reaction starts after a one-second delay. A two-second timer then clears
 * the character's wish display. Initialize must run first: it finds the resurface controller and
 * water handler in the room with id RoomRoofTerrace and wires both timers' callbacks. Update
 * advances both timers each frame, and OnDestroy stops them and drops the callbacks and the
 * tracked character.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasePoolBasedFurnitureEventController : BaseFurnitureEventController
{
    protected const float CONFUSION_REACTION_DELAY_TIME = 1.0f;
    protected const float REACTION_DURATION = 2.0f;

    [Header("Pool Slide BEI - Components")]
    [SerializeField]
    protected Transform m_CharacterAnimationContainer = null;
    [SerializeField]
    protected Transform m_CharacterAnimationTransform = null;
    [SerializeField]
    protected Transform m_CharacterAnimationTransformInitialAnchor = null;
    [SerializeField]
    protected List<Transform> m_AnimationWaypoints = new List<Transform>();

    protected PoolResurfaceController m_PoolResurfaceController = null;
    protected WaterHandler m_WaterHandler = null;
    /// <summary>
    /// This is the character the pending timers act on. It is set when a character is added to an
    /// anchor, and it is cleared on removal or when the reaction timer finishes.
    /// </summary>
    protected CharacterComponent m_ReactingCharacterComponent = null;
    /// <summary>
    /// This is the first stage of the reaction. When it finishes, it plays the confusion reaction
    /// and starts m_ReactionTimer.
    /// </summary>
    protected Timer m_ConfusionReactionDelayTimer = new Timer(CONFUSION_REACTION_DELAY_TIME, false);
    protected Timer m_ReactionTimer = new Timer(REACTION_DURATION, false);

    public PoolResurfaceController PoolResurfaceController
    {
        get
        {
            return m_PoolResurfaceController;
        }
    }

    public WaterHandler WaterHandler
    {
        get
        {
            return m_WaterHandler;
        }
    }

    protected void Update()
    {
        m_ConfusionReactionDelayTimer.Update();
        m_ReactionTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_ConfusionReactionDelayTimer.Stop();
        m_ConfusionReactionDelayTimer.m_OnDone = null;

        m_ReactionTimer.Stop();
        m_ReactionTimer.m_OnDone = null;
        m_ReactingCharacterComponent = null;
    }

    public override void Initialize(SaveLoadHandler handler)
    {
        base.Initialize(handler);
        // Fetch the roof controller // 
        Room a_Room = GameServices.Instance.HouseService.GetRoomById("RoomRoofTerrace");
        // If the room is missing, the resurface controller and water handler stay null. Their
        // properties then return null.
        if (a_Room != null)
        {
            m_PoolResurfaceController = a_Room.GetRoomStaticObject<PoolResurfaceController>("PoolResurfaceController");
            m_PoolResurfaceController.AddAssociatedFEC(this);
            m_WaterHandler = a_Room.GetRoomStaticObject<WaterHandler>("WaterHandler");
        }
        else
        {
            Debug.LogError("[Base Pool Activity FEC] Cannot find pool resurface controller, initialization failed.");
        }
        // The timers are wired even when the room lookup fails. This lets the anchor reactions
        // work without the room objects.
        m_ConfusionReactionDelayTimer.IsHandlingPauseManager = true;
        m_ConfusionReactionDelayTimer.m_OnDone = OnConfusionReactionDelayTimerDone;
        m_ReactionTimer.IsHandlingPauseManager = true;
        m_ReactionTimer.m_OnDone = OnReactionTimerDone;
    }

    /// <summary>
    /// Mehtod used to process notification // 
    /// </summary>
    /// <param name="baseComponentNotifier"></param>
    /// <param name="parameters"></param>
    public override void ProcessNotification(BaseComponentNotifier baseComponentNotifier, Dictionary<string, object> parameters)
    {
        base.ProcessNotification(baseComponentNotifier, parameters);
        CharacterAnimationAnchorComponent a_AnimationAnchorComponent = baseComponentNotifier.Owner as CharacterAnimationAnchorComponent;
        // Only notifications sent by an animation anchor are handled here. All other notifications
        // get only the base handling.
        if (a_AnimationAnchorComponent != null)
        {
            // CommonObject removed // 
            if (parameters.ContainsKey("CommonObjectRemoved"))
            {
                InteractiveObject a_ObjectRemoved = parameters["CommonObjectRemoved"] as InteractiveObject;
                if (a_ObjectRemoved != null)
                {
                    CharacterComponent a_CharacterComponent = a_ObjectRemoved.GetInteractiveComponent<CharacterComponent>();
                    // Both timers are stopped before the reaction is cleared. Without this, a
                    // pending delay or reaction timer could fire later for a character that has
                    // already left the anchor.
                    m_ConfusionReactionDelayTimer.Stop();
                    m_ReactionTimer.Stop();
                    StopReactionsOnCharacter(a_CharacterComponent);
                    m_ReactingCharacterComponent = null;
                }
            }
            // CommonObject added //
            else if (parameters.ContainsKey("CommonObjectAdded"))
            {
                // An anchor filled while any interaction has status STARTED does not trigger
                // confusion. This keeps a running interaction from also playing the confusion
                // reaction.
                BaseEventInteraction a_Interaction = m_BaseEventInteractionList.Find((BaseEventInteraction bei) =>
                    { return (bei.Status == BaseEventInteraction.eStatus.STARTED); });
                if (a_Interaction == null && a_AnimationAnchorComponent.Character != null)
                {
                    CharacterComponent a_CharacterComponent = a_AnimationAnchorComponent.Character.GetInteractiveComponent<CharacterComponent>();
                    PoolSlideFurnitureEventController a_Controller = this as PoolSlideFurnitureEventController;
                    if (a_CharacterComponent is AnimalCharacterComponent && a_Controller != null)
                    {
                        m_AnimationWaypoints = a_Controller.AnimalAnimationWaypoints;
                    }
                    m_ReactingCharacterComponent = a_CharacterComponent;
                    // Restart is used instead of Start so that a second arrival during the delay
                    // resets the full one-second wait. The newest character replaces the previous
                    // one.
                    m_ConfusionReactionDelayTimer.Restart();
                }
            }
        }
    }

    /// <summary>
    /// Method used to call when timer for confustion reaction delay time completes // 
    /// </summary>
    protected void OnConfusionReactionDelayTimerDone()
    {
        // The reaction is skipped if a removal cleared the character during the delay. In that
        // case the reaction timer is not started either.
        if (m_ReactingCharacterComponent != null)
        {
            StartReactionSequence(m_ReactingCharacterComponent, GameEnums.eCharacterReactionType.CONFUSION);
            // Starting this timer chains the second stage. About two seconds later,
            // OnReactionTimerDone clears the reaction.
            m_ReactionTimer.Start();
        }
    }

    /// <summary>
    /// Mehtod used to call when timer for reaction is done // 
    /// </summary>
    protected void OnReactionTimerDone()
    {
        if (m_ReactingCharacterComponent != null)
        {
            StopReactionsOnCharacter(m_ReactingCharacterComponent);
        }
        // The character is cleared even when it was already null. This makes the next arrival
        // start from an empty state.
        m_ReactingCharacterComponent = null;
    }

    /// <summary>
    /// Mehtod used to start reaction sequences //
    /// </summary>
    /// <param name="characterComponent"></param>
    /// <param name="reactionType"></param>
    protected void StartReactionSequence(CharacterComponent characterComponent, GameEnums.eCharacterReactionType reactionType)
    {
        // The reaction icon is shown only if the normal-reaction display can be cleared first. The
        // animation below plays in either case.
        if (characterComponent.CanClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.NORMAL_REACTION))
        {
            characterComponent.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.NORMAL_REACTION);
            characterComponent.CharacterReactionIconHandler.StartReactionSequence(reactionType, false);
        }
        // Play animation for the reaction // 
        float a_Value = CharacterAnimationController.CHARACTER_REACTION_TO_BLEND_TREE_VALUE_DICTIONARY[reactionType];
        characterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.REACTION_INDEX, a_Value);
        characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.REACTION, true);
    }

    /// <summary>
    /// Method used to call when reaction is to be stopped // 
    /// </summary>
    protected void StopReactionsOnCharacter(CharacterComponent characterComponent)
    {
        // Ending a reaction here only clears the character's wish heads-up display. It does not
        // reset the animator float or trigger that StartReactionSequence set.
        characterComponent.ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);
    }
}
