/*
 * Daily-gift version of the gift payoff: plays a voiceover when the payoff starts and replaces the
 * reveal animation. The reveal stops the loop audio and inactivity timer, then grows a front glow,
 * fires m_OnPayoffCompleteAction and fades the glows and godrays. When the godray fade ends, it
 * destroys the gift at the end of the frame. OnDestroy stops that pending coroutine.
 */
using TelraTia.Extensions;

using DG.Tweening;

public class DailyGiftPayoff : GiftPayoff
{
    protected TelraTia.Extensions.StoppableCoroutine m_DestroyCoroutine;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_DestroyCoroutine != null)
            m_DestroyCoroutine.Stop();
    }
    public override void StartGiftPayoff(UnityEngine.Vector3 giftSpawningPosition, UnityEngine.Vector3 itemDestination = default(UnityEngine.Vector3))
    {
        base.StartGiftPayoff(giftSpawningPosition, itemDestination);

        // Voiceover
        VOController.StopAllVoiceOvers();
        // Any voiceover still playing is stopped first so this line doesn't overlap it.
        VOController.PlayVoiceOver("NEW_DAILY_REWARD_4");
    }
    protected override void StartGiftReveal()
    {
        AudioManager.Instance.StopLoopingSFX("GiftPayoffloopingSFX");
        AudioManager.Instance.PlaySFX("BDH_Jingle_GiftPayoff", false, 0f, GameConstants.AudioVolumes.GIFT_PAYOFF_SFX_VOLUME);
        m_InactivityTimer.Stop();
        m_TapButton.SetActive(false);

        m_GiftRevealSequence = DG.Tweening.DOTween.Sequence();

        m_BackRevealGlow.Alpha = 1f;
        m_FrontRevealGlow.Alpha = 1f;

        // The glow grows from zero to 19 times its size over 0.5 s; when it finishes, the
        // completion action fires and the flour particles stop.
        m_FrontRevealGlow.transform.localScale = UnityEngine.Vector3.one * 0f;

        m_GiftRevealSequence.Insert(0f, m_FrontRevealGlow.transform.DOScale(UnityEngine.Vector3.one * 19, .5f)
            .SetEase(DG.Tweening.Ease.InOutSine)
            .OnComplete(() => 
            {
                if (m_OnPayoffCompleteAction != null)
                    m_OnPayoffCompleteAction();

                m_FlourDropParticleSystem.Stop();
            })
        )
        .InsertCallback(.5f, HideGlows)
        .Insert(.75f, DG.Tweening.DOTween.ToAlpha(() => m_FrontRevealGlow.color, x => m_FrontRevealGlow.color = x, 0f, 0.5f))
        .OnStart(() => OnGiftRevealStart())
        .Join(DG.Tweening.DOTween.ToAlpha(() => m_BackRevealGlow.color, x => m_BackRevealGlow.color = x, 0f, 0.25f))
        .Join(DG.Tweening.DOTween.ToAlpha(() => m_Godrays.color, x => m_Godrays.color = x, 0f, 0.25f)
        .OnComplete(() => 
        {
            // Once the godrays have faded, the spin loop and music are restored and gift
            // destruction is deferred.
            m_GodraySpinLoop.Kill();

            FadeMusicBack();

            m_DestroyCoroutine = this.StartStoppableCoroutine(DestroyOnNextFrame());
        }));
        
        // Any running gift scale loop is killed before the field is reused to shrink the gift
        // away.
        if (m_GiftScaleLoop != null)m_GiftScaleLoop.Kill();
        m_GiftScaleLoop = m_Gift.transform.DOScale(UnityEngine.Vector3.zero, .3f).SetEase(DG.Tweening.Ease.InBack);
    }
    protected  override void OnGiftRevealStart()
    {
        AudioManager.Instance.PlaySFX("BDH_PO_GiftReveal");
    }
    protected System.Collections.IEnumerator DestroyOnNextFrame()
    {
        // Destruction waits until the end of the frame, then clears the reference.
        yield return new UnityEngine.WaitForEndOfFrame();

        Destroy(m_Gift.gameObject);
        m_Gift = null;
    }
}
