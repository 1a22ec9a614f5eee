#if !AI_AGENT

#region

using System.Collections.Generic;
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;
using DG.Tweening;
using UnityEngine;

#endregion

public class HeartMeter : MonoBehaviour
{
    #region Public Fields

    public System.Action m_OnHeartMeterGiftPayoffDone;

    #endregion

    #region Private Fields

    private const string SHADER_FILL_PROPERTY_NAME = "_PositionTop";
    public const string GIFTS_ACQUIRED_COUNT_SAVE_KEY = "GiftsAcquiredCountSaveKey";
    private const float HEARTS_REQUIREMENT_CAP = 250f;
    private const float HEARTS_REQUIREMENT_BASE_VALUE = 50f;
    private const float HEARTS_REQUIREMENT_GIFT_MULTIPLIER = 25f;
    private const float HEARTS_REQUIREMENT_GIFT_POWER = 1f / 3f;

    private const float FILL_METER_ZERO_VALUE = 0.14f;
    private const float FILL_METER_FULL_VALUE = 0.90f;
    private const float FILL_METER_PERCENTAGE_MODIFIER = 0.76f; // 90% - 14% = 76%
    private const float METER_FILL_DURATION = 1.0f;

    private const float HEART_PARTICLES_MOVE_DURATION = 1.5f;
    private const float SINE_FREQUENCY_MULTIPLIER = 10f;
    private const float SINE_ENABLED_RATIO = 0.9f;
    private const float SINE_AMPLITUDE = 80f;
    private const float HEART_SCALE_SCALE = 1.05f;
    private const float HEART_SCALE_DURATION = 0.2f;

    private const float GODRAYS_DURATION = 0.4f;
    private const float GODRAYS_FADE_DURATION = 0.1f;
    private const float GODRAYS_FADE = 0.25f;
    private const float GIFT_GODRAYS_FADE = 0.5f;

    private const float FLIP_DURATION = 0.5f;
    private const float GODRAYS_SPIN_DURATION = 4f;

    private const float GIFT_SCALE = 1.2f;
    private const float GIFT_SCALE_DURATION = 0.25f;
    private const float GIFT_SCALE_DELAY = 2f;
    private const float UPSELL_GIFT_SCALE_DELAY = 30f;

    private const float HEART_CONTAINER_LINES_APPEARANCE_DELAY = 0.35f;

    private const float HEART_MINIMUM_VALUE = 0.2f;
    private const float HEART_PANEL_SHAKE_STRENGTH = 0.2f;
    private const int HEART_PANEL_SHAKE_VIBRATION = 20;
    private const int POOL_INITIAL_SIZE = 3;

    protected static float s_LastTimeUpsellVOPlayed = 0;
    private const float FULL_HEART_TAP_HINT_WAIT_TIME = 60f;
    private const float UPSELL_HEART_TAP_HINT_WAIT_TIME = 600f;
    private const float SCENE_OPEN_WAIT_TIME = 10f;
    private const float UPSELL_VO_REPEAT_DELAY = 20f;

    private const string VIP_ICON_KEY = "Icon_VIP";
    private const string HEART_TRAIL_PARTICLE_SYSTEM_PREFB_PATH = "Prefabs/Gameplay/Wishes/HeartRewardParticleSystem";
    private const string HEART_CONTAINER_LINE_PARTICLE_SYSTEM_PREFB_PATH =
        "Prefabs/Gameplay/Wishes/HeartContainerLinesParticleSystem";
    private const string HEART_GIFT_PATH = "Prefabs/UI/HeartGiftPayoff";
    
    private const string UPSELL_POPUP_BANNER_PREFAB = "Prefabs/UI/HeartGiftPopup";
    
    private readonly Vector3 GODRAYS_ROTATION_VECTOR = new Vector3(0, 0, -60f);
    private readonly Vector3 FLIP_VECTOR = new Vector3(0, 180f, 0);
    private readonly Vector3 GODRAYS_SPIN = new Vector3(0, 0, -360f);

    [SerializeField]
    protected EliteUIPanel m_HeartPanel;

    [SerializeField]
    protected Renderer m_HeartBack;

    [SerializeField]
    protected Renderer m_HeartContainer;

