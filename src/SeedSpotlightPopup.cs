/*
 * Runs the popup that spotlights the current seed and its payoff animation. At Start it subscribes
 * the buttons and the hide timer and picks the seed quantity by plant category. It then chooses
 * the payoff bag whose BagType number equals that quantity and moves that many bag prefabs onto
 * its anchors, so Start must have run before a collect. ShowPopup fills the texts, recipe slots,
 * buttons, banner sprite, bag materials and icons, and plays a voiceover. A VIP user sees Collect:
 * it grants the seeds, then one DOTween sequence shrinks the UI, enlarges the bag, hovers and
 * flies its children away, and punches the shed icon. The hide timer then closes the popup.
 * Closing always ends in HidePopup, which kills the tweens and destroys the object.
 */
using TelraTia.Extensions;
using DG.Tweening;
using static GameEnums;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class handles showing our Seed Reveal Popup, also known as the
/// Harvest Festival
/// </summary>
public class SeedSpotlightPopup : MonoBehaviour
{
    /// <summary>
    /// {0} is the plant type and {1} is BEAUTY_SHOT_KEY, each used twice. For example, "Tomato"
    /// gives "SpriteAtlases/BeautyShots/TomatoBeautyShotAtlas/TomatoBeautyShotAtlasData".
    /// </summary>
    private const string PREFAB_PATH = "SpriteAtlases/BeautyShots/{0}{1}/{0}{1}Data";
    private const string SPRITE_NAME_FORMAT = "BeautyShot_{0}";
    private const string BEAUTY_SHOT_KEY = "BeautyShotAtlas";
    /// <summary>
    /// The upper-cased recipe item name is appended to this to build the collect voiceover key.
    /// </summary>
    private const string SEED_RELEASE_KEY = "SEED_RELEASE_";
    /// <summary>
    /// The active plant type is appended to this in ParseSeedName to form the winnable object name.
    /// </summary>
    private const string SEED_PREFIX = "GardenSeed_";
    /// <summary>
    /// Alpha the fade screen tweens to when shown. Hiding tweens it back to 0.
    /// </summary>
    private const float FADE_SCREEN_TRANSPARENCY = 0.75f;
    private const float FADE_DURATION = 0.5f;
    private const float OBJECT_MOVEMENT_DURATION = 0.5f;
    private const float OBJECT_SCALE_DURATION = 0.5f;
    private const float OBJECT_SCALE_DOWN_TWEEN_START_RATIO = 0.25f;
    private const float COLLECTION_HIDE_DELAY = 0.5f;
    /// <summary>
    /// Also used as the 15-degree z rotation for the shed icon punch.
    /// </summary>
    protected const float HOVER_HEIGHT = 15f;
    protected const float HOVER_DURATION = 0.75f;
    private const float SCALE_FACTOR = 3f;
    private const float SHORT_DELAY = 0.025f;
    private const float LONG_DELAY = 0.25f;
    /// <summary>
    /// Yoyo loop count for each hover. An odd count ends each child at the raised position, 15
    /// units up.
    /// </summary>
    private const int LOOP_AMOUNT = 3;

    /// <summary>
    /// Recipes whose final product has one of these names are left out of the recipe slots.
    /// </summary>
    private readonly HashSet<string> m_IgnoreItems = new HashSet<string>() {
        "GrilledFruitKebab"
    };

    /// <summary>
    /// The numeric values 0 to 3 are compared with m_SeedAmount and used as the number of bag
    /// prefabs to place.
    /// </summary>
    private enum eBagType
    {
        NONE,
        SINGLE,
        DOUBLE,
        TRIPLE
    }

