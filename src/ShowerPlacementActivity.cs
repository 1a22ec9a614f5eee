using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Coordinates the shower tap, the glass door, the steamed drawing canvas and the character on the
/// anchor; only one character is tracked at a time.
/// </summary>
public class ShowerPlacementActivity : MonoBehaviour
{
  /// <summary>
  /// Interactive object can be totally opened or closed at any given state
  /// the door has a state of its own , where it can be opened closed while a drag is going on
  /// is noticed etc.
  /// But the shower has a more detailed state , because the interaction , physical representations 
  /// and handling is more complexed. 
  /// 
  /// The states are set from contributing virtual functions , not from within this class ,
  /// only the states are read , inside routines.
  /// </summary>
  [Flags]
  public enum eShowerActivityState
  {
    /// <summary>
    /// Flag values are powers of two so CHARACTER_BATHING can be OR-ed onto SHOWER_ON; exact
    /// equality checks against SHOWER_ON then fail once bathing has been added.
    /// </summary>
    NONE = 0,
    SHOWER_ON = 1,
    SHOWER_OFF = 2,
    CHARACTER_BATHING = 4,
    GLASS_STEAM_VISIBLE = 8,
    ACTIVITY_STOPPED = 16
  }

  /// <summary>
  /// Not read.
  /// </summary>
  private const float SHOWER_OPEN_CHARACTER_COLOR_LERP_DURATION = 1.0f;
  private const float SHOWER_CLOSED_CHARACTER_COLOR_LERP_DURATION = 1.5f;
  private const string COLOR_OVERRIDE_RATIO = "_ColorOverrideRatio";
  /// <summary>
  /// Seconds of interval prepended to the steam sequence before steam fades out after a normal
  /// stop.
  /// </summary>
  private const int STEAM_REMOVE_DELAY = 1;
  /// <summary>
  /// Seconds after the shower starts, with the door closed, before steam is applied.
  /// </summary>
  private const int STEAM_APPLY_DELAY = 2;

  private const float DEFAULT_SIDE_DOOR_STEAM = 0.0f;
  /// <summary>
  /// Fresh and applied values are tweened into the glass materials' "_WhiteBalance" and
  /// "_Transparency" properties over 4 seconds.
  /// </summary>
  private const float DEFAULT_SIDE_DOOR_VISIBILITY = 0.8f;
  private const float APPLIED_SIDE_DOOR_STEAM = 0.8f;
  private const float APPLIED_SIDE_DOOR_VISIBILITY = 0.95f;
  private const string SIDE_DOOR_TRANSPARENCY_PROPERTY = "_Transparency";
  private const string SIDE_DOOR_STEAM_PROPERTY = "_WhiteBalance";

  [Header("Hint System")]
  [SerializeField]
  private Timer m_ShowerTapHintTimer = new Timer(ShowerPlacementActivity.HINT_DURATION, false);
  private const int HINT_DURATION = 2;

  protected Sequence m_SteamSequence;

  [SerializeField]
  private TapRotateOpenComponent m_ShowerDoor;
  [SerializeField]
  private ShowerCharacterAnchorComponent m_ShowerCharacterAnchorComponent;
  [SerializeField]
  private ShowerTapComponent m_ShowerTapHandler;
  [SerializeField]
  private BaseTapOpenComponent m_ShowerDoorHandle;
  [SerializeField]
  private ShowerDoorCanvasComponent m_BlackBoardCanvasComponent;
  [SerializeField]
  private SaveLoadHandler m_SaveLoadHandler;
  [SerializeField]
  private List<Renderer> m_GlassRenderers;
  [SerializeField]
  private List<InteractionBlocker> m_InteractionBlockers;

  private List<Material> m_GlassMaterials = new List<Material> { };
  private CharacterComponent m_CurrentCharacterComponent;
  private eShowerActivityState m_ShowerActivtyState;
  private bool m_IsShowerDrawingFeatureEnabled;
  private bool? m_HadSoapInLeftHand;

  protected virtual void Awake()
  {
    // Wiring waits until every interactive object is initialized, because the anchor, tap and door
    // need to be ready before events are hooked up.
    m_SaveLoadHandler.OnAllInteractiveObjectsInitialized += InitializeActivity;
  }

  protected virtual void Update()
  {
    if (m_ShowerTapHintTimer != null) m_ShowerTapHintTimer.Update();
  }

