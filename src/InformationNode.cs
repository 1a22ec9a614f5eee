/*
 * Shows a tappable info icon beside an interactive object. When the icon is tapped, or when that
 * object is dragged, it plays the voiceover mapped to the object's formatted name, then grants a
 * heart and retires the icon. A saved played flag, keyed by the reference object, drives Show,
 * UpdateNode and the colliders. Init must run first, and a node only fully initializes once its
 * store pack is unlocked; until then it waits for purchases. A static list of unplayed,
 * initialized nodes lets the playing node hide all the others and show them again when its
 * voiceover ends or is interrupted.
 */
using System;
using System.Collections.Generic;
using TelraTia.Settings.Configurations;
using TelraTia.Telemetry;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;
using TelraTia.Extensions;
using DG.Tweening;
using UnityEngine;

public class InformationNode : MonoBehaviour
{

    private const float FLIP_ICON_DURATION = 0.5f;
    private const float PULSE_DEFAULT_SCALE = 1f;
    private const float PULSE_SCALE_UP = 1.15f;
    private const float PULSE_DURATION = 0.175f;
    private const float PULSE_DELAY = 0.025f;
    private const string BUTTON_DOWN_SPRITE = "Button_Info_Down";
    private const string BUTTON_INFO_SPEAKER_SPRITE = "Button_Info_VoiceOver";
    private const string SAVE_KEY_PREFIX = "InformationNode_";
    private const float ANIMATION_TIME = 0.5f;
    /// <summary>
    /// Keyed by the reference object's CachedFormattedName, matched exactly. For a name with no
    /// entry, PlayVO does nothing, yet the node is still marked played and flipped, and no end or
    /// interrupt callback arrives to hide it.
    /// </summary>
    private static readonly Dictionary<string, string> VO_MAP = new Dictionary<string, string>()
    {
        {"StairsBaseStepPaintableInteractiveObject", "INFO_HALL_SLIDE_SEQUENCE"},
        {"ElevatorInteractiveObject", "INFO_HALL_ELEVATOR"},

        {"ComputerCharacterAnchorInteractiveObject", "INFO_BEDROOM_COMPUTER"},
        {"BedCharacterAnchorInteractiveObject", "INFO_BEDROOM_BED"},
        {"VirtualMirrorCharacterAnchorInteractiveObject", "INFO_BEDROOM_MIRROR"},
        {"PhotoInteractiveObject", "INFO_BEDROOM_PHOTOBOOTH"},
        {"YogaMatCharacterAnchorInteractiveObject", "INFO_BEDROOM_YOGA"},

        {"DiningTable0", "INFO_KITCHEN_TABLE"},
        {"KitchenCanvas", "INFO_KITCHEN_BLACKBOARD"},
        {"DiningBarJuicer", "INFO_KITCHEN_JUICEBAR"},
        {"FoodElevatorInteractiveObject", "INFO_KITCHEN_DUMBWAITER"},
        {"CakeMaker", "INFO_KITCHEN_CAKEMAKER"},
        {"Printer", "INFO_KITCHEN_FOOD_PRINTER"},
        {"Mixer", "INFO_KITCHEN_FOOD_MIXER"},
        {"CookingPan", "INFO_KITCHEN_FRYINGPAN"},
        {"KitchenTrashCan", "INFO_GARBAGE_CAN"},
        {"KitchenSinkInteractiveObject", "INFO_KITCHEN_SINK"},
        {"TableInteractiveObject", "INFO_KITCHEN_PUPPYTABLE"},
        {"KitchenOven", "INFO_KITCHEN_OVEN"},

        {"DVDPlayer", "INFO_LIVINGROOM_MOVIE"},
        {"Fireplace", "INFO_LIVINGROOM_FIREPLACE"},
        {"PopcornMachineInteractiveObject", "INFO_LIVINGROOM_POPCORN"},
        {"DanceFloorObject", "INFO_LIVINGROOM_DANCEFLOOR"},
        {"PianoMusicInstrument", "INFO_LIVINGROOM_PIANO"},
        {"ElectricGuitar", "INFO_LIVINGROOM_GUITARS"},
        {"DrumMusicInstrument", "INFO_LIVINGROOM_DRUMS"},
        {"EffectScreenInteractiveObject", "INFO_LIVINGROOM_FXCONSOLE_1"},

        {"BBQControllerObjectRight", "INFO_TERRACE_GRILL"},
        {"RoofLongChair1", "INFO_TERRACE_LONG_CHAIRS_1"},
        {"RoofDoorInteractiveObject", "INFO_TERRACE_TUBES_1"},
        {"DJAnimationObject", "INFO_TERRACE_DJTABLE"},
        {"PoolSlideObject", "INFO_TERRACE_POOLSLIDE"},
        {"DivingBoardObject", "INFO_TERRACE_DIVINGBOARD_1"},

        {"BathtubTransformationInteractiveObject", "INFO_BATHROOM_BATH_SEQUENCE"},
        {"HairStylingCharacterAnchorInteractiveObject", "INFO_BATHROOM_HAIRCHAIR_SEQUENCE"},
        {"ShowerCanvas", "INFO_BATHROOM_SHOWER_SEQUENCE"},
        {"LavatoryCounterSurfaceObject", "INFO_BATHROOM_VANITY_SEQUENCE"}

    };