    [Header("UI Setup"), SerializeField]
    private TextMesh m_HeaderText;
    [SerializeField]
    private TextMesh m_CropTitleText;
    [SerializeField]
    private UIButton m_CloseButton;
    [SerializeField]
    private UIButton m_ScreenWideCloseButton;
    [SerializeField]
    private UIButton m_VIPJoinButton;
    [SerializeField]
    private UIButton m_VIPCollectButton;
    [SerializeField]
    private SeedRecipeVisual[] m_SeedRecipeVisuals;
    [SerializeField]
    private GameObject m_VIPJoinGameObject;
    [SerializeField]
    private GameObject m_VIPCollectGameObject;
    [SerializeField]
    private AlriLix m_BeautyShotSprite;
    /// <summary>
    /// Only the first BagType-count entries are activated and moved onto the chosen bag's anchors.
    /// </summary>
    [SerializeField]
    private List<Transform> m_BagPrefabs;

    [Header("Seed Payoff")]
    [SerializeField]
    private GameObject m_PayoffParent;
    /// <summary>
    /// Exactly one of these becomes m_ActivePayoffSeedBag in Start.
    /// </summary>
    [SerializeField]
    private List<PayoffSeedBag> m_PayoffBags;
    [SerializeField]
    private GameObject m_ShedIcon;
    [SerializeField]
    private GameObject m_UIElements;
    [SerializeField]
    private Transform m_CollectFinalPosition;
    [SerializeField]
    private Transform m_MiddleAnchor;
    [SerializeField]
    private Transform m_TweenParent;
    [SerializeField]
    private GameObject m_TouchBlocker;
    [SerializeField]
    private Renderer m_FadeScreenRenderer;
    [SerializeField]
    private GameObject m_StarSparkle;
    [SerializeField]
    private GameObject m_TrailParticle;

    [Header("SeedBag Related"), SerializeField]
    private Material m_CropMaterial;
    [SerializeField]
    private Material m_TreeMaterial;
    [SerializeField]
    private List<Renderer> m_BagRenderers;
    [SerializeField]
    private List<MeshFilter> m_BagIconMeshes;

    private Tweener m_FadeTweener = null;
    private Tweener m_IconPunchTweener = null;
    /// <summary>
    /// Holds the collect sequence so HidePopup can kill it if the popup closes mid-animation.
    /// </summary>
    private List<Sequence> m_CollectTweeners = new List<Sequence>();
    private Timer m_HideTimer = null;
    private Action m_OnCloseFired = null;
    private RecipeItem m_ActiveRecipeItem = null;
    private bool m_HasPlayedFirstTimeVO = false;
    /// <summary>
    /// Set when the collect sequence starts and never cleared, so Collect works only once per popup
    /// instance.
    /// </summary>
    private bool m_IsInPayoff = false;
    private int m_SeedAmount = 0;
    /// <summary>
    /// Chosen in Start by matching BagType to m_SeedAmount. Every payoff step reads it.
    /// </summary>
    private PayoffSeedBag m_ActivePayoffSeedBag = null;

    [Serializable]
    private class SeedRecipeVisual
    {
        public BoxCollider Collider;
        public GameObject VisualContainer;
    }

    [Serializable]
    private class PayoffSeedBag
    {
        public eBagType BagType;
        public Transform Parent;
        public List<Transform> Anchors;
    }

