/*
 * Slides a panel between a recorded rest position and a hidden position, which is the rest
 * position plus m_HiddenPositionDiff, using DOTween local moves, or snaps there at once when the
 * duration is zero. Show and Hide set the m_IsShowing or m_IsHidding flag and kill any running
 * tween, then start the move. Every finished move, whether tweened, snapped or forced by
 * CompleteAnimation, goes through OnAnimationComplete. That method stores the settled hidden
 * state, clears both flags and optionally reports to m_OnCompleteCallback. A static predicate
 * shared by all panels can block showing.
 */
using System;
using UnityEngine;
using DG.Tweening;
using static GameEnums;

public class EliteUIPanel : SubjectObserver
{
    /// <summary>
    /// Offset added to the rest local position to get the hidden one; with rest (0,0,0) and diff
    /// (0,-500,0) the panel hides at (0,-500,0).
    /// </summary>
    [SerializeField] protected Vector3 m_HiddenPositionDiff = Vector3.zero;
    [SerializeField] protected bool m_HideOnStart = false;
    [SerializeField] protected Ease m_EaseType = Ease.Linear;
    [SerializeField] protected float m_AnimationDuration = 0.3f;
    [SerializeField] protected AudioClip m_SFXShow;
    [SerializeField] protected AudioClip m_SFXHide;
    [SerializeField] protected erTayPanelsType m_FtuxPanel;

    /// <summary>
    /// Called with the settled hidden state and this panel after each show or hide that was asked
    /// to trigger callbacks.
    /// </summary>
    protected Action<bool, EliteUIPanel> m_OnCompleteCallback;

    protected bool m_IsHidden = false;
    protected Tweener m_Tweener;
    protected Vector3 m_DefaultLocalPosition;
    protected Vector3 m_DefaultWorldPosition;
    protected bool m_IsShowing;
    protected bool m_IsHidding;

    public Action<bool, EliteUIPanel> OnCompleteCallback
    {
        get { return m_OnCompleteCallback; }
        set { m_OnCompleteCallback = value; }
    }

    public float AnimationDuration
    {
        // m_IsHidden keeps the last settled state until a move completes, so this also returns 0
        // while a panel shows from hidden.
        get { return m_IsHidden ? 0f : m_AnimationDuration; }
        set { m_AnimationDuration = value; }
    }

    public bool IsHidden
    {
        // Reports false during any move, even when the last settled state was hidden.
        get { return m_IsHidden && !IsAnimating; }
    }   

    public bool IsAnimating
    {
        get { return m_IsHidding || m_IsShowing; }
    }   

    public bool IsShowing
    {
        get { return m_IsShowing; }
    }   

    public bool IsHidding
    {
        get { return m_IsHidding; }
    }   

    public Vector3 DefaultLocalPosition
    {
        get { return m_DefaultLocalPosition; }
        set { m_DefaultLocalPosition = value; }
    }

    public Vector3 DefaultWorldPosition
    {
        get { return m_DefaultWorldPosition; }
        set { m_DefaultWorldPosition = value; }
    }

    public Vector3 HiddenPositionDiff
    {
        get { return m_HiddenPositionDiff; }
    }

    /// <summary>
    /// Static and shared by every panel; when it is set and returns false for m_FtuxPanel, Show
    /// does nothing. When it is null, no panel is gated.
    /// </summary>
    public static Func<erTayPanelsType, bool> m_IsUnlocked;
    
