/*
 * Animates a shaker when it is played: it clears the object's highlight, tweens an animation
 * anchor to a start offset pose, then calls InitialSetupComplete. Stop tweens the anchor back to
 * zero local position and rotation and stops the particle effect. Arriving on a stackable anchor
 * triggers Stop.
 */
using UnityEngine;
using DG.Tweening;

public partial class ShakerVisualAnimationComponent : BaseVisualAnimationComponent
{
    protected const float DURATION = 0.25f;

    [SerializeField]
    protected ParticleSystem m_ParticleFX = null;

    [SerializeField]
    protected Transform m_AnimationAnchor = null;

    [SerializeField]
    protected Transform m_OffsetAnchorStart = null;

    [SerializeField]
    protected Transform m_OffsetAnchorFinish = null;

    protected Sequence m_Sequence = null;

    #region Monobehavior methods
	protected void OnDestroy()
    {
        KillTweens();    
    }
    #endregion


    #region BaseVisualAnimationComponent methods
    public override void Play(VisualBehaviourComponent visual)
    {
        base.Play(visual);

        visual.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);

        // Any running play or stop sequence is killed, so only one sequence drives the anchor.
        KillTweens();

        m_Sequence = DOTween.Sequence();

        m_Sequence.Append(m_AnimationAnchor.DOLocalMove(m_OffsetAnchorStart.localPosition, DURATION, false));
        // OnComplete is attached to the sequence that Insert returns, so it fires once both the
        // move and the rotation finish after 0.25 seconds.
        m_Sequence.Insert(0f, m_AnimationAnchor.DOLocalRotate(m_OffsetAnchorStart.localEulerAngles, DURATION, RotateMode.Fast)).OnComplete(InitialSetupComplete);
    }

    public override void Stop()
    {
        base.Stop();

        KillTweens();

        m_Sequence = DOTween.Sequence();

        m_Sequence.Insert(0f, m_AnimationAnchor.DOLocalMove(Vector3.zero, DURATION, false));
        m_Sequence.Insert(0f, m_AnimationAnchor.DOLocalRotate(Vector3.zero, DURATION, RotateMode.Fast));

        m_ParticleFX.Stop();
    }


    public override void PlayMovedToStackableAnchor(VisualBehaviourComponent visual)
    {
        base.PlayMovedToStackableAnchor(visual);

        Stop();
    }
    #endregion


    #region Helper methods
    protected void KillTweens()
    {
        if (m_Sequence != null)
        {
            m_Sequence.Kill();
            m_Sequence = null;
        }
    }
    #endregion
}
