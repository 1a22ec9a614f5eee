using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <see cref="EliteUI"/> instance of <see cref="PhonePanel"/>
/// Handles the phone app tray buttons and the actions they trigger
/// </summary>
public class PhonePanel : EliteUIPanel
{
    #region Static

    /// <summary>
    /// Dictionary to look up enabled state button icon up sprite name via ApplicationName
    /// </summary>
    private static readonly Dictionary<string, string> s_AppToIconUpDictionary = new Dictionary<string, string>
    {
        { "HouseDesignApp", "Decorate_Icon_Up" },
        { "HouseDecorationApp", "Customize_Icon_Up" },
        { "HouseRestockApp", "Restock_Icon_Up" },
        { "HouseCleanUpApp", "Clean_Icon_Up" }
    };

    /// <summary>
    /// Dictionary to look up enabled state button icon down sprite name via ApplicationName
    /// </summary>
    private static readonly Dictionary<string, string> s_AppToIconDownDictionary = new Dictionary<string, string>
    {
        { "HouseDesignApp", "Decorate_Icon_Down" },
        { "HouseDecorationApp", "Customize_Icon_Down" },
        { "HouseRestockApp", "Restock_Icon_Down" },
        { "HouseCleanUpApp", "Clean_Icon_Down" }
    };

    #endregion

    /// <summary>
    /// Dictionary to look up callback actions via ApplicationName
    /// </summary>
    private Dictionary<string, System.Action> m_AppToActionDictionary = new Dictionary<string, System.Action>();

    /// <summary>
    /// Collection of phone app tray buttons
    /// </summary>
    [SerializeField]
    protected List<TrayButtonItemDataHolder> m_PhoneAppButtons = null;

    /// <summary>
    /// Action to perform once the panel is actually hidden (after transition animations)
    /// </summary>
    private System.Action m_OnPhonePanelHiddenAction;

