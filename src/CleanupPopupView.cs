/*
 * Drives a confirm/close popup whose two callbacks come in the view parameters. The visual scales
 * in with an elastic tween, and only when that tween completes do the four buttons become
 * responsive. Confirming runs the confirm callback and closes at once; closing first scales the
 * visual down and then runs the close callback. Both paths turn the audio listener off and fire
 * the flow's CLOSE action. m_ButtonTouchesIgnored makes any press after the first do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CleanupPopupView : View
{
    //----------------------------------------------------------------
    #region DECLARATIONS

    public const string CLEANUP_POPUP_CONFIRM_ACTION_KEY = "CleanupPopupConfirmActionKey";
    public const string CLEANUP_POPUP_CLOSE_ACTION_KEY = "CleanupPopupCloseActionKey";

    /// <summary>
    /// Seconds for the elastic scale-in; the buttons stay ignored for this whole time.
    /// </summary>
    private const float SHOW_DURATION = 1f;
    private const float HIDE_DURATION = 0.5f;
    /// <summary>
    /// Passed to VOController.PlayVoiceOver as its third argument.
    /// </summary>
    private const float VO_REPEAT_DELAY = 10f;

    [SerializeField] protected Transform m_Visual = null;
    [SerializeField] protected UIButton m_CheckmarkButton = null;
    [SerializeField] protected UIButton m_CloseSpriteButton = null;
    [SerializeField] protected UIButton m_VisualButton = null;
    [SerializeField] protected UIButton m_ScreenWideCloseButton = null;

    private System.Action m_OnPopupClosed = null;
    private System.Action m_OnPopupConfirm = null;
    private Tweener m_VisualTweener = null;

    /// <summary>
    /// Starts true, so presses during the show tween are dropped until OnPopupShown clears it.
    /// </summary>
    private bool m_ButtonTouchesIgnored = true;

    #endregion

    //----------------------------------------------------------------
    #region Unity Callbacks

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Removing handlers that were never added is harmless for C# delegates, so this cleanup is
        // correct even when OnViewLoaded skipped wiring.
        m_OnPopupClosed = null;
        m_OnPopupConfirm = null;

        if (m_CheckmarkButton != null)
        {
            m_CheckmarkButton.ButtonFiredResponse -= OnPopupConfirmed;
        }

        if (m_CloseSpriteButton != null)
        {
            m_CloseSpriteButton.ButtonFiredResponse -= OnPopupClosed;
        }

        if (m_VisualButton != null)
        {
            m_VisualButton.ButtonFiredResponse -= OnPopupConfirmed;
        }

        if (m_ScreenWideCloseButton != null)
        {
            m_ScreenWideCloseButton.ButtonFiredResponse -= OnPopupClosed;
        }

        if (m_VisualTweener != null)
        {
            // Killed so a tween still running cannot call OnPopupShown or TriggerCloseAction on a
            // destroyed view.
            m_VisualTweener.Kill();
            m_VisualTweener = null;
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        // Both keys must be present. If either is missing, no button is wired, the show tween
        // never runs and m_ButtonTouchesIgnored stays true, so the popup cannot be dismissed
        // through these buttons.
        if (parameters.ContainsKey(CLEANUP_POPUP_CONFIRM_ACTION_KEY) && parameters.ContainsKey(CLEANUP_POPUP_CLOSE_ACTION_KEY))
        {
            // A direct cast throws if the confirm value is not a System.Action. The close value
            // uses "as" and simply becomes null, which TriggerClose then skips.
            m_OnPopupConfirm = (System.Action)parameters[CLEANUP_POPUP_CONFIRM_ACTION_KEY];
            m_OnPopupClosed = parameters[CLEANUP_POPUP_CLOSE_ACTION_KEY] as System.Action;

            if (m_CheckmarkButton != null)
            {
                m_CheckmarkButton.ButtonFiredResponse += OnPopupConfirmed;
            }

            if (m_CloseSpriteButton != null)
            {
                m_CloseSpriteButton.ButtonFiredResponse += OnPopupClosed;
            }

            if (m_VisualButton != null)
            {
                m_VisualButton.ButtonFiredResponse += OnPopupConfirmed;
            }

            if (m_ScreenWideCloseButton != null)
            {
                m_ScreenWideCloseButton.ButtonFiredResponse += OnPopupClosed;
            }

            // Scale starts at zero so the tween grows the visual from nothing to full size.
            m_Visual.transform.localScale = Vector3.zero;

            m_VisualTweener = m_Visual.DOScale(Vector3.one, SHOW_DURATION)
            .SetEase(Ease.OutElastic)
            .OnComplete(OnPopupShown);

            // Turned on here and turned off again in TriggerClose, whichever button closes the
            // popup.
            ApplicationServices.Instance.AudioService.SetAudioListenerStatus(true);
        }
    }
    #endregion

    //----------------------------------------------------------------
    #region Public Functions

    protected void OnPopupShown()
    {
        VOController.PlayVoiceOver("CLEANUP_CONFIRMATION", null, VO_REPEAT_DELAY);

        // Passing false enables all four buttons and clears the ignore flag, which opens input
        // only after the scale-in.
        HandleButtonInteractionStatus(false);
    }

    protected void OnPopupClosed()
    {
        if (!m_ButtonTouchesIgnored)
        {
            // Locking input first means a second press during the 0.5 s hide tween is ignored.
            HandleButtonInteractionStatus(true);

            // Stops any tween still running on m_Visual so two scale tweens never compete.
            if (m_VisualTweener != null)
                m_VisualTweener.Kill();

            m_VisualTweener = m_Visual.DOScale(Vector3.zero, HIDE_DURATION)
            .SetEase(Ease.OutExpo)
            .OnComplete(TriggerCloseAction);
        }
    }

    protected void TriggerCloseAction()
    {
        TriggerClose(m_OnPopupClosed);
    }

    protected void OnPopupConfirmed()
    {
        if (!m_ButtonTouchesIgnored)
        {
            HandleButtonInteractionStatus(true);
            // Unlike closing, confirming closes at once without the hide animation.
            TriggerClose(m_OnPopupConfirm);
        }
    }

    protected void TriggerClose(System.Action action)
    {
        if (action != null)
        {
            // The callback runs before the audio listener is switched off and the CLOSE action
            // fires.
            action();
        }
        ApplicationServices.Instance.AudioService.SetAudioListenerStatus(false, 0f);
        FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
    }
    #endregion

    //------------------------------------------------------------------
    #region Private Functions

    private void HandleButtonInteractionStatus(bool isIgnoringTouch)
    {
        // No null checks here, unlike the wiring in OnViewLoaded, so all four buttons must be
        // assigned.
        m_CheckmarkButton.m_IsEnabled = !isIgnoringTouch;
        m_CloseSpriteButton.m_IsEnabled = !isIgnoringTouch;
        m_VisualButton.m_IsEnabled = !isIgnoringTouch;
        m_ScreenWideCloseButton.m_IsEnabled = !isIgnoringTouch;

        m_ButtonTouchesIgnored = isIgnoringTouch;
    }
    #endregion
}
