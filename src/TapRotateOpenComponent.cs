/*
 * Opens and closes a tapped object by rotating its visual container between two local Euler
 * angles, on top of BaseTapOpenComponent. Each Open or Close runs the base logic, then kills any
 * running tween. It either sets the angle at once or tweens to it over m_AnimationDuration. Either
 * way, the opened or closed callback fires once the angle is reached. The integrity check reports
 * a missing visual container.
 */
using DG.Tweening;
using UnityEngine;

public class TapRotateOpenComponent : BaseTapOpenComponent
{
    [SerializeField, Header("Tap Rotate Open - Components")]
    protected Transform m_VisualContainer = null;

    [SerializeField, Header("Tap Rotate Open - Properties")]
    protected Vector3 m_OpenAngle = Vector3.zero;
    [SerializeField]
    protected Vector3 m_ClosedAngle = Vector3.zero;
    [SerializeField]
    protected float m_AnimationDuration = 1.0f;

    protected Tweener m_AnimationTweener = null;

    /// <summary>
    /// The public parameterless Close always animates; it never snaps.
    /// </summary>
    public override void Close()
    {
        Close(false);
    }

    protected override void Open(bool snap)
    {
        base.Open(snap);
        // Killing the previous tweener stops an unfinished open or close from fighting the new
        // rotation. It also keeps that tween's completion callback from firing for the wrong
        // state.
        StopAnimation();

        if (snap)
        {
            m_VisualContainer.localEulerAngles = m_OpenAngle;

            TriggerOpenedCallback();
        }
        else
        {
            // The opened callback waits until the rotation finishes, not until the tween starts.
            m_AnimationTweener = m_VisualContainer.DOLocalRotate(m_OpenAngle, m_AnimationDuration, RotateMode.Fast);
            m_AnimationTweener.OnComplete(TriggerOpenedCallback);
        }
    }

    protected override void Close(bool snap)
    {
        base.Close(snap);
        StopAnimation();

        if (snap)
        {
            m_VisualContainer.localEulerAngles = m_ClosedAngle;

            TriggerClosedCallback();
        }
        else
        {
            // Mirrors Open: the closed callback fires only when the rotation to m_ClosedAngle
            // completes.
            m_AnimationTweener = m_VisualContainer.DOLocalRotate(m_ClosedAngle, m_AnimationDuration, RotateMode.Fast);
            m_AnimationTweener.OnComplete(TriggerClosedCallback);
        }
    }

    protected override void StopAnimation()
    {
        base.StopAnimation();

        if (m_AnimationTweener != null)
        {
            m_AnimationTweener.Kill();
            m_AnimationTweener = null;
        }
    }

    /// <summary>
    /// Only the visual container is checked here; an error is logged with this object's name and
    /// its parent's debug name.
    /// </summary>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        if (m_VisualContainer == null)
        {
            Debug.LogErrorFormat("[Tap Component Error] The component {0} of {1} has missing references.", name, GetDebugParentName());
        }
    }
}