    private void Start()
    {
        m_CloseButton.ButtonFiredResponse += OnCloseButtonFired;
        m_ScreenWideCloseButton.ButtonFiredResponse += OnCloseButtonFired;
        m_VIPJoinButton.ButtonFiredResponse += OnJoinButtonFired;
        m_VIPCollectButton.ButtonFiredResponse += OnCollectButtonFired;

        // Counts down only after the shed icon punch finishes. When done, it closes the popup
        // through OnCloseButtonFired.
        m_HideTimer = new Timer(COLLECTION_HIDE_DELAY, false);
        m_HideTimer.m_OnDone += OnCloseButtonFired;

        var seedSpotlightConfiguration = ApplicationServices.Instance.SeedSpotlightService.ActiveConfiguration;

        // Crops use the crop quantity, flowers the flower quantity and every other category the
        // tree quantity.
        m_SeedAmount = ApplicationServices.Instance.SeedSpotlightService.ActiveSeedData.PlantCategory == ePlantCategory.CROPS ? seedSpotlightConfiguration.Data.GivenCropQuantity : ApplicationServices.Instance.SeedSpotlightService.ActiveSeedData.PlantCategory == ePlantCategory.FLOWERS ? seedSpotlightConfiguration.Data.GivenFlowerQuantity : seedSpotlightConfiguration.Data.GivenTreeQuantity;

        // The loop does not stop at a match, so if several bags share a BagType, the last one
        // wins.
        for(int i = 0; i < m_PayoffBags.Count; i++)
        {
            // For example, a crop quantity of 2 matches the DOUBLE bag, whose value is 2.
            if((int)m_PayoffBags[i].BagType == m_SeedAmount)
            {
                m_ActivePayoffSeedBag = m_PayoffBags[i];
            }
        }

        // With a DOUBLE bag, this moves m_BagPrefabs[0] and [1] onto Anchors[0] and [1].
        MoveBagPrefabsToParent();
    }

    /// <summary>
    /// Remove the listeners.
    /// </summary>
    private void OnDestroy()
    {
        m_CloseButton.ButtonFiredResponse -= OnCloseButtonFired;
        m_ScreenWideCloseButton.ButtonFiredResponse -= OnCloseButtonFired;
        m_VIPJoinButton.ButtonFiredResponse -= OnJoinButtonFired;
        m_VIPCollectButton.ButtonFiredResponse -= OnCollectButtonFired;

        // Clearing m_OnDone keeps a pending timer from calling the close handler on a destroyed
        // popup.
        if (m_HideTimer != null)
        {
            m_HideTimer.m_OnDone = null;
            m_HideTimer = null;
        }

        if(m_BeautyShotSprite != null)
        {
            m_BeautyShotSprite.Unload(true);
            m_BeautyShotSprite = null;
        }
    }

    private void Update()
    {
        // The timer advances only through this per-frame call.
        if(m_HideTimer != null)
        {
            m_HideTimer.Update();
        }
    }

    /// <summary>
    /// Shows the popup.
    /// </summary>
    public void ShowPopup()
    {
        // The Android back button now uses the same close path as the close buttons.
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.GENERIC_OBJECT_POPUP, OnCloseButtonFired);

        if(!BDHHelper.IsUserVIP())
        {
            Telemetry.Upsell_Festival_PopupOpened(ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
        }
        else
        {
            Telemetry.HarvestFestival_VIP_Displayed(ValidatedTimeHelper.CurrentTime.Date.ToString("d"), ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType);
        }

        // The fade starts first so the background dims while the contents are filled in.
        ShowFadeScreen();
        m_HeaderText.text = ApplicationServices.Instance.SeedSpotlightService.GenerateHeaderString();
        m_CropTitleText.text = ApplicationServices.Instance.SeedSpotlightService.GenerateCropTitleString();
        ApplicationServices.Instance.SeedSpotlightService.SetShownThisSession();
        PopulateRecipeItemVisuals();
        SetVIPButtonType();
        gameObject.SetActive(true);
        SwitchBeautySprite();
        SetSeedBagMaterials();
        SetSeedIcons();
        PlayVoiceover();
    }

    /// <summary>
    /// Hides the popup.
    /// </summary>
    public void HidePopup()
    {
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.DEFAULT );

        HideFadeScreen();

        // The list is set to null after the first pass, which makes a second HidePopup skip this
        // block.
        if (m_CollectTweeners != null)
        {
            for(int i = 0; i < m_CollectTweeners.Count; i++)
            {
                if(m_CollectTweeners[i] != null)
                {
                    m_CollectTweeners[i].Kill();
                    m_CollectTweeners[i] = null;
                }
            }

            m_CollectTweeners.Clear();
            m_CollectTweeners = null;
        }

