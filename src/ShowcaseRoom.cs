/*
 * Represents one selectable room of the main menu house. It keeps per-renderer material copies for
 * lighting and transparency, picks the room button's sprite from feature and life event rules, and
 * spawns life-event furniture and inner wall elements. Initialize must be called before use: it
 * makes the material copies, stores the tap callback, subscribes to the collider button, applies
 * the sprite rules and loads the life event elements. A tap cancels touches and reports the room
 * through the callback. StartTransitionToGameScene zooms the main menu camera to m_ZoomAnchor,
 * then triggers the PLAY flow with this room's ID.
 */
using Landano.Advertisements;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Pelsavia.LifeEvents.LifeEvent;

public class ShowcaseRoom : MonoBehaviour
{
    private const float FADE_DURATION = 1.5f;
    private const float ZOOM_IN_DURATION = 1.5f;

    private const string LIFE_EVENT_FURNITURE_FOLDER_PATH = "Prefabs/MainMenu/Rooms/LifeEventElements/Furnitures";
    private const string LIFE_EVENT_INNER_WALLS_FOLDER_PATH = "Prefabs/MainMenu/Rooms/LifeEventElements/InnerWalls";

    /// <summary>
    /// Groups mesh renderers whose materials are driven together; each renderer gets its own
    /// material copy so the shared asset is never altered.
    /// </summary>
    [Serializable]
    public class VectorsRenderersPair
    {
        public List<Transform> m_DirectionalVectors;
        public List<MeshRenderer> m_MeshRenderers;
        protected Dictionary<MeshRenderer, Material> m_RendererToMaterial = new Dictionary<MeshRenderer, Material>();

        public void Initialize()
        {
            for (int i = 0; i < m_MeshRenderers.Count; i++)
            {
                // Copying sharedMaterial and assigning the copy gives this renderer a private
                // instance, and the dictionary keeps it so CleanUp can destroy it. Each renderer
                // may appear only once in m_MeshRenderers, and Initialize may run only once,
                // because Dictionary.Add throws on a repeated key.
                Material copyMaterial = new Material(m_MeshRenderers[i].sharedMaterial);
                m_MeshRenderers[i].material = copyMaterial;
                m_RendererToMaterial.Add(m_MeshRenderers[i], copyMaterial);
            }
        }

        public void UpdateTransparency(float transparency)
        {
            foreach (KeyValuePair<MeshRenderer, Material> pair in m_RendererToMaterial)
            {
                // Only the copies recorded in Initialize are touched, so renderers added to the
                // list afterwards are ignored.
                pair.Value.SetFloat("_Transparency", transparency);
            }
        }

        public void UpdateLighting(MainMenuVFXHandler.LightData lightData)
        {
            Dictionary<string, Vector4> attributes = lightData.LightAttributes;
            // Every light attribute is written onto every copied material, with the key used as
            // the shader property name; two attributes and three renderers give six SetVector
            // calls.
            foreach (KeyValuePair<string, Vector4> attribute in attributes)
            {
                foreach (KeyValuePair<MeshRenderer, Material> pair in m_RendererToMaterial)
                {
                    pair.Value.SetVector(attribute.Key, attribute.Value);
                }
            }
        }

        public void CleanUp()
        {
            foreach (KeyValuePair<MeshRenderer, Material> pair in m_RendererToMaterial)
            {
                // Destroys the material copies made in Initialize; the dictionary is then nulled,
                // so UpdateTransparency and UpdateLighting must not be called after this.
                Destroy(pair.Value);
            }
            m_RendererToMaterial.Clear();
            m_RendererToMaterial = null;
        }
    }

