/*
 * Decides whether to show an upsell panel for the open contextual tray and keeps at most one
 * instance of it. Init picks the iPad or iPhone layout once. LoadUpsell combines a configuration
 * flag, VIP status, how full the tray is, FTUX mode, the heart meter payoff state and per-tray
 * rules. It then either creates or reuses the upsell, assigns the tray type and refreshes it, or
 * destroys it. ClearUpsell is the teardown path and also runs from OnDestroy.
 */
using TelraTia.Extensions;
using UnityEngine;

public class ContextualTrayUpsellLoader : MonoBehaviour
{
    #region MemberVariables
    //Const
    private const string SMALL_TRAY_UPSELL_PREFAB = "Prefabs/Trays/ContextualTrayUpsells/ContextualTrayUpsell_Small";
    private const string IPHONE_TRAY_UPSELL_PREFAB = "Prefabs/Trays/ContextualTrayUpsells/ContextualTrayUpsell_Iphone";
    private const string UPSELL_ENABLED_CONFIGURATIONS_KEY = "TrayUpsellEnabled";
    private const bool UPSELL_ENABLED_DEFAULT = true;

    //Privates
    [SerializeField]
    protected Transform m_UpsellAnchor;
    [SerializeField]
    protected Transform m_IpadTooManyItemLimit;
    [SerializeField]
    protected Transform m_IphoneTooManyItemLimit;
    private ContextualTrayUpsell m_CurrentContextualTrayUpsell;
    /// <summary>
    /// Defaults to the iPad layout until Init runs; it selects both the prefab and the fullness
    /// limit.
    /// </summary>
    private bool m_IsIpad = true;
    #endregion

    #region SelfRegisteringMethods
    protected void OnDestroy()
    {
        ClearUpsell();
    }
    #endregion

    #region PublicMethods
    public void Init()
    {
        // Only an exact result of 1 counts as iPad; any other value, such as 1.55, selects the
        // iPhone prefab and limit.
        m_IsIpad = BDHScrollDataItem.GetItemScale(1f, 1.55f) == 1f;
    }

    public void LoadUpsell(GameEnums.eTrayType trayType)
    {
        bool isUpsellEnabled = ConfigurationManager.Instance.GetBoolValue(UPSELL_ENABLED_CONFIGURATIONS_KEY, UPSELL_ENABLED_DEFAULT);

        // The && chain short-circuits, so later checks, including the per-tray lookup, run only
        // when every earlier one passes.
        bool shouldShowUpsell = isUpsellEnabled
                                && !BDHHelper.IsUserVIP()
                                && !IsTooManyItemsInTray()
                                && !GameServices.Instance.FTUXService.RoomFTUXController.IsTrayInFtuxMode(trayType)
                                && !GameServices.Instance.UIService.HeartMeter.IsInPayoff()
                                && CheckTraySpecificRequirements(trayType);

        if (!shouldShowUpsell)
        {
            ClearUpsell();
            return;
        }

        // Even when all checks pass, tray types outside s_TrayTypeWithUpsell get no upsell.
        if (ContextualTrayUpsell.s_TrayTypeWithUpsell.Contains(trayType))
        {
            TryInstantiateUpsell();
            m_CurrentContextualTrayUpsell.AssociatedTrayType = trayType;
            m_CurrentContextualTrayUpsell.Refresh();
        }
        else
        {
            ClearUpsell();
        }
    }

    public void ClearUpsell()
    {
        if (m_CurrentContextualTrayUpsell != null)
        {
            Destroy(m_CurrentContextualTrayUpsell.gameObject);
            // Unity destroys the object at the end of the frame, so the field is cleared now to
            // let the next load create a fresh instance.
            m_CurrentContextualTrayUpsell = null;
        }
    }
    #endregion

    #region PrivateMethods

    protected void TryInstantiateUpsell()
    {
        if (m_CurrentContextualTrayUpsell == null)
        {
            string resourcePath = m_IsIpad ? SMALL_TRAY_UPSELL_PREFAB : IPHONE_TRAY_UPSELL_PREFAB;
            ContextualTrayUpsell upsellPrefab = Resources.Load<ContextualTrayUpsell>(resourcePath);
            if (upsellPrefab != null)
            {
                m_CurrentContextualTrayUpsell = Instantiate(upsellPrefab, m_UpsellAnchor);
                m_CurrentContextualTrayUpsell.transform.ResetLocalValues();

                if (GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.IsHidden || GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.IsShowing)
                {
                    m_CurrentContextualTrayUpsell.transform.localPosition += GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.HiddenPositionDiff;
                }

                // Assigning parent keeps the world position, so the anchor only fixes where the
                // upsell appears; its final parent is this loader.
                m_CurrentContextualTrayUpsell.transform.parent = transform;
                m_CurrentContextualTrayUpsell.Init();
            }
        }
    }

    protected bool IsTooManyItemsInTray()
    {
        // Starts at 768 and falls to the lowest world-space bottom edge of any visible item's
        // collider, or stays 768 with no items. For example, a bottom of 120 against a limit of
        // 150 means the tray counts as too full.
        float lowestPoint = 768f;
        var dataItems = GameServices.Instance.UIService.TrayHandler.CurrentContextualTray.ContextualTrayScrollItemController.GetVisibleDataItems();

        for (int i = 0; i < dataItems.Count; ++i)
        {
            BDHScrollDataItem dataItem = dataItems[i];

            for (int j = 0; j < dataItem.ItemDataHolders.Count; ++j)
            {
                ItemDataHolder itemDataHolder = dataItem.ItemDataHolders[j];
                lowestPoint = Mathf.Min(lowestPoint, itemDataHolder.BoxCollider.bounds.min.y);
            }
        }

        float tooManyLimit = m_IsIpad ? m_IpadTooManyItemLimit.position.y : m_IphoneTooManyItemLimit.position.y;
        return lowestPoint < tooManyLimit;
    }

    protected bool CheckTraySpecificRequirements(GameEnums.eTrayType trayType)
    {
        switch (trayType)
        {
            //Garden tools tray upsell shouldn't be shown until the player has run out of garden fertilizer.
            case GameEnums.eTrayType.GARDEN_TOOLS:
                var gardenFertilizer = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject("GardenFertilizer");
                // A missing fertilizer object also blocks the upsell.
                return gardenFertilizer != null && gardenFertilizer.AmountAvailableInTray == 0;
        }

        return true;
    }
    #endregion
}
