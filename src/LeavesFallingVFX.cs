using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Contains necessary data to run leaves falling VFX for the tree garden plants
/// </summary>
public class LeavesFallingVFX : MonoBehaviour
{
    protected const float MIN_LEAVES_TIMER = 5f;
    protected const float MAX_LEAVES_TIMER = 15f;

    [SerializeField]
    protected List<Transform> m_ParticlesSpawnLocations;

    protected ParticleSystem m_ParticleInUse = null;
    protected Timer m_Timer = new Timer(0, false);

    /// <summary>
    /// Cache a particle system.
    /// Set the random delay to play the leaves falling VFX.
    /// Subscribe to the timer and play the timer callback.
    /// </summary>
    protected void Awake()
    {
        // Without GameServices no particle is fetched and the timer never starts, so Update ticks
        // a timer that is not running.
        if (!GameServices.IsInstanceNull)
        {
            m_ParticleInUse = GameServices.Instance.GameVFXService.GetVFX("AtmosphereLeavesFallingParticleSystem");
            // Subscribing before Start keeps the first expiry from being missed.
            m_Timer.m_OnDone += PlayVFX;
            // The timer respects the game pause, so leaves do not fall while the game is paused.
            m_Timer.IsHandlingPauseManager = true;
            // The first fall comes after a random 5 to 15 second delay, so trees placed together
            // fall out of step.
            m_Timer.Start(Random.Range(MIN_LEAVES_TIMER, MAX_LEAVES_TIMER));
        }
    }

    /// <summary>
    /// Update the timer.
    /// </summary>
    protected void Update()
    {
        m_Timer.Update();
    }

    /// <summary>
    /// Return the particle in use.
    /// Cleanup the timer callback and stop its use.
    /// </summary>
    protected void OnDestroy()
    {
        if (!GameServices.IsInstanceNull && m_ParticleInUse != null)
        {
            // The pooled particle goes back to the service, since it is reparented under this tree
            // and would be destroyed with it.
            GameServices.Instance.GameVFXService.ReturnVFX(m_ParticleInUse);
        }
        m_Timer.m_OnDone -= PlayVFX;
        m_Timer.Stop();
    
    }

    /// <summary>
    /// Get a random spot independant of the previously used spot to play the leaves falling VFX in.
    /// </summary>
    protected void PlayVFX()
    {
        // The upper bound is exclusive, so every spawn point can be chosen. An empty list gives
        // index 0 and the lookup below throws.
        int randomLocationIndex = Random.Range(0, m_ParticlesSpawnLocations.Count);
        if (m_ParticleInUse != null)
        {
            // Reparenting with worldPositionStays false lets the local resets below place the
            // particle exactly on the spawn point.
            m_ParticleInUse.transform.SetParent(m_ParticlesSpawnLocations[randomLocationIndex], false);
            m_ParticleInUse.transform.localPosition = Vector3.zero;
            m_ParticleInUse.transform.localEulerAngles = Vector3.zero;
            m_ParticleInUse.transform.localScale = Vector3.one;

            //Reusable particle system coming from an already instantiated pool
            m_ParticleInUse.Play();
        }
        // Each fall schedules the next one, which repeats until OnDestroy stops the timer.
        m_Timer.Start(Random.Range(MIN_LEAVES_TIMER, MAX_LEAVES_TIMER));
    }
}
