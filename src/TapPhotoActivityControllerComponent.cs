/*
 * Runs a photo booth where characters stand on anchors and pose, and a tap takes a photo with a
 * flash. Each tap, and each character arriving or leaving, picks a new pose index and applies it
 * to every occupied anchor. The index comes from the solo bag when exactly one anchor is occupied
 * and from the group bag otherwise. A tap is ignored while a photo is in progress. A short timer
 * fires the capture, which asks the print controller to compose, assign and save, and a longer
 * timer re-enables taps.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class TapPhotoActivityControllerComponent : BaseTapComponent {

    #region Protected Properties/Const Variables
    protected const float FADE_IN_DURATION = 0.1f;
    protected const float FADE_OUT_DURATION = 0.5f;
    protected const float FADE_DELAY = 0.2f;
    protected const float TAP_PHOTO_WAIT_TIME = 0.25f;
    /// <summary>
    /// The capture happens 0.25 s after the tap, and taps stay blocked for 2 s, so the block
    /// outlasts the capture.
    /// </summary>
    protected const float WAIT_TIME_BETWEEN_TAPS = 2f;
    [Serializable]
    protected struct PhotoActivityAnchorAnimation {
        [SerializeField] public CharacterAnimationAnchorComponent m_Anchor;
        [SerializeField] public StackableComponent m_ItemAnchor;
        /// <summary>
        /// These lists are indexed by the bag value, so each solo list needs at least four entries
        /// (0-3) and each group list at least three (0-2).
        /// </summary>
        [SerializeField] public List<eAnimationIndex> m_SoloAnimations;
        [SerializeField] public List<eAnimationIndex> m_GroupAnimations;
    }

    [Serializable]
    protected enum eAnimationIndex {
        ANCHOR_SOLO1,
        ANCHOR_SOLO2,
        ANCHOR_SOLO3,

        ANCHOR_1_GROUP1,
        ANCHOR_1_GROUP2,
        ANCHOR_1_GROUP3,

        ANCHOR_2_GROUP1,
        ANCHOR_2_GROUP2,
        ANCHOR_2_GROUP3,

        ANCHOR_3_GROUP1,
        ANCHOR_3_GROUP2,
        ANCHOR_3_GROUP3,

        ANCHOR_SOLO4
    }

    [SerializeField] protected List<PhotoActivityAnchorAnimation> m_ActivityAnchor;
    [SerializeField] protected GameObject m_FlashVFX;

    protected int m_CurrentAnimIndex = -1;
    protected Sequence m_Sequence;

    protected ShuffleIntBag m_ShuffleIntBagGroup = new ShuffleIntBag();
    protected ShuffleIntBag m_ShuffleIntBagSolo = new ShuffleIntBag();

    protected List<StackableComponent> m_StackableComponents = new List<StackableComponent>();

    #endregion

    #region Public Properties
    public PrintingLaserController m_PrintController;
    #endregion

    #region Private Methods/Variables

    private Timer m_Timer = new Timer(TAP_PHOTO_WAIT_TIME, false);
    private Timer m_WaitTimer = new Timer(WAIT_TIME_BETWEEN_TAPS, false);

    private bool m_IsTakingPhoto = false;
    #endregion

    protected override void OnDestroy() {
        base.OnDestroy();
        KillTweens();
// Removes the anchor event handlers added in Initialize before the list is cleared.
for (int i=0; i<m_ActivityAnchor.Count; i++) { 
            m_ActivityAnchor[i].m_Anchor.m_OnCharacterAdded -= CharacterAdded; 
            m_ActivityAnchor[i].m_Anchor.m_OnCharacterRemoved -= CharacterRemoved; 
        }
        m_ActivityAnchor.Clear();

        if(m_Timer != null) {
            m_Timer.m_OnDone = null;
            m_Timer = null;
        }
        
        if(m_WaitTimer != null) {
            m_WaitTimer.m_OnDone = null;
            m_WaitTimer = null;
        }
    }

    protected override void Update() {
        base.Update();

        if(m_Timer != null) {
            m_Timer.Update();
        }

        if(m_WaitTimer != null) {
            m_WaitTimer.Update();
        }
    }

    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);
        // Any change of character on any anchor re-picks the poses.
        for(int i=0; i<m_ActivityAnchor.Count; i++) { 
            m_ActivityAnchor[i].m_Anchor.m_OnCharacterAdded += CharacterAdded; 
            m_ActivityAnchor[i].m_Anchor.m_OnCharacterRemoved += CharacterRemoved; 
        }

        MoveFlash();

        m_ShuffleIntBagGroup.Add(0);
        m_ShuffleIntBagGroup.Add(1);
        m_ShuffleIntBagGroup.Add(2);

        m_ShuffleIntBagSolo.Add(0);
        m_ShuffleIntBagSolo.Add(1);
        m_ShuffleIntBagSolo.Add(2);
        m_ShuffleIntBagSolo.Add(3);

        m_Timer.IsHandlingPauseManager = true;
        m_WaitTimer.IsHandlingPauseManager = true;
    }

    public override void OnTapped() {
        // Repeat taps are dropped, base.OnTapped included, until ResetIsTakingPhoto runs 2 s
        // later.
        if(m_IsTakingPhoto) {
            return;
        }
        
        base.OnTapped();
        // Without a print controller, a tap does only the base behaviour and never sets the busy
        // flag.
        if(m_PrintController != null) {
            m_IsTakingPhoto = true;

            ShuffleAnimations();
            // Each tap adds these handlers and each handler removes itself when it fires, so they
            // do not pile up across photos.
            m_Timer.m_OnDone += AttemptToSavePhoto;
            m_WaitTimer.m_OnDone += ResetIsTakingPhoto;

            m_WaitTimer.Restart();
            m_Timer.Restart();
        }
    }

    private void ResetIsTakingPhoto() {
        m_WaitTimer.m_OnDone -= ResetIsTakingPhoto;
        m_IsTakingPhoto = false;
    }

    /// <summary>
    /// Plays the flash and sets the composition now, defers the capture by one frame, and plays the
    /// camera sound at once.
    /// </summary>
    private void AttemptToSavePhoto() {
        if(m_Timer != null) {
            m_Timer.m_OnDone -= AttemptToSavePhoto;
        }

        PlayFXSequence();

        if(m_PrintController != null) {
            m_PrintController.SetPhotoComposition();
        }

        DelayCall.ByOneFrame(() => {
            // The frame's object is made non-interactable first. Save runs only when
            // AssignTextureToWindow returns true, but telemetry records the photo either way.
            if(m_PrintController != null && m_PrintController.FrameComponent != null && m_PrintController.FrameComponent.InteractiveObject != null) {
                m_PrintController.FrameComponent.InteractiveObject.IsInteractable = false;
                
                if(m_PrintController.AssignTextureToWindow()) {
                    m_PrintController.Save();
                }

                Telemetry.Photo_Taken();
            }
        });

        AudioManager.Instance.TryPlaySFX("BDH_BRoom_Camera");
    }

    protected void CharacterAdded(CharacterAnimationAnchorComponent caller) {
        ShuffleAnimations();
    }

    protected void CharacterRemoved(CharacterAnimationAnchorComponent caller) {
        ShuffleAnimations();
    }

    protected void ShuffleAnimations() {
        // With no characters the group bag is still drawn from, but the loop below plays nothing.
        int activeCharacters = GetActiveCharacters();
        int index = 0;
        
        if(activeCharacters == 1) {
            index =  m_ShuffleIntBagSolo.Next(null);
        }
        else {
            index = m_ShuffleIntBagGroup.Next(null);
        }

        m_CurrentAnimIndex = index;
        for(int i=0; i<m_ActivityAnchor.Count; i++) {
            CharacterAnimationAnchorComponent anchor = m_ActivityAnchor[i].m_Anchor;
            if(!anchor.IsEmpty) {
                StackableComponent stackableComponentAnchor = m_ActivityAnchor[i].m_ItemAnchor;
                m_StackableComponents = stackableComponentAnchor.GetAllChildrenStackable(false);
                
                // When the stack holds more than one entry, only element 1 is unstacked and given
                // a simulated vertical drag end. Any further entries stay on the anchor.
                if(m_StackableComponents.Count > 1) {
                    InteractiveObject main = m_StackableComponents[1].InteractiveObject;
                    stackableComponentAnchor.UnStackChild(m_StackableComponents[1], false);
                    GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(main);
                }

                m_StackableComponents.Clear();
                // Occupied anchors stop taking items, and empty anchors take them again in the
                // else branch.
                stackableComponentAnchor.IsReceivingItems = false;
                
                if(activeCharacters == 1) {
                    PlayAnimation(m_ActivityAnchor[i], m_ActivityAnchor[i].m_SoloAnimations);
                }
                else {
                    PlayAnimation(m_ActivityAnchor[i], m_ActivityAnchor[i].m_GroupAnimations);
                }
            }
            else {
                m_ActivityAnchor[i].m_ItemAnchor.IsReceivingItems = true;
            }
        }
    }

    protected void PlayFXSequence() {
        m_FlashVFX.SetActive(true);
        KillTweens();
        m_Sequence = DOTween.Sequence();
        // The fade-in runs from 0 to 0.1 s. The fade-out starts at 0.2 s and ends at 0.7 s, when
        // DisableVFX hides the flash. The fade changes sharedMaterial, so every renderer using
        // that material fades too.
        m_Sequence.Append(m_FlashVFX.GetComponent<Renderer>().sharedMaterial.DOFade(1, FADE_IN_DURATION))
            .Insert(FADE_DELAY, m_FlashVFX.GetComponent<Renderer>().sharedMaterial.DOFade(0, FADE_OUT_DURATION))
            .OnComplete(DisableVFX);
    }

    protected int GetActiveCharacters() {
        return m_ActivityAnchor.Count(k => !k.m_Anchor.IsEmpty);
    }

    protected void MoveFlash() {
        // Puts the flash one unit in front of the GUI camera along its forward axis.
        m_FlashVFX.transform.position = CameraManager.Instance.GUICamera.transform.position + CameraManager.Instance.GUICamera.transform.forward;
    }

    protected void PlayAnimation(PhotoActivityAnchorAnimation animationAnchor, List<eAnimationIndex> indexChoice) {
        CharacterAnimationController anim = animationAnchor.m_Anchor.Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController;
        // The animator gets the enum value, not the list position. For example, index 2 with the
        // solo list {SOLO1, SOLO3, SOLO2, SOLO4} sets the float to (int)ANCHOR_SOLO2, which is 1.
        anim.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.PHOTO_POSES_INDEX, (int)indexChoice[m_CurrentAnimIndex]);
        anim.PlayTrigger(GameEnums.eCharacterAnimationTriggers.PHOTO_POSES_TRIGGER, true);
    }

    protected void DisableVFX() {
        m_FlashVFX.SetActive(false);
    }

    protected void KillTweens() {
        if(m_Sequence != null) {
       		m_Sequence.Kill();
			m_Sequence = null;
        }
    }
}
