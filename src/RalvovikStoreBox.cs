using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;
using TelraTia.PackDefinitionModule;
using static RalvovikStoreBox;
#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif

public class RalvovikStoreBox : MonoBehaviour
{
    private static readonly Vector3 SSP_CAMERA_DIFF = new Vector3(23f, -350f, 2242f);
    protected const float CHARACTERS_SPIN_DURATION = 0.5f;
    protected const string STORE_SPECIAL_PAYOFF_CONTROLLER_PREFAB_PATH = "Prefabs/Store/StoreSpecialPayoffController";
    protected const float CHARACTER_PAYOFF_FINAL_SCALE = 150f;
    protected const float CHARACTER_PAYOFF_CENTER_DURATION = 0.5f;
    private const float CHARACTER_PAYOFF_DURATION = 3.2f;

    #region types
    [System.Serializable]
    public class CharacterOutfit
    {
        protected const string CUSTOMIZATION_PATH = "Prefabs/Gameplay/Characters/Customizations/";

        [SerializeField] protected eStoreSequenceType m_StoreSequenceType = eStoreSequenceType.ANY;
        [SerializeField] protected List<string> m_CustomizationNames = new List<string>();
        protected List<CharacterCustomizationComponent> m_CharacterCustomizations;

        public eStoreSequenceType StoreSequenceType => m_StoreSequenceType;
        public List<CharacterCustomizationComponent> CharacterCustomizations => m_CharacterCustomizations;

        public void LoadCustomizations(Transform parent)
        {
            m_CharacterCustomizations = new List<CharacterCustomizationComponent>(m_CustomizationNames.Count);

            for (int i = 0; i < m_CustomizationNames.Count; i++)
            {
                var loadedItem = Resources.Load<InteractiveObject>(CUSTOMIZATION_PATH + m_CustomizationNames[i]);

                if (loadedItem != null)
                {
                    var customIO = Instantiate<InteractiveObject>(loadedItem);
                    customIO.gameObject.name = customIO.gameObject.name.Replace("(Clone)", string.Empty);
                    customIO.Initialize();
                    m_CharacterCustomizations.Add(customIO.GetInteractiveComponent<CharacterCustomizationComponent>());
                    customIO.gameObject.SetActive(false);
                    customIO.transform.parent = parent;
                }
            }
        }

        public void UnloadCustomizations()
        {
            for (int i = 0; i < m_CharacterCustomizations.Count; i++)
            {
                m_CharacterCustomizations[i].InteractiveObject.StartDestruction(true);
            }
        }
    }

    [System.Serializable]
    public class CharacterOutfitList
    {
        [SerializeField] protected List<string> m_PrimaryHairColors;
        [SerializeField] protected List<string> m_SecondaryHairColor;
        [SerializeField] protected List<CharacterOutfit> m_CharacterOutfits = new List<CharacterOutfit>();
        protected bool m_IsInit = false;

        protected Dictionary<eStoreSequenceType, List<CharacterOutfit>> m_CharacterOutfitsByType = new Dictionary<eStoreSequenceType, List<CharacterOutfit>>();
        protected Dictionary<eStoreSequenceType, int> m_CurrentCharacterOutfitsIndexByType = new Dictionary<eStoreSequenceType, int>();

        public int OutfitsCount => m_CharacterOutfits.Count;

        public void Init()
        {
            if (!m_IsInit)
            {
                InitOutfitDictionary();
            }

            m_IsInit = true;
        }

        public void CleanUp()
        {
            if (m_CharacterOutfitsByType != null)
            {
                foreach (var item in m_CharacterOutfitsByType)
                {
                    if (item.Value != null)
                    {
                        item.Value.Clear();
                    }
                }

                m_CharacterOutfitsByType.Clear();
                m_CharacterOutfitsByType = null;
            }

            if (m_CurrentCharacterOutfitsIndexByType != null)
            {
                m_CurrentCharacterOutfitsIndexByType.Clear();
            }
        }

        public void LoadCustomizations(Transform parent)
        {
            if (!m_IsInit)
            {
                Init();
            }

            for (int i = 0; i < m_CharacterOutfits.Count; i++)
            {
                m_CharacterOutfits[i].LoadCustomizations(parent);
                m_CharacterOutfitsByType[m_CharacterOutfits[i].StoreSequenceType].Add(m_CharacterOutfits[i]);

                if (m_CharacterOutfits[i].StoreSequenceType != eStoreSequenceType.ANY
                    && m_CharacterOutfits[i].StoreSequenceType != eStoreSequenceType.NONE)
                {
                    //we add all the destined for a specified store sequence type into the 'ANY' type list; for instance if there's a CharacterOutfit of type NORMAL
                    //what's the use of the specified types? forcing a certain outfit during store sequence (ex. Music)
                    m_CharacterOutfitsByType[eStoreSequenceType.ANY].Add(m_CharacterOutfits[i]);
                }
            }
        }

        public void UnloadCustomizations()
        {
            for (int i = 0; i < m_CharacterOutfits.Count; i++)
            {
                m_CharacterOutfits[i].UnloadCustomizations();
            }

            CleanUp();
        }

