/*
 * Shows a tappable window light through its curtains, a light shaft and the object's box collider.
 * UpdateVisual calls AnimateCurtainsUp when the light is on and AnimateCurtainsDown when it is
 * off. Each either snaps or tweens the curtain positions, shaft scale and shaft alpha together in
 * one sequence. The collider's center and size are lerped by a separately tweened ratio between
 * values captured in Initialize and the serialized final values. Both tweens are killed before any
 * new animation and on destruction.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WindowLightComponent : BaseTapLightingComponent
{
    /// <summary>
    /// Shader color property used both by the fade tween and by SetLightShaftColorAlpha.
    /// </summary>
    protected const string SHAFT_COLOR_ID = "_TintColor";
    protected const float BLINDERS_ANIMATION_DURATION = 1.0f;

    [SerializeField] protected Transform m_BaseCurtainAnchor = null;

    [Header("Blinder")]
    [SerializeField] protected List<Transform> m_Curtains = new List<Transform>();
    [SerializeField] protected Vector3 m_SingleCurtainOffset = Vector3.zero;
    /// <summary>
    /// Divides the curtain spacing on x and y when the curtains are up; z spacing stays as it is
    /// when down.
    /// </summary>
    [SerializeField] protected float m_CurtainsRetraction = 6.0f;
    [SerializeField] protected Vector3 m_MaxScale = Vector3.one;
    [SerializeField] protected Vector3 m_MinScale = Vector3.zero;
    [SerializeField] protected float m_MaxAlpha = 0.17f;
    [SerializeField] protected float m_MinAlpha = 0.0f;

    [Header("LightShaft")]
    [SerializeField] protected Renderer m_LightShaftRenderer = null;
    [SerializeField] protected Transform m_LightShaftAnchor = null;

    [Header("Collider")]
    [SerializeField] protected BoxCollider m_InteractiveObjectBoxCollider = null;
    [SerializeField] protected Vector3 m_ColliderFinalCenter;
    [SerializeField] protected Vector3 m_ColliderFinalSize;

    protected Sequence m_CurtainsAnimation = null;
    protected Tweener m_ColliderSizeAnimation = null;
    protected Vector3 m_ColliderInitialCenter;
    protected Vector3 m_ColliderInitialSize;
    /// <summary>
    /// 0 gives the collider captured in Initialize and 1 gives the final center and size. Curtains
    /// down drive the ratio to 1 and curtains up to 0.
    /// </summary>
    protected float m_ColliderAnimationRatio = 0f;

    protected override void OnDestroy()
    {
        KillTweeners();

        base.OnDestroy();
    }

    #region Interactive


    public override void Initialize(InteractiveObject interactiveObject)
    {
        if (m_InteractiveObjectBoxCollider != null)
        {
            // These captured values are the ratio-0 ends of UpdateColliderSize's lerp.
            m_ColliderInitialCenter = m_InteractiveObjectBoxCollider.center;
            m_ColliderInitialSize = m_InteractiveObjectBoxCollider.size;
        }
        m_ColliderAnimationRatio = 0.0f;

        base.Initialize(interactiveObject);
    }

    public override void OnTapped()
    {
        base.OnTapped();
        // m_IsLightOn is read after base.OnTapped, so the sound follows the state that call
        // leaves.
        AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, m_IsLightOn ? "BDH_Rooms_CurtainOpen" : "BDH_Rooms_CurtainClose");
    }

    #endregion

    #region Visual

    protected override void UpdateVisual(bool snap)
    {
        base.UpdateVisual(snap);

        if (m_IsLightOn)
        {
            AnimateCurtainsUp(snap);
        }
        else
        {
            AnimateCurtainsDown(snap);
        }
    }

    protected void AnimateCurtainsDown(bool snap)
    {
        KillTweeners();
        m_CurtainsAnimation = DOTween.Sequence();
        for (int i = 0; i < m_Curtains.Count; i++)
        {
            // Curtain i sits i full offsets from the anchor, with curtain 0 on the anchor itself.
            Vector3 newPos = m_BaseCurtainAnchor.localPosition + (i * m_SingleCurtainOffset);
            if (snap)
            {
                m_Curtains[i].transform.localPosition = newPos;
            }
            else
            {
                // Every tween is inserted at time 0, so all curtains move in parallel over 1 s.
                m_CurtainsAnimation.Insert(0.0f, m_Curtains[i].DOLocalMove(newPos, BLINDERS_ANIMATION_DURATION, false));
            }
        }

        if (snap)
        {
            if (m_LightShaftAnchor != null)
            {
                m_LightShaftAnchor.localScale = m_MinScale;
            }

            SetLightShaftColorAlpha(m_MinAlpha);
        }
        else
        {
            // The tweened path needs both anchor and renderer, while the snap path handles each
            // one on its own.
            if (m_LightShaftAnchor != null && m_LightShaftRenderer != null)
            {
                m_CurtainsAnimation.Insert(0.0f, m_LightShaftAnchor.DOScale(m_MinScale, BLINDERS_ANIMATION_DURATION));
                m_CurtainsAnimation.Insert(0.0f, m_LightShaftRenderer.material.DOFade(m_MinAlpha, SHAFT_COLOR_ID, BLINDERS_ANIMATION_DURATION));
            }
        }

        // BLINDERS_ANIMATION_DURATION is passed as the ratio here, so the target is 1.0, the final
        // collider center and size.
        AnimateBoxCollider(snap, BLINDERS_ANIMATION_DURATION);
    }

    protected void AnimateCurtainsUp(bool snap)
    {
        KillTweeners();
        m_CurtainsAnimation = DOTween.Sequence();
        // Reverse order has no timing effect, because every tween is inserted at time 0.
        for (int i = m_Curtains.Count - 1; i >= 0; i--)
        {
            // Example: offset (0,-2,0.1), retraction 6, i = 3 gives (0,-1,0.05). z is then reset
            // to 0.3, so the curtain sits at anchor + (0,-1,0.3) instead of the down position
            // anchor + (0,-6,0.3).
            Vector3 offset = (i * m_SingleCurtainOffset / m_CurtainsRetraction);
            offset.z = (i * m_SingleCurtainOffset.z);
            Vector3 newPos = m_BaseCurtainAnchor.localPosition + offset;
            if (snap)
            {
                m_Curtains[i].transform.localPosition = newPos;
            }
            else
            {
                m_CurtainsAnimation.Insert(0.0f, m_Curtains[i].DOLocalMove(newPos, BLINDERS_ANIMATION_DURATION, false));
            }
        }

        if (snap)
        {
            if (m_LightShaftAnchor != null)
            {
                m_LightShaftAnchor.localScale = m_MaxScale;
            }

            SetLightShaftColorAlpha(m_MaxAlpha);
        }
        else
        {
            if (m_LightShaftAnchor != null && m_LightShaftRenderer != null)
            {
                m_CurtainsAnimation.Insert(0.0f, m_LightShaftAnchor.DOScale(m_MaxScale, BLINDERS_ANIMATION_DURATION));
                // The shaft fades in over 0.8 s while its scale takes the full 1 s.
                m_CurtainsAnimation.Insert(0.0f, m_LightShaftRenderer.material.DOFade(m_MaxAlpha, SHAFT_COLOR_ID, BLINDERS_ANIMATION_DURATION * 0.8f));
            }
        }

        // Ratio 0 restores the collider captured in Initialize.
        AnimateBoxCollider(snap, 0.0f);
    }

    protected void AnimateBoxCollider(bool snap, float ratio)
    {
        if (m_InteractiveObjectBoxCollider != null)
        {
            if (snap)
            {
                m_ColliderAnimationRatio = ratio;
                UpdateColliderSize();
            }
            else
            {
                // Kept outside m_CurtainsAnimation. UpdateColliderSize reapplies the current ratio
                // on every update, so a kill midway leaves the collider partway, for example
                // halfway at ratio 0.5.
                m_ColliderSizeAnimation = DOTween.To(() => m_ColliderAnimationRatio, (x) => m_ColliderAnimationRatio = x, ratio, BLINDERS_ANIMATION_DURATION).OnUpdate(UpdateColliderSize);
            }
        }
    }

    protected void UpdateColliderSize()
    {
        // Vector3.Lerp clamps the ratio to 0..1.
        m_InteractiveObjectBoxCollider.center = Vector3.Lerp(m_ColliderInitialCenter, m_ColliderFinalCenter, m_ColliderAnimationRatio);
        m_InteractiveObjectBoxCollider.size = Vector3.Lerp(m_ColliderInitialSize, m_ColliderFinalSize, m_ColliderAnimationRatio);
    }

    protected void KillTweeners()
    {
        // Killing both tweens before a new animation starts keeps two tweens from writing the same
        // transforms or ratio.
        if (m_CurtainsAnimation != null)
        {
            m_CurtainsAnimation.Kill();
        }
        if (m_ColliderSizeAnimation != null)
        {
            m_ColliderSizeAnimation.Kill();
        }
    }

    protected void SetLightShaftColorAlpha(float alpha)
    {
        if (m_LightShaftRenderer != null)
        {
            // Renderer.material gives this renderer its own material instance. Only alpha changes;
            // the RGB of the current tint is kept.
            Color colorWithNewAlpha = m_LightShaftRenderer.material.GetColor(SHAFT_COLOR_ID);
            colorWithNewAlpha.a = alpha;
            m_LightShaftRenderer.material.SetColor(SHAFT_COLOR_ID, colorWithNewAlpha);
        }
    }

    #endregion
}