  protected virtual void OnDestroy()
  {
    if (m_SaveLoadHandler != null)
    {
      m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= InitializeActivity;
    }

    if (m_ShowerCharacterAnchorComponent != null)
    {
      m_ShowerCharacterAnchorComponent.m_OnCharacterPreviewStart -= OnCharacterPreviewStart;
      m_ShowerCharacterAnchorComponent.m_OnCharacterAdded -= OnCharacterSwappedOrAdded;
      m_ShowerCharacterAnchorComponent.m_OnCharacterRemoved -= OnCharacterRemoved;
      m_ShowerCharacterAnchorComponent.OnPreCharacterRemoval -= OnPreCharacterRemoval;
    }

    if (m_ShowerTapHandler != null)
    {
      m_ShowerTapHandler.ShowerTapped -= OnShowerTapped;
    }

    if (m_ShowerDoor != null)
    {
      m_ShowerDoor.m_OnClosed -= OnShowerDoorClosed;
      m_ShowerDoor.m_OnOpenStarted -= OnShowerDoorOpenStarted;
      m_ShowerDoor.m_OnCloseStarted -= OnShowerDoorCloseStarted;
    }

    if (m_ShowerDoorHandle != null)
    {
      m_ShowerDoorHandle.m_OnTapped -= OnShowerDoorHandleTapped;
    }

    if (m_ShowerDoor != null)
    {
      m_ShowerDoor.OnButtonTappedValidationRequest -= ValidateButtonTap;
    }

    // Stops the hint and clears its callback so the timer holds no delegate into this destroyed
    // object.
    if (m_ShowerTapHintTimer != null) OnShowerTimerDone();

    if (m_GlassMaterials != null)
    {
      for (int i = 0; i < m_GlassMaterials.Count; ++i)
      {
        if (m_GlassMaterials[i] != null)
        {
          // These materials are runtime copies made in ToggleSideDoorSteam, so this class owns
          // them and must destroy them.
          Destroy(m_GlassMaterials[i]);
        }
      }

      m_GlassMaterials.Clear();
    }

    KillSteamTweener();
  }

  #region Initialization
  protected void InitializeActivity()
  {
    // Unsubscribes itself so initialization runs at most once.
    m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= InitializeActivity;

    m_ShowerCharacterAnchorComponent.m_OnCharacterPreviewStart += OnCharacterPreviewStart;
    m_ShowerCharacterAnchorComponent.m_OnCharacterAdded += OnCharacterSwappedOrAdded;
    m_ShowerCharacterAnchorComponent.m_OnCharacterRemoved += OnCharacterRemoved;
    m_ShowerCharacterAnchorComponent.OnPreCharacterRemoval += OnPreCharacterRemoval;

    m_ShowerTapHandler.ShowerTapped += OnShowerTapped;
    m_ShowerDoor.m_OnClosed += OnShowerDoorClosed;
    m_ShowerDoor.m_OnOpenStarted += OnShowerDoorOpenStarted;
    m_ShowerDoor.m_OnCloseStarted += OnShowerDoorCloseStarted;
    m_ShowerDoor.OnButtonTappedValidationRequest += ValidateButtonTap;
    m_ShowerDoorHandle.m_OnTapped += OnShowerDoorHandleTapped;

    // Picks up a character restored by loading before any add event arrives.
    UpdateCurrentCharacterComponent();
  }

  private void OnShowerDoorHandleTapped()
  {
    OnCharacterPreviewStart(m_CurrentCharacterComponent);
  }

  /// <summary>
  /// Returning false vetoes the door tap; opening is refused while bathing, closing is always
  /// allowed.
  /// </summary>
  private bool ValidateButtonTap(bool isNextTapStateOpen)
  {
    bool result = true;
    // Do not allow the door to be opened when bath happening.
    // allow closing !
    if (((m_ShowerActivtyState & eShowerActivityState.CHARACTER_BATHING) != 0) && isNextTapStateOpen)
    {
      result = false;
    }

    return result;
  }

