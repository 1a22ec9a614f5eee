/*
 * Drives one in-world plant status element: a transform that is reparented under a show or hide
 * anchor and then tweened, or snapped, to zero local position and rotation, with scale going to
 * one on show and zero on hide. After a completed show tween it can start an endless vertical sway
 * that alternates between two tweens until a show, hide or clean-up destroys them. An optional
 * UIButton is turned on and off with the shown state, and its presses are forwarded to
 * OnUIButtonFired subscribers. Initialize stores the owning display that subclasses read and hooks
 * the button; CleanUp, also run from OnDestroy, kills the tweens and drops the owner and
 * subscribers.
 */
using UnityEngine;
using DG.Tweening;
using TelraTia.Extensions;
using System;


public class PlantStatusDisplayElement : MonoBehaviour
{
    /// <summary>
    /// These defaults apply whenever the matching serialized custom value is not positive.
    /// </summary>
    private const float DEFAULT_ANIMATION_DURATION = 0.75f;
    private const float DEFAULT_IDLE_SWAY_AMOUNT = 0.15f;
    private const float DEFAULT_IDLE_SWAY_SPEED = 0.1f;

    private static readonly Ease DEFAULT_SHOW_EASE_TYPE = Ease.Linear;
    private static readonly Ease DEFAULT_HIDE_EASE_TYPE = Ease.Linear;

    [SerializeField]
    protected bool m_HideOnInit = true;
    [Header("PlantStatusDisplayElement - Parameters")]
    [SerializeField]
    protected GameEnums.ePlantStatusInGameDisplayType m_DisplayType;
    [SerializeField]
    protected Transform m_AnimationTransform;
    [Header("PlantStatusDisplayElement - Show Parameters")]
    [SerializeField]
    protected Transform m_ShowTransformAnchor; 
    [SerializeField]
    protected Ease m_ShowEaseType;
    /// <summary>
    /// The value -1 means use the default; any value of zero or less falls back, so 0 gives 0.75
    /// while 0.3 is used as is.
    /// </summary>
    [SerializeField]
    protected float m_CustomShowDuration = -1f;
    [SerializeField]
    [Header("PlantStatusDisplayElement - Show Parameters")]
    protected bool m_IdleSwayOnShown;
    [SerializeField]
    protected float m_CustomIdleSwayAmount = -1f;
    [SerializeField]
    protected float m_CustomIdleSwaySpeed = -1f;
    [Header("PlantStatusDisplayElement - Hide Parameters")]
    [SerializeField]
    protected Transform m_HideTransformAnchor;
    [SerializeField]
    protected Ease m_HideEaseType;
    [SerializeField]
    protected float m_CustomHideDuration = -1f;
    [Header("PlantStatusDisplayElement - Other Components")]
    [SerializeField]
    protected UIButton m_UIButton; 

    /// <summary>
    /// Holds the current show or hide sequence; DestroyAnimationTweens kills it before a new one
    /// starts so an older sequence does not keep moving the transform.
    /// </summary>
    protected Sequence m_AnimationSeqence;
    protected Tweener m_IdleSwayTween;

    /// <summary>
    /// Set at the start of Show or Hide, before any tween finishes, so IsShowing reports the
    /// requested state rather than what is on screen.
    /// </summary>
    protected bool m_IsShown;
    public GameEnums.ePlantStatusInGameDisplayType DisplayType { get { return m_DisplayType; } }
    public bool IsShowing { get { return m_IsShown; } }

    protected PlantStatusInGameDisplay m_PlantStatusInGameDisplay;

    /// <summary>
    /// Backing delegate for OnUIButtonFired, invoked by ProcessOnUIButtonFired and cleared by
    /// CleanUp.
    /// </summary>
    protected Action m_OnButtonFired; 
    public event Action OnUIButtonFired
    {
        add
        {
            // Removing before adding keeps at most one copy of a handler, so subscribing twice
            // still calls it once per press.
            m_OnButtonFired -= value;
            m_OnButtonFired += value;
        }
        remove
        {
            m_OnButtonFired -= value;
        }
    }

    protected float ShowDuration
    {
        get
        {
            if (m_CustomShowDuration > 0f) { return m_CustomShowDuration; }
            return DEFAULT_ANIMATION_DURATION;
        }
    }
    protected float HideDuration
    {
        get
        {
            if (m_CustomHideDuration > 0f) { return m_CustomHideDuration; }
            return DEFAULT_ANIMATION_DURATION;
        }
    }
    protected float IdleSwayAmount
    {
        get
        {
            if (m_CustomIdleSwayAmount > 0f) { return m_CustomIdleSwayAmount; }
            return DEFAULT_IDLE_SWAY_AMOUNT;
        }

    }
    protected float IdleSwaySpeed
    {
        get
        {
            if (m_CustomIdleSwaySpeed > 0f) { return m_CustomIdleSwaySpeed; }
            return DEFAULT_IDLE_SWAY_SPEED;
        }
    }

    protected virtual void Update()
    {

    }

    protected void OnDestroy()
    {
        CleanUp();
    }

    public virtual void Initialize(PlantStatusInGameDisplay displayObject)
    {
        m_PlantStatusInGameDisplay = displayObject;

        // A snapped hide puts the element in its hidden state at once, with no tween.
        if (m_HideOnInit)
        {
            Hide(true);
        }

        if (m_UIButton != null)
        {
            // Unsubscribing first means repeated Initialize calls leave a single subscription.
            m_UIButton.ButtonFiredResponse -= ProcessOnUIButtonFired;
            m_UIButton.ButtonFiredResponse += ProcessOnUIButtonFired;
        }
    }

