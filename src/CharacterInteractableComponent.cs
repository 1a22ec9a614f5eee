using System.Collections.Generic;
using static GameEnums;
using UnityEngine;

/// <summary>
/// Holder for character touch information.
/// </summary>
public class CharacterInteractableComponent : InteractableComponent
{
    //===============================================================================
    // Serialized Fields
    //===============================================================================
    [SerializeField]
    protected InteractableComponentCollider m_HeadCollider;
    /// <summary>
    /// Limb colliders are reparented onto bones in InitColliders.
    /// </summary>
    [SerializeField]
    protected List<InteractableComponentCollider> m_InteractableComponentColliders = new List<InteractableComponentCollider>();


    //===============================================================================
    // Private/Protected Fields
    //===============================================================================

    //When we have limbs preventing head selection, we might receive
    //fake touch on the head collider, we also make sure only one can spawn per tap
    protected bool m_ReceivedTouchThisFrame;

    //serialized components but overriding default behaviors in this file
    //we need this for hats and handled objects behaving differently
    //ex. hats and food are both head colliders but we need the food's touchable components different
    private TouchableComponent m_CurrentTouchableComponent;
    /// <summary>
    /// A temporary touchable set through SetActiveTouchableComponent wins over the serialized one
    /// until cleared with null.
    /// </summary>
    protected override TouchableComponent CurrentTouchableComponent
    {
        get
        {
            if (m_CurrentTouchableComponent != null)
            {
                return m_CurrentTouchableComponent;
            }
            return m_TouchableComponent;
        }
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        // Cleared after all touch callbacks of the frame, so each frame allows one accepted touch
        // across head and limb colliders.
        m_ReceivedTouchThisFrame = false;
    }

    /// <summary>
    /// Every non-null collider's BoneName must exist in the dictionary, or the lookup throws a
    /// KeyNotFoundException.
    /// </summary>
    public void InitColliders(Dictionary<string, Transform> bonesDictionnary)
    {
        for (int colliderIndex = 0; colliderIndex < m_InteractableComponentColliders.Count; colliderIndex++)
        {
            InteractableComponentCollider limbCollider = m_InteractableComponentColliders[colliderIndex];
            if (limbCollider != null)
            {
                // Limbs share this component's touch priority so they route as one touch target.
                limbCollider.Init(this, m_TouchPriority);
                // Local offsets are applied after parenting so they are relative to the bone.
                limbCollider.transform.SetParent(bonesDictionnary[limbCollider.BoneName]);

                limbCollider.transform.localPosition = limbCollider.PositionOffset;
                limbCollider.transform.localEulerAngles = limbCollider.RotationOffset;
            }
        }
    }

    /// <summary>
    /// Limb entries are not null-checked here, unlike in InitColliders.
    /// </summary>
    public override void SetIsReceivingTouch(bool isReceivingTouch)
    {
        base.SetIsReceivingTouch(isReceivingTouch);
        // also set our limbs colliders
        for (int i = 0; i < m_InteractableComponentColliders.Count; i++)
        {
            // Every limb follows the same touch state as the body.
            m_InteractableComponentColliders[i].SetIsReceivingTouch(isReceivingTouch);
        }

        // we need an override here so we can disable the head if we are dealing with limbs opened
        SetHeadColliderState(!isReceivingTouch, isReceivingTouch);
    }

    public void SetActiveTouchableComponent(TouchableComponent currentActiveTouchableComponent)
    {
        m_CurrentTouchableComponent = currentActiveTouchableComponent;
    }

