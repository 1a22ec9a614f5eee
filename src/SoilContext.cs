/*
 * Drives a soil's wet and dry look and its water puddle on top of the gardening state machine. All
 * soils share one static wet material, built from the dry material with a 0.6 grey tint and
 * reference-counted, so the last soil to clean up destroys it. SetWetSoilState flips a wet flag,
 * swaps every state renderer onto a per-instance transition material, and tweens its tint over 1
 * s. While that tween runs, further humidity changes are ignored. Wet soil also grows a puddle; a
 * 5 s timer started once it is fully grown fades and shrinks it, unless IsForceShowingWaterPuddle
 * keeps restarting the timer.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SoilContext : GardeningContext
{
    [Header("Soil Humidity / Watered State Related")]
    [SerializeField]
    protected Material                          m_SoilDryMaterial = null;
    [SerializeField]
    protected Transform                         m_WaterPuddleAnchorTransform = null;
    [SerializeField]
    protected Transform                         m_WaterPuddleRotationTransform = null;
    [SerializeField]
    protected Renderer                          m_WaterPuddleRenderer = null;

    /// <summary>
    /// Assigned in Initialize. SetWetSoilState and the plant checks dereference it without a null
    /// check, so Initialize must run first.
    /// </summary>
    protected SoilComponent                     m_SoilComponent;

    protected bool                              m_IsSoilWet = false;
    /// <summary>
    /// Set by PlaySoilHumidtySwitchTweener and cleared only in OnHumdityTransitionFinished. While
    /// it is true, SetWetSoilState cannot change m_IsSoilWet.
    /// </summary>
    protected bool                              m_IsSoilHumidtyChangeInProgress = false;

    /// <summary>
    /// Ticked from Update and started by OnWaterPuddleComplete. When it ends,
    /// OnWaterPuddleAutoHideTimerDone either hides the puddle or restarts the timer.
    /// </summary>
    protected Timer                             m_WaterPuddleAutoHideTimer = new Timer(WATER_PUDDLE_AUTO_HIDE_DURATION);

    protected static Material                   s_SoilWetCacheMaterial;
    /// <summary>
    /// Counts the initialised soils using s_SoilWetCacheMaterial. DestroyCacheMaterials destroys
    /// the material when the count drops to zero or below.
    /// </summary>
    private static int                          s_SoilWetCacheMaterialUserCount = 0;
    /// <summary>
    /// Makes each instance count at most once, even if Initialize or Cleanup runs more than once.
    /// </summary>
    private bool                                m_IsUsingSoilWetCacheMaterial = false;

    /// <summary>
    /// Created lazily on the first humidity change. Every soil renderer uses it only while the tint
    /// tween runs.
    /// </summary>
    protected Material                          m_SoilHumidtyTransitionCacheMaterial;

    protected Sequence                          m_SoilHumidtyTransitionTweenerSequence;
    protected Sequence                          m_WaterPuddleAnimationSequence;

    /// <summary>
    /// Holds the renderer's original material, which is restored after each fade. Only the copy in
    /// m_WaterPuddleFadeMaterial has its color changed.
    /// </summary>
    protected Material                          m_WaterPuddleInitialSharedMaterial = null;
    protected Material                          m_WaterPuddleFadeMaterial;

    protected bool                              m_IsWaterPuddleShown = false;
    /// <summary>
    /// Set and cleared by the watering can while it hovers over this soil. While it is true, the
    /// puddle never auto-hides.
    /// </summary>
    protected bool                              m_IsForceShowingWaterPuddle = false;
    
    // ************************************************* Const value *************************************************
    private const float                         MIN_WAIT_TIME = 0.1F;
    /// <summary>
    /// Wet soil is tinted RGB 0.6, darker than the dry tint of 1, 1, 1.
    /// </summary>
    private const float                         WET_SOIL_SHADER_COLOUR_VALUE = 0.6f;
    private const float                         SOIL_HUMIDTY_TRANSITION_TIME = 1.0f;

    private const string                        WATER_PUDDLE_COLOR_PROPERTY_NAME = "_Color";
    private const float                         WATER_PUDDLE_FADE_SEQUENCE_DURATION = 2.5f;
    private const float                         WATER_PUDDLE_ANIMATION_DURATION = 1.0f;
    private const float                         WATER_PUDDLE_AUTO_HIDE_DURATION = 5.0f;
    
    private static readonly Color               WATER_PUDDLE_TRANSPARENT_COLOR = new Color(1, 1, 1, 0);
    private static readonly Vector3             INITIAL_WATER_PUDDLE_SCALE = Vector3.zero;
    private static readonly Vector3             FINAL_WATER_PUDDLE_SCALE = Vector3.one;

    public SoilComponent SoilComponent
    {
        get { return m_SoilComponent; }
    }

    public bool IsSoilWet
    {
        get { return m_IsSoilWet; }
    }

    public bool IsSoilHumidtyChangeInProgress
    {
        get { return m_IsSoilHumidtyChangeInProgress; }
    }

    public bool IsForceShowingWaterPuddle
    {
        get { return m_IsForceShowingWaterPuddle; }
        set { m_IsForceShowingWaterPuddle = value; }
    }

    /// <summary>
    /// The auto-hide timer advances only through this per-frame call.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        m_WaterPuddleAutoHideTimer.Update();
    }

    /// <summary>
    /// A null or empty initialSoilState leaves m_InitialState as it already was. base.Initialize
    /// runs last, after the materials and the puddle are prepared.
    /// </summary>
    public virtual void Initialize(SoilComponent soilComponent, string initialSoilState)
    {
        m_SoilComponent = soilComponent;

        if (!string.IsNullOrEmpty(initialSoilState))
        {
            m_InitialState = GetStateByID(initialSoilState);
        }

        // The last initialised soil's Cleanup destroys and nulls this shared material, so the next Initialize
        // rebuilds it.
        if (!m_IsUsingSoilWetCacheMaterial)
        {
            m_IsUsingSoilWetCacheMaterial = true;
            s_SoilWetCacheMaterialUserCount++;
        }

        // The first soil to initialise, or the first after the last cleanup, clones the dry
        // material, so the wet copy keeps every dry setting except the tint.
        if (s_SoilWetCacheMaterial == null)
        {
            s_SoilWetCacheMaterial = new Material(m_SoilDryMaterial);

            Color tintValue = new Color(WET_SOIL_SHADER_COLOUR_VALUE, WET_SOIL_SHADER_COLOUR_VALUE, WET_SOIL_SHADER_COLOUR_VALUE);
            s_SoilWetCacheMaterial.SetColor("_TintColor", tintValue);
        }

        // m_IsSoilWet starts false, so this normally puts every state renderer on the shared dry
        // material.
        SwitchSoilHumidtyMaterial();

        // Water puddle initialization
        if (m_WaterPuddleAnchorTransform != null)
        {
            m_WaterPuddleAnchorTransform.localScale = INITIAL_WATER_PUDDLE_SCALE;

            // Randomize the shape of the water puddle by randomizing the rotation of the WaterPuddleRotationTransform gameobject.
            // Make sure that the rotation is on the Y axis and the puddle renderer is not rotated on any other axes.
            Vector3 rotation = m_WaterPuddleRotationTransform.localEulerAngles;
            // Only the Y angle is randomised, so each soil's puddle is turned differently while
            // staying flat.
            rotation.y = Random.Range(0f, 360f);
            m_WaterPuddleRotationTransform.localEulerAngles = rotation;

            m_WaterPuddleInitialSharedMaterial = m_WaterPuddleRenderer.sharedMaterial;
            m_WaterPuddleFadeMaterial = new Material(m_WaterPuddleInitialSharedMaterial);
        }

        m_WaterPuddleAutoHideTimer.IsHandlingPauseManager = true;
        m_WaterPuddleAutoHideTimer.m_OnDone += OnWaterPuddleAutoHideTimerDone;

        base.Initialize();
    }

    public override void Cleanup()
    {
        // m_HasDoneCleanup keeps the materials and tweens from being torn down twice. The timer is
        // unsubscribed and stopped on every call.
        if(!m_HasDoneCleanup)
        {
            DestroyCacheMaterials();
            DestroyTweener();
        }

        if (m_WaterPuddleAutoHideTimer != null)
        {
            m_WaterPuddleAutoHideTimer.m_OnDone -= OnWaterPuddleAutoHideTimerDone;
            m_WaterPuddleAutoHideTimer.Stop();
        }

        base.Cleanup();
    }

    public override Hashtable Save()
    {
        Hashtable saveData = base.Save();
        return saveData;
    }

    public override void Load(Hashtable loadData)
    {
        base.Load(loadData);
    }

    /// <summary>
    /// Does nothing unless the current state is a SoilPlantState.
    /// </summary>
    public void OnPlantRemoved()
    {
        if (m_CurrentState is SoilPlantState)
        {
            (m_CurrentState as SoilPlantState).OnPlantRemoved();
        }
    }

    public void SetWetSoilState(bool isWet, bool notifyEvolutionService = true, bool showWaterPuddleVisual = true)
    {
        // A change is applied only when the value differs and no transition is running. For
        // example, a request for dry soil during a 1 s wetting tween is dropped, and the soil
        // stays wet.
        if(!m_IsSoilHumidtyChangeInProgress && m_IsSoilWet != isWet)
        {
            m_IsSoilWet = isWet;

            // Humidity related change
            PlaySoilHumidtySwitchTweener();

            // As the humidty change is not instant notify the evolution service after the change made.
            if (m_IsSoilWet && notifyEvolutionService)
            {
                m_SoilComponent.ApplyWateringCan();
            }
        }

        // Drying never hides a puddle here; only the auto-hide timer does. Without the wet flag,
        // or with showWaterPuddleVisual false, the puddle is left as it is.
        if(m_IsSoilWet && showWaterPuddleVisual)
        {
            if (!m_IsWaterPuddleShown)
            {
                ShowWaterPuddle();
            }
            else if(m_IsWaterPuddleShown && m_WaterPuddleAutoHideTimer.IsStarted)
            {
                //Used to reset the timer
                m_WaterPuddleAutoHideTimer.Restart();
            }
        }
    }
    
    public bool IsPlantCategoryAcceptable(GameEnums.ePlantCategory plantCategory)
    {
        return m_SoilComponent.IsPlantCategoryAcceptable(plantCategory);
    }

    public bool IsPlantAcceptable(GameEnums.ePlantType plantType)
    {
        // Plant types missing from the category map are rejected outright.
        if(GameConstants.Garden.PLANT_TYPE_TO_CATEGORY.ContainsKey(plantType))
        {
            GameEnums.ePlantCategory plantCategory = GameConstants.Garden.PLANT_TYPE_TO_CATEGORY[plantType];
            return IsPlantCategoryAcceptable(plantCategory);
        }

        return false;
    }

    public void OnPlantStateChanged()
    {
        OnStateChanged();
    }

    protected override void OnStateChanged()
    {
        base.OnStateChanged();

        // As soon as we plant a seed/plant on the soil we stop the looping hint
        if(m_SoilComponent != null)
        {
            // During the garden FTUX, a plant state keeps the hint running. Every other state
            // change stops it.
            if(GameServices.Instance.FTUXService.IsGardenFTUXEnabled() && m_CurrentState is SoilPlantState)
            {
                return;
            }

            GardenZoneController.StopHintOnInteractiveObject(m_SoilComponent.InteractiveObject);
        }
    }

    /// <summary>
    /// Every entry in m_States must be a SoilState; the cast is used unchecked. Each renderer's
    /// sharedMaterial is replaced, so no per-renderer material copies are made.
    /// </summary>
    protected void SwitchSoilHumidtyMaterial(bool isTrasitionMaterial = false)
    {
        for (int i = 0; i < m_States.Count; i++)
        {
            for (int j = 0; j < (m_States[i] as SoilState).SoilRenderers.Count; j++)
            {
                if(isTrasitionMaterial)
                {
                    (m_States[i] as SoilState).SoilRenderers[j].sharedMaterial = m_SoilHumidtyTransitionCacheMaterial;
                }
                else
                {
                    (m_States[i] as SoilState).SoilRenderers[j].sharedMaterial = m_IsSoilWet ? s_SoilWetCacheMaterial : m_SoilDryMaterial;
                }
            }
        }
    }

    protected void PlaySoilHumidtySwitchTweener()
    {
        m_IsSoilHumidtyChangeInProgress = true;

        if(m_SoilHumidtyTransitionCacheMaterial == null)
        {
            m_SoilHumidtyTransitionCacheMaterial = new Material(m_SoilDryMaterial);
        }

        // The start tint is the opposite of the target. Going wet starts at 1 and tweens to 0.6;
        // going dry starts at 0.6 and tweens to 1. This way the switch from the shared material to
        // the transition copy shows no jump.
        Color transitionTargetColor = m_IsSoilWet ? new Color(1f, 1f, 1f) : new Color(WET_SOIL_SHADER_COLOUR_VALUE, WET_SOIL_SHADER_COLOUR_VALUE, WET_SOIL_SHADER_COLOUR_VALUE);

        m_SoilHumidtyTransitionCacheMaterial.SetColor("_TintColor", transitionTargetColor);
        SwitchSoilHumidtyMaterial(true);

        // A new sequence is made each time. The in-progress flag keeps a second one from starting
        // before this one completes.
        m_SoilHumidtyTransitionTweenerSequence = DOTween.Sequence();

        Color targetColor = m_IsSoilWet ? new Color(WET_SOIL_SHADER_COLOUR_VALUE, WET_SOIL_SHADER_COLOUR_VALUE, WET_SOIL_SHADER_COLOUR_VALUE) : new Color(1f, 1f, 1f);

        m_SoilHumidtyTransitionTweenerSequence.Append(m_SoilHumidtyTransitionCacheMaterial.DOColor(targetColor, "_TintColor", SOIL_HUMIDTY_TRANSITION_TIME)).OnComplete(OnHumdityTransitionFinished);
    }

    /// <summary>
    /// Resets the puddle to zero scale and its original material, then grows it to full scale over
    /// 1 s. The 5 s hide countdown starts only after the grow completes.
    /// </summary>
    protected void ShowWaterPuddle()
    {
        if (m_WaterPuddleAnchorTransform != null)
        {
            m_IsWaterPuddleShown = true;

            ResetWaterPuddleToInitialState();

            // Animates the scale percentage of the puddle to visually make it appear
            m_WaterPuddleAnimationSequence = DOTween.Sequence();
            m_WaterPuddleAnimationSequence.Append(m_WaterPuddleAnchorTransform.DOScale(FINAL_WATER_PUDDLE_SCALE, WATER_PUDDLE_ANIMATION_DURATION));
            m_WaterPuddleAnimationSequence.OnComplete(OnWaterPuddleComplete);
        }
    }

    protected void OnWaterPuddleComplete()
    {
        m_WaterPuddleAutoHideTimer.Start();   
    }

    protected void HideWaterPuddle()
    {
        // Does nothing when the puddle is absent or already hidden, so a repeat timer callback is
        // harmless.
        if (m_WaterPuddleAnchorTransform != null && m_IsWaterPuddleShown)
        {
            m_IsWaterPuddleShown = false;
            m_WaterPuddleAnimationSequence.Destroy();

            m_WaterPuddleAnimationSequence = DOTween.Sequence();
            // Hide timeline: at 0 s the fade copy is put on at opaque white. At 0.1 s the alpha
            // fade of 1.25 s starts, while the scale shrinks to zero over 2.5 s until 2.6 s. After
            // a further 2.5 s, at 5.1 s, the puddle is reset.
            m_WaterPuddleAnimationSequence.AppendCallback(ChangeWaterMaterialToFade);
            //Need to wait for the material to be set correctly before the fade starts. This callback may be called before the material is set correctly, 
            //resulting in wrong visuals, therefore some time is needed for the water to be faded
            m_WaterPuddleAnimationSequence.AppendInterval(MIN_WAIT_TIME);
            m_WaterPuddleAnimationSequence.AppendCallback(FadePuddleRenderer);
            m_WaterPuddleAnimationSequence.Append(m_WaterPuddleAnchorTransform.DOScale(INITIAL_WATER_PUDDLE_SCALE, WATER_PUDDLE_FADE_SEQUENCE_DURATION));
            // waiting some time to resolve bug where only first waterpuddle is hiding properly and other hide only after refreshing or going back and forth to scenes
            m_WaterPuddleAnimationSequence.AppendInterval(WATER_PUDDLE_FADE_SEQUENCE_DURATION);
            m_WaterPuddleAnimationSequence.AppendCallback(ResetWaterPuddleToInitialState);
        }
    }

    protected void ChangeWaterMaterialToFade()
    {
        // Resets the copy to opaque white first, so each fade starts from full opacity.
        m_WaterPuddleFadeMaterial.SetColor(WATER_PUDDLE_COLOR_PROPERTY_NAME, Color.white);
        m_WaterPuddleRenderer.sharedMaterial = m_WaterPuddleFadeMaterial;
    }

    protected void ResetWaterPuddleToInitialState()
    {
        // This restores the fade color, the original material and zero scale, which leaves the
        // puddle ready for the next ShowWaterPuddle.
        m_WaterPuddleAnimationSequence.Destroy();
        m_WaterPuddleFadeMaterial.SetColor(WATER_PUDDLE_COLOR_PROPERTY_NAME, Color.white);
        m_WaterPuddleRenderer.sharedMaterial = m_WaterPuddleInitialSharedMaterial;
        m_WaterPuddleAnchorTransform.localScale = INITIAL_WATER_PUDDLE_SCALE;
    }

    protected void FadePuddleRenderer()
    {
        // 2.5 / 2 gives a 1.25 s alpha fade. It tweens whatever material is shared on the renderer
        // at that moment, which is the fade copy once ChangeWaterMaterialToFade has run.
        float transitionTime = WATER_PUDDLE_FADE_SEQUENCE_DURATION / 2;
        m_WaterPuddleRenderer.sharedMaterial.DOColor(WATER_PUDDLE_TRANSPARENT_COLOR, WATER_PUDDLE_COLOR_PROPERTY_NAME, transitionTime);
    }

    protected void OnHumdityTransitionFinished()
    {
        // Clearing the flag here lets SetWetSoilState accept the next change. The renderers then
        // go back from the transition copy to the shared wet or dry material.
        if(m_IsSoilHumidtyChangeInProgress)
        {
            m_IsSoilHumidtyChangeInProgress = false;
            // We use always the material prefab, for rendering there is no reason for having a unique material.
            SwitchSoilHumidtyMaterial(false);
        }
    }

    protected void OnWaterPuddleAutoHideTimerDone()
    {
        // While the puddle is force-shown, the timer restarts and checks again every 5 s for as
        // long as the flag stays set.
        if(m_IsForceShowingWaterPuddle)
        {
            m_WaterPuddleAutoHideTimer.Restart();
            return;
        }

        HideWaterPuddle();
    }

    private void DestroyCacheMaterials()
    {
        if (m_SoilHumidtyTransitionCacheMaterial != null)
        {
            Destroy(m_SoilHumidtyTransitionCacheMaterial);
            m_SoilHumidtyTransitionCacheMaterial = null;
        }

        // Destroys the static wet material shared by all soils once no initialised soil uses it.
        if (m_IsUsingSoilWetCacheMaterial)
        {
            m_IsUsingSoilWetCacheMaterial = false;
            s_SoilWetCacheMaterialUserCount--;
        }

        if (s_SoilWetCacheMaterialUserCount <= 0 && s_SoilWetCacheMaterial != null)
        {
            Destroy(s_SoilWetCacheMaterial);
            s_SoilWetCacheMaterial = null;
        }

        // The original puddle material is only dropped, not destroyed, because it was taken from
        // the renderer rather than created here.
        m_WaterPuddleInitialSharedMaterial = null;

        if(m_WaterPuddleFadeMaterial != null)
        {
            Destroy(m_WaterPuddleFadeMaterial);
            m_WaterPuddleFadeMaterial = null;
        }
    }

    private void DestroyTweener()
    {
        if (m_SoilHumidtyTransitionTweenerSequence != null)
        {
            // Kill(false) stops the tween without jumping to its end, so
            // OnHumdityTransitionFinished is not called.
            m_SoilHumidtyTransitionTweenerSequence.Kill(false);
            m_SoilHumidtyTransitionTweenerSequence = null;
        }

        m_WaterPuddleAnimationSequence.Destroy();
    }
}