        // Destroying the object runs OnDestroy, which removes the button and timer subscriptions.
        Destroy(gameObject);
    }

    /// <summary>
    /// Initializes the object with callback for closing the popup.
    /// </summary>
    /// <param name="onHideAction">The action to do on hide.</param>
    public void Initialize(Action onHideAction = null)
    {
        m_OnCloseFired = onHideAction;
    }

    /// <summary>
    /// Grabs the valid Recipes that use the current Seed and places the valid recipe prefabs in a Slot.
    /// </summary>
    private void PopulateRecipeItemVisuals()
    {
        // Stored for the collect voiceover key, which is built from this item's name.
        m_ActiveRecipeItem = ApplicationServices.Instance.SeedSpotlightService.ActiveSeedData.RecipeItem;
        var possibleRecipes = new List<Recipe>(ApplicationServices.Instance.RecipeService.GetRecipesContainingIngredient(m_ActiveRecipeItem));
        var validRecipes = new List<Recipe>();

        for (int i = 0; i < possibleRecipes.Count; i++)
        {
            // Recipes with no product name, or with a name in m_IgnoreItems, never reach the
            // slots.
            if (string.IsNullOrEmpty(possibleRecipes[i].FinalProduct.ItemName) || m_IgnoreItems.Contains(possibleRecipes[i].FinalProduct.ItemName))
                continue;

            // Recipes still locked by a seed are left out. The check below keeps only the first
            // recipe for each product name.
            if (!possibleRecipes[i].IsLockedBySeed())
            {
                //Second filter to only get distinct recipes
                if (validRecipes.Find(x => x.FinalProduct.ItemName == possibleRecipes[i].FinalProduct.ItemName) == null)
                {
                    validRecipes.Add(possibleRecipes[i]);
                }
            }
        }

        //Not using enumerator in hopes of future dynamic layout or arrangements
        for (int i = 0; i < m_SeedRecipeVisuals.Length; i++)
        {
            // If there are fewer recipes than slots, the later slots stay empty. If there are
            // more, the extra recipes are not shown.
            if (i >= validRecipes.Count)
            {
                break;
            }
            var valuePath = validRecipes[i].FinalProduct.VisualPath;
            // If the path does not load as a GameObject, that slot stays empty.
            var instantiatedObject = Resources.Load(valuePath) as GameObject;
            if (instantiatedObject != null)
            {
                var instantiatedStaticObject = Instantiate(instantiatedObject);
                // After reparenting, ResetLocalValues snaps the object onto its container before
                // the scale is changed.
                instantiatedStaticObject.transform.parent = m_SeedRecipeVisuals[i].VisualContainer.transform;

                instantiatedStaticObject.transform.ResetLocalValues();

                // Objects without an ItemDataHolder keep their prefab scale and visuals, because
                // the fit and the hiding both depend on its collider and children.
                var itemDataHolder = instantiatedStaticObject.GetComponent<ItemDataHolder>();

                if (itemDataHolder != null)
                {
                    var objectSize = itemDataHolder.BoxCollider.size;
                    var targetSize = m_SeedRecipeVisuals[i].Collider.size;
                    // Dividing by the largest size ratio makes the axis that overflows the most
                    // fit exactly. For example, an object of size (2, 4, 2) in a (1, 1, 1) slot
                    // gives a ratio of 4, so the object shrinks to a quarter of its size.
                    instantiatedStaticObject.transform.localScale /= ScaleObjectToBounds(objectSize, targetSize);

                    SetupSeedDataVisuals(itemDataHolder);
                }
            }
        }
    }

    /// <summary>
    /// Gets the max scale value of an object to fit into another object's boundaries.
    /// </summary>
    /// <param name="objToScale">The current object size.</param>
    /// <param name="targetScale">The target boundary size.</param>
    private float ScaleObjectToBounds(Vector3 objToScale, Vector3 targetScale)
    {
        // A zero target axis divides by zero, which gives Infinity, so Mathf.Max returns
        // Infinity and the scale collapses to zero.
        var xTransform = objToScale.x / targetScale.x;
        var yTransform = objToScale.y / targetScale.y;
        var zTransform = objToScale.z / targetScale.z;
        // An object smaller than its slot gives a ratio below 1, so dividing enlarges it. For
        // example, (0.5, 0.5, 0.5) in a (1, 1, 1) slot gives 0.5, which doubles the scale.
        return Mathf.Max(xTransform, yTransform, zTransform);
    }


    /// <summary>
    /// Destroy/Disable all unwanted visuals. Not configured, only configured to what is needed for playing.
    /// </summary>
    private void SetupSeedDataVisuals(ItemDataHolder itemDataHolder)
    {
        // Only the gift visual and the numbered sprite are switched off. The rest of the item
        // prefab stays visible.
        itemDataHolder.GiftVisual.gameObject.SetActive(false);
        itemDataHolder.NumberedSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the VIP Button accordingly to a player's VIP status
    /// </summary>
    private void SetVIPButtonType()
    {
        // A VIP user also loses both close buttons, so only the Collect flow, the back button or
        // the hide timer end the popup.
        if (BDHHelper.IsUserVIP())
        {
            m_VIPJoinButton.gameObject.SetActive(false);
            m_VIPCollectButton.gameObject.SetActive(true);

            m_CloseButton.gameObject.SetActive(false);
            m_ScreenWideCloseButton.gameObject.SetActive(false);
        }
        else
        {
            m_VIPJoinButton.gameObject.SetActive(true);
            m_VIPCollectButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the seed bag materials to the appropriate mat whether crop or tree.
    /// </summary>
    private void SetSeedBagMaterials()
    {
        // Only CROPS gets the crop material. Flowers and trees share the tree material, although
        // Start gives flowers their own quantity.
        var material = ApplicationServices.Instance.SeedSpotlightService.ActiveSeedData.PlantCategory == ePlantCategory.CROPS ? m_CropMaterial : m_TreeMaterial;
        // Lighting is applied once to the chosen material, which every bag then shares through
        // sharedMaterial.
        GameServices.Instance.HouseLightingService.ApplyTrayLightToMaterial(material);

        for(int i = 0; i < m_BagRenderers.Count; i++)
        {
            m_BagRenderers[i].sharedMaterial = material;
        }
    }

    /// <summary>
    /// Sets the UV on the Seed Bags to show the correct icon.
    /// </summary>
    private void SetSeedIcons()
    {
        // The same seed data is used to pick the UV region on every bag icon mesh.
        var seedData = SeedDataAccesser.GetSeedData();

        for (int i = 0; i < m_BagIconMeshes.Count; i++)
        {
            // Reading MeshFilter.mesh gives each filter its own mesh instance, so the UV change
            // does not touch the shared mesh asset.
            SeedComponent.ChangeUV(ApplicationServices.Instance.SeedSpotlightService.ActiveSeedData.PlantType, seedData, m_BagIconMeshes[i].mesh);
        }
    }

    /// <summary>
    /// User Closed the popup
    /// </summary>
    private void OnCloseButtonFired()
    {
        // The order is: caller callback, then non-VIP telemetry, then HidePopup, which destroys
        // the object last.
        BDHAdvertisementHelper.UpdateAdsOverrideTimeStamp();
        if (m_OnCloseFired != null)
        {
            m_OnCloseFired();
        }
        if(!BDHHelper.IsUserVIP())
        {
            Telemetry.Upsell_Festival_PopupClosed(ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
        }
        HidePopup();
    }

    /// <summary>
    /// User finished the payoff
    /// </summary>
    private void OnCollectButtonFired()
    {
        // Repeated Collect taps during the payoff do nothing, so seeds are granted once.
        if (m_IsInPayoff)
        {
            return;
        }

        // For example, an item named "Tomato" gives the key "SEED_RELEASE_TOMATO".
        var randomFlavor = SEED_RELEASE_KEY + m_ActiveRecipeItem.ItemName.ToUpper();
        VOController.PlayVoiceOver(randomFlavor);
        var seedName = ParseSeedName();
        var seed = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(seedName);
        // Grants the same m_SeedAmount that chose the payoff bag in Start.
        ApplicationServices.Instance.WinnableObjectManagerService.GainWinnableObject(seed, m_SeedAmount);
        Telemetry.HarvestFestival_VIP_Claimed(ValidatedTimeHelper.CurrentTime.Date.ToString("d"), ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType);
        // Read after the grant, so the user property reflects the new total.
        var seedCount = ApplicationServices.Instance.WinnableObjectManagerService.GetTotalSeedCount();

        if (BDHHelper.IsUserVIP())
        {
            TelraTia.Telemetry.LandanoTelemetry.SetUserProperty("SeedsInventoryVIP", seedCount.ToString());
        }
        else
        {
            TelraTia.Telemetry.LandanoTelemetry.SetUserProperty("SeedsInventoryNonVIP", seedCount.ToString());
        }

        TelraTia.Telemetry.LandanoTelemetry.UpdateUserProperties();
        // The collection time is saved before the animation plays, so closing mid-payoff still
        // counts as collected.
        ApplicationServices.Instance.SeedSpotlightService.SaveCollectionTime();

        PlayPayoff();
    }

    private string ParseSeedName()
    {
        // For example, a plant type that prints as "Tomato" gives "GardenSeed_Tomato".
        var seedName = SEED_PREFIX;
        seedName += ApplicationServices.Instance.SeedSpotlightService.ActiveSeedData.PlantType.ToString();
        return seedName;
    }

    /// <summary>
    /// Opens the DWS Store
    /// </summary>
    private void OnJoinButtonFired()
    {
        Telemetry.Upsell_Festival_StoreOpened(ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
        var popupData = new Dictionary<string, object>
        {
            { "FromSeedSpotlightPopup", null}
        };

        // The popup is destroyed before the store opens. This path does not call m_OnCloseFired,
        // unlike OnCloseButtonFired.
        HidePopup();

        ApplicationServices.Instance.StoreService.OpenStore(popupData, StoreService.eStoreForcedPopupType.NON_POPUP);
    }

    /// <summary>
    /// Switchs the Banner sprite when we see the appropriate seed.
    /// This method is split from SwitchCollection so we can guarantee
    /// collection is only called when the name is valid and not null/empty
    /// </summary>
    private void SwitchBeautySprite()
    {
        var plantType = ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType;
        // The format has fixed text, so the result is never empty and the check below always
        // passes.
        var spriteAtlasString = string.Format(PREFAB_PATH, plantType, BEAUTY_SHOT_KEY);

        if (!String.IsNullOrEmpty(spriteAtlasString))
        {
            // If the atlas is missing, the beauty shot keeps its current collection and sprite.
            var spriteAtlas = Resources.Load<AlriLixAtlasData>(spriteAtlasString);
            if (spriteAtlas != null)
            {
                m_BeautyShotSprite.SwitchCollection(spriteAtlas);
                var spriteNameString = string.Format(SPRITE_NAME_FORMAT, plantType);
                if (!String.IsNullOrEmpty(spriteNameString))
                {
                    m_BeautyShotSprite.SwitchSprite(spriteNameString);
                }
            }
        }
    }

    /// <summary>
    /// Shows the fade screen.
    /// </summary>
    private void ShowFadeScreen()
    {
        m_TouchBlocker.gameObject.SetActive(true);
        m_FadeScreenRenderer.gameObject.SetActive(true);

        // The running fade is killed so two fades never fight over the same alpha.
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
        }

        // Renderer.material gives this renderer its own material instance, so the fade does not
        // change the shared asset.
        m_FadeTweener = m_FadeScreenRenderer.material.DOFade(FADE_SCREEN_TRANSPARENCY, FADE_DURATION);
    }

    /// <summary>
    /// Hides the fade screen.
    /// </summary>
    private void HideFadeScreen()
    {
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
        }

        // The renderer is switched off only when the fade reaches 0. The touch blocker drops right
        // away.
        m_FadeTweener = m_FadeScreenRenderer.material.DOFade(0f, FADE_DURATION).OnComplete(OnFadeScreenFaded);
        m_TouchBlocker.gameObject.SetActive(false);
    }

    private void OnFadeScreenFaded()
    {
        m_FadeScreenRenderer.gameObject.SetActive(false);
    }

    private void PlayVoiceover()
    {
        // The flag lives on this instance, so it only stops a repeat if ShowPopup runs twice on
        // the same popup.
        if (ApplicationServices.Instance.SeedSpotlightService.DidStartNewSpotlightThisSession && !m_HasPlayedFirstTimeVO)
        {
            VOController.PlayVoiceOver("SEED_RELEASE_FIRST_TIME_RANDOM");
            m_HasPlayedFirstTimeVO = true;
        }
        else
        {
            // Last day: VIP and free users get different last-day lines. Other days: VIP users get
            // the hint line and free users the subsequent-days line.
            if (ApplicationServices.Instance.SeedSpotlightService.IsLastDayForSpotlight)
            {
                if (BDHHelper.IsUserVIP())
                {
                    VOController.PlayVoiceOver("SEED_RELEASE_SUBSCRIBER_LAST_DAY_RANDOM");
                }
                else
                {
                    VOController.PlayVoiceOver("SEED_RELEASE_FREE_LAST_DAY_RANDOM");
                }
            }
            else
            {
                if (BDHHelper.IsUserVIP())
                {
                    VOController.PlayVoiceOver("SEED_RELEASE_HINT");
                }
                else
                {
                    VOController.PlayVoiceOver("SEED_RELEASE_SUBSEQUENT_DAYS_RANDOM");
                }
            }
        }
    }

    private void PlayPayoff()
    {
        // The payoff parent must be active before its bag is reparented and tweened.
        m_PayoffParent.SetActive(true);
        TransitionToPayoff();
    }

    private void MoveTransformTowardsCollect()
    {
        // Set before the sequence is built, which closes the guard in OnCollectButtonFired.
        m_IsInPayoff = true;
        AudioManager.Instance.PlaySFX("TORROFEN_Garden_SeedDayClose");
        var collectTweener = DOTween.Sequence();
        // Append then Join makes the 0.25s UI shrink and the 0.5s move to the middle run together.
        collectTweener.Append(m_UIElements.transform.DOScale(Vector3.zero, 0.25f));
        collectTweener.Join(m_ActivePayoffSeedBag.Parent.transform.DOMove(m_MiddleAnchor.position, OBJECT_MOVEMENT_DURATION).SetEase(Ease.OutQuart));
        // After the move, the bag grows to three times its scale over 0.5s. The sparkle appears
        // when the growth ends.
        collectTweener.Append(m_ActivePayoffSeedBag.Parent.transform.DOScale(m_ActivePayoffSeedBag.Parent.transform.localScale * SCALE_FACTOR, OBJECT_SCALE_DURATION).SetEase(Ease.InQuart).OnComplete(DisplaySparkle));
        // The hover tweens below join this interval, so they start when it starts, not after it.
        collectTweener.AppendInterval(COLLECTION_HIDE_DELAY);

        for (int i = 0; i < m_ActivePayoffSeedBag.Parent.transform.childCount; i++)
        {
            // Child i starts i * 0.25s later. SetRelative moves it 15 units up from its current Y,
            // and each hover lasts 0.75s per loop.
            collectTweener.Join(m_ActivePayoffSeedBag.Parent.transform.GetChild(i).DOMoveY(HOVER_HEIGHT, HOVER_DURATION, false).SetDelay(i * LONG_DELAY).SetEase(Ease.InOutQuad).SetRelative(true).SetLoops(LOOP_AMOUNT, LoopType.Yoyo));
        }

        // Fires once the longest joined hover ends. The fly-out tweens join at this point.
        collectTweener.AppendCallback(DisplaySparkleTrail);

        for (int i = 0; i < m_ActivePayoffSeedBag.Parent.transform.childCount; i++)
        {
            // Child i leaves (i + 1) * 0.025s after the trail starts, moving to the collect point
            // while shrinking to zero.
            collectTweener.Join(m_ActivePayoffSeedBag.Parent.transform.GetChild(i).DOMove(m_CollectFinalPosition.position, OBJECT_MOVEMENT_DURATION).SetDelay(SHORT_DELAY * (i + 1)).SetEase(Ease.InQuart));
            collectTweener.Join(m_ActivePayoffSeedBag.Parent.transform.GetChild(i).DOScale(Vector3.zero, OBJECT_SCALE_DURATION).SetDelay(SHORT_DELAY * (i + 1)).SetEase(Ease.InQuart));
        }

        // Runs only after every child has reached the collect point and shrunk.
        collectTweener.AppendCallback(OnPayoffTweenDone);
        m_CollectTweeners.Add(collectTweener);
    }

    private void CleanTweenerList()
    {
        // The loop runs backwards so RemoveAt does not shift entries that are still to be checked.
        for(int i = m_CollectTweeners.Count - 1; i >= 0; i--)
        {
            if(m_CollectTweeners[i] == null)
            {
                m_CollectTweeners.RemoveAt(i);
            }
        }
    }

    private void PlaySpriteIconPunchAnimation()
    {
        if (m_IconPunchTweener != null)
        {
            m_IconPunchTweener.Kill();
            m_IconPunchTweener = null;
        }

        // Resetting the rotation makes each punch start from zero, even if an earlier punch was
        // killed mid-swing.
        m_ShedIcon.transform.localEulerAngles = Vector3.zero;
        m_IconPunchTweener = m_ShedIcon.transform.DOPunchRotation(new Vector3(0, 0, HOVER_HEIGHT), 1f).OnComplete(OnSpriteIconPunchAnimationDone);
    }

    private void OnSpriteIconPunchAnimationDone()
    {
        m_ShedIcon.gameObject.SetActive(false);
        // The 0.5s hide countdown starts only after the icon punch, which delays the close.
        m_HideTimer.Start();
    }

    /// <summary>
    /// Transitions the seed bag to get ready for the payoff
    /// </summary>
    private void TransitionToPayoff()
    {
        HideFadeScreen();
        // Reparenting under m_TweenParent takes the bag out of the payoff layout before its tweens
        // start.
        m_ActivePayoffSeedBag.Parent.transform.parent = m_TweenParent;
        MoveTransformTowardsCollect();
    }

    private void DisplaySparkle()
    {
        // Parented to the bag so the sparkle follows it through the hover and fly-out.
        m_StarSparkle.transform.parent = m_ActivePayoffSeedBag.Parent.transform;
        m_StarSparkle.SetActive(true);
    }

    private void DisplaySparkleTrail()
    {
        AudioManager.Instance.PlaySFX("TORROFEN_Garden_Seed2Meter");
        m_TrailParticle.SetActive(true);
    }

    //Animation Finished, end it!
    private void OnPayoffTweenDone()
    {
        PlaySpriteIconPunchAnimation();
        CleanTweenerList();
        // The emptied bag parent is hidden as the shed icon punch begins.
        m_ActivePayoffSeedBag.Parent.gameObject.SetActive(false);
    }

    private void MoveBagPrefabsToParent()
    {
        // m_BagPrefabs and the bag's Anchors must have at least BagType entries. NONE moves none.
        for(int i = 0; i < (int)m_ActivePayoffSeedBag.BagType; i++)
        {
            m_BagPrefabs[i].gameObject.SetActive(true);
            m_BagPrefabs[i].transform.parent = m_ActivePayoffSeedBag.Anchors[i];
            m_BagPrefabs[i].transform.localPosition = Vector3.zero;
            m_BagPrefabs[i].transform.localRotation = Quaternion.identity;
        }
    }
}