        public List<CharacterCustomizationComponent> GetNextOutfit(eStoreSequenceType storeSequenceType = eStoreSequenceType.ANY)
        {
            if (storeSequenceType == eStoreSequenceType.NONE)
            {
                storeSequenceType = eStoreSequenceType.ANY; // if any unset, ANY
            }

            m_CurrentCharacterOutfitsIndexByType[storeSequenceType]++;

            if (m_CurrentCharacterOutfitsIndexByType[storeSequenceType] >= m_CharacterOutfitsByType[storeSequenceType].Count)
            {
                m_CurrentCharacterOutfitsIndexByType[storeSequenceType] = 0;
            }

            return m_CharacterOutfitsByType[storeSequenceType][m_CurrentCharacterOutfitsIndexByType[storeSequenceType]].CharacterCustomizations;
        }

        public string GetRandomPrimaryColor()
        {
            if (m_PrimaryHairColors.Count > 0)
            {
                return m_PrimaryHairColors[UnityEngine.Random.Range(0, m_PrimaryHairColors.Count)];
            }

            return null;
        }

        public string GetRandomSecondaryColor()
        {
            if (m_SecondaryHairColor.Count > 0)
            {
                return m_SecondaryHairColor[UnityEngine.Random.Range(0, m_SecondaryHairColor.Count)];
            }

            return null;
        }

        protected void InitOutfitDictionary()
        {
            foreach (eStoreSequenceType type in System.Enum.GetValues(typeof(eStoreSequenceType)))
            {
                if (type != eStoreSequenceType.NONE)
                {
                    m_CharacterOutfitsByType.Add(type, new List<CharacterOutfit>());
                    m_CurrentCharacterOutfitsIndexByType.Add(type, 0);
                }
            }
        }
    }

    [System.Serializable]
    public class CharacterAnchorData
    {
        [SerializeField] protected GameEnums.eCharacters m_CharacterID = GameEnums.eCharacters.NONE;
        [SerializeField] protected Transform m_CharacterAnchor;
        [SerializeField] protected GameEnums.eCharacterAnimation m_StoreIdleAnimation = GameEnums.eCharacterAnimation.IDLE;
        [SerializeField] protected float m_StoreIdleIndex = 0;
        [SerializeField] protected float m_StoreSpecialIndex = 0;
        [SerializeField] protected Transform m_PurchaseSuccessfulOptionalAnchor = null;
        protected bool m_MainCharacterCustomized = false;
        protected Timer m_MainCharactersHalfSpinTimer = new Timer(0.25f);
        protected StoreCharacterSequencer m_StoreCharacterSequencer = null;

        public GameEnums.eCharacters CharacterID => m_CharacterID;
        public Transform CharacterAnchor => m_CharacterAnchor;
        public bool MainCharacterCustomized { get { return m_MainCharacterCustomized; } set { m_MainCharacterCustomized = value; } }
        public Timer MainCharactersHalfSpinTimer => m_MainCharactersHalfSpinTimer;
        public StoreCharacterSequencer StoreCharacterSequencer { get { return m_StoreCharacterSequencer; } set { m_StoreCharacterSequencer = value; } }
        public GameEnums.eCharacterAnimation StoreIdleAnimation => m_StoreIdleAnimation;
        public float StoreIdleIndex => m_StoreIdleIndex;
        public float StoreSpecialIndex => m_StoreSpecialIndex;
        public Transform PurchaseSuccessfulOptionalAnchor => m_PurchaseSuccessfulOptionalAnchor;
        public bool UseStoreCharacterSequencer => m_StoreCharacterSequencer != null && !m_StoreCharacterSequencer.IsEmpty;
    }
    #endregion

    #region public vars
    public System.Action<RalvovikStoreBox> m_OnActivatedAsMainBoxAction = null;
    public System.Action<RalvovikStoreBox> m_OnDeactivatedAsMainBox = null;
    #endregion

    public enum eStoreSequenceType
    {
        NONE,
        NORMAL,
        ANY,
        MUSIC,
        DANCE
    }

    #region custom inspector vars
    [SerializeField] protected bool m_IsInStore;
    [SerializeField] protected RalvovikStoreBuyButton m_RalvovikBuyButton;
    [SerializeField] protected int m_IdleAnimationCountBeforeNextAction = 3;
    [SerializeField] protected bool m_CustomizeCharacters = true;
    [SerializeField] protected bool m_ReactToCustomization = true;
    [SerializeField] protected bool m_PlayWaveAnimationOnBoxActivation = true;

    [Header("Lockable Specifics")]
    [PackDefinitionPack]
    [SerializeField] protected string m_Pack = null;
    [SerializeField] protected InteractiveObject m_LockableInteractiveObject = null;
    [SerializeField] protected InteractiveObject m_VideoPlayerInteractiveObject = null;