    /// <summary>
    /// One rule for the room button: if its life event or feature check matches, it sets the sprite
    /// name and scale and enables its objects.
    /// </summary>
    [Serializable]
    public class ButtonSpriteByFeatureData
    {
        [SerializeField]
        protected int m_Priority = default;
        [SerializeField]
        protected bool m_CheckForFeatureStatus = default;
        [SerializeField]
        protected FeatureByPlatformService.eFeatureType m_FeatureType = default;
        [SerializeField]
        protected FeatureByPlatformService.eFeatureState m_FeatureState = default;
        [SerializeField]
        protected bool m_CheckForLifeEvents = default;
        [SerializeField]
        protected LifeEventID m_LifeEventID = LifeEventID.NONE;
        [SerializeField]
        protected string m_SpriteName = default;
        [SerializeField]
        protected Vector3 m_SpriteLocalScale = Vector3.one;
        [SerializeField]
        protected List<GameObject> m_GameObjectsToEnable = new List<GameObject>();

        public int Priority
        {
            get { return m_Priority; }
        }

        public bool TryChangeSpriteNames(AlriLix alriLix, bool ForceDisableGameObjects)
        {
            bool lifeEventCondition = false;
            bool featureCondition = false;

            // Without an ApplicationServices instance neither check can pass, so the entry is not
            // applied and its objects are disabled.
            if (!ApplicationServices.IsInstanceNull)
            {
                // If m_LifeEventID is left at NONE with this check enabled, it matches whenever
                // the active ID is also NONE.
                if (m_CheckForLifeEvents && ApplicationServices.Instance.LifeEventService.ActiveLifeEventID == m_LifeEventID)
                {
                    lifeEventCondition = true;
                }

                if (m_CheckForFeatureStatus && ApplicationServices.Instance.FeatureByPlatformService.GetFeatureState(m_FeatureType) == m_FeatureState)
                {
                    featureCondition = true;
                }
            }

            // Either check alone is enough, but ForceDisableGameObjects overrides both.
            bool shouldApplyButton = (lifeEventCondition || featureCondition) && !ForceDisableGameObjects;

            if (shouldApplyButton)
            {
                alriLix.CurrentSprite = m_SpriteName;
                alriLix.transform.localScale = m_SpriteLocalScale;
            }

            // The objects follow the result both ways, enabled when applied and disabled
            // otherwise, so an entry that loses also hides anything it would have shown.
            for (int i = 0; i < m_GameObjectsToEnable.Count; i++)
            {
                m_GameObjectsToEnable[i].SetActive(shouldApplyButton);
            }

            return shouldApplyButton;
        }
    }

    [SerializeField]
    protected List<VectorsRenderersPair> m_VectorsRenderersPair = default;
    [SerializeField]
    protected Transform m_ZoomAnchor = default;
    [SerializeField]
    protected Transform m_FurnitureContainer = default;
    [SerializeField]
    protected Transform m_InnerWallsContainer = default;
    [SerializeField]
    protected UIButton m_ColliderButton = default;
    [SerializeField]
    protected string m_RoomID = default;
    [SerializeField]
    protected List<ButtonSpriteByFeatureData> m_ButtonSpriteDatas = new List<ButtonSpriteByFeatureData>();
    [SerializeField]
    protected AlriLix m_RoomButtonSprite = default;

    [Header("Life Event Elements")]
    [SerializeField]
    protected List<MainMenuLifeEventData> m_FurnitureLifeEventElementsDatas = new List<MainMenuLifeEventData>();
    [SerializeField]
    protected List<MainMenuLifeEventData> m_InnerWallsLifeEventElementsDatas = new List<MainMenuLifeEventData>();

    protected Transform m_CurrentLifeEventFurnitureElementTransform = default;
    protected Transform m_CurrentLifeEventInnterWallsElementTransform = default;

    private Tweener m_TransitionTweener = default;

    private Action<ShowcaseRoom> m_OnTappedAction = default;

    public List<VectorsRenderersPair> VectorsRenderersPairList
    {
        get { return m_VectorsRenderersPair; }
    }
    public Transform ZoomAnchor
    {
        get { return m_ZoomAnchor; }
    }
    public string RoomID
    {
        get { return m_RoomID; }
    }

    /// <summary>
    /// Room-specific resource folder; for a room ID of Kitchen this gives the furniture folder path
    /// with Kitchen appended after a separator.
    /// </summary>
    private string LifeEventFurnitureFolderPath
    {
        get { return Path.Combine(LIFE_EVENT_FURNITURE_FOLDER_PATH, m_RoomID); }
    }

