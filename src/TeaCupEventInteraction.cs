/*
 * Runs a character sipping from a held tea cup in three sips, each a drink animation followed by
 * the arm raising the cup again. ProcessEventStarted pulls the character out of other active
 * events and sips at once. The sip timer then calls Sip every DELAY_BETWEEN_SIPS seconds, and each
 * sip starts the animation timer, which calls RaiseArm DELAY_RAISE_ARM seconds later. The last sip
 * only sets m_EventOver, so the event stops from RaiseArm once the arm is back up.
 */
using UnityEngine;

public class TeaCupEventInteraction : ItemEventInteraction
{
    private const float DELAY_BETWEEN_SIPS  = 5.0f;
    private const float DELAY_RAISE_ARM     = 1.5f;
    private const int   MAX_SIPS            = 3;

    /// <summary>
    /// With MAX_SIPS at 3, the sip at start leaves 2, the next two timer sips leave 1 and then 0,
    /// and that last one finishes the cup.
    /// </summary>
    private int m_SipsLeft = MAX_SIPS;
    private Timer m_SipTimer;
    private Timer m_AnimationTimer;
    /// <summary>
    /// Set by the final sip so that StopEvent is deferred to RaiseArm.
    /// </summary>
    private bool m_EventOver;

    #region PUBLIC_AND_PROTECTED_FUNCTIONS
    public override bool TryInitializeEventInteraction(params System.Collections.Generic.KeyValuePair<string, object>[] parameters)
    {
        if (!base.TryInitializeEventInteraction(parameters))
            return false;

        if (!InteractiveObjectHelper.HasAttribute(m_HeldObject, GameEnums.eAttributes.TEA_CUP))
            return false;

        // The start check uses this container type, while Sip needs the scalable one-layer
        // container and stops the event without it.
        LiquidContainerTransformationComponent liquidContainer = m_HeldObject.GetInteractiveComponent<LiquidContainerTransformationComponent>();
        if (liquidContainer == null || liquidContainer.IsEmpty)
            return false;

        // DELAY_BETWEEN_SIPS paces the sips, and DELAY_RAISE_ARM times the arm raise after each
        // drink animation begins.
        m_SipTimer = new Timer(DELAY_BETWEEN_SIPS, false);
        m_SipTimer.IsHandlingPauseManager = true;
        m_SipTimer.m_OnDone += Sip;

        m_AnimationTimer = new Timer(DELAY_RAISE_ARM, false);
        m_AnimationTimer.IsHandlingPauseManager = true;
        m_AnimationTimer.m_OnDone += RaiseArm;

        m_IsInitialized = true;

        return true;
    }

    public override void CleanUp()
    {
        base.CleanUp();

        m_SipTimer.Stop();
        m_SipTimer.m_OnDone -= Sip;

        m_AnimationTimer.Stop();
        m_AnimationTimer.m_OnDone -= RaiseArm;
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        m_SipTimer.Update();
        m_AnimationTimer.Update();
    }

    public override void ProcessObjectInHandsRemoved(string handModifiedKey, InteractiveObject characterObject)
    {
        base.ProcessObjectInHandsRemoved(handModifiedKey, characterObject);

        // Only the cup itself no longer being held (hand NONE) ends the event; other objects
        // leaving the hands do not.
        GameEnums.eCharacterHand handHoldingObject = m_CharacterComponent.CharacterHandsManager.GetHandHoldingObject(m_HeldObject);
        if (handHoldingObject == GameEnums.eCharacterHand.NONE)
            StopEvent();
    }

    public override void ProcessObjectRemoved(InteractiveObject objectRemoved)
    {
        base.ProcessObjectRemoved(objectRemoved);

        // Since we are waiting on an animation, our held object could be removed during the event before we stop
        if (objectRemoved == m_HeldObject)
            StopEvent();
    }

    public override void PauseEvent()
    {
        base.PauseEvent();
        m_SipTimer.Pause();
    }

    public override void ResumeEvent()
    {
        base.ResumeEvent();
        m_SipTimer.Resume();
    }
    #endregion

    #region PRIVATE_AND_PROTECTED_FUNCTIONS
    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();

        // Removes the character from other running events before the first sip, which happens
        // immediately.
        GameServices.Instance.EventService.RemoveObjectFromActiveEvents(m_CharacterComponent.InteractiveObject);
        Sip();
    }

    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();

        m_SipTimer.Stop();
    }

    protected void Sip()
    {
        StackableComponent stackable = m_HeldObject.GetInteractiveComponent<StackableComponent>();
        // While other stackables sit on the cup, the sip is postponed: the timer restarts but no
        // sip is used up.
        if (stackable != null && stackable.ChildStackableComponents.Count > 0)
        {
            // Cancel any sipping until the stackable has been formed, restart the sip timer
            if (m_SipsLeft > 0)
                m_SipTimer.Start();
            return;
        }

        ScalableOneLayerLiquidContainerTransformationComponent teaCupContainer = m_HeldObject.GetInteractiveComponent<ScalableOneLayerLiquidContainerTransformationComponent>();
        // A missing or empty tea container ends the event before any animation plays.
        if (teaCupContainer == null || teaCupContainer.IsEmpty)
        {
            StopEvent();
            return;
        }

        GameEnums.eCharacterHand handHoldingObject = m_CharacterComponent.CharacterHandsManager.GetHandHoldingObject(m_HeldObject);
        // The hand index float is -1 for the left hand and 1 for the right; with both or no hands
        // it stays unchanged and no arm is lowered.
        if (handHoldingObject == GameEnums.eCharacterHand.LEFT)
        {
            m_CharacterComponent.CharacterAnimationController.LowerLeftArm();
            m_CharacterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.CONSUME_FOOD_HAND_INDEX, -1.0f);
        }
        else if (handHoldingObject == GameEnums.eCharacterHand.RIGHT)
        {
            m_CharacterComponent.CharacterAnimationController.LowerRightArm();
            m_CharacterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.CONSUME_FOOD_HAND_INDEX, 1.0f);
        }

        m_CharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.DRINK_TEA, true);
        m_AnimationTimer.Start();

        m_SipsLeft--;

        if (m_SipsLeft <= 0)
        {
            m_EventOver = true;

            teaCupContainer.AutoCompleteConsumption();
        }
        else
        {
            // Passes remaining and total sips, e.g. 2 and 3.0 after the first sip.
            teaCupContainer.Sipped(m_SipsLeft, (float)MAX_SIPS);
            m_SipTimer.Start();
        }
    }

    protected void RaiseArm()
    {
        GameEnums.eCharacterHand handHoldingObject = m_CharacterComponent.CharacterHandsManager.GetHandHoldingObject(m_HeldObject);
        // Puts the cup back in whichever single hand holds it; BOTH or NONE leave the pose as it
        // is.
        if (handHoldingObject == GameEnums.eCharacterHand.LEFT)
            m_CharacterComponent.CharacterAnimationController.CatchObjectWithLeftHand(m_HeldObject);
        else if (handHoldingObject == GameEnums.eCharacterHand.RIGHT)
            m_CharacterComponent.CharacterAnimationController.CatchObjectWithRightHand(m_HeldObject);

        // Sip is the only place that starts this timer again.
        m_AnimationTimer.Stop();

        // After the final sip the event ends here, once the arm is back up.
        if (m_EventOver)
            StopEvent();
    }
    #endregion
}