    /// <summary>
    /// Initialize adds only unplayed nodes, and OnDestroy removes them. Because the list is static,
    /// its count also decides when the shared material is created and when it is destroyed.
    /// </summary>
    private static List<InformationNode> m_AllNodes = new List<InformationNode>();

#pragma warning disable CS0414
    /// <summary>
    /// A single material copy assigned to every initialized node's sprite. It is created by the
    /// first node that sees a nonempty list and destroyed once the list empties.
    /// </summary>
    private static Material s_CreatedShareMaterial;
#pragma warning restore CS0414

    /// <summary>
    /// When false, nothing in this class calls Init, so another caller must call it or the node
    /// never subscribes to taps.
    /// </summary>
    [SerializeField]
    private bool m_InitOnAwake = true;
    [SerializeField]
    [Header("Information Node - Parameters")]
    private GameEnums.eActivityType m_AssociatedActivityType;
    [SerializeField]
    [Header("Information Node - Components")]
    private BaseTapComponent m_TapComponent;
    [SerializeField]
    private Transform m_VisualAnchor;
    [SerializeField]
    private AlriLix m_Sprite;
    [SerializeField]
    private InteractiveObject m_InformationNodeInteractiveObject;
    [SerializeField]
    private InteractiveObject m_ReferenceInteractiveObject;

    private string m_VoId;
    private Tweener m_ScalingTweener;
    /// <summary>
    /// A half turn about Y. FlipIcon adds it to the anchor's rotation, and OnFlipAtHalfway adds it
    /// to the sprite's rotation at the midpoint, when the sprite is edge-on.
    /// </summary>
    private readonly Vector3 FULL_FLIP_VECTOR3 = new Vector3(0f, -180f, 0f);

#pragma warning disable CS0414
    /// <summary>
    /// Set on the first activation, and nothing in this class clears it, so ActivateBehaviour
    /// ignores every later tap or drag on this node.
    /// </summary>
    private bool m_IsActive;
    /// <summary>
    /// Set true by Initialize and Show and false by Hide; ActivateBehaviour also needs it true.
    /// </summary>
    private bool m_IsTappable;
#pragma warning restore CS0414

    private Sequence m_FlipSequence;
    private Sequence m_IconPulseSequence;

    #region PROPERTIES
    /// <summary>
    /// Every read and write goes through SaveManager, so a played node stays retired across
    /// sessions; a key that was never saved reads as false.
    /// </summary>
    public bool HasPlayedInformation
    {
        get
        {
            return SaveManager.Instance.Load(FullKey, false);
        }
        set
        {
            SaveManager.Instance.Save(FullKey, value);
        }
    }

    /// <summary>
    /// For example, a reference object named Fireplace gives the key InformationNode_Fireplace.
    /// Nodes whose reference objects share a formatted name also share one played flag.
    /// </summary>
    private string FullKey
    {
        get
        {
            return SAVE_KEY_PREFIX + m_ReferenceInteractiveObject.CachedFormattedName;
        }
    }

