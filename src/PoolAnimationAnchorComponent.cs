/*
 * Pool anchor that sinks a dropped character and floats it back up, using DOTween for movement. A
 * manual drop plays drop and splash animations, sinks the character 3 units in 0.5 s, then
 * resurfaces it; an activity assignment skips the drop and resurfaces at once. Reservation reuses
 * m_IsReceivingItem, so a reserved anchor reports not empty, and the reservation is cleared when a
 * character arrives or leaves. Water effects (wet hair, dripping stain, pool animation layer)
 * change on entry, on completed resurfacing and on exit.
 */
using UnityEngine;
using DG.Tweening;

public class PoolAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    #region Animation Constants

    private const float POOL_MANUAL_DROP_DOWN_Y_OFFSET = -3.0f;
    /// <summary>
    /// The activity drop goes 2 units deeper than the manual one, -5 in total.
    /// </summary>
    private const float POOL_ACTIVITY_DROP_DOWN_Y_OFFSET = POOL_MANUAL_DROP_DOWN_Y_OFFSET - 2.0f;

    private const float POOL_DROP_DOWN_DURATION = 0.5f;
    private const float POOL_RESURFACE_DURATION = 0.25f;
    /// <summary>
    /// Used by AttachCharacterToAnchor to straighten the character.
    /// </summary>
    private const float POOL_LOCAL_ROTATION_RESET_DURATION = 0.45f;
    #endregion

    [Header("Poolside Arrow Hint Parameters")]
    [SerializeField]
    protected bool m_showHintArrows;

    /// <summary>
    /// Holds one attach sequence at a time; each new sequence first kills the previous one through
    /// KillAnimationSequence.
    /// </summary>
    private Sequence m_AttachingAnimationSequence;
    private bool m_IsActivityAssigned;
    /// <summary>
    /// When true, an activity attach resurfaces from the character's current position instead of
    /// first moving it below the anchor.
    /// </summary>
    private bool m_ResurfaceDirectly;

    private CharacterComponent m_ReservedForCharacterComponent;
    /// <summary>
    /// Stays null when the roof terrace room isn't found; the splash effect reads it.
    /// </summary>
    private WaterHandler m_WaterHandler;
    #region Properties

    /// <summary>
    /// Empty only when the base reports empty and the anchor is not reserved.
    /// </summary>
    public override bool IsEmpty { get { return base.IsEmpty && m_IsReceivingItem; } }
    public CharacterComponent ReservedForCharacter { get { return m_ReservedForCharacterComponent; } }
    #endregion

    /// <summary>
    /// Resets to an empty, receiving, unreserved state and kills any running sequence.
    /// </summary>
    public void CleanUpFlags()
    {
        m_IsActivityAssigned = false;
        m_ResurfaceDirectly = false;
        m_ReservedForCharacterComponent = null;

        m_IsEmpty = true;
        m_IsReceivingItem = true;

        KillAnimationSequence();
    }

    /// <summary>
    /// Setting receiving to false makes IsEmpty false while the reserved character is still on its
    /// way.
    /// </summary>
    public void ReserveAnchor(CharacterComponent reservedForCharacter)
    {
        m_IsReceivingItem = false;
        m_ReservedForCharacterComponent = reservedForCharacter;
    }
    public void UnReserveAnchor()
    {
        m_IsReceivingItem = true;
        m_ReservedForCharacterComponent = null;
    }

    /// <summary>
    /// Places the character through the normal drop interaction, flagged as an activity so it
    /// resurfaces directly.
    /// </summary>
    public void AssignCharacter(InteractiveObject characterObject)
    {
        m_IsActivityAssigned = true;
        m_ResurfaceDirectly = true;
        ProcessInteraction(characterObject, GameEnums.eActionType.DROPPED_ON);
    }

    #region Anchor Methods

    protected override void OnCharacterAdded()
    {
        base.OnCharacterAdded();

        // The reservation is used up once a character actually occupies the anchor.
        if (m_Character != null)
        {
            UnReserveAnchor();
        }

        TriggerEnterPoolWaterEffects();

    }

    public override void OnCharacterRemoved()
    {
        // Killed first so that a pending resurface callback cannot run after removal.
        KillAnimationSequence();

        TriggerExitPoolWaterEffects();

        m_IsActivityAssigned = false;
        m_ResurfaceDirectly = false;
        UnReserveAnchor();

        base.OnCharacterRemoved();
    }

    public override void TryCreateActivityArrowHint()
    {
        if (m_showHintArrows)
        {
            base.TryCreateActivityArrowHint();
        }
    }
    #endregion

    #region Component Methods

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        KillAnimationSequence();
        m_ReservedForCharacterComponent = null;
        base.StartPreDestruction(detachGameplayDependencies);
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        Room roomRoofTerrace = GameServices.Instance.HouseService.GetRoomById("RoomRoofTerrace");
        if (roomRoofTerrace != null)
        {
            m_WaterHandler = roomRoofTerrace.GetRoomStaticObject<WaterHandler>("WaterHandler");
        }
    }
    #endregion

    #region Pool Water Methods
    protected virtual void TriggerEnterPoolWaterEffects()
    {
        if (m_Character != null)
        {
            WaterDrippingStainComponent waterDrippingStainComponent = m_Character.GetInteractiveComponent<WaterDrippingStainComponent>();
            if (waterDrippingStainComponent != null)
            {
                waterDrippingStainComponent.SetActive(false);
            }
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            if(characterComponent != null)
            {
                characterComponent.MakeHairWet();
                characterComponent.CharacterCustomizations.TrySelfDestroyCurrentCustomizations(GameEnums.eCharacterCustomizationSelfDestructionCondition.WATER);
            }
        }
    }

    protected virtual void TriggerExitPoolWaterEffects()
    {
        if (m_Character != null)
        {
            CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
            // Turns off the pool animation layer that OnCharacterResurfaceCompleted turned on.
            characterComponent.CharacterAnimationController.SetPoolLayerWeightStatus(false);

            if(m_Character != null)
            {
                WaterDrippingStainComponent waterDrippingStainComponent = m_Character.GetInteractiveComponent<WaterDrippingStainComponent>();
                if (waterDrippingStainComponent != null)
                {
                    waterDrippingStainComponent.SetActive(true);
                }
            }
        }
    }
    #endregion

    #region Attach Methods

    protected override void AttachCharacterToAnchor()
    {
        m_Character.MoveToAnimationAnchor(this, false);
        // This rotation tween is not part of the attach sequence, so KillAnimationSequence does
        // not stop it.
        m_Character.transform.DOLocalRotate(Vector3.zero, POOL_LOCAL_ROTATION_RESET_DURATION);

        CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
        ProcessCharacterAttached(characterComponent);
    }
    protected override void PlayAnimation(CharacterComponent characterComponent)
    {
        // The pool animation doesn't watch for stretch, so we need to overwrite the logic
    }

    #region ANIMATION SEQUENCES

    protected virtual void ProcessCharacterAttached(CharacterComponent characterComponent)
    {
        // Held objects with their own animation are dropped before the swim animations start.
        if (characterComponent.CharacterHandsManager.ContainsObjectWithAnimation())
        {
            characterComponent.DropObjects();
        }

        if (m_IsActivityAssigned)
        {
            StartActivityAssignedAttachSequence(characterComponent);
        }
        else
        {
            StartManualDropAttachSequence(characterComponent);
        }
    }

    protected virtual void StartManualDropAttachSequence(CharacterComponent characterComponent)
    {
        KillAnimationSequence();

        Vector3 anchorPos = GetCharacterAnchor(characterComponent.CharacterName).position;
        Vector3 belowAnchorPos = new Vector3(anchorPos.x, anchorPos.y + POOL_MANUAL_DROP_DOWN_Y_OFFSET, anchorPos.z);

        PlayDropAnimation(characterComponent);
        PlaySplashAnimation();

        m_AttachingAnimationSequence = DOTween.Sequence();
        // Sinks on Y only; the appended callback then resurfaces the character to the full anchor
        // position.
        m_AttachingAnimationSequence.Append(characterComponent.InteractiveObject.transform.DOMoveY(belowAnchorPos.y, POOL_DROP_DOWN_DURATION));
        m_AttachingAnimationSequence.AppendCallback(() => { ResurfaceCharacter(characterComponent); });
    }


    protected virtual void PlayDropAnimation(CharacterComponent characterComponent)
    {
        characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SWIM_IN_TRANSITION);
    }

    protected virtual void PlaySplashAnimation()
    {
        ParticleSystem splashfx = m_WaterHandler.GetWaterVFX(WaterHandler.eWaterVFXType.DIVE_SPLASH_1);
        if (splashfx != null)
        {
            Vector3 characterPosition = m_Character.transform.position;
            Vector3 waterPlanePosition = m_WaterHandler.WaterPlanePosition;
            // The splash sits at the character's horizontal position but at the water surface
            // height.
            splashfx.transform.position = new Vector3(characterPosition.x, waterPlanePosition.y, characterPosition.z);
            splashfx.Play();
        }
    }

    protected virtual void StartActivityAssignedAttachSequence(CharacterComponent characterComponent)
    {
        KillAnimationSequence();

        if (!m_ResurfaceDirectly)
        {
            Vector3 anchorPos = GetCharacterAnchor(characterComponent.CharacterName).position;
            Vector3 belowAnchorPos = new Vector3(anchorPos.x, anchorPos.y + POOL_ACTIVITY_DROP_DOWN_Y_OFFSET, anchorPos.z);
            // Moves the character 5 units below the anchor before it resurfaces.
            characterComponent.InteractiveObject.transform.position = belowAnchorPos;
        }
        ResurfaceCharacter(characterComponent);
    }

    protected virtual void ResurfaceCharacter(CharacterComponent characterComponent)
    {
        KillAnimationSequence();

        Vector3 anchorPos = GetCharacterAnchor(characterComponent.CharacterName).position;
        float distance = Vector3.Distance(characterComponent.InteractiveObject.transform.position, anchorPos);

        m_AttachingAnimationSequence = DOTween.Sequence();
        // Duration grows with distance at 0.25 s per unit: from 3 units below it takes 0.75 s, and
        // at zero distance it completes at once.
        m_AttachingAnimationSequence.Append(characterComponent.InteractiveObject.transform.DOMove(anchorPos, POOL_RESURFACE_DURATION * distance));
        m_AttachingAnimationSequence.OnComplete(() => { OnCharacterResurfaceCompleted(characterComponent); });

        PlayResurfaceAnimation(characterComponent);
    }

    protected virtual void PlayResurfaceAnimation(CharacterComponent characterComponent)
    {
        characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SWIM_IDLE_RESURFACE);
    }

    protected virtual void OnCharacterResurfaceCompleted(CharacterComponent characterComponent)
    {
        // The pool layer is enabled only after resurfacing has completed.
        characterComponent.CharacterAnimationController.SetPoolLayerWeightStatus(true);
    }

    protected virtual void KillAnimationSequence()
    {
        if (m_AttachingAnimationSequence != null)
        {

            // Kill(false) stops without jumping to the end, so OnComplete callbacks such as
            // OnCharacterResurfaceCompleted do not run.
            m_AttachingAnimationSequence.Kill(false);
            m_AttachingAnimationSequence = null;
        }
    }
    #endregion
    #endregion
}
