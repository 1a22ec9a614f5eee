using DG.Tweening;

using UnityEngine;



/// <summary>

/// Defines extra transformation information to the processed state

/// </summary>

public class DishwasherContainerTransformationEndState : ContainerTransformationEndState

{

    // Editor - Serialized

    [SerializeField]

    protected Transform m_Door;

    /// <summary>
    /// The local Euler angles the door is rotated to when it opens.
    /// </summary>
    [SerializeField]

    protected Vector3 m_OpenRotation;

    [SerializeField]

    protected ParticleSystem m_SteamExitParticleSystem;



    // Members

    protected Sequence m_Sequence;



    /// <summary>

    /// Casted version of the context

    /// </summary>

    protected DishwasherContainerTransformationProcessorContext CurrentDishwasherTransformationContext

    {

        // Returns null if the context is not a dishwasher context.
        get

        {

            return this.m_CurrentContext as DishwasherContainerTransformationProcessorContext;

        }

    }



    /// <summary>

    /// Gets called when the State is stopped and the Context is being destroyed

    /// </summary>

    protected override void OnDestroy()

    {

        // Callback

        base.OnDestroy();



        // Kill our sequence

        this.KillTweens();

    }



    /// <summary>

    /// Gets called when the State can begin

    /// </summary>

    public override void OnBegin()

    {

        // Callbacks

        base.OnBegin();



        // Stop the particles

        this.CurrentDishwasherTransformationContext.StopWashingEffects();



        // Mark the context as completed

        this.CurrentDishwasherTransformationContext.IsCleaned = true;



        // Start the animation

        this.DoSteamReleaseAnimation();



        // Set progress bar to 0

        this.CurrentDishwasherTransformationContext.SetProgress(0.0f, 1.0f);

    }



    /// <summary>

    /// Gets called when the State can end

    /// </summary>

    public override void OnEnd()

    {

        // The particles and the tween are stopped here as well, in case the state ends before the
        // sequence has finished.
        base.OnEnd();



        // Cleanup

        this.StopParticles();

        this.KillTweens();

    }



    /// <summary>

    /// Opens the door and releases the steam

    /// </summary>

    protected void DoSteamReleaseAnimation()

    {

        // Kill the current sequence if already exist

        this.KillTweens();



        // Create a new sequence for the rotations

        this.m_Sequence = DOTween.Sequence();



        // Rotate the door up and wait

        this.m_Sequence.Append(this.m_Door.DOLocalRotate(this.m_OpenRotation, 0.25f).OnComplete(this.PlayParticles))



                       // Wait a second

                       .InsertCallback(1.0f, this.StopParticles)



                       // End this state

                       .OnComplete(this.TweenDone);



        // Play the sequence

        this.m_Sequence.Play();

    }



    /// <summary>

    /// Sets our internal boolean to true

    /// </summary>

    protected void TweenDone()

    {

        this.m_IsDone = true;

    }



    /// <summary>

    /// Kills the current Tweener or Sequence safely

    /// </summary>

    protected void KillTweens()

    {

        // Kill the current sequence

        if (this.m_Sequence != null)

        {

            // Kill(false) skips the completion callbacks, so a killed sequence never sets
            // m_IsDone.
            this.m_Sequence.Kill(false);

            this.m_Sequence = null;

        }

    }



    /// <summary>

    /// Play all the configured particles at the door exit

    /// </summary>

    protected void PlayParticles()

    {

        // Play the stem particles

        this.m_SteamExitParticleSystem.Play();

    }



    /// <summary>

    /// Stop all the configured particles at the door exit

    /// </summary>

    protected void StopParticles()

    {

        // Stop the steam particles

        this.m_SteamExitParticleSystem.Stop();

    }



    /// <summary>

    /// Common actions for the end state

    /// </summary>

    protected override void OnContainerTransformationEndStateBegin()

    {

        // Nothing to see here :)

    }

}
