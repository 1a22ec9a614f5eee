/*
 * Runs the game's full-screen transition overlays. One is a plain fade on a single renderer, used
 * for both the default loading screen and the white screen. Another paints wallpaper lanes one at
 * a time with a paint roller, then may drive a truck that drops items toward a fridge icon. The
 * last hands off to InfoLoadingScreenManager. Init must run before any Play method, because it
 * copies the materials, hides the pieces and subscribes to the manager. Each intro sets
 * m_LoadingStatus, blocks touches and starts a DOTween tween whose completion fires one of the
 * public Action fields. Update reads the status and flags to cycle the loading dots and launch the
 * truck's items.
 */
using DG.Tweening;
using Pelsavia.LifeEvents;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreenService : MonoBehaviour
{
  /// <summary>
  /// Which overlay is up. IsShowing is false only for NONE. Update runs dot cycling only for
  /// WALLPAPER, RESTOCKING, INFO and CLEANUP. In this class AWAITING_LOADING_START is set only by
  /// SetStatusAsAwaitingLoading.
  /// </summary>
  public enum eLoadingStatus
  {
    NONE = 0,
    DEFAULT_LOADING = 1,
    WHITE_SCREEN_LOADING = 2,
    WALLPAPER_LOADING = 3,
    RESTOCKING_LOADING = 4,
    INFO_LOADING = 5,
    CLEANUP_LOADING = 6,
    AWAITING_LOADING_START = 7
  }

  /// <summary>
  /// One horizontal strip that the roller paints by moving from StartAnchor to EndAnchor, while the
  /// renderer's _CutoutTex offset follows the roller. Lanes are painted in list order, and a lane's
  /// index parity picks its cutout direction.
  /// </summary>
  [Serializable]
  public class WallpaperLane
  {
    public Transform StartAnchor;

    public Transform EndAnchor;

    public Renderer Renderer;
  }

  /// <summary>
  /// An x position that the truck's drop-off anchor must reach to launch the object at the same
  /// index in m_DropOffObjects. HasHit latches so each object launches once per restock run, and
  /// ResetDropOffInfo clears it.
  /// </summary>
  [Serializable]
  public class DropoffPoint
  {
    public Transform PointTransform;

    [ReadOnly]
    public bool HasHit;
  }

  /// <summary>
  /// The full-screen renderer whose alpha the default and white-screen fades tween. Init gives it
  /// its own material copy so the fades never change the shared asset.
  /// </summary>
  [SerializeField]
  protected Renderer m_FakeLoadingScreenRenderer;

  [SerializeField]
  [Header("Info Loading Screen")]
  protected InfoLoadingScreenManager m_InfoLoadingScreenManager;

  [Header("Wallpaper Loading Screen")]
  [SerializeField]
  protected Transform m_WallpaperLoadingScreenContainer;

  /// <summary>
  /// Painted in list order. StartBrushRolling reads the last entry directly, so the roll needs at
  /// least one lane.
  /// </summary>
  [SerializeField]
  protected List<WallpaperLane> m_WallpaperLanes;

  [SerializeField]
  protected Transform m_PaintRollerTransform;

  [SerializeField]
  protected Renderer m_RollerBrushRenderer;

  [SerializeField]
  protected AlriLix m_LoadingIcon;

  /// <summary>
  /// Init and EnableRalvovikIcons scale these together with m_LoadingIcon. TryUpdateLoadingIcons
  /// then cycles them small, medium and full.
  /// </summary>
  [SerializeField]
  protected List<AlriLix> m_LoadingIconDots;

  [SerializeField]
  protected Transform m_LoadingScreenIconContainer;

  [SerializeField]
  [Header("Restocking Loading Screen")]
  protected Transform m_RestockingTruck;

  [SerializeField]
  protected Transform m_TruckSprite;

  [SerializeField]
  protected Transform m_FrontTruckWheel;

  [SerializeField]
  protected Transform m_BackTruckWheel;

  /// <summary>
  /// Only its world y is used, as the height of the arc's middle point in GetMidPoint.
  /// </summary>
  [SerializeField]
  protected Transform m_HeightAnchor;

  [SerializeField]
  protected Transform m_FridgeIcon;

  /// <summary>
  /// Update compares its world x with each drop point's x every frame while a restock run plays.
  /// </summary>
  [SerializeField]
  protected Transform m_TruckDropOffAnchor;

  /// <summary>
  /// Launched items are reparented here so they stop following the moving truck.
  /// </summary>
  [SerializeField]
  protected Transform m_DroppedOffParentAnchor;

  /// <summary>
  /// Paired by index with m_DropOffObjects. Update reads m_DropOffObjects[i] for each i below this
  /// list's count, so that list must be at least as long.
  /// </summary>
  [SerializeField]
  protected List<DropoffPoint> m_DropPoints;

  [SerializeField]
  protected List<GameObject> m_DropOffObjects;

  [SerializeField]
  protected ParticleSystem m_TruckCloudParticleSystem;

  /// <summary>
  /// A pool. Each landing plays the first system that is not alive, and if all are alive, no
  /// particle plays.
  /// </summary>
  [SerializeField]
  protected List<ParticleSystem> m_HouseImpactParticleSystems;

  /// <summary>
  /// The per-floor and life-event texture name lists are filled in the static constructor.
  /// </summary>
  private static readonly List<string> FIRST_FLOOR_TEXTURE_LIST;

  private static readonly List<string> SECOND_FLOOR_TEXTURE_LIST;

  private static readonly List<string> THIRD_FLOOR_TEXTURE_LIST;

  private static readonly List<string> CANDLE_NIGHT_TEXTURE_LIST;

  private static readonly Vector3 DOT_FULL_SCALE;

  private static readonly Vector3 DOT_MEDIUM_SCALE;

  private static readonly Vector3 DOT_SMALL_SCALE;

  private static readonly Vector3 DOT_ZERO_SCALE;

  /// <summary>
  /// The local position that ResetDropOffInfo restores under the original parent before each
  /// restock run.
  /// </summary>
  private static readonly Vector3 DROPOFF_OBJECT_DEFAULT_LOCAL_POS;

  /// <summary>
  /// Init multiplies the wallpaper container scale by this once, when HardwareManager reports a
  /// screen ratio above 1.5.
  /// </summary>
  private const float IPHONE_WALLPAPER_SCALE_UP = 1.3f;

  /// <summary>
  /// The dots advance one step per interval, so a full cycle of 3 dots takes 0.45 s.
  /// </summary>
  private const float TIME_ELAPSED_BETWEEN_ICON_SWITCH = 0.15f;

  private const float DEFAULT_CUTOUT_OFFSET_X = 0.017f;

  /// <summary>
  /// Lane cutout values. Even lanes use scale y -100 and offset y lerped from 0 to 100. Odd lanes
  /// use scale y 100 and offset y lerped from -100 to 0. An odd lane half painted therefore sits at
  /// -50.
  /// </summary>
  private const float EVEN_LANE_TEXTURE_SCALE_Y = -100f;

  private const float ODD_LANE_TEXTURE_SCALE_Y = 100f;

  private const float EVEN_LANE_TEXTURE_OFFSET_Y = 0f;

  private const float ODD_LANE_TEXTURE_OFFSET_Y = -100f;

  private const float EVEN_LANE_TEXTURE_TARGET_OFFSET_Y = 100f;

  private const float ODD_LANE_TEXTURE_TARGET_OFFSET_Y = 0f;

  private const float WALLPAPER_FADE_DURATION = 1f;

  private const float ICON_SCALE_DURATION = 0.5f;

  private const float LANE_ROLL_DURATION = 0.35f;

  /// <summary>
  /// The roller texture scrolls to +4 on even lanes and -4 on odd lanes. StartBrushRolling always
  /// gives the final lane -4.
  /// </summary>
  private const float EVEN_LANE_ROLLER_TARGET_OFFSET_Y = 4f;

  private const float ODD_LANE_ROLLER_TARGET_OFFSET_Y = -4f;

  private const float WHEEL_SPIN_VALUE = 360f;

  /// <summary>
  /// One 360 degree turn takes 0.33 s. With 3 loops that is 0.99 s against a 1 s move, and with 12
  /// loops it is 3.96 s against the 4 s restock move.
  /// </summary>
  private const float WHEEL_SPIN_DURATION = 0.33f;

  private const int DEFAULT_WHEEL_SPIN_LOOPS = 3;

  private const int RESTOCK_WHEEL_SPIN_LOOPS = 12;

  private const float DEFAULT_TRUCK_MOVE_DURATION = 1f;

  private const float RESTOCK_TRUCK_MOVE_DURATION = 4f;

  private const float TRUCK_SHAKE_STRENGTH_Y = 15f;

  private const int TRUCK_VIBRATION = 200;

  private const float HALF_TIME = 0.5f;

  private const float MAX_SCALE = 8f;

  private const float MIN_SCALE = 0f;

  /// <summary>
  /// Divisor turning path length into flight time. A 375-unit hop flies for 0.5 s.
  /// </summary>
  private const float MOVE_TIME_REDUCTION = 750f;

  private const float DOWN_SCALE_TIME_MULTIPLIER = 0.3f;

  /// <summary>
  /// Passed to SetLookAt as the path look-ahead, so items turn to face along their arc.
  /// </summary>
  private const float LOOK_AT_VALUE = 0.01f;

  private const string SMALL_DOT_ICON_NAME = "Icon_LoadingPoint_Small";

  private const string MEDIUM_DOT_ICON_NAME = "Icon_LoadingPoint_Medium";

  private const string BIG_DOT_ICON_NAME = "Icon_LoadingPoint_Big";

  private const string RESTOCKING_TEXTURE_NAME = "LoadingScreenTile_Restocking";

  /// <summary>
  /// Maps floor IDs 0 to 2 to the original static lists. GetRandomTextureName uses them only to
  /// refill the randomized copies.
  /// </summary>
  private static readonly Dictionary<int, List<string>> FLOOR_ID_TO_ORIGINAL_WALLPAPER_TEXTURE_LIST;

  /// <summary>
  /// Copies that GetRandomTextureName drains by removal, so a floor shows each texture once before
  /// repeating. For floor 0 the first pick is Kitchen or LivingRoom, the second is the other, and
  /// the third refills the list.
  /// </summary>
  private static readonly Dictionary<int, List<string>> FLOOR_ID_TO_RANDOMIZED_WALLPAPER_TEXTURE_LIST;

  /// <summary>
  /// Holds the list for each life event directly. The life-event branch picks at random without
  /// removing anything, so repeats are possible.
  /// </summary>
  private static readonly Dictionary<LifeEvent.LifeEventID, List<string>> LIFE_EVENT_TO_WALLPAPER_TEXTURE_LIST;

  private const float DEFAULT_SCREEN_FADE_DURATION = 1f;

  /// <summary>
  /// Passed as customRatio to force a lane's cutout to its fully painted offset.
  /// </summary>
  private const float WALLPAPER_COMPLETED_RATIO = 1f;

  /// <summary>
  /// The outside callbacks. Each is invoked only when it is not null, and OnDestroy clears them
  /// all.
  /// </summary>
  public Action m_OnLoadingScreenIntroDone;

  public Action m_OnLoadingScreenOutroDone;

  public Action m_OnHouseTransitionLoadingIntroDone;

  public Action m_OnHouseTransitionLoadingOutroDone;

  public Action m_OnWhiteScreenFadeInDone;

  public Action m_OnWhiteScreenFadeOutDone;

  /// <summary>
  /// The lane being painted. It is null before the first lane and again after
  /// OnLoadingWallpaperIntroDone, which makes the next roll start at lane 0.
  /// </summary>
  protected WallpaperLane m_CurrentWallpaperLane;

  /// <summary>
  /// Every fade kills this tween before starting a new one, so the latest call wins. DOTween's
  /// Kill() does not run the killed tween's OnComplete by default.
  /// </summary>
  protected Tweener m_FakeRendererTweener;

  protected eLoadingStatus m_LoadingStatus;

  /// <summary>
  /// Seconds since the last dot step. It resets to 0 at each step, so any overshoot is dropped.
  /// </summary>
  protected float m_LoadingIconsTimeElapsed;

  /// <summary>
  /// The dot currently at full scale. It starts at 0, and OnLoadingWallpaperOutroDone resets it to
  /// 0.
  /// </summary>
  protected int m_CurrentBigIconIndex;

  /// <summary>
  /// Set by StartLoadingRalvovikAnimation and cleared at the start of PlayHouseTransitionOutro.
  /// Update cycles the dots only while it is true.
  /// </summary>
  protected bool m_IsLoadingRalvovikAnimating;

  protected Sequence m_WallpaperSequence;

  protected Sequence m_LoadingIconSequence;

  protected Sequence m_TruckSequence;

  protected Sequence m_DropOffSequence;

  protected Material m_DuplicatedWhiteScreenMaterial;

  /// <summary>
  /// Captured from the first drop-off object on the first restock frame, so ResetDropOffInfo can
  /// put every object back.
  /// </summary>
  private Transform m_OriginalDropoffParent;

  private bool m_HasSetOriginalParent;

  /// <summary>
  /// Set by MoveRestockingTruck and cleared by ResetDropOffInfo. While it is true and the status is
  /// restocking, Update checks the drop points.
  /// </summary>
  private bool m_IsPlayingRestockAnim;

  public bool IsShowing => m_LoadingStatus != eLoadingStatus.NONE;

  public eLoadingStatus CurrentLoadingStatus => m_LoadingStatus;

  /// <summary>
  /// If the icon material's render queue differs from the wallpaper queue constant, this clones the
  /// material with that queue. The icon and every dot then share that one copy, so all of them draw
  /// in the same queue.
  /// </summary>
  private void Awake()
  {
    var sharedMaterial = m_LoadingIcon.MeshRenderer.sharedMaterial;
    if (sharedMaterial.renderQueue != GameConstants.RENDER_QUEUES.UI_LOADING_BARBIE_ON_WALLPAPER)
    {
      var material = new Material(sharedMaterial);
      material.renderQueue = GameConstants.RENDER_QUEUES.UI_LOADING_BARBIE_ON_WALLPAPER;
      m_LoadingIcon.MeshRenderer.sharedMaterial = material;
      for (var i = 0; i < m_LoadingIconDots.Count; i++)
        m_LoadingIconDots[i].MeshRenderer.sharedMaterial = material;
    }
  }

  /// <summary>
  /// Clears the callbacks so no outside handler runs after destruction, kills the tracked tweens,
  /// and destroys the material copies made in Init.
  /// </summary>
  protected void OnDestroy()
  {
    m_OnLoadingScreenIntroDone = null;
    m_OnLoadingScreenOutroDone = null;
    m_OnHouseTransitionLoadingIntroDone = null;
    m_OnHouseTransitionLoadingOutroDone = null;
    m_OnWhiteScreenFadeInDone = null;
    m_OnWhiteScreenFadeOutDone = null;
    if (m_FakeRendererTweener != null)
    {
      m_FakeRendererTweener.Kill();
      m_FakeRendererTweener = null;
    }
    if (m_WallpaperSequence != null)
    {
      m_WallpaperSequence.Kill();
      m_WallpaperSequence = null;
    }
    if (m_LoadingIconSequence != null)
    {
      m_LoadingIconSequence.Kill();
      m_LoadingIconSequence = null;
    }
    if (m_TruckSequence != null)
    {
      m_TruckSequence.Kill();
      m_TruckSequence = null;
    }
    // Stops the truck cloud and clears its live particles immediately, instead of letting them
    // fade out.
    m_TruckCloudParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    if (m_WallpaperLanes != null)
      for (var i = 0; i < m_WallpaperLanes.Count; i++)
      {
        var wallpaperLane = m_WallpaperLanes[i];
        // These are the per-lane copies from DuplicateWallpaperMaterials, so destroying them
        // leaves the project assets untouched.
        Destroy(wallpaperLane.Renderer.sharedMaterial);
      }
    Destroy(m_RollerBrushRenderer.sharedMaterial);
    if (m_DuplicatedWhiteScreenMaterial != null)
    {
      Destroy(m_DuplicatedWhiteScreenMaterial);
      m_DuplicatedWhiteScreenMaterial = null;
    }
  }

  protected void Update()
  {
    // Dot cycling runs only for the four screen types that show the dots, and only after
    // StartLoadingRalvovikAnimation has set the flag.
    if ((m_LoadingStatus == eLoadingStatus.WALLPAPER_LOADING || m_LoadingStatus == eLoadingStatus.RESTOCKING_LOADING) || m_LoadingStatus == eLoadingStatus.INFO_LOADING || m_LoadingStatus == eLoadingStatus.CLEANUP_LOADING)
      if (m_IsLoadingRalvovikAnimating)
        TryUpdateLoadingIcons();
    // For every drop point the truck's anchor has reached, the matching object launches once.
    // HasHit stops the launch repeating on later frames.
    if (m_LoadingStatus == eLoadingStatus.RESTOCKING_LOADING && m_IsPlayingRestockAnim)
      for (var i = 0; i < m_DropPoints.Count; i++)
      {
        // Checked only at index 0, so the parent is read once per run, after ResetDropOffInfo has
        // cleared m_HasSetOriginalParent.
        if (i == 0 && !m_HasSetOriginalParent)
        {
          m_OriginalDropoffParent = m_DropOffObjects[i].transform.parent;
          m_HasSetOriginalParent = true;
        }
        // Compares x only, with >=. A point counts as hit once the anchor is at or to its right,
        // and a point already behind the anchor fires on the first frame.
        if (m_TruckDropOffAnchor.position.x >= m_DropPoints[i].PointTransform.position.x && !m_DropPoints[i].HasHit)
        {
          m_DropPoints[i].HasHit = true;
          DropOffRestockItem(m_DropOffObjects[i].transform);
        }
      }
  }

  /// <summary>
  /// Runs once before any Play call. A second call would multiply the container scale again and
  /// subscribe the manager handlers twice.
  /// </summary>
  public void Init()
  {
    m_InfoLoadingScreenManager.Init();
    m_InfoLoadingScreenManager.OnLoadingScreenIntroDoneAction += OnInfoLoadingScreenIntroDone;
    m_InfoLoadingScreenManager.OnLoadingScreenOutroDoneAction += OnInfoLoadingScreenOutroDone;
    m_DuplicatedWhiteScreenMaterial = new Material(m_FakeLoadingScreenRenderer.sharedMaterial);
    m_FakeLoadingScreenRenderer.sharedMaterial = m_DuplicatedWhiteScreenMaterial;
    // Starts the fake screen fully transparent and disabled, so the first fade-in rises from alpha
    // 0.
    var color = m_FakeLoadingScreenRenderer.material.color;
    color.a = 0f;
    m_FakeLoadingScreenRenderer.material.color = color;
    m_FakeLoadingScreenRenderer.enabled = false;
    m_WallpaperLoadingScreenContainer.localScale *= HardwareManager.Instance.ScreenRatio > 1.5f ? IPHONE_WALLPAPER_SCALE_UP : 1f;
    m_WallpaperLoadingScreenContainer.gameObject.SetActive(false);
    m_PaintRollerTransform.gameObject.SetActive(false);
    EnableRalvovikIcons(false);
    // Every lane starts at alpha 0 and is made opaque only when the roller reaches it.
    DuplicateWallpaperMaterials();
    m_RestockingTruck.gameObject.SetActive(false);
  }

  /// <summary>
  /// Blocks touches and fades the fake screen to alpha 1 over 1 s. m_OnLoadingScreenIntroDone fires
  /// only if the tween is not killed first.
  /// </summary>
  public void PlayLoadingScreenIntro()
  {
    DisableAllTouches();
    m_FakeLoadingScreenRenderer.enabled = true;
    m_LoadingStatus = eLoadingStatus.DEFAULT_LOADING;
    if (m_FakeRendererTweener != null)
      m_FakeRendererTweener.Kill();
    m_FakeRendererTweener = m_FakeLoadingScreenRenderer.material.DOFade(1f, DEFAULT_SCREEN_FADE_DURATION).SetEase(Ease.InOutQuad).OnComplete(OnLoadingScreenIntroDone);
  }

  /// <summary>
  /// Leaves the status at DEFAULT_LOADING until the fade ends. OnLoadingScreenOutroDone then hides
  /// the renderer, sets the status to NONE and restores touches.
  /// </summary>
  public void PlayLoadingScreenOutro()
  {
    DisableAllTouches();
    if (m_FakeRendererTweener != null)
      m_FakeRendererTweener.Kill();
    m_FakeRendererTweener = m_FakeLoadingScreenRenderer.material.DOFade(0f, DEFAULT_SCREEN_FADE_DURATION).SetEase(Ease.InOutQuad).OnComplete(OnLoadingScreenOutroDone);
  }

  /// <summary>
  /// Snap sets alpha 1 at once and fires no callback. The status becomes WHITE_SCREEN_LOADING
  /// either way.
  /// </summary>
  public void PlayWhiteScreenFadeIn(bool snap, float customDuration = -1f)
  {
    DisableAllTouches();
    m_FakeLoadingScreenRenderer.enabled = true;
    if (snap)
    {
      if (m_FakeRendererTweener != null)
        m_FakeRendererTweener.Kill();
      var color = m_FakeLoadingScreenRenderer.material.color;
      color.a = 1f;
      m_FakeLoadingScreenRenderer.material.color = color;
    }
    else
    {
      if (m_FakeRendererTweener != null)
        m_FakeRendererTweener.Kill();
      // A customDuration of 0 or -1 gives 1 s, and 0.4 gives 0.4 s.
      var fadeDuration = customDuration > 0f ? customDuration : DEFAULT_SCREEN_FADE_DURATION;
      m_FakeRendererTweener = m_FakeLoadingScreenRenderer.material.DOFade(1f, fadeDuration).SetEase(Ease.InOutQuad).OnComplete(OnWhiteScreenFadeInDone);
    }
    m_LoadingStatus = eLoadingStatus.WHITE_SCREEN_LOADING;
  }

  public void PlayWhiteScreenFadeOut(bool snap, float customDuration = -1f)
  {
    // Snap hides the screen without invoking m_OnWhiteScreenFadeOutDone and without changing
    // m_LoadingStatus. Only the tweened path resets the status to NONE.
    if (snap)
    {
      if (m_FakeRendererTweener != null)
        m_FakeRendererTweener.Kill();
      var color = m_FakeLoadingScreenRenderer.material.color;
      color.a = 0f;
      m_FakeLoadingScreenRenderer.material.color = color;
      m_FakeLoadingScreenRenderer.enabled = false;
    }
    else
    {
      if (m_FakeRendererTweener != null)
        m_FakeRendererTweener.Kill();
      var fadeDuration = customDuration > 0f ? customDuration : DEFAULT_SCREEN_FADE_DURATION;
      m_FakeRendererTweener = m_FakeLoadingScreenRenderer.material.DOFade(0f, fadeDuration).SetEase(Ease.InOutQuad).OnComplete(OnWhiteScreenFadeOutDone);
    }
  }

  /// <summary>
  /// Uses the wallpaper screen when forced or when the info feature is off, and the info screen
  /// otherwise. In SetLoadingStatus, isRestocking takes precedence over isCleanup.
  /// </summary>
  public void PlayHouseTransitionIntro(int destinationFloorID = -1, bool isRestocking = false, bool comingFromStoreAfterSuccessfulPurchase = false, bool forceWallpaperLoading = false, bool isCleanup = false)
  {
    if (comingFromStoreAfterSuccessfulPurchase)
      m_InfoLoadingScreenManager.ValidateDataPools();
    if (forceWallpaperLoading || !m_InfoLoadingScreenManager.IsFeatureEnabled)
      PlayWallpaperScreenIntro(destinationFloorID, isRestocking, isCleanup);
    else
      PlayInfoLoadingScreenIntro();
  }

  /// <summary>
  /// Stops dot cycling and hides the icons before choosing the outro. If the info feature is on but
  /// its screen is not active, the transition finishes at once.
  /// </summary>
  public void PlayHouseTransitionOutro(bool forceWallpaperLoading = false)
  {
    m_IsLoadingRalvovikAnimating = false;
    EnableRalvovikIcons(false);
    if (forceWallpaperLoading || !m_InfoLoadingScreenManager.IsFeatureEnabled)
      PlayWallpaperScreenOutro();
    else if (m_InfoLoadingScreenManager.IsCurrentlyActive)
      PlayInfoLoadingScreenOutro();
    else
      OnHouseTransitionLoadingOutroDone();
  }

  /// <summary>
  /// Makes IsShowing true without showing anything, and dot cycling stays off in this state.
  /// </summary>
  public void SetStatusAsAwaitingLoading()
  {
    m_LoadingStatus = eLoadingStatus.AWAITING_LOADING_START;
  }

  protected void PlayInfoLoadingScreenIntro()
  {
    m_LoadingStatus = eLoadingStatus.INFO_LOADING;
    DisableAllTouches();
    m_InfoLoadingScreenManager.ShowLoadingScreenIntro();
  }

  protected void PlayInfoLoadingScreenOutro()
  {
    m_InfoLoadingScreenManager.ShowLoadingScreenOutro();
  }

  protected void OnInfoLoadingScreenIntroDone()
  {
    StartLoadingRalvovikAnimation();
    OnHouseTransitionLoadingIntroDone();
  }

  protected void OnInfoLoadingScreenOutroDone()
  {
    OnHouseTransitionLoadingOutroDone();
  }

  /// <summary>
  /// Expects m_CurrentWallpaperLane to be null, as it is at first and after each intro ends, so
  /// SetupNextRollLane places the roller at lane 0.
  /// </summary>
  protected void PlayWallpaperScreenIntro(int destinationFloorID = -1, bool isRestocking = false, bool isCleanup = false)
  {
    m_LoadingStatus = SetLoadingStatus(isRestocking, isCleanup);
    var randomWallpaperTexture = GetRandomWallpaperTexture(destinationFloorID);
    // A null texture leaves the lanes and roller with the texture they last had.
    if (randomWallpaperTexture != null)
    {
      for (var i = 0; i < m_WallpaperLanes.Count; i++)
      {
        var wallpaperLane = m_WallpaperLanes[i];
        wallpaperLane.Renderer.sharedMaterial.SetTexture("_MainTex", randomWallpaperTexture);
      }
      m_RollerBrushRenderer.sharedMaterial.SetTexture("_MainTex", randomWallpaperTexture);
    }
    DisableAllTouches();
    m_WallpaperLoadingScreenContainer.gameObject.SetActive(true);
    m_PaintRollerTransform.gameObject.SetActive(true);
    // The first lane is set up before the sequence starts, so the first roller move goes toward
    // lane 0's EndAnchor from its StartAnchor.
    SetupNextRollLane();
    StartBrushRolling();
  }

  protected void PlayWallpaperScreenOutro()
  {
    FadeWallpapers();
  }

  protected void OnLoadingScreenIntroDone()
  {
    if (m_OnLoadingScreenIntroDone != null)
      m_OnLoadingScreenIntroDone();
  }

  protected void OnLoadingScreenOutroDone()
  {
    EnableAllTouches();
    m_FakeLoadingScreenRenderer.enabled = false;
    m_LoadingStatus = eLoadingStatus.NONE;
    if (m_OnLoadingScreenOutroDone != null)
      m_OnLoadingScreenOutroDone();
  }

  protected void OnWhiteScreenFadeInDone()
  {
    if (m_OnWhiteScreenFadeInDone != null)
      m_OnWhiteScreenFadeInDone();
  }

  protected void OnWhiteScreenFadeOutDone()
  {
    m_FakeLoadingScreenRenderer.enabled = false;
    m_LoadingStatus = eLoadingStatus.NONE;
    if (m_OnWhiteScreenFadeOutDone != null)
      m_OnWhiteScreenFadeOutDone();
  }

  /// <summary>
  /// Clears the current lane so the next intro starts at lane 0, and hides the fridge target and
  /// the roller.
  /// </summary>
  protected void OnLoadingWallpaperIntroDone()
  {
    m_FridgeIcon.gameObject.SetActive(false);
    m_CurrentWallpaperLane = null;
    m_PaintRollerTransform.gameObject.SetActive(false);
    OnHouseTransitionLoadingIntroDone();
  }

  /// <summary>
  /// Resets the dot cycle to index 0 and sets the first dot's sprite to the big name. The cloud
  /// stops after the outro callback has run.
  /// </summary>
  protected void OnLoadingWallpaperOutroDone()
  {
    m_RestockingTruck.gameObject.SetActive(false);
    m_WallpaperLoadingScreenContainer.gameObject.SetActive(false);
    m_CurrentBigIconIndex = 0;
    if (m_LoadingIconDots.Count > 0)
      m_LoadingIconDots[0].CurrentSprite = BIG_DOT_ICON_NAME;
    OnHouseTransitionLoadingOutroDone();
    m_TruckCloudParticleSystem.Stop();
  }

  protected void OnHouseTransitionLoadingIntroDone()
  {
    if (m_OnHouseTransitionLoadingIntroDone != null)
      m_OnHouseTransitionLoadingIntroDone();
  }

  /// <summary>
  /// The final step of both the wallpaper and info outros. It restores touches and sets the status
  /// to NONE before the outside callback runs.
  /// </summary>
  protected void OnHouseTransitionLoadingOutroDone()
  {
    EnableAllTouches();
    m_LoadingStatus = eLoadingStatus.NONE;
    if (m_OnHouseTransitionLoadingOutroDone != null)
      m_OnHouseTransitionLoadingOutroDone();
  }

  /// <summary>
  /// Cancels touches already in progress, then stops TouchManager from handling new ones until
  /// EnableAllTouches.
  /// </summary>
  private void DisableAllTouches()
  {
    SingletonComponent<TouchManager>.Instance.CancelAllTouches();
    SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
  }

  private void EnableAllTouches()
  {
    SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
  }

  /// <summary>
  /// True gives full scale and an active container, and false gives zero scale and an inactive
  /// container, for the icon and every dot.
  /// </summary>
  private void EnableRalvovikIcons(bool status)
  {
    var localScale = status ? DOT_FULL_SCALE : DOT_ZERO_SCALE;
    m_LoadingScreenIconContainer.gameObject.SetActive(status);
    m_LoadingIcon.transform.localScale = localScale;
    for (var i = 0; i < m_LoadingIconDots.Count; i++)
      m_LoadingIconDots[i].transform.localScale = localScale;
  }

  /// <summary>
  /// Sets only the main icon to full scale. The dots keep their current scale until the next
  /// TryUpdateLoadingIcons step, 0.15 s later, resizes them.
  /// </summary>
  private void StartLoadingRalvovikAnimation()
  {
    m_LoadingScreenIconContainer.gameObject.SetActive(true);
    m_LoadingIcon.transform.localScale = DOT_FULL_SCALE;
    m_IsLoadingRalvovikAnimating = true;
  }

  /// <summary>
  /// Each lane gets its own transparent material copy so lanes fade and reveal independently. The
  /// roller gets a copy so its texture scroll does not touch the asset.
  /// </summary>
  private void DuplicateWallpaperMaterials()
  {
    for (var i = 0; i < m_WallpaperLanes.Count; i++)
    {
      var renderer = m_WallpaperLanes[i].Renderer;
      renderer.sharedMaterial = new Material(renderer.sharedMaterial);
      var color = renderer.sharedMaterial.color;
      color.a = 0f;
      renderer.sharedMaterial.color = color;
    }
    m_RollerBrushRenderer.sharedMaterial = new Material(m_RollerBrushRenderer.sharedMaterial);
  }

  /// <summary>
  /// Builds one sequence of 0.35 s roller moves, one per lane, so 4 lanes take 1.4 s. Each move
  /// except the last is joined to a brush texture scroll and ends by calling SetupNextRollLane.
  /// OnUpdate reveals the current lane as the roller moves.
  /// </summary>
  private void StartBrushRolling()
  {
    m_WallpaperSequence = DOTween.Sequence();
    m_WallpaperSequence.OnComplete(OnBrushRollingDone);
    for (var i = 0; i < m_WallpaperLanes.Count - 1; i++)
    {
      var wallpaperLane = m_WallpaperLanes[i];
      m_WallpaperSequence.Append(m_PaintRollerTransform.DOMove(wallpaperLane.EndAnchor.position, LANE_ROLL_DURATION).SetEase(Ease.InOutQuad).OnComplete(SetupNextRollLane));
      m_WallpaperSequence.Join(m_RollerBrushRenderer.sharedMaterial.DOOffset(new Vector2(0f, i % 2 == 0 ? EVEN_LANE_ROLLER_TARGET_OFFSET_Y : ODD_LANE_ROLLER_TARGET_OFFSET_Y), LANE_ROLL_DURATION).SetEase(Ease.InOutQuad));
    }
    // The last move has no SetupNextRollLane callback. OnBrushRollingDone completes that lane
    // instead.
    m_WallpaperSequence.Append(m_PaintRollerTransform.DOMove(m_WallpaperLanes[m_WallpaperLanes.Count - 1].EndAnchor.position, LANE_ROLL_DURATION).SetEase(Ease.InOutQuad));
    m_WallpaperSequence.Join(m_RollerBrushRenderer.sharedMaterial.DOOffset(new Vector2(0f, ODD_LANE_ROLLER_TARGET_OFFSET_Y), LANE_ROLL_DURATION).SetEase(Ease.InOutQuad));
    // Runs every sequence tick, so the current lane's cutout tracks the roller's position
    // continuously.
    m_WallpaperSequence.OnUpdate(UpdateLaneCompletionOnRollerMove);
  }

  /// <summary>
  /// Completes the last lane at ratio 1, then branches on the status. Cleanup shows the truck and
  /// bounces the icons in. Restocking drives the truck to Screen.width over 4 s before the icons
  /// bounce. Other statuses finish the intro immediately.
  /// </summary>
  private void OnBrushRollingDone()
  {
    if (m_CurrentWallpaperLane != null && m_CurrentWallpaperLane.EndAnchor != null && m_CurrentWallpaperLane.StartAnchor != null && (m_CurrentWallpaperLane.Renderer != null && m_CurrentWallpaperLane.Renderer.sharedMaterial != null))
      UpdateCurrentWallpaperLane(WALLPAPER_COMPLETED_RATIO);
    if (m_LoadingStatus == eLoadingStatus.CLEANUP_LOADING || m_LoadingStatus == eLoadingStatus.RESTOCKING_LOADING)
    {
      m_RestockingTruck.transform.localPosition = Vector3.zero;
      m_RestockingTruck.gameObject.SetActive(true);
      m_TruckCloudParticleSystem.Play();
      if (m_LoadingStatus == eLoadingStatus.CLEANUP_LOADING)
        ScaleLoadingIcons(Vector3.one, OnLoadingWallpaperIntroDone);
      else
        MoveRestockingTruck(Screen.width, () => ScaleLoadingIcons(Vector3.one, OnLoadingWallpaperIntroDone), Ease.Linear);
    }
    else
      OnLoadingWallpaperIntroDone();
    // Runs right away in every branch, so the dots start cycling while the truck or icons may
    // still be animating.
    StartLoadingRalvovikAnimation();
  }

  private void MoveCleanupTruck(float destinationX, TweenCallback onCompleteAction, Ease movementEase)
  {
    MoveTruck(destinationX, onCompleteAction, movementEase);
  }

  /// <summary>
  /// Resets items from a previous run, shows the fridge target and enables drop checks in Update
  /// before the 4 s move with 12 wheel loops.
  /// </summary>
  private void MoveRestockingTruck(float destinationX, TweenCallback onCompleteAction, Ease movementEase)
  {
    ResetDropOffInfo();
    m_FridgeIcon.gameObject.SetActive(true);
    m_IsPlayingRestockAnim = true;
    MoveTruck(destinationX, onCompleteAction, movementEase, RESTOCK_TRUCK_MOVE_DURATION, RESTOCK_WHEEL_SPIN_LOOPS);
  }

  /// <summary>
  /// Joins the truck move, the sprite's vertical shake and the spin of both wheels so they run
  /// together. The sequence ends when the longest of them ends, which is 4 s for a restock run.
  /// </summary>
  private void MoveTruck(float destinationX, TweenCallback onCompleteAction, Ease movementEase, float moveDuration = DEFAULT_TRUCK_MOVE_DURATION, int wheelLoops = DEFAULT_WHEEL_SPIN_LOOPS)
  {
    m_TruckSequence = DOTween.Sequence();
    m_TruckSequence.OnComplete(onCompleteAction);
    // The shake uses strength 15 on y, vibrato 200, randomness 90 and no snapping. Wheels rotate
    // -360 degrees about z per loop and restart each loop.
    m_TruckSequence.Append(m_RestockingTruck.DOMoveX(destinationX, moveDuration).SetEase(movementEase)).Join(m_TruckSprite.DOShakePosition(moveDuration, Vector3.up * TRUCK_SHAKE_STRENGTH_Y, TRUCK_VIBRATION, 90f, false).SetEase(movementEase)).Join(m_FrontTruckWheel.DOLocalRotate(Vector3.back * WHEEL_SPIN_VALUE, WHEEL_SPIN_DURATION, RotateMode.FastBeyond360).SetLoops(wheelLoops, LoopType.Restart).SetEase(movementEase)).Join(m_BackTruckWheel.DOLocalRotate(Vector3.back * WHEEL_SPIN_VALUE, WHEEL_SPIN_DURATION, RotateMode.FastBeyond360).SetLoops(wheelLoops, LoopType.Restart).SetEase(movementEase));
  }

  private void ResetDropOffInfo()
  {
    // Does nothing until a run has captured the original parent, so the first restock run keeps
    // the objects where the scene placed them.
    if (m_LoadingStatus == eLoadingStatus.RESTOCKING_LOADING && m_OriginalDropoffParent != null)
    {
      for (var i = 0; i < m_DropOffObjects.Count; i++)
      {
        m_DropOffObjects[i].transform.parent = m_OriginalDropoffParent;
        m_DropOffObjects[i].transform.localRotation = Quaternion.identity;
        m_DropOffObjects[i].transform.localPosition = DROPOFF_OBJECT_DEFAULT_LOCAL_POS;
        // Zero scale hides each item until DropOffRestockItem grows it during its flight.
        m_DropOffObjects[i].transform.localScale = Vector3.zero;
      }
      for (var i = 0; i < m_DropPoints.Count; i++)
        m_DropPoints[i].HasHit = false;
      m_IsPlayingRestockAnim = false;
      m_HasSetOriginalParent = false;
    }
  }

  /// <summary>
  /// Scales the icon and every dot to the target together with a bounce over 0.5 s. The callback
  /// fires once, when the whole group finishes.
  /// </summary>
  private void ScaleLoadingIcons(Vector3 scaleDestination, TweenCallback onCompleteAction)
  {
    m_LoadingIconSequence = DOTween.Sequence();
    if (onCompleteAction != null)
      m_LoadingIconSequence.OnComplete(onCompleteAction);
    m_LoadingIconSequence.Append(m_LoadingIcon.transform.DOScale(scaleDestination, ICON_SCALE_DURATION).SetEase(Ease.OutBounce));
    for (var i = 0; i < m_LoadingIconDots.Count; i++)
    {
      var loadingIconDot = m_LoadingIconDots[i];
      m_LoadingIconSequence.Join(loadingIconDot.transform.DOScale(scaleDestination, ICON_SCALE_DURATION).SetEase(Ease.OutBounce));
    }
  }

  /// <summary>
  /// Completes the lane just painted at ratio 1, then advances. The guard skips completion when no
  /// lane is set yet.
  /// </summary>
  private void SetupNextRollLane()
  {
    if (m_CurrentWallpaperLane != null && m_CurrentWallpaperLane.EndAnchor != null && m_CurrentWallpaperLane.StartAnchor != null && (m_CurrentWallpaperLane.Renderer != null && m_CurrentWallpaperLane.Renderer.sharedMaterial != null))
      UpdateCurrentWallpaperLane(WALLPAPER_COMPLETED_RATIO);
    // Zeroes the roller texture offset so every lane's scroll starts from the same point.
    m_RollerBrushRenderer.sharedMaterial.SetTextureOffset("_MainTex", Vector2.zero);
    SetNextWallpaperLane();
    SetBrushPosition();
  }

  /// <summary>
  /// Jumps the roller to the lane's start and makes that lane's material opaque. From then on, what
  /// shows follows its _CutoutTex offset.
  /// </summary>
  private void SetBrushPosition()
  {
    m_PaintRollerTransform.position = m_CurrentWallpaperLane.StartAnchor.position;
    var color = m_CurrentWallpaperLane.Renderer.sharedMaterial.color;
    color.a = 1f;
    m_CurrentWallpaperLane.Renderer.sharedMaterial.color = color;
  }

  /// <summary>
  /// Picks index 0 when there is no current lane, otherwise the next index. Past the end, the
  /// current lane stays. IndexOf compares WallpaperLane by reference.
  /// </summary>
  private void SetNextWallpaperLane()
  {
    if (m_WallpaperLanes != null && m_WallpaperLanes.Count > 0)
    {
      var index = 0;
      if (m_CurrentWallpaperLane != null)
        index = m_WallpaperLanes.IndexOf(m_CurrentWallpaperLane) + 1;
      // Sets the new lane's cutout scale and starting offset by parity before the roller moves
      // over it.
      if (m_WallpaperLanes.Count > index)
      {
        m_CurrentWallpaperLane = m_WallpaperLanes[index];
        m_CurrentWallpaperLane.Renderer.sharedMaterial.SetTextureScale("_CutoutTex", new Vector2(1f, index % 2 == 0 ? EVEN_LANE_TEXTURE_SCALE_Y : ODD_LANE_TEXTURE_SCALE_Y));
        m_CurrentWallpaperLane.Renderer.sharedMaterial.SetTextureOffset("_CutoutTex", new Vector2(DEFAULT_CUTOUT_OFFSET_X, index % 2 == 0 ? EVEN_LANE_TEXTURE_OFFSET_Y : ODD_LANE_TEXTURE_OFFSET_Y));
      }
    }
  }

  /// <summary>
  /// A customRatio of 0 or below means no ratio was given, and the ratio is then measured from the
  /// roller's position.
  /// </summary>
  private void UpdateCurrentWallpaperLane(float customRatio = -1f)
  {
    // The ratio is the distance from the start to the roller over the lane length. A roller 3
    // units along a 4-unit lane gives 0.75.
    var completionRatio = customRatio > 0f ? customRatio : Vector3.Distance(m_CurrentWallpaperLane.StartAnchor.position, m_PaintRollerTransform.position) / Vector3.Distance(m_CurrentWallpaperLane.StartAnchor.position, m_CurrentWallpaperLane.EndAnchor.position);
    // On an even lane, 0.75 lerps the offset from 0 to 75. On an odd lane it gives -25.
    var y = m_WallpaperLanes.IndexOf(m_CurrentWallpaperLane) % 2 == 0 ? Mathf.Lerp(EVEN_LANE_TEXTURE_OFFSET_Y, EVEN_LANE_TEXTURE_TARGET_OFFSET_Y, completionRatio) : Mathf.Lerp(ODD_LANE_TEXTURE_OFFSET_Y, ODD_LANE_TEXTURE_TARGET_OFFSET_Y, completionRatio);
    m_CurrentWallpaperLane.Renderer.sharedMaterial.SetTextureOffset("_CutoutTex", new Vector2(DEFAULT_CUTOUT_OFFSET_X, y));
  }

  /// <summary>
  /// At each step every dot drops to small, the previous full dot becomes medium and the next dot
  /// becomes full.
  /// </summary>
  private void TryUpdateLoadingIcons()
  {
    m_LoadingIconsTimeElapsed += Time.deltaTime;
    if (m_LoadingIconsTimeElapsed >= TIME_ELAPSED_BETWEEN_ICON_SWITCH)
    {
      m_LoadingIconsTimeElapsed = 0f;
      ResetSmallIcons();
      if (m_CurrentBigIconIndex >= 0)
      {
        var loadingIconDot = m_LoadingIconDots[m_CurrentBigIconIndex];
        loadingIconDot.transform.localScale = DOT_MEDIUM_SCALE;
      }
      m_CurrentBigIconIndex++;
      // Wraps the index. With 3 dots the full dot goes 0, 1, 2, 0, and on the first step dot 0
      // becomes medium and dot 1 becomes full.
      m_CurrentBigIconIndex %= m_LoadingIconDots.Count;
      var bigIconDot = m_LoadingIconDots[m_CurrentBigIconIndex];
      bigIconDot.transform.localScale = DOT_FULL_SCALE;
    }
  }

  /// <summary>
  /// Returns null when the GameServices instance is null, and PlayWallpaperScreenIntro then keeps
  /// the existing textures.
  /// </summary>
  private Texture GetRandomWallpaperTexture(int floorID)
  {
    if (!GameServices.IsInstanceNull)
    {
      var randomTextureName = GetRandomTextureName(floorID);
      return ApplicationServices.Instance.ColorationService.GetTexture(randomTextureName);
    }
    return null;
  }

  /// <summary>
  /// Checks an active life event's list first, then the floor's draining list, then falls back to
  /// the restocking tile name.
  /// </summary>
  private string GetRandomTextureName(int floorID)
  {
    List<string> textureNames;
    // Floor IDs other than 0, 1 and 2, including the default -1, miss this lookup and reach the
    // fallback.
    if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LifeEventService != null && ApplicationServices.Instance.LifeEventService.ActiveLifeEventID != LifeEvent.LifeEventID.NONE && LIFE_EVENT_TO_WALLPAPER_TEXTURE_LIST.TryGetValue(ApplicationServices.Instance.LifeEventService.ActiveLifeEventID, out textureNames))
    {
      if (textureNames.Count == 0)
        textureNames.AddRange(LIFE_EVENT_TO_WALLPAPER_TEXTURE_LIST[ApplicationServices.Instance.LifeEventService.ActiveLifeEventID]);
      // Random.Range with ints excludes the upper bound, so a count of 2 yields 0 or 1.
      var index = UnityEngine.Random.Range(0, textureNames.Count);
      return textureNames.Count == 0 ? "LoadingScreenTile_Restocking" : textureNames[index];
    }
    // Refills the floor's copy from its original list once it has been drained.
    if (FLOOR_ID_TO_RANDOMIZED_WALLPAPER_TEXTURE_LIST.TryGetValue(floorID, out textureNames))
    {
      if (textureNames.Count == 0)
        textureNames.AddRange(FLOOR_ID_TO_ORIGINAL_WALLPAPER_TEXTURE_LIST[floorID]);
      var index = UnityEngine.Random.Range(0, textureNames.Count);
      var textureName = textureNames.Count == 0 ? "LoadingScreenTile_Restocking" : textureNames[index];
      // Removing the picked name means the next call picks from what remains.
      textureNames.Remove(textureName);
      return textureName;
    }
    // The same name as RESTOCKING_TEXTURE_NAME, given as a literal.
    return "LoadingScreenTile_Restocking";
  }

  private void ResetSmallIcons()
  {
    for (var i = 0; i < m_LoadingIconDots.Count; i++)
    {
      var loadingIconDot = m_LoadingIconDots[i];
      loadingIconDot.transform.localScale = DOT_SMALL_SCALE;
    }
  }

  /// <summary>
  /// Fades every lane to alpha 0 over 1 s in parallel. OnLoadingWallpaperOutroDone then hides the
  /// container and the truck.
  /// </summary>
  private void FadeWallpapers()
  {
    m_WallpaperSequence = DOTween.Sequence();
    m_WallpaperSequence.OnComplete(OnLoadingWallpaperOutroDone);
    for (var i = 0; i < m_WallpaperLanes.Count; i++)
    {
      var sharedMaterial = m_WallpaperLanes[i].Renderer.sharedMaterial;
      m_WallpaperSequence.Join(sharedMaterial.DOFade(0f, WALLPAPER_FADE_DURATION));
    }
  }

  /// <summary>
  /// Skips the update when the lane or any part of it is missing.
  /// </summary>
  private void UpdateLaneCompletionOnRollerMove()
  {
    if (m_CurrentWallpaperLane != null && m_CurrentWallpaperLane.EndAnchor != null && m_CurrentWallpaperLane.StartAnchor != null && (m_CurrentWallpaperLane.Renderer != null && m_CurrentWallpaperLane.Renderer.sharedMaterial != null))
      UpdateCurrentWallpaperLane();
  }

  /// <summary>
  /// Returns the status and does not assign it. Restocking wins when both flags are true.
  /// </summary>
  private eLoadingStatus SetLoadingStatus(bool isRestocking, bool isCleanup)
  {
    if (isRestocking)
      return eLoadingStatus.RESTOCKING_LOADING;
    return isCleanup ? eLoadingStatus.CLEANUP_LOADING : eLoadingStatus.WALLPAPER_LOADING;
  }

  /// <summary>
  /// Flies the item along a curved path from its position to the fridge icon, with a flight time
  /// proportional to the distance.
  /// </summary>
  private void DropOffRestockItem(Transform objectToMove)
  {
    var startPosition = objectToMove.position;
    var targetPosition = m_FridgeIcon.transform.position;
    var midPoint = GetMidPoint(startPosition, targetPosition);
    var flightDuration = Vector3.Distance(startPosition, targetPosition) / MOVE_TIME_REDUCTION;
    // Reparenting happens after the start position is read, so the path starts exactly where the
    // item sat on the truck.
    objectToMove.transform.parent = m_DroppedOffParentAnchor.transform;
    // A Catmull-Rom path through three points in Sidescroller2D mode, turning to face along the
    // path.
    m_DropOffSequence.Join(objectToMove.DOPath(new Vector3[3]
    {
      startPosition,
      midPoint,
      targetPosition
    }, flightDuration, PathType.CatmullRom, PathMode.Sidescroller2D).SetLookAt(LOOK_AT_VALUE));
    // Scale-up runs for the first half of the flight and the scale-down starts at that half-way
    // delay, so the item grows to 8 and then shrinks to 0 over the next 0.3 of the flight.
    // Example: a 1500-unit hop gives flightDuration = 2 s, growing for 1 s and shrinking from 1 s to 1.6 s.
    m_DropOffSequence.Join(objectToMove.DOScale(MAX_SCALE, flightDuration * HALF_TIME).SetEase(Ease.Linear));
    // The impact particle fires when the shrink ends, at 0.8 of the flight, not when the path
    // reaches the fridge.
    m_DropOffSequence.Join(objectToMove.DOScale(MIN_SCALE, flightDuration * DOWN_SCALE_TIME_MULTIPLIER).SetDelay(flightDuration * HALF_TIME).SetEase(Ease.Linear).OnComplete(PlayHouseImpactParticle));
  }

  /// <summary>
  /// Start (0,0,0), end (400,100,5) and a height anchor at y 300 give (200,300,5).
  /// </summary>
  private Vector3 GetMidPoint(Vector3 startPos, Vector3 endPos)
  {
    return new Vector3((startPos.x + endPos.x) / 2f, m_HeightAnchor.position.y, endPos.z);
  }

  /// <summary>
  /// Plays at most one system per call and stops at the first idle one.
  /// </summary>
  private void PlayHouseImpactParticle()
  {
    for (var i = 0; i < m_HouseImpactParticleSystems.Count; i++)
      if (!m_HouseImpactParticleSystems[i].IsAlive())
      {
        m_HouseImpactParticleSystems[i].Play();
        break;
      }
  }

  /// <summary>
  /// Builds the static lists and the dictionaries that look them up.
  /// </summary>
  static LoadingScreenService()
  {
    var firstFloorTextureList = new List<string>();
    firstFloorTextureList.Add("LoadingScreenTile_Kitchen");
    firstFloorTextureList.Add("LoadingScreenTile_LivingRoom");
    FIRST_FLOOR_TEXTURE_LIST = firstFloorTextureList;
    var secondFloorTextureList = new List<string>();
    secondFloorTextureList.Add("LoadingScreenTile_Bedroom");
    secondFloorTextureList.Add("LoadingScreenTile_Bathroom");
    SECOND_FLOOR_TEXTURE_LIST = secondFloorTextureList;
    var thirdFloorTextureList = new List<string>();
    thirdFloorTextureList.Add("LoadingScreenTile_Terrace");
    thirdFloorTextureList.Add("LoadingScreenTile_Pets");
    THIRD_FLOOR_TEXTURE_LIST = thirdFloorTextureList;
    var candleNightTextureList = new List<string>();
    candleNightTextureList.Add("LoadingScreenTile_Holidays_01");
    candleNightTextureList.Add("LoadingScreenTile_Holidays_02");
    CANDLE_NIGHT_TEXTURE_LIST = candleNightTextureList;
    DOT_FULL_SCALE = new Vector3(1f, 1f, 1f);
    DOT_MEDIUM_SCALE = new Vector3(0.75f, 0.75f, 0.75f);
    DOT_SMALL_SCALE = new Vector3(0.5f, 0.5f, 0.5f);
    DOT_ZERO_SCALE = new Vector3(0f, 0f, 0f);
    DROPOFF_OBJECT_DEFAULT_LOCAL_POS = new Vector3(-0.388f, 0f, 0f);
    var originalTextureListByFloor = new Dictionary<int, List<string>>();
    originalTextureListByFloor.Add(0, FIRST_FLOOR_TEXTURE_LIST);
    originalTextureListByFloor.Add(1, SECOND_FLOOR_TEXTURE_LIST);
    originalTextureListByFloor.Add(2, THIRD_FLOOR_TEXTURE_LIST);
    FLOOR_ID_TO_ORIGINAL_WALLPAPER_TEXTURE_LIST = originalTextureListByFloor;
    // The randomized dictionary holds copies, so draining it never empties the original lists used
    // for refills.
    var randomizedTextureListByFloor = new Dictionary<int, List<string>>();
    randomizedTextureListByFloor.Add(0, new List<string>(FIRST_FLOOR_TEXTURE_LIST));
    randomizedTextureListByFloor.Add(1, new List<string>(SECOND_FLOOR_TEXTURE_LIST));
    randomizedTextureListByFloor.Add(2, new List<string>(THIRD_FLOOR_TEXTURE_LIST));
    FLOOR_ID_TO_RANDOMIZED_WALLPAPER_TEXTURE_LIST = randomizedTextureListByFloor;
    var textureListByLifeEvent = new Dictionary<LifeEvent.LifeEventID, List<string>>();
    textureListByLifeEvent.Add(LifeEvent.LifeEventID.CANDLE_NIGHT, CANDLE_NIGHT_TEXTURE_LIST);
    LIFE_EVENT_TO_WALLPAPER_TEXTURE_LIST = textureListByLifeEvent;
  }
}