    protected override void Start()
    {
        base.Start();
        Initialize();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the callback so nothing is reported after destruction, then kills the tween so its
        // OnComplete cannot run on a destroyed panel.
        m_OnCompleteCallback = null;
        
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }
    }

    public virtual void Initialize()
    {
        // Both show and hide targets are built from this captured local position, so it must be
        // taken while the panel is at rest and before the hide below.
        m_DefaultLocalPosition = transform.localPosition;
        m_DefaultWorldPosition = transform.position;

        if (m_HideOnStart)
        {
            // The float literal selects the duration overload, so the panel snaps hidden with no
            // tween and still fires the callback.
            Hide(0f);
        }
    }

    public virtual void Toggle(bool playSFX = false)
    {
        // Toggling is ignored mid-move; the choice below uses the settled state only.
        if (m_IsShowing || m_IsHidding)
        {
            return;
        }

        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }

        if (m_IsHidden)
        {
            Show(playSFX);
        }
        else
        {
            Hide(playSFX);
        }
    }

    public virtual void Show(bool playSFX = false, bool triggerCallback = true)
    {
        Show(m_AnimationDuration, playSFX, triggerCallback);
    }

    public virtual void Hide(bool playSFX = false, bool triggerCallback = true)
    {
        // Skips a second hide, or a panel already settled hidden, before reaching the duration
        // overload.
        if (m_IsHidding)
        {
            return;
        }
        else if (m_IsHidden && !m_IsShowing)
        {
            return;
        }
        Hide(m_AnimationDuration, playSFX, triggerCallback);
    }

    public virtual void Show(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        // The gate is checked before any state changes, so a blocked show leaves flags and tween
        // untouched.
        bool isTapDisable = m_IsUnlocked != null && !m_IsUnlocked(m_FtuxPanel);
        if(isTapDisable)
        {
            return;
        }

        // A zero-duration show still runs during a show in progress, which lets callers snap an
        // ongoing show to its end.
        if (m_IsShowing && duration != 0f)
        {
            return;
        }

        m_IsHidding = false;
        m_IsShowing = true;

        // Kills the previous tween so its OnComplete cannot later settle the panel in the opposite
        // state.
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }

        // Zero duration settles synchronously, so flags and callback are done before Show returns.
        if (duration == 0)
        {
            transform.localPosition = m_DefaultLocalPosition;
            OnAnimationComplete(false, triggerCallback);
        }
        else
        {
            m_Tweener = transform.DOLocalMove(m_DefaultLocalPosition, duration)
                .SetEase(m_EaseType)
                .OnComplete(() => { OnAnimationComplete(false, triggerCallback); });
        }

        if (playSFX)
        {
            AudioManager.Instance.PlaySFX(m_SFXShow);
        }
    }

    public virtual void Hide(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        // A repeated timed hide is ignored, and a panel settled hidden with no show running is
        // left alone even for a zero duration.
        if (m_IsHidding && duration != 0f)
        {
            return;
        }
        else if (m_IsHidden && !m_IsShowing)
        {
            return;
        }

        m_IsHidding = true;
        m_IsShowing = false;

        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }

        if (duration == 0)
        {
            transform.localPosition = m_DefaultLocalPosition + m_HiddenPositionDiff;
            OnAnimationComplete(true, triggerCallback);
        }
        else
        {
            m_Tweener = transform.DOLocalMove(m_DefaultLocalPosition + m_HiddenPositionDiff, duration)
                .SetEase(m_EaseType)
                .OnComplete(() => { OnAnimationComplete(true, triggerCallback); });
        }

        if (playSFX)
        {
            AudioManager.Instance.PlaySFX(m_SFXHide);
        }
    }

    /// <summary>
    /// Forces a running tween to its end. Without callbacks the tween's OnComplete does not run, so
    /// the state is settled here by hand, with no external callback.
    /// </summary>
    public virtual void CompleteAnimation(bool triggerCallback = true)
    {
        if (IsAnimating)
        {
            if (m_Tweener != null)
            {
                // Captured before Complete because a callback-driven completion clears
                // m_IsHidding.
                bool wasHidding = m_IsHidding;
                m_Tweener.Complete(triggerCallback);
                if (!triggerCallback)
                {
                    OnAnimationComplete(wasHidding, false);
                }
            }
        }
    }

    /// <summary>
    /// The only place m_IsHidden changes; both move flags are cleared here, so IsAnimating becomes
    /// false.
    /// </summary>
    protected virtual void OnAnimationComplete(bool isHidden, bool triggerCallback)
    {
        m_IsHidden = isHidden;
        m_IsShowing = false;
        m_IsHidding = false;

        if (m_OnCompleteCallback != null && triggerCallback)
        {
            m_OnCompleteCallback(isHidden, this);
        }
    }
}
