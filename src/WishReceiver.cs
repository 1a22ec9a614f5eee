/*
 * Links a character to its current wish bubble: it takes the bubble it is given, forwards
 * character events such as tap, drag, activity and pause to it, and checks objects or activities
 * against the wish. When a wish is validated it notifies the wish manager service, sends
 * telemetry, closes both the character's bubble and the tray's bubble, and may raise
 * m_OnWishCompleted. A timer that Init wires up and that restarts when a drag ends raises
 * m_OnTryTriggerAnimationTimerEnded once it finishes. That timer only advances while Update runs.
 */
using UnityEngine;
using TelraTia.Extensions;

public class WishReceiver : MonoBehaviour
{
    private const float WISH_TRY_PLAY_WISH_ANIMATION_DELAY = 1.5f;

    public System.Action m_OnNewWishAdded;
    public System.Action m_OnWishCompleted;

    [SerializeField]
    protected Transform m_HiddenAnchor;
    [SerializeField]
    protected Transform m_BubbleIdleAnchor;
    [SerializeField]
    protected Transform m_BubbleShowAnchor;
    [SerializeField]
    protected Transform m_DotAnchor;

    [SerializeField]
    protected CharacterComponent m_AttachedCharacterComponent;
    private WishBubble m_WishBubble;
    /// <summary>
    /// Its completion callback is attached in Init, so before Init runs, finishing does nothing.
    /// </summary>
    private Timer m_TryPlayWishAnimationTimer = new Timer(WISH_TRY_PLAY_WISH_ANIMATION_DELAY, false);
    /// <summary>
    /// Set by PauseReceiver and cleared by ResumeReceiver; SetWishBubble uses it to start a new
    /// bubble idle.
    /// </summary>
    private bool m_Pause = false;

    public System.Action m_OnTryTriggerAnimationTimerEnded;

    public WishBubble WishBubble
    {
        get { return m_WishBubble; }
    }
    
    public CharacterComponent CharacterComponent
    {
        get { return m_AttachedCharacterComponent; }
    }
    
    /// <summary>
    /// True only while a bubble is assigned and reports itself active.
    /// </summary>
    public bool HasActiveWish
    {
        get { return m_WishBubble != null && m_WishBubble.IsActive; }
    }
    
    public Transform HiddenAnchor
    {
        get { return m_HiddenAnchor; }
    }
    
    public Transform BubbleIdleAnchor
    {
        get { return m_BubbleIdleAnchor; }
    }
    
    public Transform BubbleShowAnchor
    {
        get { return m_BubbleShowAnchor; }
    }
    
    public Transform DotAnchor
    {
        get { return m_DotAnchor; }
    }

    public bool IsBubbleVisible
    {
        get { return HasActiveWish && m_WishBubble.IsBubbleVisible; }
    }
    
    protected void OnDestroy()
    {
        // Clears the callback before stopping so that stopping cannot raise it on a destroyed
        // receiver.
        if(m_TryPlayWishAnimationTimer != null)
        {
            m_TryPlayWishAnimationTimer.m_OnDone = null;
            m_TryPlayWishAnimationTimer.Stop();
        }
    }
    
    protected void Update()
    {
        m_TryPlayWishAnimationTimer.Update();
    }
    
    public void PauseReceiver()
    {
        m_Pause = true;
        if (m_WishBubble != null)
            m_WishBubble.Pause(false);
    }
    
    public void ResumeReceiver()
    {
        m_Pause = false;
        if (m_WishBubble != null)
            m_WishBubble.Resume();
    }