    private string AssociatedStorePackName
    {
        get
        {
            // Falls back to the default pack's asset name when the activity type has no entry in
            // the activity-to-pack dictionary.
            string store = PackDefinitionData.DEFAULT_PACK.ToString().EnumToAssetName();

            if (GameConstants.STORE_RELATED.ACTIVITY_TO_STORE_PACK_DICTIONARY.ContainsKey(m_AssociatedActivityType))
            {
                store = GameConstants.STORE_RELATED.ACTIVITY_TO_STORE_PACK_DICTIONARY[m_AssociatedActivityType];
            }

            return store;
        }
    }
    #endregion PROPERTIES

    #region LIFECYCLE
    private void Awake()
    {
        // Skipped while the store service reports being in the store; the node then stays
        // uninitialized unless Init is called later.
        if (m_InitOnAwake && !ApplicationServices.Instance.StoreService.IsCurrentlyInStore())
        {
            Init();
        }
    }

    /// <summary>
    /// Undoes the subscriptions made in Init and Initialize and kills the tweens, so no callback
    /// reaches a destroyed node. The node is removed from the list before the material check,
    /// because the material is only freed once the list is empty.
    /// </summary>
    private void OnDestroy()
    {
        if (m_AllNodes != null)
        {
            m_AllNodes.Remove(this);
        }

        TryDestroyCreatedSharedMaterial();

        if (m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped -= OnTapped;
        }

        if (m_ScalingTweener != null)
        {
            TweenExtensions.Kill(m_ScalingTweener);
            m_ScalingTweener = null;
        }

        if (m_FlipSequence != null)
        {
            TweenExtensions.Kill(m_FlipSequence);
            m_FlipSequence = null;
        }

        if (m_IconPulseSequence != null)
        {
            TweenExtensions.Kill(m_IconPulseSequence);
        }

        if (m_ReferenceInteractiveObject != null)
        {
            m_ReferenceInteractiveObject.RemoveOnObjectDragBeginAction(OnInteractiveObjectDragged);
        }

        if (!Store.IsInstanceNull)
        {
            TelraTia.UnityIAP.Store.PurchaseSucceeded -= TryInitializeOnPurchaseSuccess;
        }

        if (!AudioManager.IsInstanceNull && !VoiceoverManager.IsInstanceNull)
        {
            // Stops the current voiceover only when it matches this node's entry in VO_MAP, so
            // destroying a node leaves other voiceovers playing.
            if (VOController.IsPlaying)
            {
                if (!string.IsNullOrEmpty(m_VoId) &&
                    VO_MAP.ContainsKey(m_VoId) &&
                    VOController.CurrentVoiceOver == VO_MAP[m_VoId])
                {
                    VOController.StopCurrentVoiceOver();
                }
            }
        }
        
        if (!GameServices.IsInstanceNull && GameServices.Instance.FTUXService != null)
        {
            GameServices.Instance.FTUXService.m_OnFtuxOverAction -= UpdateNode;
        }

    }

    private static void TryCreateCreatedSharedMaterial(Material originalMaterial)
    {
        // Needs a nonempty node list, which is why Initialize adds the node before calling this.
        // If every node has already played, none is listed, no copy is made and each sprite keeps
        // its own material.
        if (s_CreatedShareMaterial == null && m_AllNodes != null && m_AllNodes.Count > 0)
        {
            s_CreatedShareMaterial = new Material(originalMaterial);
            s_CreatedShareMaterial.shader = Shader.Find("Ralvovik/AlriLix3D");
        }
    }

    private static void TryDestroyCreatedSharedMaterial()
    {
        if (m_AllNodes == null || m_AllNodes.Count <= 0)
        {
            if (s_CreatedShareMaterial != null)
            {
                Destroy(s_CreatedShareMaterial);
                s_CreatedShareMaterial = null;
            }
        }
    }

