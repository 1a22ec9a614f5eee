/*
 * Shows and hides a mannequin by tweening its InteractiveObject between a near-zero scale of 0.01
 * and full scale with DOTween, or snapping there instantly. Appear and Disappear share one tween
 * field, so each call kills whatever tween is running before starting its own. Each call stores
 * its callback for the completion handler. After disappearing, the mannequin's customizations are
 * removed and it is reparented under the characters service before the caller's callback runs.
 * That step happens only while the application services instance exists.
 */
using DG.Tweening;
using UnityEngine;

public class MannequinCharacterComponent : CharacterComponent
{
    protected readonly Vector3 MANNEQUIN_SCALE_ZERO = new Vector3(0.01f, 0.01f, 0.01f);

    protected bool m_IsAvailable = true;
    /// <summary>
    /// Shared by Appear and Disappear so that only one scale tween runs at a time.
    /// </summary>
    protected Tweener m_AppearanceTweener;

    /// <summary>
    /// Replaced on every call, so only the latest caller's callback can run.
    /// </summary>
    protected System.Action m_OnDisappearanceDone;
    protected System.Action m_OnAppearanceDone;

    public bool IsAvailable
    {
        set
        {
            m_IsAvailable = value;
        }
        get
        {
            return m_IsAvailable;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_AppearanceTweener != null)
        {
            // DOTween's Kill stops the tween without firing OnComplete.
            m_AppearanceTweener.Kill();
            m_AppearanceTweener = null;
        }
    }

    public void Disappear(bool snap, System.Action onDisappearanceDone = null, float customDuration = -1f)
    {
        m_OnDisappearanceDone = onDisappearanceDone;

        if (m_AppearanceTweener != null)
        {
            // Killing an unfinished appearance tween means its completion callback never fires.
            m_AppearanceTweener.Kill();
        }

        if (snap)
        {
            InteractiveObject.transform.localScale = MANNEQUIN_SCALE_ZERO;
            OnDisappearanceDone();
        }
        else
        {
            // Duration defaults to the base class's BODY_ROTATION_DURATION.
            float duration = BODY_ROTATION_DURATION;

            // -1 is the "not given" value; any other value, including 0, replaces the default.
            if (customDuration != -1)
            {
                duration = customDuration;
            }

            m_AppearanceTweener = InteractiveObject.transform.DOScale(MANNEQUIN_SCALE_ZERO, duration).OnComplete(OnDisappearanceDone).SetEase(Ease.InOutQuad);
        }
    }

    public void Appear(bool snap, System.Action onAppearanceDone)
    {
        m_OnAppearanceDone = onAppearanceDone;

        if (m_AppearanceTweener != null)
        {
            m_AppearanceTweener.Kill();
        }

        if (snap)
        {
            InteractiveObject.transform.localScale = Vector3.one;
            OnAppearanceDone();
        }
        else
        {
            // Appearance always animates over a fixed 0.5 seconds.
            m_AppearanceTweener = InteractiveObject.transform.DOScale(Vector3.one, 0.5f).OnComplete(OnAppearanceDone).SetEase(Ease.InOutQuad);
        }
    }

    protected void OnDisappearanceDone()
    {
        // If the application services instance is gone, nothing happens, and the stored callback
        // is not called either.
        if (!ApplicationServices.IsInstanceNull)
        {
            m_CharacterCustomizations.RemoveAllCustomizations();
            m_InteractiveObject.transform.parent = ApplicationServices.Instance.CharactersService.transform;

            if (m_OnDisappearanceDone != null)
            {
                m_OnDisappearanceDone();
            }
        }
    }

    protected void OnAppearanceDone()
    {
        if (m_OnAppearanceDone != null)
        {
            m_OnAppearanceDone();
        }
    }
}