    [Header("Main Characters")]
    [SerializeField] protected List<CharacterAnchorData> m_CharacterAnchors = null;
    [SerializeField] protected List<StoreCharacterSequencer> m_StoreCharacterSequencer = new List<StoreCharacterSequencer>();
    [SerializeField] protected List<CharacterOutfitList> m_CharacterOutfitLists = new List<CharacterOutfitList>();
    [SerializeField] protected bool m_PlaySpecialAnimation = false;

    [Header("Game box attributes and variables")]
    [SerializeField] protected RendererCullingListener m_RendererCullingListener = null;
    [SerializeField] private List<GameObject> m_ObjectsToHideInPurchaseSuccess = null;

    [Header("Store Special Payoff controller related")]
    [SerializeField] protected Transform m_StoreSpecialPayoffControllerAnchor = null;

    [Header("VIP Pack Specific")]
    [SerializeField] protected bool m_IsVIPBox = false;
    [ConditionalShow("m_IsVIPBox"), SerializeField] protected StoreVIPPackRayEffect m_VIPBoxRayEffect = null;
    #endregion

    #region protected vars
    protected List<CharacterComponent> m_MainCharacterComponents = new List<CharacterComponent>();
    protected StoreSpecialPayoffController m_StoreSpecialPayoffController = null;
    protected Timer m_MainCharactersAnimationFallback = new Timer(CHARACTER_PAYOFF_DURATION);
    protected Dictionary<CharacterComponent, Tweener> m_MainCharacterSpinTweeners = new Dictionary<CharacterComponent, Tweener>();
    protected Dictionary<CharacterComponent, Tweener> m_MainCharacterSequenceBlendTweeners = new Dictionary<CharacterComponent, Tweener>();
    protected Dictionary<CharacterComponent, float> m_MainCharacterSequenceBlendFloat = new Dictionary<CharacterComponent, float>();
    protected bool m_IsMainBox = false;
    protected bool m_IsLocked = false;
    protected bool m_IsInit = false;
    protected int m_CurrentIdleAnimDoneCount = 0;
    private Sequence m_CharacterAnimationOnPurchaseSuccessSequence = null;
    #endregion

    #region properties
    public Transform WorldAnchor => m_RendererCullingListener.transform;
    public bool IsLocked => m_IsLocked;
    public string PackName => m_Pack;
    public InteractiveObject LockableInteractiveObject => m_LockableInteractiveObject;
    public bool IsCurrentlySeen => m_RendererCullingListener.IsRendererVisible;
    public RalvovikStoreBuyButton RalvovikBuyButton => m_RalvovikBuyButton;
    public List<CharacterComponent> CharacterComponents => m_MainCharacterComponents;
    public List<GameObject> ObjectsToHideInPurchaseSuccess => m_ObjectsToHideInPurchaseSuccess;
    public List<CharacterAnchorData> CharacterAnchors => m_CharacterAnchors;
    public bool HasSpecialPurchasePayoff => m_StoreSpecialPayoffController != null && (m_Pack == "UnlockAll" || m_Pack == "SubscriptionExclusive");
    public StoreVIPPackRayEffect VIPPackRayEffect => m_VIPBoxRayEffect;
    #endregion

    #region mono methods
    protected void OnDestroy()
    {
        if (!m_IsInStore && !ApplicationServices.IsInstanceNull)
        {
            ApplicationServices.Instance.StoreService.UnregisterBoxFromGameScene(this);
        }

        CleanUp(true);
    }

    protected void Update()
    {
        if (m_CharacterAnchors != null)
        {
            for (int i = 0; i < m_CharacterAnchors.Count; i++)
            {
                if (m_CharacterAnchors[i].MainCharactersHalfSpinTimer != null)
                {
                    m_CharacterAnchors[i].MainCharactersHalfSpinTimer.Update();
                }
            }
        }

        m_MainCharactersAnimationFallback.Update();
    }
    #endregion

    #region public methods
    public virtual void CleanUp(bool onDestroy = false)
    {
        m_OnActivatedAsMainBoxAction = null;
        m_OnDeactivatedAsMainBox = null;

        if(m_CharacterAnimationOnPurchaseSuccessSequence != null)
        {
            m_CharacterAnimationOnPurchaseSuccessSequence.Kill();
        }

        if (m_MainCharacterComponents != null)
        {
            m_MainCharacterComponents.Clear();

            if (onDestroy)
            {
                m_MainCharacterComponents = null;
            }
        }

        if (m_MainCharacterSpinTweeners != null)
        {
            foreach (var item in m_MainCharacterSpinTweeners)
            {
                if (item.Value != null)
                {
                    item.Value.Kill();
                }
            }

            m_MainCharacterSpinTweeners.Clear();

            if (onDestroy)
            {
                m_MainCharacterSpinTweeners = null;
            }
        }

        if (m_MainCharacterSequenceBlendTweeners != null)
        {
            foreach (var item in m_MainCharacterSequenceBlendTweeners)
            {
                if (item.Value != null)
                {
                    item.Value.Kill();
                }
            }

            m_MainCharacterSequenceBlendTweeners.Clear();

            if (onDestroy)
            {
                m_MainCharacterSequenceBlendTweeners = null;
            }
        }

        if (m_CharacterAnchors != null)
        {
            for (int i = 0; i < m_CharacterAnchors.Count; i++) 
            {
                m_CharacterAnchors[i].MainCharactersHalfSpinTimer.Stop();
            }
        }        
        m_MainCharactersAnimationFallback.Stop();
        m_MainCharactersAnimationFallback.m_OnDone = null;

        if (m_StoreSpecialPayoffController != null)
        {
            m_StoreSpecialPayoffController.CleanUp();
        }
    }

