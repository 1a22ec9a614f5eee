/*
 * Extends the basic payoff section with a VIP presentation. This adds a bag of past best items
 * placed beside or instead of the exclusive item, sun sprites that scale in, spin and pulse,
 * particles, a plus sign shown when both bag and item are present, and a localized button label
 * for non-VIP users. Init, CleanUp and Reset each run the base version first and then handle the
 * bag, the sun tweens and the plus sign. FillBestPastItemsBag and ActivateVFX read whether the
 * exclusive anchor already holds an item, so their layout reflects items placed before they are
 * called.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;
using DG.Tweening;
using TelraTia.Extensions;

public class DailyGiftCalendarPayoffVIPSection : DailyGiftCalendarPayoffBasicSection
{
    /// <summary>
    /// Localization key for the button label shown to users who are not VIP.
    /// </summary>
    protected const string VIP_TEXT_WHEN_NON_VIP = "DAILY_CALENDAR_PAYOFF_FREE_USER_CLAIM_VIP";

    [SerializeField]
    protected DailyGiftPastBestItemsBag m_DailyGiftPastBestItemsBag;
    /// <summary>
    /// Layout templates. The bag is reparented under one of the two bag anchors, and the exclusive
    /// item anchor copies position, rotation and scale from one of the two special object anchors.
    /// </summary>
    [SerializeField]
    protected Transform m_BagAnchorIfAlone;
    [SerializeField]
    protected Transform m_BagAnchorIfNextToItem;
    [SerializeField]
    protected Transform m_SpecialObjectAnchorIfAlone;
    [SerializeField]
    protected Transform m_SpecialObjectAnchorIfNextToBag;
    [SerializeField]
    protected Transform m_SunSpritesContainer;
    [SerializeField]
    protected AlriLix m_SunRaysSprite;
    [SerializeField]
    protected AlriLix m_SunGlowSprite;
    [SerializeField]
    protected ParticleSystem m_Particles;
    [SerializeField]
    protected GameObject m_PlusSignGameObject;
    [SerializeField]
    protected BoxCollider m_VIPButtonCollider;
    [SerializeField]
    protected LocalizedText m_LocalizedText;
    [SerializeField]
    protected LocalizedText m_LocalizedTextShadow;

    public DailyGiftPastBestItemsBag DailyGiftPastBestItemsBag
    {
        get
        {
            return m_DailyGiftPastBestItemsBag;
        }
    }

    /// <summary>
    /// Sun tweens are kept so that each ActivateVFX call can kill the previous ones before starting
    /// new ones.
    /// </summary>
    protected Tweener m_SunContainerTweener;

    protected Tweener m_SunRaysTweener;
    protected Tweener m_SunGlowTweener;

    public override void Init()
    {
        base.Init();

        if(m_DailyGiftPastBestItemsBag != null)
        {
            m_DailyGiftPastBestItemsBag.Init();
        }

        if(m_SunSpritesContainer != null)
        {
            m_SunSpritesContainer.gameObject.SetActive(false);
            // Hidden at zero x and y scale with z at one, so ActivateVFX can later grow it to one.
            m_SunSpritesContainer.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        }

        if(m_PlusSignGameObject != null)
        {
            m_PlusSignGameObject.SetActive(false);
            m_PlusSignGameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        }

        // Only VIP users get the collider enlarged to 3000 by 3000 in x and y; other users keep
        // the size set on the component.
        if(BDHHelper.IsUserVIP())
        {
            m_VIPButtonCollider.size = new Vector3(3000f, 3000f, 1f);
        }
    }

    public override void CleanUp()
    {
        base.CleanUp();

        if(m_DailyGiftPastBestItemsBag != null)
        {
            m_DailyGiftPastBestItemsBag.CleanUp();
        }

        if(m_SunContainerTweener != null)
        {
            m_SunContainerTweener.Kill();
            m_SunContainerTweener = null;
        }

        if(m_SunRaysTweener != null)
        {
            m_SunRaysTweener.Kill();
            m_SunRaysTweener = null;
        }

        if(m_SunGlowTweener != null)
        {
            m_SunGlowTweener.Kill();
            m_SunGlowTweener = null;
        }
    }

    public override void Reset()
    {
        base.Reset();

        if(m_DailyGiftPastBestItemsBag != null)
        {
            m_DailyGiftPastBestItemsBag.Reset();
        }

        if(m_SunContainerTweener != null)
        {
            m_SunContainerTweener.Kill();
            m_SunContainerTweener = null;
        }

        if(m_SunRaysTweener != null)
        {
            m_SunRaysTweener.Kill();
            m_SunRaysTweener = null;
        }

        if(m_SunGlowTweener != null)
        {
            m_SunGlowTweener.Kill();
            m_SunGlowTweener = null;
        }

        // Puts the sun container and plus sign back to their Init state and undoes any rotation or
        // glow scale left by the looping tweens.
        if(m_SunSpritesContainer != null)
        {
            m_SunSpritesContainer.gameObject.SetActive(false);
            m_SunSpritesContainer.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        }

        if(m_SunRaysSprite != null)
        {
            m_SunRaysSprite.transform.localEulerAngles = Vector3.zero;
        }

        if(m_SunGlowSprite != null)
        {
            m_SunGlowSprite.transform.localScale = Vector3.one;
        }

        if(m_Particles != null)
        {
            m_Particles.Stop();
        }

        if(m_PlusSignGameObject != null)
        {
            m_PlusSignGameObject.SetActive(false);
            m_PlusSignGameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        }
    }

    /// <summary>
    /// Does nothing unless the calendar is in use and a bag is assigned.
    /// </summary>
    public void FillBestPastItemsBag(List<ItemDataHolder> bestPastItems)
    {
        if(DailyGiftManager.UseCalendar && m_DailyGiftPastBestItemsBag != null)
        {
            m_DailyGiftPastBestItemsBag.FillBestPastItemsBag(bestPastItems);

            for(int i = 0; i < m_DailyGiftCalendarPayoffAnchors.Count; i++)
            {
                if(m_DailyGiftCalendarPayoffAnchors[i] != null)
                {
                    // Only the exclusive item anchor is laid out. Its pose comes from the
                    // next-to-bag template when there are past items, and from the alone template
                    // when there are none.
                    if(m_DailyGiftCalendarPayoffAnchors[i].DailyGiftCalendarPayoffAnchorType == DailyGiftCalendarPayoffBasicSection.DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.CUSTOMIZATION_OR_OBJECT)
                    {
                        if(bestPastItems.Count > 0)
                        {
                            m_DailyGiftCalendarPayoffAnchors[i].Anchor.localPosition = m_SpecialObjectAnchorIfNextToBag.localPosition;
                            m_DailyGiftCalendarPayoffAnchors[i].Anchor.localEulerAngles = m_SpecialObjectAnchorIfNextToBag.localEulerAngles;
                            m_DailyGiftCalendarPayoffAnchors[i].Anchor.localScale = m_SpecialObjectAnchorIfNextToBag.localScale;

                            // With past items, the bag sits alone when the exclusive anchor is
                            // empty and beside the item when it is filled. Reparenting, then
                            // zeroing local position and rotation with unit scale, snaps the bag
                            // onto the chosen anchor.
                            if(m_DailyGiftCalendarPayoffAnchors[i].ItemDataHolder == null)
                            {
                                m_DailyGiftPastBestItemsBag.transform.parent = m_BagAnchorIfAlone;
                                m_DailyGiftPastBestItemsBag.transform.localPosition = Vector3.zero;
                                m_DailyGiftPastBestItemsBag.transform.localEulerAngles = Vector3.zero;
                                m_DailyGiftPastBestItemsBag.transform.localScale = Vector3.one;
                            }
                            else
                            {
                                m_DailyGiftPastBestItemsBag.transform.parent = m_BagAnchorIfNextToItem;
                                m_DailyGiftPastBestItemsBag.transform.localPosition = Vector3.zero;
                                m_DailyGiftPastBestItemsBag.transform.localEulerAngles = Vector3.zero;
                                m_DailyGiftPastBestItemsBag.transform.localScale = Vector3.one;
                            }
                        }
                        else
                        {
                            // With no past items, the bag itself is not moved.
                            m_DailyGiftCalendarPayoffAnchors[i].Anchor.localPosition = m_SpecialObjectAnchorIfAlone.localPosition;
                            m_DailyGiftCalendarPayoffAnchors[i].Anchor.localEulerAngles = m_SpecialObjectAnchorIfAlone.localEulerAngles;
                            m_DailyGiftCalendarPayoffAnchors[i].Anchor.localScale = m_SpecialObjectAnchorIfAlone.localScale;
                        }                        
                    }                    
                }
            }
        }
    }

    /// <summary>
    /// For non-VIP users, hooks the start of the button's scale tween, so the label is rewritten
    /// once the grow animation begins.
    /// </summary>
    public override void SetButtonEnable(bool isEnabled, bool playScaleAnim = true)
    {
        base.SetButtonEnable(isEnabled, playScaleAnim);
        
        if(isEnabled && !BDHHelper.IsUserVIP())
        {
            m_ButtonScaleTweener.OnStart(delegate{ 
                this.StartStoppableCoroutine(UpdateTextOnNextFrame(), true);
            });
        }
    }

    /// <summary>
    /// Kills all three sun tweens without nulling them, since both branches assign fresh ones. When
    /// enabled, the sun container grows to one over a second; when disabled, it shrinks and is then
    /// hidden.
    /// </summary>
    public void ActivateVFX(bool enabled, BDHTierSystemService.eFeatureStatus tierFeatureStatus)
    {
        if(m_SunContainerTweener != null)
        {
            m_SunContainerTweener.Kill();
        }

        if(m_SunRaysTweener != null)
        {
            m_SunRaysTweener.Kill();
        }

        if(m_SunGlowTweener != null)
        {
            m_SunGlowTweener.Kill();
        }

        if(enabled)
        {
            if(m_SunSpritesContainer != null)
            {
                m_SunSpritesContainer.gameObject.SetActive(true);
                m_SunContainerTweener = m_SunSpritesContainer.DOScale(Vector3.one, 1.0f).SetEase(Ease.InOutCubic);
            }

            // On HIGH or MID tiers, the rays spin 360 degrees every five seconds forever, the glow
            // pulses to 1.25 and back every 2.5 seconds, and particles play.
            if(tierFeatureStatus == BDHTierSystemService.eFeatureStatus.HIGH || tierFeatureStatus == BDHTierSystemService.eFeatureStatus.MID)
            {
                if(m_SunRaysSprite != null)
                {
                    m_SunRaysTweener = m_SunRaysSprite.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 360.0f), 5.0f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
                }

                if(m_SunGlowSprite)
                {
                    m_SunGlowTweener = m_SunGlowSprite.transform.DOScale(new Vector3(1.25f, 1.25f, 1.0f), 2.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
                }

                if(m_Particles != null)
                {
                    m_Particles.Play();
                }
            }

            // The plus sign appears only when the calendar is used, the bag holds items, and the
            // exclusive anchor holds an item.
            if(DailyGiftManager.UseCalendar && m_DailyGiftPastBestItemsBag != null && !m_DailyGiftPastBestItemsBag.IsEmpty && 
            DoesIncludeExclusiveObject() && m_PlusSignGameObject != null)
            {
                m_PlusSignGameObject.SetActive(true);
                m_PlusSignGameObject.transform.DOScale(Vector3.one, 1.0f).SetEase(Ease.InOutCubic);
            }
        }
        else
        {
            // Disabling on HIGH or MID adds a final 72 degree turn over one second, eases the glow
            // back to one and stops the particles. Other tiers skip this, matching the enabled
            // branch.
            if(tierFeatureStatus == BDHTierSystemService.eFeatureStatus.HIGH || tierFeatureStatus == BDHTierSystemService.eFeatureStatus.MID)
            {
                if(m_SunRaysSprite != null)
                {
                    m_SunRaysTweener = m_SunRaysSprite.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, 72.0f), 1.0f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
                }

                if(m_SunGlowSprite)
                {
                    m_SunGlowTweener = m_SunGlowSprite.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 1.0f).SetEase(Ease.InOutCubic);
                }

                if(m_Particles != null)
                {
                    m_Particles.Stop();
                }
            }

            if(m_SunSpritesContainer != null)
            {
                // The container is deactivated only when its shrink finishes. The null check
                // covers the transform being destroyed before then.
                m_SunContainerTweener = m_SunSpritesContainer.DOScale(new Vector3(0.0f, 0.0f, 1.0f), 1.0f).SetEase(Ease.InOutCubic).OnComplete(delegate{
                    if(m_SunSpritesContainer != null)
                    {
                        m_SunSpritesContainer.gameObject.SetActive(false);
                    }
                });
            }

            if(m_PlusSignGameObject != null)
            {
                // A positive x scale means the plus sign was shown, so only in that case does it
                // shrink and get deactivated.
                if(m_PlusSignGameObject.transform.localScale.x > 0.0f)
                {
                    m_PlusSignGameObject.transform.DOScale(new Vector3(0.0f, 0.0f, 1.0f), 1.0f).SetEase(Ease.InOutCubic).OnComplete(delegate{
                        m_PlusSignGameObject.SetActive(false);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Checks only the first non-null anchor of the exclusive type: true if it holds an item, false
    /// if it is empty or no such anchor exists.
    /// </summary>
    protected bool DoesIncludeExclusiveObject()
    {
        for(int i = 0; i < m_DailyGiftCalendarPayoffAnchors.Count; i++)
        {
            if(m_DailyGiftCalendarPayoffAnchors[i] != null)
            {
                if(m_DailyGiftCalendarPayoffAnchors[i].DailyGiftCalendarPayoffAnchorType == DailyGiftCalendarPayoffBasicSection.DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.CUSTOMIZATION_OR_OBJECT)
                {
                    return (m_DailyGiftCalendarPayoffAnchors[i].ItemDataHolder != null);
                }                
            }
        }

        return false;
    }

    /// <summary>
    /// Waits for the end of the current frame, then writes the non-VIP key's localized string into
    /// both the label and its shadow.
    /// </summary>
    protected IEnumerator UpdateTextOnNextFrame()
    {
        yield return new WaitForEndOfFrame();

        m_LocalizedText.UpdateText(LocalizationManager.Instance.GetLocalizedString(VIP_TEXT_WHEN_NON_VIP));
        m_LocalizedTextShadow.UpdateText(LocalizationManager.Instance.GetLocalizedString(VIP_TEXT_WHEN_NON_VIP));
    }
}
