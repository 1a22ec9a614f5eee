/*
 * Animates a trash can that receives dragged objects and destroys them. While an object hovers
 * over the can, PlayDropppedOnTransformationHintAsReceiver enlarges and tilts the can with one
 * DOTween sequence and shakes the dragged object, or every item in its stack, with looping tweens.
 * StopDroppedOnTransformationHintAsReceiver reverses both. When a transformation is accepted,
 * TryDestroyOther makes the target non-interactive and starts a destroy sequence, and the can
 * animation is paused until every destroy sequence has finished. Initialize must run before the
 * hint and destroy methods because it creates the tween lists, and OnDestroy kills any tweens that
 * remain.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class TrashCanComponent : TransformationComponent 
{
    /// <summary>
    /// Timeline of the destroy sequence: the move to the first anchor runs from 0 to 0.5 s and the
    /// move to the second anchor from 0.5 to 1.0 s. The shrink to zero is inserted at 0.4 s for 0.5
    /// s, so it ends at 0.9 s, before the last move finishes.
    /// </summary>
    private const float DESTROY_ANIMATION_DURATION = 0.5f;
    private const float SCALE_DOWN_AT_TIME_POSITION = 0.4f;
    private const float SCALE_DURATION = 0.3f;
    private const float CAN_ROTATION_DURATION = 0.6f;
    private const float SCALE_UP_VALUE = 1.3f;

    [SerializeField]
    private Transform m_FirstAnimationAnchor;
    [SerializeField]
    private Transform m_SecondAnimationAnchor;
    [SerializeField]
    private ParticleSystem m_DestructionParticle;

    /// <summary>
    /// Holds one sequence per object still being thrown away; the can animation is resumed only
    /// once this list is empty again.
    /// </summary>
    private List<Sequence> m_DestroySequences;
    private Sequence m_GarbageSequence;
    /// <summary>
    /// Looping shake tweens on the hovering objects; they run until killed, so they must be removed
    /// here.
    /// </summary>
    private List<Tweener> m_ShakeTweeners;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Kills every remaining tween so that none keeps animating these transforms after the
        // component is destroyed. Each list is then cleared and nulled.
        if (m_ShakeTweeners != null)
        {
            for (int i = 0; i < m_ShakeTweeners.Count; i++)
            {
                m_ShakeTweeners[i].Kill();
            }

            m_ShakeTweeners.Clear();
            m_ShakeTweeners = null;
        }

        if (m_DestroySequences != null)
        {
            for (int i = 0; i < m_DestroySequences.Count; i++)
            {
                m_DestroySequences[i].Kill();
            }
            m_DestroySequences.Clear();
            m_DestroySequences = null;
        }

        if (m_GarbageSequence != null)
        {
            m_GarbageSequence.Kill();
            m_GarbageSequence = null;
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        // The hint and destroy methods add to these lists without a null check, so they depend on
        // this call having run.
        m_ShakeTweeners = new List<Tweener>();
        m_DestroySequences = new List<Sequence>();
    }

    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        VisualBehaviourComponent visualBehaviourComponent = InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        VisualBehaviourComponent draggingVisualBehaviourComponent = draggingTransformationComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

        if (visualBehaviourComponent != null && draggingVisualBehaviourComponent != null)
        {
            // A new can animation is built only when none exists or the previous one is no longer
            // playing, so repeated hint calls do not restart it partway through.
            if (m_GarbageSequence == null || m_GarbageSequence.IsPlaying() == false)
            {
                m_GarbageSequence = DOTween.Sequence();
                // Join starts each tween with the first one, so the can grows to 1.3 in 0.3 s
                // while it tilts -15 degrees on X and rises 0.1 on local Y over 0.6 s. The whole
                // sequence therefore lasts 0.6 s.
                m_GarbageSequence.Append(visualBehaviourComponent.VisualContainer.DOScale(SCALE_UP_VALUE, SCALE_DURATION)).
                    Join(visualBehaviourComponent.VisualContainer.DOLocalRotate(new Vector3(-15, 0, 0), CAN_ROTATION_DURATION, RotateMode.Fast)).
                    Join(visualBehaviourComponent.VisualContainer.DOLocalMoveY(0.1f, CAN_ROTATION_DURATION));
            }

            StackableComponent stackableComponent = draggingVisualBehaviourComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
            List<VisualBehaviourComponent> visualsToShakeUp = new List<VisualBehaviourComponent>();
            if (stackableComponent != null)
            {
                // For a stacked drag every item in the stack shakes, not just the dragged object.
                visualsToShakeUp.AddRange(stackableComponent.GetAllItemsInStack(false).Select(stack => stack.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>()).ToList());
            }
            else
            {
                visualsToShakeUp.Add(draggingVisualBehaviourComponent);
            }

            for (int i = 0; i < visualsToShakeUp.Count; i++)
            {
                VisualBehaviourComponent visualComponentToShake = visualsToShakeUp[i];
                // Shakes rotation for 1 s with strength 5, vibrato 15, zero randomness and no
                // fade-out, looping forever. The OnKill callback resets the local rotation to
                // zero, so killing the tween leaves the object upright.
                Tweener tweener = visualComponentToShake.VisualContainer.DOShakeRotation(1f, 5f, 15, 0f, false).
                    SetLoops(-1).OnKill(() =>
                    {
                        visualComponentToShake.VisualContainer.localEulerAngles = Vector3.zero;
                    });
                m_ShakeTweeners.Add(tweener);
            }

            WallMountedVisualBehaviourComponent draggingWallMountedComponent = draggingVisualBehaviourComponent as WallMountedVisualBehaviourComponent;
            if (draggingWallMountedComponent != null)
                draggingWallMountedComponent.SetOnGarbageGameSpaceVisuals();            
        }
    }

    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        VisualBehaviourComponent visualBehaviourComponent = InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (visualBehaviourComponent != null)
        {
            // Replaces the can animation with one that returns scale, rotation and local Y to rest
            // in 0.3 s.
            m_GarbageSequence.Kill();
            m_GarbageSequence = DOTween.Sequence();
            m_GarbageSequence.Append(visualBehaviourComponent.VisualContainer.DOScale(Vector3.one, SCALE_DURATION)).
                Join(visualBehaviourComponent.VisualContainer.DOLocalRotate(new Vector3(0, 0), SCALE_DURATION, RotateMode.Fast)).
                Join(visualBehaviourComponent.VisualContainer.DOLocalMoveY(0, SCALE_DURATION));

            for (int i = 0; i < m_ShakeTweeners.Count; i++)
            {
                // Killing each shake fires its OnKill reset, which returns every shaken visual to
                // zero rotation.
                m_ShakeTweeners[i].Kill();
            }
            m_ShakeTweeners.Clear();
        }
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        if (!base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck))
            return false;

        // After the base checks pass, GarbageTrayUISolvable.CanTrash alone decides whether this
        // object can be thrown away.
        return GarbageTrayUISolvable.CanTrash(otherTransformationComponent.InteractiveObject);
    }

    protected override void TryDestroyOther(TransformationComponent otherTransformationComponent, TransformationData data)
    {
        // The target is excluded from interaction at once, but it is only destroyed when its
        // destroy animation completes.
        otherTransformationComponent.InteractiveObject.IsIgnoredByInteractionManager = true;
        otherTransformationComponent.InteractiveObject.IsInteractable = false;
        DoDestroyAnimation(otherTransformationComponent);
    }

    protected override string GetFallbackSFX()
    {
        // Objects with the TOILET attribute get no fallback sound; DoDestroyAnimation plays a
        // toilet-specific sound for them instead.
        if (m_InteractiveObject.Attributes.Contains(GameEnums.eAttributes.TOILET))
        {
            return null;
        }
        return base.GetFallbackSFX();
    }

    private void DoDestroyAnimation(TransformationComponent otherTransformationComponent)
    {
        // The can pose is frozen while objects fall in and resumes in OnDestroyAnimationComplete.
        if (m_GarbageSequence != null)
            m_GarbageSequence.Pause();

        // The closure captures this sequence so that its completion callback can remove exactly
        // this entry from m_DestroySequences.
        Sequence destroySequence = DOTween.Sequence();
        // The tweens run on world position and target the world anchor positions.
        destroySequence.Append(otherTransformationComponent.InteractiveObject.transform.DOMove(m_FirstAnimationAnchor.position, DESTROY_ANIMATION_DURATION).
            SetEase(Ease.OutQuad)).
            Append(otherTransformationComponent.InteractiveObject.transform.DOMove(m_SecondAnimationAnchor.position, DESTROY_ANIMATION_DURATION).
            SetEase(Ease.OutQuad)).
            Insert(SCALE_DOWN_AT_TIME_POSITION, otherTransformationComponent.InteractiveObject.transform.DOScale(0, DESTROY_ANIMATION_DURATION)).
            OnComplete(() =>
            {
                OnDestroyAnimationComplete(otherTransformationComponent, destroySequence);
            });

        m_DestroySequences.Add(destroySequence);

        if (m_InteractiveObject.Attributes.Contains(GameEnums.eAttributes.TOILET))
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Bath_Toilet");
        }
    }

    private void OnDestroyAnimationComplete(TransformationComponent otherTransformationComponent, Sequence sequence)
    {
        // With overlapping disposals, for example two items, the can stays paused until the second
        // item's sequence completes and the count reaches zero.
        m_DestroySequences.Remove(sequence);
        if (m_GarbageSequence != null && m_DestroySequences.Count == 0)
        {
            m_GarbageSequence.Play();
        }

        if (m_DestructionParticle != null)
        {
            m_DestructionParticle.Play();
        }

        // The static flag is true only for this StartDestruction call and is reset right after it,
        // so other destructions read it as false.
        ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = true;
        otherTransformationComponent.InteractiveObject.StartDestruction();
        ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = false;
    }
}