    /// <summary>
    /// Initialize the box assuming it is locked or unlocked based on the account profile
    /// </summary>
    public virtual void InitializeBox()
    {
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            var characterAnchor = m_CharacterAnchors[i];
            Timer timer = characterAnchor.MainCharactersHalfSpinTimer;
            if (timer != null)
            {
                timer.IsHandlingPauseManager = false;
                int characterIndex = i;
                timer.m_OnDone = () => { OnHalfSpinDone(characterIndex); };
            }
        }

        bool isLocked = !LockableItem.IsPackUnlocked(m_Pack);
        InitializeBox(isLocked);
    }

    public virtual void InitializeBox(bool isLocked)
    {
        if (!m_IsInit)
        {
            m_IsInit = true;
            m_IsLocked = isLocked;

            if (m_IsInStore)
            {
                var tierStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.CHARACTER_TRAY_RENDERING);
                if (tierStatus == BDHTierSystemService.eFeatureStatus.HIGH || tierStatus == BDHTierSystemService.eFeatureStatus.MID)
                {
                    InitializeCharacters();
                }
            }
            else
            {
                ApplicationServices.Instance.StoreService.RegisterBoxFromGameScene(this);
                InitializeRendererCullingListener();
            }

            if (m_LockableInteractiveObject != null)
            {
                m_LockableInteractiveObject.Initialize();
            }

            if (m_VideoPlayerInteractiveObject != null)
            {
                m_VideoPlayerInteractiveObject.Initialize();
            }

            if (m_Pack == "UnlockAll" || m_Pack == "SubscriptionExclusive")
            {
                //spawn payoff if needed
                m_StoreSpecialPayoffController = Instantiate(Resources.Load<StoreSpecialPayoffController>(STORE_SPECIAL_PAYOFF_CONTROLLER_PREFAB_PATH));
                m_StoreSpecialPayoffController.transform.parent = FlowManager.Instance.CurrentView.transform;
                m_StoreSpecialPayoffController.transform.ResetLocalValues();

                if(CameraManager.Instance.HasCamera("StoreMainCamera"))
                {
                    var storeCamera = CameraManager.Instance["StoreMainCamera"];
                    m_StoreSpecialPayoffController.transform.position = storeCamera.transform.position + SSP_CAMERA_DIFF;
                }
            }

            if (m_StoreSpecialPayoffController != null)
            { 
                m_StoreSpecialPayoffController.Initialize(m_Pack);
            }
        }
    }

    public void ActivateAsMainBox()
    {
        m_IsMainBox = true;
        InitSequencers();
        m_OnActivatedAsMainBoxAction?.Invoke(this);

        if (m_PlayWaveAnimationOnBoxActivation)
        {
            PlayWaveAnimation();
        }
        else if(m_PlaySpecialAnimation)
        {
            PlaySpecialIdleAnim();
        }

        m_CurrentIdleAnimDoneCount = 0;
        CustomizeCharacters(true);
    }

    public void DeactivateAsMainBox()
    {
        m_IsMainBox = false;
        m_OnDeactivatedAsMainBox?.Invoke(this);
    }

    public void ReturnCustomizations(List<CharacterCustomizationComponent> characterCustomizationComponents)
    {
        for (int i = 0; i < characterCustomizationComponents.Count; i++)
        {
            characterCustomizationComponents[i].InteractiveObject.transform.parent = this.transform;
            characterCustomizationComponents[i].InteractiveObject.gameObject.SetActive(false);
        }
    }

    public void UnlockBox()
    {
        m_IsLocked = false;
        DeactivateAsMainBox();
        ApplicationServices.Instance.StoreService.RemoveFromCurrentlySeenBoxes(this);
    }

    public void TriggerCharacterPurchaseAnimations(System.Action onAnimationDone)
    {
        DeactivateAsMainBox();

        if (HasSpecialPurchasePayoff)
        {
            m_StoreSpecialPayoffController.SetupPayOffElements();
            m_StoreSpecialPayoffController.PlayPayoffSequence(onAnimationDone);
        }
        else
        {
            PlaySinglePackPurchasePayoff(onAnimationDone);
        }
    }
    #endregion

    #region protected methods
    protected virtual void InitializeCharacters()
    {
        LoadMainCharacterOutfits();
        InitSequencers();

        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            CharacterAnchorData characterAnchor = m_CharacterAnchors[i];

            if (characterAnchor.CharacterID != GameEnums.eCharacters.NONE)
            {
                LoadCharacter(characterAnchor.CharacterID, characterAnchor.CharacterAnchor);
            }
        }

        for (int i = 0; i < m_MainCharacterComponents.Count; i++)
        {
            int characterIndex = i;
            m_MainCharacterComponents[i].CharacterAnimationController.m_OnStoreIdleAnimDone += () => { OnCharacterAnimDone(characterIndex); };
            m_MainCharacterComponents[i].CharacterAnimationController.m_OnStoreWaveAnimDone += OnCharacterWaveAnimDone;
        }

        DelayCall.ByOneFrame(() =>
        {
            if (this != null)
            {
                PlayInitialAnimation();
            }
        });
    }

    protected void InitSequencers()
    {
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            if (m_StoreCharacterSequencer != null && m_StoreCharacterSequencer.Count > i)
            {
                m_StoreCharacterSequencer[i].Init();
                m_CharacterAnchors[i].StoreCharacterSequencer = m_StoreCharacterSequencer[i];
            }
        }
    }

    protected void LoadCharacter(GameEnums.eCharacters characterID, Transform anchor)
    {
        InteractiveObject interactiveObj = CharacterData.InstantiateCharacter(characterID);
        if (interactiveObj != null)
        {
            var characterComponent = interactiveObj.GetInteractiveComponent<CharacterComponent>();
            characterComponent.IsTrayCharacter = true;
            interactiveObj.Initialize();
            characterComponent.SetAsUICharacter();
            interactiveObj.transform.parent = anchor;
            interactiveObj.transform.localScale = Vector3.one;
            interactiveObj.transform.localPosition = Vector3.zero;
            interactiveObj.transform.localEulerAngles = Vector3.zero;
            characterComponent.CharacterCustomizations.SetToLayer(GameConstants.LayerInfo.Layers.STORE_LAYER);
            m_MainCharacterComponents.Add(characterComponent);
        }
    }

    protected void LoadMainCharacterOutfits()
    {
        for (int i = 0; i < m_CharacterOutfitLists.Count; i++)
        {
            m_CharacterOutfitLists[i].LoadCustomizations(transform);
        }
    }

    protected void OnCharacterAnimDone(int characterIndex)
    {
        if (m_IsMainBox)
        {
            if (m_CharacterAnchors[characterIndex].UseStoreCharacterSequencer)
            {
                var currentSequenceUnit = m_CharacterAnchors[characterIndex].StoreCharacterSequencer.CurrentSequenceUnit;

                currentSequenceUnit.CurrentAnimationLoop++;

                if (currentSequenceUnit.CurrentAnimationLoop > currentSequenceUnit.AnimationLoop)
                {
                    currentSequenceUnit.CurrentAnimationLoop = 0;
                    m_MainCharacterComponents[characterIndex].CharacterHandsManager.ClearHandsInStore();

                    currentSequenceUnit.EndSequence();

                    var nextSequenceUnit = m_CharacterAnchors[characterIndex].StoreCharacterSequencer.GetNextSequenceUnit();

                    if (nextSequenceUnit != null)
                    {
                        SnapToNextSequenceUnitAnimation(nextSequenceUnit, characterIndex);

                        if (nextSequenceUnit.InteractiveObject != null)
                        {
                            nextSequenceUnit.InteractiveObject.transform.position = m_MainCharacterComponents[characterIndex].CharacterHandsManager.transform.position;
                            m_MainCharacterComponents[characterIndex].CharacterHandsManager.GiveObjectInStore(nextSequenceUnit.InteractiveObject);
                        }
                    }

                    if (m_CustomizeCharacters)
                    {
                        CustomizeCharacter(false, characterIndex);
                    }
                }
            }
            else
            {
                if (characterIndex == 0)
                {
                    m_CurrentIdleAnimDoneCount += 1;

                    if (m_CurrentIdleAnimDoneCount >= m_IdleAnimationCountBeforeNextAction)
                    {
                        m_CurrentIdleAnimDoneCount = 0;

                        if (m_CustomizeCharacters)
                        {
                            CustomizeCharacters(false);
                        }

                        if (m_PlaySpecialAnimation)
                        {
                            PlaySpecialIdleAnim();
                        }
                    }
                }                
            }
        }
    }

    protected void SnapToNextSequenceUnitAnimation(StoreCharacterSequencer.StoreCharacterSequenceUnit storeCharacterSequenceUnit, int characterIndex)
    {
        m_MainCharacterComponents[characterIndex].CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.STORE_IDLE_INDEX, storeCharacterSequenceUnit.AnimationIndex);
    }

    protected void BlendToNextSequenceUnitAnimation(StoreCharacterSequencer.StoreCharacterSequenceUnit storeCharacterSequenceUnit, int characterIndex)
    {
        var characterComponent = m_MainCharacterComponents[characterIndex];
        if (m_MainCharacterSequenceBlendTweeners.ContainsKey(characterComponent))
        {
            m_MainCharacterSequenceBlendTweeners[characterComponent].Kill();
        }

        float currentStoreIdleFloat = characterComponent.CharacterAnimationController.GetBodyAnimatorFloat(GameEnums.eCharacterAnimationFloats.STORE_IDLE_INDEX);

        if (!m_MainCharacterSequenceBlendFloat.ContainsKey(characterComponent))
        {
            m_MainCharacterSequenceBlendFloat.Add(characterComponent, 0);
        }

        var localTweener = DOTween.To(() => currentStoreIdleFloat, (x) => { m_MainCharacterSequenceBlendFloat[characterComponent] = x; }, (float)storeCharacterSequenceUnit.AnimationIndex, 0.3f)
                                  .OnUpdate(OnSequenceBlendFloatUpdate);

        if (m_MainCharacterSequenceBlendTweeners.ContainsKey(characterComponent))
        {
            m_MainCharacterSequenceBlendTweeners[characterComponent] = localTweener;
        }
        else
        {
            m_MainCharacterSequenceBlendTweeners.Add(characterComponent, localTweener);
        }

        if (!m_MainCharacterComponents[characterIndex].CharacterAnimationController.IsStoreIdleAnimPlaying)
        {
            m_MainCharacterComponents[characterIndex].CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.STORE_IDLE);
        }
    }

    protected void OnSequenceBlendFloatUpdate()
    {
        int index = 0;
        foreach (var item in m_MainCharacterSequenceBlendTweeners)
        {
            if (item.Value != null && item.Value.IsPlaying())
            {
                m_MainCharacterComponents[index].CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.STORE_IDLE_INDEX, m_MainCharacterSequenceBlendFloat[m_MainCharacterComponents[index]]);
            }

            index += 1;
        }
    }

    protected void OnCharacterWaveAnimDone()
    {
        if (m_IsMainBox)
        {
            if (m_CustomizeCharacters)
            {
                CustomizeCharacters(false);
            }
        }
    }

    protected void CustomizeCharacters(bool forceSkipSpin)
    {
        for (int i = 0; i < m_MainCharacterComponents.Count; i++)
        {
            CustomizeCharacter(forceSkipSpin, i);
        }
    }

    protected void CustomizeCharacter(bool forceSkipSpin, int characterIndex)
    {
        if (!m_CharacterAnchors[characterIndex].MainCharacterCustomized)
        {
            m_CharacterAnchors[characterIndex].MainCharacterCustomized = true;

            if (m_CharacterOutfitLists.Count > characterIndex && m_CharacterOutfitLists[characterIndex].OutfitsCount > 0)
            {
                eStoreSequenceType currentStoreSequenceType = GetCurrentStoreSequenceType(characterIndex);
                CustomizeCharacterWithCustomizations(m_MainCharacterComponents[characterIndex], m_CharacterOutfitLists[characterIndex].GetNextOutfit(currentStoreSequenceType));
            }
        }
        else if (!forceSkipSpin)
        {
            if (m_CharacterOutfitLists.Count > characterIndex && m_CharacterOutfitLists[characterIndex].OutfitsCount > 1)
            {
                SpinMainCharacter(m_MainCharacterComponents[characterIndex]);
            }
        }
    }

    protected void ApplyRandomHairColor(CharacterCustomizations characterCustomizations, CharacterOutfitList characterOutfit)
    {
        var primCol = characterOutfit.GetRandomPrimaryColor();
        var secCol = characterOutfit.GetRandomSecondaryColor();

        if (!string.IsNullOrEmpty(primCol) && !string.IsNullOrEmpty(secCol))
        {
            ChangeHairColor(primCol, characterCustomizations);
            ChangeHairColor(secCol, characterCustomizations, false);

            if (m_IsInStore)
            {
                characterCustomizations.SwitchTo3LightsShaders();
                characterCustomizations.SetToLayer(GameConstants.LayerInfo.Layers.STORE_LAYER);
            }
        }
    }

    protected void SpinMainCharacter(CharacterComponent characterComponent)
    {
        if (m_MainCharacterSpinTweeners.ContainsKey(characterComponent))
        {
            m_MainCharacterSpinTweeners[characterComponent].Kill();
        }

        characterComponent.InteractiveObject.transform.localEulerAngles = Vector3.zero;

        var localTweener = characterComponent.InteractiveObject.transform.DOLocalRotate(new Vector3(0, 720, 0), CHARACTERS_SPIN_DURATION, RotateMode.LocalAxisAdd)
                                                                               .SetEase(Ease.InOutQuad);

        if (m_MainCharacterSpinTweeners.ContainsKey(characterComponent))
        {
            m_MainCharacterSpinTweeners[characterComponent] = localTweener;
        }
        else
        {
            m_MainCharacterSpinTweeners.Add(characterComponent, localTweener);
        }

        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            if (m_CharacterAnchors[i].CharacterID == characterComponent.CharacterName)
            {
                m_CharacterAnchors[i].MainCharactersHalfSpinTimer.Start();
            }
        }
    }

    protected void OnHalfSpinDone(int characterIndex)
    {        
        if (m_CharacterOutfitLists[characterIndex].OutfitsCount > 1)
        {
            eStoreSequenceType currentStoreSequenceType = GetCurrentStoreSequenceType(characterIndex);
            var customizations = m_CharacterOutfitLists[characterIndex].GetNextOutfit(currentStoreSequenceType);
            CustomizeCharacterWithCustomizations(m_MainCharacterComponents[characterIndex], customizations);

            ApplyRandomHairColor(m_MainCharacterComponents[characterIndex].CharacterCustomizations, m_CharacterOutfitLists[characterIndex]);
            PlayHalfSpinDoneAnimation(m_MainCharacterComponents[characterIndex]);
        }
    }

    protected virtual void PlayHalfSpinDoneAnimation(CharacterComponent characterComponent)
    {
        if (!m_ReactToCustomization)
        {
            return;
        }

        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            if (m_CharacterAnchors[i].CharacterID == characterComponent.CharacterName && m_CharacterAnchors[i].UseStoreCharacterSequencer)
            {
                return;
            }            
        }

        characterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.STORE_CUSTOMIZATION_REACTION_INDEX, Random.Range(0, 5));

        if (characterComponent.CharacterAnimationController.IsStoreCustomizationReactionAnimPlaying || characterComponent.CharacterAnimationController.IsStoreWaveAnimPlaying)
        {
            return;
        }

        if (characterComponent.CharacterAnimationController.IsStoreIdleAnimPlaying)
        {
            characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.STORE_CUSTOMIZATION_REACTION, true);
        }
        else
        {
            characterComponent.CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.STORE_CUSTOMIZATION_REACTION);
        }
    }

    protected void CustomizeCharacterWithCustomizations(CharacterComponent characterComponent, List<CharacterCustomizationComponent> characterCustomizationComponents)
    {
        characterComponent.CharacterCustomizations.RemoveAllCustomizations();
        characterComponent.CharacterCustomizations.CurrentRalvovikStoreBox = this;

        for (int i = 0; i < characterCustomizationComponents.Count; i++)
        {
            if (characterCustomizationComponents[i] != null)
            {
                characterCustomizationComponents[i].InteractiveObject.gameObject.SetActive(true);

                characterComponent.CharacterCustomizations.OnCustomizationDroppedOnCharacter(characterCustomizationComponents[i]);
            }
            else
            {
                Debug.LogWarning("Invalid customization component");
            }
        }

        if (m_IsInStore)
        {
            characterComponent.SetAsUICharacter();
            characterComponent.CharacterCustomizations.SetToLayer(GameConstants.LayerInfo.Layers.STORE_LAYER);
            characterComponent.CharacterHandsManager.SetToLayer(GameConstants.LayerInfo.Layers.STORE_LAYER);
        }
    }

    protected virtual void PlayInitialAnimation()
    {
        for (int i = 0; i < m_MainCharacterComponents.Count; i++)
        {
            if (m_CharacterAnchors[i].UseStoreCharacterSequencer)
            {
                var nextSequenceUnit = m_CharacterAnchors[i].StoreCharacterSequencer.GetNextSequenceUnit();

                if (nextSequenceUnit != null)
                {
                    if (nextSequenceUnit.InteractiveObject != null)
                    {
                        nextSequenceUnit.InteractiveObject.transform.position = m_MainCharacterComponents[i].CharacterHandsManager.transform.position;
                        m_MainCharacterComponents[i].CharacterHandsManager.GiveObjectInStore(nextSequenceUnit.InteractiveObject);
                    }

                    m_MainCharacterComponents[i].CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.STORE_IDLE);
                    m_MainCharacterComponents[i].CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.STORE_IDLE_INDEX, nextSequenceUnit.AnimationIndex);
                }
            }
            else
            {
                m_MainCharacterComponents[i].CharacterAnimationController.PlayAnimation(m_CharacterAnchors[i].StoreIdleAnimation);
                m_MainCharacterComponents[i].CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.STORE_IDLE_INDEX, m_CharacterAnchors[i].StoreIdleIndex);
            }
        }
    }

    protected virtual void PlayWaveAnimation()
    {
        for (int i = 0; i < m_MainCharacterComponents.Count; i++)
        {
            if (m_MainCharacterComponents[i].CharacterAnimationController.IsStoreIdleAnimPlaying)
            {
                m_MainCharacterComponents[i].CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.STORE_WAVE, true);
            }
            else if (!m_MainCharacterComponents[i].CharacterAnimationController.IsStoreCustomizationReactionAnimPlaying && !m_MainCharacterComponents[i].CharacterAnimationController.IsStoreWaveAnimPlaying)
            {
                m_MainCharacterComponents[i].CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.STORE_WAVE);
            }
        }
    }

    protected void PlaySpecialIdleAnim()
    {
        for (int i = 0; i < m_MainCharacterComponents.Count; i++)
        {
            m_MainCharacterComponents[i].CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.STORE_SPECIAL_INDEX, m_CharacterAnchors[i].StoreSpecialIndex);

            if (m_MainCharacterComponents[i].CharacterAnimationController.IsStoreIdleAnimPlaying)
            {
                m_MainCharacterComponents[i].CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.STORE_SPECIAL, true);
            }
            else if (!m_MainCharacterComponents[i].CharacterAnimationController.IsStoreSpecialAnimPlaying)
            {
                m_MainCharacterComponents[i].CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.STORE_SPECIAL);
            }
        }
    }

    protected eStoreSequenceType GetCurrentStoreSequenceType(int characterIndex)
    {
        var storeSequenceType = eStoreSequenceType.ANY;

        if (m_CharacterAnchors[characterIndex].UseStoreCharacterSequencer)
        {
            var currentStoreCharacterSequencer = m_CharacterAnchors[characterIndex].StoreCharacterSequencer;

            if (currentStoreCharacterSequencer != null)
            {
                var currentSequenceUnit = currentStoreCharacterSequencer.CurrentSequenceUnit;

                if (currentSequenceUnit != null)
                {
                    storeSequenceType = currentSequenceUnit.StoreSequenceType;
                }
            }
        }

        return storeSequenceType;
    }

    protected void InitializeRendererCullingListener()
    {
        if (m_RendererCullingListener != null)
        {
            m_RendererCullingListener.OnVisible += OnBoxBecameVisible;
            m_RendererCullingListener.OnInvisible += OnBoxBecameInvisible;

            if (m_RendererCullingListener.IsRendererVisible)
            {
                OnBoxBecameVisible();
            }
        }        
    }

    protected void OnBoxBecameVisible()
    {
        if (ApplicationServices.IsInstanceNull)
        {
            return;
        }

        if (m_IsLocked)
        {
            ApplicationServices.Instance.StoreService.AddToCurrentlySeenBoxes(this);
        }
    }

    protected void OnBoxBecameInvisible()
    {
        if (ApplicationServices.IsInstanceNull)
        {
            return;
        }

        if (m_IsLocked)
        {
            ApplicationServices.Instance.StoreService.RemoveFromCurrentlySeenBoxes(this);
        }
    }

    protected void PlaySinglePackPurchasePayoff(System.Action onSequenceDone)
    {
        m_CharacterAnimationOnPurchaseSuccessSequence.Destroy();
        m_CharacterAnimationOnPurchaseSuccessSequence = DOTween.Sequence();

#pragma warning disable 618
        m_MainCharactersAnimationFallback.m_OnDone += () =>
        {
            m_MainCharactersAnimationFallback.m_OnDone = null;
            onSequenceDone.SafeInvoke();
        };
#pragma warning restore 618
        m_MainCharactersAnimationFallback.Start();

        if (m_MainCharacterComponents.Count > 0)
        {
            m_MainCharacterComponents[0].CharacterAnimationController.m_OnStoreBuyReactionAnimDone += () =>
            {
#pragma warning disable 618
                m_MainCharactersAnimationFallback.m_OnDone = null;
#pragma warning restore 618
                m_MainCharactersAnimationFallback.Stop();
                onSequenceDone.SafeInvoke();
            };
        }

        for (int i = 0; i < m_MainCharacterComponents.Count; i++)
        {
            var characterComponent = m_MainCharacterComponents[i];

            characterComponent.InteractiveObject.transform.SetParent(FlowManager.Instance.CurrentView.transform);

            Vector3 finalScale = new Vector3(Mathf.Sign(characterComponent.InteractiveObject.transform.localScale.x) * CHARACTER_PAYOFF_FINAL_SCALE,
                CHARACTER_PAYOFF_FINAL_SCALE, CHARACTER_PAYOFF_FINAL_SCALE);
            characterComponent.CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.IDLE);

            m_CharacterAnimationOnPurchaseSuccessSequence.Join(characterComponent.InteractiveObject.transform.DOScale(finalScale, CHARACTER_PAYOFF_CENTER_DURATION))
                .Join(characterComponent.InteractiveObject.transform.DORotate(Vector3.zero, CHARACTER_PAYOFF_CENTER_DURATION, RotateMode.Fast))
                .Join(characterComponent.InteractiveObject.transform.DOMove(GetPurchaseSuccessfulCharacterAnchor(characterComponent.CharacterName), CHARACTER_PAYOFF_CENTER_DURATION).OnComplete(() =>
                {
                    characterComponent.CharacterAnimationController.PlayAnimation(GameEnums.eCharacterAnimation.STORE_BUY_REACTION);
                }));
        }
    }

    protected void ChangeHairColor(string itemId, CharacterCustomizations characterCustomizations, bool primaryColor = true)
    {
        Texture tex = ApplicationServices.Instance.CharacterHairColorationService.GetHairTexture(itemId);
        if(tex != null
           && characterCustomizations != null
           && tex != null)
        {
            if (primaryColor)
            {
                characterCustomizations.HairBaseTexture = tex;
            }
            else
            {
                characterCustomizations.HairHighlightTexture = tex;
            }
        }
    }

    private Vector3 GetPurchaseSuccessfulCharacterAnchor(GameEnums.eCharacters character)
    {
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            var anchorData = m_CharacterAnchors[i];
            if (anchorData.CharacterID.Equals(character) && anchorData.PurchaseSuccessfulOptionalAnchor != null)
            {
                return anchorData.PurchaseSuccessfulOptionalAnchor.position;
            }
        }

        return Vector3.zero;
    }
    #endregion
}
