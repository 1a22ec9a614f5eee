/*
 * Adds particle feedback to a container processor context: steam and washing particles that
 * callers start and stop, and sparkle particles that play the next time the door starts opening
 * after IsCleaned was set. Init subscribes to the tap-open component's open-start event and stops
 * every effect, and OnDestroy unsubscribes. Cancelling is limited to the BEGIN, PROCESS and END
 * states, and after the base close-if-full step the slide component is tapped when the door is
 * shut while the slide is still open.
 */
using UnityEngine;

public class DishwasherContainerTransformationProcessorContext : ContainerTransformationProcessorContext
{
    [SerializeField]
    protected ParticleSystem m_SteamParticles;

    [SerializeField]
    protected ParticleSystem m_WashingParticles;

    [SerializeField]
    protected ParticleSystem m_SparkleParticlesFull;

    [SerializeField]
    protected ParticleSystem m_SparkleParticlesHollow;

    [SerializeField]
    protected TapSlideOpenComponent m_SlideOpenComponent;

    /// <summary>
    /// One-shot flag, consumed and cleared by the first open start that follows, so the sparkle
    /// plays once per clean.
    /// </summary>
    protected bool m_IsCleaned;
    public bool IsCleaned
    {
        get { return m_IsCleaned; }
        set { m_IsCleaned = value; }
    }

    protected override void OnDestroy()
    {
        m_TapOpenComponent.m_OnOpenStarted -= TryPlaySparkleEffect;
        base.OnDestroy();
    }

    public override void Init()
    {
        base.Init();
        m_TapOpenComponent.m_OnOpenStarted += TryPlaySparkleEffect;
        StopAllEffects();
    }

    public void StartWashingEffects()
    {
        m_SteamParticles.Play();
        m_WashingParticles.Play();
    }
    public void StopWashingEffects()
    {
        m_SteamParticles.Stop();
        m_WashingParticles.Stop();
    }

    public void StartSparkleEffects()
    {
        m_SparkleParticlesFull.Play();
        m_SparkleParticlesHollow.Play();
    }

    protected void StopAllEffects()
    {
        m_SteamParticles.Stop();
        m_WashingParticles.Stop();
        m_SparkleParticlesFull.Stop();
        m_SparkleParticlesHollow.Stop();
    }

    protected void TryPlaySparkleEffect()
    {
        if(m_IsCleaned)
        {
            StartSparkleEffects();
            m_IsCleaned = false;
        }
    }

    protected override void TryCancelProcess()
    {
        // Progress is reset on every call, even when the current state is not one that can be
        // cancelled.
        SetProgress(0.0f, 0.5f);
        if (m_CurrentState != null)
        {
            if (m_CurrentState.StateId == eProcessorStateID.BEGIN ||
                m_CurrentState.StateId == eProcessorStateID.PROCESS ||
                m_CurrentState.StateId == eProcessorStateID.END)
            {
                SetCurrentState(eProcessorStateID.CANCEL);
            }
        }
    }

    protected override void CloseIfFull(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
    {
        base.CloseIfFull(attachedTransform, attachedInteractiveObject);

        // The slide is tapped so it is not left open or opening while the door is closed or
        // closing.
        if (m_TapOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSED ||
            m_TapOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSING)
        {
            if (m_SlideOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENED ||
                m_SlideOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENING)
            {
                m_SlideOpenComponent.OnTapped();
            }
        }
    }
}
