/*
 * Handles the store's privacy policy, user agreement and restore purchases buttons. Each button
 * acts only while the single-pack store view is current and the internet is reachable; otherwise
 * it does nothing or shows the internet-unreachable notification. The two legal buttons open a
 * configured URL in a native web view, while restore passes through an optional age gate, then
 * shows a fade screen and activity indicator until the store reports success or failure, or a 10
 * second timer fires. The timer is created in Start and ticked by hand from Update.
 */
using GardeTro;
using TelraTia.AgeGates;
using TelraTia.Settings.Configurations;
using TelraTia.Settings.Initialization;
using TelraTia.NativeUtilities.NativeWebView;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.UI;
using System.Collections.Generic;
using UnityEngine;

public class ExternalButtonsHandler : MonoBehaviour
{
    /// <summary>
    /// View keys that skip the age gate when this handler opens after them; Start compares the
    /// flow's last active view key against this list.
    /// </summary>
    private static readonly List<string> NO_AGE_GATE_FROM_VIEWS = new List<string> { "SETTINGS" };

    /// <summary>
    /// Seconds before the restore spinner and fade screen are dismissed if the store never reports
    /// back.
    /// </summary>
    private const float RESTORE_TIMEOUT_TIME = 10.0f;

    [SerializeField]
    private UIButton    m_PrivacyPolicyButton;
    [SerializeField]
    private UIButton    m_UserAgreementButton;
    [SerializeField]
    private UIButton    m_RestorePurchasesButton;
    [SerializeField]
    private GameObject  m_FadeScreen;
    
    private Timer       m_SpinnerTimeoutTimer;
    /// <summary>
    /// Stays true when there is no flow manager or no last view key, so the gate is shown by
    /// default.
    /// </summary>
    private bool        m_IsAgeGateEnabled = true;

    // -------
    // Methods
    // -------
    private void Start()
    {
        if (!FlowManager.IsInstanceNull)
        {
            string lastActiveViewKey = FlowManager.Instance.LastActiveViewKey;

            if (!string.IsNullOrEmpty(lastActiveViewKey))
            {
                m_IsAgeGateEnabled = !NO_AGE_GATE_FROM_VIEWS.Contains(lastActiveViewKey);
            }
        }

        m_SpinnerTimeoutTimer = new Timer(RESTORE_TIMEOUT_TIME, false);
        // A timeout ends the restore the same way a store result does.
        m_SpinnerTimeoutTimer.m_OnDone += OnTimerDone;

        m_PrivacyPolicyButton.ButtonFiredResponse += OnPrivacyPolicyButtonFired;
        m_RestorePurchasesButton.ButtonFiredResponse += OnRestorePurchasesButtonFired;
        m_UserAgreementButton.ButtonFiredResponse += OnUserAgreementButtonFired;

        // Success and failure share one handler because both only need to dismiss the waiting UI.
        Store.PurchaseRestoreSucceeded += OnRestoreFinished;
        Store.PurchaseRestoreFailed += OnRestoreFinished;
    }

    private void Update()
    {
        // The timer is advanced manually here; it is null before Start and after OnDestroy.
        if (m_SpinnerTimeoutTimer != null)
        {
            m_SpinnerTimeoutTimer.Update();
        }
    }

    private void OnDestroy()
    {
        m_PrivacyPolicyButton.ButtonFiredResponse -= OnPrivacyPolicyButtonFired;
        m_RestorePurchasesButton.ButtonFiredResponse -= OnRestorePurchasesButtonFired;
        m_UserAgreementButton.ButtonFiredResponse -= OnUserAgreementButtonFired;

        Store.PurchaseRestoreSucceeded -= OnRestoreFinished;
        Store.PurchaseRestoreFailed -= OnRestoreFinished;

        if (m_SpinnerTimeoutTimer != null)
        {
            m_SpinnerTimeoutTimer.m_OnDone -= OnTimerDone;
            m_SpinnerTimeoutTimer = null;
        }
    }

