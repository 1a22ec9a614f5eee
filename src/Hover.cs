/*
 * Makes the anchor bob up and down forever. Awake tweens the anchor's Y by m_HoverHeight relative
 * to its start over m_HoverDuration, yoyo-looping without end, and OnDestroy kills the tween.
 */
using DG.Tweening;
using UnityEngine;

public class Hover : MonoBehaviour
{
    [SerializeField] protected Transform m_Anchor;
    protected Tweener m_Tweener;

    [SerializeField] protected float m_HoverHeight = 5;
    [SerializeField] protected float m_HoverDuration = 2;

    void Awake()
    {
        if (m_Anchor != null)
        {
            m_Tweener = m_Anchor.DOMoveY(m_HoverHeight, m_HoverDuration).SetEase(Ease.InOutQuad).SetRelative().SetLoops(-1, LoopType.Yoyo);
        }
    }

    void OnDestroy()
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
        }
    }
}
