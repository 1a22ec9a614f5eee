/*
 * Confirmation popup built from a parameter dictionary holding a source key, a voice-over name,
 * and close and confirm callbacks. The confirm callback is what turns on button wiring, the
 * elastic scale-in and the audio listener. m_ButtonTouchesIgnored starts true and is cleared only
 * once the scale-in completes, so taps before then do nothing. Closing scales the popup down and
 * then runs the close callback, while confirming runs the confirm callback at once. Both routes
 * end in TriggerClose, which turns the audio listener off and fires the "CLOSE" flow action.
 * SetupPopup switches to the rectangular layout for cleanup and restock and turns its image into a
 * close button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ConfirmationPopupView : View
{
    /// <summary>
    /// Keys that callers use in the OnViewLoaded parameters; the values must be an Action, a
    /// string, a string and an Action respectively, or the casts throw.
    /// </summary>
    public const string CONFIRMATION_POPUP_CONFIRM_ACTION_KEY = "ConfirmationPopupConfirmActionKey";
    public const string CONFIRMATION_POPUP_CLOSE_ACTION_KEY = "ConfirmationPopuopCloseActionKey";
    public const string CONFIRMATION_POPUP_FROM = "ConfirmationPopupFrom";
    public const string CONFIRMATION_POPUP_OPEN_VOS = "ConfirmationPopupOpenVOs";
    /// <summary>
    /// The two values of CONFIRMATION_POPUP_FROM that SetupPopup recognises; any other value keeps
    /// the default layout.
    /// </summary>
    public const string FROM_RESTOCK = "FromRestock";
    public const string FROM_CLEANUP = "FromCleanup";

    /// <summary>
    /// Length in seconds of the scale-in tween, against HIDE_DURATION for the scale-out.
    /// </summary>
    private const float SHOW_DURATION = 1f;
    private const float HIDE_DURATION = 0.5f;
    private const float VO_REPEAT_DELAY = 10f;
    private const string RESTOCK_TEXT_KEY = "RESTOCK_CONFIRMATION";
    private const string CLEANUP_TEXT_KEY = "CLEANING_POPUP_TEXT";

    /// <summary>
    /// Local offset given to the close button after it is moved under the rectangular anchor, so it
    /// sits at the anchor's origin pushed 2 units back on z.
    /// </summary>
    private readonly Vector3 CLOSE_SPRITE_ANCHORED_POSITION = new Vector3(0f, 0f, -2f);

    [SerializeField]
    protected Transform m_Visual;
    [SerializeField]
    protected UIButton m_CheckmarkButton;
    [SerializeField]
    protected UIButton m_CloseSpriteButton;
    [SerializeField]
    protected UIButton m_VisualButton;

    [SerializeField]
    [Header("Anchors")]
    protected Transform m_RectangularCloseAnchor;
    [SerializeField]
    protected Transform m_SquareCloseAnchor;

    [SerializeField]
    [Header("Images")]
    protected UIButton m_RectangularImage;
    [SerializeField]
    protected UIButton m_SquareImage;

    [SerializeField]
    [Header("Image Materials")]
    protected Material m_RestockMaterial;
    [SerializeField]
    protected Material m_CleanupMaterial;

    [SerializeField]
    [Header("Specific Texts")]
    protected LocalizedText m_RectangularText;
    [SerializeField]
    protected LocalizedText m_RectangularShadowText;

    private Action m_OnPopupClosed;
    private Action m_OnPopupConfirm;
    private string m_FromKey;
    private string m_VOToPlay;
    private Tweener m_VisualTweener;
    /// <summary>
    /// Set only by SetupPopup, to the rectangular image; it stays null for any other source.
    /// </summary>
    private UIButton m_ScreenWideCloseButton;
    private bool m_ButtonTouchesIgnored = true;

    /// <summary>
    /// Kill(false) stops the tween without completing it, so OnPopupShown or TriggerCloseAction
    /// cannot fire on a destroyed view.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_OnPopupClosed = null;
        m_OnPopupConfirm = null;

        if(m_CheckmarkButton != null)
            m_CheckmarkButton.ButtonFiredResponse -= OnPopupConfirmed;

        if (m_CloseSpriteButton != null)
            m_CloseSpriteButton.ButtonFiredResponse -= OnPopupClosed;

        if (m_VisualButton != null)
            m_VisualButton.ButtonFiredResponse -= OnPopupConfirmed;

        if (m_ScreenWideCloseButton != null)
            m_ScreenWideCloseButton.ButtonFiredResponse -= OnPopupClosed;
            

        if (m_VisualTweener != null)
        {
            m_VisualTweener.Kill(false);
            m_VisualTweener = null;
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        // Switches the back button to popup mode while open; the close and confirm paths set it
        // back to DEFAULT.
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.SCENE_POPUP);

        if (parameters.ContainsKey(CONFIRMATION_POPUP_FROM))
        {
            m_FromKey = (string)parameters[CONFIRMATION_POPUP_FROM];
        }

        if (parameters.ContainsKey(CONFIRMATION_POPUP_OPEN_VOS))
        {
            m_VOToPlay = (string)parameters[CONFIRMATION_POPUP_OPEN_VOS];
        }

        if (parameters.ContainsKey(CONFIRMATION_POPUP_CLOSE_ACTION_KEY))
        {
            m_OnPopupClosed = (Action)parameters[CONFIRMATION_POPUP_CLOSE_ACTION_KEY];
        }

        // Buttons are subscribed and the show animation started only when a confirm callback is
        // supplied.
        if (parameters.ContainsKey(CONFIRMATION_POPUP_CONFIRM_ACTION_KEY))
        {
            m_OnPopupConfirm = (Action)parameters[CONFIRMATION_POPUP_CONFIRM_ACTION_KEY];

            if (m_CheckmarkButton != null)
                m_CheckmarkButton.ButtonFiredResponse += OnPopupConfirmed;

            if (m_CloseSpriteButton != null)
                m_CloseSpriteButton.ButtonFiredResponse += OnPopupClosed;

            if (m_VisualButton != null)
                m_VisualButton.ButtonFiredResponse += OnPopupConfirmed;
                
            // Scale starts at zero and grows elastically for one second; OnPopupShown then unlocks
            // the buttons.
            m_Visual.localScale = Vector3.zero;
            m_VisualTweener = m_Visual.DOScale(Vector3.one, SHOW_DURATION).SetEase(Ease.OutElastic).OnComplete(OnPopupShown);

            // Turned on here and off again in TriggerClose.
            ApplicationServices.Instance.AudioService.SetAudioListenerStatus(true);
        }

        SetupPopup();
    }

    /// <summary>
    /// Relocks the buttons at once, so a second tap during the hide tween is ignored and the close
    /// callback runs only once.
    /// </summary>
    public void OnPopupClosed()
    {
        if (!m_ButtonTouchesIgnored)
        {
            ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.DEFAULT);

            HandleButtonInteractionStatus(true);
            // Killing without completing stops any running scale tween without firing its
            // OnComplete, so the hide starts from the current scale.
            if (m_VisualTweener != null)
            {
                m_VisualTweener.Kill(false);
            }
            VOController.CancelVO(m_VOToPlay);
            m_VisualTweener = m_Visual.DOScale(Vector3.zero, HIDE_DURATION).SetEase(Ease.OutExpo).OnComplete(TriggerCloseAction);
        }
    }

    /// <summary>
    /// All other voice-overs are stopped first so only this popup's line plays.
    /// </summary>
    protected void OnPopupShown()
    {
        if (!string.IsNullOrEmpty(m_VOToPlay))
        {
            VOController.StopAllVoiceOvers();
            VOController.PlayVoiceOver(m_VOToPlay, null, VO_REPEAT_DELAY);
        }

        HandleButtonInteractionStatus(false);
    }

    protected void TriggerCloseAction()
    {
        TriggerClose(m_OnPopupClosed);
    }

    protected void OnPopupConfirmed()
    {
        // Runs even while touches are ignored, unlike the rest of this method.
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.DEFAULT);

        if (!m_ButtonTouchesIgnored)
        {
            HandleButtonInteractionStatus(true);
            TriggerClose(m_OnPopupConfirm);
        }
    }

    /// <summary>
    /// The callback runs first, then the audio listener is turned off, then the "CLOSE" flow action
    /// fires.
    /// </summary>
    protected void TriggerClose(Action action)
    {
        if (action != null)
        {
            action.Invoke();
        }

        ApplicationServices.Instance.AudioService.SetAudioListenerStatus(false, 0f);

        FlowManager.Instance.TriggerAction("CLOSE");
    }

    /// <summary>
    /// The checkmark, close sprite and visual buttons are dereferenced directly, so all three must
    /// be assigned.
    /// </summary>
    private void HandleButtonInteractionStatus(bool isIgnoringTouch)
    {
        m_CheckmarkButton.m_IsEnabled = !isIgnoringTouch;
        m_CloseSpriteButton.m_IsEnabled = !isIgnoringTouch;
        m_VisualButton.m_IsEnabled = !isIgnoringTouch;
        if (m_ScreenWideCloseButton != null)
            m_ScreenWideCloseButton.m_IsEnabled = !isIgnoringTouch;
        m_ButtonTouchesIgnored = isIgnoringTouch;
    }

    /// <summary>
    /// For example, FROM_CLEANUP shows the rectangular image with the cleanup material and
    /// CLEANING_POPUP_TEXT, and FROM_RESTOCK uses the restock material and RESTOCK_CONFIRMATION.
    /// </summary>
    private void SetupPopup()
    {
        if (!string.IsNullOrEmpty(m_FromKey))
        {
            if (m_FromKey == FROM_CLEANUP || m_FromKey == FROM_RESTOCK)
            {
                m_RectangularImage.gameObject.SetActive(true);
                m_SquareImage.gameObject.SetActive(false);
                SetAndEnableRectangularText(m_FromKey == FROM_CLEANUP ? CLEANUP_TEXT_KEY : RESTOCK_TEXT_KEY);
                // Setting the parent keeps the world transform, so the local position and scale
                // are reset afterwards to place the button exactly at the anchor.
                m_CloseSpriteButton.transform.parent = m_RectangularCloseAnchor;
                m_CloseSpriteButton.transform.localPosition = CLOSE_SPRITE_ANCHORED_POSITION;
                m_CloseSpriteButton.transform.localScale = Vector3.one;
                if (m_FromKey == FROM_CLEANUP)
                {
                    m_RectangularImage.GetComponent<Renderer>().material = m_CleanupMaterial;
                }
                else
                {
                    m_RectangularImage.GetComponent<Renderer>().material = m_RestockMaterial;
                }
                m_ScreenWideCloseButton = m_RectangularImage;
            }
            if (m_ScreenWideCloseButton != null)
            {
                // This subscription is removed again in OnDestroy.
                m_ScreenWideCloseButton.ButtonFiredResponse += OnPopupClosed;
            }
        }
    }

    private void SetAndEnableRectangularText(string keyToUse)
    {
        m_RectangularText.gameObject.SetActive(true);
        // The text object is activated first and both keys are set one frame later; the shadow
        // gets the same key as the main text.
        DelayCall.ByOneFrame(()=>
        {
            m_RectangularText.SetKey(keyToUse);
            m_RectangularShadowText.SetKey(keyToUse);
        });
    }
}
