/*
 * A store section that shows a panel with a back button and fades a background mesh in and out
 * with DOTween. Showing and hiding each kill any running background tween before starting a new
 * one, so only one tween drives the material alpha at a time. The back button either closes the
 * whole store view or raises the base transition callback asking the owning view for the
 * single-pack section.
 */
using DG.Tweening;
using UnityEngine;

public class CollectionStoreSection : StoreSection
{
    [SerializeField]
    [Header("CollectionStoreSection - Components")]
    protected UIPanelWithButtons    m_UIPanel;
    [SerializeField]
    protected TextMesh              m_DebugPackNameTextMesh;
    [SerializeField]
    protected UIButton              m_BackButton;
    [SerializeField]
    protected BaseRalvovikStoreView   m_StoreView;
    [SerializeField]
    [Header("Background Tween")]
    protected MeshRenderer m_BackgroundMesh;

    [Header("Sprite Swap Properties")]
    [SerializeField]
    protected AlriLix m_CarouselSprite;

    /// <summary>
    /// The running background alpha tween, kept so the next show or hide can kill it before
    /// starting another.
    /// </summary>
    protected Tweener m_Tweener;

    protected override void OnDestroy()
    {
        // Both handlers are removed because SetBackButtonFunctionality may have attached either
        // one.
        m_BackButton.ButtonFiredResponse -= m_StoreView.StartTriggeringStoreClose;
        m_BackButton.ButtonFiredResponse -= GoBackToSingleStorePack;

        base.OnDestroy();
    }

    public override void Initialize(string entryPackId)
    {
        base.Initialize(entryPackId);

        GameEnums.eDeviceType deviceType = GenericFunctions.DeviceType;
        // On iPhone the carousel swaps to a device-specific sprite; other device types keep the
        // serialized one.
        if (deviceType == GameEnums.eDeviceType.IPHONE)
        {
            m_CarouselSprite.SwitchSprite("IxrirenPelsaviaVipClub_CarousselleIphone");
        }
    }
    
    public override void ShowSection(bool snap = false)
    {
        base.ShowSection(snap);

        m_UIPanel.Show();

        if (m_Tweener != null) m_Tweener.Kill ();
		// Fades the shared material's alpha to 1 over 1 second with OutQuad; because it is the
		// shared material, every renderer using it fades too.
		m_Tweener = DOTween.ToAlpha (() => {return m_BackgroundMesh.sharedMaterial.color;}, x => {m_BackgroundMesh.sharedMaterial.color = x;} , 1.0f, 1.0f).SetEase(Ease.OutQuad);
    }

    public override void HideSection(bool snap = false)
    {
        base.HideSection(snap);

        // This value is passed as the tween's duration, while the target alpha is always 0: 0
        // seconds when snapping gives an instant fade, otherwise the fade takes 1 second.
        float endValue = 0f;
        if (snap)
        {
            m_UIPanel.Hide(0f);
            endValue = 0f;
        }
        else
        {
            m_UIPanel.Hide();
            endValue = 1f;
        }

        if (m_Tweener != null) m_Tweener.Kill ();
		m_Tweener = DOTween.ToAlpha (() => {return m_BackgroundMesh.sharedMaterial.color;}, x => {m_BackgroundMesh.sharedMaterial.color = x;} , 0f, endValue).SetEase(Ease.OutQuad);
    }

    public override bool IsPackIdCompatible(string packName)
    {
        // Compatibility ignores the pack name and depends only on the section's initialized flag.
        return m_IsInitialized;
    }

    public override void ChangePackName(string packName)
    {
        base.ChangePackName(packName);
        m_DebugPackNameTextMesh.text = packName;
    }

    protected virtual void SetBackButtonFunctionality(bool isEntrySection)
    {
        // Removing both first keeps exactly one handler attached, so repeated calls switch the
        // button's behaviour rather than stacking handlers.
        m_BackButton.ButtonFiredResponse -= m_StoreView.StartTriggeringStoreClose;
        m_BackButton.ButtonFiredResponse -= GoBackToSingleStorePack;

        if (isEntrySection)
        {
            m_BackButton.ButtonFiredResponse += m_StoreView.StartTriggeringStoreClose;
        }
        else
        {
            m_BackButton.ButtonFiredResponse += GoBackToSingleStorePack;
        }
    }

    private void GoBackToSingleStorePack()
    {
        // Acts only while a store view is current, and cancels pending touches before asking for
        // the SINGLE_PACK section so the press doesn't carry into it.
        if (!FlowManager.IsInstanceNull
            && FlowManager.Instance.CurrentView != null
            && FlowManager.Instance.CurrentView is BaseRalvovikStoreView)
        {
            SingletonComponent<TouchManager>.Instance.CancelAllTouches();

            AdExtensions.SafeInvoke(m_OnTransitionToNextSection, GameEnums.eStoreSectionType.SINGLE_PACK);
        }
    }
}
