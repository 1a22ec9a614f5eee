/*
 * Spins a turntable disc both under the finger and on its own. While dragged, the disc turns by
 * each angle delta, and the last ten deltas are kept. On release, their average sets a starting
 * speed, and a timer blends that speed back to the normal rotation speed over half a second. While
 * untouched, Update advances the timer and turns the disc at the current speed around the world up
 * axis.
 */
using System.Collections.Generic;
using UnityEngine;

public class DJTableSpinInteractiveComponent : SpinInteractiveComponent
{
    protected const float SPEED_BACK_TO_NORMAL_DURATION = 0.5f;
    /// <summary>
    /// Turns the average delta at release into degrees per second. For example, an average of 2.5
    /// gives 80 × 2.5 = 200, the default normal speed.
    /// </summary>
    protected const float COMPARISON_DISC_ROTATION_SPEED = 80f;

    [SerializeField] protected Transform m_Disc;
    [SerializeField] protected float m_NormalRotationSpeed = 200f;

    protected float m_CurrentRotationSpeed;
    protected float m_OnDragEndInitialRotationSpeed;
    protected Timer m_SpeedAccelerationTimer = new Timer(SPEED_BACK_TO_NORMAL_DURATION);
    /// <summary>
    /// The capacity of 10 is used as the window size in OnAngleDeltaChanged, so only the ten most
    /// recent deltas count toward the release speed.
    /// </summary>
    protected List<float> m_LastFrameRotationDeltas = new List<float>(10);

    protected override void Update()
    {
        base.Update();

        if (!m_IsTouched)
        {
            m_SpeedAccelerationTimer.Update();
            m_Disc.RotateAround(m_Disc.transform.position, Vector3.up, m_CurrentRotationSpeed * Time.deltaTime);
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_CurrentRotationSpeed = m_NormalRotationSpeed;
        m_SpeedAccelerationTimer.IsHandlingPauseManager = true;
        m_SpeedAccelerationTimer.m_OnUpdate = OnSpeedAccelerationUpdate;
        m_SpeedAccelerationTimer.m_OnDone = OnSpeedAccelerationDone;
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        m_SpeedAccelerationTimer.Stop();
        // Clearing the deltas keeps moves from a previous drag out of this release's average.
        m_LastFrameRotationDeltas.Clear();
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();
        
        float speedMultiplier = 0f;
        if (m_LastFrameRotationDeltas.Count > 0)
        {
            for (int i = 0; i < m_LastFrameRotationDeltas.Count; i++)
            {
                speedMultiplier += m_LastFrameRotationDeltas[i];
            }

            speedMultiplier /= m_LastFrameRotationDeltas.Count;
            
            m_OnDragEndInitialRotationSpeed = COMPARISON_DISC_ROTATION_SPEED * speedMultiplier;
        }
        else
        {
            // A release with no recorded moves starts from standstill and then ramps up to normal
            // speed.
            m_OnDragEndInitialRotationSpeed = 0f;
        }

        m_CurrentRotationSpeed = m_OnDragEndInitialRotationSpeed;
        m_SpeedAccelerationTimer.Start();
    }

    protected override void OnAngleDeltaChanged()
    {
        base.OnAngleDeltaChanged();
        m_Disc.RotateAround(m_Disc.transform.position, Vector3.up, m_CurrentAngleDeltaSinceLastFrame);

        if (m_LastFrameRotationDeltas.Count == m_LastFrameRotationDeltas.Capacity)
        {
            m_LastFrameRotationDeltas.RemoveAt(0);
        }
        m_LastFrameRotationDeltas.Add(m_CurrentAngleDeltaSinceLastFrame);
    }

    protected void OnSpeedAccelerationUpdate()
    {
        // Example with a normal speed of 200 and a release speed of 400: at a timer ratio of 0.25
        // the speed is 350.
        m_CurrentRotationSpeed = Mathf.Lerp(m_OnDragEndInitialRotationSpeed, m_NormalRotationSpeed, m_SpeedAccelerationTimer.Ratio);
    }

    protected void OnSpeedAccelerationDone()
    { 
        // Setting the exact normal speed at the end keeps the disc from staying at the last
        // interpolated value.
        m_CurrentRotationSpeed = m_NormalRotationSpeed;
    }
}