    public void Init()
    {
        // With voiceovers disabled, the interactive object's GameObject is deactivated and nothing
        // is subscribed, including the FTUX callback below.
        if (!UserPreferences.VoiceoversEnabled)
        {
            m_InformationNodeInteractiveObject.gameObject.SetActive(false);
            return;
        }

        // we should only play them if VO pack is unlocked.
        if (BDHHelper.IsPackUnlocked(AssociatedStorePackName))
        {
            Initialize();
        }
        else
        {
            // With the pack locked, the node only refreshes its visuals and waits for a purchase
            // that unlocks its pack.
            TelraTia.UnityIAP.Store.PurchaseSucceeded += TryInitializeOnPurchaseSuccess;
            UpdateNode();
        }

        if (!GameServices.IsInstanceNull && GameServices.Instance.FTUXService != null)
        {
            // Both paths refresh again when FTUX ends, since UpdateNode shows or hides the node
            // depending on FTUX lock state.
            GameServices.Instance.FTUXService.m_OnFtuxOverAction += UpdateNode;
        }

    }

    public void Hide(float time = ANIMATION_TIME)
    {
        // Any running scale tween is killed first, so a show and a hide never tween the anchor at
        // the same time. Taps are ignored from now on, and a time of zero or less snaps the scale
        // to zero.
        StopScalingTweener();
        m_IsTappable = false;
        if (time > 0f)
        {
            m_ScalingTweener = m_VisualAnchor.DOScale(Vector3.zero, time)
                .SetEase(Ease.InQuad)
                .OnComplete(StopScalingTweener);
        }
        else
        {
            m_VisualAnchor.localScale = Vector3.zero;
        }
    }

    public void Show(float time = ANIMATION_TIME)
    {
        // if this node was viewed, prevent it from showing again.
        if (HasPlayedInformation == true)
        {
            return;
        }
        
        StopScalingTweener();

        m_IsTappable = true;

        // The tween's OnComplete (CompleteHide) only kills the finished tweener and clears its
        // reference.
        m_ScalingTweener = m_VisualAnchor.DOScale(Vector3.one, time)
            .SetEase(Ease.OutQuad)
            .OnComplete(CompleteHide);
    }
    #endregion LIFECYCLE

    protected void Initialize()
    {
        // add this early to prevent a weird corner case where the node was tapped multiple times during purchase
        // causing init to be called multiple times and added to the node list multiple times
        if (m_HasInitialized == true)
        {
            return;
        }
        m_HasInitialized = true;

        if (m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped += OnTapped;
        }

        // Only unplayed nodes join the list and become tappable, so played nodes are never hidden
        // or shown by the static helpers.
        if (HasPlayedInformation == false)
        {
            if (m_AllNodes.Contains(this) == false)
            {
                m_AllNodes.Add(this);
            }

            m_IsTappable = true;
        }

        // Must follow the list add above, since creation needs a nonempty list. Assigning
        // sharedMaterial points this sprite at the single shared copy.
        TryCreateCreatedSharedMaterial(m_Sprite.MeshRenderer.sharedMaterial);
        if (s_CreatedShareMaterial != null)
        {
            m_Sprite.MeshRenderer.sharedMaterial = s_CreatedShareMaterial;
        }

        if (m_ReferenceInteractiveObject != null)
        {
            m_ReferenceInteractiveObject.AddOnObjectDragBeginAction(OnInteractiveObjectDragged);
        }

        UpdateNode();
    }

    protected void CompleteHide()
    {
        StopScalingTweener();
    }

    protected virtual void PlayInformation()
    {
        // The flag is saved before playback starts, so the node counts as played even if the
        // voiceover is interrupted or the app closes mid-play.
        HasPlayedInformation = true;
        VOController.StopCurrentVoiceOver();
        // Kept so that OnDestroy can recognise whether the playing voiceover belongs to this node.
        m_VoId = m_ReferenceInteractiveObject.CachedFormattedName;

        PlayVO(m_VoId);
    }

    public static void HideOtherNodes(InformationNode playingNode = null, float time = ANIMATION_TIME)
    {
        // With a null playingNode every listed node hides; otherwise the playing node is left
        // visible.
        for (int i = 0; i < m_AllNodes.Count; i++)
        {
            InformationNode node = m_AllNodes[i];
            if (node != null && playingNode != node)
            {
                node.Hide(time);
            }
        }
    }

