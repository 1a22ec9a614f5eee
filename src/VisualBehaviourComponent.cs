/*
 * Controls how an interactive object's visual container looks and moves. Initialize records the
 * container's starting transform and its combined bounds. Drag, fit and reset calls then tween
 * scale, position and rotation relative to that starting state. Highlighting uses pooled outline
 * objects from the highlight provider, and renderer layers switch to follow the highlight state.
 * The outlines go back to the pool after a three-second timer or on teardown. Each renderer's
 * original shadow flags are stored once, so surfaces and stacks can turn casting off and drag
 * start can restore the originals. Update must run for the highlight-return and steam timers to
 * fire.
 */
using TelraTia.Extensions;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objects with a CharacterComponent, or ON_CHARACTER customization, follow separate drag and
/// highlight paths from inanimate objects. Only the inanimate path forwards highlight changes to
/// linked components.
/// </summary>
public class VisualBehaviourComponent : BaseInteractiveComponent
{
    #region Consts
    protected const float ON_DRAG_LOCAL_SCALE_ORIGINAL_MULTIPLIER = 1f;
    /// <summary>
    /// This is the default drag enlargement when m_CustomOnDragScaleMultiplier is not positive; a
    /// container at initial scale (1,1,1) grows to (1.15,1.15,1.15).
    /// </summary>
    protected const float ON_DRAG_LOCAL_SCALE_MULTIPLIER = 1.15f;
    /// <summary>
    /// This is the default tween length for drag and fit animations; ScaleVisualContainer
    /// substitutes it when passed exactly -1.
    /// </summary>
    protected const float ANIMATION_DURATION = 0.35f;
    /// <summary>
    /// This is the delay between hiding outlines and handing them back to the pool, so a quick
    /// re-highlight reuses the held outlines instead of fetching new ones.
    /// </summary>
    protected const float RETURN_HIGHLIGHT_WAIT_DURATION = 3f;
    /// <summary>
    /// This is how long the steam effect keeps playing once its timer is restarted, after which
    /// StopPlaySteamEffect runs.
    /// </summary>
    protected const float STEAM_EFFECT_PLAY_DURATION = 5f;
    protected const float DEFAULT_HIGHLIGHT_THICKNESS_RATIO = 1f;
    /// <summary>
    /// Holds a renderer's shadow flags as first seen. Casting is stored as a bool, so any mode
    /// other than On is recorded, and later restored, as Off.
    /// </summary>
    public struct ShadowProperties
    {
        public bool m_IsReceivingShadows;
        public bool m_IsCastingShadows;

        public ShadowProperties(bool isReceivingShadows, bool isCastingShadows)
        {
            m_IsReceivingShadows = isReceivingShadows;
            m_IsCastingShadows = isCastingShadows;
        }
    }
    #endregion

    #region ObjectComponets
    [SerializeField]
    [Header("Visual Behaviour Components - Components")]
    protected Transform m_VisualContainer = null;
    /// <summary>
    /// Cached so StartDestruction can destroy the container's GameObject.
    /// </summary>
    protected GameObject m_CachedVisualContainerGameObject = null;
    [SerializeField]
    protected BoxCollider m_InitialVisualBoundsCollider = default(BoxCollider);
    #endregion

    #region ParametersAndReferences
    /// <summary>
    /// The container's local transform is captured in Initialize. Drag-end, snap and fit code
    /// return the container to these values, and every scale multiplier is applied to the stored
    /// scale.
    /// </summary>
    protected Vector3 m_InitialVisualContainerLocalPosition = Vector3.zero;
    protected Vector3 m_InitialVisualContainerLocalEulerAngles = Vector3.zero;
    protected Vector3 m_InitialVisualContainerLocalScale = Vector3.zero;
    [SerializeField]
    [Header("Visual Behaviour Components - Parameters")]
    protected Vector3 m_HighlightScale = new Vector3(1.25f, 1.25f, 1.25f);
    [SerializeField]
    protected float m_CustomOnDragScaleMultiplier = -1f;
    /// <summary>
    /// These bounds are measured with the object at the origin, with no rotation and unit scale,
    /// then wrapped together with the object's transform.
    /// </summary>
    protected BoundsData m_InitialBoundsData = default(BoundsData);
    protected Transform m_InitialVisualContainerParentTransform = default(Transform);
    [SerializeField]
    protected List<Renderer> m_Renderers = new List<Renderer>();
    [SerializeField]
    protected List<MeshFilter> m_MeshFilters = new List<MeshFilter>();
    protected bool m_IsInHighlightLayer = default(bool);
    protected bool m_IsHighlighted = false;
    /// <summary>
    /// Only one sequence is active at a time. The public entry points kill the previous sequence
    /// before building a new one, so two tweens never drive the container at once.
    /// </summary>
    protected Sequence m_TweenSequence = null;
    #endregion

    #region ObjectReferencesAndParameters
    [SerializeField]
    [Header("Visual Behaviour Components - Grid Space Related")]
    protected bool m_CreateGridSpace = true;
    protected GridSpaceCollection m_VisualGridSpaceCollection = null;
    #endregion

    #region CustomBehaviours
    [SerializeField]
    [Header("Custom Behaviours")]
    protected bool m_HighlightOnDrag = true;
    [SerializeField]
    protected List<BaseInteractiveComponent> m_LinkedHighlights = new List<BaseInteractiveComponent>();
    /// <summary>
    /// These materials are made by SwitchTo3LightsShaders. This component keeps them and destroys
    /// them in OnDestroy.
    /// </summary>
    protected List<Material> m_CreatedMaterials = new List<Material>();
    [SerializeField]
    protected float m_CustomHighlightThicknessRatio = DEFAULT_HIGHLIGHT_THICKNESS_RATIO;
    #endregion