    [SerializeField]
    protected Renderer m_FillMeter;

    [SerializeField]
    protected AlriLix m_GiftSprite;

    [SerializeField]
    protected AlriLix m_LockSprite;

    [SerializeField]
    protected AlriLix m_VIPLockSprite;

    [SerializeField]
    protected UIButton m_GiftButton;

    [SerializeField]
    protected HeartBalloonSpawner m_HeartBalloonSpawner;

    [SerializeField]
    protected ParticleSystem m_InactivityParticles;

    [SerializeField]
    protected Transform m_HeartPanelAnchor;

    [SerializeField]
    protected AlriLix m_GodraysSprite;

    [SerializeField]
    protected Transform m_GodraysTransform;

    protected GenericPopupObject m_UpsellPopup;

    private int m_Hearts;
    private int m_HeartsNeededForNextGift;
    private readonly Vector3 UPSELL_POPUP_POSITION = new Vector3(0f, 0f, -220f);
    private Vector3 m_WishHeartDefaultScale;
    private Sequence m_FillMeterSequence;
    private Sequence m_PayoffSequence;
    private Sequence m_GiftSequence;
    private Tweener m_GodraySpinTweener;

    private List<Tweener> m_ParticleTweeners = new List<Tweener>();
    private List<Sequence> m_SequenceList = new List<Sequence>();
    private List<ParticleSystem> m_HeartTrailParticleSystemPool = new List<ParticleSystem>();
    private List<ParticleSystem> m_HeartContainerLinesParticleSystemPool = new List<ParticleSystem>();

    private Timer m_InactivityTimer = new Timer(FULL_HEART_TAP_HINT_WAIT_TIME, false);

    private HeartGiftPayoff m_GiftPayoff;
    private bool m_DidOpenStore;
    private Timer m_SceneOpenTimer = new Timer(SCENE_OPEN_WAIT_TIME, false);

    private System.Action m_OnGiftPayoffInitialized;
    private bool m_IsInitialized = false;

    #endregion

    #region Public Properties

    public int Hearts
    {
        get { return m_Hearts; }
    }

    public UIButton GiftButton
    {
        get { return m_GiftButton; }
    }

    public bool IsInPayoff()
    {
        return m_GiftPayoff != null;
    }

    public HeartGiftPayoff GiftPayOff
    {
        get { return m_GiftPayoff; }
    }

    public Transform HeartPanelAnchor
    {
        get { return m_HeartPanelAnchor; }
    }

    public event System.Action OnGiftPayoffInitialized
    {
        add
        {
            m_OnGiftPayoffInitialized -= value;
            m_OnGiftPayoffInitialized += value;
        }
        remove
        {
            m_OnGiftPayoffInitialized -= value;
        }
    }

    #endregion

    #region Public Methods

