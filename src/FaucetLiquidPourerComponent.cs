/*
 * Runs a faucet that pours colored liquid into whatever is stacked on it. A tap toggles pouring,
 * while a drag starts it on begin and stops it on end. Pour starts the liquid and splash particles
 * and a looping sound; Stop ends the sound at once but leaves the particles running until a
 * shutoff timer fires. While pouring, Update fills the liquid container found on the last stacked
 * child every frame, and Initialize wires the timer, puts the faucet in the stopped state and
 * spawns the optional arrow hint.
 */
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// A component that handles pouring a liquid from a faucet onto a LiquidContainer(Cup/Glass)
/// </summary>
public class FaucetLiquidPourerComponent : BaseTapComponent
{
    #region Constants
    /// <summary>
    /// Seconds the particles keep flowing after Stop before FaucetShutoff turns them off.
    /// </summary>
    private const float FAUCET_SHUTOFF_DELAY_TIME = 1.25f;
    #endregion

    #region Inspector Fields
    [Header("Faucet Properties")]
    [SerializeField]
    protected ParticleSystem m_LiquidParticles = null;

    [SerializeField]
    protected StackableComponent m_StackableComponent = null;

    [SerializeField]
    protected Color m_Color;

    [SerializeField]
    protected ParticleSystem m_FaucetWaterSplash = null;
    #endregion

    #region Private Members
    protected bool m_IsPourring = false;

    [SerializeField]
    [Header("Hint System")]
    protected BaseArrowHint m_HintPrefab = null;

    [SerializeField]
    protected Transform m_HintAnchor = null;

    private BaseArrowHint m_ArrowHint = null;

    /// <summary>
    /// Ticked by hand in Update; Pour stops it, so a quick stop followed by a pour keeps the
    /// particles running.
    /// </summary>
    private Timer m_ShutOffDelayTimer = new Timer(FAUCET_SHUTOFF_DELAY_TIME, false);
    #endregion

    #region Public Properties
    public Color Color
    {
        get
        {
            return m_Color;
        }
        set
        {
            m_Color = value;
        }
    }

    public bool IsPouring
    {
        get
        {
            return m_IsPourring;
        }
    }

    public BaseArrowHint ArrowHint
    {
        get
        {
            return m_ArrowHint;
        }
    }
    #endregion

    #region Public Methods
    #region MonoBehaviour Callbacks
    protected override void Update()
    {
        base.Update();

        if (m_ShutOffDelayTimer != null)
        {
            m_ShutOffDelayTimer.Update();
        }

        // Fill is called every frame while pouring; the amount per call is up to the container
        // component.
        if (m_IsPourring)
        {
            TryFill();
        }
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if (m_ShutOffDelayTimer != null)
        {
            // Unsubscribing and nulling keep the timer from calling FaucetShutoff after
            // destruction.
            m_ShutOffDelayTimer.m_OnDone -= FaucetShutoff;
            m_ShutOffDelayTimer = null;
        }

        StopLoopingFaucetSFX();
    }
    #endregion
    
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_ShutOffDelayTimer.m_OnDone += FaucetShutoff;
        // Putting the faucet in the stopped state also starts the shutoff timer, so particles that
        // were playing are turned off after the delay.
        Stop();

        if (m_HintPrefab != null)
        {
            // The hint is parented to the anchor and its local transform reset, so it sits exactly
            // at the anchor.
            m_ArrowHint = Instantiate<BaseArrowHint>(m_HintPrefab, m_HintAnchor);
            m_ArrowHint.transform.ResetLocalValues();
            m_ArrowHint.Init();
        }
    }
    
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        StopLoopingFaucetSFX();
    }

    public override void OnTapped()
    {
        // Toggles: the first tap pours and the next one stops; the base handling runs after the
        // state change.
        if (!m_IsPourring)
        {
            m_IsPourring = true;

            Pour();
        }
        else
        {
            m_IsPourring = false;

            Stop();
        }

        base.OnTapped();
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        
        // Guarded so that a drag on an already pouring faucet does not restart the sound.
        if (!m_IsPourring)
        {
            m_IsPourring = true;

            Pour();
        }
    }
    
    public override void OnDragEnd()
    {
        base.OnDragEnd();
        
        if (m_IsPourring)
        {
            m_IsPourring = false;

            Stop();
        }
    }
    
    public virtual void Pour()
    {
        if (m_ShutOffDelayTimer.IsStarted)
        {
            m_ShutOffDelayTimer.Stop();
        }

        m_IsPourring = true;

        m_LiquidParticles.Play();

        if (m_FaucetWaterSplash != null)
        {
            m_FaucetWaterSplash.Play();
        }

        // The sound plays only for objects listed in the SFX map; the first three entries of the
        // mapped array are used as clip names, so each entry needs at least three, and the max
        // distance is overridden to 15.
        if (GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX.ContainsKey(InteractiveObject.CachedFormattedName))
        {
            string[] interactiveObjSFXData = GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX[InteractiveObject.CachedFormattedName];
            AudioManager.AudioSourceData audioSourceData = new AudioManager.AudioSourceData(false, 1f, 1f, 1f, 100f, UnityEngine.AudioRolloffMode.Linear);
            audioSourceData.m_MaxDistance = 15f;
            // The sound is registered under the fixed name FaucetSFX with this game object, which
            // is how StopLoopingFaucetSFX finds it.
            AudioManager.Instance.TryPlay3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, interactiveObjSFXData[0],
                                                            interactiveObjSFXData[1], interactiveObjSFXData[2], "FaucetSFX", audioSourceData);
        }     
    }

    public virtual void Stop()
    {
        m_IsPourring = false;

        // Restart begins a fresh 1.25 s countdown even if one was already running.
        m_ShutOffDelayTimer.Restart();

        StopLoopingFaucetSFX();
    }

    protected virtual void TryFill()
    {
        LiquidContainerTransformationComponent liquidContainerTransformationComponent = GetLiquidContainerComponent();

        if (liquidContainerTransformationComponent != null)
        {
            liquidContainerTransformationComponent.Fill(m_Color, false);
        }
    }

    protected LiquidContainerTransformationComponent GetLiquidContainerComponent()
    {
        if (m_StackableComponent != null && m_StackableComponent.ChildStackableComponents.Count > 0)
        {
            // Uses the last child in the stack; returns null when nothing is stacked or when that
            // child lacks a liquid container component.
            StackableComponent childStackableComponent = m_StackableComponent.ChildStackableComponents[m_StackableComponent.ChildStackableComponents.Count - 1];

            if (childStackableComponent != null)
            {
                return childStackableComponent.InteractiveObject.GetInteractiveComponent<LiquidContainerTransformationComponent>();
            }
        }

        return null;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Called if faucet is stopped or LiquidPourerComponent is destroyed
    /// </summary>
    private void StopLoopingFaucetSFX()
    {
        // Checked first, so stopping a faucet with no sound playing, or during teardown when
        // AudioManager is gone, does nothing.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("FaucetSFX", gameObject))
        {
            AudioManager.Instance.StopLooping3DSFX("FaucetSFX", gameObject);
        }
    }

    /// <summary>
    /// called after faucet shutoff delay timer is stopped, shuts off faucet particles
    /// </summary>
    private void FaucetShutoff()
    {
        if (m_LiquidParticles != null)
        {
            m_LiquidParticles.Stop();
        }

        if (m_FaucetWaterSplash != null)
        {
            m_FaucetWaterSplash.Stop();
        }
    }
    #endregion
}