  private void OnShowerDoorClosed()
  {
    // Exact match: once CHARACTER_BATHING is set this no longer equals SHOWER_ON, so closing again
    // does not restart the activity.
    if(m_ShowerActivtyState == eShowerActivityState.SHOWER_ON)
    {
      StartShowerActivity();
    }
    else if(m_ShowerActivtyState == eShowerActivityState.SHOWER_OFF)
    {   
      // Open door when shower off and at least one character before
      // then start highlight animation for 2 seconds so puppy tries to encourage them to join the shower
      m_ShowerTapHandler.ArrowHint.PlayHintAnimation();
      // m_OnDone is set after Start; the callback clears itself when it fires.
      m_ShowerTapHintTimer.Start();
      m_ShowerTapHintTimer.m_OnDone = OnShowerTimerDone;
    }

    // We should always enable door handle , so user can open the door for cleaning , getting character etc.
    m_ShowerDoorHandle.InteractiveObject.IsInteractable = true;
  }

  private void OnShowerDoorOpenStarted()
  {
    // closed state clicked
    // snap to closed state , turn the water off ... 
    m_ShowerDoorHandle.InteractiveObject.IsInteractable = false;
    // Opening the door mid-bath stops everything at once, with steam removed in zero seconds.
    if ((m_ShowerActivtyState & eShowerActivityState.CHARACTER_BATHING) != 0)
    {      
      StopShowerActivity(true);
    }

    // Blockers are enabled only while the door closes and disabled again when it opens.
    ToggleInteractionBlocker(false);
  }

  private void ToggleInteractionBlocker(bool enabled)
  {
    for (int i = 0; i < m_InteractionBlockers.Count; ++i)
    {
      m_InteractionBlockers[i].SetColliderEnabled(enabled);
    }
  }

  private void OnShowerDoorCloseStarted(bool isSnappingClosed)
  {
    // We drop the chihuahua closing the door...
    m_ShowerCharacterAnchorComponent.DropPetInCharacterHand();
    ToggleInteractionBlocker(true);
  }

  private void OnShowerTimerDone()
  {
    m_ShowerTapHintTimer.Stop();
    m_ShowerTapHintTimer.m_OnDone = null;
    m_ShowerTapHandler.ArrowHint.StopHintAnimation();
  }

  private void UpdateCurrentCharacterComponent()
  {
    if (!m_ShowerCharacterAnchorComponent.IsEmpty)
    {
      // Only one char supported ...so :
      m_CurrentCharacterComponent = m_ShowerCharacterAnchorComponent.Character.GetInteractiveComponent<CharacterComponent>();
    }
  }

  /// <summary>
  /// Stops any running bath and the water before the door is forced open for the preview.
  /// </summary>
  private void OnCharacterPreviewStart(CharacterComponent characterComponent)
  {
    // stop if anything is done already
    if (!m_ShowerCharacterAnchorComponent.IsEmpty)
    {
      StopShowerActivity(true);
      m_ShowerTapHandler.StopShower();
    }

    RefreshShowerDoor(true);
  }

  private void OnCharacterSwappedOrAdded(CharacterAnimationAnchorComponent characterAnimationAnchorComponent)
  {
    // Only one char supported ...so :
    UpdateCurrentCharacterComponent();

    // Adding a character while water runs (with no bath yet) closes the door, which triggers
    // StartShowerActivity through OnShowerDoorClosed.
    if (m_ShowerActivtyState == eShowerActivityState.SHOWER_ON)
    {
      m_ShowerDoor.SetOpenState(false, false);
    }
  }

  /// <summary>
  /// Handles the removal early because OnCharacterRemoved might not arrive, which would leave the
  /// bath running with stale references.
  /// </summary>
  private void OnPreCharacterRemoval(CharacterAnimationAnchorComponent animationAnchorComponent)
  {
    // We do our internal update here
    // as the character anchor might not issue an OnCharacerRemoved call
    // as its anchors are being removed , we will interrupt the whole cycle and 
    // stay at limbo resulting , couple of pointers being empty etc.
    // Only one char supported ... so:
    CharacterComponent characterComponent = null;
    if (animationAnchorComponent.Character != null)
    {
      characterComponent = animationAnchorComponent.Character.GetInteractiveComponent<CharacterComponent>();
    }

    if ((m_ShowerActivtyState & eShowerActivityState.CHARACTER_BATHING) != 0 && m_CurrentCharacterComponent != null && characterComponent != null && m_CurrentCharacterComponent == characterComponent)
    {
      StopShowerActivity(true);
    }
  }

