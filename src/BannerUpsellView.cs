/*
 * Shows one upsell banner chosen by a banner type in the view's load parameters. OnViewLoaded
 * reads an optional done callback and pack name, loads the matching prefab from Resources,
 * instantiates it under this view, and hands it OnBannerClosed as its close callback along with
 * the pack name. If the type key is absent or the prefab cannot be loaded or instantiated, the
 * view closes itself at once with isGoingToStore false. OnBannerClosed triggers the flow's CLOSE
 * action, runs the done callback, and then cleans up and destroys the banner instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BannerUpsellView : View
{
    public const string UPSELL_BANNER_TYPE_KEY = "UpsellBannerType";
    public const string UPSELL_BANNER_GOING_TO_STORE_KEY = "UpsellBannerGoingToStore";
    public const string UPSELL_BANNER_PACK_KEY = "UpsellBannerPack";
    public const string UPSELL_BANNER_DONE_ACTION = "UpsellBannerAction";

    /// <summary>
    /// Maps each banner type to its prefab path under a Resources folder. A type with no entry
    /// makes the lookup in OnViewLoaded throw KeyNotFoundException.
    /// </summary>
    public readonly Dictionary<BannerUpsell.eUpsellBannerType, string> BANNER_TYPE_TO_BANNER_PREFAB = new Dictionary<BannerUpsell.eUpsellBannerType, string>
    {
        { BannerUpsell.eUpsellBannerType.SUBSCRIPTION, "Prefabs/BannerUpsells/BannerUpsellSubscription" },
        { BannerUpsell.eUpsellBannerType.UNLOCK_ALL, "Prefabs/BannerUpsells/BannerUpsellUnlockAll" },
        { BannerUpsell.eUpsellBannerType.YEARLY_SUBSCRIPTION, "Prefabs/BannerUpsells/BannerUpsellYearlySubscription" },

        { BannerUpsell.eUpsellBannerType.DANCE_PARTY, "Prefabs/BannerUpsells/BannerUpsellDanceParty" },
        { BannerUpsell.eUpsellBannerType.DECORATOR_BOX, "Prefabs/BannerUpsells/BannerUpsellDecoratorBox" },
        { BannerUpsell.eUpsellBannerType.FASHION_PHOTOSHOOT, "Prefabs/BannerUpsells/BannerUpsellFashionPhotoshoot" },
        { BannerUpsell.eUpsellBannerType.MASTER_DECORATOR_BUNDLE, "Prefabs/BannerUpsells/BannerUpsellMasterDecoratorBundle" },
        { BannerUpsell.eUpsellBannerType.PAINTER_BOX, "Prefabs/BannerUpsells/BannerUpsellPainterBox" },
        { BannerUpsell.eUpsellBannerType.POOL_PARTY, "Prefabs/BannerUpsells/BannerUpsellPoolParty" },
        { BannerUpsell.eUpsellBannerType.PUPPY_PACK, "Prefabs/BannerUpsells/BannerUpsellPuppyPack" },
        { BannerUpsell.eUpsellBannerType.RENEE, "Prefabs/BannerUpsells/BannerUpsellRenee" },
        { BannerUpsell.eUpsellBannerType.ROCK_BAND, "Prefabs/BannerUpsells/BannerUpsellRockBand" },
        { BannerUpsell.eUpsellBannerType.TERESA, "Prefabs/BannerUpsells/BannerUpsellTeresa" },
        { BannerUpsell.eUpsellBannerType.TERESA_RENEE_BUNDLE, "Prefabs/BannerUpsells/BannerUpsellTeresaReneeBundle" },
        { BannerUpsell.eUpsellBannerType.THREE_BUNDLE_FASHION_DANCE_PARTY, "Prefabs/BannerUpsells/BannerUpsellThreeBundleFashionDanceParty" },
        { BannerUpsell.eUpsellBannerType.TWO_BUNDLE_KEN_AND_THE_PUPS, "Prefabs/BannerUpsells/BannerUpsellTwoBundleKenAndThePups" },
    };

    protected BannerUpsell m_BannerUpsell;
    protected System.Action m_OnBannerDone;

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        // If we have one, grab the call back for when we are done with the view
        if (parameters.ContainsKey(UPSELL_BANNER_DONE_ACTION))
        {
            // The stored value must be a System.Action or the cast throws. OnBannerClosed invokes
            // it on every close, including the failure paths below.
            m_OnBannerDone = (System.Action)parameters[UPSELL_BANNER_DONE_ACTION];
        }

        // Check for a pack
        string packName = string.Empty;
        // A missing or non-string value leaves packName empty, and the banner is still initialized
        // with it.
        if (parameters.ContainsKey(UPSELL_BANNER_PACK_KEY) && parameters[UPSELL_BANNER_PACK_KEY] is string)
        {
            packName = (string)parameters[UPSELL_BANNER_PACK_KEY];
        }

        // Load the banner and set up for display
        if (parameters.ContainsKey(UPSELL_BANNER_TYPE_KEY))
        {
            // The value must be boxed as this enum type or its underlying integer type, otherwise
            // the unboxing cast throws.
            BannerUpsell.eUpsellBannerType bannerType = (BannerUpsell.eUpsellBannerType)parameters[UPSELL_BANNER_TYPE_KEY];

            // Resources.Load returns null when no BannerUpsell asset is at the path, which leads
            // to the immediate close below.
            BannerUpsell bannerBase = Resources.Load<BannerUpsell>(BANNER_TYPE_TO_BANNER_PREFAB[bannerType]);
            if (bannerBase != null)
            {
                m_BannerUpsell = Object.Instantiate<BannerUpsell>(bannerBase);
                if (m_BannerUpsell != null)
                {
                    // Assigning parent keeps the banner's world position, so the local position is
                    // reset afterwards to put it at the view's origin.
                    m_BannerUpsell.transform.parent = transform;
                    m_BannerUpsell.transform.localPosition = Vector3.zero;

                    m_BannerUpsell.Initialize(OnBannerClosed, packName);
                }
                else
                {
                    OnBannerClosed(false);
                }
            }
            else
            {
                OnBannerClosed(false);
            }
        }
        else
        {
            OnBannerClosed(false);
        }
    }

    protected void OnBannerClosed(bool isGoingToStore)
    {
        // The going-to-store flag rides in the parameters of the CLOSE action, and the done
        // callback runs only after that action has been triggered.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(UPSELL_BANNER_GOING_TO_STORE_KEY, isGoingToStore); // This is used if we hit a process until its complete. Keep it.

        FlowManager.Instance.TriggerAction("CLOSE", parameters, null, LoadSceneMode.Additive);

        if (m_OnBannerDone != null)
        {
            m_OnBannerDone();
        }

        // CleanUp runs before the GameObject is destroyed, and the step is skipped when no banner
        // was instantiated.
        if (m_BannerUpsell != null)
        {
            m_BannerUpsell.CleanUp();
            GameObject.Destroy(m_BannerUpsell.gameObject);
        }
    }
}
