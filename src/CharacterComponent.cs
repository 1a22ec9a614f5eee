/*
 * Runs a character placed in the house scene. Initialize and InitializeDependencies connect the
 * character's customizations, animation controller, hands manager, wish receiver and heads-up
 * display handlers. After that the class responds to the drag callbacks and the MoveTo callbacks
 * from its interactive base. While the character is dragged, a downward sphere cast finds
 * animation anchors below it, a one-second timer can start a preview on one of them, and an
 * overlap box turns the highlight on or off. Dropped items go to customization, eating or the
 * hands manager, and a room restricted to the character's gender sends it back to the tray and
 * destroys it. Save and Load keep customizations and held items, and a per-character flag in
 * SaveManager makes Load skip held items after a restock cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TelraTia.Extensions;

/// <summary>
/// Subclasses can change parts of this behaviour by overriding the virtual hooks, such as
/// HandleRoomRestriction, PlayOnDragEndAnimation, TryChangeLayerOnRaycastUpdate and the hair shader
/// values.
/// </summary>
public class CharacterComponent : BaseInteractiveComponent
{
	#region ENUMS
	/// <summary>
	/// Selects how RotateBodyTowards treats the yaw it computes. LIMITED_FORWARD wraps the yaw into
	/// -180..180 and clamps it to BODY_ROTATION_LIMITED_FORWARD_MAX_ANGLE on either side. UNLIMITED
	/// applies the raw 0..360 value.
	/// </summary>
	public enum eBodyRotationBehaviour
	{
		// 45 to the left or right of the initial rotation
		LIMITED_FORWARD,
		// unlike limited, the body can rotate full 360 degrees
		UNLIMITED
	}
	#endregion

	//---------------------------------

	#region CONSTANTS
	public const string SAVE_MANAGER_CLEAN_FOR_RESTOCK_ON_LOAD_KEY = "_CleanForRestockOnLoad";
	/// <summary>
	/// Hands data is written under this key only for non-tray characters. Load ignores it when the
	/// restock flag for this character is set.
	/// </summary>
	public const string SAVE_CHARACTER_HANDS_MANAGER_DATA_KEY = "CharacterHandsManagerSaveData";

	protected const string SAVE_CHARACTER_CUSTOMIZATION_DATA_KEY = "CharacterCustomizationSaveData";
	protected const string SAVE_CHARACTER_WISH_RECEIVER_DATA_KEY = "CharacterWishReceiverSaveData";

	/// <summary>
	/// Folder passed to HouseItemLoader when CustomizeCharacterByCustomizationName builds a
	/// temporary customization item from its name.
	/// </summary>
	protected const string CUSTOMIZATIONS_PREFAB_PATH = "Prefabs/Gameplay/Characters/Customizations/";
	/// <summary>
	/// Radius of the downward sphere cast in CharacterVerticalSpherecastOnPosition. RAYCAST_LENGTH
	/// on the next line is how far down that cast reaches from its capped start point.
	/// </summary>
	protected const float RAYCAST_RADIUS = 0.15f;
	protected const float RAYCAST_LENGTH = 5f;

	/// <summary>
	/// Delay in seconds passed to VOController before the voice over in HandleRoomRestriction
	/// plays.
	/// </summary>
	protected const float RESTRICTED_ROOM_VO_DELAY = 5f;
	//----
	protected static readonly Vector3 RAYCAST_OFFSET = Vector3.up * 3.5f;
	/// <summary>
	/// Lifts the restriction VFX above the character's root position. RAYCAST_OFFSET on the
	/// previous line lifts the start of the vertical sphere cast instead.
	/// </summary>
	protected static readonly Vector3 PARTICLE_OFFSET = Vector3.up * 2.5f;

	/// <summary>
	/// In LIMITED_FORWARD mode, RotateBodyTowards clamps the yaw to plus or minus this many degrees
	/// around the rest angle BODY_ROTATION_INITIAL_LOCAL_ANGLE.
	/// </summary>
	protected const float BODY_ROTATION_LIMITED_FORWARD_MAX_ANGLE = 45f;
	protected static readonly Vector3 BODY_ROTATION_INITIAL_LOCAL_ANGLE = Vector3.zero;
	/// <summary>
	/// Tween length used by body rotation when no positive custom duration is given. ConsumeFood
	/// also uses it as the delay before the eating sound.
	/// </summary>
	protected const float BODY_ROTATION_DURATION = 0.25f;

	/// <summary>
	/// How long StartAnimationAnchorPreview waits on the same anchor before OnPreviewWaitTimerDone
	/// may start the preview animation.
	/// </summary>
	protected const float ANIMATION_ANCHOR_PREVIEW_WAIT_TIME = 1f;

	/// <summary>
	/// Bone names that InitializeDependencies looks up in the customizations' BonesDictionnary. If
	/// a name is missing, the matching display is simply not attached.
	/// </summary>
	protected const string REJECT_CLOTHING_DISPLAY_ATTACHING_BONE_NAME = "Bip001 Spine";
	protected const string HUMAN_CLOTHING_ARROW_HINT_ATTACHING_BONE_NAME = "Bip001 Head";

	protected const string COLOR_BOOST_PROPERTY_NAME = "_ColorBoost";
	protected const string SPECULAR_PROPERTY_NAME = "_SpecularTint";

	/// <summary>
	/// OnTapped compares m_CurrentActivity with this value to choose the dance pose.
	/// OnActivityStarted fills m_CurrentActivity from the activity enum name through
	/// EnumToAssetName.
	/// </summary>
	private const string DANCE_FLOOR_ENUM_TO_ASSET_NAME = "DanceFloor";
	#endregion

	//---------------------------------

	#region Action
	public static System.Action<Vector3> m_StaticOnFoodConsumptionDone;

	/// <summary>
	/// Minimum number of seconds between two event reaction voice overs in PlayEventReactionVO. The
	/// m_StaticOnFoodConsumptionDone action above is static, so every character's finished meal
	/// reaches the same listeners, each passing its own wish receiver position.
	/// </summary>
	protected readonly float TIME_BETWEEN_EVENT_REACTIONS = 15f;
	#endregion

	//---------------------------------

	#region MEMBERS - Components
	[Header("Character Component - Properties")]
	[SerializeField] protected GameEnums.eCharacters m_CharacterName = default;
	[SerializeField] protected Transform m_HeadBoneTransform = null;
	/// <summary>
	/// The only transform that RotateBodyTowards and ResetBodyRotation turn, through its local
	/// Euler angles. GetCurrentRotationForwardVector reports its negated forward.
	/// </summary>
	[SerializeField] protected Transform m_BodyRotationTransform = null;
	[SerializeField] protected Transform m_RightFootTransform = null;
	/// <summary>
	/// The same drop anchors are handed to both the customizations and the hands manager in
	/// Initialize.
	/// </summary>
	[SerializeField]
	protected List<Transform> m_OnRemoveDropAnchors = new List<Transform>();

	[Header("Character Component - Components")]
	[SerializeField] protected CharacterCustomizations m_CharacterCustomizations = null;
	[SerializeField] protected CharacterAnimationController m_CharacterAnimationController = null;
	[SerializeField] protected CharacterHeadsUpDisplayLoader m_HeadsUpDisplayLoader = null;
	/// <summary>
	/// The anchor the character is currently attached to. It is set from outside through the
	/// property, cleared in OnDragOutsideItem when the character is dragged off, and notified in
	/// StartPreDestruction.
	/// </summary>
	protected CharacterAnimationAnchorComponent m_CharacterAnimationAnchorComponent = null;

	[Header("Character Component - Wish Related")]
	[SerializeField] protected WishReceiver m_WishReceiver = null;
	[SerializeField] protected Transform m_WishReceiverAnchor = null;

	[Header("Character Component - Hands Related")]
	[SerializeField] protected CharacterHandsManager m_CharacterHandsManager = null;

	[Header("Character Component - Raycast")]
	[SerializeField] protected Vector3 m_VerticalRaycastOffset = Vector3.up * 2.5f;

	[Header("Character Component - Visual Layering")]
	[SerializeField] protected BoxCollider m_OverlapBoxCastCollider = null;

	[SerializeField] protected bool m_StickToFloorWhenDragged = true;

	/// <summary>
	/// Time.time of the last cast made through CharacterRaycastDatas. It lets that property cast at
	/// most once per frame.
	/// </summary>
	protected float m_LastRaycastTime = 0;

	/// <summary>
	/// Reused by every sphere cast and cleared before each one. m_RaycastDataList receives the
	/// interaction data built from these hits.
	/// </summary>
	protected RaycastHit[] m_RaycastHitResults = new RaycastHit[50];
	protected List<InteractionData> m_RaycastDataList = new List<InteractionData>(50);
	/// <summary>
	/// Physics.OverlapBoxNonAlloc writes at most as many colliders as this buffer holds, so the
	/// overlap test never allocates.
	/// </summary>
	protected Collider[] m_OverlapBoxCastResults = new Collider[50];

	/// <summary>
	/// True between OnDragBegin and OnDragEnd. The overlap test in TryChangeLayerOnRaycastUpdate
	/// only runs while it is set.
	/// </summary>
	protected bool m_IsDraggingObject = false;
	/// <summary>
	/// While set, the character is highlighted every frame whatever the overlap test says.
	/// </summary>
	protected bool m_IsDraggedByCharacterAnimationAnchorComponent = false;
	#endregion

	//---------------------------------

	#region MEMBERS - Tran
	[Header("Character Component - Tray Related")]
	[SerializeField] protected CharacterTrayCamera m_TrayCamera = null;
	#endregion

	//---------------------------------

	#region MEMBERS - Preview Anim Related
	protected CharacterAnimationAnchorComponent m_PreviewingAnimationAnchorComponent = null;
	/// <summary>
	/// True once OnPreviewWaitTimerDone has handed the character to the previewed anchor. While
	/// true, the highlight overlap is skipped and CanMoveToPosition refuses destinations over that
	/// anchor.
	/// </summary>
	protected bool m_IsPlayingPreviewAnimation = false;
	/// <summary>
	/// Created stopped. For non-tray characters, Initialize routes its completion to
	/// OnPreviewWaitTimerDone and lets it follow the pause manager. Update advances it each frame.
	/// </summary>
	protected Timer m_AnimationAnchorPreviewWaitTimer = new Timer(ANIMATION_ANCHOR_PREVIEW_WAIT_TIME, false);
	#endregion

	//---------------------------------

	#region MEMBERS - Visual Related
	protected bool m_IsHighlighted = false;
	#endregion

	//---------------------------------

	#region MEMBERS - Handler
	protected CharacterRadiusHandler m_CharacterRadiusHandler = null;
	/// <summary>
	/// These handlers are created or fetched only in Initialize and only for non-tray characters,
	/// so tray characters keep them null.
	/// </summary>
	protected CharacterReactionOutcomeHandler m_CharacterReactionOutcomeHandler = null;
	protected CharacterReactionIconHandler m_CharacterReactionIconHandler = null;
	protected CharacterConversationDisplayHandler m_CharacterConversationHandler = null;

	protected RejectCustomizationDisplay m_RejectCustomizationDisplay = null;
	protected CharacterClothingArrowHint m_CharacterClothingArrowHint = null;
	#endregion

	//---------------------------------

	#region MEMBERS - Save
	protected Hashtable m_SaveHashTable = new Hashtable();
	#endregion

	//---------------------------------

	#region MEMBERS - Feature Related
	protected List<CharacterAnimationAnchorComponent> m_EjectedFromAnimationAnchors = new List<CharacterAnimationAnchorComponent>();

	/// <summary>
	/// The heads-up display type that currently owns the character. Only ClearHeadsUpDisplayForType
	/// changes it in this class.
	/// </summary>
	protected GameEnums.eCharacterHeadsUpDisplayType m_CurrentHeadsUpDisplayType = GameEnums.eCharacterHeadsUpDisplayType.WISH;

	/// <summary>
	/// While true, dropped food is not eaten, IsConsumingObject reports false and
	/// CanLookAtDraggedObject is false.
	/// </summary>
	protected bool m_IsInConversation = false;

	/// <summary>
	/// The active body rotation tween. RotateBodyTowards and destruction kill it first, so a new
	/// rotation never competes with the previous one.
	/// </summary>
	protected Tweener m_BodyRotationTweener = null;

	/// <summary>
	/// Tray characters skip Update, saving of hands and customizations, wish wiring, handler
	/// creation and character data reporting throughout this class.
	/// </summary>
	protected bool m_IsTrayCharacter = false;

	protected bool m_IsUICharacter = false;

	/// <summary>
	/// Set by Load when the restock flag was found. The flag itself lives in SaveManager, not in
	/// the save hashtable.
	/// </summary>
	protected bool m_HasCleanedForRestock = false;

	/// <summary>
	/// Asset-style name of the activity that started last, or empty when there is none.
	/// </summary>
	private string m_CurrentActivity = string.Empty;

	/// <summary>
	/// Time.time of the last event reaction voice over. Because it starts at 0, no reaction plays
	/// until Time.time passes 15 seconds.
	/// </summary>
	private float m_TimeSinceLastEventReaction = 0f;

	[Header("Character Component - PhotoBooth Related")]
	[SerializeField] protected Transform m_PhotoAnchor = null;

	[Header("Character Component - Mannequin")]
	[SerializeField] protected bool m_IsMannequin = false;
	#endregion

	//---------------------------------

	#region MEMBERS
	private AudioManager.AudioSourceData m_AudioSourceData = new AudioManager.AudioSourceData(false, 1f, 1f, 1f, 15f, AudioRolloffMode.Linear);
	/// <summary>
	/// Instance listeners behind the OnFoodConsumptionDone event. Its add accessor keeps each
	/// handler at most once.
	/// </summary>
	private System.Action<InteractiveObject> m_OnFoodConsumptionDone;
	/// <summary>
	/// Listeners that run every time an item is dragged over this character, before the hands
	/// manager handles the drag over.
	/// </summary>
	private System.Action m_OnItemDragOver;
	#endregion
	//---------------------------------

	#region GETTERS / SETTERS
	public GameEnums.eCharacters CharacterName
	{
		get
		{
			return m_CharacterName;
		}
	}

	public WishReceiver WishReceiver
	{
		get
		{
			return m_WishReceiver;
		}
	}

	public CharacterCustomizations CharacterCustomizations
	{
		get
		{
			return m_CharacterCustomizations;
		}
	}

	public CharacterAnimationController CharacterAnimationController
	{
		get
		{
			return m_CharacterAnimationController;
		}
	}

	public CharacterHandsManager CharacterHandsManager
	{
		get
		{
			return m_CharacterHandsManager;
		}
	}

	public CharacterAnimationAnchorComponent CharacterAnimationAnchorComponent
	{
		get
		{
			return m_CharacterAnimationAnchorComponent;
		}

		set
		{
			m_CharacterAnimationAnchorComponent = value;
		}
	}

	public CharacterAnimationAnchorComponent PreviewAnimationAnchorComponent
	{
		get
		{
			return m_PreviewingAnimationAnchorComponent;
		}
	}

	public List<InteractionData> CharacterRaycastDatas
	{
		get
		{
			// Casts at most once per frame: it recasts from the character's current position only
			// when Time.time has moved on by more than the last deltaTime. For example, with
			// deltaTime 0.016, a second read at the same Time.time compares 0 > 0.016, which is
			// false, and returns the earlier results.
			if (Time.time - m_LastRaycastTime > Time.deltaTime)
			{
				m_LastRaycastTime = Time.time;
				CharacterVerticalSpherecastOnPosition(m_InteractiveObject.transform.position);
			}

			return m_RaycastDataList;
		}
	}

	protected virtual float ColorBoostDryHairValue
	{
		get
		{
			return 1f;
		}
	}

	protected virtual float ColorBoostWetHairValue
	{
		get
		{
			return 0.5f;
		}
	}

	protected virtual Color SpecularColorDryHairValue
	{
		get
		{
			return Color.black;
		}
	}

	protected virtual Color SpecularColorWetHairValue
	{
		get
		{
			return Color.white;
		}
	}

	public List<CharacterAnimationAnchorComponent> EjectedFromAnimationAnchors
	{
		get
		{
			return m_EjectedFromAnimationAnchors;
		}
	}

	public Vector3 VerticalRaycastOffset
	{
		get
		{
			return m_VerticalRaycastOffset;
		}
	}

	public bool StickToFloorWhenDragged
	{
		get
		{
			return m_StickToFloorWhenDragged;
		}
	}

	public CharacterRadiusHandler CharacterRadiusHandler
	{
		get
		{
			return m_CharacterRadiusHandler;
		}
	}

	public CharacterReactionIconHandler CharacterReactionIconHandler
	{
		get
		{
			return m_CharacterReactionIconHandler;
		}
	}

	public CharacterReactionOutcomeHandler CharacterReactionOutcomeHandler
	{
		get
		{
			return m_CharacterReactionOutcomeHandler;
		}
	}

	public GameEnums.eCharacterHeadsUpDisplayType CurrentHeadsUpDisplayType
	{
		get
		{
			return m_CurrentHeadsUpDisplayType;
		}
	}

	public CharacterConversationDisplayHandler CharacterConversationDisplayHandler
	{
		get
		{
			return m_CharacterConversationHandler;
		}
	}

	public RejectCustomizationDisplay RejectCustomizationDisplay
	{
		get
		{
			return m_RejectCustomizationDisplay;
		}
	}

	public CharacterClothingArrowHint CharacterClothingArrorHint
	{
		get
		{
			return m_CharacterClothingArrowHint;
		}
	}

	public Transform RightFootTransform
	{
		get
		{
			return m_RightFootTransform;
		}
	}

	public bool IsInConversation
	{
		get
		{
			return m_IsInConversation;
		}

		set
		{
			m_IsInConversation = value;
		}
	}

	public bool IsHeadsUpDisplayActive
	{
		get
		{
			// A missing wish receiver or icon handler counts as an inactive display. Either the
			// visible bubble or a running reaction sequence is enough to make this true.
			return (m_WishReceiver != null && m_WishReceiver.IsBubbleVisible) ||
				(m_CharacterReactionIconHandler != null && m_CharacterReactionIconHandler.IsReactionSequenceActive);
		}
	}

	public virtual bool CanLookAtDraggedObject
	{
		get
		{
			// True only when idle, or when sitting with a sit type that accepts look-at. It is
			// never true in conversation or while attached to an anchor whose activity type is not
			// NONE.
			return (m_CharacterAnimationController.IsIdleAnimPlaying ||
				(m_CharacterAnimationController.IsSitAnimPlaying && m_CharacterAnimationController.IsCurrentSitAnimationTypeAcceptToLookAt)) &&
				!m_IsInConversation && !IsInActivity();
		}
	}

	public Transform HeadBoneTransform
	{
		get
		{
			return m_HeadBoneTransform;
		}
	}

	public bool IsDraggedByCharacterAnimationAnchorComponent
	{
		get
		{
			return m_IsDraggedByCharacterAnimationAnchorComponent;
		}
		set
		{
			m_IsDraggedByCharacterAnimationAnchorComponent = value;
		}
	}

	public bool IsTrayCharacter
	{
		get
		{
			return m_IsTrayCharacter;
		}
		set
		{
			m_IsTrayCharacter = value;
		}
	}

	public CharacterTrayCamera TrayCamera
	{
		get
		{
			return m_TrayCamera;
		}
	}

	public bool HasCleanedForRestock
	{
		get
		{
			return m_HasCleanedForRestock;
		}
	}

	public string CurrentActivity
	{
		get { return m_CurrentActivity; }
	}

	public Transform PhotoAnchor
	{
		get
		{
			return m_PhotoAnchor;
		}
	}

	public bool HasWetHair
	{
		get
		{
			// Asks the customizations directly, so m_CharacterCustomizations must already be
			// assigned.
			return m_CharacterCustomizations.IsCharacterWearingWetHair();
		}
	}

	public bool IsMannequin
	{
		get
		{
			return m_IsMannequin;
		}
	}
	#endregion

	/// <summary>
	/// Removing before adding makes the subscription idempotent: a handler subscribed twice still
	/// runs once per finished meal.
	/// </summary>
	public event System.Action<InteractiveObject> OnFoodConsumptionDone
	{
		add
		{
			m_OnFoodConsumptionDone -= value;
			m_OnFoodConsumptionDone += value;
		}
		remove
		{
			m_OnFoodConsumptionDone -= value;
		}
	}

	//---------------------------------

	#region CHARACTER UPDATES
	protected override void Update()
	{
		// Tray characters return before base.Update, so neither the preview timer nor the
		// highlight check ever runs for them.
		if(m_IsTrayCharacter)
		{
			return;
		}

		base.Update();

		m_AnimationAnchorPreviewWaitTimer.Update();

		TryChangeLayerOnRaycastUpdate();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Solver subscriptions made by RegisterToSolvers stay in place if no interaction succeeded
		// during the drag, so they are removed here.
		UnregisterFromSolvers();

		m_CharacterAnimationAnchorComponent = null;
		if (m_WishReceiver != null)
		{
			m_WishReceiver.m_OnNewWishAdded -= OnNewWishReceived;
			m_WishReceiver.m_OnWishCompleted -= OnWishCompleted;
			m_WishReceiver.m_OnTryTriggerAnimationTimerEnded -= OnTryToPlayWishAnimationTimerEnded;
		}

		// The buffers are cleared and m_RaycastDataList is set to null, so CharacterRaycastDatas
		// must not be read after destruction.
		System.Array.Clear(m_RaycastHitResults, 0, m_RaycastHitResults.Length);
		m_RaycastDataList.Clear();
		m_RaycastDataList = null;

		// The completion callback is detached before stopping, so the timer keeps no reference
		// back to this component.
		m_AnimationAnchorPreviewWaitTimer.m_OnDone = null;
		m_AnimationAnchorPreviewWaitTimer.Stop();

		System.Array.Clear(m_OverlapBoxCastResults, 0, m_OverlapBoxCastResults.Length);

		if (m_EjectedFromAnimationAnchors != null)
		{
			m_EjectedFromAnimationAnchors.Clear();
			m_EjectedFromAnimationAnchors = null;
		}

		m_SaveHashTable.Clear();
		m_SaveHashTable = null;

		KillBodyRotationTweener();

		if (m_CharacterAnimationController != null)
		{
			m_CharacterAnimationController.TryPlaySpecialAnimation -= CanPlayCellPhoneAnimation;
		}
	}
	#endregion

	//---------------------------------

	#region PUBLIC METHODS
	public override Hashtable Save()
	{
		// The same hashtable instance is cleared and returned on every call, so a caller that
		// keeps the result sees it emptied by the next Save. A tray character returns it empty.
		m_SaveHashTable.Clear();

		if (!m_IsTrayCharacter)
		{
			m_SaveHashTable.Add(SAVE_CHARACTER_CUSTOMIZATION_DATA_KEY, m_CharacterCustomizations.Save());
			m_SaveHashTable.Add(SAVE_CHARACTER_HANDS_MANAGER_DATA_KEY, m_CharacterHandsManager.GenerateSaveData());
		}

		return m_SaveHashTable;
	}

	public override void Load(Hashtable content)
	{
		base.Load(content);

		// Load Customizations
		if (content.ContainsKey(SAVE_CHARACTER_CUSTOMIZATION_DATA_KEY))
		{
			// Customizations load for tray characters as well, unlike hands data below.
			m_CharacterCustomizations.Load(content[SAVE_CHARACTER_CUSTOMIZATION_DATA_KEY] as Hashtable);
		}

		if (!m_IsTrayCharacter)
		{
			// Load Hands Items
			if (GetCleanForRestockOnLoadFlag() == false)
			{
				// With the restock flag unset, held items are restored when saved data exists.
				// With the flag set, Load leaves the hands empty and only marks the character as
				// cleaned. The flag is not reset here.
				if (content.ContainsKey(SAVE_CHARACTER_HANDS_MANAGER_DATA_KEY))
				{
					m_CharacterHandsManager.LoadSaveData(content[SAVE_CHARACTER_HANDS_MANAGER_DATA_KEY] as Hashtable);
				}
			}
			// Character was cleaned for restock
			else
			{
				m_HasCleanedForRestock = true;
			}
		}
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		if (m_WishReceiver != null && !m_IsTrayCharacter)
		{
			// Wish events are hooked only for non-tray characters, matching the unhooking in
			// OnDestroy.
			m_WishReceiver.Init(this);
			m_WishReceiver.m_OnNewWishAdded += OnNewWishReceived;
			m_WishReceiver.m_OnWishCompleted += OnWishCompleted;
			m_WishReceiver.m_OnTryTriggerAnimationTimerEnded += OnTryToPlayWishAnimationTimerEnded;
		}

		if (m_CharacterCustomizations != null)
		{
			// Customizations are initialized first because the animation controller, the hands
			// manager and the character colliders below all read its BonesDictionnary.
			m_CharacterCustomizations.Init(m_OnRemoveDropAnchors, this);
		}

		if (m_CharacterAnimationController != null)
		{
			m_CharacterAnimationController.Init(m_CharacterHandsManager, m_CharacterCustomizations.BonesDictionnary, this);
			m_CharacterAnimationController.TryPlaySpecialAnimation += CanPlayCellPhoneAnimation;
		}

		if (m_CharacterHandsManager != null)
		{
			m_CharacterHandsManager.Init(m_CharacterCustomizations.BonesDictionnary, m_OnRemoveDropAnchors, this);
		}

		CharacterInteractableComponent characterInteractableComponent = m_InteractiveObject.GetInteractiveComponent<CharacterInteractableComponent>();
		if(characterInteractableComponent != null && !m_IsTrayCharacter)
		{
			characterInteractableComponent.InitColliders(m_CharacterCustomizations.BonesDictionnary);
		}

		//---------------------------------
		// Characters Charm Content
		if (!m_IsTrayCharacter)
		{
			// This block needs m_HeadsUpDisplayLoader. The reaction icon, conversation, reject and
			// arrow hint handlers all come from its container once LoadComponents has run.
			m_AnimationAnchorPreviewWaitTimer.IsHandlingPauseManager = true;
			m_AnimationAnchorPreviewWaitTimer.m_OnDone = OnPreviewWaitTimerDone;

			m_CharacterRadiusHandler = new CharacterRadiusHandler(this);
			m_CharacterReactionOutcomeHandler = new CharacterReactionOutcomeHandler(this);

			m_HeadsUpDisplayLoader.LoadComponents();
			m_CharacterReactionIconHandler = m_HeadsUpDisplayLoader.HeadsUpDisplayContainer.ReactionIconHandler;
			m_CharacterConversationHandler = m_HeadsUpDisplayLoader.HeadsUpDisplayContainer.ConversationDisplayHandler;
			m_RejectCustomizationDisplay = m_HeadsUpDisplayLoader.HeadsUpDisplayContainer.RejectCustomizationDisplay;
			m_CharacterClothingArrowHint = m_HeadsUpDisplayLoader.HeadsUpDisplayContainer.CharacterClothingArrorHint;

			m_CharacterReactionIconHandler.Initialize();
			m_CharacterConversationHandler.Initialize();

			// Hand status changes become component notifications. StartPreDestruction removes
			// these subscriptions.
			m_CharacterHandsManager.m_OnLeftHandStatusChanged += OnLeftHandStatusChanged;
			m_CharacterHandsManager.m_OnRightHandStatusChanged += OnRightHandStatusChanged;
			m_CharacterHandsManager.m_OnBothHandsStatusChanged += OnBothHandStatusChanged;

			// The four display objects are added to the customizations'
			// SpecialNonCharacterLayerObjects list.
			m_CharacterCustomizations.SpecialNonCharacterLayerObjects.Add(m_CharacterReactionIconHandler.gameObject);
			m_CharacterCustomizations.SpecialNonCharacterLayerObjects.Add(m_CharacterConversationHandler.gameObject);
			m_CharacterCustomizations.SpecialNonCharacterLayerObjects.Add(m_RejectCustomizationDisplay.gameObject);
			m_CharacterCustomizations.SpecialNonCharacterLayerObjects.Add(m_CharacterClothingArrowHint.gameObject);
		}
	}

	public override void InitializeDependencies()
	{
		base.InitializeDependencies();

		if(m_CharacterCustomizations != null)
		{
			m_CharacterCustomizations.InitDependencies();
		}

		if (m_WishReceiver != null && !m_IsTrayCharacter)
		{
			// The wish receiver is reparented under its anchor transform so it moves with the
			// character.
			m_WishReceiver.transform.parent = m_WishReceiverAnchor;
		}

		// The reject display and the arrow hint are assigned only in Initialize. They are attached
		// here only if Initialize ran first for a non-tray character and the named bone exists in
		// BonesDictionnary.
		if(m_CharacterCustomizations != null && m_CharacterCustomizations.BonesDictionnary.ContainsKey(REJECT_CLOTHING_DISPLAY_ATTACHING_BONE_NAME) && m_RejectCustomizationDisplay != null)
		{
			Transform bonAttachmentLocation = m_CharacterCustomizations.BonesDictionnary[REJECT_CLOTHING_DISPLAY_ATTACHING_BONE_NAME];
			m_RejectCustomizationDisplay.Initialize(bonAttachmentLocation, this);
		}

		if (m_CharacterCustomizations != null && m_CharacterClothingArrowHint != null && m_CharacterCustomizations.BonesDictionnary.ContainsKey(HUMAN_CLOTHING_ARROW_HINT_ATTACHING_BONE_NAME))
		{
			Transform bonAttachmentLocation = m_CharacterCustomizations.BonesDictionnary[HUMAN_CLOTHING_ARROW_HINT_ATTACHING_BONE_NAME];
			m_CharacterClothingArrowHint.Initialize(bonAttachmentLocation);
		}
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		// Hand objects are unregistered before the base pre-destruction runs, and the remaining
		// cleanup follows it.
		m_CharacterHandsManager.UnregisterFromObjectsInHand();

		base.StartPreDestruction(detachGameplayDependencies);

		if(m_CharacterRadiusHandler != null)
		{
			m_CharacterRadiusHandler.CleanUp();
		}

		if (m_CharacterReactionOutcomeHandler != null)
		{
			m_CharacterReactionOutcomeHandler.CleanUp();
		}

		if(m_RejectCustomizationDisplay != null)
		{
			m_RejectCustomizationDisplay.CleanUp();
			m_RejectCustomizationDisplay = null;
		}

		if (m_CharacterClothingArrowHint != null)
		{
			m_CharacterClothingArrowHint.CleanUp();
			m_CharacterClothingArrowHint = null;
		}

		if(m_WishReceiver != null && !m_IsTrayCharacter)
		{
			if(m_WishReceiver.WishBubble != null)
			{
				// The wish bubble is returned to the wish manager's pool instead of being
				// destroyed with the character.
				GameServices.Instance.WishManagerService.ReturnWishBubbleToPool(m_WishReceiver.WishBubble);
			}
		}

		//---------------------------------
		// Hands
		m_CharacterHandsManager.m_OnLeftHandStatusChanged -= OnLeftHandStatusChanged;
		m_CharacterHandsManager.m_OnRightHandStatusChanged -= OnRightHandStatusChanged;
		m_CharacterHandsManager.m_OnBothHandsStatusChanged -= OnBothHandStatusChanged;

		//---------------------------------
		KillBodyRotationTweener();

		if (m_HeadsUpDisplayLoader != null)
		{
			m_HeadsUpDisplayLoader.CleanUp();
		}

		if (m_CharacterAnimationAnchorComponent != null)
		{
			// The anchor the character was attached to is told the character was removed.
			m_CharacterAnimationAnchorComponent.OnCharacterRemoved();
		}

		if (m_CharacterAnimationController != null)
		{
			m_CharacterAnimationController.TryPlaySpecialAnimation -= CanPlayCellPhoneAnimation;
		}
	}

	public override void StartDestruction(bool detachGameplayDependencies = false)
	{
		base.StartDestruction(detachGameplayDependencies);

		// Customizations and held objects are destroyed after the base destruction. Both flags are
		// false here, while CleanForRestocking passes true for both.
		m_CharacterCustomizations.StartDestruction();
		m_CharacterHandsManager.DestroyObjectsInHands(false, false);
	}

	public override bool IsResettable()
	{
		// Characters always report that they cannot be reset.
		return false;
	}

	public void SetCleanForRestockOnLoadFlag(bool flagValue)
	{
		// The key joins the character enum name with the suffix, so each character has exactly one
		// flag. GetCleanForRestockOnLoadFlag reads it with false as the default.
		SaveManager.Instance.Save(m_CharacterName + SAVE_MANAGER_CLEAN_FOR_RESTOCK_ON_LOAD_KEY, flagValue);
	}

	public bool GetCleanForRestockOnLoadFlag()
	{
		return SaveManager.Instance.Load(m_CharacterName + SAVE_MANAGER_CLEAN_FOR_RESTOCK_ON_LOAD_KEY, false);
	}

	public void CleanForRestocking()
	{
		// Any food still being eaten is finished first, so no consumption is left half done when
		// the hands are emptied.
		AutoCompleteFoodConsumption();

		// The static ContainerDataComponent flag is raised only around this hand cleanup so that
		// just these destructions see it. It is lowered right after.
		ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = true;
		m_CharacterHandsManager.DestroyObjectsInHands(true, true);
		ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = false;
	}

	public void SetAsUICharacter()
	{
		// InitCharacterShaders checks m_IsUICharacter, so the flag must be set before the call.
		m_IsUICharacter = true;
		InitCharacterShaders();
	}

	public bool ProcessInteraction(InteractiveObject interactiveObject, GameEnums.eActionType actionType)
	{
		bool result = false;

		// Rejecting interactions when the surface anchor is a PoolSurfaceComponent (Pool)
		if (m_InteractiveObject != null && m_InteractiveObject.SurfaceAnchor is PoolSurfaceComponent)
		{
			return false;
		}

		// Only DROPPED_ON and DRAG_OVER are handled. Any other action type returns false, as does
		// every action while the character stands on a pool surface.
		switch (actionType)
		{
			case GameEnums.eActionType.DROPPED_ON:
				result = OnItemDropped(interactiveObject);

				if (result)
				{
					// A successful drop refreshes the character's room and floor entry in the
					// characters service.
					UpdateCharacterDataInfo(false);
				}

				break;
			case GameEnums.eActionType.DRAG_OVER:
				result = OnItemDragOver(interactiveObject);
				break;
		}

		return result;
	}

	public void OnTapped()
	{
		// After the branches below, the wish receiver gets the tap unless an instrument solo
		// consumed it. The DJ table, meditation and dance branches still pass the tap on to the
		// wish.
		bool hasTappedThroughWish = WishReceiver != null;

		// The first matching branch wins: an idle or sitting character laughs; otherwise the
		// anchor type is checked, then the dance floor activity, and finally a two-handed held
		// object that has instrument specifications.
		if (m_CharacterAnimationController.IsIdleAnimPlaying || m_CharacterAnimationController.IsSitAnimPlaying)
		{
			m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.LAUGH);
			if (!AudioManager.IsInstanceNull)
			{
				if (m_InteractiveObject.Attributes.Contains(GameEnums.eAttributes.HUMAN))
				{
					// Human laughter comes from the female or male voice tables according to the
					// character's gender. A character missing from CHARACTER_TO_GENDER laughs
					// silently.
					if(GameConstants.CHARACTER_TO_GENDER.ContainsKey(m_CharacterName))
					{
						GameEnums.eGender gender = GameConstants.CHARACTER_TO_GENDER[m_CharacterName];
						if (gender == GameEnums.eGender.FEMALE)
						{
							AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform,
								FemaleVOConstants.EMOTION_TO_CHARACTER_SFX[m_CharacterName][GameEnums.eCharacterReactionType.LAUGHTER], m_AudioSourceData);
						}
						else
						{
							AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform,
								MaleVOConstants.EMOTION_TO_CHARACTER_SFX[m_CharacterName][GameEnums.eCharacterReactionType.LAUGHTER], m_AudioSourceData);
						}
					}
				}
				else if (m_InteractiveObject.Attributes.Contains(GameEnums.eAttributes.DOG))
				{
					// Dogs and cats play a fixed clip. Characters with none of the three
					// attributes play no sound.
					AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, 
						"BDH_Dog_TreatStart");
				}
				else if (m_InteractiveObject.Attributes.Contains(GameEnums.eAttributes.CAT))
				{
					AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform,
						"BDH_Cat_TreatStart");
				}
			}
		}
		else if (m_CharacterAnimationAnchorComponent != null && m_CharacterAnimationAnchorComponent is InstrumentCharacterAnimationAnchorComponent)
		{
			hasTappedThroughWish = false;
			(m_CharacterAnimationAnchorComponent as InstrumentCharacterAnimationAnchorComponent).PlaySolo();
		}
		else if (m_CharacterAnimationAnchorComponent != null && m_CharacterAnimationAnchorComponent is DJTableAnimationAnchorComponent)
		{
			(m_CharacterAnimationAnchorComponent as DJTableAnimationAnchorComponent).TryPlaySolo();
		}
		else if(m_CharacterAnimationAnchorComponent != null && m_CharacterAnimationAnchorComponent is MeditationCushionCharacterAnimationAnchorComponent)
		{
			(m_CharacterAnimationAnchorComponent as MeditationCushionCharacterAnimationAnchorComponent).OnCharacterTapped();
		}
		else if(m_CurrentActivity == DANCE_FLOOR_ENUM_TO_ASSET_NAME)
		{
			PlayDancePoseAnimation();
		}
		else
		{
			InteractiveObject heldInstrument = m_CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.BOTH);
			if(heldInstrument != null)
			{
				InstrumentInHandSpecificationsComponent instrumentInHandSpecificationsComponent = heldInstrument.GetInteractiveComponent<InstrumentInHandSpecificationsComponent>();
				if(instrumentInHandSpecificationsComponent != null)
				{
					hasTappedThroughWish = false;
					instrumentInHandSpecificationsComponent.MusicInstrument.PlaySolo();
				}
			}
		}

		if (hasTappedThroughWish)
		{
			WishReceiver.OnCharacterTapped();
		}
	}

	public override void OnDragBegin()
	{
		base.OnDragBegin();

		m_IsDraggingObject = true;

		// Solvers are registered so that the first successful drop reassigns held objects to hands
		// once, in OnSolverInteractionCompletedAndSuccessful.
		RegisterToSolvers();

		// The body tweens back to its rest angle, the wish display takes the heads-up slot and any
		// open interface closes before the character switches to its drag state.
		ResetBodyRotation(false);

		ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType.WISH);

		CloseActiveInterface();
		OnDragOutsideItem();

		// Food being eaten is finished immediately, so no consumption continues while the
		// character is dragged.
		AutoCompleteFoodConsumption();

		PropagateDragBeginToObjectInHands();

		// OnDragEnd puts the render queue back to DEFAULT.
		m_CharacterCustomizations.SetMaterialsRenderQueueValue(GameConstants.RENDER_QUEUES.CHARACTER_RENDERER_DURING_HIGHLIGHT);
	}

	public override void OnDragMoved()
	{
		base.OnDragMoved();

		UpdateCharacterDataInfo();

		m_CharacterAnimationController.OnDragMoved();

		// The preview stops as soon as the previewed anchor is no longer under the character. The
		// check uses the cached per-frame cast from CharacterRaycastDatas.
		if(m_PreviewingAnimationAnchorComponent != null && !InteractionDataHelper.ContainsInteractiveObject(CharacterRaycastDatas, m_PreviewingAnimationAnchorComponent.InteractiveObject))
		{
			StopAnimationAnchorPreview(true);
		}

		PropagateDragMovedToObjectsInHand();

		// The reject display is re-evaluated at the character's current position on every move.
		HandleRejectCustomizationDisplay();
	}

	public override void OnDragEnd()
	{
		base.OnDragEnd();

		if (m_PreviewingAnimationAnchorComponent != null)
		{
			// If the player is playing the preview animation, consider it is the drag end before restarting 
			StopAnimationAnchorPreview();
		}

		m_IsDraggingObject = false;

		m_CharacterAnimationController.OnDragEnd();

		UpdateCharacterDataInfo();

		if(WishReceiver != null)
		{
			WishReceiver.OnCharacterDragEnd();
		}

		// The end-of-drag animation plays after the wish receiver has been told about the drag
		// end, and before held objects get their own drag end.
		PlayOnDragEndAnimation();

		PropagateDragEndToObjectInHands();

		m_CharacterCustomizations.SetMaterialsRenderQueueValue(GameConstants.RENDER_QUEUES.DEFAULT);
	}

	public override void MovedToStackableAnchor(StackableComponent stackableComponent)
	{
		base.MovedToStackableAnchor(stackableComponent);

		// Any pending preview is cancelled and the ejected anchor list is emptied. The room
		// restriction is then checked at the stack's position, which may destroy the character.
		StopAnimationAnchorPreview();
		ClearEjectedFromAnimationAnchorList();

		HandleRoomRestriction(stackableComponent.InteractiveObject.transform.position);
	}

	public override void MoveToAnimationAnchor(CharacterAnimationAnchorComponent animationAnchorComponent)
	{
		base.MoveToAnimationAnchor(animationAnchorComponent);

		// When the drop lands on the same anchor whose preview animation is already playing,
		// playDragAnimation is false. StopAnimationAnchorPreview then skips OnDragOutsideItem, and
		// the character stays in the anchor's animation instead of snapping back to the drag pose.
		bool playDragAnimation = !(m_IsPlayingPreviewAnimation && m_PreviewingAnimationAnchorComponent == animationAnchorComponent);

		StopAnimationAnchorPreview(playDragAnimation);

		ClearEjectedFromAnimationAnchorList();

		HandleRoomRestriction(animationAnchorComponent.InteractiveObject.transform.position);
	}

	public override void MoveToSurface(SurfaceComponent surface)
	{
		base.MoveToSurface(surface);

		StopAnimationAnchorPreview();
		ClearEjectedFromAnimationAnchorList();

		// The landing sound is chosen by species, looked up from the object's formatted name. Dogs
		// and cats choose between two clips depending on whether they were just dragged out of the
		// tray.
		if(!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
		{
			if(GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY.ContainsKey(InteractiveObject.CachedFormattedName))
			{
				GameEnums.eCharacters character = GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY[InteractiveObject.CachedFormattedName];
				GameEnums.eSpeciesType species = GameConstants.CHARACTER_TO_SPECIES[character];
				if(species == GameEnums.eSpeciesType.HUMAN)
				{
					AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform,
						"BDH_UI_HumanDown");
				}
				else if (species == GameEnums.eSpeciesType.DOG)
				{
					AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, 
						InteractiveObject.IsJustDraggedOutOfTray ? "BDH_UI_PuppyDown_1" : "BDH_UI_PuppyDown_2");
				}
				else if (species == GameEnums.eSpeciesType.CAT)
				{
					AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform,
						InteractiveObject.IsJustDraggedOutOfTray ? "BDH_UI_CatDown_1" : "BDH_UI_CatDown_2");
				}
			}
		}

		// The room restriction runs last because it can destroy the character.
		HandleRoomRestriction(surface.InteractiveObject.transform.position);
	}

	public void TrySetHighlightMode(bool isHighlight)
	{
		// Update calls this every frame, so returning on an unchanged value stops materials,
		// displays and held objects from being reapplied each frame.
		if(m_IsHighlighted == isHighlight)
		{
			return;
		}

		m_IsHighlighted = isHighlight;

		m_CharacterCustomizations.SetHighLightMode(isHighlight);
		m_RejectCustomizationDisplay.SetHighlightMode(isHighlight);

		WaterDrippingStainComponent waterDrippingStainComponent = m_InteractiveObject.GetInteractiveComponent<WaterDrippingStainComponent>();

		if (waterDrippingStainComponent != null)
		{
			waterDrippingStainComponent.SetHighlightMode(isHighlight);
		}

		//---------------------------------
		// Held items
		InteractiveObject leftHeldObject = m_CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
		InteractiveObject rightHeldObject = m_CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);

		if (leftHeldObject != null)
		{
			TrySetHeldObjectHighlightMode(leftHeldObject, isHighlight);
		}

		if (rightHeldObject != null)
		{
			TrySetHeldObjectHighlightMode(rightHeldObject, isHighlight);
		}

		// Animals can also hold an object in the mouth through AnimalHandsManager, and that object
		// gets the same highlight.
		AnimalHandsManager animalHandsManager = m_CharacterHandsManager as AnimalHandsManager;
		if(animalHandsManager != null)
		{
			InteractiveObject mouthInteractiveObject = animalHandsManager.CurrentInteractiveObject;
			if(mouthInteractiveObject != null)
			{
				TrySetHeldObjectHighlightMode(mouthInteractiveObject, isHighlight);
			}
		}
	}

	public void SetReceiveCastShadowMode(bool receiveCastShadow)
	{
		m_CharacterCustomizations.SetReceiveCastShadowMode(receiveCastShadow);
	}

	public void OnDragOutsideItem()
	{
		// The character is reparented to the current view with its Euler angles reset, so it no
		// longer follows its previous parent.
		m_InteractiveObject.SetParent(FlowManager.Instance.CurrentView.transform, false, false, false);
		m_InteractiveObject.ResetEulerAngles();

		m_CharacterAnimationController.ResetLastTrigger();
		// The animation controller is forced into its drag animation and drag state, and the
		// visual behaviour switches to its drag look. StopAnimationAnchorPreview reuses this
		// method to leave a preview.
		m_CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.DRAG);
		m_CharacterAnimationController.OnDragBegin();

		VisualBehaviourComponent visualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		visualBehaviourComponent.SetOnDragVisuals(true, false);

		if (m_CharacterAnimationAnchorComponent != null)
		{
			// Leaving an anchor notifies it, drops the reference and removes any activity
			// customizations from the character.
			m_CharacterAnimationAnchorComponent.OnCharacterRemoved();
			m_CharacterAnimationAnchorComponent = null;

			m_CharacterCustomizations.RemoveActivityCustomizations();
		}

		if(WishReceiver != null)
		{
			WishReceiver.OnCharacterDragStart();
		}
	}

	public bool CustomizeCharacterByCustomizationName(string customization)
	{
		// Create new customization instance to try to add it at character
		InteractiveObject clothingInteractiveObject = HouseItemLoader.LoadInteractiveObject(customization, CUSTOMIZATIONS_PREFAB_PATH, false);
		clothingInteractiveObject.Initialize();
		CharacterCustomizationComponent characterCustomizationComponent = clothingInteractiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();

		// The item is accepted only if it passes the acceptability check without force, no
		// activity outfit is worn and nothing is stacked on it. Unlike TryCustomizeCharacter, no
		// animation or anchor check applies, and no reaction animation plays.
		if (characterCustomizationComponent != null && m_CharacterCustomizations.IsCustomizationAcceptable(characterCustomizationComponent, false) && !m_CharacterCustomizations.IsWearingActivityOutfit)
		{
			StackableComponent stackableComponent = clothingInteractiveObject.GetInteractiveComponent<StackableComponent>();
			if (stackableComponent == null || stackableComponent.ChildStackableComponents.Count == 0)
			{
				if (characterCustomizationComponent != null)
				{
					m_CharacterCustomizations.OnCustomizationDroppedOnCharacter(characterCustomizationComponent);
					UpdateCharacterService();
					return true;
				}
			}
		}

		if (clothingInteractiveObject != null)
		{
			// A rejected temporary instance is destroyed so it does not stay in the scene.
			clothingInteractiveObject.StartDestruction();
		}

		return false;
	}

	public bool TryCustomizeCharacter(InteractiveObject interactiveObject, bool playReactionAnimation, bool force = false)
	{
		CharacterCustomizationComponent characterCustomizationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
		if (m_CharacterCustomizations != null && characterCustomizationComponent != null)
		{
			// force skips the animation controller's CanCustomizeCharacter check and is passed on
			// to IsCustomizationAcceptable. An activity outfit or the current anchor's rules can
			// still block the change.
			if (m_CharacterAnimationController.CanCustomizeCharacter || force)
			{
				if (m_CharacterCustomizations.IsCustomizationAcceptable(characterCustomizationComponent, force) && !m_CharacterCustomizations.IsWearingActivityOutfit)
				{
					if (m_CharacterAnimationAnchorComponent != null)
					{
						bool isCustomizationAcceptable = m_CharacterAnimationAnchorComponent.IsCustomizationBodyPartAcceptable(characterCustomizationComponent);
						bool isCharacterCustomizationAllowed = m_CharacterAnimationAnchorComponent.CharacterCustomizationAllowed;

						if (!isCustomizationAcceptable || !isCharacterCustomizationAllowed)
						{
							return false;
						}
					}

					// Items that have other items stacked on them are refused.
					StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
					if (stackableComponent == null || stackableComponent.ChildStackableComponents.Count == 0)
					{
						if (characterCustomizationComponent != null)
						{
							m_CharacterCustomizations.OnCustomizationDroppedOnCharacter(characterCustomizationComponent);

							if (playReactionAnimation)
							{
								// The reaction animation plays only when the caller asks for it.
								m_CharacterAnimationController.OnNewCustomizationAdded(characterCustomizationComponent);
							}

							// Each successful change is pushed to the character pool through
							// UpdateCharacterService, as the hair methods below also do.
							UpdateCharacterService();
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	public virtual void MakeHairWet()
	{
		if (m_CharacterCustomizations != null)
		{
			m_CharacterCustomizations.MakeHairWet();

			UpdateCharacterService();
		}
	}

	public virtual void MakeHairDry(bool removeAccessoryInAdvance = false)
	{
		if (m_CharacterCustomizations != null)
		{
			m_CharacterCustomizations.MakeHairDry(removeAccessoryInAdvance);

			UpdateCharacterService();
		}
	}

	public virtual void ResetHairColor()
	{
		if (m_CharacterCustomizations != null)
		{
			m_CharacterCustomizations.ResetHairColor();

			UpdateCharacterService();
		}
	}

	public List<CharacterCustomizationComponent> TryRemoveCustomization(InteractiveObject interactiveObject, bool disposeOnRemove = true)
	{
		CharacterCustomizationComponent characterCustomizationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
		if (m_CharacterCustomizations != null && characterCustomizationComponent != null)
		{
			// Every body part the given item covers is cleared. The removed components are merged
			// without duplicates, because one removal can report a component that another part
			// already reported. The method returns null when either side has no customization
			// data, and an empty list when nothing was worn on those parts.
			List<CharacterCustomizationComponent> removedCustomizationComponents = new List<CharacterCustomizationComponent>(characterCustomizationComponent.BodyParts.Count);
			for (int i = 0; i < characterCustomizationComponent.BodyParts.Count; ++i)
			{
				List<CharacterCustomizationComponent> tempRemovedCustomizationComponents = m_CharacterCustomizations.RemoveCustomizationOnBodyPart(characterCustomizationComponent.BodyParts[i], disposeOnRemove);

				if(tempRemovedCustomizationComponents != null)
				{
					for(int j = 0; j < tempRemovedCustomizationComponents.Count; ++j)
					{
						if(!removedCustomizationComponents.Contains(tempRemovedCustomizationComponents[j]))
						{
							removedCustomizationComponents.Add(tempRemovedCustomizationComponents[j]);
						}
					}
				}
			}

			return removedCustomizationComponents;
		}

		return null;
	}

	public void CopyCustomizations(CharacterCustomizations customizations)
	{
		if (m_CharacterCustomizations != null)
		{
			m_CharacterCustomizations.CopyCustomizations(customizations);
		}
	}

	public void DropObjects(Transform dropAnchor = null, bool updateObjectRoom = false)
	{
		m_CharacterHandsManager.ClearHands(dropAnchor, updateObjectRoom);
	}

	public void UpdateCharacterDataInfo(bool removeCharacter = false)
	{
		if(m_IsTrayCharacter)
		{
			return;
		}

		// The defaults mean unknown: floor -1 and a null room when there are no game services or
		// the position lies outside every room. removeCharacter replaces the room with an empty
		// string whatever was found, which is distinct from the null of an unknown room.
		int floorIndex = -1;
		string roomName = null;
		if (!GameServices.IsInstanceNull)
		{
			Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(m_InteractiveObject.transform.position);
			if (room != null)
			{
				roomName = room.RoomData.RoomId;

				Floor floorOfRoom = GameServices.Instance.HouseService.GetFloorOfRoom(room.RoomData.RoomId);
				if (floorOfRoom != null)
				{
					floorIndex = floorOfRoom.FloorIndex;
				}
			}
		}

		if (removeCharacter)
		{
			roomName = string.Empty;
		}

		ApplicationServices.Instance.CharactersService.UpdateCharacterInfo(this, floorIndex, roomName);
	}

	public bool IsInActivity()
	{
		// Being attached to an anchor whose ActivityType is NONE does not count as an activity.
		if (m_CharacterAnimationAnchorComponent != null && m_CharacterAnimationAnchorComponent.ActivityType != GameEnums.eActivityType.NONE)
		{
			return true;
		}

		return false;
	}

	public void StartAnimationAnchorPreview(CharacterAnimationAnchorComponent animationAnchorComponent)
	{
		Room nearbyRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(animationAnchorComponent.InteractiveObject.transform.position);

		// No preview starts over an anchor that is outside every room. For a human character, no
		// preview starts either when the anchor's room has a CurrentlyRestrictedGender equal to
		// the character's gender.
		if (nearbyRoom == null ||
			(InteractiveObjectHelper.HasAttribute(m_InteractiveObject, GameEnums.eAttributes.HUMAN) && nearbyRoom.CurrentlyRestrictedGender == GameConstants.CHARACTER_TO_GENDER[m_CharacterName]))
		{
			return;
		}

		// Repeated calls for the anchor already being previewed change nothing, so the one-second
		// timer keeps running instead of restarting on every drag move. A different anchor first
		// ends the old preview.
		if (m_PreviewingAnimationAnchorComponent == null || m_PreviewingAnimationAnchorComponent != animationAnchorComponent)
		{
			StopAnimationAnchorPreview();

			m_PreviewingAnimationAnchorComponent = animationAnchorComponent;

			m_AnimationAnchorPreviewWaitTimer.Restart();

			m_PreviewingAnimationAnchorComponent.OnCharacterPreviewStart(this);

			FurnitureComponent furnitureComponent = animationAnchorComponent.InteractiveObject.GetInteractiveComponent<FurnitureComponent>();
			if (furnitureComponent != null)
			{
				furnitureComponent.StartColorLerp();
			}
		}
	}

	public override bool CanMoveToPosition(Vector3 newDestination)
	{
		// While a preview animation plays, a cast is made at the destination, and a destination
		// still above the previewed anchor is refused. Otherwise the list is rebuilt from the
		// current position so later readers get data for where the character actually is.
		if (m_PreviewingAnimationAnchorComponent != null && m_IsPlayingPreviewAnimation)
		{
			CharacterVerticalSpherecastOnPosition(newDestination);
			if (InteractionDataHelper.ContainsInteractiveObject(m_RaycastDataList, m_PreviewingAnimationAnchorComponent.InteractiveObject))
			{
				return false;
			}

			CharacterVerticalSpherecastOnPosition(m_InteractiveObject.transform.position);
		}

		return true;
	}

	public bool CanClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType newHeadsUpDisplayType)
	{
		// A type that is already current is refused, and every type is refused while a
		// conversation holds the display. ClearHeadsUpDisplayForType does not repeat the
		// conversation check, so callers that need it ask here first.
		if(m_CurrentHeadsUpDisplayType == newHeadsUpDisplayType)
		{
			return false;
		}

		if(m_CurrentHeadsUpDisplayType == GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION)
		{
			return false;
		}

		return true;
	}

	public bool ClearHeadsUpDisplayForType(GameEnums.eCharacterHeadsUpDisplayType newHeadsUpDisplayType = GameEnums.eCharacterHeadsUpDisplayType.WISH)
	{
		if (m_CurrentHeadsUpDisplayType == newHeadsUpDisplayType)
		{
			return false;
		}

		// Switching to WISH resumes the ongoing wish, and any other type pauses it.
		if (WishReceiver != null && newHeadsUpDisplayType == GameEnums.eCharacterHeadsUpDisplayType.WISH)
		{
			WishReceiver.TryResumeOngoingWish();
		}
		else if (WishReceiver != null)
		{
			WishReceiver.TryPauseOngoingWish();
		}

		// Reaction icons stop unless the new type is NORMAL_REACTION, and conversation bubbles
		// hide unless it is CONVERSATION. Only the display of the incoming type stays up.
		if (newHeadsUpDisplayType != GameEnums.eCharacterHeadsUpDisplayType.NORMAL_REACTION && m_CharacterReactionIconHandler != null)
		{
			m_CharacterReactionIconHandler.StopReactionSequence(false);
		}

		if (newHeadsUpDisplayType != GameEnums.eCharacterHeadsUpDisplayType.CONVERSATION)
		{
			m_CharacterConversationHandler.HideConversationBubble();
			m_CharacterConversationHandler.HideTopicSelection();
		}

		m_CurrentHeadsUpDisplayType = newHeadsUpDisplayType;
		return true;
	}

	public void LookAtWorldPosition(Vector3 worldPosition, bool snap = false)
	{
		m_CharacterAnimationController.LookAtWorldPosition(worldPosition, snap);
	}

	public void LookAtTransform(Transform objectToLookAt, Vector3 offset = default(Vector3), bool clampZPosition = false, bool snap = false, float customLookAtSmoothDampSpeed = -1f)
	{
		// A request to look at the character's own root transform is ignored.
		if (objectToLookAt != m_InteractiveObject.transform)
		{
			m_CharacterAnimationController.LookAtTransform(objectToLookAt, offset, clampZPosition, snap, customLookAtSmoothDampSpeed);
		}
	}

	public void StopLookAtTransform(bool snap = false)
	{
		m_CharacterAnimationController.StopLookAtTransform(snap);
	}

	public void RotateBodyTowards(Vector3 lookAtPosition
		, bool snap = false
		, eBodyRotationBehaviour rotationBehaviour = eBodyRotationBehaviour.LIMITED_FORWARD
		, float customDuration = -1f
		, TweenCallback onComplete = null)
	{
		KillBodyRotationTweener();

		// The yaw is measured on the horizontal plane, because lookDirection's y is set to
		// forward's y, which is 0.
		Vector3 forward = Vector3.forward;
		Vector3 lookDirection = lookAtPosition - m_BodyRotationTransform.position;
		lookDirection.y = forward.y;
		forward.Normalize();
		lookDirection.Normalize();

		float signedAngle = Vector3.SignedAngle(forward, lookDirection, Vector3.up);
		// Adding 180 shifts the result by half a turn. This matches
		// GetCurrentRotationForwardVector, which reports the negated forward of the rotated
		// transform.
		signedAngle += 180f;

		// The angle is wrapped into -180..180 and clamped to plus or minus 45. A target along
		// world +X gives SignedAngle 90, then 270, then -90 after wrapping, clamped to -45. A
		// target along -Z gives 180, then 360, then 0, so the body stays at its rest angle.
		if (rotationBehaviour == eBodyRotationBehaviour.LIMITED_FORWARD)
		{
			signedAngle = signedAngle % 360;

			if (Mathf.Abs(signedAngle) > 180)
			{
				signedAngle -= 360f;
			}

			signedAngle = Mathf.Clamp(signedAngle, -BODY_ROTATION_LIMITED_FORWARD_MAX_ANGLE, BODY_ROTATION_LIMITED_FORWARD_MAX_ANGLE);
		}

		Vector3 destination = new Vector3(0f, signedAngle, 0f);

		// snap sets the angle at once and calls onComplete right away. Otherwise a DOTween local
		// rotation runs and onComplete fires when it finishes, but not if KillBodyRotationTweener
		// stops it first.
		if (snap)
		{
			m_BodyRotationTransform.localEulerAngles = destination;
			if (onComplete != null)
			{
				onComplete();
			}
		}
		else
		{
			// Any non-positive customDuration, such as the default of -1, falls back to
			// BODY_ROTATION_DURATION.
			float duration = customDuration > 0 ? customDuration : BODY_ROTATION_DURATION;
			m_BodyRotationTweener = m_BodyRotationTransform.DOLocalRotate(destination, duration, RotateMode.Fast);

			if (onComplete != null)
			{
				m_BodyRotationTweener.OnComplete(onComplete);
			}
		}
	}

	public void ResetBodyRotation(bool snap = false, float customDuration = -1f)
	{
		// The tween is stored in m_BodyRotationTweener so that later kills and rotations reach it.
		if (snap)
		{
			m_BodyRotationTransform.localEulerAngles = BODY_ROTATION_INITIAL_LOCAL_ANGLE;
		}
		else
		{
			float duration = customDuration > 0 ? customDuration : BODY_ROTATION_DURATION;
			m_BodyRotationTweener = m_BodyRotationTransform.DOLocalRotate(BODY_ROTATION_INITIAL_LOCAL_ANGLE, duration, RotateMode.Fast);
		}
	}

	/// <summary>
	/// Empty here, and subclasses can override it.
	/// </summary>
	public virtual void SetJustDraggedFromTrayState()
	{

	}

	public Vector3 GetCurrentRotationForwardVector()
	{
		return m_BodyRotationTransform.forward * -1f;
	}

	public void AutoCompleteFoodConsumption()
	{
		InteractiveObject currentlyBeingConsumedObject = m_CharacterAnimationController.CurrentlyBeingConsumeInteractiveObject;
		if(currentlyBeingConsumedObject != null)
		{
			// A drink's container is finished first, then the animation controller completes the
			// consumption. Nothing happens when no object is being consumed.
			LiquidContainerTransformationComponent liquidContainerTransformationComponent = currentlyBeingConsumedObject.GetInteractiveComponent<LiquidContainerTransformationComponent>();
			if (liquidContainerTransformationComponent != null)
			{
				liquidContainerTransformationComponent.AutoCompleteConsumption();
			}

			m_CharacterAnimationController.AutoCompleteFoodConsumption();
		}
	}

	public void SetLighting(Vector4 lightDirection, Vector4 lightColor, bool useSharedMaterials = false)
	{
		if (m_CharacterCustomizations != null)
		{
			m_CharacterCustomizations.UpdateLightingOnCharacter(lightDirection, lightColor, useSharedMaterials);
		}
	}

	public bool IsConsumingObject()
	{
		// An object being consumed during a conversation is not reported as consumption.
		return m_CharacterAnimationController.CurrentlyBeingConsumeInteractiveObject != null && !m_IsInConversation;
	}

	public bool IsCustomizationAcceptable(CharacterCustomizationComponent characterCustomizationComponent)
	{
		// Runs the same checks as TryCustomizeCharacter without force, but changes nothing and
		// skips the stacked-children test.
		if (m_CharacterCustomizations.IsCustomizationAcceptable(characterCustomizationComponent, false) && !m_CharacterCustomizations.IsWearingActivityOutfit && m_CharacterAnimationController.CanCustomizeCharacter)
		{
			if (m_CharacterAnimationAnchorComponent != null)
			{
				bool isCustomizationAcceptable = m_CharacterAnimationAnchorComponent.IsCustomizationBodyPartAcceptable(characterCustomizationComponent);
				bool isCharacterCustomizationAllowed = m_CharacterAnimationAnchorComponent.CharacterCustomizationAllowed;

				if (!isCustomizationAcceptable || !isCharacterCustomizationAllowed)
				{
					return false;
				}
			}

			return true;
		}

		return false;
	}

	public void NotifyEventServiceOnCharacterAdded()
	{
		m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CommonObjectAdded", m_InteractiveObject));
	}

	public void HandleRejectCustomizationDisplay(RejectCustomizationDisplay.eRejectionMode rejectionMode = RejectCustomizationDisplay.eRejectionMode.NORMAL, Vector3 evaluatingPosition = default)
	{
		// Passing nothing, or Vector3.zero, evaluates the character's own position. The display
		// shows only for a human in a room whose CurrentlyRestrictedGender equals the character's
		// gender. When a room is found, CHARACTER_TO_GENDER and CHARACTER_TO_SPECIES must both
		// contain the character.
		Vector3 positionToEvaluate = evaluatingPosition == default ? transform.position : evaluatingPosition;
		Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(positionToEvaluate);
		if (room != null && room.CurrentlyRestrictedGender == GameConstants.CHARACTER_TO_GENDER[m_CharacterName] && GameConstants.CHARACTER_TO_SPECIES[m_CharacterName] == GameEnums.eSpeciesType.HUMAN)
		{
			m_RejectCustomizationDisplay.SetActive(true, false, rejectionMode);
		}
		else
		{
			m_RejectCustomizationDisplay.SetActive(false, false, rejectionMode);
		}
	}

	public virtual void HandleRoomRestriction(Vector3 evaluatingPosition)
	{
		Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(evaluatingPosition);
		// A human that lands in a room restricted to its own gender is sent back. A delayed voice
		// over chosen by the restricted gender plays, a VFX plays above the character, the
		// characters service marks it as in the tray, and the character object is destroyed.
		// Anywhere else, only the reject display is refreshed for that position.
		if (room != null && InteractiveObjectHelper.HasAttribute(m_InteractiveObject, GameEnums.eAttributes.HUMAN) && room.CurrentlyRestrictedGender == GameConstants.CHARACTER_TO_GENDER[m_CharacterName])
		{
			string vo = room.CurrentlyRestrictedGender == GameEnums.eGender.MALE ? "BATHROOM_KEN_TO_GIRLS" : "BATHROOM_GIRLS_TO_KEN";
			VOController.PlayVoiceOver(vo, null, RESTRICTED_ROOM_VO_DELAY);

			ParticleSystem particleSystem = GameServices.Instance.GameVFXService.GetVFX("GenericGrayTransformation", false);
			particleSystem.transform.position = transform.position + PARTICLE_OFFSET;
			particleSystem.Play();

			if(!ApplicationServices.IsInstanceNull)
			{
				ApplicationServices.Instance.CharactersService.UpdateCharacterTrayStatus(this, true);
			}

			// Data is pushed and the service is saved before StartDestruction, so the tray status
			// is stored before the character object goes away.
			UpdateCharacterService();
			ApplicationServices.Instance.CharactersService.SaveToFile();
			m_InteractiveObject.StartDestruction();
		}
		else
		{
			HandleRejectCustomizationDisplay(evaluatingPosition: evaluatingPosition);
		}
	}

	public void UpdateCharacterService()
	{
		// Tray characters report nothing. Other characters refresh their room data and then copy
		// their customizations into the character pool.
		if (!m_IsTrayCharacter)
		{
			UpdateCharacterDataInfo();

			if (!GameServices.IsInstanceNull)
			{
				GameServices.Instance.CharacterAnchorService.CharacterPool.UpdateCharacterCustomizations(m_CharacterName, m_CharacterCustomizations);
			}
		}
	}
	#endregion

	//---------------------------------

	#region PRIVATE - PROTECTED METHODS
	public void RegisterToOnItemDragOverAction(System.Action OnItemDragOverAction)
	{
		// A plain delegate add, so registering the same action twice makes it run twice per drag
		// over, unlike OnFoodConsumptionDone.
		m_OnItemDragOver += OnItemDragOverAction;
	}

	public void UnregisterToOnItemDragOverAction(System.Action OnItemDragOverAction)
	{
		m_OnItemDragOver -= OnItemDragOverAction;
	}

	protected virtual void TryChangeLayerOnRaycastUpdate()
	{
		// Short-circuiting means the overlap test runs only while dragging without a preview
		// animation. Being moved by an anchor turns the highlight on by itself.
		if ((m_IsDraggingObject && !m_IsPlayingPreviewAnimation && OverlapBoxCastOnCharacter()) || m_IsDraggedByCharacterAnimationAnchorComponent)
		{
			TrySetHighlightMode(true);
		}
		else
		{
			TrySetHighlightMode(false);
		}
	}

	protected virtual void InitCharacterShaders()
	{
		if(m_IsUICharacter && m_CharacterCustomizations != null)
		{
			m_CharacterCustomizations.SwitchTo3LightsShaders();
		}
	}

	protected virtual bool OnItemDropped(InteractiveObject interactiveObject)
	{
		// The wish is checked against the item before anything wears or eats it.
		if (m_WishReceiver != null)
		{
			m_WishReceiver.ValidateWish(interactiveObject);
		}

		// Customization is tried first, with a reaction animation. The food path below runs
		// whether or not it succeeded.
		bool isCustomizationAdded = TryCustomizeCharacter(interactiveObject, true, false);

		bool isItemConsumed = false;
		bool isDroppedOnHeadHandled = false;

		// Only food that is not burning counts, and only outside a conversation. A liquid
		// container must also not be empty.
		if (InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.FOOD) &&
			!InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.BURNING) &&
			!m_IsInConversation)
		{
			if (!InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.CONTAINER_LIQUID)
			 || !interactiveObject.GetInteractiveComponent<LiquidContainerTransformationComponent>().IsEmpty)
			{
				// The item must land on the head, nothing may be in consumption and the animation
				// controller must accept objects. The hands manager then takes the item, and
				// isDroppedOnHeadHandled prevents the second hand-off further down.
				if (m_CharacterHandsManager.IsDroppedOnHead(interactiveObject) && !IsConsumingObject() && m_CharacterAnimationController.CanReceiveObjects)
				{
					isDroppedOnHeadHandled = true;
					isItemConsumed = m_CharacterHandsManager.ProcessInteraction(interactiveObject, GameEnums.eActionType.DROPPED_ON);

					bool isStackGoodForEating = true;

					StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
					if (stackableComponent != null)
					{
						List<StackableComponent> stackedComponents = stackableComponent.GetAllItemsInStack(true);

						// Every entry in the stack must be edible and not raw, and only the entry
						// at index 0 may be a liquid container. A stack whose entry at index 1 is
						// a liquid container fails, even when every entry is edible, so nothing is
						// eaten.
						for (int i = 0; i < stackedComponents.Count; ++i)
						{
							if (!InteractiveObjectHelper.IsAttributeContainedInList(stackedComponents[i].InteractiveObject.Attributes, GameEnums.eAttributes.EDIBLE) ||
								InteractiveObjectHelper.IsAttributeContainedInList(stackedComponents[i].InteractiveObject.Attributes, GameEnums.eAttributes.RAW) ||
								i > 0 && InteractiveObjectHelper.IsAttributeContainedInList(stackedComponents[i].InteractiveObject.Attributes, GameEnums.eAttributes.CONTAINER_LIQUID))
							{
								isStackGoodForEating = false;
								break;
							}
						}
					}

					if (isStackGoodForEating)
					{
						OnEdibleItemDroppedOn(interactiveObject);
					}
					else if (InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.RAW))
					{
						// If the stack fails while the dropped item itself is raw, the two-part
						// cooking hint starts, and the second voice over plays when the first
						// ends.
						VOController.PlayVoiceOver("WISH_HINT_FOOD_COOK_1", OnFoodCookFirstHintDone);
					}
				}
			}
		}

		if (!isDroppedOnHeadHandled)
		{
			isItemConsumed = m_CharacterHandsManager.ProcessInteraction(interactiveObject, GameEnums.eActionType.DROPPED_ON);
		}

		// True if the item was either worn or taken by the hands.
		return isCustomizationAdded || isItemConsumed;
	}

	protected bool TryAddingCharacterToCharacterAnimationAnchorComponent(InteractiveObject interactiveObject)
	{
		CharacterAnimationAnchorComponent characterAnimationAnchorComponent = interactiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
		// Attaches only when the item has an anchor that accepts this character, and returns the
		// anchor's own attach result.
		if (characterAnimationAnchorComponent != null && characterAnimationAnchorComponent.IsInteractiveObjectAcceptable(m_InteractiveObject, false))
		{
			return characterAnimationAnchorComponent.AttachCharacter(this);
		}

		return false;
	}

	protected void OnEdibleItemDroppedOn(InteractiveObject interactiveObject)
	{
		GameEnums.eCharacterHand handHoldingObject = m_CharacterHandsManager.GetHandHoldingObject(interactiveObject);

		ConsumeFood(interactiveObject, handHoldingObject);
	}

	protected void ConsumeFood(InteractiveObject interactiveObject, GameEnums.eCharacterHand handHoldingObject)
	{
		// The completion callback is added before consumption starts so it is in place when the
		// animation ends. OnFoodConsumptionAnimationDone removes it again.
		m_CharacterAnimationController.AddOnFoodConsumptionAnimationDoneAction(OnFoodConsumptionAnimationDone);
		m_CharacterAnimationController.ConsumeFood(interactiveObject, handHoldingObject);

		ConsumedVFXComponent consumedVFXComponent = interactiveObject.GetInteractiveComponent<ConsumedVFXComponent>();
		if (consumedVFXComponent != null)
		{
			consumedVFXComponent.PlayVFX();
		}

		// The sound waits BODY_ROTATION_DURATION, 0.25 seconds. Liquid containers get the drink
		// clip, humans eating an item from the juicy list get the juicy clip, and everything else
		// gets the generic human or animal clip. A character missing from CHARACTER_TO_SPECIES
		// plays no sound.
		DelayCall.BySeconds(BODY_ROTATION_DURATION, () =>
		{
			if(GameConstants.CHARACTER_TO_SPECIES.ContainsKey(CharacterName))
			{
				GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[CharacterName];

				if (interactiveObject.Attributes.Contains(GameEnums.eAttributes.CONTAINER_LIQUID))
				{
					AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform,
						GameConstants.InteractiveObjectSFXs.GENERIC_DRINK_CONSUMABLE_SFX);
				}
				else if (GameConstants.InteractiveObjectSFXs.JUICY_CONSUMABLE_TO_SFX.Contains(interactiveObject.CachedFormattedName)
					&& speciesType == GameEnums.eSpeciesType.HUMAN)
				{
					AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, 
						GameConstants.InteractiveObjectSFXs.JUICY_CONSUMABLE_SFX);
				}
				else
				{
					string consumptionClip = speciesType == GameEnums.eSpeciesType.HUMAN ? GameConstants.InteractiveObjectSFXs.GENERIC_HUMAN_CONSUMABLE_SFX
						: GameConstants.InteractiveObjectSFXs.GENERIC_ANIMAL_CONSUMABLE_SFX;
					AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, consumptionClip);
				}
			}
		});
	}

	protected void OnFoodConsumptionAnimationDone(InteractiveObject interactiveObject)
	{
		// Removing itself first makes each registration fire only once.
		m_CharacterAnimationController.RemoveOnFoodConsumptionAnimationDoneAction(OnFoodConsumptionAnimationDone);

		// Solid food is destroyed and its non-edible stack partners are restacked. A drink is
		// kept, and the arm holding it is raised.
		if (!interactiveObject.Attributes.Contains(GameEnums.eAttributes.CONTAINER_LIQUID))
		{
			DestroyEdibleObjectAndRestackOthers(interactiveObject);
		}
		else
		{
			m_CharacterHandsManager.RaiseArmContainingObject(interactiveObject);
		}

		// The static action receives the wish receiver's position and runs only when the character
		// has a wish receiver. Instance listeners receive the consumed object.
		if(m_StaticOnFoodConsumptionDone != null && WishReceiver != null)
		{
			m_StaticOnFoodConsumptionDone(WishReceiver.transform.position);
		}

		if (m_OnFoodConsumptionDone != null)
		{
			m_OnFoodConsumptionDone(interactiveObject);
		}
	}

	protected void DestroyEdibleObjectAndRestackOthers(InteractiveObject interactiveObject)
	{
		// The hand anchor is read before the stack is taken apart, because the surviving items are
		// moved back to it.
		Transform anchorHoldingObject = m_CharacterHandsManager.GetHandAnchorHoldingObject(interactiveObject);

		List<StackableComponent> edibleStacks = new List<StackableComponent>();
		List<StackableComponent> utensilsStacks = new List<StackableComponent>();

		StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			List<StackableComponent> children = stackableComponent.GetAllItemsInStack(false);

			// Walks the stack from the top down to index 1, sorting each entry into edibles or
			// others and unstacking it from the entry below. Entry 0 is neither sorted nor
			// unstacked here. Liquid containers count as others even when edible. For [A, B, C, D]
			// where only C is edible, this gives edibles [C] and others [D, B].
			for (int i = children.Count - 1; i > 0; i--)
			{
				if (children[i] == null)
				{
					continue;
				}

				if (children[i].InteractiveObject.Attributes.Contains(GameEnums.eAttributes.EDIBLE)
					&& !children[i].InteractiveObject.Attributes.Contains(GameEnums.eAttributes.CONTAINER_LIQUID))
				{
					edibleStacks.Add(children[i]);
				}
				else
				{
					utensilsStacks.Add(children[i]);
				}
				children[i - 1].UnStackChild(children[i], true);
			}

			// The consumed object and every edible entry are destroyed as player-initiated.
			stackableComponent.InteractiveObject.DidPlayerInitiateDestruction = true;
			stackableComponent.InteractiveObject.StartDestruction();

			for (int i = 0; i < edibleStacks.Count; i++)
			{
				edibleStacks[i].InteractiveObject.DidPlayerInitiateDestruction = true;
				edibleStacks[i].InteractiveObject.StartDestruction();
			}

			// The others are restacked in the order they were collected, each on the previous one.
			// With [D, B] from the trace, B goes onto D, so the former top item ends at the
			// bottom.
			for (int i = 1; i < utensilsStacks.Count; i++)
			{
				utensilsStacks[i - 1].StackChild(utensilsStacks[i], true, 0f, -1, true);
			}

			// Only the new base, the one with no parent, is moved to the hand anchor while that
			// anchor is known. It is then registered with the interaction manager for a simulated
			// vertical-only drag end.
			for (int i = 0; i < utensilsStacks.Count; i++)
			{
				if (utensilsStacks[i].ParentStackableComponent == null)
				{
					if (anchorHoldingObject != null)
					{
						utensilsStacks[i].InteractiveObject.transform.position = anchorHoldingObject.position;
					}

					GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(utensilsStacks[i].InteractiveObject);
				}
			}
		}
		else
		{
			// An object without a stack component is destroyed on its own.
			interactiveObject.DidPlayerInitiateDestruction = true;
			interactiveObject.StartDestruction();
		}
	}

	protected bool OnItemDragOver(InteractiveObject interactiveObject)
	{
		if(m_OnItemDragOver != null)
		{
			m_OnItemDragOver.Invoke();
		}

		bool result = m_CharacterHandsManager.ProcessInteraction(interactiveObject, GameEnums.eActionType.DRAG_OVER);

		return result;
	}

	protected void OnNewWishReceived()
	{
		// Wish animations are skipped while the drag animation plays. The timer-based retry below
		// follows the same rule.
		if(!m_CharacterAnimationController.IsDragAnimPlaying)
		{
			m_CharacterAnimationController.OnNewWishReceived();
		}
	}

	protected void OnTryToPlayWishAnimationTimerEnded()
	{
		if (!m_CharacterAnimationController.IsDragAnimPlaying)
		{
			m_CharacterAnimationController.OnNewWishReceived();
		}
	}

	protected void OnWishCompleted()
	{
		// The notification is sent even during a drag; only the animation waits for the drag
		// check.
		if(m_ComponentNotifier != null)
		{
			m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CharacterWishCompleted", m_InteractiveObject));
		}

		if (m_CharacterAnimationController != null && !m_CharacterAnimationController.IsDragAnimPlaying)
		{
			m_CharacterAnimationController.OnWishCompleted();
		}
	}

	public void OnActivityStarted(InteractiveObject interactiveObject)
	{
		// The wish receiver checks the anchor item and is told the activity started, even when the
		// anchor has no activity type.
		if (m_WishReceiver != null)
		{
			m_WishReceiver.ValidateWish(interactiveObject);
			m_WishReceiver.OnCharacterStartedActivity();
		}

		CharacterAnimationAnchorComponent characterAnimationAnchorComponent = interactiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
		if (characterAnimationAnchorComponent != null && characterAnimationAnchorComponent.ActivityType != GameEnums.eActivityType.NONE)
		{
			// The activity name is the enum member's name passed through EnumToAssetName. It feeds
			// both telemetry calls and m_CurrentActivity. CustomTelem's dictionary must contain
			// this character.
			string activityName = System.Enum.GetName(typeof(GameEnums.eActivityType), characterAnimationAnchorComponent.ActivityType).EnumToAssetName();
			Telemetry.Activity_Started(activityName);
			CustomTelem.CharacterToTelemetryDictionary[m_CharacterName].m_ActivityStarted(activityName);
			m_CurrentActivity = activityName;
		}
	}

	public void OnActivityEnded(InteractiveObject interactiveObject)
	{
		if (m_WishReceiver != null)
		{
			m_WishReceiver.ValidateWish(interactiveObject);
			m_WishReceiver.OnCharacterEndedActivity();
		}

		CharacterAnimationAnchorComponent characterAnimationAnchorComponent = interactiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
		// NONE and CHAIR_TAN end without telemetry or reaction voice over, and the voice over is
		// also skipped while a loading screen shows. m_CurrentActivity is cleared in every case.
		if (characterAnimationAnchorComponent != null && 
			characterAnimationAnchorComponent.ActivityType != GameEnums.eActivityType.NONE &&
			characterAnimationAnchorComponent.ActivityType != GameEnums.eActivityType.CHAIR_TAN)
		{
			string activityName = System.Enum.GetName(typeof(GameEnums.eActivityType), characterAnimationAnchorComponent.ActivityType).EnumToAssetName();
			Telemetry.Activity_Finished(activityName);
			CustomTelem.CharacterToTelemetryDictionary[m_CharacterName].m_ActivityFinished(activityName);

			if(!ApplicationServices.Instance.LoadingScreenService.IsShowing)
			{
				PlayEventReactionVO();
			}
		}

		m_CurrentActivity = string.Empty;
	}

	protected void RegisterToSolvers()
	{
		// Unregistering first keeps a repeated drag from subscribing twice to the same solver
		// events.
		UnregisterFromSolvers();

		if (!GameServices.IsInstanceNull && GameServices.Instance.InteractionManagerService != null)
		{
			SurfaceInteractionSolver surfaceInteractionSolver = GameServices.Instance.InteractionManagerService.GetSolverByType<SurfaceInteractionSolver>();
			CharacterToItemInteractionSolver characterToItemInteractionSolver = GameServices.Instance.InteractionManagerService.GetSolverByType<CharacterToItemInteractionSolver>();

			surfaceInteractionSolver.m_OnInteractionCompletedAndSuccessful += OnSolverInteractionCompletedAndSuccessful;
			characterToItemInteractionSolver.m_OnInteractionCompletedAndSuccessful += OnSolverInteractionCompletedAndSuccessful;
		}
	}

	protected void UnregisterFromSolvers()
	{
		if (!GameServices.IsInstanceNull && GameServices.Instance.InteractionManagerService != null)
		{
			SurfaceInteractionSolver surfaceInteractionSolver = GameServices.Instance.InteractionManagerService.GetSolverByType<SurfaceInteractionSolver>();
			CharacterToItemInteractionSolver characterToItemInteractionSolver = GameServices.Instance.InteractionManagerService.GetSolverByType<CharacterToItemInteractionSolver>();

			surfaceInteractionSolver.m_OnInteractionCompletedAndSuccessful -= OnSolverInteractionCompletedAndSuccessful;
			characterToItemInteractionSolver.m_OnInteractionCompletedAndSuccessful -= OnSolverInteractionCompletedAndSuccessful;
		}
	}

	protected void OnSolverInteractionCompletedAndSuccessful(BaseInteractionSolver baseInteractionSolver)
	{
		// The first successful surface or character-to-item interaction removes both
		// subscriptions, so the hand reassignment runs once per drag.
		UnregisterFromSolvers();

		m_CharacterHandsManager.ReassignObjectToHand();
	}

	protected void CharacterVerticalSpherecastOnPosition(Vector3 raycastPositionNoOffset)
	{
		// The hit buffer is cleared so entries from an earlier cast cannot be read as new hits.
		System.Array.Clear(m_RaycastHitResults, 0, m_RaycastHitResults.Length);

		Vector3 raycastPosition = raycastPositionNoOffset + RAYCAST_OFFSET;
		if (!GameServices.IsInstanceNull)
		{
			Vector3 cameraLocation = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;
			Room room = GameServices.Instance.HouseService.GetRoomContainingPosition(cameraLocation);

			if (room != null)
			{
				// The start point is capped at 90% of the top limit of the room the camera is in.
				// With a top limit at y 3, a character at y 0 would start at 3.5 but is capped to
				// 2.7, and the 5-unit cast then reaches y -2.3.
				float maxY = room.TopLimitPosition.y * 0.9f;

				if (raycastPosition.y > maxY)
				{
					raycastPosition.y = maxY;
				}
			}
		}

		Ray ray = new Ray(raycastPosition, Vector3.down);

		// The interaction data carries only the character as the dragged object, with every
		// touch-related field left at an empty or default value.
		InteractionData interactionData = new InteractionData(m_InteractiveObject, default(TouchEvent), GameEnums.eTouchState.NONE, false, false, default(Vector3), false, default(RaycastHit), false, null, false, -1f, -1f);

		// Results go into m_RaycastDataList, which CharacterRaycastDatas and CanMoveToPosition
		// read.
		GeneralRaycastHelper.RaycastForInteractiveObject(interactionData, ray, m_RaycastHitResults, m_RaycastDataList, RAYCAST_RADIUS, RAYCAST_LENGTH, false, false);
	}

	protected bool OverlapBoxCastOnCharacter()
	{
		// Only colliders on the character layer change mask are tested. A single overlapping
		// collider is enough to return true.
		if (Physics.OverlapBoxNonAlloc(m_OverlapBoxCastCollider.bounds.center, m_OverlapBoxCastCollider.size / 2f, m_OverlapBoxCastResults, m_OverlapBoxCastCollider.transform.rotation, (int)GameConstants.LayerInfo.LayerMasks.CHARACTER_LAYER_CHANGE_LAYER) > 0)
		{
			return true;
		}

		return false;
	}

	protected void OnPreviewWaitTimerDone()
	{
		// After the one-second wait, the anchor must still be under the character and must allow
		// preview on drag. The drag animation then ends, m_IsPlayingPreviewAnimation is set, and
		// the anchor receives a DRAG_OVER interaction from this character.
		if (m_PreviewingAnimationAnchorComponent != null && InteractionDataHelper.ContainsInteractiveObject(CharacterRaycastDatas, m_PreviewingAnimationAnchorComponent.InteractiveObject))
		{
			if (!m_PreviewingAnimationAnchorComponent.PreviewAnimationOnDrag)
			{
				return;
			}

			m_IsPlayingPreviewAnimation = true;

			m_CharacterAnimationController.OnDragEnd();

			m_PreviewingAnimationAnchorComponent.ProcessInteraction(m_InteractiveObject, GameEnums.eActionType.DRAG_OVER);
		}
	}

	protected void StopAnimationAnchorPreview(bool stopPreviewAnimation = true)
	{
		if(m_PreviewingAnimationAnchorComponent != null)
		{
			// Stops the furniture colour lerp that StartAnimationAnchorPreview began.
			FurnitureComponent furnitureComponent = m_PreviewingAnimationAnchorComponent.InteractiveObject.GetInteractiveComponent<FurnitureComponent>();
			if (furnitureComponent != null)
			{
				furnitureComponent.StopColorLerp();
			}
		}

		// The character goes back to its drag state through OnDragOutsideItem only when a preview
		// animation is running and the caller asks for it. MoveToAnimationAnchor passes false to
		// keep the character in the anchor.
		if (m_IsPlayingPreviewAnimation && stopPreviewAnimation)
		{
			OnDragOutsideItem();
		}
		
		// The preview state is reset in every case, and the anchor is told the preview ended
		// before the reference is dropped.
		m_IsPlayingPreviewAnimation = false;
		m_AnimationAnchorPreviewWaitTimer.Stop();

		if (m_PreviewingAnimationAnchorComponent != null)
		{
			m_PreviewingAnimationAnchorComponent.OnCharacterPreviewEnd(this);
		}

		m_PreviewingAnimationAnchorComponent = null;
	}

	protected void ClearEjectedFromAnimationAnchorList()
	{
		m_EjectedFromAnimationAnchors.Clear();
	}

	protected void OnLeftHandStatusChanged(bool isHoldingItem, InteractiveObject targetObject)
	{
		// Each hand event sends the character object and this component, plus a key naming the
		// hand and whether an item was added or removed, with the item as that key's value.
		string customEventKey = isHoldingItem ? "CharacterHandsLeftAdded" : "CharacterHandsLeftRemoved";
		m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CharacterHandsCharacterObject", this.InteractiveObject),
			new KeyValuePair<string, object>("CharacterComponent", this),
			new KeyValuePair<string, object>(customEventKey, targetObject));
	}

	protected void OnRightHandStatusChanged(bool isHoldingItem, InteractiveObject targetObject)
	{
		string customEventKey = isHoldingItem ? "CharacterHandsRightAdded" : "CharacterHandsRightRemoved";
		m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CharacterHandsCharacterObject", this.InteractiveObject),
			new KeyValuePair<string, object>("CharacterComponent", this),
			new KeyValuePair<string, object>(customEventKey, targetObject));
	}

	protected void OnBothHandStatusChanged(bool isHoldingItem, InteractiveObject targetObject)
	{
		string customEventKey = isHoldingItem ? "CharacterHandsBothAdded" : "CharacterHandsBothRemoved";
		m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CharacterHandsCharacterObject", this.InteractiveObject),
			new KeyValuePair<string, object>("CharacterComponent", this),
			new KeyValuePair<string, object>(customEventKey, targetObject));
	}

	protected void KillBodyRotationTweener()
	{
		if (m_BodyRotationTweener != null)
		{
			// Kill(false) stops the tween where it is without jumping to its end, so an onComplete
			// passed to RotateBodyTowards does not run.
			m_BodyRotationTweener.Kill(false);
			m_BodyRotationTweener = null;
		}
	}

	protected void PropagateDragBeginToObjectInHands()
	{
		InteractiveObject heldObjectLeftHand = CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
		InteractiveObject heldObjectRightHand = CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);

		// Held characters are skipped. An object held in both hands gets the call only once,
		// because the right hand is skipped when it holds the same object as the left.
		if (heldObjectLeftHand != null && heldObjectLeftHand.GetInteractiveComponent<CharacterComponent>() == null)
		{
			heldObjectLeftHand.ProcessOnDragBeginBehaviour(false, false, false);
		}

		if (heldObjectRightHand != null && heldObjectLeftHand != heldObjectRightHand && heldObjectRightHand.GetInteractiveComponent<CharacterComponent>() == null)
		{
			heldObjectRightHand.ProcessOnDragBeginBehaviour(false, false, false);
		}
	}

	protected void PropagateDragMovedToObjectsInHand()
	{
		InteractiveObject heldObjectLeftHand = CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
		InteractiveObject heldObjectRightHand = CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);

		if (heldObjectLeftHand != null && heldObjectLeftHand.GetInteractiveComponent<CharacterComponent>() == null)
		{
			heldObjectLeftHand.ProcessDragMovedBehaviour(false);
		}

		if (heldObjectRightHand != null && heldObjectLeftHand != heldObjectRightHand && heldObjectRightHand.GetInteractiveComponent<CharacterComponent>() == null)
		{
			heldObjectRightHand.ProcessDragMovedBehaviour(false);
		}
	}

	protected void PropagateDragEndToObjectInHands()
	{
		InteractiveObject heldObjectLeftHand = CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
		InteractiveObject heldObjectRightHand = CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);

		if (heldObjectLeftHand != null && heldObjectLeftHand.GetInteractiveComponent<CharacterComponent>() == null)
		{
			heldObjectLeftHand.ProcessDragEndBehaviour(false);
		}

		if (heldObjectRightHand != null && heldObjectLeftHand != heldObjectRightHand && heldObjectRightHand.GetInteractiveComponent<CharacterComponent>() == null)
		{
			heldObjectRightHand.ProcessDragEndBehaviour(false);
		}
	}

	protected virtual void PlayOnDragEndAnimation()
	{
		// Nothing plays when a held object has its own animation. A character just taken out of
		// the tray waves and sends a notification; any other character returns to idle.
		if (!CharacterHandsManager.ContainsObjectWithAnimation())
		{
			if(m_InteractiveObject.IsJustDraggedOutOfTray)
			{
				m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE_ALT);
				TryTriggerWaveHelloBEI();
			}
			else
			{
				m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);
			}
		}
	}

	protected virtual void TryTriggerWaveHelloBEI()
	{
		m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CharacterAddedJustOutOfTheTray", this));
	}

	protected virtual void PlayDancePoseAnimation()
	{
		m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.DANCE_POSE);
		// Random.Range with int bounds excludes the upper bound, so the pose index is 0 to 5.
		m_CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.DANCE_POSE_INDEX, Random.Range(0, 6));
	}

	protected void TrySetHeldObjectHighlightMode(InteractiveObject heldObject, bool isHighlight)
	{
		if (heldObject != null)
		{
			CharacterComponent heldObjectCharacter = heldObject.GetInteractiveComponent<CharacterComponent>();
			// A held character other than this one runs its own full highlight, and any other
			// object gets a mesh highlight without an outline. Items stacked on the held object
			// are highlighted the same way.
			if (heldObjectCharacter != null && heldObjectCharacter != this)
			{
				heldObjectCharacter.TrySetHighlightMode(isHighlight);
			}
			else
			{
				VisualBehaviourComponent heldVisualBehaviourComponent = heldObject.GetInteractiveComponent<VisualBehaviourComponent>();
				if (heldVisualBehaviourComponent != null)
				{
					heldVisualBehaviourComponent.SetHighLightMode(isHighlight, GameEnums.eVisualHighlightType.MESH_NO_OUTLINE);
				}
			}

			StackableComponent rightHandheldStackableComponent = heldObject.GetInteractiveComponent<StackableComponent>();
			if (rightHandheldStackableComponent != null)
			{
				List<StackableComponent> heldStackableChildren = rightHandheldStackableComponent.GetAllChildrenStackable(false);

				for (int stackObjectIndex = 0; stackObjectIndex < heldStackableChildren.Count; stackObjectIndex++)
				{
					StackableComponent heldChildStackableComponent = heldStackableChildren[stackObjectIndex];
					if (heldChildStackableComponent != null && heldChildStackableComponent.InteractiveObject != null)
					{
						VisualBehaviourComponent heldChildVisualBehaviourComponent = heldChildStackableComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
						if (heldChildVisualBehaviourComponent != null)
						{
							heldChildVisualBehaviourComponent.SetHighLightMode(isHighlight, GameEnums.eVisualHighlightType.MESH_NO_OUTLINE);
						}
					}
				}
			}
		}
	}

	private void PlayEventReactionVO()
	{
		// Only RALVOVIK reacts, at most once every 15 seconds. With the last reaction at time 20,
		// a call at 30 is skipped and a call at 36 plays.
		if(m_CharacterName == GameEnums.eCharacters.RALVOVIK && Time.time - m_TimeSinceLastEventReaction > TIME_BETWEEN_EVENT_REACTIONS)
		{
			VOController.PlayVoiceOver("EVENT_REACTION_RANDOM");
			m_TimeSinceLastEventReaction = Time.time;
		}
	}

	private void OnFoodCookFirstHintDone(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource voiceoverResource)
	{
		// Chains the second cooking hint after the first voice over has ended.
		VOController.PlayVoiceOver("WISH_HINT_FOOD_COOK_2");
	}

	private bool CanPlayCellPhoneAnimation(int blendIndex)
	{
		// Answers the animation controller's TryPlaySpecialAnimation query. Blend index 4 is
		// refused when the top or bottom worn item has the CLOTHING_SWIMSUIT attribute; every
		// other index is allowed.
		if (blendIndex == 4)
		{
			if (m_CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.TOP))
			{
				CharacterCustomizationComponent topCharacterCustomizationComponent = m_CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.TOP];

				if (topCharacterCustomizationComponent != null)
				{
					if (topCharacterCustomizationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.CLOTHING_SWIMSUIT))
					{
						return false;
					}
				}
			}

			if (m_CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.BOTTOM))
			{
				CharacterCustomizationComponent bottomCharacterCustomizationComponent = m_CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.BOTTOM];

				if (bottomCharacterCustomizationComponent != null)
				{
					if (bottomCharacterCustomizationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.CLOTHING_SWIMSUIT))
					{
						return false;
					}
				}
			}
		}

		return true;
	}

	private void CloseActiveInterface()
	{
		// Closes the open UI interface, if there is one, as if its close button had been pressed.
		if (!GameServices.IsInstanceNull && GameServices.Instance.UIService != null && GameServices.Instance.UIService.CurrentActiveInterface != null)
		{
			GameServices.Instance.UIService.CurrentActiveInterface.OnCloseButtonFired();
		}
	}

	//---------------------------------
	private void OnDrawGizmos()
	{
		// The radius handler exists only after Initialize for non-tray characters, so nothing is
		// drawn before that.
		if (m_CharacterRadiusHandler != null)
		{
			m_CharacterRadiusHandler.DrawGizmos();
		}
	}
	#endregion

	//---------------------------------

	#region DEBUG
	public override void InitializationIntegrityCheck(bool isExecutingOffline)
	{
		//' do not remove the base as it handles its own checks
		base.InitializationIntegrityCheck(isExecutingOffline);

		//' This CharactersSystem initializer requires the name "CharacterComponent" for saving purposes.
		if (this.name != "CharacterComponent")
		{
			// Logs an error, without stopping execution, when the object's name is not the class
			// name.
			Debug.LogErrorFormat(this.gameObject, "[Character Component] This character component's name {0} is non-standard, it should be of standard {0} spelling for Save/Load to work", this.name, nameof(CharacterComponent));
		}
	}

	#endregion
}
