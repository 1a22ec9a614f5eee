using UnityEngine;
using DG.Tweening;

/// <summary>
/// Provides Plant transform animation effect, so it looks like it is "growing."
/// </summary>
public class PlantTransformationAnimationComponent : BaseTransformationAnimationComponent
{

    #region VARIABLES
    protected const float DURATION = 2.0f;
    protected const float PARTICLE_FX_DURATION = 5.0f;
    protected const float STRETCH_MAX = 1.05f;
    protected const float STRETCH_MIN = 0.95f;
    #endregion

    #region INPUTS
    [SerializeField] protected Transform m_Visual = null;
    [SerializeField] protected ParticleSystem m_SparkleEffectsHollow = null;
    [SerializeField] protected ParticleSystem m_SparkleEffectsFull = null;
    #endregion

    protected Sequence m_Sequence = null;
    /// <summary>
    /// The timer has a fixed duration of DURATION and is started on every Play. CompleteSequence
    /// runs when it finishes.
    /// </summary>
    protected Timer m_CompleteTimer = new Timer(DURATION, false);

    #region UNITY FUNCTIONS
    protected void Start()
    {
        m_CompleteTimer.m_OnDone += CompleteSequence;
    }

    protected override void Update()
    {
        base.Update();
        m_CompleteTimer.Update();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_CompleteTimer.Stop();
        m_CompleteTimer.m_OnDone -= CompleteSequence;
        m_CompleteTimer = null;

        KillTween();
    }
    #endregion

    #region CORE FUNCTIONS
    /// <summary>
    /// Provides Plant transform animation effect, so it looks like it is "growing."
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Play does not call base.Play. Only the looping squash-stretch and the timer are set up
        // here.
        KillTween();
        m_Sequence = DOTween.Sequence();
        m_Sequence.Append(m_Visual.DOScale(new Vector3(STRETCH_MIN, STRETCH_MAX, 1), 0.5f));
        m_Sequence.Append(m_Visual.DOScale(new Vector3(STRETCH_MAX, STRETCH_MIN, 1), 0.5f));

        m_Sequence.SetEase(Ease.Linear);
        // Loops of -1 repeat the 0.5 s squash and 0.5 s stretch forever. The timer and
        // CompleteSequence end the loop.
        m_Sequence.SetLoops(-1);

        m_CompleteTimer.Start();
    }

    public override float GetSequenceLength()
    {
        return DURATION;
    }

    protected override void CompleteSequence()
    {
        // The looping wobble is killed before the 1 s settle back to unit scale, so the two cannot
        // fight over m_Visual.
        KillTween();

        // Make it smoothly return to its original state.
        m_Sequence = DOTween.Sequence();
        m_Sequence.Append(m_Visual.DOScale(Vector3.one, 1.0f));
        m_Sequence.SetEase(Ease.Linear);

        // The "growing" stops after a second, so play the particle effects now.
        PlayParticle();

        base.CompleteSequence();
    }

    protected void PlayParticle()
    {
        if(m_SparkleEffectsFull != null)
        {
            m_SparkleEffectsFull.Play();
        }

        if(m_SparkleEffectsHollow != null)
        {
            m_SparkleEffectsHollow.Play();
        }
    }
    
    protected void KillTween()
    {
        // Stop TAC immediately. If it does not call Kill(), the TAC will continue playing even after the object is destroyed.
        if (m_Sequence != null)
        {
            // Kill with complete set to false leaves the scale wherever it is, with no completion
            // callbacks.
            TweenExtensions.Kill(m_Sequence, false);
            m_Sequence = null;
        }
    }
    #endregion
}