    /// <summary>
    /// Called when the <see cref="PhonePanel"/> inheriting <see cref="MonoBehaviour"/> is going to be destroyed
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Dropping the pending callback means a destroyed panel cannot later open a tray from a
        // stale closure.
        m_OnPhonePanelHiddenAction = null;
    }

    #region PhonePanel

    #region EliteUI Members

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // Add throws on a duplicate key, so Initialize must run only once per panel instance or
        // the second call will throw.
        InitializeActions();

        // Buttons start from the same initial state; the sprites and actions come later, in
        // AssignApps, each time the panel is shown.
        for (int i = 0; i < m_PhoneAppButtons.Count; i++)
        {
            m_PhoneAppButtons[i].Initialize(false);
        }
    }

    /// <summary>
    /// Show the specified duration and playSFX.
    /// </summary>
    /// <param name="duration">Duration.</param>
    /// <param name="playSFX">If set to <c>true</c> play sfx.</param>
    /// <param name="triggerCallback">If set to <c>true</c> trigger callback.</param>
    public override void Show(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        base.Show(duration, playSFX, triggerCallback);

        // Opening the phone counts as activity, so the tray's idle timer starts again.
        GameServices.Instance.UIService.TrayHandler.RestartIdleTimer();

        // Button actions are cleared before new ones are added, so reopening the panel never
        // stacks a second copy of an app's action on the same button.
        ClearApps();
        AssignApps();

        if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
        {
            AudioManager.Instance.PlaySFX("BDH_UI_PhoneOpen", false, 0f, 1f);
        }
    }

    /// <summary>
    /// Hide the specified duration and playSFX.
    /// </summary>
    /// <param name="duration">Duration.</param>
    /// <param name="playSFX">If set to <c>true</c> play sfx.</param>
    /// <param name="triggerCallback">If set to <c>true</c> trigger callback.</param>
    public override void Hide(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        base.Hide(duration, playSFX, triggerCallback);

        // Actions are stripped as soon as hiding starts, so a button cannot be tapped again while
        // the hide animation is still running.
        ClearApps();

        if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
        {
            AudioManager.Instance.PlaySFX("BDH_UI_PhoneClose", false, 0f, 1f);
        }
    }

    #endregion

    /// <summary>
    /// Assigns the apps to the app <see cref="TrayButtonItemDataHolder"/> collection
    /// </summary>
    protected void AssignApps()
    {
        if (!GameServices.IsInstanceNull)
        {
            List<AppDeviceFTUX.FtuxApp> availableApps = GameServices.Instance.FTUXService.AppDeviceFtux.AvailableApps;

            for (int i = 0; i < m_PhoneAppButtons.Count; i++)
            {
                TrayButtonItemDataHolder button = m_PhoneAppButtons[i];
                // A button shows only when an app exists at its index and more than one app is
                // available; with zero or one available app every button stays hidden. Example: 3
                // apps and 4 buttons shows buttons 0 to 2 and hides button 3.
                bool isEnabled = (availableApps.Count > i) && (availableApps.Count > 1);
                button.gameObject.SetActive(isEnabled);

                if (isEnabled)
                {
                    var appName = availableApps[i].AppName;
                    string upIconSpriteName = string.Empty;
                    string downIconSpriteName = string.Empty;
                    System.Action onTButtonTappedAction = null;

                    // An app name missing from the icon or action tables leaves the sprite names
                    // as null and the action as null, and these values are still passed to the
                    // button.
                    s_AppToIconUpDictionary.TryGetValue(appName, out upIconSpriteName);
                    s_AppToIconDownDictionary.TryGetValue(appName, out downIconSpriteName);
                    m_AppToActionDictionary.TryGetValue(appName, out onTButtonTappedAction);
                    
                    button.SetButtonSprites(upIconSpriteName, downIconSpriteName);
                    button.AddOnTrayButtonTappedAction(onTButtonTappedAction);
                }
            }
        }
    }

    /// <summary>
    /// Clears the apps from the app <see cref="TrayButtonItemDataHolder"/> collection
    /// </summary>
    protected void ClearApps()
    {
        for (int i = 0; i < m_PhoneAppButtons.Count; i++)
        {
            TrayButtonItemDataHolder button = m_PhoneAppButtons[i];
            button.ClearAction();
        }
    }

    /// <summary>
    /// Initialize action associated with each app
    /// </summary>
    protected void InitializeActions()
    {
        // Cleanup and restock close the phone and run at once, while the design and decoration
        // apps wait for the hide animation to finish before their tray opens.
        m_AppToActionDictionary.Add("HouseDesignApp", () =>
        {
            Telemetry.Cellphone_Customization_Main_Clicked();
            TriggerContextualTrayAction(GameEnums.eContextualTray.HOUSE_DESIGN);
        });

        m_AppToActionDictionary.Add("HouseDecorationApp", () =>
        {
            Telemetry.Cellphone_Decorations_Main_Clicked();
            TriggerContextualTrayAction(GameEnums.eContextualTray.HOUSE_DECORATIONS);
        });

        m_AppToActionDictionary.Add("HouseCleanUpApp", () =>
        {
            Telemetry.Cellphone_Cleanup_Main_Clicked();
            TriggerAppAction(() =>
            {
                GameServices.Instance.RestockingService.TriggerHouseCleanUp();
            });
        });

        m_AppToActionDictionary.Add("HouseRestockApp", () =>
        {
            Telemetry.Cellphone_Restock_Main_Clicked();
            TriggerAppAction(() =>
            {
                GameServices.Instance.RestockingService.TriggerHouseRestocking();
            });
        });
    }

    /// <summary>
    /// Performs the OnAnimationComplete action
    /// </summary>
    /// <param name="isHidden">True if animation was a hide</param>
    /// <param name="triggerCallback">If set to <c>true</c> trigger callback.</param>
    protected override void OnAnimationComplete(bool isHidden, bool triggerCallback)
    {
        base.OnAnimationComplete(isHidden, triggerCallback);

        if (isHidden)
        {
            // The callback is cleared after it runs, so it fires only once, on the first completed
            // hide after it was scheduled.
            if (m_OnPhonePanelHiddenAction != null)
            {
                m_OnPhonePanelHiddenAction();
                m_OnPhonePanelHiddenAction = null;
            }
        }
    }

    /// <summary>
    /// Shows a Contextual Tray after the PhonePanel has finished hiding
    /// </summary>
    /// <param name="contextualTray">The Contextual Tray TrayType</param>
    private void TriggerContextualTrayAction(GameEnums.eContextualTray contextualTray)
    {
        //Schedule Contextual Tray to show after hiding the phone panel
        m_OnPhonePanelHiddenAction = () =>
        {
            GameServices.Instance.UIService.TrayHandler.ShowContextualTray(contextualTray, GameEnums.eTrayType.NONE, null);
        };

        if (!GameServices.IsInstanceNull)
        {
            Hide(false, true);
        }
    }

    /// <summary>
    /// Closes the <see cref="PhonePanel"/> and then triggers an <see cref="System.Action"/>
    /// </summary>
    /// <param name="action">Appropriate action</param>
    private void TriggerAppAction(System.Action action)
    {
        if (!GameServices.IsInstanceNull)
        {
            // The app action still runs when GameServices is missing; in that case only the panel
            // close is skipped.
            GameServices.Instance.UIService.TrayHandler.ClosePhonePanel();
        }

        if (action != null)
        {
            action();
        }
    }

    #endregion
}