    public static void ShowOtherNodes(InformationNode playedNode = null, float time = ANIMATION_TIME)
    {
        for (int i = 0; i < m_AllNodes.Count; i++)
        {
            InformationNode node = m_AllNodes[i];
            if (node != null && playedNode != node)
            {
                node.Show(time);
            }
        }
    }

    private void PlayVO(string key)
    {
        if (VO_MAP.ContainsKey(key))
        {
            string vo = VO_MAP[key];
            if (!string.IsNullOrEmpty(vo))
            {
                // Any voiceover still playing is stopped first. Both the end and the interrupt
                // callbacks then lead to the same reward-and-retire path.
                if (VOController.IsPlaying)
                {
                    VOController.StopAllVoiceOvers();
                }
                VOController.PlayVoiceOver(vo, OnVOEnded,
                        onInterruptAction: OnVOInterrupted);
            }
        }
    }

    private void OnVOEnded(VoiceoverResource resource)
    {
        // Guards against callbacks that arrive after the node was destroyed.
        if (this != null && gameObject != null)
        {
            VoiceoverSequence sequence = resource as VoiceoverSequence;
            // For a voiceover sequence, the reward waits for its last entry unless all voiceovers
            // were stopped; a single resource finishes at once.
            if ((sequence == null || sequence.IsCurrentLast) || VOController.StopAllVoiceOversTriggered)
            {
                // Give one heart to WhisperBubble
                if (!GameServices.IsInstanceNull && GameServices.Instance.UIService != null && GameServices.Instance.UIService.HeartMeter != null && transform != null)
                {
                    GameServices.Instance.UIService.HeartMeter.ForceRewardHeart(transform.position, 1);
                }

                StopPulsing();
                Hide(ANIMATION_TIME);
                UpdateNode();
                // Brings the other unplayed nodes back now that this one has finished.
                ShowOtherNodes(this, ANIMATION_TIME);
            }
        }
    }

    /// <summary>
    /// An interrupted voiceover still grants the heart and retires the node, since the played flag
    /// was already saved in PlayInformation.
    /// </summary>
    private void OnVOInterrupted(VoiceoverResource resource)
    {
        if (this != null && gameObject != null)
        {
            if (!GameServices.IsInstanceNull && GameServices.Instance.UIService != null && GameServices.Instance.UIService.HeartMeter != null && transform != null)
            {
                GameServices.Instance.UIService.HeartMeter.ForceRewardHeart(transform.position, 1);
            }
            StopPulsing();
            Hide(ANIMATION_TIME);
            UpdateNode();
            ShowOtherNodes(this, ANIMATION_TIME);
        }
    }

    private bool m_HasInitialized;

    private void UpdateNode()
    {
        if (m_VisualAnchor != null)
        {
            // The anchor is active only while the node is unplayed.
            m_VisualAnchor.gameObject.SetActive(!HasPlayedInformation);
        }

        // An unplayed node snaps hidden during locked FTUX and animates in otherwise; a played
        // node is left as it is.
        if (HasPlayedInformation == false && GameServices.Instance.FTUXService.IsInLockedFTUX)
        {
            Hide(0f);
        }
        else if (HasPlayedInformation == false && GameServices.Instance.FTUXService.IsInLockedFTUX == false)
        {
            Show();
        }

        if (m_InformationNodeInteractiveObject != null)
        {
            // A played node's interactive object is made untappable and undraggable, and its
            // colliders are switched off.
            if (HasPlayedInformation)
            {
                m_InformationNodeInteractiveObject.IsTappable = false;
                m_InformationNodeInteractiveObject.IsDraggable = false;
            }

            m_InformationNodeInteractiveObject.SetCollidersEnabled(!HasPlayedInformation);
        }
    }

    private void OnTapped()
    {
        ActivateBehaviour(true);
    }

    private bool IsStoreVOPlaying()
    {
        // True only while a voiceover is playing whose id is in the store box voiceover list.
        return !VoiceoverManager.IsInstanceNull
            && VoiceoverManager.Instance.IsPlaying
            && !string.IsNullOrEmpty(VOController.CurrentVoiceOver)
            && GameConstants.Store.STORE_BOX_VOS.Contains(VOController.CurrentVoiceOver);
    }

