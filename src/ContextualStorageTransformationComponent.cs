/*
 * Decides whether a dragged object belongs in this contextual storage by comparing the object's
 * tray, as reported by the winnable object manager, with the tray cached from this object's
 * ContextualStorageComponent in Initialize. While an object hovers, a matching one is highlighted
 * and shaken and the storage opens; otherwise the storage is marked invalid and the
 * invalid-storage panel appears, and the stop method undoes either branch. On a drop, a matching
 * object is tweened into the anchor and destroyed, and any other object is handed to the panel
 * controller. Running tweens are listed so they can be killed together.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ContextualStorageTransformationComponent : TransformationComponent
{
    /// <summary>
    /// Optional target for the stored-object tween; when unassigned, this object's own transform
    /// position is used instead.
    /// </summary>
    [SerializeField]
    protected Transform m_ValidDroppedOnAnimationAnchor;

    /// <summary>
    /// Length in seconds of each of the two legs of the drop tween, so the whole tween runs 0.6
    /// seconds.
    /// </summary>
    protected const float VALID_DROPPED_ON_ANIM_DURATION = 0.3f;

    /// <summary>
    /// Tray this storage accepts, cached once in Initialize and compared against each dragged
    /// object's tray.
    /// </summary>
    protected GameEnums.eContextualTray m_ContextualTray;

    /// <summary>
    /// Drop tweens still running; each removes itself on completion, and OnDestroy kills whatever
    /// is left.
    /// </summary>
    protected List<Sequence> m_ValidDroppedOnSequences = new List<Sequence>();

    /// <summary>
    /// Endless shake tweens on hovered objects, killed together by StopInteractiveObjectShake or
    /// OnDestroy.
    /// </summary>
    protected List<Tweener> m_ValidDraggedOverShakeTweens = new List<Tweener>();

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Kill runs without completing, so OnComplete of a killed drop sequence does not fire and
        // does not destroy its object.
        if (m_ValidDroppedOnSequences != null)
        {
            for (int i = 0; i < m_ValidDroppedOnSequences.Count; i++)
            {
                if (m_ValidDroppedOnSequences[i] != null)
                {
                    m_ValidDroppedOnSequences[i].Kill();
                    m_ValidDroppedOnSequences[i] = null;
                }
            }

            m_ValidDroppedOnSequences.Clear();
            m_ValidDroppedOnSequences = null;
        }

        // Killing each shake fires its OnKill handler, which sets the shaken visual's rotation
        // back to zero.
        if (m_ValidDraggedOverShakeTweens != null)
        {
            for (int i = 0; i < m_ValidDraggedOverShakeTweens.Count; i++)
            {
                if (m_ValidDraggedOverShakeTweens[i] != null)
                {
                    m_ValidDraggedOverShakeTweens[i].Kill();
                    m_ValidDraggedOverShakeTweens[i] = null;
                }
            }

            m_ValidDraggedOverShakeTweens.Clear();
            m_ValidDraggedOverShakeTweens = null;
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Assumes a ContextualStorageComponent sits on the same interactive object; its tray type
        // is read once here and not refreshed later.
        m_ContextualTray = m_InteractiveObject.GetInteractiveComponent<ContextualStorageComponent>().ContextualTrayType;
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType,
        bool isReflectedCheck = false)
    {
        if (m_IsIgnoringAllTransformation)
        {
            return false;
        }

        if (IsBurning(otherTransformationComponent.InteractiveObject) == true)
        {
            return false;
        }

        // An object that is part of a stack, with children on it or a parent under it, is refused
        // even when its tray matches.
        StackableComponent stackableComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
        if (stackableComponent != null)
        {
            if (stackableComponent.ChildStackableComponents.Count > 0 ||
                stackableComponent.ParentStackableComponent != null)
            {
                return false;
            }
        }

        if (otherTransformationComponent != null)
        {
            // Acceptance then rests only on the tray match; a REFRIGERATOR storage accepts an
            // object whose tray is REFRIGERATOR and refuses one whose tray is KITCHEN_CABINET.
            GameEnums.eContextualTray trayType = ApplicationServices.Instance.WinnableObjectManagerService.GetContextualTrayType(otherTransformationComponent.InteractiveObject);
            if (trayType == m_ContextualTray)
            {
                return true;
            }
        }

        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType,
        Transform outputAnchor)
    {
        // Only DROPPED_ON is handled; any other action type leaves both objects untouched.
        switch (actionType)
        {
            case GameEnums.eActionType.DROPPED_ON:
                {
                    GameEnums.eContextualTray trayType = ApplicationServices.Instance.WinnableObjectManagerService.GetContextualTrayType(otherTransformationComponent.InteractiveObject);

                    // If the dropped object is an anchor holding a character, the anchor stops
                    // receiving items and the character is stood up, detached and sent out through
                    // the spawn buffer before the object is stored or rejected.
                    CharacterAnimationAnchorComponent animationAnchorComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
                    if (animationAnchorComponent != null && animationAnchorComponent.Character != null)
                    {
                        CharacterComponent characterComponent = animationAnchorComponent.Character.GetInteractiveComponent<CharacterComponent>();
                        if (characterComponent != null)
                        {
                            animationAnchorComponent.IsReceivingItems = false;
                            characterComponent.CharacterAnimationController.StandUpImmediately();
                            characterComponent.CharacterAnimationAnchorComponent.OnCharacterRemoved();
                            animationAnchorComponent.ExitCharacterThroughSpawnBuffer(characterComponent.InteractiveObject);
                        }
                    }

                    // Both outcomes remove the dropped object: the valid tween destroys it on
                    // completion, and the panel controller destroys it when its flight ends.
                    if (trayType == m_ContextualTray)
                    {
                        PlayValidDroppedOnAnimation(otherTransformationComponent.InteractiveObject);
                    }
                    else
                    {
                        GameServices.Instance.UIService.InvalidContextualStoragePanelController.SendInteractiveObjectTowardPanel(otherTransformationComponent.InteractiveObject);
                    }
                }
                break;
        }
    }

    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        if (draggingTransformationComponent != null)
        {
            GameEnums.eContextualTray trayType = ApplicationServices.Instance.WinnableObjectManagerService.GetContextualTrayType(draggingTransformationComponent.InteractiveObject);
            if (trayType == m_ContextualTray)
            {
                // Matching branch: highlight the storage and the dragged object as valid, shake
                // the dragged visual and open the storage;
                // StopDroppedOnTransformationHintAsReceiver reverses each of these.
                GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(
                    true,
                    m_InteractiveObject,
                    InteractiveObjectHighlight.eHighlightType.CONTEXTUAL_STORAGE_VALID,
                    true
                );

                // The dragged object's own hint toward this receiver is stopped before its valid
                // highlight is set.
                draggingTransformationComponent.StopDroppedOnTransformationHintAsDraggedObject(this);
                GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(
                    true,
                    draggingTransformationComponent.InteractiveObject,
                    InteractiveObjectHighlight.eHighlightType.CONTEXTUAL_STORAGE_VALID,
                    true
                );

                StartInteractiveObjectShake(draggingTransformationComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>());

                ContextualStorageComponent contextualStorageComponent = m_InteractiveObject.GetInteractiveComponent<ContextualStorageComponent>();
                if (contextualStorageComponent != null)
                {
                    contextualStorageComponent.PlayOpenAnimation(false);
                }
            }
            else
            {
                // Non-matching branch: the storage gets the invalid highlight and the panel shows
                // the icon of the dragged object's own tray, registering that object so the panel
                // stays up until it is released.
                GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(
                    true,
                    m_InteractiveObject,
                    InteractiveObjectHighlight.eHighlightType.INVALID,
                    true
                );
                GameServices.Instance.UIService.InvalidContextualStoragePanelController.ShowPanel(false, trayType, draggingTransformationComponent.InteractiveObject);
            }
        }
    }

    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        base.StopDroppedOnTransformationHintAsReceiver(draggingTransformationComponent);

        // Stays NONE when no dragged object is given, in which case the storage's close animation
        // plays right away.
        GameEnums.eContextualTray trayType = GameEnums.eContextualTray.NONE;
        ContextualStorageComponent contextualStorageComponent = m_InteractiveObject.GetInteractiveComponent<ContextualStorageComponent>();

        if (draggingTransformationComponent != null)
        {
            trayType = ApplicationServices.Instance.WinnableObjectManagerService.GetContextualTrayType(draggingTransformationComponent.InteractiveObject);
        }
        else if(contextualStorageComponent != null)
        {
            contextualStorageComponent.PlayCloseAnimation(false);
        }

        if (trayType == m_ContextualTray)
        {
            if (contextualStorageComponent != null)
            {
                // Keeps the storage open while the tray currently shown lists this storage among
                // its components, and closes it otherwise, including when that tray has no data.
                ContextualTray currentContextualTray = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray;
                if (currentContextualTray.ContextualTrayData == null || 
                    currentContextualTray.ContextualTrayData.ContextualStorageComponents.Contains(contextualStorageComponent) == false)
                {
                    contextualStorageComponent.PlayCloseAnimation(false);
                }
            }

            StopInteractiveObjectShake();
        }
        else if (draggingTransformationComponent != null)
        {
            // Removes only this object's reference; the panel hides once no other object
            // references it or is flying toward it.
            GameServices.Instance.UIService.InvalidContextualStoragePanelController.HidePanel(false, draggingTransformationComponent.InteractiveObject);
        }
        else
        {
            // No reference is removed here, so the panel hides only if its reference and in-flight
            // lists are already empty.
            GameServices.Instance.UIService.InvalidContextualStoragePanelController.HidePanel(false, null);
        }
    }

    protected void PlayValidDroppedOnAnimation(InteractiveObject interactiveObject)
    {
        // The tween first rises to a point offset by (1, 1, 0) from the anchor, then drops onto
        // the anchor; for an anchor at (2, 0, 0) that is (3, 1, 0), then (2, 0, 0).
        Vector3 endScalePosition = m_ValidDroppedOnAnimationAnchor != null
            ? m_ValidDroppedOnAnimationAnchor.position + new Vector3(1.0f, 1.0f, 0.0f)
            : transform.position + new Vector3(1.0f, 1.0f, 0.0f);
        Vector3 finalDestination = m_ValidDroppedOnAnimationAnchor != null
            ? m_ValidDroppedOnAnimationAnchor.position
            : transform.position;

        Sequence validDroppedOnSequence = DOTween.Sequence();
        // Join attaches the scale-to-zero to the second move, so the object shrinks while it falls
        // into the anchor during the last 0.3 seconds.
        validDroppedOnSequence.Append(
            interactiveObject.transform.DOMove(
                endScalePosition,
                VALID_DROPPED_ON_ANIM_DURATION
            ).SetEase(Ease.OutQuad)
        ).Append(
            interactiveObject.transform.DOMove(
                finalDestination,
                VALID_DROPPED_ON_ANIM_DURATION
            ).SetEase(Ease.InQuad)
        ).Join(
            interactiveObject.transform.DOScale(
                0.0f,
                VALID_DROPPED_ON_ANIM_DURATION
            )
        ).OnComplete(
            () =>
            {
                // The sequence passes itself in so it can be dropped from the tracking list before
                // the object is destroyed.
                OnValidDroppedOnAnimationComplete(interactiveObject, validDroppedOnSequence);
            }
        );

        m_ValidDroppedOnSequences.Add(validDroppedOnSequence);
    }

    protected void OnValidDroppedOnAnimationComplete(InteractiveObject interactiveObject, Sequence validDroppedOnSequence)
    {
        if (validDroppedOnSequence != null)
        {
            m_ValidDroppedOnSequences.Remove(validDroppedOnSequence);
        }

        // Destroys the stored object once its tween has ended.
        interactiveObject.StartDestruction(true);
    }

    private void StartInteractiveObjectShake(VisualBehaviourComponent visualComponent)
    {
        // A one-second rotation shake looped endlessly by SetLoops(-1); it runs until killed, and
        // OnKill resets the visual's rotation so it is not left tilted.
        Tweener shakeTween = visualComponent.VisualContainer.DOShakeRotation(1.0f, 5.0f, 15, 0.0f, false)
            .SetLoops(-1)
            .OnKill(() =>
            {
                visualComponent.VisualContainer.localEulerAngles = Vector3.zero;
            });

        m_ValidDraggedOverShakeTweens.Add(shakeTween);
    }

    private void StopInteractiveObjectShake()
    {
        // Kills every tracked shake, which triggers each OnKill rotation reset, then empties the
        // list.
        for (int i = 0; i < m_ValidDraggedOverShakeTweens.Count; i++)
        {
            m_ValidDraggedOverShakeTweens[i].Kill();
            m_ValidDraggedOverShakeTweens[i] = null;
        }

        m_ValidDraggedOverShakeTweens.Clear();
    }
}
