/*
 * Plays a one-shot attention animation on a button transform with DOTween. The sequence is an
 * optional delay, a grow to 1.25 times the initial scale over 0.5 s, a 0.2 s shake, and a shrink
 * back over 0.5 s. Initialize supplies the resting and disabled scales; until then they are one
 * and zero. A button whose scale equals the disabled scale never animates, and stopping snaps any
 * other button back to its resting scale.
 */
using DG.Tweening;
using UnityEngine;

public class CustomizationButtonAnimationHandler : MonoBehaviour
{
    private const float CUSTOMIZE_HINT_SCALE_DURATION = 0.5f;
    private const float CUSTOMIZE_HINT_SCALE_MULTIPLIER = 1.25f;
    private const float CUSTOMIZE_HINT_SHAKE_DURATION = 0.2f;
    private const float CUSTOMIZE_HINT_SHAKE_INTENSITY = 1f;

    [Header("CBAH - Components")]

    [SerializeField]
    private Transform m_ButtonTransform = null;

    
    private Sequence m_AnimationSequence = null;

    private Vector3 m_InitialScale = Vector3.one;

    private Vector3 m_DisabledScale = Vector3.zero;

    /// <summary>
    /// A finished sequence is not killed or cleared, so this turns false as soon as it stops
    /// playing.
    /// </summary>
    private bool IsAnimationPlaying
    {
        get
        {
            if (m_AnimationSequence != null && m_AnimationSequence.IsPlaying())
            {
                return true;
            }

            return false;
        }
    }

    private bool IsButtonActivated
    {
        get
        {
            // Vector3 != uses Unity's approximate comparison, so scales within a tiny tolerance of
            // the disabled scale also count as deactivated.
            return m_ButtonTransform != null && m_ButtonTransform.localScale != m_DisabledScale;
        }
    }

    private void OnDestroy()
    {
        StopAnimationSequence();
    }

    public void Initialize(Vector3 buttonInitialScale, Vector3 buttonDisabledScale)
    {
        m_InitialScale = buttonInitialScale;
        m_DisabledScale = buttonDisabledScale;
    }

    public void PlayButtonAnimation(bool interruptExisingOne = false, float startDelay = -1f)
    {
        if (!IsButtonActivated)
        {
            return;
        }

        // Without interruptExisingOne a playing hint is left alone. With it, the old sequence is
        // killed, the scale is snapped back to the resting scale, and a fresh sequence is built.
        if (IsAnimationPlaying && !interruptExisingOne)
        {
            return;
        }
        
        StopButtonAnimation();

        m_AnimationSequence = DOTween.Sequence();

        // Add Start Delay.
        if (startDelay > 0f)
        {
            m_AnimationSequence.AppendInterval(startDelay);
        }
        
        // Add Scale Animation.
        m_AnimationSequence.Append(m_ButtonTransform.DOScale(m_InitialScale * CUSTOMIZE_HINT_SCALE_MULTIPLIER, CUSTOMIZE_HINT_SCALE_DURATION))
                            .Append(m_ButtonTransform.DOShakeScale(CUSTOMIZE_HINT_SHAKE_INTENSITY, CUSTOMIZE_HINT_SHAKE_DURATION, 10, 90, true))
                            .Append(m_ButtonTransform.DOScale(m_InitialScale, CUSTOMIZE_HINT_SCALE_DURATION));
    }

    public void StopButtonAnimation()
    {
        StopAnimationSequence();
        // This snaps the button to the initial scale unless it is at the disabled scale, so a
        // disabled button stays inactive.
        if (m_ButtonTransform.localScale != m_DisabledScale)
        {
            m_ButtonTransform.localScale = m_InitialScale;
        }
    }

    private void StopAnimationSequence()
    {
        if (m_AnimationSequence != null)
        {
            m_AnimationSequence.Kill();
            m_AnimationSequence = null;
        }
    }
}
