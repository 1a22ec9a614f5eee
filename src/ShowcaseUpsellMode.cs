using System;
using System.Collections.Generic;
using GardeTro;
using TelraTia;
using TelraTia.RateThisApp;
using TelraTia.Settings.Configurations;
using TelraTia.UnityIAP.Products;
using Landano.Advertisements;
using UnityEngine;

/// <summary>
/// Picks, after launch or a return home, between a store upsell banner, the rating prompt and an
/// interstitial ad, then hands control to m_NextMode.
/// </summary>
public class ShowcaseUpsellMode : ShowcaseMode
{
    protected const string TRY_UPSELL_KEY = "TryUpsell";
    protected const string UPSELL_BANNER_LAUNCH_DATE = "BannerUpsellLaunchDate";
    protected const string UPSELL_FREQUENCY_KEY = "BannerUpsellFrequency";
    protected const string PAID_USER_UPSELL_FREQUENCY_KEY = "PaidUserBannerUpsellFrequency";

    protected const int FREE_USER_UPSELL_FREQUENCY = 3;
    protected const int PAID_USER_UPSELL_FREQUENCY = 0;
    protected const double LAUNCH_BANNER_UPSELL_TIMESPAN = 16.0;

    // Configurations for remote upsell control
    private const string UPSELL_ENABLED_CONFIGURATIONS_KEY = "MainMenuPackUpsellEnabled";
    private const bool UPSELL_ENABLED_DEFAULT_VALUE = false;
    /// <summary>
    /// Keys must match the pack product names the store returns, since a pack missing from this map
    /// is never shown even when available.
    /// </summary>
    public readonly Dictionary<string, BannerUpsell.eUpsellBannerType> PACK_NAME_TO_BANNER_TYPE = new Dictionary<string, BannerUpsell.eUpsellBannerType>()
    {
        { "SubscriptionExclusive", BannerUpsell.eUpsellBannerType.SUBSCRIPTION},
        { "UnlockAll", BannerUpsell.eUpsellBannerType.UNLOCK_ALL},
        { "DanceParty", BannerUpsell.eUpsellBannerType.DANCE_PARTY},
        { "DecoratorBox", BannerUpsell.eUpsellBannerType.DECORATOR_BOX},
        { "FashionPhotoshoot", BannerUpsell.eUpsellBannerType.FASHION_PHOTOSHOOT},
        { "MasterDecoratorBundle", BannerUpsell.eUpsellBannerType.MASTER_DECORATOR_BUNDLE},
        { "PainterBox", BannerUpsell.eUpsellBannerType.PAINTER_BOX},
        { "PoolParty", BannerUpsell.eUpsellBannerType.POOL_PARTY},
        { "PuppyPack", BannerUpsell.eUpsellBannerType.PUPPY_PACK},
        { "Renee", BannerUpsell.eUpsellBannerType.RENEE},
        { "RockBand", BannerUpsell.eUpsellBannerType.ROCK_BAND},
        { "Teresa", BannerUpsell.eUpsellBannerType.TERESA},
        { "TeresaReneeBundle", BannerUpsell.eUpsellBannerType.TERESA_RENEE_BUNDLE},
        { "ThreeBundleFashionDanceParty", BannerUpsell.eUpsellBannerType.THREE_BUNDLE_FASHION_DANCE_PARTY},
        { "TwoBundleKenAndThePups", BannerUpsell.eUpsellBannerType.TWO_BUNDLE_KEN_AND_THE_PUPS}
    };

    /// <summary>
    /// Set only when TryUpsell shows a store banner, so a failed attempt leaves it false.
    /// </summary>
    private static bool s_UpsellSeenThisSession = false;

    // These packs should be shown first, depending on the prices they have, in a descending order
    private static List<string> REORDER_LIST = new List<string>()
    {
        "TwoBundleKenAndThePups",
        "ThreeBundleFashionDanceParty",
        "PoolParty",
        "PuppyPack",
        "RockBand",
        "DanceParty",
        "FashionPhotoshoot",
        "TeresaReneeBundle",
        "MasterDecoratorBundle",
        "Teresa",
        "Renee",
        "DecoratorBox",
        "PainterBox"
    };

    // This one controls if the next time we check for a pack, the most expensive or other pack is chosen
    private static class SaveManagerKeys
    {
        /// <summary>
        /// Stored flag that alternates between showing the highest priority pack and a random pack;
        /// it defaults to true, so the first rotated choice is the highest priority one.
        /// </summary>
        public const string SHOW_WITH_PACK_PRIORITY_KEY = "ShowWithPackPriorityKey";
    }

    [SerializeField]
    protected ShowcaseMode m_NextMode = null;

    private string m_LastView = string.Empty;
    public string LastView { set { m_LastView = value; } }

