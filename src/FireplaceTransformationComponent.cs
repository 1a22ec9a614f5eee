/*
 * Runs a fireplace that burns logs in stages up to MAX_LOGS, each stage mapped to a FireEffect
 * that sets the flame particle ranges and the bloom's scale and alpha. Dropping a valid log
 * destroys it, raises the stage and restarts a burn timer. Each timer expiry lowers the stage by
 * one until the fire goes out and the looping audio stops. Every stage change goes through
 * StateChanged, which swaps the flame settings at once and either snaps the bloom or fades it over
 * a transition timer. The bloom also pulses through a looping DOTween scale animation.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class FireplaceTransformationComponent : TransformationComponent
{
    #region Serialized
    [Header("Bloom")]
    [SerializeField]
    protected Transform m_BloomAnimAnchor;
    [SerializeField]
    protected Transform m_BloomScaleAnchor;
    [SerializeField]
    protected MeshRenderer m_BloomRenderer;

    [Header("Particles")]
    [SerializeField]
    protected ParticleSystem m_Flames;

    [Header("Fire Effects Parameters")]
    [SerializeField]
    protected List<FireEffect> m_FireEffects;
    #endregion

    #region Protected   
    /// <summary>
    /// Highest stage. m_CurrentState stays within 0..MAX_LOGS, and m_EffectByStage needs an entry
    /// for each of those values.
    /// </summary>
    protected const int MAX_LOGS = 3;
    /// <summary>
    /// Seconds each stage lasts before the fire drops one stage.
    /// </summary>
    protected const int LOG_BURN_TIME = 12;
    protected const float TWEEN_DURATION = 1f;
    protected const float TRANSITION_TIME = 1f;
    protected const float BLOOM_ANIMATION_TIME = 2.5f;
    protected int m_CurrentState = 0;

    protected Timer m_Timer = new Timer(LOG_BURN_TIME);
    protected Timer m_BloomTransitionTimer = new Timer(TRANSITION_TIME);
    protected Tween m_BloomAnimationTween;
    /// <summary>
    /// Keyed by FireLevelIndex; a duplicate index makes Initialize throw from Dictionary.Add.
    /// </summary>
    protected Dictionary<int, FireEffect> m_EffectByStage = new Dictionary<int, FireEffect>();
    /// <summary>
    /// m_CurrentFireEffect is what the bloom shows; m_NextFireEffect is the target being faded to,
    /// or null once a fade has finished.
    /// </summary>
    protected FireEffect m_CurrentFireEffect;
    protected FireEffect m_NextFireEffect;
    /// <summary>
    /// A per-instance copy, so tint changes stay on this fireplace; it is owned here and destroyed
    /// in OnDestroy.
    /// </summary>
    protected Material m_BloomMaterial;
    #endregion

    #region Private

    private Tweener m_Tweener;
    #endregion

    #region Public Functions
    /// <summary>
    /// Kills both tweens, detaches and stops the burn timer, and destroys the copied bloom
    /// material.
    /// </summary>
    override protected void OnDestroy()
    {
        base.OnDestroy();
        ClearTweens();

        m_Timer.m_OnDone -= OnTimerDone;
        m_Timer.Stop();
        m_Timer = null;

        if (m_BloomMaterial != null)
        {
            Destroy(m_BloomMaterial);
            m_BloomMaterial = null;
        }
    }

    protected void ClearTweens()
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }

        if (m_BloomAnimationTween != null)
        {
            m_BloomAnimationTween.Kill(false);
            m_BloomAnimationTween = null;
        }
    }

    /** Operations
     */
    protected override void Update()
    {
        base.Update();
        // Both timers advance only here; without this call neither the burn nor the bloom fade
        // progresses.
        m_Timer.Update();
        m_BloomTransitionTimer.Update();
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_BloomMaterial = new Material(m_BloomRenderer.material);
        m_BloomRenderer.material = m_BloomMaterial;
        for (int i = 0; i < m_FireEffects.Count; i++)
        {
            // Bake must run before any stage reads the effect's curves.
            m_FireEffects[i].Bake();
            m_EffectByStage.Add(m_FireEffects[i].FireLevelIndex, m_FireEffects[i]);
        }

        m_Timer.IsHandlingPauseManager = true;
        // Assigned rather than added, so it replaces any earlier handler.
        m_Timer.m_OnDone = OnTimerDone;

        m_BloomTransitionTimer.IsHandlingPauseManager = true;
        m_BloomTransitionTimer.m_OnUpdate = OnUpdateBloomTransition;
        m_BloomTransitionTimer.m_OnDone = OnBloomTransitionDone;
        // Applies stage 0 once, which snaps the bloom to the unlit effect and stops the flames.
        StateChanged();
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent,
        GameEnums.eActionType actionType, Transform outputAnchor)
    {
        TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType);
        if (transformationData != null)
        {
            // Only a recognised transformation adds a log.
            AddLog(otherTransformationComponent.InteractiveObject);
        }
    }
    #endregion
    #region Protected Functions
    protected void AddLog(InteractiveObject log)
    {
        PlayGenericTransformationEffect(log.transform);
        log.DidPlayerInitiateDestruction = true;
        log.StartDestruction(false);
        // At MAX_LOGS the log is still consumed and the timer restarted, so it only prolongs the
        // top stage. Example: three logs give stage 3, and a fourth keeps stage 3 for another 12
        // seconds.
        if (m_CurrentState < MAX_LOGS)
        {
            // Audio starts only when lighting from cold.
            if (m_CurrentState == 0)
            {
                AudioManager.AudioSourceData fireplaceAudioInfo = new AudioManager.AudioSourceData(false);
                fireplaceAudioInfo.m_MaxDistance = 15;
                AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_LR_Fireplace_START", "BDH_LR_Fireplace_LOOP", "BDH_LR_Fireplace_END", "FireplaceSFX", fireplaceAudioInfo);
            }
            m_CurrentState++;
            StateChanged();
        }
        m_Timer.Restart();
    }

    protected void OnTimerDone()
    {
        // Example: stage 2 drops to 1 after 12 s and to 0 after 24 s, where the timer stops and
        // the looping SFX ends.
        m_CurrentState--;
        StateChanged();
        if (m_CurrentState > 0)
        {
            m_Timer.Restart();
        }
        else
        {
            m_Timer.Stop();
            AudioManager.Instance.StopLooping3DSFX("FireplaceSFX", gameObject);
        }
    }

    #region FireBurning
    protected void StateChanged()
    {
        // A fade still in progress is cut short: its target becomes the current effect before the
        // new target is chosen.
        if (m_NextFireEffect != null)
        {
            m_CurrentFireEffect = m_NextFireEffect;
        }

        // Throws KeyNotFoundException if no FireEffect has this stage as its FireLevelIndex.
        m_NextFireEffect = m_EffectByStage[m_CurrentState];
        // Stages that share one FireEffect change nothing.
        if (m_NextFireEffect != m_CurrentFireEffect)
        {
            if (m_CurrentState != 0)
            {
                UpdateFlameParticles();
            }
            else
            {
                m_Flames.Stop();
            }

            // With no current effect the bloom jumps straight to the target; otherwise it fades
            // over TRANSITION_TIME.
            if (m_CurrentFireEffect == null)
            {
                SetBloomToNextFireEffect();
                m_CurrentFireEffect = m_NextFireEffect;
            }
            else
            {
                m_BloomTransitionTimer.Start();
            }
            UpdateBloom();
        }
    }

    protected void UpdateFlameParticles()
    {
        m_Flames.Play();
        ParticleSystem.MainModule flameParticleConfig = m_Flames.main;
        flameParticleConfig.startLifetime = m_NextFireEffect.LifeTimeCurve;
        flameParticleConfig.startSize = m_NextFireEffect.SizeCurve;
    }

    /// <summary>
    /// Starts an endless yoyo pulse of the anim anchor to scale 1.2 unless one is already playing.
    /// It is separate from the scale anchor that the fade sets.
    /// </summary>
    protected void UpdateBloom()
    {
        if (m_BloomAnimationTween == null || m_BloomAnimationTween.isPlaying == false)
        {
            m_BloomAnimationTween = m_BloomAnimAnchor.DOScale(1.2f, BLOOM_ANIMATION_TIME).SetLoops(-1, LoopType.Yoyo);
        }
    }

    protected void OnUpdateBloomTransition()
    {
        // Mathf.Lerp clamps the ratio, so values outside 0..1 hold at the end effects.
        SetBloomAlpha(m_BloomTransitionTimer.Ratio);
        SetBloomScale(m_BloomTransitionTimer.Ratio);
    }

    protected void OnBloomTransitionDone()
    {
        UpdateBloom();
        m_CurrentFireEffect = m_NextFireEffect;
        m_NextFireEffect = null;
    }

    protected void SetBloomAlpha(float ratio)
    {
        // Skipped when either end is missing, for example after OnBloomTransitionDone clears the
        // target.
        if (m_CurrentFireEffect != null && m_NextFireEffect != null)
        {
            float bloomAlpha = Mathf.Lerp(m_CurrentFireEffect.BloomAlpha, m_NextFireEffect.BloomAlpha, ratio);
            var color = m_BloomMaterial.GetColor("_TintColor");
            color.a = bloomAlpha;
            m_BloomMaterial.SetColor("_TintColor",color);
        }
    }

    protected void SetBloomScale(float ratio)
    {
        if (m_CurrentFireEffect != null && m_NextFireEffect != null)
        {
            float bloomScale = Mathf.Lerp(m_CurrentFireEffect.BloomScale, m_NextFireEffect.BloomScale, ratio);
            // Z stays 1; only X and Y follow the interpolated BloomScale.
            m_BloomScaleAnchor.localScale = new Vector3(bloomScale, bloomScale, 1);

        }
    }

    protected void SetBloomToNextFireEffect()
    {
        // Applies the target effect with no interpolation.
        m_BloomScaleAnchor.localScale = new Vector3(m_NextFireEffect.BloomScale, m_NextFireEffect.BloomScale, 1);

        var color = m_BloomMaterial.GetColor("_TintColor");
        color.a = m_NextFireEffect.BloomAlpha;

        m_BloomMaterial.SetColor("_TintColor", color);
    }

    #endregion

    #endregion

    #region Utility Class
    [System.Serializable]
    public class MinMaxValue
    {
        [SerializeField]
        protected float m_MinValue = 0;

        [SerializeField]
        protected float m_MaxValue = 1;

        public float MinValue { get { return m_MinValue; } }
        public float MaxValue { get { return m_MaxValue; } }
    }

    [System.Serializable]
    public class FireEffect
    {
        [SerializeField]
        protected string m_EffectStage = "Stage_0";

        /// <summary>
        /// Defaults to -1, which no stage value matches.
        /// </summary>
        [SerializeField]
        protected int m_FireLevelIndex = -1;

        [Header("Particles")]
        [SerializeField]
        protected MinMaxValue m_FlameLifeTime = null;
        [SerializeField]
        protected MinMaxValue m_FlameSize = null;

        [Header("Bloom")]
        [SerializeField]
        protected float m_BloomScale = 0;

        [SerializeField]
        [Range(0,1)]
        protected float m_BloomAlpha = 0;


        protected ParticleSystem.MinMaxCurve m_LifeTimeCurve;
        protected ParticleSystem.MinMaxCurve m_SizeCurve;

        public int FireLevelIndex { get { return m_FireLevelIndex; } }
        public ParticleSystem.MinMaxCurve LifeTimeCurve { get { return m_LifeTimeCurve; } }
        public ParticleSystem.MinMaxCurve SizeCurve { get { return m_SizeCurve; } }
        public float BloomScale { get { return m_BloomScale; } }
        public float BloomAlpha { get { return m_BloomAlpha; } }

        /// <summary>
        /// Turns the serialized min/max pairs into two-constant curves, which the particle system
        /// samples randomly between.
        /// </summary>
        public void Bake()
        {
            m_LifeTimeCurve = new ParticleSystem.MinMaxCurve(m_FlameLifeTime.MinValue, m_FlameLifeTime.MaxValue);
            m_SizeCurve = new ParticleSystem.MinMaxCurve(m_FlameSize.MinValue, m_FlameSize.MaxValue);
        }
    }

    #endregion
}