    public virtual void CleanUp()
    {
        DestroyAnimationTweens();
        m_PlantStatusInGameDisplay = null;

        if (m_UIButton != null)
        {
            m_UIButton.ButtonFiredResponse -= ProcessOnUIButtonFired;
        }
        m_OnButtonFired = null;
    }

    public virtual void Show(bool snap = false)
    {
        m_IsShown = true;
        DestroyAnimationTweens();
        // Assigning parent keeps the world position, so the local values become an offset from the
        // anchor and the tweens below carry the transform from where it was onto the anchor.
        m_AnimationTransform.parent = m_ShowTransformAnchor;
        SetUIButtonActive(true);
        // Snapping skips the sequence, so OnShowSequenceCompleted never runs and no idle sway
        // starts.
        if (snap)
        {
            m_AnimationTransform.ResetLocalValues();
        }
        else
        {
            m_AnimationSeqence = DOTween.Sequence();
            Ease easeType = (m_ShowEaseType == Ease.Unset) ? DEFAULT_SHOW_EASE_TYPE : m_ShowEaseType;
            // Append followed by two Joins makes move, rotate and scale run together over
            // ShowDuration, which is 0.75 seconds by default.
            m_AnimationSeqence.Append(m_AnimationTransform.DOLocalMove(Vector3.zero, ShowDuration).SetEase(easeType));
            m_AnimationSeqence.Join(m_AnimationTransform.DOLocalRotate(Vector3.zero, ShowDuration, RotateMode.Fast).SetEase(easeType));
            m_AnimationSeqence.Join(m_AnimationTransform.DOScale(Vector3.one, ShowDuration).SetEase(easeType));
            // Only the show sequence gets a completion callback, so idle sway can follow a show
            // but never a hide.
            m_AnimationSeqence.OnComplete(OnShowSequenceCompleted);
        }
    }

    public virtual void Hide(bool snap = false)
    {
        m_IsShown = false;
        DestroyAnimationTweens();
        m_AnimationTransform.parent = m_HideTransformAnchor;
        SetUIButtonActive(false);
        if (snap)
        {
            m_AnimationTransform.ResetLocalValues();
            // The forced zero scale makes a snapped hide invisible immediately, matching where the
            // hide tween ends.
            m_AnimationTransform.localScale = Vector3.zero;
        }
        else
        {
            m_AnimationSeqence = DOTween.Sequence();
            Ease easeType = (m_HideEaseType == Ease.Unset) ? DEFAULT_HIDE_EASE_TYPE : m_HideEaseType;

            m_AnimationSeqence.Append(m_AnimationTransform.DOLocalMove(Vector3.zero, HideDuration).SetEase(easeType));
            m_AnimationSeqence.Join(m_AnimationTransform.DOLocalRotate(Vector3.zero, HideDuration, RotateMode.Fast).SetEase(easeType));
            m_AnimationSeqence.Join(m_AnimationTransform.DOScale(Vector3.zero, HideDuration).SetEase(easeType));
        }
    }

    protected void OnShowSequenceCompleted()
    {
        if (m_IdleSwayOnShown)
        {
            StartIdleSway();
        }
    }

    protected void StartIdleSway()
    {
        IdleSwayToPositiveMax();
    }

    /// <summary>
    /// Kills both the show or hide sequence and the sway tween; it is called at the start of every
    /// Show, Hide and sway leg.
    /// </summary>
    protected void DestroyAnimationTweens()
    {
        m_AnimationSeqence.Destroy();
        m_IdleSwayTween.Destroy();
    }

    protected void SetUIButtonActive(bool isActive)
    {
        if (m_UIButton != null)
        {
            m_UIButton.gameObject.SetActive(isActive);
        }
    }

    protected void ProcessOnUIButtonFired()
    {
        m_OnButtonFired.SafeInvoke();
    }

    private void IdleSwayToPositiveMax()
    {
        // Destroys the finished sequence or the previous leg before the next tween is created.
        DestroyAnimationTweens();
        float positiveMax = IdleSwayAmount;
        // SetSpeedBased makes IdleSwaySpeed a rate in units per second instead of a duration. With
        // the defaults 0.15 and 0.1, the first leg from 0 to 0.15 takes 1.5 seconds and each swing
        // from 0.15 to -0.15 takes 3 seconds.
        m_IdleSwayTween = m_AnimationTransform.DOLocalMoveY(positiveMax, IdleSwaySpeed).SetSpeedBased().SetEase(Ease.Linear);
        // Each leg's completion starts the opposite leg, so the sway loops until something calls
        // DestroyAnimationTweens.
        m_IdleSwayTween.OnComplete(IdleSwayToNegativeMax);
    }

    private void IdleSwayToNegativeMax()
    {
        DestroyAnimationTweens();
        float negativeMax = IdleSwayAmount * -1f;
        m_IdleSwayTween = m_AnimationTransform.DOLocalMoveY(negativeMax, IdleSwaySpeed).SetSpeedBased().SetEase(Ease.Linear);
        m_IdleSwayTween.OnComplete(IdleSwayToPositiveMax);
    }
}