    private string LifeEventInnerWallsFolderPath
    {
        get { return Path.Combine(LIFE_EVENT_INNER_WALLS_FOLDER_PATH, m_RoomID); }
    }

    protected void OnDestroy()
    {
        if (m_ColliderButton != null)
        {
            m_ColliderButton.ButtonFiredResponse -= OnTapped;
        }

        if (m_TransitionTweener != null)
        {
            m_TransitionTweener.Kill();
            m_TransitionTweener = null;
        }

        for (int i = m_VectorsRenderersPair.Count - 1; i >= 0; i--)
        {
            m_VectorsRenderersPair[i].CleanUp();
        }

        // These transforms come from ApplyData and are destroyed along with the room.
        if (m_CurrentLifeEventFurnitureElementTransform != null)
        {
            Destroy(m_CurrentLifeEventFurnitureElementTransform.gameObject);
            m_CurrentLifeEventFurnitureElementTransform = null;
        }

        if (m_CurrentLifeEventInnterWallsElementTransform != null)
        {
            Destroy(m_CurrentLifeEventInnterWallsElementTransform.gameObject);
            m_CurrentLifeEventInnterWallsElementTransform = null;
        }
    }

    public void Initialize(Action<ShowcaseRoom> onTappedAction)
    {
        foreach (VectorsRenderersPair vector in m_VectorsRenderersPair)
        {
            vector.Initialize();
        }

        m_OnTappedAction = onTappedAction;

        m_ColliderButton.ButtonFiredResponse += OnTapped;

        // Entries are tried in list order and forceDisable latches once one applies, so the first
        // matching entry wins. For example, if A does not match and B and C do, B sets the sprite,
        // while C is passed true, returns false and disables its objects.
        if (m_RoomButtonSprite != null && m_ButtonSpriteDatas != null && m_ButtonSpriteDatas.Count > 0)
        {
            bool forceDisable = false;
            for (int i = 0; i < m_ButtonSpriteDatas.Count; i++)
            {
                forceDisable |= m_ButtonSpriteDatas[i].TryChangeSpriteNames(m_RoomButtonSprite, forceDisable);
            }
        }

        InitializeLifeEventDependentElements();
    }

    public void UpdateLighting(MainMenuVFXHandler.LightData lightData)
    {
        foreach (VectorsRenderersPair vector in m_VectorsRenderersPair)
        {
            vector.UpdateLighting(lightData);
        }
    }

    public void StartTransitionToGameScene()
    {
        DisableRenderers();

        ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenIntro();

        Transform mainMenuCameraTransform = CameraManager.Instance["MainMenuCamera"].transform;

        // GoToGameScene runs only from this tween's completion, so killing m_TransitionTweener in
        // OnDestroy also cancels the scene load.
        m_TransitionTweener = mainMenuCameraTransform.DOMove(m_ZoomAnchor.position, ZOOM_IN_DURATION).SetEase(Ease.OutCubic).OnComplete(GoToGameScene);
    }

    public void GoToGameScene()
    {
        Dictionary<string, object> payloadData = new Dictionary<string, object>();
        // The flow action receives the room ID under ROOM_ID_TO_LOAD_KEY, and the scene is loaded
        // additively instead of replacing the current one.
        payloadData.Add("ROOM_ID_TO_LOAD_KEY", m_RoomID);

        FlowManager.Instance.TriggerAction("PLAY", payloadData, null, LoadSceneMode.Additive);
    }

    public void EnableFurniture()
    {
        if (m_FurnitureContainer != null)
        {
            m_FurnitureContainer.gameObject.SetActive(true);
        }
    }

    public void DisableFurniture()
    {
        if (m_FurnitureContainer != null)
        {
            m_FurnitureContainer.gameObject.SetActive(false);
        }
    }

    public void SetUIButtonActive(bool setActive)
    {
        if (m_ColliderButton != null)
        {
            m_ColliderButton.gameObject.SetActive(setActive);
        }
    }

