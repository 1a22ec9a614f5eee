/*
 * Tilts and moves an animation container to an end anchor's local pose when an object is picked
 * up. When the object lands on a surface or a stackable anchor, it tweens the container back to
 * the pose captured at initialization. Only one DOTween sequence is kept at a time, and it is
 * killed before each new one.
 */
using UnityEngine;
using DG.Tweening;

public class RotateOnPickupVisualAnimationComponent : BaseVisualAnimationComponent
{
    protected const float ROTATION_DURATION = 0.25f;

    [SerializeField]
    protected Transform m_AnimationContainer = null;
    [SerializeField]
    protected Transform m_EndAnchor = null;

    protected Sequence m_MovementTween = null;

    protected Vector3 m_DefaultPosition;
    protected Vector3 m_DefaultRotation;

    #region Monobehavior methods
    public void OnDestroy()
    {
        KillTween();
    }


    public override void Initialize()
    {
        base.Initialize();

        // Initialize must run before Deposit, because this captured pose is what Deposit returns
        // to.
        m_DefaultPosition = m_AnimationContainer.localPosition;
        m_DefaultRotation = m_AnimationContainer.localEulerAngles;
    }
    #endregion


    #region BaseVisualAnimationComponent methods
    public override void Play(VisualBehaviourComponent visual)
    {
        base.Play(visual);

        KillTween();

        m_MovementTween = DOTween.Sequence();
        // Both tweens are inserted at time 0, so the rotation and the move run together over 0.25
        // seconds.
        m_MovementTween.Insert(0f, m_AnimationContainer.DOLocalRotate(m_EndAnchor.localEulerAngles, ROTATION_DURATION, RotateMode.Fast));
        m_MovementTween.Insert(0f, m_AnimationContainer.DOLocalMove(m_EndAnchor.localPosition, ROTATION_DURATION, false));
    }

    public override void PlayMoveToSurface(VisualBehaviourComponent visual)
    {
        base.PlayMoveToSurface(visual);

        Deposit();
    }

    public override void PlayMovedToStackableAnchor(VisualBehaviourComponent visual)
    {
        base.PlayMovedToStackableAnchor(visual);

        Deposit();
    }
    #endregion

    protected void KillTween()
    {
        if (m_MovementTween != null)
        {
            m_MovementTween.Kill();
            m_MovementTween = null;
        }
    }

    protected virtual void Deposit()
    {
        // Killing first stops a half-finished pickup tween from fighting the return tween.
        KillTween();

        m_MovementTween = DOTween.Sequence();
        m_MovementTween.Insert(0f, m_AnimationContainer.DOLocalRotate(m_DefaultRotation, ROTATION_DURATION, RotateMode.Fast));
        m_MovementTween.Insert(0f, m_AnimationContainer.DOLocalMove(m_DefaultPosition, ROTATION_DURATION, false));
    }
}