    private void OnPrivacyPolicyButtonFired()
    {
        if (IsStoreViewCurrentView())
        {
            if (LandanoInternetReachability.Instance.IsInternetReachable)
            {
                string privacyPolicyUrl = SettingsInitializer.Configuration.GetUrl(SettingsConfiguration.eUrlType.PRIVACY_POLICY);
                SingletonComponent<NativeWebViewManager>.Instance.OpenNativeWebView(privacyPolicyUrl);
            }
            else
            {
                ShowInternetUnreachableNotification();
            }
        }
    }

    private void OnRestorePurchasesButtonFired()
    {
        if (IsStoreViewCurrentView())
        {
            if (LandanoInternetReachability.Instance.IsInternetReachable)
            {
                // Restore goes through the age gate; when the gate is disabled the success
                // callback runs immediately.
                TriggerAgeGate(OnRestorePurchasesAgeGateSucceeded);
            }
            else
            {
                ShowInternetUnreachableNotification();
            }
        }
    }

    private void OnUserAgreementButtonFired()
    {
        if (IsStoreViewCurrentView())
        {
            if (LandanoInternetReachability.Instance.IsInternetReachable)
            {
                string userAgreementUrl = SettingsInitializer.Configuration.GetUrl(SettingsConfiguration.eUrlType.USER_AGREEMENT);
                SingletonComponent<NativeWebViewManager>.Instance.OpenNativeWebView(userAgreementUrl);
            }
            else
            {
                ShowInternetUnreachableNotification();
            }
        }
    }

    private void OnRestorePurchasesAgeGateSucceeded()
    {
        // Reachability is checked again because the connection may have changed while the age gate
        // was open.
        if (LandanoInternetReachability.Instance.IsInternetReachable)
        {
            // The timeout starts before the fade screen and spinner appear, so the waiting UI is
            // always bounded by the timer.
            StoreEventNotifications.CanShowNotifications = true;
            m_SpinnerTimeoutTimer.Restart();
            m_FadeScreen.SetActive(true);
            Handheld.StartActivityIndicator();
            SingletonComponent<SubscriptionManager>.Instance.RestorePurchases();
        }
        else
        {
            ShowInternetUnreachableNotification();
        }
    }


    private bool IsStoreViewCurrentView()
    {
        // Only the single-pack store view counts; any other view, or a missing flow manager, makes
        // the buttons ignore presses.
        if (!FlowManager.IsInstanceNull
            && FlowManager.Instance.CurrentView != null
            && FlowManager.Instance.CurrentView is RalvovikSinglePackStoreView)
        {
            return true;
        }

        return false;
    }

    protected void TriggerAgeGate(System.Action onSuccess)
    {
        if (m_IsAgeGateEnabled)
        {
            // A new builder is made per request and the callback is attached before showing, so it
            // fires once the gate is passed.
            AgeGateBuilder ageGateBuilder = new AgeGateBuilder();
            ageGateBuilder.Succeeded += onSuccess;
            ageGateBuilder.ShowAgeGate();
        }
        else
        {
            onSuccess?.Invoke();
        }
    }

    protected void ShowInternetUnreachableNotification()
    {
        IStoreEventNotification internetUnreachableNotification = StoreEventNotifications.InternetUnreachable;
        // Shown only when a notification exists and reports it should be displayed; otherwise the
        // press has no visible effect.
        if (internetUnreachableNotification != null
            && internetUnreachableNotification.ShouldBeDisplayed)
        {
            internetUnreachableNotification.Show();
        }
    }

    private void OnRestoreFinished()
    {
        // Whichever of success, failure or timeout arrives first dismisses the UI; later arrivals
        // repeat the same steps.
        m_SpinnerTimeoutTimer.Stop();
        Handheld.StopActivityIndicator();
        m_FadeScreen.SetActive(false);
    }

    private void OnTimerDone()
    {
        OnRestoreFinished();
    }
}