  /// <summary>
  /// Clears the current character when the anchor is empty or holds a different one.
  /// </summary>
  private void OnCharacterRemoved(CharacterAnimationAnchorComponent characterAnimationAnchorComponent)
  {
    // If character removed..character has deactivated ... still being destroyed.
    // just cancel  & refresh..
    if (m_CurrentCharacterComponent != null)
    {
      // Only one char supported ...so :
      if /*no characters exist..*/(characterAnimationAnchorComponent.Character == null || /*our character quits*/ characterAnimationAnchorComponent.Character != m_CurrentCharacterComponent)
      {
        m_CurrentCharacterComponent = null;
      }
    }
  }
  #endregion

  private void RefreshShowerDoor(bool isDragged = false)
  {
    if (m_ShowerDoor != null)
    {
      // Did not apply changes for if statement merges 
      // for readability and definiteness of the conditions
      if(m_ShowerDoor.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSED
        || m_ShowerDoor.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSING)
      {
        // Only opens a closed or closing door, and only when requested as a drag.
        if (isDragged) m_ShowerDoor.SetOpenState(true, false);
      }
    }
  }

  private void OnShowerTapped(eShowerActivityState state)
  {
    // The tap's state overwrites all flags, so any earlier CHARACTER_BATHING bit is dropped here.
    m_ShowerActivtyState = state;
    OnShowerTimerDone();
    switch (state)
    {
      case eShowerActivityState.SHOWER_OFF:
        StopShowerActivity();
        SetCharacterStartWaterDripping();
        break;
      case eShowerActivityState.SHOWER_ON:
        // We want to close door then start the bath ...
        if (!m_ShowerCharacterAnchorComponent.IsEmpty && m_ShowerDoor.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENED)
        {
          // force one more time , close the door...
          m_ShowerDoor.SetOpenState(false, false);
        }
        else
        {
          StartShowerActivity();
        }
        break;
    }
  }

  private void KillSteamTweener()
  {
    ZalviMex.Destroy(m_SteamSequence);
  }

  private void StopShowerActivity(bool stopImmediate = false)
  {
    // m_HadSoapInLeftHand true means soap was in the left hand and the right hand free.
    const bool WAS_RIGHT_HAND_FREE = true;

    if (!m_ShowerCharacterAnchorComponent.IsEmpty)
    {
      m_CurrentCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);
    }

    // Immediate stop removes steam in zero seconds; otherwise it fades after STEAM_REMOVE_DELAY
    // with the default duration.
    if (stopImmediate)
    {
      KillSteamTweener();
      RemoveSteam(0);
    }
    else
    {
      KillSteamTweener();
      m_SteamSequence = DOTween.Sequence();
      m_SteamSequence.PrependInterval(STEAM_REMOVE_DELAY);
      m_SteamSequence.OnComplete(RemoveSteamOnComplete);
    }

    if (m_CurrentCharacterComponent != null)
    {
      if (m_HadSoapInLeftHand.HasValue)
      {
        const bool IS_ARM_TO_BE_SET = false;
        if (m_HadSoapInLeftHand.Value == WAS_RIGHT_HAND_FREE)
        {
          // had soap in left hand , right hand was free...
          m_CurrentCharacterComponent.CharacterAnimationController.RaiseLeftArm(IS_ARM_TO_BE_SET);
        }
        else
        {
          // Had soap in right hand , left hand was free
          m_CurrentCharacterComponent.CharacterAnimationController.RaiseRightArm(IS_ARM_TO_BE_SET);
        }
      }
    }

    // Dripping starts only if bathing actually happened; this is checked before the state is reset
    // below.
    if ((m_ShowerActivtyState & eShowerActivityState.CHARACTER_BATHING) != 0)
    {
      SetCharacterStartWaterDripping();
    }


