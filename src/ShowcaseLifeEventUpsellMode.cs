/*
 * Runs a showcase step that offers the active life event's upsell popup and then hands control to
 * one of two following modes. If there is no service instance or no active manager, EnableMode
 * transitions at once. Otherwise it asks the life event manager to show the popup and passes
 * TransitionToNextMode as the callback. m_ShownLifeEventUpsell holds the popup call's result and
 * selects which next mode is enabled. That happens after DisableMode restores camera touch, the
 * rooms button and the back button, and fades the overlay out.
 */
using Pelsavia.LifeEvents;
using DG.Tweening;
using UnityEngine;

public class ShowcaseLifeEventUpsellMode : ShowcaseMode
{
    private const float FADE_SCREEN_TRANSPARENCY = 0.75f;
    private const float FADE_DURATION = 0.5f;
    private const float FADE_DISAPPEARANCE_DURATION = 2f;

    [SerializeField]
    protected ShowcaseMode m_NextMode = default;
    [SerializeField]
    protected ShowcaseMode m_NextModeIfLifeEventUpsellShown = default;
    [SerializeField]
    protected TouchBlocker m_TouchBlocker = default;
    [SerializeField]
    protected Renderer m_FadeScreenRenderer = default;

    protected bool m_ShownLifeEventUpsell = default;

    private Tweener m_FadeTweener = default;

    protected void OnDestroy()
    {
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
            m_FadeTweener = null;
        }
    }

    public override void EnableMode(bool snap = false)
    {
        base.EnableMode(snap);

        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LifeEventService.GetActiveLifeEventManager() != null)
        {
            m_ShownLifeEventUpsell = ApplicationServices.Instance.LifeEventService.GetActiveLifeEventManager().TryShowcaseUpsellPopup(TransitionToNextMode);
        }
        else
        {
            TransitionToNextMode();
        }
    }

    public override void DisableMode()
    {
        base.DisableMode();

        m_ShowcaseHouse.SetShowcaseRoomsButtonActive(true);

        m_ShowcaseHouse.CameraHandler.IsHandlingTouch = true;
        m_ShowcaseHouse.CameraHandler.Resume();

        HideFadeScreen();

        m_TouchBlocker.gameObject.SetActive(false);
        ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.MAIN_MENU, null);
    }

    protected void ShowFadeScreen()
    {
        m_TouchBlocker.gameObject.SetActive(true);
        m_FadeScreenRenderer.gameObject.SetActive(true);
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
        }
        // Killing the previous tween first keeps a running fade-out from fighting this fade over
        // the same material alpha; the overlay reaches 0.75 in 0.5 s.
        m_FadeTweener = m_FadeScreenRenderer.material.DOFade(FADE_SCREEN_TRANSPARENCY, FADE_DURATION);
    }

    protected void HideFadeScreen()
    {
        if (m_FadeTweener != null)
        {
            m_FadeTweener.Kill();
        }
        // The renderer is deactivated only after the 2 s fade to zero finishes, so a
        // ShowFadeScreen call in between kills this tween, its OnComplete never runs, and the
        // overlay stays visible.
        m_FadeTweener = m_FadeScreenRenderer.material.DOFade(0f, FADE_DISAPPEARANCE_DURATION).OnComplete(() => m_FadeScreenRenderer.gameObject.SetActive(false));
    }

    private void TransitionToNextMode()
    {
        DisableMode();
        if (m_ShownLifeEventUpsell)
        {
            m_NextModeIfLifeEventUpsellShown.EnableMode(true);
        }
        else
        {
            m_NextMode.EnableMode(true);
        }
    }
}
