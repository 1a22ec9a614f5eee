/*
 * Shows a spinning ray effect for a VIP pack. While active, the object turns about its local Z
 * axis at 20 degrees per second. StartRotation activates it, restarts a 3 second timer and fades
 * the rays in over 0.75 seconds. When the timer ends, the rays fade out over 0.75 seconds and the
 * object deactivates, which also stops its Update. Each tween step goes through UpdateAnimaiton,
 * which sets every ray's alpha and scales the object in x and y by the same factor.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class StoreVIPPackRayEffect : MonoBehaviour
{
    private const float ROTATION_TIME = 3f;
    private const float ROTATION_MULTIPLIER = 20f;
    private const float SCALE_MULTIPLIER = 2.2f;

    private const float ANIM_IN_DURATION = 0.75f;
    private const float ANIM_OUT_DURATION = 0.75f;
    private const float FULL_ALPHA = 1f;
    private const float NO_ALPHA = 0f;

    private Timer m_RotationTimer;

    private Vector3 m_RotationAxis = new Vector3(0f, 0f, 1f);
    private Vector3 m_CurrentScale = Vector3.one;

    [SerializeField] private List<AlriLix> m_Rays;
    
    protected void Awake()
    {
        m_RotationTimer = new Timer(ROTATION_TIME, false);
        m_RotationTimer.m_OnDone = OnTimerDone;
    }

    protected void Update()
    {
        // The angle is scaled by the frame's delta time, so the spin speed does not depend on
        // frame rate.
        transform.Rotate(m_RotationAxis, ROTATION_MULTIPLIER * Time.deltaTime);

        if (m_RotationTimer != null)
        {
            m_RotationTimer.Update();
        }
    }

    protected void OnDestroy()
    {
        if (m_RotationTimer != null)
        {
            m_RotationTimer.m_OnDone -= OnTimerDone;
            m_RotationTimer = null;
        }
    }

    public void StartRotation()
    {
        gameObject.SetActive(true);

        m_RotationTimer.Restart();

        AnimateGodRays(NO_ALPHA, FULL_ALPHA, ANIM_IN_DURATION, Ease.OutQuad);
    }

    private void AnimateGodRays(float startValue, float endValue, float duration, Ease easeType, TweenCallback onComplete = null)
    {
        if (m_Rays != null)
        {
            for (int i = 0; i < m_Rays.Count; i++)
            {
                if (m_Rays[i] != null)
                {
                    // The start value is applied at once, so the first frame does not show the
                    // previous alpha and scale.
                    UpdateAnimaiton(startValue);

                    var tweener = DOTween.To(UpdateAnimaiton,
                                    startValue,
                                    endValue,
                                    duration)
                                    .SetEase(easeType);

                    if (onComplete != null)
                    {
                        tweener.onComplete = onComplete;
                    }
                }
            }
        }
    }

    private void OnTimerDone()
    {
        AnimateGodRays(FULL_ALPHA, NO_ALPHA, ANIM_OUT_DURATION, Ease.InQuad, OnScaleDownComplete);
    }

    private void OnScaleDownComplete()
    {
        gameObject.SetActive(false);
    }

    private void UpdateAnimaiton(float ratio)
    {
        for (int i = 0; i < m_Rays.Count; i++)
        {
            if (m_Rays[i] != null)
            {
                m_Rays[i].Alpha = ratio;
            }
        }

        // For example, a ratio of 0.5 gives alpha 0.5 and a scale of 1.1 in x and y, while z stays
        // at its initial 1; at ratio 0 the object has zero scale in x and y.
        float currentRatio = ratio * SCALE_MULTIPLIER;

        m_CurrentScale.x = currentRatio;
        m_CurrentScale.y = currentRatio;

        transform.localScale = m_CurrentScale;
    }
}
