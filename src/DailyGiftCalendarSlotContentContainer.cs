/// Purpose: Contains item data holder and visual particles.

using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Holds a slot's reward, an ItemDataHolder parented under m_ContentContainer, and reveals or
/// removes it by scaling the container between zero and one while playing the appearance or
/// disappearance particle lists. Init snaps the container hidden and AssignItemDataHolder attaches
/// the item. Show, Hide and PlayWiggleHint animate the container, and each kills the tween it
/// replaces. Show animates only when DailyGiftManager.UseCalendar is set. Reset stops tweens and
/// particles, hides the container and destroys the item's GameObject. CleanUp, also run on destroy,
/// only drops callbacks, tweens and the item reference.
/// </summary>
public class DailyGiftCalendarSlotContentContainer : MonoBehaviour
{
  [SerializeField] protected Transform m_ContentContainer;
  [SerializeField] protected List<ParticleSystem> m_AppearanceParticles = new List<ParticleSystem>();
  [SerializeField] protected List<ParticleSystem> m_DisappearanceParticles = new List<ParticleSystem>();

  public Action m_OnContentShownAction;
  public Action m_OnContentHiddenAction;
  public ItemDataHolder ItemDataHolder { get { return m_ItemDataHolder; } }

  protected ItemDataHolder m_ItemDataHolder;
  protected Tweener m_ScaleTweener;
  protected Tweener m_WiggleTweener;

  protected void OnDestroy()
  {
    CleanUp();
  }

  public void Init()
  {
    m_ContentContainer.gameObject.SetActive(false);
    m_ContentContainer.localScale = Vector3.zero;
  }

  public void CleanUp()
  {
    m_OnContentShownAction = null;
    m_OnContentHiddenAction = null;
    if (m_ScaleTweener != null)
    {
      m_ScaleTweener.Kill(false);
      m_ScaleTweener = null;
    }
    if (m_WiggleTweener != null)
    {
      m_WiggleTweener.Kill(false);
      m_WiggleTweener = null;
    }
    // The reference is dropped without destroying the item; Reset is the path that destroys its
    // GameObject.
    m_ItemDataHolder = null;
  }

  public void Reset()
  {
    m_OnContentShownAction = null;
    m_OnContentHiddenAction = null;
    if (m_ScaleTweener != null)
    {
      m_ScaleTweener.Kill(false);
      m_ScaleTweener = null;
    }
    if (m_WiggleTweener != null)
    {
      m_WiggleTweener.Kill(false);
      m_WiggleTweener = null;
    }
    // The same hidden pose as Init: inactive and at zero scale.
    m_ContentContainer.gameObject.SetActive(false);
    m_ContentContainer.localScale = Vector3.zero;

    for (int i = 0; i < m_AppearanceParticles.Count; ++i)
    {
      m_AppearanceParticles[i].Stop();
    }
    for (int i = 0; i < m_DisappearanceParticles.Count; ++i)
    {
      m_DisappearanceParticles[i].Stop();
    }

    if (m_ItemDataHolder != null)
    {
      Destroy(m_ItemDataHolder.gameObject);
    }
  }

  public void Show(bool snap, bool callbackAction = true, bool playParticles = true)
  {
    // With the calendar off, nothing is shown, but the shown callback is still invoked.
    if (DailyGiftManager.UseCalendar)
    {
      if (m_ScaleTweener != null)
      {
        m_ScaleTweener.Kill(false);
      }

      m_ContentContainer.gameObject.SetActive(true);
      if (snap)
      {
        m_ContentContainer.localScale = Vector3.one;
        if (callbackAction)
        {
          m_OnContentShownAction?.Invoke();
        }
      }
      else
      {
        // Fast debug sequencing shortens the grow from 1 s to 0.15 s.
        float duration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 1f;
        // OutBack overshoots past unit scale before settling, giving a pop.
        m_ScaleTweener = m_ContentContainer.DOScale(Vector3.one, duration).SetEase(Ease.OutBack);
        if (callbackAction)
        {
          m_ScaleTweener.OnComplete(() =>
          {
            m_OnContentShownAction?.Invoke();
          });
        }
        // Particles start together with the scale tween, not when it ends.
        if (playParticles && m_AppearanceParticles != null)
        {
          for (int i = 0; i < m_AppearanceParticles.Count; ++i)
          {
            m_AppearanceParticles[i].Play();
          }
        }
      }
    }
    else
    {
      if (callbackAction)
      {
        m_OnContentShownAction?.Invoke();
      }
    }
  }

  public void Hide(bool snap, bool callbackAction = true, bool playParticles = true)
  {
    if (m_ScaleTweener != null)
    {
      m_ScaleTweener.Kill(false);
    }

    if (snap)
    {
      m_ContentContainer.gameObject.SetActive(false);
      m_ContentContainer.localScale = Vector3.zero;
      if (callbackAction)
      {
        m_OnContentHiddenAction?.Invoke();
      }
    }
    else
    {
      // Unlike Show, hiding ignores UseCalendar and the fast debug flag and always takes 1 s.
      m_ScaleTweener = m_ContentContainer.DOScale(Vector3.zero, 1f).SetEase(Ease.OutBack);
      if (callbackAction)
      {
        m_ScaleTweener.OnComplete(() =>
        {
          // Deactivation happens only in this handler, so with callbackAction false the container
          // stays active at zero scale.
          m_ContentContainer.gameObject.SetActive(false);
          m_OnContentHiddenAction?.Invoke();
        });
      }
      if (playParticles && m_DisappearanceParticles != null)
      {
        for (int i = 0; i < m_DisappearanceParticles.Count; ++i)
        {
          m_DisappearanceParticles[i].Play();
        }
      }
    }
  }

  public void AssignItemDataHolder(ItemDataHolder itemDataHolder)
  {
    m_ItemDataHolder = itemDataHolder;
    Vector3 originalScale = m_ContentContainer.localScale;
    bool wasActive = m_ContentContainer.gameObject.activeSelf;

    // Setting parent keeps the item's world transform, so a container still at zero scale would
    // give the item a degenerate local scale. The container is set to unit scale and made active
    // for the reparenting, and both are restored below.
    m_ContentContainer.localScale = Vector3.one;
    m_ContentContainer.gameObject.SetActive(true);
    m_ItemDataHolder.transform.parent = m_ContentContainer;
    m_ItemDataHolder.transform.localPosition = Vector3.zero;
    m_ItemDataHolder.transform.localEulerAngles = Vector3.zero;

    m_ContentContainer.localScale = originalScale;
    m_ContentContainer.gameObject.SetActive(wasActive);
  }

  public void PlayWiggleHint()
  {
    if (m_WiggleTweener != null)
    {
      m_WiggleTweener.Kill(false);
    }
    // Rotation is zeroed first so that a shake cut short by the Kill above does not leave the next
    // shake starting from a tilted pose.
    m_ContentContainer.localEulerAngles = Vector3.zero;
    // The shake lasts one second and turns about Z only, up to 90 degrees, with 10 vibrations and
    // randomness 45, fading out.
    m_WiggleTweener = m_ContentContainer.DOShakeRotation(1f, new Vector3(0f, 0f, 90f), 10, 45f, true);
  }
}