    /// <summary>
    /// Does nothing when GameServices has no instance; otherwise it asks the wish manager service
    /// to refresh this receiver and then makes the timer pause-aware and completion-reporting.
    /// </summary>
    public void Init(CharacterComponent characterComponent)
    {
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.WishManagerService.RefreshWishStatus(this);
            {
                m_TryPlayWishAnimationTimer.IsHandlingPauseManager = true;
                m_TryPlayWishAnimationTimer.m_OnDone = OnTryStartWishTimerCompleted;
            }
        }
    }
    
    /// <summary>
    /// With no attached character the transition is not animated and m_OnNewWishAdded is not
    /// raised.
    /// </summary>
    public void SetWishBubble(WishBubble wishBubble)
    {
        m_WishBubble = wishBubble;
        bool idle = false;
        bool animateTransition = true;
        if (m_AttachedCharacterComponent == null)
        {
            animateTransition = false;
        }
        else if (m_AttachedCharacterComponent.CurrentHeadsUpDisplayType != GameEnums.eCharacterHeadsUpDisplayType.WISH)
        {
            idle = true;
        }
        
        // The idle value is taken from m_Pause at this point, so the bubble starts idle only while
        // the receiver is paused.
        idle = m_Pause;
        // With no attached character, the default enum value is passed as the character name.
        m_WishBubble.Activate(m_AttachedCharacterComponent != null ? m_AttachedCharacterComponent.CharacterName : default, idle, animateTransition);
        if (animateTransition)
        {
            if (m_OnNewWishAdded != null)
                m_OnNewWishAdded();
        }
    }

    /// <summary>
    /// On success, the completion path runs before true is returned, so callers see the bubble
    /// already cleared.
    /// </summary>
    public bool ValidateWish(InteractiveObject interactiveObject)
    {
        if (m_WishBubble != null && m_WishBubble.Wish.ValidateWishCompletion(interactiveObject))
        {
            OnWishCompletionValidated(m_WishBubble.Wish.WishedForObject);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Only activity wishes can be force-validated; any other wish type returns false without
    /// changes.
    /// </summary>
    public bool ForceValidateActivityWish(GameEnums.eActivityType activity)
    {
        if (m_WishBubble != null && m_WishBubble.Wish is ActivityWish && (m_WishBubble.Wish as ActivityWish).ForceValidateWish(activity))
        {
            OnWishCompletionValidated(m_WishBubble.Wish.WishedForObject);
            return true;
        }
        return false;
    }

    #region Wish Animation
    public void OnCharacterTapped()
    {
        if (HasActiveWish)
        {
            m_WishBubble.Show();
        }
    }
    
    /// <summary>
    /// The timer is stopped even when there is no active wish.
    /// </summary>
    public void OnCharacterDragStart()
    {
        if (HasActiveWish)
        {
            m_WishBubble.Idle(false);
        }
        m_TryPlayWishAnimationTimer.Stop();
    }
    
    /// <summary>
    /// The timer restarts only while a wish is active, and OnTryStartWishTimerCompleted runs when
    /// it finishes.
    /// </summary>
    public void OnCharacterDragEnd()
    {
        if (HasActiveWish)
        {
            m_WishBubble.Resume();
            m_WishBubble.Show();
            m_TryPlayWishAnimationTimer.Restart();
        }
    }
    
    public void OnCharacterStartedActivity()
    {
        if (m_WishBubble != null)
        {
            m_WishBubble.Idle(false);
        }
    }
    
    public void OnCharacterEndedActivity()
    {
        if (m_WishBubble != null)
        {
            m_WishBubble.Show();
        }
    }
    #endregion


    /// <summary>
    /// Closes the bubble as a failure with no telemetry and no m_OnWishCompleted, and also closes
    /// the tray's bubble through GameServices.
    /// </summary>
    public void ClearWish()
    {
        if (m_WishBubble != null)
        {
            m_WishBubble.OnWishCompleted(false);
            m_WishBubble = null;
        }
        GameServices.Instance.UIService.TrayHandler.CharacterButtonPanel.WishBubble.OnWishCompleted(false);
    }
    
    public void TryPauseOngoingWish()
    {
        if (m_WishBubble != null)
            m_WishBubble.Pause(false);
    }

    public void TryResumeOngoingWish()
    {
        if (m_WishBubble != null)
            m_WishBubble.Resume();
    }

    public void NotifyWishFailure()
    {
        OnWishCompleted(false);
    }

    /// <summary>
    /// The wished-for id is read before the bubble is cleared, because the final check needs it
    /// afterwards.
    /// </summary>
    private void OnWishCompleted(bool success)
    {
        string wishedFor = string.Empty;
        if (m_WishBubble != null && m_WishBubble.Wish != null)
        {
            wishedFor = m_WishBubble.Wish.WishedForObject;
        }

        if (success && m_WishBubble != null && m_WishBubble.Wish != null)
        {
            // Telemetry uses the wish type's enum name converted with EnumToAssetName, and the
            // per-character entry is looked up by the attached character's name.
            string wishType = System.Enum.GetName(typeof(GameEnums.eWishType), m_WishBubble.Wish.WishType).EnumToAssetName();
            Telemetry.Wish_Fulfilled(wishType);
            CustomTelem.CharacterToTelemetryDictionary[m_AttachedCharacterComponent.CharacterName].m_WishFulfilled(wishType);
        }

        if (m_WishBubble != null)
        {
            m_WishBubble.OnWishCompleted(success);
            m_WishBubble = null;
        }

        // Walks the service chain to the tray's bubble and logs the first missing link it finds
        // instead of throwing.
        if (!GameServices.IsInstanceNull)
        {
            UIService uiService = GameServices.Instance.UIService;
            if (uiService != null)
            {
                TrayHandler trayHandler = uiService.TrayHandler;
                if (trayHandler != null)
                {
                    CharacterButtonPanel panel = trayHandler.CharacterButtonPanel;
                    if (panel != null)
                    {
                        CharacterTrayWishBubble wishBubble = panel.WishBubble;
                        if (wishBubble != null)
                        {
                            wishBubble.OnWishCompleted(success);
                        }
                        else Debudge.LogException("WishReceiver::OnWishCompleted->wishBubble is Null!");
                    }
                    else Debudge.LogException("WishReceiver::OnWishCompleted->characterButtonPanel is Null!");
                }
                else Debudge.LogException("WishReceiver::OnWishCompleted->trayHandler is Null!");
            }
            else Debudge.LogException("WishReceiver::OnWishCompleted->UIService is Null!");
        }
        else Debudge.LogException("WishReceiver::OnWishCompleted->GameServices is Null!");

        // Raised only for a success with a non-empty wish id that is not in the activity ignore
        // list.
        if(success && m_OnWishCompleted != null && !string.IsNullOrEmpty(wishedFor) && !GameConstants.WISH_RELATED.WISH_ACTIVITY_IGNORE_ANIMATION_LIST.Contains(wishedFor))
        {
            m_OnWishCompleted();
        }
    }

    private void OnTryStartWishTimerCompleted()
    {
        if(m_OnTryTriggerAnimationTimerEnded != null)
        {
            m_OnTryTriggerAnimationTimerEnded();
        }
    }

    /// <summary>
    /// Order matters: the manager is notified first, then completion runs, and the first-wish FTUX
    /// plays only if its voice-over has not played yet.
    /// </summary>
    private void OnWishCompletionValidated(string wishId)
    {
        GameServices.Instance.WishManagerService.NotifyWishCompletion(this);
        OnWishCompleted(true);
        if (GameServices.Instance.FTUXService.IsFirstWishCompletedFTUX && !GameServices.Instance.FTUXService.HasFirstWishCompleteVOPlayed)
        {
            GameServices.Instance.FTUXService.DoFirstTimeWishCompleteFTUX(wishId);
        }
    }
}
