/*
 * Shows a panel for each newly discovered recipe, runs its heart and gift payoffs, and saves
 * whether each recipe was discovered and rewarded. After Initialize, every loading-screen outro
 * rebuilds a queue of recipes saved as discovered but unrewarded and shows the first one. The
 * panel button closes the panel and starts the gift payoff. The payoff's completion marks the
 * recipe rewarded and shows the next queued recipe. The hide completion triggers CleanupPanel,
 * which undoes what SetupPanel drew. Only one recipe is on screen at a time.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class will control the opening and rewarding of Recipes.
/// </summary>
public class RecipeDiscoveredPanel : MonoBehaviour
{
    private const float RAYCAST_MAX_DISTANCE = 100f;
    private const string PANEL_DEFAULT_FINAL_PRODUCT_NAME = "FINAL PRODUCT";
    private const string TIER_STAR_ON = "Cookbook_Star_On";
    private const string TIER_STAR_OFF = "Cookbook_Star_Off";
    private const float GODRAYS_SPIN_DURATION = 5f;
    private const string COOKING_GIFT_PATH = "Prefabs/UI/CookingGiftPayoff";
    private const string ICON_CHECKMARK = "Icon_CheckMark";
    private const string ICON_GIFT = "Icon_Gift";

    public System.Action m_OnCookingGiftPayoffDone = null;

    [SerializeField]
    protected EliteUIPanel m_RecipeDiscoveredPanel = null;

    [SerializeField]
    protected UIButton m_PanelButton = null;

    [SerializeField]
    protected AlriLix m_Godrays = null;

    [SerializeField]
    protected List<AlriLix> m_DifficultyStars = new List<AlriLix>();

    [SerializeField]
    [Header("Recipe Properties")]
    protected Transform m_VisualAnchor = null;
    [SerializeField]
    protected BoxCollider m_IconContainerBounds = null;

    [SerializeField]
    protected TextMesh m_FinalProductName = null;

    [SerializeField]
    protected AlriLix m_Reward = null;


    /// <summary>
    /// Recipes waiting while the panel is visible, shown first-in first-out as each gift payoff
    /// completes.
    /// </summary>
    private Queue<Recipe> m_RecipeRewardQueue = new Queue<Recipe>();
    /// <summary>
    /// The recipe on screen; cleared once its gift payoff completes and it is saved as rewarded.
    /// </summary>
    private Recipe m_CurrentRecipe = null;
    /// <summary>
    /// Holds the spawned icon instance after LoadRecipeIcon, and stays null if the prefab path did
    /// not load.
    /// </summary>
    private ItemDataHolder m_CurrentRecipeIcon = null;
    private Tweener m_GodraySpinTweener = null;
    private readonly Vector3 GODRAYS_SPIN = new Vector3(0f, 0f, -360f);
    private CookingGiftPayoff m_GiftPayoff = null;

    public bool IsShowing
    {
        get { return !m_RecipeDiscoveredPanel.IsHidden; }
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        m_PanelButton.ButtonFiredResponse -= CloseRecipeDiscoveredPanel;
        m_RecipeDiscoveredPanel.OnCompleteCallback -= CleanupPanel;

        // The service singletons may already be gone during teardown, so each is checked before
        // unsubscribing.
        if (!ApplicationServices.IsInstanceNull)
        {
            ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= GetAllRewardAndSetupQueue;
            ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= GetAllRewardAndSetupQueue;
        }

        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.FloorChangeService.OnPlayLoadingScreen -= HideRecipeDiscoveredPanel;
        }

        if (m_CurrentRecipeIcon != null)
        {
            Destroy(m_CurrentRecipeIcon.gameObject);
        }

        m_RecipeRewardQueue.Clear();
    }

    /// <summary>
    /// Used for startup
    /// </summary>
    public void Initialize()
    {
        if (!ApplicationServices.IsInstanceNull)
        {
            // Both outros lead to the same rescan of saved recipe state.
            ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone += GetAllRewardAndSetupQueue;
            ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += GetAllRewardAndSetupQueue;
        }

        if (!GameServices.IsInstanceNull)
        {
            // Hides the panel whenever a floor change plays its loading screen.
            GameServices.Instance.FloorChangeService.OnPlayLoadingScreen += HideRecipeDiscoveredPanel;
        }
    }

    /// <summary>
    /// Checks if this recipe has been discovered or rewarded.
    /// </summary>    
    /// <returns>true unless this recipe was both discovered and rewarded.</returns>
    public bool CanShowRecipeDiscoveredPanel(Recipe recipe)
    {
        // A recipe that is discovered but not yet rewarded still qualifies, so its pending gift
        // can be shown again.
        bool canDisplay = true;

        bool isRecipeDiscovered = RecipeService.IsRecipeDiscovered(recipe);
        bool isRecipeRewarded = RecipeService.IsRecipeRewarded(recipe);

        //if both of these are true, we shouldn't show it.
        if (isRecipeDiscovered && isRecipeRewarded)
        {
            canDisplay = false;
        }

        return canDisplay;
    }

    /// <summary>
    /// Opens the Recipe Discovered Panel.
    /// </summary>
    public void ShowRecipeDiscoveredPanel(Recipe recipe)
    {
        // While the recipe service is not tracking progress, requests are dropped entirely rather
        // than queued.
        if (!RecipeService.IsTrackingProgress)
        {
            return;
        }

        if (!m_RecipeDiscoveredPanel.IsHidden)
        {
            // The recipe waits until the current gift payoff completes, and it is not yet saved as
            // discovered.
            m_RecipeRewardQueue.Enqueue(recipe);

            return;
        }

        m_CurrentRecipe = recipe;

        SetupPanel();

        StartHeartBalloonsPayOff();

        m_RecipeDiscoveredPanel.Show(false, true);

        //play vo if we have not discovered this recipe before.
        if (!RecipeService.IsRecipeDiscovered(m_CurrentRecipe))
        {
            PlayRecipeDiscoveredVO();
        }

        // The discovered check above must come before this save, or the voice-over would never
        // play. Saving rewarded as false keeps the recipe in the discovered-but-unrewarded state
        // that GetAllRewardAndSetupQueue picks up after a loading screen, until
        // OnGiftPayOffCompleted saves it as rewarded.
        RecipeService.SaveRecipeDiscovered(m_CurrentRecipe, true);
        RecipeService.SaveRecipeRewarded(m_CurrentRecipe, false);
    }

    private void GetAllRewardAndSetupQueue()
    {
        // The queue is rebuilt only from saved flags, so anything queued before is discarded.
        m_RecipeRewardQueue.Clear();

        if (!ApplicationServices.IsInstanceNull)
        {
            foreach (Recipe recipe in ApplicationServices.Instance.RecipeService.Recipes.Values)
            {
                bool isRecipeDiscovered = RecipeService.IsRecipeDiscovered(recipe);
                bool isRecipeRewarded = RecipeService.IsRecipeRewarded(recipe);

                if (isRecipeDiscovered && !isRecipeRewarded)
                {
                    m_RecipeRewardQueue.Enqueue(recipe);
                }
            }

            if (m_RecipeRewardQueue.Count > 0)
            {
                // The first recipe is shown now; the rest advance one per completed gift payoff.
                ShowRecipeDiscoveredPanel(m_RecipeRewardQueue.Dequeue());
            }
        }
    }

    /// <summary>
    /// Initiates the close of the Recipe Discovered Panel.
    /// </summary>
    private void HideRecipeDiscoveredPanel()
    {
        m_RecipeDiscoveredPanel.Hide(false, true);
    }

    /// <summary>
    /// Begins the Close steps of the Recipe Discovered Panel.
    /// </summary>
    private void CloseRecipeDiscoveredPanel()
    {
        ApplicationServices.Instance.AudioService.ManuallyMute();

        SingletonComponent<TouchManager>.Instance.CancelAllTouches();

        HideRecipeDiscoveredPanel();
        StartGiftBoxPayoff();

        m_Reward.SwitchSprite(ICON_CHECKMARK);
        // Unsubscribing stops further taps from starting a second payoff; SetupPanel subscribes
        // again for the next recipe.
        m_PanelButton.ButtonFiredResponse -= CloseRecipeDiscoveredPanel;
    }

    /// <summary>
    /// Kick off the Heart meter Animation.
    /// Raycasts from the camera and flies the reward hearts up to
    /// the heart meter.
    /// </summary>
    private void StartHeartBalloonsPayOff()
    {
        if (!GameServices.IsInstanceNull &&
            GameServices.Instance.UIService != null &&
            GameServices.Instance.UIService.HeartMeter != null)
        {
            RaycastHit hit;
            Vector3 rayOrigin = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;
            Vector3 rayDir = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.forward;

            // The ray runs from the camera along its forward direction for at most 100 units. The
            // hearts fly from the hit point, and if nothing is hit no hearts are animated.
            if (Physics.Raycast(rayOrigin, rayDir, out hit, RAYCAST_MAX_DISTANCE))
            {
                GameServices.Instance.UIService.HeartMeter.ForceRewardHeart(hit.point, m_CurrentRecipe.RecipeReward.RewardHeartsAmount);
            }
        }
    }

    private void StartGiftBoxPayoff()
    {
        VOController.PlayVoiceOverQueuedOnce("COOKBOOK_NEW_REWARD");

        CookingGiftPayoff cookingGiftAsset = Resources.Load<CookingGiftPayoff>(COOKING_GIFT_PATH);

        // If the prefab does not load, nothing is spawned and OnGiftPayOffCompleted is not called
        // from here, so the recipe stays unrewarded and the queue does not advance.
        if (cookingGiftAsset != null)
        {
            GameServices.Instance.UIService.ShowFadeScreen(0.75f, 0.4f);
            GameServices.Instance.UIService.HideAllPanels(false);
            GameServices.Instance.UIService.HideMoreApps();

            // The payoff is parented to the current view and is handed OnGiftPayOffCompleted
            // through Initialize.
            m_GiftPayoff = GameObject.Instantiate(cookingGiftAsset, FlowManager.Instance.CurrentView.transform);
            m_GiftPayoff.Initialize(OnGiftPayOffCompleted);
            m_GiftPayoff.AssignCurrentRecipe(m_CurrentRecipe);

            m_GiftPayoff.StartGiftPayoff(transform.position, default(Vector3));
        }
    }

    private void LoadRecipeIcon(string prefabPath)
    {
        // The loaded prefab is replaced by its instance below, so the field only ever keeps a
        // spawned copy or null.
        m_CurrentRecipeIcon = Resources.Load<ItemDataHolder>(prefabPath);

        if (m_CurrentRecipeIcon != null)
        {
            m_CurrentRecipeIcon = Instantiate<ItemDataHolder>(m_CurrentRecipeIcon);
            m_CurrentRecipeIcon.GiftVisual.gameObject.SetActive(false);
            m_CurrentRecipeIcon.NumberedSprite.gameObject.SetActive(false);

            Vector3 recipeIconSize = m_CurrentRecipeIcon.BoxCollider.bounds.size;
            Vector3 anchorSize = m_IconContainerBounds.bounds.size;

            float recipeIconMax = Mathf.Max(recipeIconSize.x, recipeIconSize.y, recipeIconSize.z);
            float anchorMax = Mathf.Max(anchorSize.x, anchorSize.y, anchorSize.z);

            // A uniform scale that fits the icon's largest dimension to the container's largest; a
            // container max of 2 and an icon max of 4 gives 0.5. Both sizes are world-space
            // collider bounds taken before reparenting.
            float scale = anchorMax / recipeIconMax;

            m_CurrentRecipeIcon.gameObject.transform.parent = m_VisualAnchor;
            m_CurrentRecipeIcon.gameObject.transform.localScale = new Vector3(scale, scale, scale);
            m_CurrentRecipeIcon.gameObject.transform.localPosition = Vector3.zero;
        }
        else
        {
            Debug.LogWarning(prefabPath + " does not exist");
        }
    }

    private void SetupPanel()
    {
        LoadRecipeIcon(m_CurrentRecipe.FinalProduct.VisualPath);

        // Removed again in CleanupPanel once the hide completes.
        m_RecipeDiscoveredPanel.OnCompleteCallback += CleanupPanel;

        m_FinalProductName.text = m_CurrentRecipe.FinalProduct.ItemName;

        // Lights the first Tier stars. The list needs at least Tier entries, and CleanupPanel
        // turns the same count off.
        for (int i = 0; i < m_CurrentRecipe.Tier; i++)
        {
            m_DifficultyStars[i].SwitchSprite(TIER_STAR_ON);
        }

        // Killing first keeps only one spin tween on the godrays.
        KillTween();

        // A relative -360 degree turn on z every 5 seconds, looping forever at constant speed
        // until KillTween runs.
        m_GodraySpinTweener = m_Godrays.transform.DORotate(GODRAYS_SPIN, GODRAYS_SPIN_DURATION, RotateMode.FastBeyond360)
                                                 .SetRelative()
                                                 .SetLoops(-1)
                                                 .SetEase(Ease.Linear);

        // Removing before adding keeps exactly one subscription, however often the panel is set
        // up.
        m_PanelButton.ButtonFiredResponse -= CloseRecipeDiscoveredPanel;
        m_PanelButton.ButtonFiredResponse += CloseRecipeDiscoveredPanel;
    }

    private void CleanupPanel(bool isHidden, EliteUIPanel panel)
    {
        // Show completions also arrive here and are ignored; the reset happens only for a hide
        // with a live icon.
        if (isHidden && m_CurrentRecipeIcon != null)
        {
            m_RecipeDiscoveredPanel.OnCompleteCallback -= CleanupPanel;

            Destroy(m_CurrentRecipeIcon.gameObject);
            m_FinalProductName.text = PANEL_DEFAULT_FINAL_PRODUCT_NAME;

            for (int i = 0; i < m_CurrentRecipe.Tier; i++)
            {
                m_DifficultyStars[i].SwitchSprite(TIER_STAR_OFF);
            }

            m_Reward.SwitchSprite(ICON_GIFT);

            KillTween();
        }
    }

    private void KillTween()
    {
        if (m_GodraySpinTweener != null)
        {
            m_GodraySpinTweener.Kill();
            m_GodraySpinTweener = null;
        }
    }


    private void PlayRecipeDiscoveredVO()
    {
        VOController.PlayVoiceOverQueuedOnce("COOKBOOK_NEW_RECIPE_DISCOVERED_1_A_RANDOM");
        VOController.PlayVoiceOverQueuedOnce("COOKBOOK_NEW_RECIPE_DISCOVERED_2");
    }

    private void OnGiftPayOffCompleted()
    {
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.DEFAULT, null);

        if (m_CurrentRecipe != null)
        {
            // Saved as rewarded before the next recipe is shown, so a later rescan does not queue
            // it again.
            RecipeService.SaveRecipeRewarded(m_CurrentRecipe, true);
            m_CurrentRecipe = null;
        }

        if (m_RecipeRewardQueue.Count > 0)
        {
            ShowRecipeDiscoveredPanel(m_RecipeRewardQueue.Dequeue());
        }

        // The external callback runs after the next queued panel, if any, has been opened.
        if (m_OnCookingGiftPayoffDone != null)
        {
            m_OnCookingGiftPayoffDone();
        }        
    }
}
