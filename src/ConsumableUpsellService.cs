/*
 * Decides when to open the consumable upsell popup as the player opens produce or crop-seed trays.
 * Init must run first to build the configuration. Each qualifying tray opening counts an attempt.
 * Once the attempts reach the configured frequency and the session cap is not yet hit, the popup
 * is shown only if no object in that tray has an amount available. Showing it resets the attempt
 * count, increments the session count, loads the popup scene additively and turns off touch
 * handling.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ConsumableUpsellService : UnityEngine.MonoBehaviour
{
    public const string CONSUMABLE_UPSELL_TRAY_TYPE = "ConsumableUpsellTrayType";

    /// <summary>
    /// Only these tray types can trigger the upsell.
    /// </summary>
    private readonly HashSet<GameEnums.eTrayType> UPSELL_TRAYS = new HashSet<GameEnums.eTrayType>() { GameEnums.eTrayType.PRODUCE, GameEnums.eTrayType.CROP_SEEDS };
    
    private ConsumableUpsellConfiguration m_Configuration;

    /// <summary>
    /// Counters live only in memory for this instance and are never saved.
    /// </summary>
    private int m_TimesShownThisSession = 0;
    private int m_FrequencyAttempts = 0;

    public void Init()
    {
        Load();
    }

    public void TryShowUpsell(TabTrayData tabTrayData)
    {
        TryShowUpsell(tabTrayData.GetTrayType());
    }

    public void TryShowUpsell(bool isHiding, TrayData trayData)
    {
        // Reacts only when the tray is being shown, not when it is hiding.
        if (!isHiding)
        {
            TryShowUpsell(trayData.GetTrayType());
        }
    }

    private void Load()
    {
        LoadConfiguration();
    }

    private void LoadConfiguration()
    {
        m_Configuration = UnityEngine.ScriptableObject.CreateInstance<ConsumableUpsellConfiguration>();
        m_Configuration.Load();
    }

    private void TryShowUpsell(GameEnums.eTrayType trayType)
    {
        if (!IsValidState(trayType))
        {
            return;
        }

        // Counted before the frequency check and reset only when the popup shows. With Frequency
        // 3, calls 1 and 2 stop at the check and call 3 passes. If the tray still holds objects,
        // the count stays at 3, so call 4 checks again.
        m_FrequencyAttempts++;
        if (!CanShowUpsell(trayType))
        {
            return;
        }

        List<WinnableObject> trayObjectList = new List<WinnableObject>(ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObjectsInTrayWithPredicate(trayType, x => { return x.AmountAvailableInTray > 0; }));
        if (trayObjectList.Count > 0)
        {
            // Player still has objects to consume
            return;
        }

        // Show the popup
        m_TimesShownThisSession++;
        m_FrequencyAttempts = 0;
        GoToUpsellScene(trayType);
    }

    private bool CanShowUpsell(GameEnums.eTrayType trayType)
    {
        // Same as: shown count below AmountPerSession and attempts at least Frequency.
        return !(m_TimesShownThisSession >= m_Configuration.Data.AmountPerSession) && !(m_FrequencyAttempts < m_Configuration.Data.Frequency);
    }

    private void GoToUpsellScene(GameEnums.eTrayType trayType)
    {
        Dictionary<string, object> additionalData = new Dictionary<string, object>()
        {
            { CONSUMABLE_UPSELL_TRAY_TYPE, trayType }
        };
        FlowManager.Instance.TriggerAction("GO_TO_CONSUMABLE_UPSELL_POPUP", additionalData, null, LoadSceneMode.Additive);

        // Cancel all touches while the upsell is showing
        TouchManager touchManager = SingletonComponent<TouchManager>.Instance;
        touchManager.CancelAllTouches();
        // Touch handling is switched off here and is not switched back on in this class.
        touchManager.IsHandlingTouches = false;
    }

    private bool IsValidState(GameEnums.eTrayType trayType)
    {
        return m_Configuration.Data.Enabled && UPSELL_TRAYS.Contains(trayType);
    }
}
