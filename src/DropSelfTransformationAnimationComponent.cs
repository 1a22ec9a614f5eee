/*
 * Waits a fixed half second after Play, then completes the sequence and has the interaction
 * service drop one side of the transformation vertically. That side is the initiator's object when
 * this component played for the initiator, and the triggered object otherwise. The pause-aware
 * timer is subscribed in Start, ticked in Update, and stopped and unsubscribed in OnDestroy.
 */
using UnityEngine;

public class DropSelfTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    protected const float DROP_WAIT_TIME = 0.5f;

    protected bool m_IsInitiator = false;

    protected Timer m_DropSelfTimer = new Timer(DROP_WAIT_TIME);

    protected void Start()
    {
        m_DropSelfTimer.m_OnDone += CompleteSequence;
        m_DropSelfTimer.IsHandlingPauseManager = true;
    }

    protected override void Update()
    {
        base.Update();

        m_DropSelfTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_DropSelfTimer.Stop();
        m_DropSelfTimer.m_OnDone -= CompleteSequence;
        m_DropSelfTimer = null;
    }

    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        base.Play(currentData, playingTransformComponent);

        // The role is recomputed on every Play, so the role from an earlier play never carries
        // over into CompleteSequence.
        if (currentData.InitiatorTransformationComponent == playingTransformComponent)
        {
            m_IsInitiator = true;
        }
        else
        {
            m_IsInitiator = false;
        }

        m_DropSelfTimer.Start();
    }

    public override float GetSequenceLength()
    {
        return DROP_WAIT_TIME;
    }

    protected override void CompleteSequence()
    {
        base.CompleteSequence();

        // If the chosen side's component is null, nothing is dropped.
        if (m_IsInitiator && m_CurrentData.InitiatorTransformationComponent != null)
        {
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(m_CurrentData.InitiatorTransformationComponent.InteractiveObject);
        }
        else if (m_IsInitiator == false && m_CurrentData.TriggeredTransformationComponent != null)
        {
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(m_CurrentData.TriggeredTransformationComponent.InteractiveObject);
        }
    }
}
