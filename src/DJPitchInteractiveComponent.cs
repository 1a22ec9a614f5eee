/*
 * Turns disc spinning into a pitch value clamped between 0.5 and 1.5. Each drag angle delta,
 * scaled by m_AngleMultiplier, moves a target pitch. Update smooths the current pitch toward that
 * target and passes the current pitch to listeners whenever it moves. Once the disc is released,
 * the target drifts back to 1 at m_GoToNormalPitchSpeed per second.
 */
using System;
using UnityEngine;

public class DJPitchInteractiveComponent : DJTableSpinInteractiveComponent
{
    protected const float NORMAL_PITCH = 1f;
    protected const float MAX_PITCH = 1.5f;
    protected const float MIN_PITCH = 0.5f;

    [Header("DJ Pitch Component - Parameters")]
    [SerializeField] protected float m_AngleMultiplier = 1f;
    [SerializeField] protected float m_GoToNormalPitchSpeed = NORMAL_PITCH;

    protected float m_CurrentPitch = NORMAL_PITCH;
    public float CurrentPitch { get { return m_CurrentPitch; } }

    protected float m_TargetPitch = NORMAL_PITCH;
    protected Action<float> m_OnPitchChanged;
    protected float m_CurrentVelocity;
    protected float m_SmoothTime;
    /// <summary>
    /// The add accessor removes the handler before adding it, so subscribing the same handler twice
    /// still leaves a single subscription.
    /// </summary>
    public event Action<float> OnPitchChangedCallback
    {
        add
        {
            m_OnPitchChanged -= value;
            m_OnPitchChanged += value;
        }
        remove
        {
            m_OnPitchChanged -= value;
        }
    }

    protected override void Update()
    {
        base.Update();

        // Callbacks fire only while the smoothed pitch differs from the target, so a settled pitch
        // raises no further calls.
        if (m_CurrentPitch != m_TargetPitch)
        {
            m_CurrentPitch = Mathf.SmoothDamp(m_CurrentPitch, m_TargetPitch, ref m_CurrentVelocity, m_SmoothTime);

            OnPitchChanged();
        }

        if (!m_IsTouched && m_TargetPitch != NORMAL_PITCH)
        {
            MovePitchBackToNormal();
        }
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        // Dropping every listener stops pitch callbacks from reaching objects during teardown.
        m_OnPitchChanged = null;
    }

    protected override void OnAngleDeltaChanged()
    {
        base.OnAngleDeltaChanged();
        // Example with a multiplier of 0.01: a 20-degree delta raises the target from 1 to 1.2,
        // and further dragging stops at 1.5.
        m_TargetPitch += m_CurrentAngleDeltaSinceLastFrame * m_AngleMultiplier;
        m_TargetPitch = Mathf.Clamp(m_TargetPitch, MIN_PITCH, MAX_PITCH);
    }

    protected virtual void OnPitchChanged()
    {
        TriggerPitchChangedCallback();
    }

    protected void MovePitchBackToNormal()
    {
        // Example with a speed of 1 and a 0.02 second frame: a target of 1.5 moves to 1.48.
        // MoveTowards does not pass 1.
        m_TargetPitch = Mathf.MoveTowards(m_TargetPitch, NORMAL_PITCH, m_GoToNormalPitchSpeed * Time.deltaTime);
    }

    protected void TriggerPitchChangedCallback()
    {
        if (m_OnPitchChanged != null)
        {
            m_OnPitchChanged(m_CurrentPitch);
        }
    }
}