    /// <summary>
    /// With overrideState true the enabledState is forced; otherwise the head state is derived from
    /// what the character wears.
    /// </summary>
    public void SetHeadColliderState(bool overrideState = false, bool enabledState = false)
    {
        // safety check
        if (m_InteractiveObject == null)
        {
            // Called before the interactive object is set, the head state is left unchanged.
            return;
        }
        // we evaluate he head collider based on what the character is wearing and what the player is touching currently.
        if (overrideState)
        {
            SetHeadColliderEnabled(enabledState);
        }
        // if we're not frozen we check for touchable items and wear or not
        else
        {
            CharacterComponent character = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
            if (character != null)
            {
                // Checked in order hat, glasses, hair; the first draggable item disables the head
                // so the drag reaches the item instead.
                Dictionary<eCharacterCustomizationBodyParts, CharacterCustomizationComponent> equipedCustomizations = character.CharacterCustomizations.CurrentCustomizationsDictionary;
                // check for clothes we can interact with
                if (equipedCustomizations != null)
                {
                    // check for the hat we are wearing
                    if (equipedCustomizations.ContainsKey(eCharacterCustomizationBodyParts.HAT) 
                        && equipedCustomizations[eCharacterCustomizationBodyParts.HAT] != null 
                        && equipedCustomizations[eCharacterCustomizationBodyParts.HAT].IsDraggableOffCharacter())
                    {
                        SetHeadColliderEnabled(false);
                        return; // as soon as our head is disabled, we can't select other things
                    }

                    // check for the glasses we are wearing
                    if (equipedCustomizations.ContainsKey(eCharacterCustomizationBodyParts.GLASSES) 
                        && equipedCustomizations[eCharacterCustomizationBodyParts.GLASSES] != null 
                        && equipedCustomizations[eCharacterCustomizationBodyParts.GLASSES].IsDraggableOffCharacter())
                    {
                        SetHeadColliderEnabled(false);
                        return; // as soon as our head is disabled, we can't select other things
                    }
                       
                    // check for the hair we are wearing
                    if (equipedCustomizations.ContainsKey(eCharacterCustomizationBodyParts.HAIR) 
                        && equipedCustomizations[eCharacterCustomizationBodyParts.HAIR] != null 
                        && equipedCustomizations[eCharacterCustomizationBodyParts.HAIR].IsDraggableOffCharacter())
                    {
                        SetHeadColliderEnabled(false);
                        return; // as soon as our head is disabled, we can't select other things
                    }
                }
                // if we reach here it's because we are not wearing anything -> so we can activate the head
                SetHeadColliderEnabled(true);
            }
        }
    }

    /// <summary>
    /// Overriden method to enable our colliders to fire at the same time.
    /// </summary>
    /// <param name="evt"> Reference of the event broadcasted for touch. </param>
    /// <returns>Whether or not we are permitting other trigger underneath this interactable listen to it.</returns>
    public override bool OnTouchBegan(TouchEvent evt)
    {
        // A second collider of the same character in the same frame, or a touch while already
        // touched, is absorbed, and true lets the touch pass to objects underneath.
        if (!m_ReceivedTouchThisFrame && !m_IsTouched)
        {
            m_ReceivedTouchThisFrame = true;
            return base.OnTouchBegan(evt);
        }

        return true;
    }

    /// <summary>
    /// Overriden method to enable our colliders to fire at the same time.
    /// </summary>
    /// <param name="evt"> Reference of the event broadcasted for touch. </param>
    public override void OnTouchMoved(TouchEvent evt)
    {
        if (!m_ReceivedTouchThisFrame)
        {
            // Flags character dragging to the service only on the first move of a frame.
            GameServices.Instance.ItemPerformanceService.IsDraggingCharacter = true;
            m_ReceivedTouchThisFrame = true;
            base.OnTouchMoved(evt);
        }
    }

    /// <summary>
    /// Overriden method to enable our colliders to fire at the same time.
    /// </summary>
    /// <param name="evt"> Reference of the event broadcasted for touch. </param>
    public override void OnTouchEnded(TouchEvent evt)
    {
        // Cleared unconditionally on release, even when no move was received.
        GameServices.Instance.ItemPerformanceService.IsDraggingCharacter = false;
        // Setting the flag here blocks any further move this frame after the release.
        m_ReceivedTouchThisFrame = true; // we want to be able to receive a move after the up.
        base.OnTouchEnded(evt);
    }

    protected override void TouchStateFallbackCheck()
    {
        if (CurrentTouchableComponent != null)
        {
            // if the touch completely ended -> clear touch
            if (CurrentTouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchCancel
                || CurrentTouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded)
            {
                // Resets only when a touch or move is still recorded after the touchable reached
                // cancel or ended, catching missed end events.
                if (m_IsTouched || m_IsMoved)
                {
                    ResetTouchRelatedVariables();
                }
            }
        }
    }

    protected void SetHeadColliderEnabled(bool enabled)
    {
        if (m_HeadCollider != null)
        {
            // The head collider is optional; absent, head toggling does nothing.
            m_HeadCollider.SetIsReceivingTouch(enabled);
        }
    }
}
