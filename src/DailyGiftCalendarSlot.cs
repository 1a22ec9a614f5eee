/// Purpose: Hidden gift that show certain animation based on context. Contains target object to be hidden behind gift.

using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// Flips a gift cover on m_RotationAnchor between a shown pose (no rotation, unit scale, active)
/// and a hidden pose (turned 180 degrees about Y, zero scale, inactive), either instantly or with
/// DOTween tweens, and reports the end of each move through m_OnShownAction and m_OnHiddenAction.
/// Taps on m_Button are forwarded as m_OnSlotTappedAction with the slot itself. Content show and
/// hide are passed on to the optional content container. Init must run first: it stores the index,
/// snaps the cover hidden, disables the button and hooks the tap handler. Reset returns the slot to
/// that hidden state silently, and CleanUp, also run on destroy, drops callbacks and tweens.
/// </summary>
public class DailyGiftCalendarSlot : MonoBehaviour
{
  [SerializeField] protected UIButton m_Button;
  [SerializeField] protected Transform m_RotationAnchor;
  [SerializeField] protected DailyGiftCalendarSlotContentContainer m_DailyGiftCalendarSlotContentContainer;

  public Action m_OnShownAction;
  public Action m_OnHiddenAction;
  public Action<DailyGiftCalendarSlot> m_OnSlotTappedAction;

  public int SlotIndex { get { return m_SlotIndex; } }
  public DailyGiftCalendarSlotContentContainer DailyGiftCalendarSlotContentContainer { get { return m_DailyGiftCalendarSlotContentContainer; } }

  protected int m_SlotIndex;
  /// <summary>
  /// Half a turn about Y shows the back of the cover while hidden.
  /// </summary>
  protected readonly Vector3 HIDDEN_EULER_ANGLE = new Vector3(0f, 180f, 0f);
  /// <summary>
  /// Running tweens are kept so a later Show, Hide, Reset or CleanUp can kill them before starting
  /// anew.
  /// </summary>
  protected Tweener m_RotationTweener;
  protected Tweener m_ScaleTweener;

  protected virtual void OnDestroy()
  {
    CleanUp();
  }

  public void CleanUp()
  {
    m_OnShownAction = null;
    m_OnHiddenAction = null;
    m_OnSlotTappedAction = null;

    if (m_RotationTweener != null)
    {
      // Kill(false) stops without jumping to the end, so pending OnComplete callbacks do not fire.
      m_RotationTweener.Kill(false);
      m_RotationTweener = null;
    }

    if (m_ScaleTweener != null)
    {
      m_ScaleTweener.Kill(false);
      m_ScaleTweener = null;
    }

    if (m_DailyGiftCalendarSlotContentContainer != null)
    {
      m_DailyGiftCalendarSlotContentContainer.CleanUp();
    }
  }

  public void Init(int slotIndex)
  {
    m_SlotIndex = slotIndex;

    // callbackAction is true here, so a hidden handler assigned before Init is invoked.
    Hide(true, true);
    EnableButton(false);
    // Removing before adding keeps a single subscription when Init runs more than once.
    m_Button.ButtonFiredResponse -= OnButtonFired;
    m_Button.ButtonFiredResponse += OnButtonFired;

    if (m_DailyGiftCalendarSlotContentContainer != null)
    {
      m_DailyGiftCalendarSlotContentContainer.Init();
    }
  }

  public void Reset()
  {
    m_OnShownAction = null;
    m_OnHiddenAction = null;
    m_OnSlotTappedAction = null;

    if (m_RotationTweener != null)
    {
      m_RotationTweener.Kill(false);
      m_RotationTweener = null;
    }

    if (m_ScaleTweener != null)
    {
      m_ScaleTweener.Kill(false);
      m_ScaleTweener = null;
    }

    if (m_DailyGiftCalendarSlotContentContainer != null)
    {
      m_DailyGiftCalendarSlotContentContainer.Reset();
    }

    // Callbacks were cleared above and callbackAction is false, so this snap notifies nobody.
    Hide(true, false);
    EnableButton(false);
  }

  public void Show(bool snap, bool callbackAction = true, float delay = 0f)
  {
    if (m_RotationTweener != null)
    {
      m_RotationTweener.Kill(false);
    }
    if (m_ScaleTweener != null)
    {
      m_ScaleTweener.Kill(false);
    }

    // The anchor is made active before any branch so an animated show is visible from its first
    // frame.
    m_RotationAnchor.gameObject.SetActive(true);
    if (snap)
    {
      m_RotationAnchor.localEulerAngles = Vector3.zero;
      m_RotationAnchor.localScale = Vector3.one;
      if (callbackAction)
      {
        m_OnShownAction?.Invoke();
      }
    }
    else
    {
      // Rotation takes 0.5 s and scale only 0.15 s, both after delay, so the cover reaches full
      // size early in the flip. With delay 0.2, the shown callback fires about 0.7 s after the
      // call.
      m_RotationTweener = m_RotationAnchor.DOLocalRotate(Vector3.zero, 0.5f).SetDelay(delay).SetEase(Ease.InOutBack);
      m_ScaleTweener = m_RotationAnchor.DOScale(1f, 0.15f).SetDelay(delay);
      if (callbackAction)
      {
        m_RotationTweener.OnComplete(() =>
        {
          m_OnShownAction?.Invoke();
        });
      }
    }
  }

  public void Hide(bool snap, bool callbackAction = true)
  {
    if (m_RotationTweener != null)
    {
      m_RotationTweener.Kill(false);
    }
    if (m_ScaleTweener != null)
    {
      m_ScaleTweener.Kill(false);
    }

    if (snap)
    {
      m_RotationAnchor.gameObject.SetActive(false);
      m_RotationAnchor.localEulerAngles = HIDDEN_EULER_ANGLE;
      m_RotationAnchor.localScale = Vector3.zero;
      if (callbackAction)
      {
        m_OnHiddenAction?.Invoke();
      }
    }
    else
    {
      m_RotationTweener = m_RotationAnchor.DOLocalRotate(HIDDEN_EULER_ANGLE, 0.5f).SetEase(Ease.InOutBack);
      // Scaling waits 0.35 s and lasts 0.15 s, so the cover shrinks to nothing just as the 0.5 s
      // flip ends.
      m_ScaleTweener = m_RotationAnchor.DOScale(0f, 0.15f).SetDelay(0.35f);
      if (callbackAction)
      {
        // The anchor is deactivated only in this handler, so with callbackAction false an animated
        // hide leaves it active at zero scale.
        m_RotationTweener.OnComplete(() =>
        {
          m_RotationAnchor.gameObject.SetActive(false);
          m_OnHiddenAction?.Invoke();
        });
      }
    }
  }

  public void ShowContent(bool snap, bool callbackAction = true, bool playParticles = true)
  {
    // Without a content container, this and HideContent do nothing.
    if (m_DailyGiftCalendarSlotContentContainer != null)
    {
      m_DailyGiftCalendarSlotContentContainer.Show(snap, callbackAction, playParticles);
    }
  }

  public void HideContent(bool snap, bool callbackAction = true, bool playParticles = true)
  {
    if (m_DailyGiftCalendarSlotContentContainer != null)
    {
      m_DailyGiftCalendarSlotContentContainer.Hide(snap, callbackAction, playParticles);
    }
  }

  public void EnableButton(bool enabled)
  {
    m_Button.SetEnabled(enabled);
  }

  protected void OnButtonFired()
  {
    // Passing this lets one handler shared by many slots tell which slot was tapped.
    m_OnSlotTappedAction?.Invoke(this);
  }
}
