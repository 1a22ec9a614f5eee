/*
 * Gives pet characters an overhead jump to catch dropped objects, a wet and dry look for fur set
 * through shader values on skin renderers, and rules for drops that go by species attributes.
 * PlayJumpAnimation records the catch state and calls InitiateJump, which registers five callbacks
 * with the animal animation controller: Jump tweens the body up, AttachObjectToMouth eats or holds
 * the object, FallDown tweens back down, and OnLandingDone or OnDropObjectDone end the sequence
 * through ResetJumpRelatedVariables. That reset unregisters the callbacks, raises
 * OnJumpSequenceDone and makes things interactable again. Hand-assignment events hooked in
 * Initialize set m_IsInCharacterHands, which blocks item drops while the animal is held.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AnimalCharacterComponent : CharacterComponent
{
    /// <summary>
    /// Bone names looked up in BonesDictionnary by InitializeDependencies; the species of the
    /// character picks the dog pair or the cat pair.
    /// </summary>
    protected const string REJECT_CLOTHING_DISPLAY_PUPPY_ATTACHING_BONE_NAME = "PuppyTaffy_Spine";
    protected const string PUPPY_CLOTHING_ARROR_HINT_ATTACHING_BONE_NAME = "PuppyTaffy_Bip Xtra03Nub";
    protected const string REJECT_CLOTHING_DISPLAY_CAT_ATTACHING_BONE_NAME = "Blissa_Bip Spine";
    protected const string CAT_CLOTHING_ARROR_HINT_ATTACHING_BONE_NAME = "Blissa_Bip Xtra03Nub";

    /// <summary>
    /// Added to the jump peak when moving the caught object, placing it 0.5 units higher and 1.25
    /// units lower on z than the point the animal jumps to.
    /// </summary>
    protected readonly Vector3 OBJECT_TO_CATCH_OFFSET = new Vector3(0, 0.5f, -1.25f);

    /// <summary>
    /// DOTween durations in seconds: the rise in Jump and the descent in FallDown.
    /// </summary>
    protected readonly float JUMP_UP_DURATION = 0.75f;
    protected readonly float JUMP_DOWN_DURATION = 0.5f;

    /// <summary>
    /// Length of each material tween in MakeHairDry; materials play one after another, so total
    /// time grows with the number of materials.
    /// </summary>
    protected readonly float DRY_SHADER_SWAP_DURATION = 0.5f;

    /// <summary>
    /// Backing delegate for OnJumpSequenceDone, invoked at the start of ResetJumpRelatedVariables
    /// and dropped in OnDestroy.
    /// </summary>
    protected System.Action m_OnJumpSequenceDone;

    /// <summary>
    /// Only the y of m_CatchAnchor is used, as the jump height; x and z stay those of the animal.
    /// </summary>
    [Header("Catch In the air variables")]
    [SerializeField]
    protected Transform m_CatchAnchor;
    /// <summary>
    /// Where ClearHands puts whatever is in the mouth when the jump state is reset.
    /// </summary>
    [SerializeField]
    protected Transform m_DropAnchor;
    /// <summary>
    /// True from PlayJumpAnimation until ResetJumpRelatedVariables; while set, further jump
    /// requests are ignored.
    /// </summary>
    protected bool m_IsInJumpAnimation;
    /// <summary>
    /// Set and cleared by the hand assignment callbacks; OnItemDropped refuses every drop while it
    /// is true.
    /// </summary>
    protected bool m_IsInCharacterHands;
    /// <summary>
    /// Object being caught; whether it is still set when landing finishes decides between the drop
    /// animation and an immediate reset.
    /// </summary>
    protected InteractiveObject m_ObjectToCatch;
    /// <summary>
    /// Peak position for Jump, computed in PlayJumpAnimation.
    /// </summary>
    protected Vector3 m_JumpTargetPosition;
    /// <summary>
    /// Start position, restored by the FallDown tween.
    /// </summary>
    protected Vector3 m_InitialPositionBeforeJump;
    /// <summary>
    /// Holds the rise tween and then the descent tween; FallDown kills the rise before replacing
    /// it.
    /// </summary>
    protected Tweener m_JumpUpTween;
    /// <summary>
    /// Extra gate on CanPerformOverheadJump, written by SetEnableOverheadJump.
    /// </summary>
    protected bool m_CanPerformJumpOverride = true;
    /// <summary>
    /// When true, the next drag begin or drag move sets m_CanPerformJumpOverride back to true and
    /// clears this flag.
    /// </summary>
    protected bool m_ResetCanJumpOverrideOnPlayerAction;
    [SerializeField]
    protected Ease m_UpEase = Ease.OutCubic;
    [SerializeField]
    protected Ease m_DownEase = Ease.InCubic;
    /// <summary>
    /// Rebuilt on every MakeHairDry call after the previous sequence is destroyed, so a second call
    /// does not leave two tweens on the same materials.
    /// </summary>
    protected Sequence m_DryTweenSequence;

    /// <summary>
    /// The shared material of each renderer is edited, so every renderer using that material
    /// changes with it.
    /// </summary>
    [Header("Wet effect variables")]
    [SerializeField]
    protected List<Renderer> m_WetSkinRenderers;

    public override bool CanLookAtDraggedObject
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Shader values written by MakeHairWet.
    /// </summary>
    protected override float ColorBoostWetHairValue
    {
        get
        {
            return 0.75f;
        }
    }

    protected override Color SpecularColorWetHairValue
    {
        get
        {
            return new Color(0.5f, 0.5f, 0.5f, 1.0f);
        }
    }

    public bool IsInJumpAnimation
    {
        get
        {
            return m_IsInJumpAnimation;
        }
    }

    /// <summary>
    /// The add accessor removes the handler before adding it, so subscribing the same handler twice
    /// still leaves one subscription and one call per sequence.
    /// </summary>
    public event System.Action OnJumpSequenceDone
    {
        add
        {
            m_OnJumpSequenceDone -= value;
            m_OnJumpSequenceDone += value;
        }

        remove
        {
            m_OnJumpSequenceDone -= value;
        }
    }

    /// <summary>
    /// True only when all of these hold: the controller accepts objects, the override allows it,
    /// the animal is neither dragged nor moving, its hands manager is an AnimalHandsManager with an
    /// empty mouth, no animation anchor is set, and it rests on a surface whose object has the
    /// FLOOR attribute.
    /// </summary>
    public bool CanPerformOverheadJump
    {
        get
        {
            return  m_CharacterAnimationController.CanReceiveObjects && 
                    m_CanPerformJumpOverride && 
                    !m_InteractiveObject.IsDragged && 
                    !m_InteractiveObject.IsMovingToDestination && 
                    m_CharacterHandsManager is AnimalHandsManager && 
                    (m_CharacterHandsManager as AnimalHandsManager).CurrentInteractiveObject == null && 
                    m_CharacterAnimationAnchorComponent == null && 
                    m_InteractiveObject.SurfaceAnchor != null && 
                    InteractiveObjectHelper.HasAttribute(m_InteractiveObject.SurfaceAnchor.InteractiveObject, GameEnums.eAttributes.FLOOR);
        }
    }

    /// <summary>
    /// Kill(false) stops the jump tween without jumping it to its end value.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_DryTweenSequence.Destroy();

        m_ObjectToCatch = null;

        if(m_JumpUpTween != null)
        {
            m_JumpUpTween.Kill(false);
            m_JumpUpTween = null;
        }

        m_OnJumpSequenceDone = null;

        m_WetSkinRenderers.Clear();
        m_WetSkinRenderers = null;
    }

    /// <summary>
    /// Hooks the hand assignment callbacks; StartPreDestruction removes the same pair before base
    /// teardown.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        if(inHandSpecificationsComponent != null)
        {
            inHandSpecificationsComponent.m_OnCharacterHandsManagerAssigned += OnCharacterHandsManagerAssigned;
            inHandSpecificationsComponent.m_OnCharacterHandsManagerUnassigned += OnCharacterHandsManagerUnassigned;
        }
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        if(inHandSpecificationsComponent != null)
        {
            inHandSpecificationsComponent.m_OnCharacterHandsManagerAssigned -= OnCharacterHandsManagerAssigned;
            inHandSpecificationsComponent.m_OnCharacterHandsManagerUnassigned -= OnCharacterHandsManagerUnassigned;
        }

        base.StartPreDestruction(detachGameplayDependencies);
    }

    /// <summary>
    /// Each display is set up only when the customizations, the display and the chosen bone are all
    /// present; otherwise it is left uninitialized.
    /// </summary>
    public override void InitializeDependencies()
    {
        base.InitializeDependencies();

        GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[m_CharacterName];
        string rejectCustomizationBoneName = string.Empty;
        string clothingArrowHintBoneName = string.Empty;
        if(speciesType == GameEnums.eSpeciesType.DOG)
        {
            rejectCustomizationBoneName = REJECT_CLOTHING_DISPLAY_PUPPY_ATTACHING_BONE_NAME;
            clothingArrowHintBoneName = PUPPY_CLOTHING_ARROR_HINT_ATTACHING_BONE_NAME;
        }
        else if(speciesType == GameEnums.eSpeciesType.CAT)
        {
            rejectCustomizationBoneName = REJECT_CLOTHING_DISPLAY_CAT_ATTACHING_BONE_NAME;
            clothingArrowHintBoneName = CAT_CLOTHING_ARROR_HINT_ATTACHING_BONE_NAME;
        }

        if (m_CharacterCustomizations != null && m_CharacterCustomizations.BonesDictionnary.ContainsKey(rejectCustomizationBoneName) && m_RejectCustomizationDisplay != null)
        {
            Transform clothingRejectDisplayAttachingBone = m_CharacterCustomizations.BonesDictionnary[rejectCustomizationBoneName];
            m_RejectCustomizationDisplay.Initialize(clothingRejectDisplayAttachingBone, this);
        }

        if (m_CharacterCustomizations != null && m_CharacterClothingArrowHint != null && m_CharacterCustomizations.BonesDictionnary.ContainsKey(clothingArrowHintBoneName))
        {
            Transform clothingArrorHintBone = m_CharacterCustomizations.BonesDictionnary[clothingArrowHintBoneName];
            m_CharacterClothingArrowHint.Initialize(clothingArrorHintBone);
        }
    }

    /// <summary>
    /// Ignored while the mouth already holds an object, and only DROPPED_ON starts a catch. The
    /// transforming flag stays set until OnLandingDone clears it while the caught object is still
    /// referenced.
    /// </summary>
    public void ProcessOverheadInteraction(InteractiveObject interactiveObject, GameEnums.eActionType actionType)
    {
        if((m_CharacterHandsManager as AnimalHandsManager).CurrentInteractiveObject != null)
        {
            return;
        }

        switch(actionType)
        {
            case GameEnums.eActionType.DROPPED_ON:
                TransformationComponent transformationComponent = interactiveObject.GetInteractiveComponent<TransformationComponent>();
                if(transformationComponent != null)
                {
                    transformationComponent.IsCurrentlyTransforming = true;
                }

                PlayJumpAnimation(interactiveObject);
                break;
        }
    }

    /// <summary>
    /// These wrappers cast with as, so they assume the controller is an
    /// AnimalCharacterAnimationController.
    /// </summary>
    public void PlayEatInBowlAnimation()
    {
        (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayEatInBowlAnimation();
    }

    public void PlayEatInBowlDoneAnimation()
    {
        (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayEatInBowlDoneAnimation();
    }

    public void PlayDeceptionAnimation()
    {
        (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayDeceptionAnimation();
    }

    public void PlayPushFeederButtonAnimation()
    {
        (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayPushFeederButtonAnimation();
    }

    public void PlayPlayfulAnticipationAnimation()
    {
        (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayPlayfulAnticipationAnimation();
    }

    /// <summary>
    /// A call while a jump is running returns at once, so a second dropped object is not caught.
    /// </summary>
    public void PlayJumpAnimation(InteractiveObject interactiveObject)
    {
        if(m_IsInJumpAnimation)
        {
            return;
        }

        m_IsInJumpAnimation = true;
        m_ObjectToCatch = interactiveObject;

        // The caught object is made non-interactable and its current motion stopped before MoveTo
        // sends it to the catch point.
        m_ObjectToCatch.IsInteractable = false;
        m_ObjectToCatch.StopMovement();

        m_InitialPositionBeforeJump = m_InteractiveObject.transform.position;
        // Example: animal at (2, 0, 3) and catch anchor y of 1.8 gives a peak of (2, 1.8, 3) and
        // an object target of (2, 2.3, 1.75).
        m_JumpTargetPosition = new Vector3(m_InteractiveObject.transform.position.x, m_CatchAnchor.transform.position.y, m_InteractiveObject.transform.position.z);
        m_ObjectToCatch.MoveTo(m_JumpTargetPosition + OBJECT_TO_CATCH_OFFSET, 1.5f);

        (m_CharacterHandsManager as AnimalHandsManager).SimulateObjectRotationAndScaleToMouthAnchor(m_ObjectToCatch);

        WishReceiver.ForceValidateActivityWish(GameEnums.eActivityType.PET_CATCH_OBJECT);

        InitiateJump();
    }

    /// <summary>
    /// Sets the wet values at once on each shared material, skipping renderers with no material;
    /// MakeHairDry tweens them back.
    /// </summary>
    public override void MakeHairWet()
    {
        if (m_WetSkinRenderers != null)
        {
            for (int index = 0; index < m_WetSkinRenderers.Count; index++)
            {
                Material material = m_WetSkinRenderers[index].sharedMaterial;
                if (material != null)
                {
                    material.SetFloat(COLOR_BOOST_PROPERTY_NAME, ColorBoostWetHairValue);
                    material.SetColor(SPECULAR_PROPERTY_NAME, SpecularColorWetHairValue);
                }
            }
        }
    }

    /// <summary>
    /// Append then Join makes each material's float and colour tween together, material after
    /// material; three materials take 1.5 s in all. The dry values come from the base class.
    /// </summary>
    public override void MakeHairDry(bool removeAccessoryInAdvance = false)
    {
        if (m_WetSkinRenderers != null)
        {
            m_DryTweenSequence.Destroy();
            m_DryTweenSequence = DOTween.Sequence();

            for (int index = 0; index < m_WetSkinRenderers.Count; index++)
            {
                Material material = m_WetSkinRenderers[index].sharedMaterial;
                if (material != null)
                {
                    m_DryTweenSequence.Append(material.DOFloat(ColorBoostDryHairValue, COLOR_BOOST_PROPERTY_NAME, DRY_SHADER_SWAP_DURATION)).Join(material.DOColor(SpecularColorDryHairValue, SPECULAR_PROPERTY_NAME, DRY_SHADER_SWAP_DURATION));
                }
            }
        }
    }

    /// <summary>
    /// Taking the animal from the tray ends any jump state left over.
    /// </summary>
    public override void SetJustDraggedFromTrayState()
    {
        base.SetJustDraggedFromTrayState();
        ResetJumpRelatedVariables();
    }

    /// <summary>
    /// Raises the done event first, then empties the mouth onto m_DropAnchor, restores
    /// interactability of both objects and unregisters the same five callbacks InitiateJump
    /// registered. Reached from OnLandingDone with no object, OnDropObjectDone and
    /// SetJustDraggedFromTrayState.
    /// </summary>
    public void ResetJumpRelatedVariables()
    {
        if (m_OnJumpSequenceDone != null)
        {
            m_OnJumpSequenceDone();
        }

        m_CharacterHandsManager.ClearHands(m_DropAnchor, true);

        m_InteractiveObject.IsInteractable = true;
        if (m_ObjectToCatch != null)
        {
            m_ObjectToCatch.IsInteractable = true;
            m_ObjectToCatch = null;
        }

        m_IsInJumpAnimation = false;

        (m_CharacterAnimationController as AnimalCharacterAnimationController).UnregisterToJumpActions(Jump, AttachObjectToMouth, FallDown, OnLandingDone, OnDropObjectDone);
    }

    /// <summary>
    /// With resetOnPlayerAction true, a disabled jump stays disabled only until the player next
    /// drags the animal.
    /// </summary>
    public void SetEnableOverheadJump(bool isEnabled, bool resetOnPlayerAction = true)
    {
        m_CanPerformJumpOverride = isEnabled;
        m_ResetCanJumpOverrideOnPlayerAction = resetOnPlayerAction;
    }

    /// <summary>
    /// The first drag event after SetEnableOverheadJump restores the jump if a reset was requested;
    /// OnDragMoved does the same.
    /// </summary>
    public override void OnDragBegin()
    {
        base.OnDragBegin();

        if(m_ResetCanJumpOverrideOnPlayerAction)
        {
            m_CanPerformJumpOverride = true;
            m_ResetCanJumpOverrideOnPlayerAction = false;
        }
    }

    public override void OnDragMoved()
    {
        base.OnDragMoved();

        if (m_ResetCanJumpOverrideOnPlayerAction)
        {
            m_CanPerformJumpOverride = true;
            m_ResetCanJumpOverrideOnPlayerAction = false;
        }
    }

    public override void HandleRoomRestriction(Vector3 evaluatingPosition)
    {
        // Animal Can go throught windows and doors
    }

    /// <summary>
    /// Refuses the drop while the animal is held. It validates wishes, tries clothing, then decides
    /// whether the item counts as food for this species. For a stack, one item lacking the species'
    /// edible attribute makes the whole drop non-food. Example: a dog receiving a stack of three
    /// where the second lacks EDIBLE_DOG sends the drop to the hands manager. An animal with
    /// neither DOG nor CAT treats every item as food.
    /// </summary>
    protected override bool OnItemDropped(InteractiveObject interactiveObject)
    {
        if (m_IsInCharacterHands)
        {
            return false;
        }

        if (m_WishReceiver != null)
        {
            m_WishReceiver.ValidateWish(interactiveObject);
        }

        bool clothingHasBeenEquipped = TryCustomizeCharacter(interactiveObject, true, false);
        bool foodHasBeenEquipped = false;
        bool isFoodContainable = true;

        StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();

        if (stackableComponent != null)
        {
            List<StackableComponent> stack = stackableComponent.GetAllItemsInStack(true);
            for (int index = 0; index < stack.Count; index++)
            {
                if ((InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObject.Attributes, GameEnums.eAttributes.DOG) && !InteractiveObjectHelper.IsAttributeContainedInList(stack[index].InteractiveObject.Attributes, GameEnums.eAttributes.EDIBLE_DOG)) ||
                   (InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObject.Attributes, GameEnums.eAttributes.CAT) && !InteractiveObjectHelper.IsAttributeContainedInList(stack[index].InteractiveObject.Attributes, GameEnums.eAttributes.EDIBLE_CAT)))
                {
                    isFoodContainable = false;
                    break;
                }
            }
        }
        else if ((InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObject.Attributes, GameEnums.eAttributes.DOG) && !InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.EDIBLE_DOG)) ||
                   (InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObject.Attributes, GameEnums.eAttributes.CAT) && !InteractiveObjectHelper.IsAttributeContainedInList(interactiveObject.Attributes, GameEnums.eAttributes.EDIBLE_CAT)))
        {
            isFoodContainable = false;
        }

        if (isFoodContainable)
        {
            // Food is taken only when nothing is being consumed and the controller accepts
            // objects; hands are cleared before the eat handler runs.
            if (!IsConsumingObject() && (m_CharacterAnimationController as AnimalCharacterAnimationController).CanReceiveObjects)
            {
                foodHasBeenEquipped = true;
                m_CharacterHandsManager.ClearHands(null, true);

                OnEdibleItemDroppedOn(interactiveObject);
            }
        }
        else
        {
            foodHasBeenEquipped = m_CharacterHandsManager.ProcessInteraction(interactiveObject, GameEnums.eActionType.DROPPED_ON);
        }

        // True if either clothing or food was taken.
        return clothingHasBeenEquipped || foodHasBeenEquipped;
    }

    protected override void PlayDancePoseAnimation()
    {

    }

    /// <summary>
    /// While held by a character, wishes are paused and anything in the mouth is dropped.
    /// </summary>
    protected void OnCharacterHandsManagerAssigned()
    {
        m_IsInCharacterHands = true;
        m_WishReceiver.PauseReceiver();
        m_CharacterHandsManager.ClearHands(null, true);
    }

    protected void OnCharacterHandsManagerUnassigned()
    {
        m_IsInCharacterHands = false;
        m_WishReceiver.ResumeReceiver();
    }

    /// <summary>
    /// Registration must precede PlayInitiateJumpAnimation so the controller can reach the
    /// callbacks. The looping wait sound stops, and a species-specific jump sound plays for dogs
    /// and cats only.
    /// </summary>
    protected void InitiateJump()
    {
        m_InteractiveObject.IsInteractable = false;
        m_InteractiveObject.StopMovement();

        (m_CharacterAnimationController as AnimalCharacterAnimationController).RegisterToJumpActions(Jump, AttachObjectToMouth, FallDown, OnLandingDone, OnDropObjectDone);
        (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayInitiateJumpAnimation();

        AudioManager.Instance.StopLooping3DSFX("AnimalTreatWaitSFX", InteractiveObject.gameObject);

        GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[CharacterName];
        if(speciesType == GameEnums.eSpeciesType.DOG)
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, "BDH_Dog_TreatJump", null);
        }
        else if(speciesType == GameEnums.eSpeciesType.CAT)
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, "BDH_Cat_TreatJump", null);
        }
    }

    /// <summary>
    /// Rise to the peak over 0.75 s; the tween is stored so FallDown can stop it early.
    /// </summary>
    protected void Jump()
    {
        m_JumpUpTween = m_InteractiveObject.transform.DOMove(m_JumpTargetPosition, JUMP_UP_DURATION, false).SetEase(m_UpEase);
    }

    /// <summary>
    /// Validates the wish with the caught object. If it is edible by this species it is eaten: bite
    /// sound, destroyed with its stack rebuilt, eating particles. Otherwise it is attached to the
    /// mouth. Both branches test the same species and edibility pair.
    /// </summary>
    protected void AttachObjectToMouth()
    {
        if (m_WishReceiver != null)
        {
            m_WishReceiver.ValidateWish(m_ObjectToCatch);
        }

        if (InteractiveObjectHelper.IsAttributeContainedInList(m_ObjectToCatch.Attributes, GameEnums.eAttributes.EDIBLE_DOG) && InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObject.Attributes, GameEnums.eAttributes.DOG))
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, "BDH_Dog_TreatBite", null);

            DestroyEdibleObjectAndRestackOthers(m_ObjectToCatch);
            (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayEatingParticles();
        }
        else if (InteractiveObjectHelper.IsAttributeContainedInList(m_InteractiveObject.Attributes, GameEnums.eAttributes.CAT) && InteractiveObjectHelper.IsAttributeContainedInList(m_ObjectToCatch.Attributes, GameEnums.eAttributes.EDIBLE_CAT))
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, "BDH_Cat_TreatBite", null);

            DestroyEdibleObjectAndRestackOthers(m_ObjectToCatch);
            (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayEatingParticles();
        }
        else
        {
            AudioManager.Instance.StopLooping3DSFX("AnimalTreatWaitSFX", InteractiveObject.gameObject);

            (m_CharacterHandsManager as AnimalHandsManager).AttachObjectToMouth(m_ObjectToCatch);
        }
    }

    /// <summary>
    /// Killing the rise without completing it lets the descent start from wherever the body is,
    /// then move back to the start over 0.5 s.
    /// </summary>
    protected void FallDown()
    {
        if (m_JumpUpTween != null)
        {
            m_JumpUpTween.Kill(false);
        }
        m_JumpUpTween = m_InteractiveObject.transform.DOMove(m_InitialPositionBeforeJump, JUMP_DOWN_DURATION, false).SetEase(m_DownEase);
        (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayLandingAnimation();

        GameEnums.eSpeciesType speciesType = GameConstants.CHARACTER_TO_SPECIES[m_CharacterName];
        if (speciesType == GameEnums.eSpeciesType.DOG)
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, "BDH_Dog_TreatLand", null);
        }
        else if (speciesType == GameEnums.eSpeciesType.CAT)
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, "BDH_Cat_TreatLand", null);
        }
    }

    /// <summary>
    /// With an object still referenced, the bark-drop animation plays and the reset waits for
    /// OnDropObjectDone; without one, the animal waves if just taken from the tray or idles
    /// otherwise, and the jump state resets now.
    /// </summary>
    protected void OnLandingDone()
    {
        if (m_ObjectToCatch != null)
        {
            (m_CharacterAnimationController as AnimalCharacterAnimationController).PlayDropObjectBarkAnimation();

            TransformationComponent transformationComponent = m_ObjectToCatch.GetInteractiveComponent<TransformationComponent>();
            if (transformationComponent != null)
            {
                transformationComponent.IsCurrentlyTransforming = false;
            }
        }
        else
        {
            if (m_InteractiveObject.IsJustDraggedOutOfTray)
            {
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE, true);
            }
            else
            {
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
            }

            ResetJumpRelatedVariables();
        }
    }

    /// <summary>
    /// Plays wave or idle only when the hands hold no object that has its own animation.
    /// </summary>
    protected override void PlayOnDragEndAnimation()
    {
        if (!CharacterHandsManager.ContainsObjectWithAnimation())
        {
            if (m_InteractiveObject.IsJustDraggedOutOfTray)
            {
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE, true);
            }
            else
            {
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE, true);
            }
        }
    }

    /// <summary>
    /// Ends a catch that landed holding an object.
    /// </summary>
    protected void OnDropObjectDone()
    {
        ResetJumpRelatedVariables();
    }

    protected override void TryTriggerWaveHelloBEI()
    {
        // don't do anything, no Wave Hello yet in animation file
    }

    protected override void TryChangeLayerOnRaycastUpdate()
    {
        bool shouldChangeLayer = true;

        // Characters should render above all others but under characters hands
        // This call can be trigger when recieving a food in character hand
        if (m_InteractiveObject == null)
        {
            shouldChangeLayer = false;
        }
        else
        {
            // Held animals keep their layer so they stay under the character's hands.
            AnimalInHandSpecificationsComponent inHandSpecificationsComponent = m_InteractiveObject.GetInteractiveComponent<AnimalInHandSpecificationsComponent>();
            if (inHandSpecificationsComponent != null && inHandSpecificationsComponent.CurrentCharacterHandsManager != null)
            {
                shouldChangeLayer = false;
            }
        }

        if (shouldChangeLayer)
        {
            base.TryChangeLayerOnRaycastUpdate();
        }
    }
}