    #region LogicVariables
    /// <summary>
    /// True from TryPlaySteamEffect until StopPlaySteamEffect. While true, TryPlaySteamEffect does
    /// not fetch a second effect.
    /// </summary>
    protected bool m_IsPlayingSteamEffect = false;
    protected ParticleSystem m_SteamEffect = null;
    protected bool m_IsRenderersEnabled = true;
    /// <summary>
    /// Created in Initialize and null before that, which is why Update and teardown check it.
    /// </summary>
    protected Timer m_SteamEffectTimer = null;
    protected InteractiveObjectHighlight.eHighlightType m_HighlightType = InteractiveObjectHighlight.eHighlightType.DEFAULT;
    /// <summary>
    /// Set in Initialize when a CharacterComponent is present; it short-circuits
    /// IsCharacterRelatedObject.
    /// </summary>
    private bool m_HasCharacterComponent = false;
    protected Vector3 m_ChangeLayerTargetPosition = Vector3.zero;
    protected Vector3 m_ChangeLayerInitialPosition = Vector3.zero;
    #endregion
    #region LogicCollections
    protected List<InteractiveObjectHighlight> m_ObjectHighlights = new List<InteractiveObjectHighlight>();
    /// <summary>
    /// Keyed by renderer. Entries are added by InitializeShadowData and AddMeshRenderer and removed
    /// by RemoveMeshRenderer. A renderer missing here counts as originally casting in
    /// UpdateShadowsOnRenderer and is left untouched by RevertToShadowData.
    /// </summary>
    protected Dictionary<Renderer, ShadowProperties> m_ShadowDatas = new Dictionary<Renderer, ShadowProperties>();
    /// <summary>
    /// The timer is not started on creation. Hiding outlines restarts it and showing them stops it;
    /// when it finishes it calls ReturnObjectHighlights.
    /// </summary>
    protected Timer m_ReturnObjectHighlightsTimer = new Timer(RETURN_HIGHLIGHT_WAIT_DURATION, false);
    /// <summary>
    /// This optional hook picks the renderer layer for a highlight state. A negative result falls
    /// back to the built-in layer choice.
    /// </summary>
    protected System.Func<bool, int> m_GetLayerOnHighlightChanged = null;
    /// <summary>
    /// Stores the world-space offset of each stack anchor from the container, captured in
    /// Initialize.
    /// </summary>
    private List<Vector3> m_InitialStackAnchorOffsets = new List<Vector3>();
    #endregion

    #region Getters
    public List<MeshFilter> MeshFilters { get { return m_MeshFilters; } }
    public List<Renderer> Renderers { get { return m_Renderers; } }
    public Transform VisualContainer { get { return m_VisualContainer; } }
    public GridSpaceCollection VisualGridSpaceCollection { get { return m_VisualGridSpaceCollection; } }
    public BoundsData InitialBoundsData { get { return m_InitialBoundsData; } }
    public bool HighlightOnDrag { get { return m_HighlightOnDrag; } }
    /// <summary>
    /// Returns true when a CharacterComponent was found in Initialize, or when the
    /// CharacterCustomizationComponent's shape is ON_CHARACTER. The second lookup runs on every
    /// read while the first is false.
    /// </summary>
    public bool IsCharacterRelatedObject { get { if (m_HasCharacterComponent) { return true; } CharacterCustomizationComponent characterComponent = m_InteractiveObject.GetInteractiveComponent<CharacterCustomizationComponent>(); if (characterComponent != null && characterComponent.Shape == GameEnums.eVisualComponentShape.ON_CHARACTER) return true; return false; } }
    public InteractiveObjectHighlight.eHighlightType HighlightType { get { return m_HighlightType; } }
    public Vector3 InitialVisualContainerLocalScale { get { return m_InitialVisualContainerLocalScale; } }
    public Vector3 InitialVisualContainerLocalPosition { get { return m_InitialVisualContainerLocalPosition; } }
    public bool IsHighlightActivated { get { return m_IsHighlighted; } }
    public bool IsRenderersEnabled { get { return m_IsRenderersEnabled; } }
    #endregion

    #region Events
    /// <summary>
    /// Removing before adding keeps each handler in the delegate at most once, so subscribing twice
    /// does not add a second call. With several handlers, Invoke returns only the last handler's
    /// layer.
    /// </summary>
    public event System.Func<bool, int> GetLayerOnHighlightChanged
    {
        add
        {
            m_GetLayerOnHighlightChanged -= value;
            m_GetLayerOnHighlightChanged += value;
        }
        remove
        {
            m_GetLayerOnHighlightChanged -= value;
        }
    }
    #endregion
    
