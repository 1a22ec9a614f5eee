/*
 * Flies a pooled butterfly particle effect along a fixed local path at random intervals.
 * Initialize copies the waypoint local positions into an array and starts a timer for 20 to 30
 * seconds. Update ticks that timer, and each time it expires the object starts a flight and
 * restarts the timer. A flight borrows particles from the VFX service, parents them to the moved
 * transform, and tweens that transform along the copied path; when the tween completes, the
 * particles go back to the pool. CleanUp, which also runs on destroy, releases the particles, the
 * tween and the timer subscription.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ButterflyVFX : MonoBehaviour
{
    /// <summary>
    /// Bounds in seconds for the random delay between flights; each restart draws a new value
    /// between 20 and 30.
    /// </summary>
    protected const float TIMER_RANDOM_MIN = 20f;
    protected const float TIMER_RANDOM_MAX = 30f;

    [SerializeField] protected float m_AnimationDuration = 10f;
    [SerializeField] protected Transform m_ToMove;
    [SerializeField] protected List<Transform> m_Waypoints;

    protected ParticleSystem m_ButterflyParticles;
    /// <summary>
    /// Holds copies of the waypoint positions, since Vector3 is a struct, so moving waypoint
    /// transforms after BakePath does not change the path.
    /// </summary>
    protected Vector3[] m_LocalPositions;
    protected Tweener m_PathTween;
    protected Timer m_ButterflyTimer = new Timer();

    #region UNITY_FUNCTIONS
    protected void Update()
    {
        this.m_ButterflyTimer.Update();
    }
    protected void OnDestroy()
    {
        this.CleanUp();
    }
    #endregion

    #region FUNCTIONS
    public void Initialize()
    {
        this.BakePath();

        this.m_ButterflyTimer.IsHandlingPauseManager = true;
        this.m_ButterflyTimer.m_OnDone += this.OnTimerDone;
        this.m_ButterflyTimer.Start(Random.Range(ButterflyVFX.TIMER_RANDOM_MIN, ButterflyVFX.TIMER_RANDOM_MAX));
    }
    public void CleanUp()
    {
        if (this.m_ButterflyParticles != null)
        {
            this.m_ButterflyParticles.Stop();
            // With no services instance the particles cannot be returned to the pool, so the
            // ParticleSystem component is destroyed directly.
            if (GameServices.IsInstanceNull)
            {
                Object.Destroy(this.m_ButterflyParticles);
            }
            else
            {
                GameServices.Instance.GameVFXService.ReturnVFX(this.m_ButterflyParticles);
            }
        }

        this.m_PathTween.Destroy();

        if (this.m_ButterflyTimer != null)
        {
            this.m_ButterflyTimer.Stop();
            // Pairs with the += in Initialize, so a later Initialize does not register a second
            // handler that would start two flights per expiry.
            this.m_ButterflyTimer.m_OnDone -= this.OnTimerDone;
        }
    }

    [ContextMenu("Move")]
    protected virtual void StartMovement()
    {
        // Particles are fetched lazily and kept until the flight ends, so a retriggered flight
        // reuses the held system; with no service and none held, nothing plays and no tween
        // starts.
        if (this.m_ButterflyParticles == null
            && !GameServices.IsInstanceNull)
        {
            this.m_ButterflyParticles = GameServices.Instance.GameVFXService.GetVFX("ButterflyParticleSystem", false);
        }
        if (this.m_ButterflyParticles != null)
        {
            this.m_ButterflyParticles.transform.SetParent(this.m_ToMove, false);
            this.m_ButterflyParticles.transform.localScale = Vector3.one;
            this.m_ButterflyParticles.Play();

            // Ends any running tween first, so two tweens never drive m_ToMove at once when a
            // flight is retriggered before the last one completes.
            this.m_PathTween.Destroy();
            
            // Linear ease gives constant speed over m_AnimationDuration seconds; SetLookAt turns
            // the transform along the path 0.02 ahead, treating +X as its forward axis.
            this.m_PathTween = this.m_ToMove.DOLocalPath(this.m_LocalPositions, this.m_AnimationDuration, PathType.CatmullRom, PathMode.Full3D)
                .SetEase(Ease.Linear).SetLookAt(0.02f, new Vector3(1, 0, 0)).OnComplete(this.OnMovementComplete);
        }
    }

    protected void OnMovementComplete()
    {
        this.m_PathTween.Destroy();

        // Unity's bool check is also false for destroyed objects; nulling the field makes the next
        // flight fetch a fresh system.
        if (this.m_ButterflyParticles)
        {
            this.m_ButterflyParticles.Stop();
            GameServices.Instance.GameVFXService.ReturnVFX(this.m_ButterflyParticles);
            this.m_ButterflyParticles = null;
        }

        if (this.m_ToMove)
        {
            this.m_ToMove.localPosition = Vector3.one;
        }
    }
    
    protected void OnTimerDone()
    {
        // Restarts after each flight starts, so the delay runs from flight start; if it is shorter
        // than the duration, the next flight restarts the tween mid-path.
        this.StartMovement();
        this.m_ButterflyTimer.Start(Random.Range(ButterflyVFX.TIMER_RANDOM_MIN, ButterflyVFX.TIMER_RANDOM_MAX));
    }

    protected void BakePath()
    {
        // Allocated once, sized from the waypoint count at the first bake.
        if (this.m_LocalPositions == null)
        {
            this.m_LocalPositions = new Vector3[this.m_Waypoints.Count];
        }

        for (int i = 0; i < this.m_Waypoints.Count; i++)
        {
            this.m_LocalPositions[i] = this.m_Waypoints[i].localPosition;
        }
    }
    #endregion
}
