/*
 * Turns an anchor transform by a fixed step on each tap with a DOTween animation, accumulating the
 * target so that successive taps keep turning. Taps arriving while a turn is still playing are
 * ignored. Initialize must run first to record the starting local rotation and build the step from
 * the inspector angles. SetDefaultRotation kills any running turn and snaps the anchor back, and
 * it also runs on destroy.
 */
using DG.Tweening;
using UnityEngine;

public class TapToRotateComponent : BaseTapComponent
{
    #region Inspector Variables

    [SerializeField]
    private Transform m_RotationAnchor = null;

    [Space]
    [SerializeField]
    private Vector3 m_RotationAnglesOnTap = Vector3.zero;

    [SerializeField]
    private Ease m_EaseType = Ease.OutQuad;
    [SerializeField]
    private float m_AnimationTime = 0.3f;

    #endregion

    /// <summary>
    /// Accumulated goal orientation. It advances by one step per accepted tap, not per frame.
    /// </summary>
    private Quaternion m_TargetRotation;
    private Quaternion m_DefaultRotation;
    private Quaternion m_TapRotation;

    private Tweener m_Tweener;

    #region Unity Methods
    protected override void OnDestroy()
    {
        base.OnDestroy();

        SetDefaultRotation();
    }
    #endregion

    #region Public Methods
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_DefaultRotation = m_RotationAnchor.localRotation;
        m_TargetRotation = m_DefaultRotation;
        m_TapRotation = new Quaternion();
        m_TapRotation.eulerAngles = m_RotationAnglesOnTap;
    }

    public override void OnTapped()
    {
        base.OnTapped();

        NextRotation();
    }

    public void SetDefaultRotation()
    {
        StopAnimation();

        m_TargetRotation = m_DefaultRotation;
        m_RotationAnchor.localRotation = m_TargetRotation;
    }
    #endregion

    #region Private Methods
    [ContextMenu("Rotate")]
    private void NextRotation()
    {
        if (m_Tweener == null || !m_Tweener.IsPlaying())
        {
            // Right-multiplying applies the step in the anchor's own frame. With a 90 degree yaw
            // step, four taps bring the target back to the default orientation.
            m_TargetRotation *= m_TapRotation;
            // RotateMode.Fast takes the shortest path. A step over 180 degrees turns the other
            // way, and DOLocalRotate sets local rotation, matching m_DefaultRotation whatever the
            // parent's rotation.
            m_Tweener = m_RotationAnchor.DOLocalRotate(m_TargetRotation.eulerAngles, m_AnimationTime, RotateMode.Fast);
            m_Tweener.SetEase(m_EaseType);
        }
    }

    private void StopAnimation()
    {
        if (m_Tweener != null && m_Tweener.IsPlaying())
        {
            m_Tweener.Kill();
        }
        // Cleared even when the tween has already finished, so the next tap starts a fresh one.
        m_Tweener = null;
    }
    #endregion
}
