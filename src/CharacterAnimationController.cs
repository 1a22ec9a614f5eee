/*
 * Drives a character's two Unity Animators, one for the body and one for the head, and keeps them
 * in step by sending the same states, triggers and parameters to both through name-hash maps built
 * in Init. Idle behaviour keeps itself going: callbacks such as OnIdleAnimationDone pick the next
 * idle from shuffle bags and insert a special idle after a random run of normal ones. Holding
 * objects, sitting and pool poses are layered on top by DOTween tweens. Each tween moves a stored
 * current value toward a target, and its update callback writes that value to an Animator layer
 * weight or float. Init must run before any play or set call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using DG.Tweening;

using TelraTia.Extensions;

using static GameEnums;

/// <summary>
/// Also implements IPausable: OnPause and OnResume freeze and restore both animators through their
/// speed. The PausableComponent made in Awake is what gets unregistered from PauseManager in
/// OnDestroy.
/// </summary>
public class CharacterAnimationController : MonoBehaviour, IPausable
{
    /// <summary>
    /// Each reaction gets its own whole-number position, from 0 for JOY to 9 for THUMBS_UP, on a
    /// blend tree parameter. A reaction clip placed at each threshold is then selected exactly when
    /// the parameter is set to that value. It is static and public, so a lookup needs no controller
    /// instance.
    /// </summary>
    public static readonly Dictionary<eCharacterReactionType, float> CHARACTER_REACTION_TO_BLEND_TREE_VALUE_DICTIONARY = new Dictionary<eCharacterReactionType, float>()
    {
        { eCharacterReactionType.JOY, 0f },
        { eCharacterReactionType.LOVE, 1f },
        { eCharacterReactionType.LAUGHTER, 2f },
        { eCharacterReactionType.FRUSTRATION, 3f },
        { eCharacterReactionType.SURPRISE, 4f },
        { eCharacterReactionType.EXCITEMENT, 5f },
        { eCharacterReactionType.PANIC, 6f },
        { eCharacterReactionType.CONFUSION, 7f },
        { eCharacterReactionType.DISGUST, 8f },
        { eCharacterReactionType.THUMBS_UP, 9f },
    };

    public const int CELL_PHONE_IDLE_ANIM_INDEX = 4;

    /// <summary>
    /// Filled in the static constructor. The key is the character's current need, and each entry
    /// turns the current Wish into a trigger. Needs with no entry make GetWishAnimationTrigger fall
    /// back to THINK_WISH.
    /// </summary>
    protected static readonly Dictionary<eCharacterNeedsType, Func<Wish, eCharacterAnimationTriggers>> WISH_ANIMATION_TO_CHARACTER_NEEDS_DICTIONARY;

    /// <summary>
    /// Filled with four triggers in the static constructor. OnNewCustomizationAdded picks one
    /// uniformly at random for hair, hat and glasses changes.
    /// </summary>
    protected static readonly List<eCharacterAnimationTriggers> HEAD_REACTION_LIST;

    protected const int MAX_HAIR_REACTION = 6;

    /// <summary>
    /// Activity-name string that GetRelaxationAnimation refuses even when it passes the
    /// eActivityType name check, so such wishes get THINK_WISH.
    /// </summary>
    protected const string ANY_BOOK_CHECK_HACK = "AnyBook";

    /// <summary>
    /// Playing this state is the one case where the PlayAnimation overloads keep the idle-behaviour
    /// flag and the IDLE_ANIMATION_INDEX already set. Its hash is cached in Init as
    /// m_IdleAnimationStateId for the int overload.
    /// </summary>
    protected const eCharacterAnimation IDLE_ANIMATION_STATE = eCharacterAnimation.IDLE;

    /// <summary>
    /// Bag ids are looked up with the dictionary indexer, so the serialized bag list must contain a
    /// bag whose Id equals each string used, or the lookup throws KeyNotFoundException.
    /// </summary>
    protected const string NORMAL_IDLE_SHUFFLE_BAG_ID = "NormalIdleShuffleBag";

    protected const string SPECIAL_IDLE_SHUFFLE_BAG_ID = "SpecialIdleShuffleBag";

    protected const string MIRROR_IDLE_SHUFFLE_BAG_ID = "MirrorSpecialIdleShuffleBag";

    /// <summary>
    /// Body-animator layer indices used by the tween update callbacks in SetLayerWeight; they must
    /// match the layer order in the body controller. Layer 0, the base layer, is the one read by
    /// IsAnimPlaying, CurrentState and CurrentStateTime.
    /// </summary>
    protected const int LEGS_BEND_LAYER = 1;

    protected const int RIGHT_ARM_LAYER = 2;

    protected const int LEFT_ARM_LAYER = 3;

    protected const int TWO_HANDS_OPENING_LAYER = 4;

    protected const int RIGHT_HAND_ROTATION_LAYER = 5;

    protected const int LEFT_HAND_ROTATION_LAYER = 6;

    protected const int RIGHT_FINGERS_GRASP_LAYER = 7;

    protected const int LEFT_FINGERS_GRASP_LAYER = 8;

    protected const int SPECIAL_HOLD_OBJECT_LAYER = 9;

    protected const int POOL_IDLE_LAYER = 10;

    /// <summary>
    /// Seconds for every layer-weight and float tween in this class, and for the return leg of the
    /// stand-up height assist.
    /// </summary>
    protected const float ANIMATION_BLEND_DURATION = 0.25f;

    /// <summary>
    /// Target values for RAISE_ARM_ANIMATION_INDEX, tweened by RaiseRightArm and RaiseLeftArm
    /// depending on whether eating is being previewed.
    /// </summary>
    protected const float RAISED_ARM_NORMAL_ANIM_INDEX = 0f;

    protected const float RAISED_ARM_EAT_PREVIEW_INDEX = 1f;

    /// <summary>
    /// Head-only values written by SetCharacterHeadEatPreviewAnimation: previewing sets head
    /// IDLE_ANIMATION_INDEX to 9 and SIT_TYPE_INDEX to 10, and ending a preview puts them back to
    /// 0. PlayRandomSpecialIdleAnimation also reads them to decide whether the face is in preview.
    /// </summary>
    protected const float FACE_STAND_NORMAL_ANIM_INDEX = 0f;

    protected const float FACE_STAND_EAT_PREVIEW_ANIM_INDEX = 9f;

    protected const float FACE_SIT_NORMAL_ANIM_INDEX = 0f;

    protected const float FACE_SIT_EAT_PREVIEW_ANIM_INDEX = 10f;

    /// <summary>
    /// Invoked by OnIdleAnimationStart only when idle behaviour begins, not on every idle loop. It
    /// is public and plain, so assignment replaces all subscribers.
    /// </summary>
    public    Action                                m_OnIdleBehaviourStart;

    /// <summary>
    /// Invoked by ShowCellPhone and HideCellPhone; HideCellPhone runs at the start of every
    /// PlayTrigger call, so any trigger hides the phone.
    /// </summary>
    public    Action                                m_ShowCellPhoneAction;

    public    Action                                m_HideCellPhoneAction;

    /// <summary>
    /// Store-scene completion hooks fired by OnStoreIdleDone, OnStoreWaveDone and
    /// OnStoreBuyReactionDone; all three are set to null in OnDestroy.
    /// </summary>
    public    Action                                m_OnStoreIdleAnimDone;

    public    Action                                m_OnStoreWaveAnimDone;

    public    Action                                m_OnStoreBuyReactionAnimDone;

    /// <summary>
    /// Body and head run separate controllers that receive mirrored states and parameters.
    /// LateUpdate pins the head animator's object at its parent's origin each frame.
    /// </summary>
    [SerializeField][Header("Character Animation Controller - Components")]
    protected Animator                              m_BodyAnimator                  = null;

    [SerializeField]
    protected Animator                              m_HeadAnimator                  = null;

    /// <summary>
    /// Look-at calls are forwarded only when this is assigned, so a character without IK ignores
    /// them silently.
    /// </summary>
    [SerializeField]
    protected CharacterIKAnimator                   m_CharacterIKAnimator           = null;

    /// <summary>
    /// Initialised in Init and receives the drag begin, move and end calls unchanged.
    /// </summary>
    [SerializeField]
    protected CharacterDragController               m_CharacterDragController       = null;

    [SerializeField]
    protected Transform                             m_PelvisTransformForSeamlessAssist         = null;
    /// <summary>
    /// Its local Y is the height the body animator transform first moves to when StandUp runs the
    /// seamless assist; leaving it unassigned skips the assist.
    /// </summary>
    [SerializeField]
    protected Transform                             m_PelvisWhenSitTransformForSeamlessAssist  = null;

    /// <summary>
    /// Indexed by Id into m_CharacterAnimShuffleIntBagDictionary during Init; two bags with the
    /// same Id make that Add throw.
    /// </summary>
    [SerializeField]
    protected List<CharacterAnimShuffleIntBag>      m_CharacterAnimShuffleIntBags   = new List<CharacterAnimShuffleIntBag>();

    /// <summary>
    /// Optional. When present, it is told of every idle or sit index change through
    /// ProcessAnimatorUpdated, with -1 passed in whichever argument is not being updated.
    /// </summary>
    [SerializeField]
    protected AnimationControllerTalkingHelper      m_AnimationControllerTalkingHelper  = null;

    // Specific void for barber script
    protected Action<string>                        m_OnPlayParticleAction;

    /// <summary>
    /// Raised by TriggerCustomAnimationAction with a name string. Subscription goes through the
    /// event below, which prevents duplicate handlers.
    /// </summary>
    protected Action<string>                        m_OnTriggerCustomAnimationAction;

    /// <summary>
    /// When subscribed, these replace the final IDLE Play in PlayRandomIdleAnimation. The special
    /// override also replaces the choice of special index.
    /// </summary>
    protected Action                                m_OnPlaySpecialIdleAnimationOverride;

    protected Action                                m_OnPlayNormalIdleAnimationOverride;

    /// <summary>
    /// Read by PlayRandomSpecialIdleAnimation to exclude special idles that need a hand already
    /// holding something.
    /// </summary>
    protected CharacterHandsManager                 m_CharacterHandsManager;

    protected CharacterComponent                    m_CharacterComponent;

    /// <summary>
    /// Hash of the last trigger set on each animator, or int.MaxValue before any trigger.
    /// ResetLastBodyTrigger and ResetLastHeadTrigger reset it before a new one is set, so a trigger
    /// never consumed cannot fire a later transition.
    /// </summary>
    protected int                                   m_LastBodyTriggerCalled         = int.MaxValue;

    protected int                                   m_LastHeadTriggerCalled         = int.MaxValue;

    /// <summary>
    /// Live layer weights, changed only by tweens and pushed to the body animator by the matching
    /// On...LayerWeightUpdate callback.
    /// </summary>
    protected float                                 m_CurrentLegsBendLayerWeight;

    protected float                                 m_CurrentRightArmLayerWeight;

    protected float                                 m_CurrentLeftArmLayerWeight;

    protected float                                 m_CurrentTwoHandsArmsLayerWeight;

    protected float                                 m_CurrentRightHandLayerWeight;

    protected float                                 m_CurrentLeftHandLayerWeight;

    protected float                                 m_CurrentRightFingersLayerWeight;

    protected float                                 m_CurrentLeftFingersLayerWeight;

    protected float                                 m_CurrentSpecialHoldObjectLayerWeight;

    protected float                                 m_CurrentPoolIdleLayerWeight;

    /// <summary>
    /// Target each tween is heading to. Raise and lower methods compare against it so a call
    /// repeating the current direction does not restart a running tween.
    /// </summary>
    protected float                                 m_LegsBendTarget;

    protected float                                 m_RightArmTarget;

    protected float                                 m_LeftArmTarget;

    protected float                                 m_TwoHandsArmsTarget;

    protected float                                 m_TwoHandsArmsOpeningTarget;

    protected float                                 m_RightHandTarget;

    protected float                                 m_LeftHandTarget;

    protected float                                 m_RightFingersTarget;

    protected float                                 m_LeftFingersTarget;

    protected float                                 m_SpecialHoldObjectTarget;

    protected float                                 m_PoolIdleLayerWeightTarget;

    /// <summary>
    /// Live values of the float parameters that are tweened, written by the On...ValueUpdate
    /// callbacks through SetBodyAnimatorFloat.
    /// </summary>
    protected float                                 m_CurrentLegsBendValue;

    protected float                                 m_CurrentRightArmValue;

    protected float                                 m_CurrentLeftArmValue;

    protected float                                 m_CurrentTwoHandsArmValue;

    protected float                                 m_CurrentTwoHandsArmOpeningValue;

    protected float                                 m_CurrentRightHandValue;

    protected float                                 m_CurrentLeftHandValue;

    protected float                                 m_CurrentRightFingersValue;

    protected float                                 m_CurrentLeftFingersValue;

    protected float                                 m_CurrentSpecialHoldObjectValue;

    /// <summary>
    /// Tweened toward 0 or 1 by the raise-arm methods, one value shared by both arms.
    /// </summary>
    protected float                                 m_CurrentRaisedArmAnimationIndexValue;

    /// <summary>
    /// Set by Sit and the public property. IsCurrentSitAnimationTypeAcceptToLookAt compares it with
    /// the allowed list.
    /// </summary>
    protected eCharacterSitIdleAnimationType        m_CurrentSitAnimationIndex;

    /// <summary>
    /// Set in OnIdleAnimationStart and cleared when a non-idle animation or trigger plays. This is
    /// what limits m_OnIdleBehaviourStart to one call per idle stretch.
    /// </summary>
    protected bool                                  m_IsInIdleBehaviour;

    /// <summary>
    /// Animator.StringToHash of the IDLE state name, computed in Init and compared in the int
    /// PlayAnimation overload.
    /// </summary>
    protected int                                   m_IdleAnimationStateId;

    /// <summary>
    /// Set by every Play call on that animator and cleared in LateUpdate. While either flag is set
    /// this frame, TryConvertTriggerToFunction declines and the real trigger is used.
    /// </summary>
    protected bool                                  m_HasPlayAnimationCalledOnBodyThisFrame;

    protected bool                                  m_HasPlayAnimationCalledOnHeadThisFrame;

    /// <summary>
    /// One tweener per animated value is kept so a new tween can Kill the old one first; two live
    /// tweens on one field would both write it each frame. OnDestroy kills them all.
    /// </summary>
    protected Tweener                               m_LegsBendLayerWeightTweener;

    protected Tweener                               m_RightArmLayerWeightTweener;

    protected Tweener                               m_LeftArmLayerWeightTweener;

    protected Tweener                               m_TwoHandsArmsLayerWeightTweener;

    protected Tweener                               m_RightHandLayerWeightTweener;

    protected Tweener                               m_LeftHandLayerWeightTweener;

    protected Tweener                               m_RightFingersLayerWeightTweener;

    protected Tweener                               m_LeftFingersLayerWeightTweener;

    protected Tweener                               m_SpecialHoldObjectLayerWeightTweener;

    protected Tweener                               m_PoolIdleLayerWeightTweener;

    protected Tweener                               m_LegsBendFloatTweener;

    protected Tweener                               m_RightArmFloatTweener;

    protected Tweener                               m_LeftArmFloatTweener;

    protected Tweener                               m_TwoHandsArmFloatTweener;

    protected Tweener                               m_TwoHandsArmOpeningFloatTweener;

    protected Tweener                               m_RightHandFloatTweener;

    protected Tweener                               m_LeftHandFloatTweener;

    protected Tweener                               m_RightFingersFloatTweener;

    protected Tweener                               m_LeftFingersFloatTweener;

    protected Tweener                               m_SpecialHoldObjectFloatTweener;

    /// <summary>
    /// Shared by RaiseRightArm and RaiseLeftArm, so raising one arm replaces any index tween
    /// started for the other.
    /// </summary>
    protected Tweener                               m_RaisedArmAnimationIndexTweener;

    /// <summary>
    /// Moves the body animator transform's local Y during the stand-up assist; first the drop
    /// tween, then the return tween, is stored here.
    /// </summary>
    protected Tweener                               m_SitSeemlessAssistTweener;

    /// <summary>
    /// Multicast callbacks filled by the Add...Action methods and fired by the matching On...Done
    /// methods.
    /// </summary>
    protected Action                                m_OnClothesPayoffAnimationDone;

    protected Action<InteractiveObject>             m_OnFoodConsumptionAnimationDone;

    protected Action                                m_OnNewWishReceivedAnimationDone;

    /// <summary>
    /// Set by ConsumeFood and cleared by OnFoodConsumptionAnimationDone. While set, the object is
    /// ignored by the interaction manager and not interactable.
    /// </summary>
    protected InteractiveObject                     m_CurrentlyBeingConsumeInteractiveObject;

    /// <summary>
    /// Enum-to-hash maps filled in Init with every enum value, hashed from its name, so each enum
    /// name must equal the animator state or parameter name exactly. The 30 is only the starting
    /// capacity; OnDestroy sets them to null.
    /// </summary>
    protected Dictionary<eCharacterAnimation, int>                  m_AnimToHashDictionary                  = new Dictionary<eCharacterAnimation, int>(30);

    protected Dictionary<eCharacterAnimationTriggers, int>          m_TriggerToHashDictionary               = new Dictionary<eCharacterAnimationTriggers, int>(30);

    protected Dictionary<eCharacterAnimationBools, int>             m_BoolToHashDictionary                  = new Dictionary<eCharacterAnimationBools, int>(30);

    protected Dictionary<eCharacterAnimationInts, int>              m_IntToHashDictionary                   = new Dictionary<eCharacterAnimationInts, int>(30);

    protected Dictionary<eCharacterAnimationFloats, int>            m_FloatToHashDictionary                 = new Dictionary<eCharacterAnimationFloats, int>(30);

    /// <summary>
    /// Unity's integer Random.Range excludes its maximum, so the countdown is drawn from 5 to 9
    /// normal idles.
    /// </summary>
    protected const int MIN_SPECIAL_IDLE_DELAY = 5;

    protected const int MAX_SPECIAL_IDLE_DELAY = 10;

    /// <summary>
    /// Normal idles left before a special one is attempted. Init rerolls it before the first idle.
    /// PlayRandomIdleAnimation rerolls it when it reaches 0 or below, and decrements it for each
    /// normal idle.
    /// </summary>
    protected int                                   m_NormalIdleCountBeforePlayingSpecialAnim = -1;

    protected Dictionary<string, CharacterAnimShuffleIntBag>        m_CharacterAnimShuffleIntBagDictionary;

    /// <summary>
    /// Sit types for which IsCurrentSitAnimationTypeAcceptToLookAt is true; any other sit type
    /// reports false.
    /// </summary>
    protected List<eCharacterSitIdleAnimationType>  m_SitAnimationTypesThatAcceptToUsLookAt = new List<eCharacterSitIdleAnimationType>()
    {
        eCharacterSitIdleAnimationType.SIT_IDLE,
        eCharacterSitIdleAnimationType.SIT_IDLE_BALLPIT,
        eCharacterSitIdleAnimationType.SIT_IDLE_BED,
        eCharacterSitIdleAnimationType.SIT_IDLE_STAIRS,
        eCharacterSitIdleAnimationType.SIT_IDLE_WATCH_TV,
    };

    /// <summary>
    /// Asked whether a chosen special idle index was actually played. With several subscribers, C#
    /// returns the last one's result. With none, the retry loop runs all 100 passes and returns the
    /// last index drawn.
    /// </summary>
    protected Func<int, bool>                       m_TryPlaySpecialAnimation;

    /// <summary>
    /// Built in Awake around this component and unregistered from PauseManager in OnDestroy.
    /// </summary>
    private PausableComponent                       m_PausableComponent;

    /// <summary>
    /// True when the body base layer is in any of these tagged states, or in a transition with a
    /// matching user name. The || chain stops at the first true check, and each check queries the
    /// animator. Virtual so subclasses can widen or narrow it.
    /// </summary>
    virtual public bool    CanReceiveObjects        { get                        { return IsIdleAnimPlaying || IsSitAnimPlaying ||
                                                                                             IsEatAnimPlaying || IsDrinkAnimPlaying ||
                                                                                             IsThinkWishAnimPlaying || IsWaveAnimPlaying ||
                                                                                             IsLaughAnimPlaying || IsReadAnimPlaying ||
                                                                                             IsNewCustomizationAnimPlaying || IsConversationAnimPlaying ||
                                                                                             IsReactionAnimPlaying || IsDraggableMusicIntrumentAnimPlaying ||
                                                                                             IsHoldingAnimal || IsDancing || IsCameraPosing ||
                                                                                             IsSoftDancing || IsSinging || IsFTUXAnimPlaying; } }
    /// <summary>
    /// Same as CanReceiveObjects, plus hand washing and computer use.
    /// </summary>
    virtual public bool    CanCustomizeCharacter    { get                        { return CanReceiveObjects   ||
                                                                                             IsWashingHands ||
                                                                                             IsOnComputer; } }

    /// <summary>
    /// Each Is...Playing property passes a tag to IsAnimPlaying. The strings must match tags on
    /// body base-layer states, or user names on transitions, in the controller.
    /// </summary>
    public bool            IsCameraPosing           { get                        { return IsAnimPlaying("PHOTO_POSING"); } }
    public bool            IsDragAnimPlaying        { get                        { return IsAnimPlaying("DRAG"); } }
    public bool            IsIdleAnimPlaying        { get                        { return IsAnimPlaying("IDLE"); } }
    /// <summary>
    /// True only when the character's anchor component is a bathtub anchor; both null checks make
    /// it false instead of throwing.
    /// </summary>
    public bool            IsInBath                 { get                        { return m_CharacterComponent != null &&
                                                                                             m_CharacterComponent.CharacterAnimationAnchorComponent != null &&
                                                                                             m_CharacterComponent.CharacterAnimationAnchorComponent is BathtubCharacterAnimationAnchorComponent;
                                                                                 }
    }
    public bool            IsSitAnimPlaying         { get                        { return IsAnimPlaying("SIT"); } }
    /// <summary>
    /// True while the legs-bend layer weight is above zero, which includes the 0.25 s blend-out
    /// after StandUp.
    /// </summary>
    public bool            IsSitAnimLayerActive     { get                        { return IsAnimationLayerActive(LEGS_BEND_LAYER); } }

    /// <summary>
    /// Truncates body IDLE_ANIMATION_INDEX to int and asks the normal bag whether it held that
    /// index from the start. A special idle index therefore returns false even while the IDLE state
    /// plays. Requires the normal bag to exist.
    /// </summary>
    public bool            IsNormalIdleAnimPlaying { get
                                                    {
                                                        // Checked first so the float is only read while an
                                                        // idle or sit state is current.
                                                        if ( IsIdleAnimPlaying || IsSitAnimPlaying )
                                                        {
                                                            float animationIndex = GetBodyAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX);

                                                            return m_CharacterAnimShuffleIntBagDictionary[NORMAL_IDLE_SHUFFLE_BAG_ID].InitiallyContains((int)animationIndex);
                                                        }

                                                        return false;
                                                    }
    }

    public bool            IsCurrentSitAnimationTypeAcceptToLookAt
                                                    { get { return m_SitAnimationTypesThatAcceptToUsLookAt.Contains(m_CurrentSitAnimationIndex); } }

    public bool            IsEatAnimPlaying         { get                        { return IsAnimPlaying("EAT"); } }
    public bool            IsDrinkAnimPlaying       { get                        { return IsAnimPlaying("DRINK"); } }
    public bool            IsReadAnimPlaying        { get                        { return IsAnimPlaying("READ"); } }
    public bool            IsThinkWishAnimPlaying   { get                        { return IsAnimPlaying("THINK_WISH"); } }
    public bool            IsWaveAnimPlaying        { get                        { return IsAnimPlaying("WAVE"); } }
    public bool            IsLaughAnimPlaying       { get                        { return IsAnimPlaying("LAUGH"); } }
    public bool            IsNewCustomizationAnimPlaying
                                                    { get                        { return IsAnimPlaying("NEW_CUSTOMIZATION"); } }
    public bool            IsConversationAnimPlaying
                                                    { get                        { return IsAnimPlaying("CONVERSATION"); } }
    public bool            IsReactionAnimPlaying
                                                    { get                        { return IsAnimPlaying("REACTION"); } }
    public bool            IsDraggableMusicIntrumentAnimPlaying
                                                    { get                        { return IsAnimPlaying("PLAY_ACOUSTIC_GUITAR") ||
                                                                                             IsAnimPlaying("PLAY_ELECTRIC_GUITAR") ||
                                                                                             IsAnimPlaying("PLAY_UKULELE") ||
                                                                                             IsAnimPlaying("PLAY_BASS"); } }
    public bool            IsHoldingAnimal          { get                        { return IsAnimPlaying("HOLD_ANIMAL_TAG"); } }
    public bool            IsDancing                { get                        { return IsAnimPlaying("DANCING"); } }
    public bool            IsSinging                { get                        { return IsAnimPlaying("SINGING"); } }
    public bool            IsFTUXAnimPlaying        { get                        { return IsAnimPlaying("FTUX"); } }
    public bool            IsWashingHands           { get                        { return IsAnimPlaying("HAND_WASHING"); } }
    public bool            IsOnComputer             { get                        { return IsAnimPlaying("COMPUTER_USE"); } }
    public bool            IsSoftDancing            { get                        { return IsAnimPlaying("SOFT_DANCING"); } }
    public bool            IsStoreIdleAnimPlaying   { get                        { return IsAnimPlaying("STORE_IDLE"); } }
    public bool            IsStoreSpecialAnimPlaying
                                                    { get                        { return IsAnimPlaying("STORE_SPECIAL"); } }
    public bool            IsStoreWaveAnimPlaying   { get                        { return IsAnimPlaying("STORE_WAVE"); } }
    public bool            IsStoreCustomizationReactionAnimPlaying
                                                    { get                        { return IsAnimPlaying("STORE_CUSTOMIZATION_REACTION"); } }
    public InteractiveObject
                           CurrentlyBeingConsumeInteractiveObject
                                                    { get                        { return m_CurrentlyBeingConsumeInteractiveObject; } }

    /// <summary>
    /// Full-path hash of the body base layer's current state. During a transition this is still the
    /// source state.
    /// </summary>
    public int             CurrentState             { get                        { return m_BodyAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash; } }
    /// <summary>
    /// Normalized time of that state; the whole-number part counts completed loops.
    /// </summary>
    public float           CurrentStateTime         { get                        { return m_BodyAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime; } }
    public Transform
                           TransformToLookAt        { get                        { return m_CharacterIKAnimator.TransformToLookAt; } }

    public  eCharacterSitIdleAnimationType
                           CurrentSitAnimationIndex { get                        { return m_CurrentSitAnimationIndex; }
                                                      set                        { m_CurrentSitAnimationIndex = value; } }

    /// <summary>
    /// Each add removes the handler first, so subscribing the same handler twice leaves one copy.
    /// Removing a handler that is not present does nothing.
    /// </summary>
    public event Action<string> OnPlayParticleAction
    {
        add
        {
            m_OnPlayParticleAction -= value;
            m_OnPlayParticleAction += value;
        }
        remove
        {
            m_OnPlayParticleAction -= value;
        }
    }

    /// <summary>
    /// Same remove-then-add pattern as OnPlayParticleAction, for the string fired by
    /// TriggerCustomAnimationAction.
    /// </summary>
    public event Action<string> OnTriggerCustomAnimationAction
    {
        add
        {
            m_OnTriggerCustomAnimationAction -= value;
            m_OnTriggerCustomAnimationAction += value;
        }
        remove
        {
            m_OnTriggerCustomAnimationAction -= value;
        }
    }

    /// <summary>
    /// Same single-copy subscription. While subscribed, the handler fully replaces the special idle
    /// step in PlayRandomIdleAnimation.
    /// </summary>
    public event Action
                           OnPlaySpecialIdleAnimationOverride
    {
        add
        {
            m_OnPlaySpecialIdleAnimationOverride -= value;
            m_OnPlaySpecialIdleAnimationOverride += value;
        }
        remove
        {
            m_OnPlaySpecialIdleAnimationOverride -= value;
        }
    }

    /// <summary>
    /// Same single-copy subscription. While subscribed, the handler runs in place of the final IDLE
    /// Play after a normal idle index is chosen.
    /// </summary>
    public event Action
                           OnPlayNormalIdleAnimationOverride
    {
        add
        {
            m_OnPlayNormalIdleAnimationOverride -= value;
            m_OnPlayNormalIdleAnimationOverride += value;
        }
        remove
        {
            m_OnPlayNormalIdleAnimationOverride -= value;
        }
    }

    /// <summary>
    /// Same single-copy subscription for the Func that PlayRandomSpecialIdleAnimation asks whether
    /// a special idle was played.
    /// </summary>
    public event Func<int, bool>
                           TryPlaySpecialAnimation
    {
        add
        {
            m_TryPlaySpecialAnimation -= value;
            m_TryPlaySpecialAnimation += value;
        }
        remove
        {
            m_TryPlaySpecialAnimation -= value;
        }
    }

    /// <summary>
    /// Kills every tween so none of their update callbacks touch the animators after destruction,
    /// then drops delegates and maps. The bag map is created only in Init, so clearing it here
    /// expects Init to have run.
    /// </summary>
    virtual protected void OnDestroy()
    {
        if (m_LegsBendLayerWeightTweener != null)
        {
            m_LegsBendLayerWeightTweener.Kill();
            m_LegsBendLayerWeightTweener    = null;
        }

        if (m_RightArmLayerWeightTweener != null)
        {
            m_RightArmLayerWeightTweener.Kill();
            m_RightArmLayerWeightTweener    = null;
        }

        if (m_RaisedArmAnimationIndexTweener != null)
        {
            m_RaisedArmAnimationIndexTweener.Kill();
            m_RaisedArmAnimationIndexTweener    = null;
        }

        if (m_LeftArmLayerWeightTweener != null)
        {
            m_LeftArmLayerWeightTweener.Kill();
            m_LeftArmLayerWeightTweener = null;
        }

        if (m_TwoHandsArmsLayerWeightTweener != null)
        {
            m_TwoHandsArmsLayerWeightTweener.Kill();
            m_TwoHandsArmsLayerWeightTweener    = null;
        }

        if (m_RightHandLayerWeightTweener != null)
        {
            m_RightHandLayerWeightTweener.Kill();
            m_RightHandLayerWeightTweener       = null;
        }

        if (m_LeftHandLayerWeightTweener != null)
        {
            m_LeftHandLayerWeightTweener.Kill();
            m_LeftHandLayerWeightTweener        = null;
        }

        if (m_RightFingersLayerWeightTweener != null)
        {
            m_RightFingersLayerWeightTweener.Kill();
            m_RightFingersLayerWeightTweener    = null;
        }

        if (m_LeftFingersLayerWeightTweener != null)
        {
            m_LeftFingersLayerWeightTweener.Kill();
            m_LeftFingersLayerWeightTweener    = null;
        }

        if (m_SpecialHoldObjectLayerWeightTweener != null)
        {
            m_SpecialHoldObjectLayerWeightTweener.Kill();
            m_SpecialHoldObjectLayerWeightTweener = null;
        }

        if (m_LegsBendFloatTweener != null)
        {
            m_LegsBendFloatTweener.Kill();
            m_LegsBendFloatTweener          = null;
        }

        if (m_RightArmFloatTweener != null)
        {
            m_RightArmFloatTweener.Kill();
            m_RightArmFloatTweener          = null;
        }

        if (m_LeftArmFloatTweener != null)
        {
            m_LeftArmFloatTweener.Kill();
            m_LeftArmFloatTweener           = null;
        }

        if (m_TwoHandsArmFloatTweener != null)
        {
            m_TwoHandsArmFloatTweener.Kill();
            m_TwoHandsArmFloatTweener           = null;
        }

        if (m_TwoHandsArmOpeningFloatTweener != null)
        {
            m_TwoHandsArmOpeningFloatTweener.Kill();
            m_TwoHandsArmOpeningFloatTweener    = null;
        }

        if (m_RightHandFloatTweener != null)
        {
            m_RightHandFloatTweener.Kill();
            m_RightHandFloatTweener         = null;
        }

        if (m_LeftHandFloatTweener != null)
        {
            m_LeftHandFloatTweener.Kill();
            m_LeftHandFloatTweener          = null;
        }

        if (m_RightFingersFloatTweener != null)
        {
            m_RightFingersFloatTweener.Kill();
            m_RightFingersFloatTweener      = null;
        }

        if (m_LeftFingersFloatTweener != null)
        {
            m_LeftFingersFloatTweener.Kill();
            m_LeftFingersFloatTweener       = null;
        }

        if (m_SpecialHoldObjectFloatTweener != null)
        {
            m_SpecialHoldObjectFloatTweener.Kill();
            m_SpecialHoldObjectFloatTweener = null;
        }

        if (m_SitSeemlessAssistTweener != null)
        {
            m_SitSeemlessAssistTweener.Kill();
            m_SitSeemlessAssistTweener  = null;
        }

        if (m_PoolIdleLayerWeightTweener != null)
        {
            m_PoolIdleLayerWeightTweener.Kill();
            m_PoolIdleLayerWeightTweener = null;
        }

        // Dropping these delegates releases the references this component holds to its
        // subscribers.
        m_OnPlayNormalIdleAnimationOverride     = null;
        m_OnPlaySpecialIdleAnimationOverride    = null;
        m_OnClothesPayoffAnimationDone          = null;
        m_OnNewWishReceivedAnimationDone        = null;
        m_OnFoodConsumptionAnimationDone        = null;
        m_CurrentlyBeingConsumeInteractiveObject= null;

        m_OnIdleBehaviourStart                  = null;

        m_ShowCellPhoneAction                   = null;
        m_HideCellPhoneAction                   = null;
        m_OnStoreIdleAnimDone                   = null;
        m_OnStoreWaveAnimDone                   = null;
        m_OnStoreBuyReactionAnimDone            = null;
        m_OnPlayParticleAction                  = null;
        m_OnTriggerCustomAnimationAction        = null;

        // Maps are cleared and nulled. SetBodyAnimatorFloat and SetHeadAnimatorFloat check for a
        // null map and return without error afterwards, unlike the getters and int setters.
        m_AnimToHashDictionary.Clear();
        m_AnimToHashDictionary           = null;

        m_TriggerToHashDictionary.Clear();
        m_TriggerToHashDictionary        = null;

        m_BoolToHashDictionary.Clear();
        m_BoolToHashDictionary           = null;

        m_IntToHashDictionary.Clear();
        m_IntToHashDictionary            = null;

        m_FloatToHashDictionary.Clear();
        m_FloatToHashDictionary          = null;

        m_CharacterAnimShuffleIntBagDictionary.Clear();
        m_CharacterAnimShuffleIntBagDictionary  = null;

        // PauseManager may already be destroyed during scene teardown, so it is checked with
        // IsInstanceNull before unregistering.
        if (m_PausableComponent != null && !PauseManager.IsInstanceNull)
        {
            PauseManager.Instance.UnregisterListener(m_PausableComponent);
        }

        m_TryPlaySpecialAnimation = null;
    }

    /// <summary>
    /// Creates the pause wrapper only if none exists yet; subclasses overriding Awake need to call
    /// this base.
    /// </summary>
    virtual protected void Awake()
    {
        if (m_PausableComponent == null)
        {
            m_PausableComponent = new PausableComponent(this);
        }
    }

    /// <summary>
    /// Runs after the animators have updated this frame. It zeroes the head animator object's local
    /// position and clears both per-frame Play flags, so trigger conversion is allowed again next
    /// frame.
    /// </summary>
    virtual protected void LateUpdate()
    {
        m_HeadAnimator.transform.localPosition  = Vector3.zero;

        m_HasPlayAnimationCalledOnBodyThisFrame = false;
        m_HasPlayAnimationCalledOnHeadThisFrame = false;
    }

    /// <summary>
    /// Speed 0 freezes both animators in place. OnResume sets speed to 1, not to any earlier value,
    /// so a custom speed set elsewhere is lost on resume.
    /// </summary>
    public void OnPause()
    {
        m_HeadAnimator.speed = 0f;
        m_BodyAnimator.speed = 0f;
    }

    public void OnResume()
    {
        m_HeadAnimator.speed = 1f;
        m_BodyAnimator.speed = 1f;
    }

    /// <summary>
    /// Order matters: the hash and bag maps must exist before PlayRandomIdleAnimation sets floats
    /// and draws from a bag. The countdown is rolled first, between 5 and 9, so it is above 0 and
    /// the first idle is always a normal one.
    /// </summary>
    virtual public void Init(CharacterHandsManager characterHandsManager, Dictionary<string, Transform> boneDictionnary, CharacterComponent characterComponent)
    {
        m_CharacterHandsManager                     = characterHandsManager;
        m_CharacterComponent                        = characterComponent;
        m_IdleAnimationStateId                      = Animator.StringToHash(IDLE_ANIMATION_STATE.ToString());

        // Adds every enum value to maps that start empty, so calling Init a second time throws on
        // duplicate keys.
        FeedDictionaries();

        m_CharacterDragController.Init();

        m_NormalIdleCountBeforePlayingSpecialAnim   = UnityEngine.Random.Range(MIN_SPECIAL_IDLE_DELAY, MAX_SPECIAL_IDLE_DELAY);
        PlayRandomIdleAnimation();

        if (m_AnimationControllerTalkingHelper != null)
        {
            m_AnimationControllerTalkingHelper.Initialize(this, m_CharacterComponent);
        }
    }

    /// <summary>
    /// Leaving idle clears the idle flag, zeroes IDLE_ANIMATION_INDEX on both animators, and tells
    /// the talking helper the idle index is 0. The same state hash is then played on both animators
    /// at the given layer and normalized time.
    /// </summary>
    public void PlayAnimation(int animationStateName, int layer, float normalizedTime)
    {
        if (animationStateName != m_IdleAnimationStateId)
        {
            m_IsInIdleBehaviour = false;
            SetAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, 0f);
            if (m_AnimationControllerTalkingHelper != null)
            {
                m_AnimationControllerTalkingHelper.ProcessAnimatorUpdated(0, -1f);
            }
        }

        PlayBodyAnimation(animationStateName, layer, normalizedTime);
        PlayHeadAnimation(animationStateName, layer, normalizedTime);
    }

    /// <summary>
    /// Marks the body as played this frame, which blocks trigger-to-Play conversion until
    /// LateUpdate.
    /// </summary>
    public void PlayBodyAnimation(int animationStateName, int layer, float normalizedTime)
    {
        m_HasPlayAnimationCalledOnBodyThisFrame = true;

        m_BodyAnimator.Play(animationStateName, layer, normalizedTime);
    }

    public void PlayHeadAnimation(int animationStateName, int layer, float normalizedTime)
    {
        m_HasPlayAnimationCalledOnHeadThisFrame = true;

        m_HeadAnimator.Play(animationStateName, layer, normalizedTime);
    }

    /// <summary>
    /// Enum version of the overload above: same idle bookkeeping, then each animator plays the
    /// state by its cached hash on its default layer.
    /// </summary>
    public void PlayAnimation(eCharacterAnimation animation)
    {
        if (animation != IDLE_ANIMATION_STATE)
        {
            m_IsInIdleBehaviour = false;
            SetAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, 0f);
            if (m_AnimationControllerTalkingHelper != null)
            {
                m_AnimationControllerTalkingHelper.ProcessAnimatorUpdated(0, -1f);
            }
        }

        PlayBodyAnimation(animation);
        PlayHeadAnimation(animation);
    }

    /// <summary>
    /// An enum missing from the map is skipped silently and leaves the played flag unset.
    /// </summary>
    public void PlayBodyAnimation(eCharacterAnimation animation)
    {
        if (m_AnimToHashDictionary.ContainsKey(animation))
        {
            m_HasPlayAnimationCalledOnBodyThisFrame = true;

            m_BodyAnimator.Play(m_AnimToHashDictionary[animation]);
        }
    }

    public void PlayHeadAnimation(eCharacterAnimation animation)
    {
        if (m_AnimToHashDictionary.ContainsKey(animation))
        {
            m_HasPlayAnimationCalledOnHeadThisFrame = true;

            m_HeadAnimator.Play(m_AnimToHashDictionary[animation]);
        }
    }

    /// <summary>
    /// Resets by enum name string rather than by cached hash; the IDLE trigger is never reset here.
    /// </summary>
    public void ResetTrigger(eCharacterAnimationTriggers trigger)
    {
        if (trigger != eCharacterAnimationTriggers.IDLE)
        {
            m_HeadAnimator.ResetTrigger(Enum.GetName(typeof(eCharacterAnimationTriggers), trigger));
            m_BodyAnimator.ResetTrigger(Enum.GetName(typeof(eCharacterAnimationTriggers), trigger));
        }
    }

    /// <summary>
    /// Non-IDLE triggers end idle behaviour, and every call hides the cell phone. READ and IDLE may
    /// become direct Play calls through TryConvertTriggerToFunction. Otherwise the trigger is set
    /// on both animators with conversion disabled, so it is not attempted twice.
    /// </summary>
    public void PlayTrigger(eCharacterAnimationTriggers trigger, bool convertTriggerToFunction = true)
    {
        if (trigger != eCharacterAnimationTriggers.IDLE)
        {
            m_IsInIdleBehaviour = false;
            SetAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, 0f);
            if (m_AnimationControllerTalkingHelper != null)
            {
                m_AnimationControllerTalkingHelper.ProcessAnimatorUpdated(0, -1f);
            }
        }

        HideCellPhone();

        // Example: PlayTrigger(IDLE) in a frame with no earlier Play converts to
        // PlayAnimation(IDLE) and sets no trigger. If Play already ran this frame, conversion
        // returns false and the IDLE trigger is set on both animators instead.
        bool hasBeenConverted = convertTriggerToFunction ? TryConvertTriggerToFunction(trigger) : false;
        if (!hasBeenConverted)
        {
            PlayBodyTrigger(trigger, false);
            PlayHeadTrigger(trigger, false);
        }
    }

    /// <summary>
    /// Resets the previous body trigger, so at most one is pending. Records the new hash even when
    /// conversion plays a state instead. Note that a converted READ or IDLE plays on both
    /// animators, not only the body.
    /// </summary>
    public void PlayBodyTrigger(eCharacterAnimationTriggers trigger, bool convertTriggerToFunction = true)
    {
        ResetLastBodyTrigger();
        // The indexer throws for an enum missing from the map; Init adds every value, so it only
        // fails before Init.
        int triggerHash         = m_TriggerToHashDictionary[trigger];
        m_LastBodyTriggerCalled = triggerHash;

        bool hasBeenConverted = convertTriggerToFunction ? TryConvertTriggerToFunction(trigger) : false;
        if (!hasBeenConverted)
        {
            m_BodyAnimator.SetTrigger(triggerHash);
        }
    }

    /// <summary>
    /// Head counterpart of PlayBodyTrigger, with the same reset-then-record order on the head
    /// animator.
    /// </summary>
    public void PlayHeadTrigger(eCharacterAnimationTriggers trigger, bool convertTriggerToFunction = true)
    {
        ResetLastHeadTrigger();
        int triggerHash         = m_TriggerToHashDictionary[trigger];
        m_LastHeadTriggerCalled = triggerHash;

        bool hasBeenConverted = convertTriggerToFunction ? TryConvertTriggerToFunction(trigger) : false;
        if (!hasBeenConverted)
        {
            m_HeadAnimator.SetTrigger(triggerHash);
        }
    }

    /**
     * Sets a boolean on the Animator Component. When setting both the head and body component, you can use SetBodyAnimatorBoolean and SetHeadAnimatorBoolean to avoid setting both the head and the body at the same time
     *
     * @param boolName - The boolName of the boolean you want to set
     * @param boolValue - the value of the boolean
     */
    public void SetAnimatorBool(eCharacterAnimationBools boolName, bool boolValue)
    {
        SetBodyAnimatorBool(boolName, boolValue);

        SetHeadAnimatorBool(boolName, boolValue);
    }

    /**
     * Sets a boolean on the body Animator Component only since head and body both have different Animator Component. Use SetAnimatorBool to set the boolean on both components
     *
     * @param boolName - The boolName of the boolean you want to set
     * @param boolValue - the value of the boolean
     */
    public void SetBodyAnimatorBool(eCharacterAnimationBools boolName, bool boolValue)
    {
        // Bool names missing from the map are ignored rather than throwing.
        if (m_BoolToHashDictionary.ContainsKey(boolName))
        {
            m_BodyAnimator.SetBool(m_BoolToHashDictionary[boolName], boolValue);
        }
    }

    /// <summary>
    /// Exposes the body animator directly; changes made through it bypass the head mirroring done
    /// here.
    /// </summary>
    public Animator GetBodyAnimator()
    {
        return m_BodyAnimator;
    }

    /**
     * Sets a boolean on the head Animator Component only since head and body both have different Animator Component. Use SetAnimatorBool to set the boolean on both components
     *
     * @param boolName - The boolName of the boolean you want to set
     * @param boolValue - the value of the boolean
     */
    public void SetHeadAnimatorBool(eCharacterAnimationBools boolName, bool boolValue)
    {
        // Bool names missing from the map are ignored rather than throwing.
        if (m_BoolToHashDictionary.ContainsKey(boolName))
        {
            m_HeadAnimator.SetBool(m_BoolToHashDictionary[boolName], boolValue);
        }
    }
    public Animator GetHeadAnimator()
    {
        return m_HeadAnimator;
    }

    /**
     * Sets an integer on the Animator Component. When setting both the head and body component, you can use SetBodyAnimatorint and SetHeadAnimatorint to avoid setting both the head and the body at the same time
     *
     * @param intName - The intName of the integer you want to set
     * @param intParam - the value of the integer
     */
    public void SetAnimatorInt(eCharacterAnimationInts intName, int intParam)
    {
        SetBodyAnimatorInt(intName, intParam);

        SetHeadAnimatorInt(intName, intParam);
    }

    /**
     * Sets an integer on the body Animator Component only since head and body both have different Animator Component. Use SetAnimatorint to set the integer on both components
     *
     * @param intName - The intName of the integer you want to set
     * @param intParam - the value of the integer
     */
    public void SetBodyAnimatorInt(eCharacterAnimationInts intName, int intParam)
    {
        // Unlike the bool and float setters, this indexes the map directly, so it relies on Init
        // having filled it.
        m_BodyAnimator.SetInteger(m_IntToHashDictionary[intName], intParam);
    }

    /**
     * Sets an integer on the head Animator Component only since head and body both have different Animator Component. Use SetAnimatorint to set the integer on both components
     *
     * @param intName - The intName of the integer you want to set
     * @param intParam - the value of the integer
     */
    public void SetHeadAnimatorInt(eCharacterAnimationInts intName, int intParam)
    {
        // Same direct lookup as SetBodyAnimatorInt, on the head animator.
        m_HeadAnimator.SetInteger(m_IntToHashDictionary[intName], intParam);
    }

    /**
     * Sets a float on the Animator Component. When setting both the head and body component, you can use SetBodyAnimatorrFloat and SetHeadAnimatorFloat to avoid setting both the head and the body at the same time
     *
     * @param floatName - The floatName of the float you want to set
     * @param floatparam - the value of the float
     */
    public void SetAnimatorFloat(eCharacterAnimationFloats floatName, float floatParam)
    {
        SetBodyAnimatorFloat(floatName, floatParam);

        SetHeadAnimatorFloat(floatName, floatParam);
    }

    /**
     * Sets a float on the body Animator Component only since head and body both have different Animator Component. Use SetAnimatorFloat to set the float on both components
     *
     * @param floatName - The floatName of the float you want to set
     * @param floatParam - the value of the float
     */
    public void SetBodyAnimatorFloat(eCharacterAnimationFloats floatName, float floatParam)
    {
        // The null checks let this run before Init, or after OnDestroy has nulled the map, without
        // throwing; nothing is written then.
        if (m_BodyAnimator != null && m_FloatToHashDictionary != null && m_FloatToHashDictionary.ContainsKey(floatName))
        {
            m_BodyAnimator.SetFloat(m_FloatToHashDictionary[floatName], floatParam);
        }
    }

    /**
     * Sets a float on the head Animator Component only since head and body both have different Animator Component. Use SetAnimatorFloat to set the float on both components
     *
     * @param floatName - The floatName of the float you want to set
     * @param floatParam - the value of the float
     */
    public void SetHeadAnimatorFloat(eCharacterAnimationFloats floatName, float floatParam)
    {
        // Same guards as the body version, applied to the head animator.
        if (m_HeadAnimator != null && m_FloatToHashDictionary != null && m_FloatToHashDictionary.ContainsKey(floatName))
        {
            m_HeadAnimator.SetFloat(m_FloatToHashDictionary[floatName], floatParam);
        }
    }

    /// <summary>
    /// Fires m_OnIdleBehaviourStart only on the first call after idle behaviour was left, so
    /// repeated idle loops do not fire it again.
    /// </summary>
    public void OnIdleAnimationStart()
    {
        if (!m_IsInIdleBehaviour)
        {
            m_IsInIdleBehaviour = true;

            if (m_OnIdleBehaviourStart != null)
            {
                m_OnIdleBehaviourStart();
            }
        }
    }

    /// <summary>
    /// Only continues the idle cycle if the body is still in an IDLE-tagged state, so a late call
    /// does not pull the character back into idle.
    /// </summary>
    public void OnIdleAnimationDone()
    {
        if (IsIdleAnimPlaying)
        {
            PlayRandomIdleAnimation();
        }
    }

    /// <summary>
    /// Random.Range(0, 2) yields 0 or 1. That index is written before SHOWER_IDLE is re-triggered
    /// so the transition reads it.
    /// </summary>
    public void OnShowerIdleAnimationDone()
    {
        if (IsAnimPlaying("SHOWER_IDLE"))
        {
            int index = UnityEngine.Random.Range(0, 2);

            SetAnimatorFloat(eCharacterAnimationFloats.SHOWER_IDLE_INDEX, index);
            PlayTrigger(eCharacterAnimationTriggers.SHOWER_IDLE);
        }
    }

    /// <summary>
    /// Normal and special idles alternate through the countdown. Example: starting at 7, calls 1 to
    /// 7 play normal idles as it falls to 0, and call 8 rerolls and tries a special idle. A -1 from
    /// the special step falls back to a normal idle and decrements the new count.
    /// </summary>
    virtual public void PlayRandomIdleAnimation()
    {
        int specialAnimationIndex = -1;

        // While talking, special idles are skipped. The countdown keeps going below 0, so a
        // special idle is tried on the first idle after talking stops.
        bool isTalking = (m_AnimationControllerTalkingHelper != null) && m_AnimationControllerTalkingHelper.IsTalking;
        if (m_NormalIdleCountBeforePlayingSpecialAnim <= 0 && !isTalking)
        {
            m_NormalIdleCountBeforePlayingSpecialAnim = UnityEngine.Random.Range(MIN_SPECIAL_IDLE_DELAY, MAX_SPECIAL_IDLE_DELAY);

            // The countdown is already rerolled here. The override takes over completely and the
            // IDLE state is not played by this method.
            if (m_OnPlaySpecialIdleAnimationOverride != null)
            {
                m_OnPlaySpecialIdleAnimationOverride();
                return;
            }

            specialAnimationIndex   = PlayRandomSpecialIdleAnimation();
        }

        if (specialAnimationIndex == -1)
        {
            m_NormalIdleCountBeforePlayingSpecialAnim--;

            // Next() draws from the normal bag. The index goes to both animators, and the helper
            // is told with -1 for the sit value.
            int nextIdleAnimationIndex  = m_CharacterAnimShuffleIntBagDictionary[NORMAL_IDLE_SHUFFLE_BAG_ID].Next();
            SetAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, nextIdleAnimationIndex);

            if (m_AnimationControllerTalkingHelper != null)
            {
                m_AnimationControllerTalkingHelper.ProcessAnimatorUpdated(nextIdleAnimationIndex, -1);
            }

            // The index is already written and reported; the override replaces only the IDLE Play.
            if (m_OnPlayNormalIdleAnimationOverride != null)
            {
                m_OnPlayNormalIdleAnimationOverride();
                return;
            }
        }
        else
        {
            // A special index from either view's bag is written exactly like a normal index.
            SetAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, specialAnimationIndex);

            if (m_AnimationControllerTalkingHelper != null)
            {
                m_AnimationControllerTalkingHelper.ProcessAnimatorUpdated(specialAnimationIndex, -1);
            }
        }

        // Because IDLE is the idle state, PlayAnimation keeps the index just written instead of
        // zeroing it.
        PlayAnimation(IDLE_ANIMATION_STATE);
    }

    /// <summary>
    /// Result depends on the current FlowManager view key. Any view other than the two named here
    /// returns -1, which makes the caller play a normal idle instead.
    /// </summary>
    virtual public int PlayRandomSpecialIdleAnimation()
    {
        int specialAnimationIndex = -1;

        if (FlowManager.Instance.CurrentView.Key == "GAME_SCENE")
        {
            bool specialAnimationHasBeenPlayed = false;

            int specialAnimationTryCount       = 0;

            do
            {
                // The head floats are rechecked on each pass. If the face shows the eat preview,
                // or both hands hold something, no index is drawn and the previous one is kept,
                // which is -1 on the first pass.
                bool shouldNotHaveseObjectInHands = (GetHeadAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX).ApproximatelyEqualsTo(FACE_STAND_EAT_PREVIEW_ANIM_INDEX) ||
                                                     GetHeadAnimatorFloat(eCharacterAnimationFloats.SIT_TYPE_INDEX).ApproximatelyEqualsTo(FACE_SIT_EAT_PREVIEW_ANIM_INDEX));

                if ( !m_CharacterHandsManager.ContainsObjectInHand(eCharacterHand.BOTH) && !shouldNotHaveseObjectInHands)
                {
                    // A held object in one hand excludes special idles that need that hand; only
                    // the left hand is checked first, so the right-hand exclusion applies only
                    // when the left is empty.
                    if ( m_CharacterHandsManager.ContainsObjectInHand(eCharacterHand.LEFT) )
                    {
                        specialAnimationIndex = m_CharacterAnimShuffleIntBagDictionary[SPECIAL_IDLE_SHUFFLE_BAG_ID].NextAnimIndex(CharacterAnimShuffleIntBag.eExclusionType.LEFT_HAND);
                    }
                    else if ( m_CharacterHandsManager.ContainsObjectInHand(eCharacterHand.RIGHT) )
                    {
                        specialAnimationIndex = m_CharacterAnimShuffleIntBagDictionary[SPECIAL_IDLE_SHUFFLE_BAG_ID].NextAnimIndex(CharacterAnimShuffleIntBag.eExclusionType.RIGHT_HAND);
                    }
                    else
                    {
                        specialAnimationIndex = m_CharacterAnimShuffleIntBagDictionary[SPECIAL_IDLE_SHUFFLE_BAG_ID].Next();
                    }
                }

                // The delegate decides whether the drawn index counts as played. The loop repeats
                // with a fresh draw until it returns true or 100 passes have run.
                if (m_TryPlaySpecialAnimation != null)
                {
                    specialAnimationHasBeenPlayed = m_TryPlaySpecialAnimation(specialAnimationIndex);
                }

                // Consider it idle if the action has not been played after 100 times.
                // Probable bad edit of special idles.
                // Placing this here allow the peolpe in edit mode to function properly and return to idle.
                specialAnimationTryCount++;
            } while (!specialAnimationHasBeenPlayed && specialAnimationTryCount < 100);
        }
        else if (FlowManager.Instance.CurrentView.Key == "VIRTUAL_MIRROR")
        {
            // The mirror view draws straight from the mirror bag, with no hand checks and no
            // delegate.
            specialAnimationIndex = m_CharacterAnimShuffleIntBagDictionary[MIRROR_IDLE_SHUFFLE_BAG_ID].Next();
        }

        return specialAnimationIndex;
    }

    /// <summary>
    /// Continues the sit cycle only while a SIT-tagged state is still current.
    /// </summary>
    public void OnSitAnimationDone()
    {
        if (IsSitAnimPlaying)
        {
            PlayRandomSitAnimation();
        }
    }

    /// <summary>
    /// Random.Range(0, 2) gives 0 or 1 for SIT_ANIMATION_INDEX. The index is set before SIT_IDLE
    /// goes through PlayTrigger, which also ends idle behaviour and hides the phone.
    /// </summary>
    public void PlayRandomSitAnimation()
    {
        int index = UnityEngine.Random.Range(0, 2);

        SetAnimatorFloat(eCharacterAnimationFloats.SIT_ANIMATION_INDEX, index);
        PlayTrigger(eCharacterAnimationTriggers.SIT_IDLE);
    }

    /// <summary>
    /// Continues reading only while a READ-tagged state is still current.
    /// </summary>
    public void OnReadAnimationDone()
    {
        if (IsReadAnimPlaying)
        {
            PlayRandomReadAnimation();
        }
    }

    /// <summary>
    /// Random.Range(0, 9) gives 0 to 8, and 0 to 6 collapse to 0. Index 0 therefore comes up 7
    /// times in 9, and 7 and 8 once in 9 each. READ is played directly, not triggered.
    /// </summary>
    public void PlayRandomReadAnimation()
    {
        int index = UnityEngine.Random.Range(0, 9);

        if (index < 7)
        {
            index = 0;
        }
        SetAnimatorFloat(eCharacterAnimationFloats.READ_ANIMATION_INDEX, index);
        PlayAnimation(eCharacterAnimation.READ);
    }

    /// <summary>
    /// Called when the clothes payoff animation finishes, and fires every subscriber added through
    /// the Add method below.
    /// </summary>
    public void OnClothesPayoffAnimationDone()
    {
        if (m_OnClothesPayoffAnimationDone != null)
        {
            m_OnClothesPayoffAnimationDone();
        }
    }

    /// <summary>
    /// Null is ignored, but there is no duplicate guard, so adding the same action twice makes it
    /// run twice.
    /// </summary>
    public void AddOnClothesPayoffAnimationDoneAction(Action action)
    {
        if (action != null)
        {
            m_OnClothesPayoffAnimationDone += action;
        }
    }

    public void RemoveOnClothesPayoffAnimationDoneAction(Action action)
    {
        if (action != null)
        {
            m_OnClothesPayoffAnimationDone -= action;
        }
    }

    /// <summary>
    /// Fires the wish-received subscribers; nothing in this class clears them except OnDestroy.
    /// </summary>
    public void OnNewWishReceivedAnimationDone()
    {
        if (m_OnNewWishReceivedAnimationDone != null)
        {
            m_OnNewWishReceivedAnimationDone();
        }
    }

    public void OnStoreIdleDone()
    {
        if (m_OnStoreIdleAnimDone != null)
        {
            m_OnStoreIdleAnimDone();
        }
    }

    public void OnStoreWaveDone()
    {
        if (m_OnStoreWaveAnimDone != null)
        {
            m_OnStoreWaveAnimDone();
        }
    }

    public void OnStoreBuyReactionDone()
    {
        if (m_OnStoreBuyReactionAnimDone != null)
        {
            m_OnStoreBuyReactionAnimDone();
        }
    }

    /// <summary>
    /// Forwards the particle name unchanged to every handler subscribed through
    /// OnPlayParticleAction.
    /// </summary>
    public void OnPlayParticle(string name)
    {
        if (m_OnPlayParticleAction != null)
        {
            m_OnPlayParticleAction(name);
        }
    }

    public void TriggerCustomAnimationAction(string name)
    {
        if ( m_OnTriggerCustomAnimationAction != null )
        {
            m_OnTriggerCustomAnimationAction( name );
        }
    }

    /// <summary>
    /// Same null-ignoring, duplicate-allowing add as the clothes payoff version.
    /// </summary>
    public void AddOnNewWishReceivedAnimationDoneAction(Action action)
    {
        if (action != null)
        {
            m_OnNewWishReceivedAnimationDone += action;
        }
    }

    public void RemoveOnNewWishReceivedAnimationDoneAction(Action action)
    {
        if (action != null)
        {
            m_OnNewWishReceivedAnimationDone -= action;
        }
    }
    /// <summary>
    /// The index is written to both animators before COMPUTER_USE is triggered, so the transition
    /// sees it.
    /// </summary>
    public void PlayComputerUseAnimation(float index)
    {
        SetAnimatorFloat(eCharacterAnimationFloats.COMPUTER_USE_ANIMATION_INDEX, index);
        PlayTrigger(eCharacterAnimationTriggers.COMPUTER_USE);
    }

    /// <summary>
    /// Requires a non-null object, which is dereferenced at once. The object stays uninteractable
    /// until OnFoodConsumptionAnimationDone. The arm holding it is lowered and
    /// CONSUME_FOOD_HAND_INDEX is set: 0 for both hands, -1 for left, 1 for right.
    /// </summary>
    virtual public void ConsumeFood(InteractiveObject interactiveObject, eCharacterHand handHoldingObject)
    {
        m_CurrentlyBeingConsumeInteractiveObject                    = interactiveObject;
        m_CurrentlyBeingConsumeInteractiveObject.IsIgnoredByInteractionManager  = true;
        m_CurrentlyBeingConsumeInteractiveObject.IsInteractable     = false;

        switch ( handHoldingObject )
        {
            case eCharacterHand.BOTH:
                LowerBothArms();
                SetAnimatorFloat(eCharacterAnimationFloats.CONSUME_FOOD_HAND_INDEX, 0f);
                break;

            case eCharacterHand.LEFT:
                LowerLeftArm();
                SetAnimatorFloat(eCharacterAnimationFloats.CONSUME_FOOD_HAND_INDEX, -1f);
                break;

            case eCharacterHand.RIGHT:
                LowerRightArm();
                SetAnimatorFloat(eCharacterAnimationFloats.CONSUME_FOOD_HAND_INDEX, 1f);
                break;
        }

        // Clip choice in order: a ConsumeAnimation other than NONE on the object's spec, then
        // DRINK for liquid containers, then the EAT state played directly.
        InHandSpecificationsComponent inHandSpecificationsComponent = m_CurrentlyBeingConsumeInteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        if (inHandSpecificationsComponent != null && inHandSpecificationsComponent.ConsumeAnimation != eCharacterAnimationTriggers.NONE)
        {
            PlayTrigger(inHandSpecificationsComponent.ConsumeAnimation);
        }
        else if (m_CurrentlyBeingConsumeInteractiveObject.Attributes.Contains(eAttributes.CONTAINER_LIQUID))
        {
            PlayTrigger(eCharacterAnimationTriggers.DRINK);
        }
        else
        {
            PlayAnimation(eCharacterAnimation.EAT);
        }
    }

    /// <summary>
    /// Runs the same completion path immediately, without waiting for the animation.
    /// </summary>
    public void AutoCompleteFoodConsumption()
    {
        OnFoodConsumptionAnimationDone();
    }

    /// <summary>
    /// Restores interactability, then notifies subscribers with the object, which is null if
    /// nothing was being consumed. The field is cleared only after notifying so subscribers still
    /// receive it.
    /// </summary>
    public void OnFoodConsumptionAnimationDone()
    {
        if ( m_CurrentlyBeingConsumeInteractiveObject != null )
        {
            m_CurrentlyBeingConsumeInteractiveObject.IsIgnoredByInteractionManager = false;
            m_CurrentlyBeingConsumeInteractiveObject.IsInteractable = true;
        }

        if (m_OnFoodConsumptionAnimationDone != null)
        {
            m_OnFoodConsumptionAnimationDone(m_CurrentlyBeingConsumeInteractiveObject);
        }

        m_CurrentlyBeingConsumeInteractiveObject    = null;
    }

    /// <summary>
    /// Null is ignored and duplicates are allowed, as with the other Add methods.
    /// </summary>
    public void AddOnFoodConsumptionAnimationDoneAction(Action<InteractiveObject> action)
    {
        if (action != null)
        {
            m_OnFoodConsumptionAnimationDone    += action;
        }
    }

    public void RemoveOnFoodConsumptionAnimationDoneAction(Action<InteractiveObject> action)
    {
        if (action != null)
        {
            m_OnFoodConsumptionAnimationDone    -= action;
        }
    }

    /// <summary>
    /// Empties the consumed object's liquid container, if it has that component, when the drink
    /// animation starts.
    /// </summary>
    public void OnDrinkAnimationStarted()
    {
        if (m_CurrentlyBeingConsumeInteractiveObject != null)
        {
            LiquidContainerTransformationComponent liquidContainerTransformationComponent   = m_CurrentlyBeingConsumeInteractiveObject.GetInteractiveComponent<LiquidContainerTransformationComponent>();
            if (liquidContainerTransformationComponent != null)
            {
                liquidContainerTransformationComponent.ConsumeAll();
            }
        }
    }

    /// <summary>
    /// The weight tween restarts only if the target is not already 1. The index tween always
    /// restarts. Example: previewing eating tweens RAISE_ARM_ANIMATION_INDEX to 1 over 0.25 s and
    /// sets the head's idle and sit indices to 9 and 10.
    /// </summary>
    public void RaiseRightArm(bool isPreviewingEating = false)
    {
        if ( m_RightArmTarget != 1f )
        {
            m_RightArmTarget    = 1f;

            if ( m_RightArmLayerWeightTweener != null )
            {
                m_RightArmLayerWeightTweener.Kill();
            }

            m_RightArmLayerWeightTweener = DOTween.To(() => m_CurrentRightArmLayerWeight, x => m_CurrentRightArmLayerWeight = x, m_RightArmTarget, ANIMATION_BLEND_DURATION)
                                                  .OnUpdate(OnRightArmLayerWeightUpdate);
        }

        if (m_RaisedArmAnimationIndexTweener != null)
        {
            m_RaisedArmAnimationIndexTweener.Kill();
            m_RaisedArmAnimationIndexTweener = null;
        }
        float raisedIndex = isPreviewingEating ? RAISED_ARM_EAT_PREVIEW_INDEX : RAISED_ARM_NORMAL_ANIM_INDEX;
        m_RaisedArmAnimationIndexTweener = DOTween.To(() => m_CurrentRaisedArmAnimationIndexValue, x => m_CurrentRaisedArmAnimationIndexValue = x, raisedIndex, ANIMATION_BLEND_DURATION)
                                                  .OnUpdate(OnRaiseArmAnimationIndexUpdate);

        SetCharacterHeadEatPreviewAnimation(isPreviewingEating);
    }

    /// <summary>
    /// Always cancels right hand rotation and grasp and lowers the two-hands layer, even when the
    /// arm is already down. The head preview is reset only when the arm target actually changes.
    /// </summary>
    public void LowerRightArm()
    {
        CancelRightHandAnimation();

        LowerTwoHandsArms();

        if ( m_RightArmTarget != 0f )
        {
            m_RightArmTarget                = 0f;

            if ( m_RightArmLayerWeightTweener != null )
            {
                m_RightArmLayerWeightTweener.Kill();
            }

            m_RightArmLayerWeightTweener    = DOTween.To(() => m_CurrentRightArmLayerWeight, x => m_CurrentRightArmLayerWeight = x, m_RightArmTarget, ANIMATION_BLEND_DURATION)
                                                         .OnUpdate(OnRightArmLayerWeightUpdate);

            SetCharacterHeadEatPreviewAnimation(false);
        }
    }

    /// <summary>
    /// Mirror of RaiseRightArm for the left arm layer, sharing the same raised-index tween and head
    /// preview handling.
    /// </summary>
    public void RaiseLeftArm(bool isPreviewingEating = false)
    {
        if ( m_LeftArmTarget != 1f )
        {
            m_LeftArmTarget                 = 1f;

            if ( m_LeftArmLayerWeightTweener != null )
            {
                m_LeftArmLayerWeightTweener.Kill();
            }

            m_LeftArmLayerWeightTweener     = DOTween.To(() => m_CurrentLeftArmLayerWeight, x => m_CurrentLeftArmLayerWeight = x, m_LeftArmTarget, ANIMATION_BLEND_DURATION)
                                                     .OnUpdate(OnLeftArmLayerWeightUpdate);
        }

        if (m_RaisedArmAnimationIndexTweener != null)
        {
            m_RaisedArmAnimationIndexTweener.Kill();
            m_RaisedArmAnimationIndexTweener = null;
        }
        float raisedIndex = isPreviewingEating ? RAISED_ARM_EAT_PREVIEW_INDEX : RAISED_ARM_NORMAL_ANIM_INDEX;
        m_RaisedArmAnimationIndexTweener = DOTween.To(() => m_CurrentRaisedArmAnimationIndexValue, x => m_CurrentRaisedArmAnimationIndexValue = x, raisedIndex, ANIMATION_BLEND_DURATION)
                                                  .OnUpdate(OnRaiseArmAnimationIndexUpdate);

        SetCharacterHeadEatPreviewAnimation(isPreviewingEating);
    }

    /// <summary>
    /// Mirror of LowerRightArm: cancels left hand layers and lowers the two-hands layer every call.
    /// </summary>
    public void LowerLeftArm()
    {
        CancelLeftHandAnimation();

        LowerTwoHandsArms();

        if ( m_LeftArmTarget != 0f )
        {
            m_LeftArmTarget                 = 0f;

            if ( m_LeftArmLayerWeightTweener != null )
            {
                m_LeftArmLayerWeightTweener.Kill();
            }

            m_LeftArmLayerWeightTweener     = DOTween.To(() => m_CurrentLeftArmLayerWeight, x => m_CurrentLeftArmLayerWeight = x, m_LeftArmTarget, ANIMATION_BLEND_DURATION)
                                                     .OnUpdate(OnLeftArmLayerWeightUpdate);

            SetCharacterHeadEatPreviewAnimation(false);
        }
    }
    /// <summary>
    /// Right then left, both with the same preview flag, so the shared index tween ends up being
    /// the one started by the left arm.
    /// </summary>
    public void RaiseBothArms(bool isPreviewingEating = false)
    {
        RaiseRightArm(isPreviewingEating);

        RaiseLeftArm(isPreviewingEating);
    }


    /// <summary>
    /// Both arms' hand layers are cancelled and the two-hands layer lowered twice; the second call
    /// finds it already targeted at 0.
    /// </summary>
    public void LowerBothArms()
    {
        LowerRightArm();

        LowerLeftArm();
    }

    /// <summary>
    /// Weight tween to 1 for the special hold layer, skipped when already targeting 1.
    /// </summary>
    public void RaiseSpecialHoldLayer()
    {
        if (m_SpecialHoldObjectTarget != 1f)
        {
            m_SpecialHoldObjectTarget = 1f;

            if (m_SpecialHoldObjectLayerWeightTweener != null)
            {
                m_SpecialHoldObjectLayerWeightTweener.Kill();
            }

            m_SpecialHoldObjectLayerWeightTweener = DOTween.To(() => m_CurrentSpecialHoldObjectLayerWeight, x => m_CurrentSpecialHoldObjectLayerWeight = x, m_SpecialHoldObjectTarget, ANIMATION_BLEND_DURATION)
                                                           .OnUpdate(OnSpecialHoldLayerWeightUpdate);
        }
    }

    public void LowerSpecialHoldLayer()
    {
        if (m_SpecialHoldObjectTarget != 0f)
        {
            m_SpecialHoldObjectTarget = 0f;

            if (m_SpecialHoldObjectLayerWeightTweener != null)
            {
                m_SpecialHoldObjectLayerWeightTweener.Kill();
            }

            m_SpecialHoldObjectLayerWeightTweener = DOTween.To(() => m_CurrentSpecialHoldObjectLayerWeight, x => m_CurrentSpecialHoldObjectLayerWeight = x, m_SpecialHoldObjectTarget, ANIMATION_BLEND_DURATION)
                                                           .OnUpdate(OnSpecialHoldLayerWeightUpdate);
        }
    }

    /// <summary>
    /// Raises the left arm without eat preview, then sets hand rotation and finger grasp from the
    /// object's spec for this character.
    /// </summary>
    public void CatchObjectWithLeftHand(InteractiveObject interactiveObject)
    {
        RaiseLeftArm(false);

        AdjustLeftHandAnimations(interactiveObject);
    }

    public void CatchObjectWithRightHand(InteractiveObject interactiveObject)
    {
        RaiseRightArm(false);

        AdjustRightHandAnimations(interactiveObject);
    }

    /// <summary>
    /// Requires an InHandSpecificationsComponent on the object, since it is used without a null
    /// check. A special trigger lowers both arms, plays the trigger, and may raise the special hold
    /// layer. Otherwise the generic two-hands pose is built from the spec.
    /// </summary>
    public void CatchObjectWithBothHands(InteractiveObject interactiveObject)
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        eCharacterAnimationTriggers specialAnimationTrigger = inHandSpecificationsComponent.GetNextCharacterAnimationTrigger(true);

        if (specialAnimationTrigger != eCharacterAnimationTriggers.NONE)
        {
            LowerBothArms();

            PlayTrigger(specialAnimationTrigger);

            if (inHandSpecificationsComponent.IsUsingSpecialHoldObjectLayer())
            {
                RaiseSpecialHoldLayer();

                float objectIndex = inHandSpecificationsComponent.GetNextCharacterAnimationIndexInLayer();
                // -1 from the spec is written as index 0. The float goes to the body animator
                // only, bypassing the head mirroring.
                if (objectIndex != -1)
                {
                    m_BodyAnimator.SetFloat(m_FloatToHashDictionary[eCharacterAnimationFloats.SPECIAL_OBJECT_HOLD_INDEX], objectIndex);
                }
                else
                {
                    m_BodyAnimator.SetFloat(m_FloatToHashDictionary[eCharacterAnimationFloats.SPECIAL_OBJECT_HOLD_INDEX], 0);
                }
            }
        }
        else
        {
            // The special hold layer is dropped so it cannot override the generic two-hands pose.
            LowerSpecialHoldLayer();

            RaiseTwoHandsArms(interactiveObject);
            AdjustLeftHandAnimations(interactiveObject);
            AdjustRightHandAnimations(interactiveObject);
        }
    }

    /**
     * Start Sitting : As the character will sit, it will play an anim where he sits on the ground,
     * which will help a bit for the ground references
     * */
    virtual public void Sit(eCharacterSitIdleAnimationType sitAnimationType)
    {
        // Legs-bend weight and the body-only SIT_BOOL change only when not already sitting. The
        // sit type is always stored, written as a float to both animators, and followed by a
        // random sit clip. Example: a type with value 3 sets SIT_TYPE_INDEX to 3 and sends (-1, 3)
        // to the helper.
        if ( m_LegsBendTarget != 1f )
        {
            m_LegsBendTarget    = 1f;

            SetBodyAnimatorBool(eCharacterAnimationBools.SIT_BOOL, true);

            if ( m_LegsBendLayerWeightTweener != null )
            {
                m_LegsBendLayerWeightTweener.Kill();
            }

            m_LegsBendLayerWeightTweener = DOTween.To(() => m_CurrentLegsBendLayerWeight, x => m_CurrentLegsBendLayerWeight = x, m_LegsBendTarget, ANIMATION_BLEND_DURATION)
                                                  .OnUpdate(OnLegsBendLayerWeightUpdate);
        }

        m_CurrentSitAnimationIndex  = sitAnimationType;
        float sitAnimationIndex     = (int)sitAnimationType;
        SetAnimatorFloat(eCharacterAnimationFloats.SIT_TYPE_INDEX, sitAnimationIndex);

        PlayRandomSitAnimation();

        if (m_AnimationControllerTalkingHelper != null)
        {
            m_AnimationControllerTalkingHelper.ProcessAnimatorUpdated(-1, sitAnimationIndex);
        }
    }

    /// <summary>
    /// The POOL_IDLE_BOOL is written to both animators on every call, but the layer weight tween
    /// starts only when the target flips.
    /// </summary>
    virtual public void SetPoolLayerWeightStatus(bool isPoolLayerActive)
    {
        float layerTargetValue = isPoolLayerActive ? 1f : 0f;

        SetAnimatorBool(eCharacterAnimationBools.POOL_IDLE_BOOL, isPoolLayerActive);

        if (m_PoolIdleLayerWeightTarget != layerTargetValue)
        {
            m_PoolIdleLayerWeightTarget = layerTargetValue;

            if (m_PoolIdleLayerWeightTweener != null)
            {
                m_PoolIdleLayerWeightTweener.Kill();
                m_PoolIdleLayerWeightTweener    = null;
            }

            m_PoolIdleLayerWeightTweener        = DOTween.To(() => m_CurrentPoolIdleLayerWeight, x => m_CurrentPoolIdleLayerWeight = x, m_PoolIdleLayerWeightTarget, ANIMATION_BLEND_DURATION)
                                                         .OnUpdate(OnPoolIdleLayerWeightUpdate);
        }
    }

    /**
         * Stop sitting : Play the "StandUp" animation, which smooth a bit the height transition
         * */
    virtual public void StandUp(bool doSeamlessAssist = true)
    {
        // Does nothing while the target is already 0. Otherwise it clears SIT_BOOL on the body,
        // blends the legs layer out over 0.25 s, and optionally runs the height assist.
        if ( m_LegsBendTarget != 0f )
        {
            m_LegsBendTarget    = 0f;

            SetBodyAnimatorBool(eCharacterAnimationBools.SIT_BOOL, false);

            if ( m_LegsBendLayerWeightTweener != null )
            {
                m_LegsBendLayerWeightTweener.Kill();
            }

            m_LegsBendLayerWeightTweener = DOTween.To(() => m_CurrentLegsBendLayerWeight, x => m_CurrentLegsBendLayerWeight = x, m_LegsBendTarget, ANIMATION_BLEND_DURATION)
                                                  .OnUpdate(OnLegsBendLayerWeightUpdate);

            if (doSeamlessAssist)
            {
                PlayStandUpHeightSeamlessAssist();
            }
        }
    }
    /// <summary>
    /// No blend and no height assist: the weight is set to 0 at once. The seamless-assist tween is
    /// left untouched.
    /// </summary>
    virtual public void StandUpImmediately()
    {
        if (m_LegsBendLayerWeightTweener != null)
        {
            m_LegsBendLayerWeightTweener.Kill();
            m_LegsBendLayerWeightTweener    = null;
        }
        m_LegsBendTarget                    = 0f;
        SetBodyAnimatorBool(eCharacterAnimationBools.SIT_BOOL, false);

        m_CurrentLegsBendLayerWeight        = 0f;
        m_BodyAnimator.SetLayerWeight(LEGS_BEND_LAYER, m_CurrentLegsBendLayerWeight);
    }

    /// <summary>
    /// Drag events pass straight to the drag controller.
    /// </summary>
    public void OnDragBegin()
    {
        m_CharacterDragController.OnDragBegin();
    }

    public void OnDragMoved()
    {
        m_CharacterDragController.OnDragMoved();
    }

    public void OnDragEnd()
    {
        m_CharacterDragController.OnDragEnd();
    }

    /// <summary>
    /// The trigger comes from the character's current need and wish; see GetWishAnimationTrigger.
    /// </summary>
    public void OnNewWishReceived()
    {
        eCharacterAnimationTriggers wishTrigger = GetWishAnimationTrigger();

        PlayTrigger(wishTrigger);
    }
    /// <summary>
    /// A completed wish plays IDLE_HAPPY through PlayTrigger, ending idle behaviour.
    /// </summary>
    public void OnWishCompleted()
    {
        PlayTrigger(eCharacterAnimationTriggers.IDLE_HAPPY);
    }

    /// <summary>
    /// Only the first listed body part is considered. Random.Range(1, 3) yields 1 or 2, giving each
    /// paired trigger a 50 percent chance. SHOES reuse the BOTTOM triggers, NECK uses TOP01, and
    /// GLOVES or unlisted parts play nothing.
    /// </summary>
    virtual public void OnNewCustomizationAdded(CharacterCustomizationComponent characterCustomizationComponent)
    {
        List<eCharacterCustomizationBodyParts> newCustomizationComponentBodyParts   = characterCustomizationComponent.BodyParts;

        if ( newCustomizationComponentBodyParts.Count > 0 )
        {
            switch ( newCustomizationComponentBodyParts[0] )
            {
                case eCharacterCustomizationBodyParts.TOP:
                    if (UnityEngine.Random.Range(1, 3) == 1)
                    {
                        PlayTrigger(eCharacterAnimationTriggers.NEW_CUSTOMIZATION_TOP01);
                    }
                    else
                    {
                        PlayTrigger(eCharacterAnimationTriggers.NEW_CUSTOMIZATION_TOP02);
                    }
                    break;
                case eCharacterCustomizationBodyParts.BOTTOM:
                    if (UnityEngine.Random.Range(1, 3) == 1)
                    {
                        PlayTrigger(eCharacterAnimationTriggers.NEW_CUSTOMIZATION_BOTTOM01);
                    }
                    else
                    {
                        PlayTrigger(eCharacterAnimationTriggers.NEW_CUSTOMIZATION_BOTTOM02);
                    }
                    break;
                case eCharacterCustomizationBodyParts.SHOES:
                    if (UnityEngine.Random.Range(1, 3) == 1)
                    {
                        PlayTrigger(eCharacterAnimationTriggers.NEW_CUSTOMIZATION_BOTTOM01);
                    }
                    else
                    {
                        PlayTrigger(eCharacterAnimationTriggers.NEW_CUSTOMIZATION_BOTTOM02);
                    }
                    break;
                case eCharacterCustomizationBodyParts.HAIR:
                case eCharacterCustomizationBodyParts.HAT:
                case eCharacterCustomizationBodyParts.GLASSES:

                    // Uniform pick among the four entries of HEAD_REACTION_LIST.
                    eCharacterAnimationTriggers randomHeadReaction = HEAD_REACTION_LIST[UnityEngine.Random.Range(0, HEAD_REACTION_LIST.Count)];
                    PlayTrigger(randomHeadReaction);
                    break;
                case eCharacterCustomizationBodyParts.NECK:
                    PlayTrigger(eCharacterAnimationTriggers.NEW_CUSTOMIZATION_TOP01);
                    break;
                case eCharacterCustomizationBodyParts.GLOVES:
                    break;
            }
        }
    }

    /// <summary>
    /// Only invokes the subscribed action; the phone object itself is handled by whoever
    /// subscribed.
    /// </summary>
    public void ShowCellPhone()
    {
        if ( m_ShowCellPhoneAction != null )
        {
            m_ShowCellPhoneAction();
        }
    }

    public void HideCellPhone()
    {
        if ( m_HideCellPhoneAction != null )
        {
            m_HideCellPhoneAction();
        }
    }

    /// <summary>
    /// Forwarded to the IK animator when assigned.
    /// </summary>
    public void LookAtWorldPosition(Vector3 worldPosition, bool snap = false)
    {
        if ( m_CharacterIKAnimator != null )
        {
            m_CharacterIKAnimator.LookAtWorldPosition(worldPosition, snap);
        }
    }

    /// <summary>
    /// A custom speed is applied only when it is above 0; the default -1 leaves the IK animator's
    /// current max speed.
    /// </summary>
    public void LookAtTransform(Transform objectToLookAt, Vector3 offset, bool clampZPosition, bool snap = false, float customLookAtSmoothDampSpeed = -1)
    {
        if ( m_CharacterIKAnimator != null )
        {
            m_CharacterIKAnimator.LookAtTransform(objectToLookAt, offset, clampZPosition, snap);

            if ( customLookAtSmoothDampSpeed > 0 )
            {
                m_CharacterIKAnimator.SetTargetSmoothDampMaxSpeed(customLookAtSmoothDampSpeed);
            }
        }
    }

    /// <summary>
    /// Forwarded to the IK animator when assigned, with the same snap choice.
    /// </summary>
    public void StopLookAtTransform(bool snap = false)
    {
        if ( m_CharacterIKAnimator != null )
        {
            m_CharacterIKAnimator.StopLookAtTransform(snap);
        }
    }

    /// <summary>
    /// Written to both animators, like every SetAnimatorFloat call.
    /// </summary>
    public void SetMusicPlaySpeedMultiplier(float speedMultiplier)
    {
        SetAnimatorFloat(eCharacterAnimationFloats.MUSIC_PLAY_SPEED, speedMultiplier);
    }

    /// <summary>
    /// Returns -1 for a name not in the map. The map is empty before Init, so reads then also give
    /// -1.
    /// </summary>
    public float GetBodyAnimatorFloat(eCharacterAnimationFloats animationFloatEnum)
    {
        if ( m_FloatToHashDictionary.ContainsKey(animationFloatEnum) )
        {
            int animationFloatHash      = m_FloatToHashDictionary[animationFloatEnum];
            return m_BodyAnimator.GetFloat(animationFloatHash);
        }

        return -1f;
    }

    /// <summary>
    /// Head counterpart; -1 for unknown names as well.
    /// </summary>
    public float GetHeadAnimatorFloat(eCharacterAnimationFloats animationFloatEnum)
    {
        if (m_FloatToHashDictionary.ContainsKey(animationFloatEnum))
        {
            int animationFloatHash      = m_FloatToHashDictionary[animationFloatEnum];
            return m_HeadAnimator.GetFloat(animationFloatHash);
        }

        return -1f;
    }

    /// <summary>
    /// Goes through PlayTrigger, so it also hides the phone and ends idle behaviour.
    /// </summary>
    public void PlayMusicSoloAnimation(MusicInstrument.eInstruments instrumentType)
    {
        PlayTrigger(eCharacterAnimationTriggers.PLAY_SOLO);
    }

    /// <summary>
    /// Resets the last recorded trigger on each animator, if any was recorded.
    /// </summary>
    public void ResetLastTrigger()
    {
        ResetLastBodyTrigger();
        ResetLastHeadTrigger();
    }

    /// <summary>
    /// Called once from Init. Every map uses Add, so a second call throws on duplicate keys.
    /// </summary>
    protected void FeedDictionaries()
    {
        FeedAnimToHashDictionary();
        FeedTriggerToHashDictionary();
        FeedBoolToHashDictionary();
        FeedIntToHashDictionary();
        FeedFloatToHashDictionary();
        FeedCharacterAnimShuffleBagDictionary();
    }
    /// <summary>
    /// Each key's value is Animator.StringToHash of the enum name, matching how Animator hashes
    /// state names.
    /// </summary>
    protected void FeedAnimToHashDictionary()
    {
        Array animations = Enum.GetValues(typeof(eCharacterAnimation));

        foreach (eCharacterAnimation animation in animations)
        {
            m_AnimToHashDictionary.Add(animation, Animator.StringToHash(animation.ToString()));
        }
    }

    protected void FeedTriggerToHashDictionary()
    {
        Array triggers = Enum.GetValues(typeof(eCharacterAnimationTriggers));

        foreach (eCharacterAnimationTriggers trigger in triggers)
        {
            m_TriggerToHashDictionary.Add(trigger, Animator.StringToHash(trigger.ToString()));
        }
    }

    protected void FeedBoolToHashDictionary()
    {
        Array boolAnimations = Enum.GetValues(typeof(eCharacterAnimationBools));

        foreach (eCharacterAnimationBools boolAnimation in boolAnimations)
        {
            m_BoolToHashDictionary.Add(boolAnimation, Animator.StringToHash(boolAnimation.ToString()));
        }
    }

    protected void FeedIntToHashDictionary()
    {
        Array intAnimations = Enum.GetValues(typeof(eCharacterAnimationInts));

        foreach (eCharacterAnimationInts intAnimation in intAnimations)
        {
            m_IntToHashDictionary.Add(intAnimation, Animator.StringToHash(intAnimation.ToString()));
        }
    }

    protected void FeedFloatToHashDictionary()
    {
        Array floatAnimations = Enum.GetValues(typeof(eCharacterAnimationFloats));

        foreach (eCharacterAnimationFloats floatAnimation in floatAnimations)
        {
            m_FloatToHashDictionary.Add(floatAnimation, Animator.StringToHash(floatAnimation.ToString()));
        }
    }

    /// <summary>
    /// Rebuilt from the serialized list; a duplicate bag Id makes Add throw ArgumentException.
    /// </summary>
    protected void FeedCharacterAnimShuffleBagDictionary()
    {
        m_CharacterAnimShuffleIntBagDictionary  = new Dictionary<string, CharacterAnimShuffleIntBag>(m_CharacterAnimShuffleIntBags.Count);

        for (int i = 0; i < m_CharacterAnimShuffleIntBags.Count; i++)
        {
            CharacterAnimShuffleIntBag bag      = m_CharacterAnimShuffleIntBags[i];

            m_CharacterAnimShuffleIntBagDictionary.Add(bag.Id, bag);
        }
    }

    /// <summary>
    /// Base layer only. Outside a transition the current state's tag is tested; during one, the
    /// transition's user name is tested instead. &amp;&amp; binds tighter than ||, so the two
    /// checks are alternatives. Example: mid-blend from IDLE to EAT, IsEatAnimPlaying is true only
    /// if that transition is named EAT.
    /// </summary>
    protected bool IsAnimPlaying(string tag)
    {
        if ( !m_BodyAnimator.IsInTransition(0) && m_BodyAnimator.GetCurrentAnimatorStateInfo(0).IsTag(tag) ||
             m_BodyAnimator.IsInTransition(0) && m_BodyAnimator.GetAnimatorTransitionInfo(0).IsUserName(tag) )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// int.MaxValue marks "no trigger yet", so nothing is reset before the first trigger.
    /// </summary>
    protected void ResetLastBodyTrigger()
    {
        if (m_LastBodyTriggerCalled != int.MaxValue)
        {
            m_BodyAnimator.ResetTrigger(m_LastBodyTriggerCalled);
        }
    }

    protected void ResetLastHeadTrigger()
    {
        if (m_LastHeadTriggerCalled != int.MaxValue)
        {
            m_HeadAnimator.ResetTrigger(m_LastHeadTriggerCalled);
        }
    }

    /// <summary>
    /// Only READ and IDLE have direct Play equivalents here; any other trigger returns false and
    /// the caller sets the real trigger.
    /// </summary>
    protected bool TryConvertTriggerToFunction(eCharacterAnimationTriggers trigger)
    {
        // If the animator already has a play called on this frame, play trigger is pointless.
        // This occurs when some other animation has a trigger sent to it, this new trigger will overtake the previous one since it's
        // contain transition, not idle.
        if ( m_HasPlayAnimationCalledOnHeadThisFrame || m_HasPlayAnimationCalledOnBodyThisFrame )
        {
            return false;
        }

        bool hasBeenConverted = false;

        switch (trigger)
        {
            case eCharacterAnimationTriggers.READ:
                ResetLastTrigger();
                PlayRandomReadAnimation();
                hasBeenConverted = true;
                break;

            case eCharacterAnimationTriggers.IDLE:
                ResetLastTrigger();
                PlayAnimation(eCharacterAnimation.IDLE);
                hasBeenConverted = true;
                break;

            default:
                break;
        }

        // The converted trigger's hash is recorded on both animators, so the next trigger call
        // resets it like a real one.
        if ( hasBeenConverted )
        {
            int triggerHash             = m_TriggerToHashDictionary[trigger];
            m_LastBodyTriggerCalled     = triggerHash;
            m_LastHeadTriggerCalled     = triggerHash;
        }

        return hasBeenConverted;
    }

    /// <summary>
    /// Lowering both arms also lowers the two-hands layer and sets the opening target to 0. The
    /// raise below then kills that tween and sets the target to 1. Example: a spec opening of 0
    /// equals the target just reset, so no new opening tween starts and the cancel tween to 0 keeps
    /// running.
    /// </summary>
    protected void RaiseTwoHandsArms(InteractiveObject interactiveObject)
    {
        LowerBothArms();

        if ( m_TwoHandsArmsTarget != 1f )
        {
            m_TwoHandsArmsTarget    = 1f;

            if ( m_TwoHandsArmsLayerWeightTweener != null )
            {
                m_TwoHandsArmsLayerWeightTweener.Kill();
            }

            m_TwoHandsArmsLayerWeightTweener    = DOTween.To(() => m_CurrentTwoHandsArmsLayerWeight, x => m_CurrentTwoHandsArmsLayerWeight = x, m_TwoHandsArmsTarget, ANIMATION_BLEND_DURATION)
                                                         .OnUpdate(OnTwoHandsArmsLayerWeightUpdate);
        }

        AdjustTwoHandsArmOpening(interactiveObject);
    }

    protected void LowerTwoHandsArms()
    {
        if ( m_TwoHandsArmsTarget != 0f )
        {
            m_TwoHandsArmsTarget    = 0f;

            if ( m_TwoHandsArmsLayerWeightTweener != null )
            {
                m_TwoHandsArmsLayerWeightTweener.Kill();
            }

            m_TwoHandsArmsLayerWeightTweener    = DOTween.To(() => m_CurrentTwoHandsArmsLayerWeight, x => m_CurrentTwoHandsArmsLayerWeight = x, m_TwoHandsArmsTarget, ANIMATION_BLEND_DURATION)
                                                         .OnUpdate(OnTwoHandsArmsLayerWeightUpdate);
        }

        CancelTwoHandsArmOpening();
    }

    /// <summary>
    /// Gets the arm opening for this character from the object's spec. It is tweened only when it
    /// differs from the current target.
    /// </summary>
    protected void AdjustTwoHandsArmOpening(InteractiveObject interactiveObject)
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        float inHandSpecificationsArmsOpening                       = inHandSpecificationsComponent.GetArmsOpening(m_CharacterComponent.CharacterName);

        if ( m_TwoHandsArmsOpeningTarget != inHandSpecificationsArmsOpening )
        {
            m_TwoHandsArmsOpeningTarget     = inHandSpecificationsArmsOpening;

            if ( m_TwoHandsArmOpeningFloatTweener != null )
            {
                m_TwoHandsArmOpeningFloatTweener.Kill();
            }

            m_TwoHandsArmOpeningFloatTweener = DOTween.To(() => m_CurrentTwoHandsArmOpeningValue, x => m_CurrentTwoHandsArmOpeningValue = x, m_TwoHandsArmsOpeningTarget, ANIMATION_BLEND_DURATION)
                                                      .OnUpdate(OnTwoHandsArmsOpeningUpdate);
        }
    }

    /// <summary>
    /// Always restarts a tween to 0, even if the opening is already 0.
    /// </summary>
    protected void CancelTwoHandsArmOpening()
    {
        m_TwoHandsArmsOpeningTarget     = 0f;

        if ( m_TwoHandsArmOpeningFloatTweener != null )
        {
            m_TwoHandsArmOpeningFloatTweener.Kill();
        }

        m_TwoHandsArmOpeningFloatTweener = DOTween.To(() => m_CurrentTwoHandsArmOpeningValue, x => m_CurrentTwoHandsArmOpeningValue = x, m_TwoHandsArmsOpeningTarget, ANIMATION_BLEND_DURATION)
                                                  .OnUpdate(OnTwoHandsArmsOpeningUpdate);
    }

    /// <summary>
    /// Layer weights are always re-tweened to 1, restarting each call. The rotation and grasp
    /// floats are tweened only when the character-specific value differs from the current target.
    /// </summary>
    protected void AdjustLeftHandAnimations(InteractiveObject interactiveObject)
    {
        // Adjust Hands Rotation
        InHandSpecificationsComponent inHandSpecificationsComponent     = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        // Both values depend on the character name, so the same object can pose different
        // characters' hands differently.
        float inHandSpecificationsHandsRotation                         = inHandSpecificationsComponent.GetHandsRotation(m_CharacterComponent.CharacterName);
        float inHandSpecificationsFingersGrasp                          = inHandSpecificationsComponent.GetFingersGrasp(m_CharacterComponent.CharacterName);

        if (m_LeftHandLayerWeightTweener != null)
        {
            m_LeftHandLayerWeightTweener.Kill();
        }

        m_LeftHandLayerWeightTweener = DOTween.To(() => m_CurrentLeftHandLayerWeight, x => m_CurrentLeftHandLayerWeight = x, 1f, ANIMATION_BLEND_DURATION)
                                              .OnUpdate(OnLeftHandLayerWeightUpdate);

        if (m_LeftHandTarget != inHandSpecificationsHandsRotation)
        {
            m_LeftHandTarget     = inHandSpecificationsHandsRotation;

            if (m_LeftHandFloatTweener != null)
            {
                m_LeftHandFloatTweener.Kill();
            }

            m_LeftHandFloatTweener = DOTween.To(() => m_CurrentLeftHandValue, x => m_CurrentLeftHandValue = x, m_LeftHandTarget, ANIMATION_BLEND_DURATION)
                                            .OnUpdate(OnLeftHandValueUpdate);
        }

        // Adjust fingers grasp
        if (m_LeftFingersLayerWeightTweener != null)
        {
            m_LeftFingersLayerWeightTweener.Kill();
        }

        m_LeftFingersLayerWeightTweener = DOTween.To(() => m_CurrentLeftFingersLayerWeight, x => m_CurrentLeftFingersLayerWeight = x, 1f, ANIMATION_BLEND_DURATION)
                                                 .OnUpdate(OnLeftFingersLayerWeightUpdate);

        if (m_LeftFingersTarget != inHandSpecificationsFingersGrasp)
        {
            m_LeftFingersTarget = inHandSpecificationsFingersGrasp;

            if (m_LeftFingersFloatTweener != null)
            {
                m_LeftFingersFloatTweener.Kill();
            }

            m_LeftFingersFloatTweener = DOTween.To(() => m_CurrentLeftFingersValue, x => m_CurrentLeftFingersValue = x, m_LeftFingersTarget, ANIMATION_BLEND_DURATION)
                                               .OnUpdate(OnLeftFingersValueUpdate);
        }
    }

    /// <summary>
    /// Right-hand mirror of AdjustLeftHandAnimations, driving the right rotation and grasp layers
    /// and floats.
    /// </summary>
    protected void AdjustRightHandAnimations(InteractiveObject interactiveObject)
    {
        // Adjust Hands Rotation
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        float inHandSpecificationsHandsRotation                     = inHandSpecificationsComponent.GetHandsRotation(m_CharacterComponent.CharacterName);
        float inHandSpecificationsFingersGrasp                      = inHandSpecificationsComponent.GetFingersGrasp(m_CharacterComponent.CharacterName);

        if (m_RightHandLayerWeightTweener != null)
        {
            m_RightHandLayerWeightTweener.Kill();
        }

        m_RightHandLayerWeightTweener = DOTween.To(() => m_CurrentRightHandLayerWeight, x => m_CurrentRightHandLayerWeight = x, 1f, ANIMATION_BLEND_DURATION)
                                               .OnUpdate(OnRightHandLayerWeightUpdate);

        if (m_RightHandTarget != inHandSpecificationsHandsRotation)
        {
            m_RightHandTarget = inHandSpecificationsHandsRotation;

            if (m_RightHandFloatTweener != null)
            {
                m_RightHandFloatTweener.Kill();
            }

            m_RightHandFloatTweener = DOTween.To(() => m_CurrentRightHandValue, x => m_CurrentRightHandValue = x, m_RightHandTarget, ANIMATION_BLEND_DURATION)
                                             .OnUpdate(OnRightHandValueUpdate);
        }

        // Adjust fingers grasp
        if (m_RightFingersLayerWeightTweener != null)
        {
            m_RightFingersLayerWeightTweener.Kill();
        }

        m_RightFingersLayerWeightTweener = DOTween.To(() => m_CurrentRightFingersLayerWeight, x => m_CurrentRightFingersLayerWeight = x, 1f, ANIMATION_BLEND_DURATION)
                                                  .OnUpdate(OnRightFingersLayerWeightUpdate);

        if (m_RightFingersTarget != inHandSpecificationsFingersGrasp)
        {
            m_RightFingersTarget = inHandSpecificationsFingersGrasp;

            if (m_RightFingersFloatTweener != null)
            {
                m_RightFingersFloatTweener.Kill();
            }

            m_RightFingersFloatTweener = DOTween.To(() => m_CurrentRightFingersValue, x => m_CurrentRightFingersValue = x, m_RightFingersTarget, ANIMATION_BLEND_DURATION)
                                                .OnUpdate(OnRightFingersValueUpdate);
        }
    }

    /// <summary>
    /// Unconditionally tweens the right hand rotation and finger layers and their floats to 0,
    /// killing any tween already running on them.
    /// </summary>
    protected void CancelRightHandAnimation()
    {
        if (m_RightHandLayerWeightTweener != null)
        {
            m_RightHandLayerWeightTweener.Kill();
        }

        m_RightHandLayerWeightTweener = DOTween.To(() => m_CurrentRightHandLayerWeight, x => m_CurrentRightHandLayerWeight = x, 0f, ANIMATION_BLEND_DURATION)
                                               .OnUpdate(OnRightHandLayerWeightUpdate);

        m_RightHandTarget = 0f;

        if (m_RightHandFloatTweener != null)
        {
            m_RightHandFloatTweener.Kill();
        }

        m_RightHandFloatTweener = DOTween.To(() => m_CurrentRightHandValue, x => m_CurrentRightHandValue = x, m_RightHandTarget, ANIMATION_BLEND_DURATION)
                                         .OnUpdate(OnRightHandValueUpdate);

        // Adjust fingers grasp
        if (m_RightFingersLayerWeightTweener != null)
        {
            m_RightFingersLayerWeightTweener.Kill();
        }

        m_RightFingersLayerWeightTweener = DOTween.To(() => m_CurrentRightFingersLayerWeight, x => m_CurrentRightFingersLayerWeight = x, 0f, ANIMATION_BLEND_DURATION)
                                                  .OnUpdate(OnRightFingersLayerWeightUpdate);

        m_RightFingersTarget = 0f;

        if (m_RightFingersFloatTweener != null)
        {
            m_RightFingersFloatTweener.Kill();
        }

        m_RightFingersFloatTweener = DOTween.To(() => m_CurrentRightFingersValue, x => m_CurrentRightFingersValue = x, m_RightFingersTarget, ANIMATION_BLEND_DURATION)
                                            .OnUpdate(OnRightFingersValueUpdate);
    }

    /// <summary>
    /// Left-hand mirror of CancelRightHandAnimation.
    /// </summary>
    protected void CancelLeftHandAnimation()
    {
        if (m_LeftHandLayerWeightTweener != null)
        {
            m_LeftHandLayerWeightTweener.Kill();
        }

        m_LeftHandLayerWeightTweener = DOTween.To(() => m_CurrentLeftHandLayerWeight, x => m_CurrentLeftHandLayerWeight = x, 0f, ANIMATION_BLEND_DURATION)
                                              .OnUpdate(OnLeftHandLayerWeightUpdate);

        m_LeftHandTarget = 0f;

        if (m_LeftHandFloatTweener != null)
        {
            m_LeftHandFloatTweener.Kill();
        }

        m_LeftHandFloatTweener = DOTween.To(() => m_CurrentLeftHandValue, x => m_CurrentLeftHandValue = x, m_LeftHandTarget, ANIMATION_BLEND_DURATION)
                                        .OnUpdate(OnLeftHandValueUpdate);

        // Adjust fingers grasp
        if (m_LeftFingersLayerWeightTweener != null)
        {
            m_LeftFingersLayerWeightTweener.Kill();
        }

        m_LeftFingersLayerWeightTweener = DOTween.To(() => m_CurrentLeftFingersLayerWeight, x => m_CurrentLeftFingersLayerWeight = x, 0f, ANIMATION_BLEND_DURATION)
                                                 .OnUpdate(OnLeftFingersLayerWeightUpdate);

        m_LeftFingersTarget = 0f;

        if (m_LeftFingersFloatTweener != null)
        {
            m_LeftFingersFloatTweener.Kill();
        }

        m_LeftFingersFloatTweener = DOTween.To(() => m_CurrentLeftFingersValue, x => m_CurrentLeftFingersValue = x, m_LeftFingersTarget, ANIMATION_BLEND_DURATION)
                                           .OnUpdate(OnLeftFingersValueUpdate);
    }
    /// <summary>
    /// Update callbacks run on every tween step and copy the tweened field into the body animator;
    /// layer weights are never sent to the head animator.
    /// </summary>
    protected void OnLegsBendLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(LEGS_BEND_LAYER, m_CurrentLegsBendLayerWeight);
    }

    protected void OnRightArmLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(RIGHT_ARM_LAYER, m_CurrentRightArmLayerWeight);
    }

    protected void OnLeftArmLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(LEFT_ARM_LAYER, m_CurrentLeftArmLayerWeight);
    }

    /// <summary>
    /// Float callbacks go through SetBodyAnimatorFloat, so they write the body animator only and do
    /// nothing once the map is null.
    /// </summary>
    protected void OnRaiseArmAnimationIndexUpdate()
    {
        SetBodyAnimatorFloat(eCharacterAnimationFloats.RAISE_ARM_ANIMATION_INDEX, m_CurrentRaisedArmAnimationIndexValue);
    }

    protected void OnTwoHandsArmsLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(TWO_HANDS_OPENING_LAYER, m_CurrentTwoHandsArmsLayerWeight);
    }

    protected void OnLeftHandLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(LEFT_HAND_ROTATION_LAYER, m_CurrentLeftHandLayerWeight);
    }

    protected void OnRightHandLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(RIGHT_HAND_ROTATION_LAYER, m_CurrentRightHandLayerWeight);
    }

    protected void OnLeftFingersLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(LEFT_FINGERS_GRASP_LAYER, m_CurrentLeftFingersLayerWeight);
    }

    protected void OnRightFingersLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(RIGHT_FINGERS_GRASP_LAYER, m_CurrentRightFingersLayerWeight);
    }

    protected void OnPoolIdleLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(POOL_IDLE_LAYER, m_CurrentPoolIdleLayerWeight);
    }

    /// <summary>
    /// Pushes the tweened two-hands opening into TWO_HANDS_ARM_OPENING on the body.
    /// </summary>
    protected void OnTwoHandsArmsOpeningUpdate()
    {
        SetBodyAnimatorFloat(eCharacterAnimationFloats.TWO_HANDS_ARM_OPENING, m_CurrentTwoHandsArmOpeningValue);
    }

    protected void OnLeftHandValueUpdate()
    {
        SetBodyAnimatorFloat(eCharacterAnimationFloats.LEFT_HAND_ROTATION, m_CurrentLeftHandValue);
    }

    protected void OnRightHandValueUpdate()
    {
        SetBodyAnimatorFloat(eCharacterAnimationFloats.RIGHT_HAND_ROTATION, m_CurrentRightHandValue);
    }

    protected void OnLeftFingersValueUpdate()
    {
        SetBodyAnimatorFloat(eCharacterAnimationFloats.LEFT_FINGERS_GRASP, m_CurrentLeftFingersValue);
    }

    protected void OnRightFingersValueUpdate()
    {
        SetBodyAnimatorFloat(eCharacterAnimationFloats.RIGHT_FINGERS_GRASP, m_CurrentRightFingersValue);
    }

    /// <summary>
    /// Pushes the special hold weight into layer 9 of the body animator.
    /// </summary>
    protected void OnSpecialHoldLayerWeightUpdate()
    {
        m_BodyAnimator.SetLayerWeight(SPECIAL_HOLD_OBJECT_LAYER, m_CurrentSpecialHoldObjectLayerWeight);
    }

    /// <summary>
    /// Two legs: the body animator transform moves to the sit pelvis local Y in 0.15 s, then
    /// OnComplete brings it back to 0 over 0.25 s, 0.4 s in all. Skipped when the sit pelvis
    /// transform is unassigned.
    /// </summary>
    protected void PlayStandUpHeightSeamlessAssist()
    {
        if (m_PelvisWhenSitTransformForSeamlessAssist != null)
        {
            // A still-running drop or return leg is killed first so two moves do not fight over
            // local Y.
            if (m_SitSeemlessAssistTweener != null)
            {
                m_SitSeemlessAssistTweener.Kill();
            }

            // Matching body anim height relatively to the pelvis transfrom
            m_SitSeemlessAssistTweener = m_BodyAnimator.transform.DOLocalMoveY(m_PelvisWhenSitTransformForSeamlessAssist.localPosition.y, 0.15f)
                                                        .OnComplete(OnBodyAnimatorSnappedToSeemlessPosition);
        }
    }

    /// <summary>
    /// The return tween replaces the stored reference, so a later StandUp or OnDestroy can still
    /// kill it.
    /// </summary>
    protected void OnBodyAnimatorSnappedToSeemlessPosition()
    {
        m_SitSeemlessAssistTweener = m_BodyAnimator.transform.DOLocalMoveY(0f, ANIMATION_BLEND_DURATION);
    }

    /// <summary>
    /// Head animator only. Previewing sets idle index 9 and sit type 10 if not already
    /// approximately there. Ending a preview resets each to 0 only when it currently holds the
    /// preview value, so other indices are left alone.
    /// </summary>
    protected void SetCharacterHeadEatPreviewAnimation(bool isPreviewingEating)
    {
        if (isPreviewingEating)
        {
            // Smooth animations when Character looking at himself
            if ( !GetHeadAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX).ApproximatelyEqualsTo(FACE_STAND_EAT_PREVIEW_ANIM_INDEX) )
            {
                SetHeadAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, FACE_STAND_EAT_PREVIEW_ANIM_INDEX);
            }
            if ( !GetHeadAnimatorFloat(eCharacterAnimationFloats.SIT_TYPE_INDEX).ApproximatelyEqualsTo(FACE_SIT_EAT_PREVIEW_ANIM_INDEX) )
            {
                SetHeadAnimatorFloat(eCharacterAnimationFloats.SIT_TYPE_INDEX, FACE_SIT_EAT_PREVIEW_ANIM_INDEX);
            }
        }
        else
        {
            if ( GetHeadAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX).ApproximatelyEqualsTo(FACE_STAND_EAT_PREVIEW_ANIM_INDEX) )
            {
                SetHeadAnimatorFloat(eCharacterAnimationFloats.IDLE_ANIMATION_INDEX, FACE_STAND_NORMAL_ANIM_INDEX);
            }
            if ( GetHeadAnimatorFloat(eCharacterAnimationFloats.SIT_TYPE_INDEX).ApproximatelyEqualsTo(FACE_SIT_EAT_PREVIEW_ANIM_INDEX) )
            {
                SetHeadAnimatorFloat(eCharacterAnimationFloats.SIT_TYPE_INDEX, FACE_SIT_NORMAL_ANIM_INDEX);
            }
        }
    }

    /// <summary>
    /// Any weight above zero counts, so a layer still blending out reports active.
    /// </summary>
    protected bool IsAnimationLayerActive(int layerIndex)
    {
        return m_BodyAnimator.GetLayerWeight(layerIndex) > 0;
    }

    /// <summary>
    /// Looks up the character's needs handler and wish from the wish manager. The current need
    /// chooses the mapper; an unmapped need gives THINK_WISH.
    /// </summary>
    private eCharacterAnimationTriggers GetWishAnimationTrigger()
    {
        eCharacters             characterName                   = m_CharacterComponent.CharacterName;
        CharacterNeedsHandler   characterNeedsHandler           = GameServices.Instance.WishManagerService.GetCharacterNeedsHandler(characterName);
        Wish                    wish                            = GameServices.Instance.WishManagerService.GetCharacterWish(characterName);

        if ( WISH_ANIMATION_TO_CHARACTER_NEEDS_DICTIONARY.ContainsKey(characterNeedsHandler.CurrentCharacterNeeds) )
        {
            return WISH_ANIMATION_TO_CHARACTER_NEEDS_DICTIONARY[characterNeedsHandler.CurrentCharacterNeeds](wish);
        }

        return eCharacterAnimationTriggers.THINK_WISH;
    }

    /// <summary>
    /// Every hunger or thirst wish maps to the same trigger, whatever the wish.
    /// </summary>
    private static eCharacterAnimationTriggers GetHungerThirstAnimation(Wish wish)
    {
        return eCharacterAnimationTriggers.WISH_HUNGRY;
    }

    private static eCharacterAnimationTriggers GetPlayAnimation(Wish wish)
    {
        return eCharacterAnimationTriggers.WISH_GIDDY;
    }

    /// <summary>
    /// Only an ActivityWish whose object string names an eActivityType, other than the AnyBook
    /// string, is examined. COMPUTER and MOVIE_NIGHT give WISH_GIDDY and SLEEPING gives WISH_TIRED;
    /// everything else is THINK_WISH. The IsDefined check comes first so the Parse after it cannot
    /// fail.
    /// </summary>
    private static eCharacterAnimationTriggers GetRelaxationAnimation(Wish wish)
    {
        ActivityWish    activityWish    = wish as ActivityWish;

        if (activityWish != null && !string.IsNullOrEmpty(activityWish.WishedForObject) &&
            Enum.IsDefined(typeof(eActivityType), activityWish.WishedForObject) && activityWish.WishedForObject != ANY_BOOK_CHECK_HACK)
        {
            switch ( (eActivityType)Enum.Parse(typeof(eActivityType), activityWish.WishedForObject) )
            {
                case eActivityType.COMPUTER:
                case eActivityType.MOVIE_NIGHT:
                    return eCharacterAnimationTriggers.WISH_GIDDY;

                case eActivityType.SLEEPING:
                    return eCharacterAnimationTriggers.WISH_TIRED;
            }
        }

        return eCharacterAnimationTriggers.THINK_WISH;
    }

    /// <summary>
    /// PHOTOSHOOT wishes, whether social or activity, give WISH_PROUD; any other hygiene wish gives
    /// WISH_CLOTHING. wish.WishedForObject is read on the same object that was cast.
    /// </summary>
    private static eCharacterAnimationTriggers GetHygieneAnimation(Wish wish)
    {
        SocialWish      socialWish      = wish as SocialWish;

        if ( socialWish != null && !string.IsNullOrEmpty(socialWish.WishedForObject) && Enum.IsDefined(typeof(eActivityType), socialWish.WishedForObject) )
        {
            switch ((eActivityType)Enum.Parse(typeof(eActivityType), wish.WishedForObject))
            {
                case eActivityType.PHOTOSHOOT:
                    return eCharacterAnimationTriggers.WISH_PROUD;
            }
        }

        ActivityWish    activityWish    = wish as ActivityWish;
        if (activityWish != null && !string.IsNullOrEmpty(activityWish.WishedForObject) && Enum.IsDefined(typeof(eActivityType), activityWish.WishedForObject))
        {
            switch ((eActivityType)Enum.Parse(typeof(eActivityType), wish.WishedForObject))
            {
                case eActivityType.PHOTOSHOOT:
                    return eCharacterAnimationTriggers.WISH_PROUD;
            }
        }

        return eCharacterAnimationTriggers.WISH_CLOTHING;
    }

    /// <summary>
    /// Social needs always use the generic THINK_WISH trigger.
    /// </summary>
    private static eCharacterAnimationTriggers GetSocialAnimation(Wish wish)
    {
        return eCharacterAnimationTriggers.THINK_WISH;
    }

    private static eCharacterAnimationTriggers GetExerciseAnimation(Wish wish)
    {
        return eCharacterAnimationTriggers.WISH_GIDDY;
    }

    /// <summary>
    /// Runs once before the class is first used and fills the two static collections, so they are
    /// ready for any instance.
    /// </summary>
    static CharacterAnimationController()
    {
        WISH_ANIMATION_TO_CHARACTER_NEEDS_DICTIONARY = new Dictionary<eCharacterNeedsType, Func<Wish, eCharacterAnimationTriggers>>()
        {
            { eCharacterNeedsType.HUNGER_THIRST,    GetHungerThirstAnimation },
            { eCharacterNeedsType.RELAXATION,       GetRelaxationAnimation },
            { eCharacterNeedsType.EXERCISE,         GetExerciseAnimation },
            { eCharacterNeedsType.HYGIENE,          GetHygieneAnimation },
            { eCharacterNeedsType.SOCIAL,           GetSocialAnimation },
            { eCharacterNeedsType.PLAY,             GetPlayAnimation },
        };

        HEAD_REACTION_LIST = new List<eCharacterAnimationTriggers>()
        {
            eCharacterAnimationTriggers.HAIRSTYLE_REACTION,
            eCharacterAnimationTriggers.HAIRCOLOR_REACTION_1,
            eCharacterAnimationTriggers.HAIRCOLOR_REACTION_2,
            eCharacterAnimationTriggers.NEW_CUSTOMIZATION_HEAD,
        };
    }
}
