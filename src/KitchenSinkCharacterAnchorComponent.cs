/*
 * Anchors a character at a kitchen sink: dropping a character starts hand washing when the sink
 * has no dirty dishes, otherwise dish washing, and registers the matching done callback. When the
 * sink reports done, the configured follow-up trigger plays and the character turns toward the
 * exit anchor over 1.5 s, after which it is removed. Removal paths unregister the sink callbacks,
 * and pre-destruction kills a running rotation.
 */
using DG.Tweening;
using UnityEngine;

public class KitchenSinkCharacterAnchorComponent : CharacterAnimationAnchorComponent
{
    [Header("Kitchen Sinc CAAC - Parameters")]
    [SerializeField] protected GameEnums.eCharacterAnimationTriggers m_AnimationNameOnActivityDone;

    [SerializeField] protected KitchenSinkComponent m_KitchenSink = null;
    [SerializeField] protected float m_ExitMoveDuration = 1f;
    /// <summary>
    /// Kept so StartPreDestruction can kill a rotation still running.
    /// </summary>
    protected Tweener m_RotateTweener;

    protected override float ExitMoveDuration
    {
        get { return m_ExitMoveDuration; }
    }

    private const float ROTATION_TIME = 1.5f;

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        if (m_RotateTweener != null)
        {
            TweenExtensions.Kill(m_RotateTweener);
            m_RotateTweener = null;
        }
    }

    public override void OnCharacterRemoved()
    {
        // Stops and unregisters both washing activities, since either one may be running.
        base.OnCharacterRemoved();
        m_KitchenSink.StopDishWashing();
        m_KitchenSink.UnregisterToOnDishWashingDoneAction(OnWashingDishesDone);
        m_KitchenSink.StopHandWashing();
        m_KitchenSink.UnregisterToOnHandWashingDoneAction(OnHandWashingDone);
    }

    protected override void TryRemoveExistingCharacter()
    {
        if (m_Character != null)
        {
            // Runs as the rotation's completion after a done callback; unlike OnCharacterRemoved
            // it does not call the sink's Stop methods.
            ExitCharacter();

            base.OnCharacterRemoved();
            m_KitchenSink.UnregisterToOnDishWashingDoneAction(OnWashingDishesDone);
            m_KitchenSink.UnregisterToOnHandWashingDoneAction(OnHandWashingDone);
        }
    }

    protected override bool OnCharacterDropped(InteractiveObject interactiveObject)
    {
        // A character that is leaving cannot start a new washing activity.
        if (m_CharacterExiting) { return false; }

        if (m_KitchenSink.ContainsDirtyDishes == false) // if there are not dirty dishes:
        {
            // wash hands (faster): 
            m_AnimationName = GameEnums.eCharacterAnimationTriggers.HAND_WASHING;
            m_KitchenSink.RegisterToOnHandWashingDoneAction(OnHandWashingDone);
            m_KitchenSink.StartHandWashing();
        }
        else
        {
            // wash dish: 
            m_AnimationName = GameEnums.eCharacterAnimationTriggers.WASH_DISH;
            m_KitchenSink.RegisterToOnDishWashingDoneAction(OnWashingDishesDone);
            m_KitchenSink.StartDishWashing();
        }

        // m_AnimationName is already set to the chosen washing trigger when the base call runs.
        return base.OnCharacterDropped(interactiveObject);
    }

    protected void OnWashingDishesDone()
    {
        // Unregistered before anything else so the callback runs once per drop.
        m_KitchenSink.UnregisterToOnDishWashingDoneAction(OnWashingDishesDone);

        // Start the next animation
        m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController.PlayTrigger(m_AnimationNameOnActivityDone);

        // rotate character towards the exit anchor
        CelebrateAnimation();
    }

    protected void OnHandWashingDone()
    {
        m_KitchenSink.UnregisterToOnHandWashingDoneAction(OnHandWashingDone);

        // Start the next animation
        m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController.PlayTrigger(m_AnimationNameOnActivityDone);

        // rotate character towards the exit anchor
        CelebrateAnimation();
    }

    protected void CelebrateAnimation()
    {
        // Turns the character to the exit anchor's rotation over ROTATION_TIME with an OutQuint
        // ease; on completion TryRemoveExistingCharacter takes the character off the anchor.
        m_RotateTweener = m_Character.transform.DORotate(m_CharacterExitAnchor.eulerAngles, ROTATION_TIME, RotateMode.Fast).SetEase(Ease.OutQuint).OnComplete(TryRemoveExistingCharacter);
    }
}
