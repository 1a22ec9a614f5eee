/*
 * A lever that starts all linked stage lasers and shows whether they are running. Tapping it while
 * it is off raises it to the activated anchor and calls PlayAnimation on each non-null laser. The
 * lever drops back down whenever a laser reports that its sweep is done. Tapping cannons directly
 * also raises the lever, but only once every linked laser is rotating.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EffectConsoleLaserLeverComponent : BaseTapComponent
{
    #region Serializable Variables

    [SerializeField]
    protected Transform m_LeverTransform;

    [SerializeField]
    protected Transform m_InactivatedAnchor;

    [SerializeField]
    protected Transform m_ActivatedAnchor;

    [SerializeField]
    protected List<StageLaserComponent> m_StageLaserComponents = new List<StageLaserComponent>();

    #endregion

    #region Member Variables

    /// <summary>
    /// This flag blocks a second tap from restarting the lasers while the lever is up.
    /// </summary>
    protected bool m_IsSwitchedOn;

    protected Tweener m_LeverTweener;

    #endregion

    #region Life Cycle

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_LeverTweener != null)
        {
            m_LeverTweener.Kill();
            m_LeverTweener = null;
        }
    }

    #endregion

    #region Public Funcs

    /// <summary>
    /// Null entries in the laser list are skipped here, and also wherever the list is walked later.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        for (int i = 0; i < m_StageLaserComponents.Count; i++)
        {
            if (m_StageLaserComponents[i] != null)
            {
                m_StageLaserComponents[i].m_OnAnimationDoneAction += OnSingleLaserAnimationDone;
                m_StageLaserComponents[i].m_OnAnimationBeganByTouch += OnLaserBeganByTapOnCannon;
            }
        }
    }

    public override void OnTapped()
    {
        base.OnTapped();

        if (!m_IsSwitchedOn)
        {
            m_IsSwitchedOn = true;
            SetLeverStatus(true);
            for (int i = 0; i < m_StageLaserComponents.Count; i++)
            {
                if (m_StageLaserComponents[i] != null)
                {
                    m_StageLaserComponents[i].PlayAnimation();
                }
            }
        }
    }

    #endregion

    #region Helper Functions

    /// <summary>
    /// This runs once per finishing laser. With several lasers, the first one lowers the lever, and
    /// each later call restarts the down tween and plays the lever-down sound again.
    /// </summary>
    protected void OnSingleLaserAnimationDone()
    {
        m_IsSwitchedOn = false;
        SetLeverStatus(false);
    }

    protected void SetLeverStatus(bool active)
    {
        if (m_LeverTweener != null)
        {
            m_LeverTweener.Kill();
        }

        Vector3 newRotation = Vector3.zero;
        if (active)
        {
            newRotation = m_ActivatedAnchor.localEulerAngles;
        }
        else
        {
            newRotation = m_InactivatedAnchor.localEulerAngles;
        }

        // RotateMode.Fast turns along the shortest path to the anchor's local angles over 0.25 s.
        m_LeverTweener = m_LeverTransform.DORotate(newRotation, 0.25f, RotateMode.Fast).SetEase(Ease.Linear);

        string audioToPlay = (active) ? "BDH_Band_LeverUp" : "BDH_Band_LeverDown";
		AudioManager.Instance.PlaySFX(audioToPlay);
    }

    /// <summary>
    /// A laser raises this only after its own PlayAnimation has set IsRotating. That way, the
    /// cannon that was just tapped already counts toward the all-active check.
    /// </summary>
    protected void OnLaserBeganByTapOnCannon()
    {
        if (AreAllLasersActive())
        {
            m_IsSwitchedOn = true;
            SetLeverStatus(true);
        }
    }

    /// <summary>
    /// Null entries count as active, so an empty list or a list of only nulls returns true.
    /// </summary>
    protected bool AreAllLasersActive()
    {
        for (int i = 0; i < m_StageLaserComponents.Count; i++)
        {
            if (m_StageLaserComponents[i] != null && !m_StageLaserComponents[i].IsRotating)
            {
                return false;
            }
        }
        return true;
    }

    #endregion
}
