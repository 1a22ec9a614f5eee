/*
 * Rocks a transform back and forth around its local Z axis using DOTween sequences. A tap with no
 * character present starts a timed rock, and the timer's completion calls StopRock. When a
 * character is added, any tap rock is cancelled and rocking starts with no time limit. Removing
 * the character, or a drag starting during a tap rock, eases the transform back to zero. Every new
 * sequence first kills the previous one, so only one rotation tween runs at a time.
 */
using DG.Tweening;

public class RockingHorseAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    /// <summary>
    /// Degree angles on local Z. One full back-and-forth loop takes two DURATION steps, 1.0 in
    /// total.
    /// </summary>
    protected const float DEG_FWD = -10.0f;
    protected const float DEG_BACK = 10.0f;
    protected const float DURATION = 0.5f;
    /// <summary>
    /// Length of the tap-triggered rock, passed to m_OnTappedAnimationTimer.
    /// </summary>
    protected const float ANIMATION_DURATION = 4.0f;

    [UnityEngine.SerializeField]
    protected UnityEngine.Transform m_ToAnimate = null;

    protected Timer m_OnTappedAnimationTimer = new Timer(ANIMATION_DURATION, false);
    protected BaseTapComponent m_TapComponent = null;
    protected Sequence m_RotateTween = null;
    /// <summary>
    /// Blocks repeat taps while a tap rock is running. StopRock clears it.
    /// </summary>
    private bool m_OnTappedAnimationStarted;

    protected override void Update()
    {
        base.Update();
        m_OnTappedAnimationTimer.Update();
    }

    /// <summary>
    /// Kills the live tween, detaches StopRock and stops the timer so nothing touches m_ToAnimate
    /// after destruction.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        KillTween();

        m_OnTappedAnimationTimer.m_OnDone -= StopRock;
        m_OnTappedAnimationTimer.Stop();
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_TapComponent = interactiveObject.GetInteractiveComponent<BaseTapComponent>();
        if (m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped += OnTapped;
        }

        m_OnTappedAnimationTimer.m_OnDone += StopRock;
        m_OnTappedAnimationTimer.IsHandlingPauseManager = true;
    }

    public override void OnCharacterRemoved()
    {
        base.OnCharacterRemoved();
        StopRock();
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        if (m_OnTappedAnimationStarted)
        {
            StopRock();
            m_OnTappedAnimationTimer.Stop();
        }
    }

    /// <summary>
    /// A tap rock is stopped first so its timer cannot later call StopRock and halt the rocking
    /// that now runs for the character.
    /// </summary>
    protected override void OnCharacterAdded()
    {
        base.OnCharacterAdded();

        if (m_OnTappedAnimationStarted)
        {
            StopRock();
            m_OnTappedAnimationTimer.Stop();
        }

        if (m_Character != null)
        {
            StartRock();
        }
    }

    /// <summary>
    /// Builds the endless part of the rock: back to DEG_BACK, then forward to DEG_FWD, looping
    /// forever (-1 loops) until the sequence is killed.
    /// </summary>
    protected void BeginRock()
    {
        // Some clean up tasks
        KillTween();

        m_RotateTween = DOTween.Sequence();
        m_RotateTween.Append(m_ToAnimate.DOLocalRotate(new UnityEngine.Vector3(0, 0, DEG_BACK), DURATION, RotateMode.Fast).SetEase(Ease.InOutCubic))
            .Append(m_ToAnimate.DOLocalRotate(new UnityEngine.Vector3(0, 0, DEG_FWD), DURATION, RotateMode.Fast).SetEase(Ease.InOutCubic))
            .SetEase(Ease.Linear)
            .SetLoops(-1);
    }

    protected void KillTween()
    {
        if (m_RotateTween != null)
        {
            m_RotateTween.Kill();
            m_RotateTween = null;
        }
    }

    /// <summary>
    /// Taps are ignored while a character is on the anchor or a tap rock is already running.
    /// </summary>
    private void OnTapped()
    {
        if (m_Character == null && !m_OnTappedAnimationStarted)
        {
            m_OnTappedAnimationStarted = true;
            m_OnTappedAnimationTimer.Start();
            StartRock();
        }
    }

    /// <summary>
    /// Eases from the current angle to DEG_FWD first, so the loop in BeginRock starts from its own
    /// end pose without a snap.
    /// </summary>
    private void StartRock()
    {
        KillTween();

        m_RotateTween = DOTween.Sequence();
        m_RotateTween.Append(m_ToAnimate.DOLocalRotate(new UnityEngine.Vector3(0, 0, DEG_FWD), DURATION, RotateMode.Fast).OnComplete(BeginRock));
    }

    /// <summary>
    /// Returns the rotation to zero over DURATION instead of cutting the motion off.
    /// </summary>
    private void StopRock()
    {
        m_OnTappedAnimationStarted = false;
        KillTween();

        m_RotateTween = DOTween.Sequence();
        m_RotateTween.Append(m_ToAnimate.DOLocalRotate(UnityEngine.Vector3.zero, DURATION, RotateMode.Fast));
    }
}