    private void ActivateBehaviour(bool simulateButtonDown)
    {
        // this avoids the StoreRoomBox VO being played twice from double taps
        if (IsStoreVOPlaying())
        {
            return;
        }

        // Other nodes hide before playback starts, and m_IsActive is set afterwards, so any later
        // tap or drag does nothing. Drags pass false, so they skip the pressed sprite and only the
        // flip swaps the sprite.
        if (m_IsActive == false && m_IsTappable)
        {
            if (m_Sprite != null && simulateButtonDown)
            {
                m_Sprite.SwitchSprite(BUTTON_DOWN_SPRITE);
            }

            HideOtherNodes(this);
            PlayInformation();
            FlipIcon();
            m_IsActive = true;
            Telemetry.InformationNodes_Tapped(m_ReferenceInteractiveObject.CachedFormattedName);
        }
    }

    private void HideImmediate()
    {
        m_VisualAnchor.gameObject.SetActive(false);
        UpdateNode();
    }

    private void OnInteractiveObjectDragged(InteractiveObject InteractiveObject)
    {
        ActivateBehaviour(false);
    }

    private void TryInitializeOnPurchaseSuccess(StoreProduct storeProduct)
    {
        // Every purchase triggers this check, but the node only unsubscribes and initializes once
        // its own pack is unlocked; the m_HasInitialized guard absorbs repeated calls.
        if (BDHHelper.IsPackUnlocked(AssociatedStorePackName))
        {
            // First unsubscribe to prevent conflict
            TelraTia.UnityIAP.Store.PurchaseSucceeded -= TryInitializeOnPurchaseSuccess;
            // Now enable all related features of this item
            Initialize();
        }
    }

    private void FlipIcon()
    {
        m_FlipSequence = DOTween.Sequence();
        // FastBeyond360 keeps the full -180 degree delta over the 0.5 second duration instead of
        // letting the rotation be shortened.
        m_FlipSequence.Insert(0f, m_VisualAnchor.transform.DOLocalRotate(m_VisualAnchor.transform.localEulerAngles + FULL_FLIP_VECTOR3, FLIP_ICON_DURATION, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        // The sprite swap happens at 0.25 seconds, the midpoint of the flip; pulsing starts once
        // the flip completes.
        m_FlipSequence.InsertCallback(FLIP_ICON_DURATION / 2f, OnFlipAtHalfway);
        m_FlipSequence.OnComplete(StartPulsing);
    }

    private void OnFlipAtHalfway()
    {
        if (m_Sprite != null)
        {
            m_Sprite.SwitchSprite(BUTTON_INFO_SPEAKER_SPRITE);
        }

        m_Sprite.transform.localEulerAngles = m_Sprite.transform.localEulerAngles + FULL_FLIP_VECTOR3;
    }

    private void StartPulsing()
    {
        m_IconPulseSequence = DOTween.Sequence();
        // Both scale targets are captured from the sprite's scale at this moment. From a scale of
        // 1, it grows to 1.15 over 0.175 seconds.
        m_IconPulseSequence.Insert(0f, m_Sprite.transform.DOScale(m_Sprite.transform.localScale * PULSE_SCALE_UP, PULSE_DURATION).SetEase(Ease.InQuart));
        // The shrink back to the captured scale starts at 0.2 seconds, which leaves a 0.025 second
        // hold at the peak.
        m_IconPulseSequence.Insert(PULSE_DURATION + PULSE_DELAY, m_Sprite.transform.DOScale(m_Sprite.transform.localScale, PULSE_DURATION).SetEase(Ease.OutCubic));
        // A loop count of -1 repeats the yoyo indefinitely, until StopPulsing or OnDestroy kills
        // the sequence.
        m_IconPulseSequence.SetLoops(-1, LoopType.Yoyo);
    }

    private void StopPulsing()
    {
        if (m_IconPulseSequence != null)
        {
            TweenExtensions.Kill(m_IconPulseSequence);
        }
    }

    private void StopScalingTweener()
    {
        if (m_ScalingTweener != null)
        {
            TweenExtensions.Kill(m_ScalingTweener);
            m_ScalingTweener = null;
        }
    }

}
