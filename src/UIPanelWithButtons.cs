/*
 * Slides a panel between its default local position and that position plus m_HiddenPositionDiff
 * with DOTween, tracking a status and enabling its buttons to match. Show and Hide kill any
 * running tween before starting a new one. They run only when the panel is not already heading
 * that way, unless the duration is 0, which always snaps. OnAnimationComplete sets the final
 * status, updates the buttons and fires the optional callback. Initialize records the default
 * position on first use, so it must run before the panel is moved.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

public class UIPanelWithButtons : SubjectObserver
{
    public enum ePanelStatus
    {
        NONE, SHOWN, SHOWING, HIDDEN, HIDING
    }

    [SerializeField] protected bool m_HideOnStart;
    [SerializeField] protected AudioClip m_SFXShow;
    [SerializeField] protected AudioClip m_SFXHide;
    [SerializeField] protected bool m_EnableButtonsWhileMovingIn;
    
    protected bool m_IsInit;

    /// <summary>
    /// Offset added to the default position to get the hidden position; zero means hiding does not
    /// move the panel.
    /// </summary>
    [SerializeField] protected Vector3 m_HiddenPositionDiff = Vector3.zero;
    [SerializeField] protected Ease m_EaseType = Ease.Linear;
    [SerializeField] protected float m_AnimationDuration = 0.3f;
    [SerializeField] protected List<UIButton> m_UIButtons = new List<UIButton>();
    protected System.Action<bool, UIPanelWithButtons> m_OnCompleteCallback;

    /// <summary>
    /// Starts as SHOWN, so a non-zero Show before any Hide does nothing.
    /// </summary>
    protected ePanelStatus m_PanelStatus = ePanelStatus.SHOWN;
    /// <summary>
    /// At most one tween is alive; each Show or Hide kills the previous one so two moves never
    /// fight.
    /// </summary>
    protected Tweener m_Tweener = null;
    
    protected Vector3 m_DefaultPosition;

    public System.Action<bool, UIPanelWithButtons> OnCompleteCallback
    {
        get { return m_OnCompleteCallback; }
        set { m_OnCompleteCallback = value; }
    }

    public float AnimationDuration 
    {
        // Reports 0 while hidden.
        get { return m_PanelStatus == ePanelStatus.HIDDEN ? 0.0f : m_AnimationDuration; }
        set { m_AnimationDuration = value; }
    }

    public ePanelStatus CurrentStatus { get { return m_PanelStatus; } }

    public Vector3 DefaultPosition { get { return m_DefaultPosition; } set { m_DefaultPosition = value; } }
    public Vector3 HiddenPositionDiff { get { return m_HiddenPositionDiff; } }

    protected override void Start()
    {
        base.Start();
        Initialize();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the callback and kills the tween so its OnComplete cannot run after the object is
        // gone.
        m_OnCompleteCallback = null;
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }
    }

    /// <summary>
    /// Idempotent. The first call, from Start or from an earlier Show or Hide, captures the current
    /// localPosition as the shown position. With m_HideOnStart it then snaps hidden with the
    /// callback.
    /// </summary>
    public virtual void Initialize()
    {
        if (!m_IsInit)
        {
            m_IsInit = true;

            m_DefaultPosition = this.transform.localPosition;
            if (m_HideOnStart)
            {
                Hide(0f, false, true);
            }
        }
    }

    public virtual void Show(bool playSFX = false, bool triggerCallback = true)
    {
        Show(m_AnimationDuration, playSFX, triggerCallback);
    }

    public virtual void Hide(bool playSFX = false, bool triggerCallback = true)
    {
        Hide(m_AnimationDuration, playSFX, triggerCallback);
    }

    public virtual void Show(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        Initialize();

        // For example, calling Show(0.3) while SHOWN or SHOWING is ignored, but Show(0) always
        // snaps to the default position.
        if (duration == 0f || m_PanelStatus == ePanelStatus.NONE ||
            m_PanelStatus == ePanelStatus.HIDDEN || m_PanelStatus == ePanelStatus.HIDING)
        {
            m_PanelStatus = ePanelStatus.SHOWING;

            if (m_Tweener != null)
            {
                m_Tweener.Kill();
            }

            if (duration == 0f)
            {
                transform.localPosition = m_DefaultPosition;
                // A zero duration completes synchronously inside this call, so the status is
                // already SHOWN when Show returns.
                OnAnimationComplete(false, triggerCallback);
            }
            else
            {
                m_Tweener = transform.DOLocalMove(m_DefaultPosition, duration).SetEase(m_EaseType).OnComplete(() => {
                    OnAnimationComplete(false, triggerCallback);
                });
            }

            if (playSFX)
            {
                AudioManager.Instance.PlaySFX(m_SFXShow);
            }

            // Without this flag the buttons stay disabled until the move finishes and
            // OnAnimationComplete enables them.
            if (m_EnableButtonsWhileMovingIn)
            {
                for (int i = 0; i < m_UIButtons.Count; ++i)
                {
                    m_UIButtons[i].SetEnabled(true);
                }
            }
        }
    }

    public virtual void Hide(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        Initialize();

        // Mirrors Show: ignored when already HIDDEN or HIDING with a non-zero duration, while a
        // duration of 0 always snaps.
        if (duration == 0f || m_PanelStatus == ePanelStatus.NONE || 
            m_PanelStatus == ePanelStatus.SHOWING || m_PanelStatus == ePanelStatus.SHOWN)
        {
            m_PanelStatus = ePanelStatus.HIDING;

            if (m_Tweener != null)
            {
                m_Tweener.Kill();
            }

            if (duration == 0f)
            {
                transform.localPosition = m_DefaultPosition + m_HiddenPositionDiff;
                OnAnimationComplete(true, triggerCallback);
            }
            else
            {
                m_Tweener = transform.DOLocalMove(m_DefaultPosition + m_HiddenPositionDiff, duration).SetEase(m_EaseType).OnComplete(() => {
                    OnAnimationComplete(true, triggerCallback);
                });
            }

            if (playSFX)
            {
                AudioManager.Instance.PlaySFX(m_SFXHide);
            }

            // Buttons are disabled at once when hiding starts, so they cannot be pressed during
            // the slide out.
            for (int i = 0; i < m_UIButtons.Count; ++i)
            {
                m_UIButtons[i].SetEnabled(false);
            }
        }
    }

    /// <summary>
    /// Only acts mid-animation; a panel that is already SHOWN or HIDDEN, or one with no tween, is
    /// left alone.
    /// </summary>
    public virtual void CompleteAnimation(bool triggerCallback = true)
    {
        if (m_PanelStatus == ePanelStatus.HIDING || m_PanelStatus == ePanelStatus.SHOWING)
        {
            if (m_Tweener != null)
            {
                // With false, DOTween jumps to the end without OnComplete, so the status and the
                // buttons are set here without the callback.
                bool isHiding = m_PanelStatus == ePanelStatus.HIDING;
                m_Tweener.Complete(triggerCallback);
                if (!triggerCallback)
                {
                    OnAnimationComplete(isHiding, false);
                }
            }
        }
    }

    /// <summary>
    /// The single place where the final status and the button state are set; every Show, Hide and
    /// CompleteAnimation path ends here.
    /// </summary>
    protected virtual void OnAnimationComplete(bool isHidden, bool triggerCallback)
    {
        m_PanelStatus = isHidden ? ePanelStatus.HIDDEN : ePanelStatus.SHOWN;

        for (int i = 0; i < m_UIButtons.Count; ++i)
        {
            m_UIButtons[i].SetEnabled(!isHidden);
        }
             
        if (m_OnCompleteCallback != null && triggerCallback)
        {
            m_OnCompleteCallback.Invoke(isHidden, this);
        }
    }
}