    public override void EnableMode(bool snap = false)
    {
        base.EnableMode(snap);

        // We add here, too, the FTUX check because we don't want the showcase to store a new pack in case it's not going to be available thanks to
        // the FTUX
        if (!ConfigurationManager.Instance.GetBoolValue(UPSELL_ENABLED_CONFIGURATIONS_KEY, UPSELL_ENABLED_DEFAULT_VALUE) || !TelraTia.Settings.Configurations.UserPreferences.AdvertisementsEnabled || !FTUXService.IsLockedFTUXDone)
        {
            GoToIdleMode();
            return;
        }

        // Touch stays off from here; every path below ends in GoToIdleMode, directly or through
        // the upsell popup's callback.
        m_UITouchHandler.DeactivateTouch();

        // Without a known previous view there is no launch or home context to decide on, so
        // nothing is shown.
        if (string.IsNullOrEmpty(m_LastView))
        {
            GoToIdleMode();
            return;
        }

        if (m_LastView == GameConstants.ADVERTISEMENT_WARNING)
        {
            // Both known origins use the same banner check; they differ later in which ad
            // placement or prompt applies.
            TryUpsell(() => CanShowShowBannerUpsell());
        }
        else if (m_LastView == "GAME_SCENE")
        {
            // coming here from the GameScene (aka the home scene)
            TryUpsell(() => CanShowShowBannerUpsell());
        }
        else
        {
            GoToIdleMode();
        }
    }

    public void GoToIdleMode()
    {
        DisableMode();
        m_NextMode.EnableMode();
    }

    /// <summary>
    /// At most one of banner, rating prompt or ad is shown. When a banner is shown, the switch to
    /// idle is left to the popup's action instead of happening here.
    /// </summary>
    protected void TryUpsell(Func<bool> canShowBannerUpsell)
    {
        bool anyUpsellShown = false;
        // anyUpsellShown is always false at this point, so the result rests only on the delegate.
        if (canShowBannerUpsell() && !anyUpsellShown)
        {
            anyUpsellShown = TryShowStoreUpsell(GoToIdleMode);
            s_UpsellSeenThisSession = anyUpsellShown;
        }

        if (!anyUpsellShown)
        {
            // if we haven't shown the upsell banner, we show the rating
            if (!TryShowRateThisApp())
            {
                // We try showing the chartboost ad
                TryShowChartBoost();
            }

            // Runs whether or not the rating prompt or ad appeared, so the mode always moves on in
            // this branch.
            GoToIdleMode();
        }
    }

    protected bool TryShowRateThisApp()
    {
        // Contains rather than equality, so any view name holding "GAME_SCENE" allows the prompt.
        if (!string.IsNullOrEmpty(m_LastView) && m_LastView.Contains("GAME_SCENE"))
        {
            return SingletonComponent<RateThisAppManager>.Instance.TriggerPopup();
        }

        return false;
    }

    protected bool TryShowChartBoost()
    {
        if (GenericFunctions.ShouldShowChartboost())
        {
            if (m_LastView == GameConstants.ADVERTISEMENT_WARNING)
            {
                // On launch the ad waits until the main menu first-time flow has been played once.
                if (SaveManager.Instance.Load("FTUX_MAIN_MENU_PLAYED", false))
                {
                    AdvertisementHelper.ShowInterstitial("Launch", 0f, string.Empty);
                    return true;
                }
            }
            else if (m_LastView == "GAME_SCENE")
            {
                AdvertisementHelper.ShowInterstitial("HomeButton", 0f, string.Empty);
                return true;
            }
        }

        return false;
    }

    // In here we try to show one of the store upsell banners.
    // This function is called from TryUpsell
    protected bool TryShowStoreUpsell(Action onDone)
    {
        bool anyUpsellShown = false;

        // While subscriptions are enabled, an active subscriber gets no banner at all; the other
        // branches are not tried.
        if (BDHPackAvailability.SubscriptionEnabled)
        {
            if (!SingletonComponent<SubscriptionManager>.Instance.IsSubscriptionActive)
            {
                GoToUpsellScene(BannerUpsell.eUpsellBannerType.SUBSCRIPTION, "SubscriptionExclusive");
                anyUpsellShown = true;
            }
        }
        else if (BDHPackAvailability.UnlockAllEnabled && !BDHHelper.IsUnlockAllPurchased())
        {
            GoToUpsellScene(BannerUpsell.eUpsellBannerType.UNLOCK_ALL, "UnlockAll");
            anyUpsellShown = true;
        }
        else
        {
            List<string> packProductNames = ApplicationServices.Instance.StoreService.GetAvailableToPurchasePacksInStore();

            // 1st time
            // Here we check if we have a last visited pack, which should be shown first
            BannerUpsell.eUpsellBannerType banner;
            // The last viewed pack is used only if it is still purchasable and has a banner type;
            // it is then cleared so it is shown once.
            if (!string.IsNullOrEmpty(ApplicationServices.Instance.StoreService.LastSnappedToPack) && packProductNames.Contains(ApplicationServices.Instance.StoreService.LastSnappedToPack) &&
                PACK_NAME_TO_BANNER_TYPE.TryGetValue(ApplicationServices.Instance.StoreService.LastSnappedToPack, out banner))
            {
                GoToUpsellScene(banner, ApplicationServices.Instance.StoreService.LastSnappedToPack);

                ApplicationServices.Instance.StoreService.ClearLastSnappedToPack();

                anyUpsellShown = true;
                // Right here we don't save the PackPriority logic, because it's the 1st time
                // and it will be the 1st show in the next time (always the Last Selected Pack).
                // However, once it's shown, then we count it as the Upsell that it is
            }
            else
            {
                // 2nd time
                // We check next time, if instead of the cheapest pack, the most expensive one is shown
                string packProductName = ShowUpsellWithPackPriority() ? GetBiggestPack(packProductNames) : GetRandomPack(packProductNames);

                if (!string.IsNullOrEmpty(packProductName) && PACK_NAME_TO_BANNER_TYPE.TryGetValue(packProductName, out banner))
                {
                    GoToUpsellScene(banner, packProductName);

                    anyUpsellShown = true;

                    // now that we've snapped, save the pack priority for next time
                    // so we alternate the snap-orders of the packs
                    SavePackPriority();
                }
            }
        }

        return anyUpsellShown;
    }

