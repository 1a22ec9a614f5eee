using DG.Tweening;

public partial class ShakerVisualAnimationComponent
{
    /// <summary>
    /// Once in the start pose, the shaker swings between its start and finish poses, particles on,
    /// until it is stopped.
    /// </summary>
    protected void InitialSetupComplete()
    {
        KillTweens();

        m_Sequence = DOTween.Sequence();
        m_Sequence.Append(m_AnimationAnchor.DOLocalMove(m_OffsetAnchorFinish.localPosition, DURATION, false));
        m_Sequence.Insert(0f, m_AnimationAnchor.DOLocalRotate(m_OffsetAnchorFinish.localEulerAngles, DURATION, RotateMode.Fast));
        m_Sequence.SetLoops(-1, LoopType.Yoyo);

        m_ParticleFX.Play();
    }
}