    #region UnityFunctions
    /// <summary>
    /// Timers advance only here, so their OnDone callbacks run from this component's Update. The
    /// steam timer is null until Initialize.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        m_ReturnObjectHighlightsTimer.Update();
        if (m_SteamEffectTimer != null)
        {
            m_SteamEffectTimer.Update();
        }
    }

    /// <summary>
    /// Teardown runs in this order: stop tweens, return held outlines to the pool before dropping
    /// the list, detach timer callbacks, clear shadow data, then destroy owned materials and the
    /// grid space.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        KillTweenSequence();

        if (m_ObjectHighlights != null)
        {
            ReturnObjectHighlights();
            m_ObjectHighlights.Clear();
            m_ObjectHighlights = null;
        }

        if (m_ReturnObjectHighlightsTimer != null)
        {
            m_ReturnObjectHighlightsTimer.Stop();
            m_ReturnObjectHighlightsTimer.m_OnDone = null;
        }

        if (m_SteamEffectTimer != null)
        {
            m_SteamEffectTimer.Stop();
            m_SteamEffectTimer.m_OnDone = null;
        }

        if (m_ShadowDatas != null)
        {
            m_ShadowDatas.Clear();
            m_ShadowDatas = null;
        }

        // Materials created at runtime are not freed along with the GameObject, so each one made
        // by SwitchTo3LightsShaders is destroyed here.
        for (int i = m_CreatedMaterials.Count - 1; i >= 0; i--)
        {
            if (m_CreatedMaterials[i] != null)
            {
                Destroy(m_CreatedMaterials[i]);
            }
        }

        m_CreatedMaterials.Clear();
        m_CreatedMaterials = null;

        m_GetLayerOnHighlightChanged = null;
        CleanUpGridSpaceCollection();
    }
    #endregion

    #region MainFunctions
    /// <summary>
    /// Captures the container's local transform before anything tweens it, then measures bounds.
    /// This runs after base.Initialize, and CacheInitialBounds reads m_InteractiveObject and its
    /// Attributes.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_CachedVisualContainerGameObject = m_VisualContainer.gameObject;
        m_InitialVisualContainerLocalPosition = m_VisualContainer.localPosition;
        m_InitialVisualContainerLocalEulerAngles = m_VisualContainer.localEulerAngles;
        m_InitialVisualContainerLocalScale = m_VisualContainer.localScale;
        m_InitialVisualContainerParentTransform = m_VisualContainer.parent;

        CacheInitialBounds();

        CharacterComponent characterComponent = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
        if(characterComponent != null)
        {
            m_HasCharacterComponent = true;
        }

        m_ReturnObjectHighlightsTimer.IsHandlingPauseManager = true;
        m_ReturnObjectHighlightsTimer.m_OnDone += new Timer.OnDone(ReturnObjectHighlights);

        // After a Restart, this timer calls StopPlaySteamEffect once STEAM_EFFECT_PLAY_DURATION
        // has elapsed.
        m_SteamEffectTimer = new Timer(STEAM_EFFECT_PLAY_DURATION, false);
        m_SteamEffectTimer.IsHandlingPauseManager = true;
        m_SteamEffectTimer.m_OnDone += new Timer.OnDone(StopPlaySteamEffect);

        // The shadow snapshot must be taken before any surface changes casting modes; otherwise
        // later restores would bring back the surface's setting instead of the authored one.
        InitializeShadowData();

        StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        if(stackableComponent != null)
        {
            if(stackableComponent.Anchors != null)
            {
                for (int i = 0; i < stackableComponent.Anchors.Count; i++)
                {
                    // Each offset is a world-space difference. For example, an anchor at (0,1.2,0)
                    // with the container at (0,0.2,0) stores (0,1,0).
                    m_InitialStackAnchorOffsets.Add(stackableComponent.Anchors[i].position - m_VisualContainer.position);
                }
            }
        }
    }
    /// <summary>
    /// Drops the layer hook and the grid space ahead of StartDestruction.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        m_GetLayerOnHighlightChanged = null;
        CleanUpGridSpaceCollection();
    }

    /// <summary>
    /// Hands held outlines back to the pool and destroys the container's GameObject. The steam
    /// timer is stopped and its callback cleared, so it no longer calls StopPlaySteamEffect.
    /// </summary>
    public override void StartDestruction(bool detachGameplayDependencies = false)
    {
        base.StartDestruction(detachGameplayDependencies);
        ReturnObjectHighlights();
        Destroy(m_CachedVisualContainerGameObject);

        if (m_SteamEffectTimer != null)
        {
            m_SteamEffectTimer.Stop();
            m_SteamEffectTimer.m_OnDone = null;
        }
    }

    /// <summary>
    /// Re-enables all renderers and stops any steam, so a reset object starts visible and without
    /// steam.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        ShowAllVisuals();
        StopPlaySteamEffect();
    }
    /// <summary>
    /// The current tween is killed first because the drag helpers assign m_TweenSequence without
    /// killing it. Objects with a CharacterComponent take the character path. Character-related
    /// objects without one (ON_CHARACTER customization) ignore drag start and only restore position
    /// and scale on drag end. All other objects take the inanimate path.
    /// </summary>
    public void SetOnDragVisuals(bool isOnDrag, bool snap)
    {
        KillTweenSequence();
        if (IsCharacterRelatedObject)
        {
            if(m_InteractiveObject.GetInteractiveComponent<CharacterComponent>() != null)
            {
                SetOnDragCharacters(isOnDrag, snap);
            }
            else if(!isOnDrag)
            {
                SetOnDragInanimateObjects(isOnDrag, snap);
            }
        }
        else
        {
            SetOnDragInanimateObjects(isOnDrag, snap);
        }
    }

    /// <summary>
    /// Re-measures the initial bounds and rebuilds the grid space, for example after the renderer
    /// list has changed.
    /// </summary>
    public void RecacheGridspace()
    {
        CacheInitialBounds();
    }

    /// <summary>
    /// Objects with a CharacterComponent go to the character handler and skip linked highlights.
    /// Customization objects shaped ON_CHARACTER without a CharacterComponent do nothing here.
    /// </summary>
    public virtual void SetHighLightMode(bool isHighLight, GameEnums.eVisualHighlightType highlightType = GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType highlightVisualType = InteractiveObjectHighlight.eHighlightType.DEFAULT)
    {
        if (IsCharacterRelatedObject)
        {
            if (m_InteractiveObject.GetInteractiveComponent<CharacterComponent>() != null)
            {
                SetHighLightModeOnCharacterObject(isHighLight);
            }
        }
        else
        {
            SetHighLightModeOnInanimateObject(isHighLight, highlightType, highlightVisualType);

            for (int i = 0; i < m_LinkedHighlights.Count; i++)
            {
                m_LinkedHighlights[i].SetCutomHighLight(isHighLight, highlightType);
            }
        }
    }

    /// <summary>
    /// The caller's lists become this component's own, so later changes the caller makes to them
    /// show here. When filters are present, held outlines are re-shown; when there are none, the
    /// highlight is switched off.
    /// </summary>
    public void SetVisual(List<MeshFilter> meshFilters, List<Renderer> renderers)
    {
        this.m_MeshFilters = meshFilters;
        this.m_Renderers = renderers;

        if (m_MeshFilters != null && m_MeshFilters.Count > 0)
        {
            RecalculateHighlight();
        }
        else
        {
            SetHighLightMode(false);
        }
    }

    /// <summary>
    /// Scales the container from its initial scale so the initially measured bounds fit
    /// targetBounds. minScaleThreshold is passed straight to
    /// BoundsHelper.GetScaleFactorToFitIntoBounds. The factor is returned so callers can reuse it.
    /// </summary>
    public float FitToBounds(Bounds targetBounds, bool moveToInitialPosition = false, float customDuration = -1f, float minScaleThreshold = 0.75f)
    {
        Bounds visualBounds = m_InitialBoundsData.GetBounds(false, false, false);
        float scaleFactor = BoundsHelper.GetScaleFactorToFitIntoBounds(targetBounds, visualBounds, minScaleThreshold);

        ScaleVisualContainer(scaleFactor, moveToInitialPosition, customDuration);

        return scaleFactor;
    }

    /// <summary>
    /// Uses the object's own initial bounds as the target, so the container is fitted against its
    /// starting size.
    /// </summary>
    public void FitToInitialBounds(bool moveToInitialPosition, float customDuration = -1f)
    {
        FitToBounds(m_InitialBoundsData.GetBounds(false, false, false), moveToInitialPosition, customDuration);
    }

    /// <summary>
    /// Scale is always relative to the initial scale, not the current one. For example, factor 0.5
    /// on an initial (2,2,2) targets (1,1,1) no matter what earlier fits did. Position is tweened
    /// in parallel only when requested and when it differs from the initial position.
    /// </summary>
    public void ScaleVisualContainer(float scaleFactor, bool moveToInitialPosition, float customDuration = -1f)
    {
        Vector3 finalScale = m_InitialVisualContainerLocalScale * scaleFactor;

        KillTweenSequence();

        if (customDuration == -1f)
        {
            customDuration = ANIMATION_DURATION;
        }
        m_TweenSequence = DOTween.Sequence();
        m_TweenSequence.Append(m_VisualContainer.DOScale(finalScale, customDuration));
        if (moveToInitialPosition && m_VisualContainer.localPosition != m_InitialVisualContainerLocalPosition)
        {
            m_TweenSequence.Join(m_VisualContainer.DOLocalMove(m_InitialVisualContainerLocalPosition, customDuration, false));
        }
    }
    #region EventManagement
    /// <summary>
    /// These four handlers forward to the highlight manager. They pick the INVALID style for
    /// rejected positions or interactions and DEFAULT for accepted ones; the surface argument is
    /// unused.
    /// </summary>
    public virtual void OnInvalidPosition(SurfaceComponent surface)
    {
        GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.INVALID, true);
    }

    public virtual void OnValidPosition(SurfaceComponent surface)
    {
        GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.DEFAULT, true);
    }

    public virtual void OnInvalidInteraction()
    {
        GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.INVALID, true);
    }

    public virtual void OnValidInteraction()
    {
        GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.DEFAULT, true);
    }

    /// <summary>
    /// If steam is playing and no countdown is running, this starts the countdown to stop it.
    /// Renderers then get their stored shadow flags back.
    /// </summary>
    public override void OnDragBegin()
    {
        base.OnDragBegin();
        if (m_IsPlayingSteamEffect)
        {
            if(!m_SteamEffectTimer.IsStarted)
            {
                m_SteamEffectTimer.Restart();
            }
        }
        RevertToShadowData();
    }

    /// <summary>
    /// Only objects with a CharacterComponent leave the highlight layer on drag end.
    /// </summary>
    public override void OnDragEnd()
    {
        base.OnDragEnd();

        if(IsCharacterRelatedObject && m_HasCharacterComponent)
        {
            SetCharacterHighLightLayerStatus(false);
        }
    }

    /// <summary>
    /// Fetches the steam effect from the VFX service, parents it to the container, and places it at
    /// the top centre of the initial bounds. The flag blocks a second fetch while one is playing.
    /// </summary>
    public void TryPlaySteamEffect()
    {
        if (!GameServices.IsInstanceNull && !m_IsPlayingSteamEffect)
        {
            m_IsPlayingSteamEffect = true;
            // Stops any pending countdown so an earlier one cannot end the new effect.
            m_SteamEffectTimer.Stop();
            m_SteamEffect = GameServices.Instance.GameVFXService.GetVFX("GenericHotSteamEffect", false);
            m_SteamEffect.transform.parent = m_VisualContainer.transform;
            m_SteamEffect.transform.localPosition = Vector3.zero;
            m_SteamEffect.transform.localEulerAngles = Vector3.zero;
            m_SteamEffect.transform.localScale = Vector3.one;
            // This is the top centre of the bounds: a centre of (0,1,0) with extents.y 0.5 gives
            // (0,1.5,0). Subtracting the container's world position turns it into an offset, so
            // with the container at (0,1,0) the result is (0,0.5,0).
            Vector3 cachedEffectPosition = m_InitialBoundsData.GetBounds(true, false, false).center + new Vector3(0f, m_InitialBoundsData.GetBounds(true, false, false).extents.y, 0f);
            m_SteamEffect.transform.localPosition = cachedEffectPosition - m_VisualContainer.transform.position;
            m_SteamEffect.Play();
        }
    }

    /// <summary>
    /// The countdown starts only while steam is playing and no countdown is running, so repeated
    /// calls do not push the stop time back.
    /// </summary>
    public void StopPlaySteamEffectAfterTimer()
    {
        if (m_SteamEffectTimer != null)
        {
            if (m_IsPlayingSteamEffect)
            {
                if (!m_SteamEffectTimer.IsStarted)
                {
                    m_SteamEffectTimer.Restart();
                }
            }
        }
    }

    /// <summary>
    /// Applies the surface's shadow setting to this object and, through the stack, to everything
    /// stacked with it.
    /// </summary>
    public override void MoveToSurface(SurfaceComponent surface)
    {
        base.MoveToSurface(surface);
        UpdateShadowsOnRenderer(surface.AreShadowsOnObjects);
    }

    /// <summary>
    /// Takes the shadow setting from the surface under the stack base. With no base, or a base not
    /// anchored to a surface, shadows are left as they are.
    /// </summary>
    public override void MovedToStackableAnchor(StackableComponent stackableComponent)
    {
        base.MovedToStackableAnchor(stackableComponent);
        if (stackableComponent != null)
        {
            StackableComponent stackBase = stackableComponent.GetStackBase(false);
            if (stackBase != null)
            {
                if (stackBase.InteractiveObject.SurfaceAnchor != null)
                {
                    UpdateShadowsOnRenderer(stackBase.InteractiveObject.SurfaceAnchor.AreShadowsOnObjects);
                }
            }
        }
    }

    /// <summary>
    /// Casting is On only when both the request and the renderer's stored original allow it, so a
    /// renderer stored as non-casting stays Off even when isCastingShadow is true. Stack members
    /// are called with the stack flag false, so the update does not recurse through the stack
    /// again.
    /// </summary>
    public void UpdateShadowsOnRenderer(bool isCastingShadow, bool updateAllObjectsInStack = true)
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                bool isRendererOriginalShadowCasting = true;
                if (m_ShadowDatas.ContainsKey(m_Renderers[i]))
                {
                    isRendererOriginalShadowCasting = m_ShadowDatas[m_Renderers[i]].m_IsCastingShadows;
                }
                m_Renderers[i].shadowCastingMode = isCastingShadow && isRendererOriginalShadowCasting ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }

        if (updateAllObjectsInStack)
        {
            StackableComponent stackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();
            if (stackableComponent != null)
            {
                StackableComponent otherBaseStackableComponent = stackableComponent.GetStackBase(true);
                List<StackableComponent> stackableComponents = otherBaseStackableComponent.GetAllItemsInStack(true);
                for (int i = 0; i < stackableComponents.Count; i++)
                {
                    VisualBehaviourComponent visualBehaviourComponent = stackableComponents[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
                    if (visualBehaviourComponent != null)
                    {
                        visualBehaviourComponent.UpdateShadowsOnRenderer(isCastingShadow, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every entry in m_Renderers must be non-null here. The flag records the state for
    /// IsRenderersEnabled.
    /// </summary>
    public void HideAllVisuals()
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            m_Renderers[i].enabled = false;
        }

        m_IsRenderersEnabled = false;
    }

    /// <summary>
    /// Same rule as HideAllVisuals: every entry in m_Renderers must be non-null here. The flag is
    /// set back to true for IsRenderersEnabled.
    /// </summary>
    public void ShowAllVisuals()
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            m_Renderers[i].enabled = true;
        }

        m_IsRenderersEnabled = true;
    }
    #endregion
    #endregion

    #region VisualModsAndOtherModifierFunctions
    /// <summary>
    /// Compares local position and euler angles using Vector3's approximate equality; scale is not
    /// checked.
    /// </summary>
    public bool IsVisualContainerInInitialState()
    {
        return m_VisualContainer.transform.localPosition == m_InitialVisualContainerLocalPosition && m_VisualContainer.transform.localEulerAngles == m_InitialVisualContainerLocalEulerAngles;
    }

    /// <summary>
    /// A renderer already in the list is ignored. A new one has its current shadow state recorded,
    /// and held outlines go back to the pool so the next highlight fetches fresh ones.
    /// </summary>
    public void AddMeshRenderer(MeshRenderer meshRenderer)
    {
        if (!m_Renderers.Contains(meshRenderer))
        {
            m_Renderers.Add(meshRenderer);
            if (!m_ShadowDatas.ContainsKey(meshRenderer))
            {
                m_ShadowDatas.Add(meshRenderer, new ShadowProperties(meshRenderer.receiveShadows, meshRenderer.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.On));
            }
            ReturnObjectHighlights();
        }
    }

    public void AddMeshRenderers(List<MeshRenderer> meshRenderers)
    {
        for (int i = 0; i < meshRenderers.Count; i++)
        {
            AddMeshRenderer(meshRenderers[i]);
        }
    }

    /// <summary>
    /// A filter already in the list is ignored. A new one causes held outlines to be returned,
    /// since outlines are built from the mesh filters.
    /// </summary>
    public void AddMeshFilter(MeshFilter meshFilter)
    {
        if (!m_MeshFilters.Contains(meshFilter))
        {
            m_MeshFilters.Add(meshFilter);
            ReturnObjectHighlights();
        }
    }

    public void AddMeshFilters(List<MeshFilter> meshFilters)
    {
        for (int i = 0; i < meshFilters.Count; i++)
        {
            AddMeshFilter(meshFilters[i]);
        }
    }

    /// <summary>
    /// Removing a renderer also forgets its stored shadow state and returns held outlines. A
    /// renderer that is not in the list changes nothing.
    /// </summary>
    public void RemoveMeshRenderer(MeshRenderer meshRenderer)
    {
        if (m_Renderers.Contains(meshRenderer))
        {
            m_Renderers.Remove(meshRenderer);
            if (m_ShadowDatas.ContainsKey(meshRenderer))
            {
                m_ShadowDatas.Remove(meshRenderer);
            }
            ReturnObjectHighlights();
        }
    }

    public void RemoveMeshRenderers(List<MeshRenderer> meshRenderers)
    {
        for (int i = meshRenderers.Count - 1; i >= 0; i--)
        {
            RemoveMeshRenderer(meshRenderers[i]);
        }
    }

    /// <summary>
    /// Walks backwards, so the component's own m_Renderers can be passed in while entries are
    /// removed from it.
    /// </summary>
    public void RemoveRenderers(List<Renderer> renderers)
    {
        for (int i = renderers.Count - 1; i >= 0; i--)
        {
            RemoveMeshRenderer(renderers[i] as MeshRenderer);
        }
    }

    public void RemoveMeshFilter(MeshFilter meshFilter)
    {
        if (m_MeshFilters.Contains(meshFilter))
        {
            m_MeshFilters.Remove(meshFilter);
            ReturnObjectHighlights();
        }
    }

    public void RemoveMeshFilters(List<MeshFilter> meshFilters)
    {
        for (int i = meshFilters.Count - 1; i >= 0; i--)
        {
            RemoveMeshFilter(meshFilters[i]);
        }
    }

    /// <summary>
    /// Passes the live lists to the removal helpers, which iterate backwards so removal during the
    /// walk does not skip entries.
    /// </summary>
    public void ClearAllMeshFiltersAndRenderers()
    {
        RemoveRenderers(m_Renderers);
        RemoveMeshFilters(m_MeshFilters);
    }

    public void SetLayer(int layer)
    {
        if (m_Renderers != null)
        {
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                if (m_Renderers[i] != null)
                {
                    m_Renderers[i].gameObject.layer = layer;
                }
            }
        }
    }

    /// <summary>
    /// Replaces each renderer's shader through the helper and keeps every material it creates
    /// exactly once, so OnDestroy can destroy them.
    /// </summary>
    public void SwitchTo3LightsShaders()
    {
        if (m_Renderers != null)
        {
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                List<Material> createdMats = InteractiveObjectHelper.SetRendererShader(m_Renderers[i], "Ralvovik/Custom3Lights/3LightsTray", false);
                for (int mat = 0; mat < createdMats.Count; mat++)
                {
                    if (!m_CreatedMaterials.Contains(createdMats[mat]))
                    {
                        m_CreatedMaterials.Add(createdMats[mat]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only renderers not yet stored are recorded, so calling this again keeps the first snapshot.
    /// </summary>
    protected void InitializeShadowData()
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                if (!m_ShadowDatas.ContainsKey(m_Renderers[i]))
                {
                    m_ShadowDatas.Add(m_Renderers[i], new ShadowProperties(m_Renderers[i].receiveShadows, m_Renderers[i].shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.On));
                }
            }
        }
    }

    /// <summary>
    /// Restores the stored flags, including receiveShadows, which UpdateShadowsOnRenderer leaves
    /// alone. Renderers with no stored entry keep their current settings.
    /// </summary>
    protected void RevertToShadowData()
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_ShadowDatas.ContainsKey(m_Renderers[i]))
            {
                m_Renderers[i].receiveShadows = m_ShadowDatas[m_Renderers[i]].m_IsReceivingShadows;
                m_Renderers[i].shadowCastingMode = m_ShadowDatas[m_Renderers[i]].m_IsCastingShadows ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }
    }

    /// <summary>
    /// Kill stops the sequence where it is, without jumping to its end values.
    /// </summary>
    protected void KillTweenSequence()
    {
        if (m_TweenSequence != null)
        {
            m_TweenSequence.Kill();
            m_TweenSequence = null;
        }
    }

    /// <summary>
    /// Acts only while outlines are held. For inanimate objects it hides them, then shows the same
    /// list again as MESH_OUTLINE in the default style, which also stops the return timer.
    /// </summary>
    protected void RecalculateHighlight()
    {
        if (m_ObjectHighlights != null && m_ObjectHighlights.Count > 0)
        {
            SetHighLightMode(false);
            SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE);
        }
    }

    /// <summary>
    /// Temporarily puts the object at the origin with zero rotation and unit lossy scale, so the
    /// bounds come out in the object's own frame; the original transform is restored at the end.
    /// Collider bounds take priority over renderer bounds, and with neither the bounds stay empty
    /// at the origin. For example, renderers spanning x -1..0 and 0..2 combine to centre 0.5 and
    /// size 3 on x.
    /// </summary>
    protected void CacheInitialBounds()
    {
        Vector3 cachedPosition = m_InteractiveObject.transform.position;
        Vector3 cachedRotation = m_InteractiveObject.transform.eulerAngles;
        Vector3 cachedScale = m_InteractiveObject.transform.lossyScale;

        m_InteractiveObject.transform.position = Vector3.zero;
        m_InteractiveObject.transform.eulerAngles = Vector3.zero;
        m_InteractiveObject.transform.SetLossyScale(Vector3.one);

        Bounds bounds = new Bounds() ;

        if (m_InitialVisualBoundsCollider != null)
        {
            bounds = new Bounds(m_InitialVisualBoundsCollider.bounds.center, m_InitialVisualBoundsCollider.bounds.size);
        }
        else if (m_Renderers.Count > 0)
        {
            bounds = new Bounds(m_Renderers[0].bounds.center, m_Renderers[0].bounds.size);

            if (m_Renderers.Count > 1)
            {
                for (int i = 1; i < m_Renderers.Count; i++)
                {
                    bounds.Encapsulate(m_Renderers[i].bounds);
                }
            }
        }
        m_InitialBoundsData = new BoundsData(bounds, this.InteractiveObject.transform);

        if (m_CreateGridSpace)
        {
            CleanUpGridSpaceCollection();
            // Wall-attachable objects get grid space on all axes; all other objects get it only on
            // X and Z.
            GameEnums.eGridSpaceAxisType gridSpaceAxisType = GameEnums.eGridSpaceAxisType.X_Z;
            if (m_InteractiveObject.Attributes.Contains(GameEnums.eAttributes.WALL_ATTACHABLE))
            {
                gridSpaceAxisType = GameEnums.eGridSpaceAxisType.ALL;
            }

            // The grid space is generated while the object is still at the neutral transform, so
            // it matches the measured bounds.
            m_VisualGridSpaceCollection = GridSpaceHelper.GenerateGridSpaceCollectionFromVisualBehaviourComponent(true, m_InteractiveObject, gridSpaceAxisType);
            m_VisualGridSpaceCollection.SetResetLockedStatus(true);
        }

        m_InteractiveObject.transform.position = cachedPosition;
        m_InteractiveObject.transform.eulerAngles = cachedRotation;
        m_InteractiveObject.transform.SetLossyScale(cachedScale);
    }

    /// <summary>
    /// Records the state, sets the renderer layer, then hides or shows pooled outlines. Switching
    /// off, or using MESH_NO_OUTLINE, hides the held outlines and starts the return timer.
    /// MESH_OUTLINE and HIGHLIGHT_HINT fetch outlines only when none are held, then stop the timer.
    /// Any other type changes only the layer.
    /// </summary>
    protected virtual void SetHighLightModeOnInanimateObject(bool isHighLight, GameEnums.eVisualHighlightType highlightType, InteractiveObjectHighlight.eHighlightType highlightVisualType = InteractiveObjectHighlight.eHighlightType.DEFAULT)
    {
        m_IsHighlighted = isHighLight;
        m_HighlightType = highlightVisualType;
        SetInanimateObjectHighlightLayerStatus(isHighLight, highlightType);

        if (!isHighLight || highlightType == GameEnums.eVisualHighlightType.MESH_NO_OUTLINE)
        {
            if (m_ObjectHighlights.Count > 0)
            {
                for (int i = 0; i < m_ObjectHighlights.Count; i++)
                {
                    m_ObjectHighlights[i].Hide();
                }
                m_ReturnObjectHighlightsTimer.Restart();
            }
        }
        else
        {
            if (highlightType == GameEnums.eVisualHighlightType.MESH_OUTLINE || highlightType == GameEnums.eVisualHighlightType.HIGHLIGHT_HINT)
            {

                if (m_ObjectHighlights == null || m_ObjectHighlights.Count <= 0)
                {
                    // One request per mesh-filter list; the provider's list replaces the empty
                    // one.
                    m_ObjectHighlights = GameServices.Instance.HighlightProviderService.GetHighlightWithMeshFilters(m_MeshFilters);
                }

               if (m_ObjectHighlights != null)
                {
                    for (int i = 0; i < m_ObjectHighlights.Count; i++)
                    {
                        // A null entry is logged instead of shown, so one missing outline does not
                        // stop the others from appearing.
                        if (m_ObjectHighlights[i] == null)
                        {
                            Debug.LogErrorFormat("[Visual Component Highlight Error] Object {0} has a cached null highlight.", m_InteractiveObject.CachedName);
                        }
                        else
                        {
                            m_ObjectHighlights[i].Show(highlightVisualType, m_CustomHighlightThicknessRatio, 2000, -1);
                        }
                    }
                }

                m_ReturnObjectHighlightsTimer.Stop();
            }
        }
    }

    /// <summary>
    /// A hook result of zero or more wins and skips the character update. Otherwise, switching off
    /// maps to DEFAULT_LAYER, and MESH_OUTLINE, MESH_NO_OUTLINE or HIGHLIGHT_HINT map to
    /// HIGHLIGHT_HINT_LAYER. A character seated on the anchor is updated as well.
    /// </summary>
    protected void SetInanimateObjectHighlightLayerStatus(bool isHighlight, GameEnums.eVisualHighlightType highlightType)
    {
        int layer = -1;
        m_IsInHighlightLayer = isHighlight;

        if (m_GetLayerOnHighlightChanged != null)
        {
            layer = m_GetLayerOnHighlightChanged.Invoke(m_IsInHighlightLayer);
        }

        if (layer < 0)
        {
            if (!isHighlight)
            {
                layer = GameConstants.LayerInfo.Layers.DEFAULT_LAYER;
            }
            else
            {
                if (highlightType == GameEnums.eVisualHighlightType.MESH_OUTLINE || highlightType == GameEnums.eVisualHighlightType.MESH_NO_OUTLINE)
                {
                    layer = GameConstants.LayerInfo.Layers.HIGHLIGHT_HINT_LAYER;
                }
                else if (highlightType == GameEnums.eVisualHighlightType.HIGHLIGHT_HINT)
                {
                    layer = GameConstants.LayerInfo.Layers.HIGHLIGHT_HINT_LAYER;
                }
            }

            TryUpdateCharactersLayer(isHighlight);
        }

        // Each non-null renderer's GameObject receives the chosen layer.
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                m_Renderers[i].gameObject.layer = layer;
            }
        }
    }

    /// <summary>
    /// Follows the animation anchor to its seated character, if there is one, and passes the
    /// highlight state on to that character.
    /// </summary>
    protected void TryUpdateCharactersLayer(bool isHighlight)
    {
        if (this.InteractiveObject != null)
        {
            CharacterAnimationAnchorComponent animationAnchorComponent = this.InteractiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
            if (animationAnchorComponent != null)
            {
                if (animationAnchorComponent.Character != null)
                {
                    CharacterComponent characterComponent = animationAnchorComponent.Character.GetInteractiveComponent<CharacterComponent>();
                    if (characterComponent != null)
                    {
                        characterComponent.TrySetHighlightMode(isHighlight);
                    }
                }
            }
        }
    }

    protected void SetHighLightModeOnCharacterObject(bool isHighLight)
    {

    }

    /// <summary>
    /// Records the layer state and forwards it to this object's own CharacterComponent.
    /// </summary>
    protected void SetCharacterHighLightLayerStatus(bool isHighLight)
    {
        m_IsInHighlightLayer = isHighLight;
        CharacterComponent characterComponent = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
        if (IsCharacterRelatedObject && characterComponent != null)
        {
            characterComponent.TrySetHighlightMode(isHighLight);
        }
    }

    /// <summary>
    /// Drag start scales up from the initial scale, instantly when snapping or over
    /// ANIMATION_DURATION otherwise. Drag end restores position and scale, and rotation is never
    /// touched on this path. For example, an initial (1,1,1) with a custom multiplier of 1.3 gives
    /// (1.3,1.3,1.3); with 0 or -1 it gives 1.15.
    /// </summary>
    protected void SetOnDragInanimateObjects(bool isOnDrag, bool snap)
    {
        if (isOnDrag)
        {
            float multiplier = (m_CustomOnDragScaleMultiplier > 0f) ? m_CustomOnDragScaleMultiplier : ON_DRAG_LOCAL_SCALE_MULTIPLIER;
            if (snap)
            {
                m_VisualContainer.localScale = m_InitialVisualContainerLocalScale * multiplier;
            }
            else
            {
                m_TweenSequence = DOTween.Sequence();
                m_TweenSequence.Append(m_VisualContainer.DOScale(m_InitialVisualContainerLocalScale * multiplier, ANIMATION_DURATION));
            }
        }
        else
        {
            if (snap)
            {
                m_VisualContainer.localPosition = m_InitialVisualContainerLocalPosition;
                m_VisualContainer.localScale = m_InitialVisualContainerLocalScale;
            }
            else
            {
                m_TweenSequence = DOTween.Sequence();
                m_TweenSequence.Append(m_VisualContainer.DOLocalMove(m_InitialVisualContainerLocalPosition, ANIMATION_DURATION, false));
                m_TweenSequence.Join(m_VisualContainer.DOScale(m_InitialVisualContainerLocalScale, ANIMATION_DURATION));
            }
        }
    }

    /// <summary>
    /// Drag start only tweens rotation to zero and leaves scale alone. Drag end restores position,
    /// scale and rotation together, by snapping or by parallel tweens. RotateMode.Fast takes the
    /// shortest rotation.
    /// </summary>
    protected void SetOnDragCharacters(bool isOnDrag, bool snap)
    {
        if (isOnDrag)
        {
            m_TweenSequence = DOTween.Sequence();
            m_TweenSequence.Append(m_VisualContainer.DOLocalRotate(Vector3.zero, ANIMATION_DURATION, RotateMode.Fast));
        }
        else
        {
            if (snap)
            {
                m_VisualContainer.localPosition = m_InitialVisualContainerLocalPosition;
                m_VisualContainer.localEulerAngles = m_InitialVisualContainerLocalEulerAngles;
                m_VisualContainer.localScale = m_InitialVisualContainerLocalScale;
            }
            else
            {
                m_TweenSequence = DOTween.Sequence();
                m_TweenSequence.Append(m_VisualContainer.DOLocalMove(m_InitialVisualContainerLocalPosition, ANIMATION_DURATION, false));
                m_TweenSequence.Join(m_VisualContainer.DOScale(m_InitialVisualContainerLocalScale, ANIMATION_DURATION));
                m_TweenSequence.Join(m_VisualContainer.DOLocalRotate(m_InitialVisualContainerLocalEulerAngles, ANIMATION_DURATION, RotateMode.Fast));
            }
        }
    }

    /// <summary>
    /// Clears the highlighted flag even when services are gone; in that case the list is kept as it
    /// is. Otherwise each held outline goes back to the provider before the list is cleared, so a
    /// later show fetches fresh ones.
    /// </summary>
    protected void ReturnObjectHighlights()
    {
        m_IsHighlighted = false;
        if (GameServices.IsInstanceNull)
        {
            return;
        }
        if (m_ObjectHighlights != null)
        {
            for (int i = 0; i < m_ObjectHighlights.Count; i++)
            {
                InteractiveObjectHighlight objectHighlight = m_ObjectHighlights[i];
                if (objectHighlight != null)
                {
                    GameServices.Instance.HighlightProviderService.Return(objectHighlight);
                }
            }
            m_ObjectHighlights.Clear();
        }
    }

    /// <summary>
    /// Stops emission on the effect and its children; particles already alive finish on their own.
    /// The effect stays parented to the container.
    /// </summary>
    protected void StopPlaySteamEffect()
    {
        m_IsPlayingSteamEffect = false;
        if (m_SteamEffect != null)
        {
            m_SteamEffect.Stop(true);
        }
    }

    /// <summary>
    /// The reference is nulled after CleanUp, so repeated calls from StartPreDestruction, OnDestroy
    /// or a re-cache do nothing.
    /// </summary>
    protected void CleanUpGridSpaceCollection()
    {
        if (m_VisualGridSpaceCollection != null)
        {
            m_VisualGridSpaceCollection.CleanUp();
            m_VisualGridSpaceCollection = null;
        }
    }
    #endregion

    #region InitializationCheck
    /// <summary>
    /// Logs setup problems without throwing: a missing container, repeated renderers or filters,
    /// and filters that are null or have no mesh.
    /// </summary>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        if (m_VisualContainer == null)
        {
            Debug.LogErrorFormat(this.gameObject, "[Visual Behaviour Component Error] The component {0} of {1} have some null / empty links, check the serialize fields.", this.name, GetDebugParentName());
        }

        // Each visit removes one occurrence from a copy of the list, and any item still present
        // has a duplicate. With [A,B,A], visiting the first A removes one A, finds the other and
        // logs once; later visits find nothing.
        List<Renderer> duplicatedRenderer = new List<Renderer>();
        duplicatedRenderer.AddRange(m_Renderers);

        for (int i = 0; i < m_Renderers.Count; i++)
        {
            Renderer renderer = m_Renderers[i];
            duplicatedRenderer.Remove(renderer);
            if (duplicatedRenderer.Contains(renderer))
            {
                Debug.LogErrorFormat(this.gameObject, "[Visual Component Error] The object {0} have duplicated renderers.", m_InteractiveObject.CachedName);
            }
        }

        List<MeshFilter> duplicatedFilters = new List<MeshFilter>();
        duplicatedFilters.AddRange(m_MeshFilters);

        for (int i = 0; i < m_MeshFilters.Count; i++)
        {
            MeshFilter meshFilter = m_MeshFilters[i];
            duplicatedFilters.Remove(meshFilter);
            if (duplicatedFilters.Contains(meshFilter))
            {
                Debug.LogErrorFormat(this.gameObject, "[Visual Component Error] The object {0} have duplicated mesh filters.", m_InteractiveObject.CachedName);
            }
        }

        for (int i = 0; i < m_MeshFilters.Count; i++)
        {
            if (m_MeshFilters[i] == null)
            {
                Debug.LogErrorFormat(this.gameObject, "[Visual Component Error] Mesh filter of index {0} of object {1} is null.", i, m_InteractiveObject.CachedName);
            }
            else if (m_MeshFilters[i].sharedMesh == null)
            {
                Debug.LogErrorFormat(this.gameObject, "[Visual Component Error] Mesh filter {0} does not have a mesh.", m_MeshFilters[i].name);
            }
        }
    }
    #endregion
}
