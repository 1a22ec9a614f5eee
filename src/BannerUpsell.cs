/*
 * Shows an upsell banner that scales in from nothing and then lets the player either open the
 * store or close it. The result goes to a callback. Initialize stores the callback and pack name,
 * hooks the button handlers, refreshes localized text and disables the buttons before the show
 * tween starts. The buttons are enabled again only when that tween completes. One tween field is
 * shared, so each new animation kills the one before it.
 */
using TelraTia.PackDefinitionModule;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BannerUpsell : MonoBehaviour
{
    #region Enums
    public enum eUpsellBannerType
    {
        SUBSCRIPTION,
        UNLOCK_ALL,
        YEARLY_SUBSCRIPTION,
        DANCE_PARTY,
        DECORATOR_BOX,
        FASHION_PHOTOSHOOT,
        MASTER_DECORATOR_BUNDLE,
        PAINTER_BOX,
        POOL_PARTY,
        PUPPY_PACK,
        RENEE,
        ROCK_BAND,
        TERESA,
        TERESA_RENEE_BUNDLE,
        THREE_BUNDLE_FASHION_DANCE_PARTY,
        TWO_BUNDLE_KEN_AND_THE_PUPS,
    }
    #endregion //Enums

    #region Constants
    protected const float SHOW_ANIMATION_DURATION = 1.0f;
    protected const float HIDE_ANIMATION_DURATION = 0.5f;
    #endregion //Constants

    #region Public Editor Properties
    [SerializeField]
    protected Transform m_AnimationAncor = null;
    [SerializeField]
    protected UIButton m_StoreButton = null;
    [SerializeField]
    protected UIButton m_CloseButton = null;

    [SerializeField]
    protected List<LocalizedText> m_LocalizedTexts = new List<LocalizedText>();

    /// <summary>
    /// When this name is empty or either container is unassigned, both containers keep their
    /// authored active state.
    /// </summary>
    [Header("Item Description Elements")]
    [SerializeField]
    protected string m_ItemDescriptionDependentPackName = "";
    [SerializeField]
    protected GameObject m_PackFreeItemDescriptionContainer = null;
    [SerializeField]
    protected GameObject m_PackPaidItemDescriptionContainer = null;
    #endregion //Public Editor Properties

    #region Private Members
    /// <summary>
    /// Receives true after the store is opened, and false after the banner closes or when the
    /// anchor is missing.
    /// </summary>
    private Action<bool> m_OnBannerClosed = null;
    private Tween m_AnimationTween = null;
    private string m_PackToSnapTo = null;
    #endregion //Private Members

    #region Class Methods
    public virtual void Initialize(Action<bool> onBannerClosed, string packName)
    {
        m_OnBannerClosed = onBannerClosed;
        m_PackToSnapTo = packName;

        if (m_StoreButton != null)
        {
            m_StoreButton.ButtonFiredResponse += OnStoreButtonFired;
        }

        if (m_CloseButton != null)
        {
            m_CloseButton.ButtonFiredResponse += OnCloseButtonFired;
        }

        for (int i = 0; i < m_LocalizedTexts.Count; i++)
        {
            m_LocalizedTexts[i].RefreshText();
        }

        // The buttons stay disabled during the show tween, so they cannot fire mid-animation.
        UpdateButtonStatus(false);
        if (m_AnimationAncor != null)
        {
            // Starting from zero scale lets the show tween grow the banner to full size.
            m_AnimationAncor.localScale = Vector3.zero;
        }
        else
        {
            Debug.LogError("BannerUpsell doesn't have an AnimationAnchor");

            // Without an anchor there is nothing to animate, so when a callback exists the banner
            // reports a close with false and stops here.
            if (m_OnBannerClosed != null)
            {
                m_OnBannerClosed.Invoke(false);
                return;
            }
        }

        UpdateItemDescriptionObjects();
        ShowBanner(() =>
        {
            UpdateButtonStatus(true);
        });
    }
    public void CleanUp()
    {
        KillTweens();
    }
    /// <summary>
    /// The running tween is killed first, so a hide and a show never drive the scale at the same
    /// time. OutElastic overshoots past scale 1 before settling within the one-second duration.
    /// </summary>
    protected void ShowBanner(TweenCallback onComplete)
    {
        KillTweens();

        m_AnimationTween = m_AnimationAncor.DOScale(Vector3.one, SHOW_ANIMATION_DURATION).SetEase(Ease.OutElastic).OnComplete(onComplete);
    }
    protected void HideBanner(TweenCallback onComplete)
    {
        KillTweens();

        m_AnimationTween = m_AnimationAncor.DOScale(Vector3.zero, HIDE_ANIMATION_DURATION).SetEase(Ease.OutExpo).OnComplete(onComplete);
    }
    protected void OnStoreButtonFired()
    {
        // The store path never re-enables the buttons or plays the hide tween. It reports true
        // right away.
        UpdateButtonStatus(false);
        if (!ApplicationServices.IsInstanceNull)
        {
            ApplicationServices.Instance.StoreService.OpenStoreToPack(m_PackToSnapTo, m_PackToSnapTo, StoreService.eStoreForcedPopupType.NONE, null);
            ApplicationServices.Instance.StoreService.ClearLastSnappedToPack();
        }
        
        if (m_OnBannerClosed != null)
        {
            m_OnBannerClosed.Invoke(true);
        }
    }
    protected void OnCloseButtonFired()
    {
        // Disabling first stops a second press from restarting the hide tween before its callback
        // fires.
        UpdateButtonStatus(false);
        HideBanner(() =>
        {
            if (m_OnBannerClosed != null)
            {
                m_OnBannerClosed.Invoke(false);
            }
        });
    }
    protected void UpdateButtonStatus(bool isEnabled)
    {
        if (m_CloseButton != null)
        {
            m_CloseButton.SetEnabled(isEnabled);
        }
        if (m_StoreButton != null)
        {
            m_StoreButton.SetEnabled(isEnabled);
        }
    }
    protected void KillTweens()
    {
        if (m_AnimationTween != null)
        {
            // Passing false stops the tween without completing it, so its OnComplete callback does
            // not run.
            m_AnimationTween.Kill(false);
            m_AnimationTween = null;
        }
    }
    protected void UpdateItemDescriptionObjects()
    {
        // This only worries about the case where the item description is generic.
        if (!string.IsNullOrEmpty(m_ItemDescriptionDependentPackName) && m_PackFreeItemDescriptionContainer != null && m_PackPaidItemDescriptionContainer != null)
        {
            // For a free pack only the free container is active; for a paid pack only the paid one
            // is.
            bool isFree = Singleton<PackDefinition>.Instance.IsPackFree(m_ItemDescriptionDependentPackName);
            m_PackFreeItemDescriptionContainer.SetActive(isFree);
            m_PackPaidItemDescriptionContainer.SetActive(!isFree);
        }
    }
    #endregion //Class Methods
}