    // in here we try to show one of the subscription banners. 
    protected bool TryShowSubscriptionUpsell(Action onDone)
    {
        if (BDHPackAvailability.SubscriptionEnabled && SingletonComponent<SubscriptionManager>.Instance.IsSubscriptionActive)
        {
            SubscriptionStoreProduct currentSubscription = SubscriptionManager.GetCurrentSubscription();
            if (currentSubscription != null)
            {
                SubscriptionStoreProduct subProd = currentSubscription;
                eSubscriptionLength subLen = eSubscriptionLength.Subscription1Month;
                if (subProd != null && SubscriptionManager.TryProductIdToSubscriptionLength(subProd.ID, out subLen))
                {
                    // this will only happen on the monthly, not the yearly.
                    if (subLen != eSubscriptionLength.Subscription12Months)
                    {
                        GoToUpsellScene(BannerUpsell.eUpsellBannerType.YEARLY_SUBSCRIPTION, "SubscriptionExclusive");
                    }

                    return true;
                }
            }
        }
        return false;
    }

    // Here we get the screen with the banners
    protected void GoToUpsellScene(BannerUpsell.eUpsellBannerType bannerType, string packName)
    {
        // Keys read by the upsell popup; "UpsellBannerAction" is invoked to return to idle mode.
        var args = new Dictionary<string, object>();
        args.Add("UpsellBannerType", bannerType);
        args.Add("UpsellBannerPack", packName);

        Action goToIdleMode = GoToIdleMode;
        args.Add("UpsellBannerAction", goToIdleMode);

        FlowManager.Instance.TriggerAction("GO_TO_UPSELL_POPUP", args, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);

        // Touches are turned off while the popup is loaded additively over this scene.
        SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
    }

    // CHECK FOR THE CONDITIONS TO SHOW THE STORE BANNER UPSELLS
    protected bool CanShowShowBannerUpsell()
    {
        // Always false, so the store banner path in TryUpsell never runs and only the rating
        // prompt or ad can appear.
        return false;
    }

    // We check the save manager to see if we should sort by the pack priority or randomly. If we should do it by pack priority, then we save again this
    // preference so it's different next time. Kind of rotating strategy.
    private bool ShowUpsellWithPackPriority()
    {
        return SaveManager.Instance.Load(SaveManagerKeys.SHOW_WITH_PACK_PRIORITY_KEY, true);
    }

    private void SavePackPriority()
    {
        SaveManager.Instance.Save(SaveManagerKeys.SHOW_WITH_PACK_PRIORITY_KEY, !ShowUpsellWithPackPriority());
    }

    // We reorder the packs in the order of the REORDER_LIST and return the first one
    private string GetBiggestPack(List<string> packs)
    {
        // we filter out the packs not contained in the reordered list ones
        packs.RemoveAll(p => !REORDER_LIST.Contains(p));

        // Walking the list backwards and inserting each found pack at the front leaves the packs
        // in REORDER_LIST order. Example: available {PainterBox, PoolParty} becomes {PoolParty,
        // PainterBox}.
        for (int i = REORDER_LIST.Count - 1; i >= 0; i--)
        {
            string packName = REORDER_LIST[i];

            if (packs.Remove(packName))
            {
                packs.Insert(0, packName);
            }
        }

        if (packs.Count > 0)
            return packs[0];
        else
            return string.Empty;
    }

    /// <summary>
    /// The integer Range excludes the maximum, so the index stays within 0 to Count - 1. An empty
    /// list yields an empty string.
    /// </summary>
    private string GetRandomPack(List<string> packs)
    {
        if (packs.Count > 0)
            return packs[UnityEngine.Random.Range(0, packs.Count)];
        else
            return string.Empty;
    }
}
