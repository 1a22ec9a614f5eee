/*
 * Spins the globe anchor on a tap. Speed ramps up while m_Timer runs, then ramps down once
 * TimerDone sets m_Decelerate, and the spin ends when the speed reaches zero.
 */
using UnityEngine;

/// <summary>
/// Handles globe spinning from tapping the globe 
/// </summary>
public class TapGlobeRotationComponent : BaseTapComponent
{
    #region Private/Protected Members
    protected const float SPIN_DURATION = 2;
    protected const float ACCELERATION = 50;
    protected const float MAX_SPEED = 50;

    [SerializeField]
    protected Transform m_RotateAnchor;
    protected bool m_IsSpinning;
    /// <summary>
    /// Length of the speed-up phase. Its m_OnDone is hooked up in Initialize.
    /// </summary>
    protected Timer m_Timer = new Timer(SPIN_DURATION);
    protected bool m_Decelerate = false;

    protected float m_RotationSpeed;

    #endregion

    #region Public Methods

    protected override void Update()
    {
        base.Update();
        m_Timer.Update();

        if (m_IsSpinning)
        {
            if (m_Decelerate)
            {
                m_RotationSpeed -= ACCELERATION * Time.deltaTime;
            }
            else
            {
                m_RotationSpeed += ACCELERATION * Time.deltaTime;
            }
            // With ACCELERATION at 50 per second and the clamp at 50, speed reaches the cap after
            // one second. It holds there until the 2-second timer ends, then takes one second to
            // fall to 0.
            m_RotationSpeed = Mathf.Clamp(m_RotationSpeed, 0, MAX_SPEED);

            // Move the object in 3d relative to globe's vertical.
            m_RotateAnchor.RotateAround(m_RotateAnchor.position, m_RotateAnchor.up, m_RotationSpeed);

            if (m_RotationSpeed <= 0)
            {
                m_IsSpinning = false;
                m_Decelerate = false;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Timer.Stop();
        m_Timer.m_OnDone -= TimerDone;
        m_Timer = null;
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_Timer.m_OnDone += TimerDone;
    }

    public override void OnTapped()
    {
        base.OnTapped();

        // Taps during a spin, including its slowing phase, are ignored, so a new spin starts only
        // after the previous one stops.
        if(!m_IsSpinning)
        {
            m_Decelerate = false;
            m_IsSpinning = true;
            m_Timer.Start();
        }
    }

    protected void TimerDone()
    {
        m_Decelerate = true;
    }

    #endregion
}
