/*
 * Plays a consumed effect on an interactive object. A DOTween sequence scales the object's
 * transform up to SCALE_UP_MULTIPLIER during the first third of TWEEN_DURATION, then shrinks it to
 * 0.01 during the other two thirds. When the grow step ends, crumbs particles tinted m_CrumbsColor
 * appear at the object, or for a stack at up to three child stackables through their own
 * ConsumedVFXComponent. Any running sequence is killed before a new one starts and when the
 * component is destroyed.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ConsumedVFXComponent : VFXComponent
{
    protected const float SCALE_UP_MULTIPLIER = 1.15f;
    protected const float TWEEN_DURATION = 1.0f;

    [SerializeField]
    private Transform m_Visual = null;
    [SerializeField]
    private Color m_CrumbsColor;
    protected Sequence m_TweenSequence = null;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        KillTween();
    }

    public override void PlayVFX()
    {

        KillTween();

        //Scale up then scale down allows us to bypass any setting of the visuals scale
        //constantly
        m_TweenSequence = DOTween.Sequence();
        // With TWEEN_DURATION at 1.0, the grow lasts about 0.33 seconds and the shrink about 0.67
        // seconds.
        m_TweenSequence.Append
        (
            m_InteractiveObject.transform.DOScale(SCALE_UP_MULTIPLIER, TWEEN_DURATION/3.0f)
            .OnComplete(FirstScaleComplete)
        )
        .Append(m_InteractiveObject.transform.DOScale(.01f, TWEEN_DURATION * 2.0f/3.0f));
    }

    protected void FirstScaleComplete()
    {
        StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
        if (stackableComponent != null)
        {
            List<StackableComponent> allChildren = stackableComponent.GetAllChildrenStackable(false);
            // The i < 3 bound limits crumbs to the first three children, so a tall stack spawns at
            // most three particle effects.
            for (int i = 0; i < allChildren.Count && i < 3; i++)
            {
                ConsumedVFXComponent childVFX = allChildren[i].InteractiveObject.GetInteractiveComponent<ConsumedVFXComponent>();
                if (childVFX != null)
                {
                    childVFX.PlayParticle();
                }
            }
            allChildren.Clear();
        }
        else
        {
            PlayParticle();
        }
    }

    protected void PlayParticle()
    {
        ParticleSystem consumedPart = GameServices.Instance.GameVFXService.GetVFX("GenericCrumbsEffect", false);
        if (consumedPart != null)
        {
            GameServices.Instance.GameVFXService.ChangeParticleSystemColor(consumedPart, m_CrumbsColor);

            consumedPart.transform.position = m_InteractiveObject.transform.position;
            consumedPart.Play();
        }
    }

    protected void KillTween()
    {
        if (m_TweenSequence != null)
        {
            m_TweenSequence.Kill();
            m_TweenSequence = null;
        }
    }
}