    protected void Update()
    {
        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.Update();
        }
        if (m_SceneOpenTimer != null)
        {
            m_SceneOpenTimer.Update();
        }
    }

    public void Initialize()
    {
        if (!m_IsInitialized)
        {
            CalculateHeartsRequirement();

            m_HeartBack.gameObject.SetActive(true);
            m_HeartContainer.gameObject.SetActive(true);
            m_FillMeter.gameObject.SetActive(true);
            m_GiftSprite.gameObject.SetActive(false);
            m_GiftButton.SetActive(false);
            m_LockSprite.gameObject.SetActive(false);
            m_VIPLockSprite.gameObject.SetActive(false);
            
            m_Hearts = SaveManager.Instance.Load("SAVED_HEARTS_KEY", 0);
            m_FillMeter.material.SetFloat(SHADER_FILL_PROPERTY_NAME, GetHeartMeterRatio());
            CheckHeartPayoff(true);

            InitializePools();
            
            m_ParticleTweeners = new List<Tweener>();

            m_GiftButton.ButtonFiredResponse += OnGiftButtonTapped;
            m_InactivityTimer.IsHandlingPauseManager = true;
            m_InactivityTimer.m_OnDone = OnInactivityTimerDone;

            m_HeartBalloonSpawner.Initialize();
            m_HeartBalloonSpawner.m_OnBalloonPoppedAction = RewardHearts;
            m_WishHeartDefaultScale = transform.localScale;
            m_GodraysSprite.Alpha = 0f;

            m_IsInitialized = true;
        }
    }

    public void CleanUp()
    {
        if (m_ParticleTweeners != null)
        {
            for (int i = 0; i < m_ParticleTweeners.Count; i++)
            {
                var tweener = m_ParticleTweeners[i];
                if (tweener != null)
                {
                    tweener.Kill(false);
                    tweener = null;
                }
            }

            m_ParticleTweeners.Clear();
        }
        m_GiftButton.ButtonFiredResponse -= OnGiftButtonTapped;
        if (m_InactivityTimer != null)
        {
            m_InactivityTimer.m_OnDone = null;
            m_InactivityTimer.Stop();
        }
        foreach (var seq in m_SequenceList)
        {
            seq.Kill(false);
        }
        m_SequenceList.Clear();
        m_HeartBalloonSpawner.CleanUp();
        m_OnHeartMeterGiftPayoffDone = null;

        if (m_UpsellPopup != null)
        {
            Destroy(m_UpsellPopup.gameObject);
            m_UpsellPopup = null;
        }
    }

    public void TryShowHeartPanel(bool snap = false, bool force = false)
    {
        if (force
        || GameServices.Instance.UIService.TrayHandler.CurrentTray == null
        || GameServices.Instance.UIService.TrayHandler.CurrentTray.TrayData.GetTrayType() == GameEnums.eTrayType.CHARACTER_TRAY
        || GameServices.Instance.UIService.TrayHandler.CurrentTray.IsHidding)
        {
            if (snap)
            {
                m_HeartPanel.Show(0, false, false);
            }
            else
            {
                m_HeartPanel.Show(false, true);
            }
        }
    }

    public void HideHeartPanel(bool snap = false)
    {
        if (snap)
        {
            m_HeartPanel.Hide(0, false, false);
        }
        else
        {
            m_HeartPanel.Hide(false, true);
        }
    }

    public void ForceRewardHeart(Vector3 position, int amount)
    {
        m_HeartBalloonSpawner.SpawnBalloons(position, amount, 0, true);
    }

    public void OnStoreClosed()
    {
        if (m_DidOpenStore)
        {
            m_DidOpenStore = false;
            if (!ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell())
            {
                StartPayoff();
            }
        }
        else
        {
            UpdateUpsellVisuals();
        }
    }

    public void OnGiftAcquired()
    {
        int giftsAcquired = SaveManager.Instance.Load(GIFTS_ACQUIRED_COUNT_SAVE_KEY, 0);
        giftsAcquired++;
        SaveManager.Instance.Save(GIFTS_ACQUIRED_COUNT_SAVE_KEY, giftsAcquired);
        CalculateHeartsRequirement();
        ResetMeter();
    }

    #region Timer Handling

    public void RestartGiftHintTimer()
    {
        if (m_InactivityTimer.IsStarted)
        {
            bool isUpsell = ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell();
            m_InactivityTimer.StartTime = isUpsell ? UPSELL_HEART_TAP_HINT_WAIT_TIME : FULL_HEART_TAP_HINT_WAIT_TIME;
            m_InactivityTimer.Restart();
        }
    }

    public void PauseGiftHintTimer()
    {
        if (m_InactivityTimer.IsStarted)
        {
            m_InactivityTimer.Pause();
        }
    }

    #endregion

    #endregion

    #region Heart Functions

    public void TryPopAllBalloons()
    {
        if (m_HeartBalloonSpawner != null)
        {
            m_HeartBalloonSpawner.PopAllBalloons();
        }
    }

    public void ResetMeter()
    {
        if (!m_IsInitialized)
        {
            Initialize();
        }
        m_PayoffSequence.Kill(false);
        m_GiftSequence.Kill(false);
        m_GodraySpinTweener.Kill(false);
        m_GodraysSprite.Alpha = 0;

        transform.localEulerAngles = Vector3.zero;
        m_FillMeter.gameObject.transform.localPosition = new Vector3(0, 0, -m_FillMeter.gameObject.transform.localPosition.z);
        m_HeartBack.gameObject.SetActive(true);
        m_HeartContainer.gameObject.SetActive(true);
        m_FillMeter.gameObject.SetActive(true);
        m_GiftSprite.gameObject.SetActive(false);
        m_LockSprite.gameObject.SetActive(false);
        m_VIPLockSprite.gameObject.SetActive(false);

        m_GiftSprite.transform.localScale = Vector3.one;
        m_GodraysTransform.localEulerAngles = Vector3.zero;
        m_GiftButton.SetActive(false);

        m_Hearts = 0;
        SaveManager.Instance.Save("SAVED_HEARTS_KEY", m_Hearts);
        m_FillMeter.material.SetFloat(SHADER_FILL_PROPERTY_NAME, GetHeartMeterRatio());
    }

    protected void OnGiftButtonTapped()
    {
        if (GameServices.IsInstanceNull || GameServices.Instance.UIService.IsShowingUpsellPopup || !FlowController.IsGameSceneIdle())
        {
            return;
        }

        ApplicationServices.Instance.AudioService.ManuallyMute();

        SingletonComponent<TouchManager>.Instance.CancelAllTouches();

        m_InactivityTimer.Stop();
        if (ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell())
        {
            TryPlayUpsellVO();
            m_DidOpenStore = true;
            Telemetry.Store_Tapped_GiftUpsell();
            Telemetry.Store_Opened("GIFT_UPSELL");
            GameServices.Instance.UIService.ShowDefaultPanels(false);

            if (m_UpsellPopup == null)
            {
                var upsellPopup = Resources.Load<GenericPopupObject>(UPSELL_POPUP_BANNER_PREFAB);
                if (upsellPopup != null)
                {
                    m_UpsellPopup = Instantiate(upsellPopup, FlowManager.Instance.CurrentView.transform);
                }
            }

            if (m_UpsellPopup != null)
            {
                m_UpsellPopup.transform.localScale = Vector3.one;
                m_UpsellPopup.transform.position = UPSELL_POPUP_POSITION;
                m_UpsellPopup.transform.eulerAngles = Vector3.zero;
                m_UpsellPopup.Init(string.Empty);
            }
            else
            {
                ApplicationServices.Instance.StoreService.OpenStore();
            }
        }
        else
        {
            StartPayoff();
        }
    }

    protected void TryPlayUpsellVO()
    {
        if (Time.time - s_LastTimeUpsellVOPlayed > UPSELL_VO_REPEAT_DELAY)
        {
            s_LastTimeUpsellVOPlayed = Time.time;
            VOController.PlayVoiceOver("UPSELL_NO_MORE_GIFT_SEQUENCE", null, UPSELL_GIFT_SCALE_DELAY);
        }
    }

    #endregion

    #region Gameplay
    private void StartPayoff()
    {
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType
        (
            AndroidBackButtonService.eBackButtonType.PAYOFF_SEQUENCE
        );

        Telemetry.HeartGauge_Gift_Tapped(GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition());
        HeartGiftPayoff heartGiftPayOff = Resources.Load<HeartGiftPayoff>(HEART_GIFT_PATH);
        if (heartGiftPayOff != null)
        {
            GameServices.Instance.UIService.ShowFadeScreen(0.75f, GODRAYS_DURATION);
            GameServices.Instance.UIService.HideAllPanels(false);
            GameServices.Instance.UIService.HideMoreApps();

            m_GiftPayoff = Instantiate(heartGiftPayOff, FlowManager.Instance.CurrentView.transform);
            m_GiftPayoff.Initialize(OnGiftPayOffCompleted);
            m_GiftPayoff.StartGiftPayoff(transform.position);

            m_HeartBack.gameObject.SetActive(true);
            m_HeartContainer.gameObject.SetActive(true);
            m_FillMeter.gameObject.SetActive(true);
            m_GiftSprite.gameObject.SetActive(false);
            m_LockSprite.gameObject.SetActive(false);
            m_VIPLockSprite.gameObject.SetActive(false);

            if (m_OnGiftPayoffInitialized != null)
            {
                m_OnGiftPayoffInitialized();
            }
        }
    }

    private void RewardHearts(Vector3 startingPosition, int rewardedHearts)
    {
        if (!CameraManager.Instance.HasCamera("GameSceneCamera"))
        {
            FillMeter(rewardedHearts);
            return;
        }

        Camera sceneCamera = CameraManager.Instance["GameSceneCamera"];
        Camera guiCamera = CameraManager.Instance.GUICamera;
        Vector3 screenPosition = sceneCamera.WorldToScreenPoint(startingPosition);
        screenPosition = guiCamera.ScreenToWorldPoint(screenPosition);
        screenPosition = new Vector3(screenPosition.x, screenPosition.y, m_HeartContainer.transform.position.z);

        ParticleSystem particleSystem = RequestHeartTrailParticleSystem();
        if (particleSystem != null)
        {
            particleSystem.transform.position = screenPosition;
            particleSystem.Play();
        }

        ParticleSystem secondParticleSystem = RequestHeartTrailParticleSystem();
        if (secondParticleSystem != null)
        {
            secondParticleSystem.transform.position = screenPosition;
            secondParticleSystem.Play();
        }

        AudioManager.Instance.PlaySFX("BDH_UI_Heart2Meter", false, 0f, 1f);

        float initialDistance = Vector3.Distance(m_HeartContainer.transform.position, screenPosition);
        float xOffset = m_HeartContainer.transform.position.x - screenPosition.x;
        float yOffset = m_HeartContainer.transform.position.y - screenPosition.y;
        float maxTanWidth = Vector3.Distance(guiCamera.transform.position, m_HeartContainer.transform.position) * Mathf.Tan(guiCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float maxTanHeight = maxTanWidth * guiCamera.aspect;
        float offsetRatio = xOffset > yOffset ? xOffset / maxTanHeight : yOffset / maxTanWidth;
        float frequency = offsetRatio * SINE_FREQUENCY_MULTIPLIER;

        particleSystem.transform.LookAt(m_HeartContainer.transform);
        secondParticleSystem.transform.LookAt(m_HeartContainer.transform);

        ParticleSystem heartContainerLines = RequestHeartContainerLinesParticleSystem();
        if (heartContainerLines != null)
        {
            heartContainerLines.transform.position = new Vector3(m_HeartContainer.transform.position.x, m_HeartContainer.transform.position.y, heartContainerLines.transform.position.z);
        }

        Sequence heartContainerLinesSequence = DOTween.Sequence();
        heartContainerLinesSequence.InsertCallback(1.15f, () =>
        {
            if (heartContainerLines != null)
            {
                heartContainerLines.Play();
            }
        }).AppendInterval(heartContainerLines.main.duration).OnComplete(() =>
        {
            ReturnHeartContainerLinesToPool(heartContainerLines);
            m_SequenceList.Remove(heartContainerLinesSequence);
        });
        m_SequenceList.Add(heartContainerLinesSequence);

        Tweener tweener = particleSystem.transform.DOLocalMove(m_HeartContainer.transform.localPosition, HEART_PARTICLES_MOVE_DURATION, false).SetEase(Ease.OutSine);
        tweener.OnUpdate(() => { OnTweenerUpdate(particleSystem.transform, frequency, initialDistance, 1f); })
            .OnKill(() => OnTweenerKill(tweener, particleSystem))
                .OnComplete(() => { OnTweenerComplete(tweener, rewardedHearts); });
        m_ParticleTweeners.Add(tweener);

        Tweener secondTweener = secondParticleSystem.transform.DOLocalMove(m_HeartContainer.transform.localPosition, HEART_PARTICLES_MOVE_DURATION, false).SetEase(Ease.OutSine);
        secondTweener.OnUpdate(() => { OnTweenerUpdate(secondParticleSystem.transform, frequency, initialDistance, -1f); })
                .OnComplete(() => OnTweenerKill(secondTweener, secondParticleSystem));
        m_ParticleTweeners.Add(secondTweener);
    }

    private float GetHeartMeterRatio()
    {
        float heartRatio = (float)m_Hearts / (float)m_HeartsNeededForNextGift;
        return FILL_METER_ZERO_VALUE + (heartRatio * FILL_METER_PERCENTAGE_MODIFIER);
    }

    private void CalculateHeartsRequirement()
    {
        int giftsAcquired = SaveManager.Instance.Load(GIFTS_ACQUIRED_COUNT_SAVE_KEY, 0);
        m_HeartsNeededForNextGift = (int)Mathf.Min(HEARTS_REQUIREMENT_BASE_VALUE + HEARTS_REQUIREMENT_GIFT_MULTIPLIER * Mathf.Pow(giftsAcquired, HEARTS_REQUIREMENT_GIFT_POWER), HEARTS_REQUIREMENT_CAP);
    }

    private void FillMeter(int rewardedHearts)
    {
        if (rewardedHearts > 0 && m_Hearts < m_HeartsNeededForNextGift)
        {
            m_Hearts += rewardedHearts;
            m_GodraysTransform.localEulerAngles = Vector3.zero;

            if (m_FillMeterSequence != null)
            {
                m_FillMeterSequence.Kill(false);
                m_FillMeterSequence = null;
            }

            m_FillMeterSequence = DOTween.Sequence();
            m_FillMeterSequence.Insert(0, m_FillMeter.material.DOFloat(GetHeartMeterRatio(), SHADER_FILL_PROPERTY_NAME, METER_FILL_DURATION))
                .Join(m_HeartPanel.transform.DOShakeScale(METER_FILL_DURATION, HEART_PANEL_SHAKE_STRENGTH, HEART_PANEL_SHAKE_VIBRATION, fadeOut: true))
                .Join(transform.DOScale(HEART_SCALE_SCALE, HEART_SCALE_DURATION).SetLoops(2, LoopType.Yoyo))
                .Join(m_GodraysTransform.DOLocalRotate(GODRAYS_ROTATION_VECTOR, GODRAYS_DURATION, RotateMode.Fast))
                .Join(DOTween.To(() => { return m_GodraysSprite.Alpha; }, x => m_GodraysSprite.Alpha = x, GODRAYS_FADE, GODRAYS_FADE_DURATION))
                .Insert(0.3f, DOTween.To(() => { return m_GodraysSprite.Alpha; }, x => m_GodraysSprite.Alpha = x, 0, GODRAYS_FADE_DURATION))
                .OnComplete(() =>
            {
                CheckHeartPayoff();
                m_HeartPanel.transform.localScale = Vector3.one;
                transform.localScale = m_WishHeartDefaultScale;
            });

            SaveManager.Instance.Save("SAVED_HEARTS_KEY", m_Hearts);
        }
    }

    private void OnTweenerUpdate(Transform transform, float frequency, float initialDistance, float sinMultiplier)
    {
        float heartRatio = 1f - Vector3.Distance(m_HeartContainer.transform.position, transform.position) / initialDistance;
        if (heartRatio < SINE_ENABLED_RATIO)
        {
            transform.position += (transform.up * Mathf.Sin(Time.time * frequency) * SINE_AMPLITUDE * sinMultiplier);
        }
    }

    private void OnTweenerComplete(Tweener tweener, int rewardedHearts)
    {
        if (m_GiftSequence == null || !m_GiftSequence.IsPlaying())
        {
            FillMeter(rewardedHearts);
        }
        
        if (tweener != null)
        {
            tweener.Kill(false);
        }
    }

    private void OnTweenerKill(Tweener tweener, ParticleSystem particleSystem)
    {
        if (particleSystem != null)
        {
            particleSystem.Stop();
            ReturnHeartTrailToPool(particleSystem);
        }
        m_ParticleTweeners.Remove(tweener);
        tweener = null;
    }

    private void UpdateUpsellVisuals()
    {
        m_VIPLockSprite.gameObject.SetActive(false);
        m_LockSprite.gameObject.SetActive(false);
        bool isUpsell = ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell();
        bool heartsFull = m_Hearts >= m_HeartsNeededForNextGift;
        if(BDHPackAvailability.SubscriptionEnabled)
        {
            m_VIPLockSprite.gameObject.SetActive(isUpsell && heartsFull);
        }
        else{
            m_LockSprite.gameObject.SetActive(isUpsell && heartsFull);
        }
           
    }

    private void CheckHeartPayoff(bool isInitializing = false)
    {
        if (m_Hearts >= m_HeartsNeededForNextGift)
        {
            Telemetry.HeartGauge_Filled();
            m_GiftSprite.gameObject.SetActive(true);
            m_GodraysTransform.localEulerAngles = Vector3.zero;
            
            bool isUpsell = ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell();

            if(BDHPackAvailability.SubscriptionEnabled)
            {
                m_VIPLockSprite.gameObject.SetActive(isUpsell);
            }
            else{
                m_LockSprite.gameObject.SetActive(isUpsell);
            }
               
            if(isUpsell)
            {
                Telemetry.Upsell_Seen("GIFT_UPSELL");
            }

            m_PayoffSequence = DOTween.Sequence();
            m_PayoffSequence.Append(transform.DOLocalRotate(FLIP_VECTOR, FLIP_DURATION, RotateMode.Fast))
                .InsertCallback(0.25f, () =>
                {
                    m_HeartBack.gameObject.SetActive(false);
                    m_HeartContainer.gameObject.SetActive(false);
                    m_FillMeter.gameObject.SetActive(false);
                    m_FillMeter.gameObject.transform.localPosition = new Vector3(0, 0, -m_FillMeter.gameObject.transform.localPosition.z);
                    m_GiftButton.SetActive(true);

                    if (!isInitializing)
                    {
                        AudioManager.Instance.TryPlaySFX("BDH_UI_MeterGift");
                    }
                })
                .Join(DOTween.To(() => { return m_GodraysSprite.Alpha; }, x => m_GodraysSprite.Alpha = x, GIFT_GODRAYS_FADE, GODRAYS_FADE_DURATION));

            if (m_GiftSequence != null)
            {
                m_GiftSequence.Kill(false);
                m_GiftSequence = null;
            }

            float giftDelay = isUpsell ? UPSELL_GIFT_SCALE_DELAY : GIFT_SCALE_DELAY;

            m_GiftSequence = DOTween.Sequence();
            m_GiftSequence.Append(m_GiftSprite.transform.DOScale(Vector3.one * GIFT_SCALE, GIFT_SCALE_DURATION).SetLoops(2, LoopType.Yoyo))
                .SetDelay(giftDelay)
                .SetLoops(-1);
            m_GodraySpinTweener = m_GodraysTransform.DORotate(GODRAYS_SPIN, GODRAYS_SPIN_DURATION, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

            m_InactivityTimer.StartTime = isUpsell ? UPSELL_HEART_TAP_HINT_WAIT_TIME : FULL_HEART_TAP_HINT_WAIT_TIME;
            m_InactivityTimer.Restart();

            if(!isUpsell)
            {
                if (!isInitializing)
                {
                    VOController.PlayVoiceOver("HEART_FULL_RANDOM", OnHeartFullVOCompleted, UPSELL_GIFT_SCALE_DELAY);
                }
                else
                {
                    m_SceneOpenTimer.m_OnDone += OnHeartPayoffInitFinished;
                    m_SceneOpenTimer.Start();
                }
            }
            else
            {
                VOController.PlayVoiceOver("UPSELL_NO_MORE_GIFT_SEQUENCE", null, UPSELL_GIFT_SCALE_DELAY);
            }
        }
    }

    private void OnHeartFullVOCompleted(VoiceoverResource voResource)
    {
        if (ApplicationServices.Instance.AudioService.CanPlayOncePerSessionVO("HEART_FULL_TAP_HINT"))
        {
            ApplicationServices.Instance.AudioService.AddToOncePerGameSessionVOs("HEART_FULL_TAP_HINT");
            VOController.PlayVoiceOver("HEART_FULL_TAP_HINT", null, UPSELL_GIFT_SCALE_DELAY);
        }
    }

    private void OnHeartPayoffInitFinished()
    {
        if (ApplicationServices.Instance.LoadingScreenService.IsShowing)
        {
            m_SceneOpenTimer.Restart();
        }
        else
        {
            m_SceneOpenTimer.m_OnDone -= OnHeartPayoffInitFinished;
            if (m_Hearts >= m_HeartsNeededForNextGift)
            {
                bool isUpsell = ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell();
                m_InactivityTimer.StartTime = isUpsell ? UPSELL_HEART_TAP_HINT_WAIT_TIME : FULL_HEART_TAP_HINT_WAIT_TIME;
                m_InactivityTimer.Restart();
            }
        }
    }

    private void OnInactivityTimerDone()
    {
        bool isUpsell = ApplicationServices.Instance.WinnableObjectManagerService.IsInUpsell();
        if (!VOController.IsPlaying)
        {
            if (isUpsell)
            {
                TryPlayUpsellVO();
            }
            else
            {
                VOController.PlayVoiceOver("HEART_FULL_REMINDER", null, UPSELL_GIFT_SCALE_DELAY);
            }
        }
        m_InactivityParticles.Play();
        m_InactivityTimer.StartTime = isUpsell ? UPSELL_HEART_TAP_HINT_WAIT_TIME : FULL_HEART_TAP_HINT_WAIT_TIME;
        m_InactivityTimer.Restart();
    }

    #endregion

    #region Particle Pooling

    private void InitializePools()
    {
        for (int i = 0; i < POOL_INITIAL_SIZE; ++i)
        {
            GenerateHeartTrailParticleSystem();
            GenerateHeartContainerLinesParticleSystem();
        }
    }

    private ParticleSystem GenerateHeartTrailParticleSystem()
    {
        var particleSystemPrefab = Resources.Load<ParticleSystem>(HEART_TRAIL_PARTICLE_SYSTEM_PREFB_PATH);
        if (particleSystemPrefab != null)
        {
            ParticleSystem particleSystem = Instantiate(particleSystemPrefab, m_HeartPanel.transform.parent);
            m_HeartTrailParticleSystemPool.Add(particleSystem);
            return particleSystem;
        }

        return null;
    }

    private ParticleSystem GenerateHeartContainerLinesParticleSystem()
    {
        var particleSystemPrefab = Resources.Load<ParticleSystem>(HEART_CONTAINER_LINE_PARTICLE_SYSTEM_PREFB_PATH);
        if (particleSystemPrefab != null)
        {
            ParticleSystem particleSystem = Instantiate(particleSystemPrefab, m_HeartPanel.transform.parent);
            m_HeartContainerLinesParticleSystemPool.Add(particleSystem);
            return particleSystem;
        }

        return null;
    }

    private ParticleSystem RequestHeartTrailParticleSystem()
    {
        if (m_HeartTrailParticleSystemPool.Count > 0)
        {
            ParticleSystem particleSystem = m_HeartTrailParticleSystemPool[0];
            m_HeartTrailParticleSystemPool.RemoveAt(0);
            return particleSystem;
        }
        else
        {
            ParticleSystem extraSystem = GenerateHeartTrailParticleSystem();
            m_HeartTrailParticleSystemPool.Remove(extraSystem);
            return extraSystem;
        }
    }

    private ParticleSystem RequestHeartContainerLinesParticleSystem()
    {
        if (m_HeartContainerLinesParticleSystemPool.Count > 0)
        {
            ParticleSystem particleSystem = m_HeartContainerLinesParticleSystemPool[0];
            m_HeartContainerLinesParticleSystemPool.RemoveAt(0);
            return particleSystem;
        }
        else
        {
            ParticleSystem extraSystem = GenerateHeartContainerLinesParticleSystem();
            m_HeartContainerLinesParticleSystemPool.Remove(extraSystem);
            return extraSystem;
        }
    }

    private void ReturnHeartTrailToPool(ParticleSystem particleSystem)
    {
        particleSystem.Stop();
        m_HeartTrailParticleSystemPool.Add(particleSystem);
    }

    private void ReturnHeartContainerLinesToPool(ParticleSystem particleSystem)
    {
        particleSystem.Stop();
        m_HeartContainerLinesParticleSystemPool.Add(particleSystem);
    }

    private void OnGiftPayOffCompleted()
    {
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType
        (
            AndroidBackButtonService.eBackButtonType.DEFAULT
        );

        if (m_OnHeartMeterGiftPayoffDone != null)
        {
            m_OnHeartMeterGiftPayoffDone();
        }
    }
    #endregion
}
#endif