    m_ShowerTapHandler.StopShower();
    // Assigned last so the bathing check above still sees the old flags.
    m_ShowerActivtyState = eShowerActivityState.ACTIVITY_STOPPED;
  }

  private void ApplySteam()
  {
    m_BlackBoardCanvasComponent.ApplySteam();
    ToggleSideDoorSteam(true);
  }

  private void RemoveSteam(float overrideDuration = -1)
  {
    m_BlackBoardCanvasComponent.RemoveStream(overrideDuration);
    ToggleSideDoorSteam(false);
  }

  private void RemoveSteamOnComplete()
  {
    RemoveSteam(-1);
  }

  private void StartShowerActivity()
  {
    // Did not apply changes for if statement merges 
    // for readability and definiteness of the conditions
    if (m_ShowerDoor.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSED
      || m_ShowerDoor.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSING)
    {
      if (!m_ShowerCharacterAnchorComponent.IsEmpty)
      {
        m_CurrentCharacterComponent.MakeHairWet();
        m_CurrentCharacterComponent.ResetHairColor();
        StartBathingAnimation();
        m_CurrentCharacterComponent.CharacterCustomizations.TrySelfDestroyCurrentCustomizations(GameEnums.eCharacterCustomizationSelfDestructionCondition.WATER);
        // Adding this bit blocks door opening through ValidateButtonTap.
        m_ShowerActivtyState |= eShowerActivityState.CHARACTER_BATHING;
      }

      KillSteamTweener();
      m_SteamSequence = DOTween.Sequence();
      m_SteamSequence.PrependInterval(STEAM_APPLY_DELAY);
      m_SteamSequence.OnComplete(ApplySteam);
    }
  }

  private void ToggleSideDoorSteam(bool apply)
  {
    for (int i = 0; i < m_GlassRenderers.Count; ++i)
    {
      // Copies each renderer's shared material once so tweening does not change the asset shared
      // with other objects. The index into m_GlassMaterials assumes copies were added in renderer
      // order.
      if (!m_GlassMaterials.Contains(m_GlassRenderers[i].sharedMaterial))
      {
        Material creatingMaterial = new Material(m_GlassRenderers[i].sharedMaterial);
        m_GlassRenderers[i].sharedMaterial = creatingMaterial;
        m_GlassMaterials.Add(creatingMaterial);
      }

      float targetWhiteBalance = DEFAULT_SIDE_DOOR_STEAM;
      float targetTransparency = DEFAULT_SIDE_DOOR_VISIBILITY;

      if (apply)
      {
        targetWhiteBalance = APPLIED_SIDE_DOOR_STEAM;
        targetTransparency = APPLIED_SIDE_DOOR_VISIBILITY;
      }

      m_GlassMaterials[i].DOFloat(targetWhiteBalance, SIDE_DOOR_STEAM_PROPERTY, 4f);
      m_GlassMaterials[i].DOFloat(targetTransparency, SIDE_DOOR_TRANSPARENCY_PROPERTY, 4f);
    }
  }

  private void StartBathingAnimation()
  {
    if (m_CurrentCharacterComponent.CharacterHandsManager != null)
    {
      InteractiveObject leftHand = m_CurrentCharacterComponent.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.LEFT);
      InteractiveObject rightHand = m_CurrentCharacterComponent.CharacterHandsManager.GetInteractiveObjectInHand(GameEnums.eCharacterHand.RIGHT);
      // Soap in the left hand takes priority when both hands could hold it.
      bool hadSoapInLeftHand = leftHand != null && leftHand.Attributes.Contains(GameEnums.eAttributes.SOAP);
      m_HadSoapInLeftHand = hadSoapInLeftHand;
      if (hadSoapInLeftHand || (rightHand != null && rightHand.Attributes.Contains(GameEnums.eAttributes.SOAP)))
      {
        // If character has the soap ...start bathing animation otherwize 
        // some other way bathing (IDLE for pets etc..)
        if (m_CurrentCharacterComponent != null && m_CurrentCharacterComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.HUMAN))
        {
          m_CurrentCharacterComponent.CharacterAnimationController.LowerBothArms();
          m_CurrentCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SHOWER_SOAP);
        }
      }
      else
      {
        // No soap: the value is reset so StopShowerActivity lowers no arm.
        m_HadSoapInLeftHand = null;
        m_CurrentCharacterComponent.CharacterHandsManager.ClearHands();
        m_CurrentCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SHOWER_IDLE);
      }
    }
  }

  private void SetCharacterStartWaterDripping()
  {
    if (m_CurrentCharacterComponent != null && m_CurrentCharacterComponent.InteractiveObject != null)
    {
      WaterDrippingStainComponent waterDripppingComponent = m_CurrentCharacterComponent.InteractiveObject.GetInteractiveComponent<WaterDrippingStainComponent>();
      if (waterDripppingComponent != null)
      {
        waterDripppingComponent.SetActive(true);
      }
    }
  }
}
