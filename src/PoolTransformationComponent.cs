/*
 * Recolours the roof terrace pool when a bath bomb is processed on it. It plays splash and foam
 * particles, tinting the splash with the water's current colour and the foam with the bomb's
 * colour, then tweens the water tint toward the bomb colour over five seconds. Initialize finds
 * the water renderer through the house service and applies m_SavedWaterColor, which Load
 * overwrites when the save holds a colour; Save reads the live tint back. Restocking resets the
 * water to cyan. The particle materials are cloned per instance and destroyed in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// This class manages all the effects that's happens on the pool when bomb is placed on it.
/// </summary>
public class PoolTransformationComponent : TransformationComponent
{
    /// <summary>
    /// Fallback tint used when no saved colour has been loaded, and whenever restocking resets the
    /// pool.
    /// </summary>
    private static readonly Color DEFAULT_WATER_COLOR = Color.cyan;

    /// <summary>
    /// Shader colour property that is read and written on the water material and on the cloned
    /// particle materials.
    /// </summary>
    private const string COLOR_PROPERTY = "_TintColor";
    /// <summary>
    /// Seconds the water takes to blend to a new bomb colour.
    /// </summary>
    private const float LERPING_DURATION = 5f;
    private const string SAVE_WATER_COLOR_KEY = "ColorWaterName";

    [SerializeField]
    [Header("Splash")]
    protected Transform m_BathBombSplashTransform;

    [SerializeField]
    protected Renderer m_BathSplashCenterBurstRenderer;

    [SerializeField]
    protected Renderer m_BathSplashSideBurstRenderer;

    [SerializeField]
    protected Renderer m_BathEffervescentFoamRenderer;

    [SerializeField]
    protected ParticleSystem m_BombCenterSplash;

    [SerializeField]
    protected ParticleSystem m_BombSideSplash;

    [SerializeField]
    protected ParticleSystem m_EffervescentFoam;

    private WaterHandler m_WaterHandler = null;
    private Renderer m_WaterMeshRenderer = null;
    /// <summary>
    /// Per-instance copies created in Initialize; this component owns them and destroys them in
    /// OnDestroy.
    /// </summary>
    private Material m_SplashSideSharedMaterial;
    private Material m_SplashCenterSharedMaterial;
    private Material m_EffervescentFoamSharedMaterial;
    /// <summary>
    /// Tint of the water's shared material, read in Initialize before the saved colour is applied.
    /// </summary>
    private Color m_OrignalWaterColor;

    /// <summary>
    /// Starts as cyan, is replaced by Load when the save has the key, and is refreshed by Save from
    /// the live material.
    /// </summary>
    private Color m_SavedWaterColor = DEFAULT_WATER_COLOR;
    /// <summary>
    /// Target colour of the latest blend, used to tint the next splash.
    /// </summary>
    private Color m_CurrentWaterColor;
    /// <summary>
    /// Kept so a new bomb, or destruction, can stop the running colour blend.
    /// </summary>
    private Tweener m_BathtubWaterTweener;

    /// <summary>
    /// Reused by every Save call, so the table that Save returns is the same instance each time and
    /// is cleared by the next Save.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();
    protected Hashtable m_SaveColorHashTable = new Hashtable();

    #region Unity Function

    /// <summary>
    /// Releases what Initialize created: the cloned materials, the colour tween and the restocking
    /// subscription, which uses the same null guard as the subscription.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_SplashCenterSharedMaterial != null)
        {
            Destroy(m_SplashCenterSharedMaterial);
        }

        if (m_SplashSideSharedMaterial != null)
        {
            Destroy(m_SplashSideSharedMaterial);
        }

        if (m_EffervescentFoamSharedMaterial != null)
        {
            Destroy(m_EffervescentFoamSharedMaterial);
        }

        m_SaveHashTable.Clear();
        m_SaveHashTable = null;

        m_SaveColorHashTable.Clear();
        m_SaveColorHashTable = null;

        if (m_BathtubWaterTweener != null)
        {
            m_BathtubWaterTweener.Kill();
            m_BathtubWaterTweener = null;
        }

        if (!GameServices.IsInstanceNull && GameServices.Instance.RestockingService != null)
        {
            GameServices.Instance.RestockingService.OnRestockingStarted -= ResetPoolWaterColour;
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // The water belongs to the roof terrace room, not to this object, so it is looked up by
        // room id.
        Room room = GameServices.Instance.HouseService.GetRoomById("RoomRoofTerrace");
        if (room != null)
        {
            m_WaterHandler = room.GetRoomStaticObject<WaterHandler>("WaterHandler");
            m_WaterMeshRenderer = m_WaterHandler.WaterSurfaceRenderer;
        }
        else
        {
            Debug.LogError("[Base Pool Activity FEC] Cannot find WaterHandler, initialization failed.");
        }

        if (m_WaterMeshRenderer != null)
        {
            // Read before SetColor, so m_OrignalWaterColor holds the tint from before the saved
            // colour is applied.
            m_OrignalWaterColor = m_WaterMeshRenderer.sharedMaterial.GetColor(COLOR_PROPERTY);

            // Applies cyan unless Load supplied a saved colour.
            ApplicationServices.Instance.ColorationService.SetColor(m_WaterMeshRenderer, COLOR_PROPERTY, m_SavedWaterColor, true);
        }

        // Each particle renderer gets its own copy of its material, so the SetColor calls in
        // AddBathbomb change only this instance and not every renderer sharing the asset.
        m_SplashSideSharedMaterial = new Material(m_BathSplashSideBurstRenderer.sharedMaterial);
        m_BathSplashSideBurstRenderer.sharedMaterial = m_SplashSideSharedMaterial;
        m_SplashCenterSharedMaterial = new Material(m_BathSplashCenterBurstRenderer.sharedMaterial);
        m_BathSplashCenterBurstRenderer.sharedMaterial = m_SplashCenterSharedMaterial;
        m_EffervescentFoamSharedMaterial = new Material(m_BathEffervescentFoamRenderer.sharedMaterial);
        m_BathEffervescentFoamRenderer.sharedMaterial = m_EffervescentFoamSharedMaterial;

        // The first bomb's splash is tinted with this pre-save tint.
        m_CurrentWaterColor = m_OrignalWaterColor;

        // Restocking resets the water to cyan; this is guarded because the game services or the
        // restocking service may be absent.
        if (!GameServices.IsInstanceNull && GameServices.Instance.RestockingService != null)
        {
            GameServices.Instance.RestockingService.OnRestockingStarted += ResetPoolWaterColour;
        }
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);

        // Without the key the current m_SavedWaterColor, cyan by default, stays.
        if (content.ContainsKey(SAVE_WATER_COLOR_KEY))
        {
            m_SavedWaterColor = SerializationHelper.DeSerializeColor(content[SAVE_WATER_COLOR_KEY] as Hashtable);
        }
    }

    public override Hashtable Save()
    {
        // Both tables are reused, and Hashtable.Add throws on a duplicate key, so they must be
        // emptied first.
        m_SaveHashTable.Clear();
        m_SaveColorHashTable.Clear();

        // Reads the live tint, so a save taken mid-blend stores the partly blended colour.
        m_SavedWaterColor = m_WaterMeshRenderer.sharedMaterial.GetColor(COLOR_PROPERTY);
        m_SaveHashTable.Add(SAVE_WATER_COLOR_KEY, SerializationHelper.SerializeColor(m_SavedWaterColor, m_SaveColorHashTable));

        return m_SaveHashTable;
    }

    #endregion Unity Function

    #region TransformationComponent Function

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        // Only a bath bomb with transformation data for this pairing has any effect; everything
        // else is ignored.
        TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType, false, false);

        if (transformationData != null
            && otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.BATH_BOMB))
        {
            AddBathbomb(otherTransformationComponent.InteractiveObject);
        }
    }

    #endregion TransformationComponent Function

    #region Private Function

    private void AddBathbomb(InteractiveObject bomb)
    {
        // Without both splash systems the effects and the recolouring are skipped, but the bomb is
        // still destroyed below.
        if (m_BombCenterSplash != null && m_BombSideSplash != null)
        {
            // Set the required colours for all the effects
            m_BathBombSplashTransform.position = bomb.transform.position;
            BathbombDataComponent bathBombComponent = bomb.GetInteractiveComponent<BathbombDataComponent>();
            Color addedBombColor = bathBombComponent.BathBombColor;
            // Splash uses the colour from before this bomb, while the foam takes the new bomb's
            // colour.
            m_SplashCenterSharedMaterial.SetColor(COLOR_PROPERTY, m_CurrentWaterColor);
            m_SplashSideSharedMaterial.SetColor(COLOR_PROPERTY, m_CurrentWaterColor);
            m_BathEffervescentFoamRenderer.sharedMaterial.SetColor(COLOR_PROPERTY, addedBombColor);

            // Play the particles.
            m_BombCenterSplash.Play();
            m_BombSideSplash.Play();
            m_EffervescentFoam.Play();

            // Start the colour mixing of the water mesh.
            LerpWaterColor(addedBombColor);
        }

        // Flagged as player-initiated before destruction starts.
        bomb.DidPlayerInitiateDestruction = true;
        bomb.StartDestruction();
    }

    private void LerpWaterColor(Color bombColor)
    {
        // Stops the previous blend so two tweens never drive the same property; the new blend
        // starts from whatever colour the water has reached.
        if (m_BathtubWaterTweener != null)
        {
            m_BathtubWaterTweener.Kill();
            m_BathtubWaterTweener = null;
        }

        // DOTween's DOColor blends the named material property from its present value to bombColor
        // over LERPING_DURATION.
        m_BathtubWaterTweener = m_WaterMeshRenderer.sharedMaterial.DOColor(bombColor, COLOR_PROPERTY, LERPING_DURATION);

        // Set at once rather than when the blend ends. If a red bomb is followed 2 s later by a
        // blue one, the second splash is tinted red, not the half-blended water.
        m_CurrentWaterColor = bombColor;
    }

    private void ResetPoolWaterColour()
    {
        // Clearing both fields makes later splashes start from cyan.
        m_SavedWaterColor = DEFAULT_WATER_COLOR;
        m_CurrentWaterColor = DEFAULT_WATER_COLOR;
        ApplicationServices.Instance.ColorationService.SetColor(m_WaterMeshRenderer, COLOR_PROPERTY, DEFAULT_WATER_COLOR, true);
    }

    #endregion Private Function
}