    protected void OnTapped()
    {
        // Touches are cancelled on every tap, even when the callback is then skipped because none
        // is set or an ad is being attempted.
        TouchManager.Instance.CancelAllTouches();
        if (m_OnTappedAction != null && !AdvertisementHelper.IsAttemptingToShowAd)
        {
            m_OnTappedAction(this);
        }
    }

    /// <summary>
    /// For furniture and then inner walls, the first entry in list order that is currently
    /// applicable is instantiated into its container, and the scan stops. Entries listing NONE are
    /// remembered as a fallback, used only if nothing applied, and the last one scanned wins. So
    /// for A with NONE, B with another ID and C with NONE, with nothing applicable, C is used. If
    /// neither kind exists, nothing is spawned.
    /// </summary>
    protected void InitializeLifeEventDependentElements()
    {
        bool userContentFurnitureElementFound = false;
        MainMenuLifeEventData basicContentFurnitureElementData = null;
        for (int i = 0; i < m_FurnitureLifeEventElementsDatas.Count; i++)
        {
            MainMenuLifeEventData mainMenuLifeEventData = m_FurnitureLifeEventElementsDatas[i];
            for (int j = 0; j < mainMenuLifeEventData.LifeEventIDs.Count; j++)
            {
                if (mainMenuLifeEventData.LifeEventIDs[j] == LifeEventID.NONE)
                {
                    basicContentFurnitureElementData = mainMenuLifeEventData;
                    break;
                }
            }

            // The NONE check above runs first, so an applicable entry may also be recorded as the
            // fallback, which has no effect because the fallback is then not used.
            if (mainMenuLifeEventData.IsDataCurrentlyApplicable())
            {
                m_CurrentLifeEventFurnitureElementTransform = mainMenuLifeEventData.ApplyData(LifeEventFurnitureFolderPath, m_FurnitureContainer);
                userContentFurnitureElementFound = true;
                break;
            }
        }
        if (!userContentFurnitureElementFound && basicContentFurnitureElementData != null)
        {
            m_CurrentLifeEventFurnitureElementTransform = basicContentFurnitureElementData.ApplyData(LifeEventFurnitureFolderPath, m_FurnitureContainer);
        }

        bool userContentInternWallsElementFound = false;
        MainMenuLifeEventData basicContentInnerWallsElementData = null;
        for (int i = 0; i < m_InnerWallsLifeEventElementsDatas.Count; i++)
        {
            MainMenuLifeEventData mainMenuLifeEventData = m_InnerWallsLifeEventElementsDatas[i];
            for (int j = 0; j < mainMenuLifeEventData.LifeEventIDs.Count; j++)
            {
                if (mainMenuLifeEventData.LifeEventIDs[j] == LifeEventID.NONE)
                {
                    basicContentInnerWallsElementData = mainMenuLifeEventData;
                    break;
                }
            }

            if (mainMenuLifeEventData.IsDataCurrentlyApplicable())
            {
                m_CurrentLifeEventInnterWallsElementTransform = mainMenuLifeEventData.ApplyData(LifeEventInnerWallsFolderPath, m_InnerWallsContainer);
                userContentInternWallsElementFound = true;
                break;
            }
        }
        if (!userContentInternWallsElementFound && basicContentInnerWallsElementData != null)
        {
            m_CurrentLifeEventInnterWallsElementTransform = basicContentInnerWallsElementData.ApplyData(LifeEventInnerWallsFolderPath, m_InnerWallsContainer);
        }
    }

    /// <summary>
    /// Deactivates the GameObject of every renderer listed in every pair; the material copies are
    /// kept until CleanUp.
    /// </summary>
    private void DisableRenderers()
    {
        for (int i = 0; i < m_VectorsRenderersPair.Count; i++)
        {
            List<MeshRenderer> renderers = m_VectorsRenderersPair[i].m_MeshRenderers;
            for (int j = 0; j < renderers.Count; j++)
            {
                renderers[j].gameObject.SetActive(false);
            }
        }
    }
}
