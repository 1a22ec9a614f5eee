/*
 * A laser cannon that makes one sweep when triggered. It rotates to the rotated anchor over 1.5 s,
 * shows the beams, rotates back to the normal anchor over another 1.5 s, then hides the beams and
 * reports completion. Initialize gives each laser renderer its own material copy so that tinting
 * stays local, and OnDestroy destroys those copies. Beam color follows the color chooser, both
 * when a sweep starts and whenever the chosen color changes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class StageLaserComponent : BaseTapComponent
{
    #region Constants

    protected const float CANNON_ROTATION_DURATION = 1.5f;

    #endregion

    #region Public Variables

    /// <summary>
    /// The lever subscribes to both actions. The touch action fires only when a tap on this cannon
    /// starts a sweep, never when the lever calls PlayAnimation.
    /// </summary>
    public Action m_OnAnimationDoneAction;
	public Action m_OnAnimationBeganByTouch;

    #endregion

    #region Serializable Variables

    [SerializeField]
    protected Transform m_CannonTransform;

    [SerializeField]
    protected Transform m_NormalAnchor;

    [SerializeField]
    protected Transform m_RotatedAnchor;

    [SerializeField]
    protected List<Renderer> m_LaserRenderers = new List<Renderer>();

    [SerializeField]
    protected GameObject m_LaserContainer;

    [SerializeField]
    protected EffectConsoleColorChoiceComponent m_ColorComponent;

    #endregion

    #region Member Variables

    /// <summary>
    /// Stays true from the start of the outward rotation until the return rotation completes, which
    /// is about 3 s in total.
    /// </summary>
    protected bool m_IsRotating;

    protected Tweener m_RotationTweener;

    protected List<Material> m_MaterialsCreated;

    #endregion

    #region Accessors

    public bool IsRotating
    {
        get { return m_IsRotating; }
    }

    #endregion

    #region Life Cycle

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_OnAnimationDoneAction = null;
        if (m_RotationTweener != null)
        {
            m_RotationTweener.Kill();
            m_RotationTweener = null;
        }

        if (m_MaterialsCreated != null)
        {
            // Iterating backwards keeps the remaining indices valid while RemoveAt shrinks the
            // list.
            for (int i = m_MaterialsCreated.Count - 1; i >= 0; i--)
            {
                if (m_MaterialsCreated[i] != null)
                {
                    Destroy(m_MaterialsCreated[i]);
                    m_MaterialsCreated.RemoveAt(i);
                }
            }
            m_MaterialsCreated.Clear();
            m_MaterialsCreated = null;
        }
    }

    #endregion

    #region Public Funcs

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_CannonTransform.localEulerAngles = m_NormalAnchor.localEulerAngles;
        m_LaserContainer.SetActive(false);

        // Adds a subscription on every call, so Initialize should run only once.
        m_ColorComponent.m_OnColorChanged += SetColor;

        m_MaterialsCreated = new List<Material>(m_LaserRenderers.Count);
        for (int i = 0; i < m_LaserRenderers.Count; i++)
        {
            Material newMat = new Material(m_LaserRenderers[i].sharedMaterial);
            m_MaterialsCreated.Add(newMat);
            m_LaserRenderers[i].sharedMaterial = newMat;
        }
    }

    public override void OnTapped()
    {
        base.OnTapped();

        // This check makes the began-by-touch action fire only when the tap actually starts a
        // sweep.
        if (!m_IsRotating)
        {
            PlayAnimation();
            if (m_OnAnimationBeganByTouch != null)
            {
                m_OnAnimationBeganByTouch();
            }
        }
    }

    public void PlayAnimation()
    {
        if (!m_IsRotating)
        {
            m_IsRotating = true;
            if (m_RotationTweener != null)
            {
                m_RotationTweener.Kill();
            }
            // Chains the two legs: when the outward tween completes, it starts the return tween.
            // Each leg lasts 1.5 s with InOutQuad easing.
            m_RotationTweener = m_CannonTransform.DORotate(m_RotatedAnchor.localEulerAngles, CANNON_ROTATION_DURATION, RotateMode.Fast).SetEase(Ease.InOutQuad).OnComplete(OnRotationToActivatedAnchorDone);
            AudioManager.Instance.PlaySFX("BDH_Band_LaserOn");
            m_LaserContainer.SetActive(true);
            // Applies the chooser's current color at the start, because the beams may have been
            // hidden when it last changed.
            SetColor(m_ColorComponent.CurrentColor);
        }
    }

    #endregion

    #region Helper Actions

    protected void OnRotationToActivatedAnchorDone()
    {
        if (m_RotationTweener != null)
        {
            m_RotationTweener.Kill();
        }
        m_RotationTweener = m_CannonTransform.DORotate(m_NormalAnchor.localEulerAngles, CANNON_ROTATION_DURATION, RotateMode.Fast).SetEase(Ease.InOutQuad).OnComplete(OnRotationDone);
    }

    protected void OnRotationDone()
    {
        // The flag is cleared before the callback runs, so the lever's handler already sees this
        // laser as idle.
        m_IsRotating = false;
        m_LaserContainer.SetActive(false);

        if (m_OnAnimationDoneAction != null)
        {
            m_OnAnimationDoneAction();
        }
    }

    protected void SetColor(Color color)
    {
        for (int i = 0; i < m_LaserRenderers.Count; i++)
        {
            // This writes to the per-renderer copies made in Initialize, so only this cannon's
            // beams change color.
            m_LaserRenderers[i].sharedMaterial.SetColor("_TintColor", color);
        }
    }

    #endregion
}
