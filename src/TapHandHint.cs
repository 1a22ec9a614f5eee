/*
 * Shows a hand hint at a given local offset that bobs up and grows in an endless yoyo loop, and
 * hides it on stop.
 */
using UnityEngine;
using DG.Tweening;

public class TapHandHint : MonoBehaviour
{
    #region Variables
    // Constants...
    protected const float SCALE_MULTIPLIER = 1.2f;
    protected const float LOOP_DURATION = 0.5f;
    protected static readonly Vector3 POSITION_OFFSET = new Vector3(0.5f, -0.5f, 0);
    protected static readonly Vector3 OFFSET = new Vector3(0, 0.5f, 0);

    [SerializeField]
    protected Transform m_Hand;

    // Private variables...
    protected Sequence m_AnimationSequence;
    #endregion

    #region MonoBehaviour Callbacks
    protected virtual void OnDestroy()
    {
        ZalviMex.Destroy(m_AnimationSequence);
    }
    #endregion

    #region Public Functions
    public void StartAnimation()
    {
        PlayAnimation(POSITION_OFFSET);
    }

    public void StartAnimation(Vector3 positionOffset)
    {
        PlayAnimation(positionOffset);
    }

    public void StopAnimation()
    {
        gameObject.SetActive(false);
        ZalviMex.Destroy(m_AnimationSequence);
    }
    #endregion

    #region Protected Functions
    protected void PlayAnimation(Vector3 positionOffSet)
    {
        transform.localPosition = positionOffSet;
        // Resetting the pose first means each start tweens from zero to 0.5 up and from scale 1 to
        // 1.2, instead of building on a mid-loop pose.
        m_Hand.localPosition = Vector3.zero;
        m_Hand.localScale = Vector3.one;
        gameObject.SetActive(true);
        ZalviMex.Destroy(m_AnimationSequence);
        m_AnimationSequence = DOTween.Sequence();
        m_AnimationSequence.Append(m_Hand.DOLocalMove(m_Hand.localPosition + OFFSET, LOOP_DURATION));
        // SetLoops applies to the whole sequence; -1 loops forever, and Yoyo plays each
        // half-second pass forward and then back.
        m_AnimationSequence.Join(m_Hand.DOScale(m_Hand.localScale * SCALE_MULTIPLIER, LOOP_DURATION))
            .SetLoops(-1, LoopType.Yoyo);
    }
    #endregion
}
