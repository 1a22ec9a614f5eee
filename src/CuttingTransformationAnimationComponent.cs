/*
 * Plays a cutting animation. A DOTween sequence swings the playing object's visual up, down and
 * back, while a slash line drawn across the other object fades in and then out. A pause-aware
 * timer set to the swing length then asks the interaction service to drop this object vertically,
 * unless it is being dragged or already has a surface anchor. Awake subscribes the timer, Update
 * ticks it and OnDestroy stops and detaches it.
 */
using DG.Tweening;
using UnityEngine;

public class CuttingTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    /// <summary>
    /// Angles are in degrees around local Z and durations are in seconds. Up, down and reset run
    /// back to back, so the swing lasts 0.1 + 0.2 + 0.1 = 0.4 s.
    /// </summary>
    private const float SLASH_UP_ANGLE = -30f;
    private const float SLASH_DOWN_ANGLE = 25f;
    private const float SLASH_UP_DURATION = 0.1f;
    private const float SLASH_DOWN_DURATION = 0.2f;
    private const float SLASH_RESET_DURATION = 0.1f;
    private const float SLASH_MOVE_Y = 0.5f;

    [Header("CTAC - Components")]
    [SerializeField]
    private LineRenderer m_SlashLineRendererCopy;

    [SerializeField]
    private VisualBehaviourComponent m_VisualBehaviourComponent;

    private Sequence m_AnimationSequence;
    private LineRenderer m_SlashLineRenderer;

    /// <summary>
    /// Created with length 0, because the real duration is passed to Start in Play.
    /// </summary>
    private Timer m_SurfaceTimer = new Timer(0);

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Kills the running sequence and destroys any slash line still showing.
        StopAnimationSequence();

        m_SurfaceTimer.Stop();
        m_SurfaceTimer.m_OnDone -= TryPlaceToSurface;
        m_SurfaceTimer = null;
    }

    protected void Awake()
    {
        m_SurfaceTimer.IsHandlingPauseManager = true;
        m_SurfaceTimer.m_OnDone += TryPlaceToSurface;
    }

    protected override void Update()
    {
        base.Update();

        m_SurfaceTimer.Update();
    }

    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Set before the base call so the value is already in place when base.Play runs.
        currentData.InitiatorTransformationComponent.HintDelayTime = SLASH_UP_DURATION;

        base.Play(currentData, playingTransformComponent);

        // Any earlier sequence and leftover slash line are cleared first, so repeated Play calls
        // do not layer tweens or lines.
        StopAnimationSequence();
        m_AnimationSequence = DOTween.Sequence();

        VisualBehaviourComponent visualBehaviourComponent = playingTransformComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

        if (visualBehaviourComponent != null)
        {
            // Timeline: rotate to -30° over 0–0.1 s, then to 25° over 0.1–0.3 s, both with
            // OutQuint, then back to 0 over 0.3–0.4 s with the default ease.
            m_AnimationSequence.Insert(0, visualBehaviourComponent.VisualContainer.transform.DOLocalRotate(new Vector3(0, 0, SLASH_UP_ANGLE), SLASH_UP_DURATION).SetEase(Ease.OutQuint));
            m_AnimationSequence.Insert(SLASH_UP_DURATION, visualBehaviourComponent.VisualContainer.transform.DOLocalRotate(new Vector3(0, 0, SLASH_DOWN_ANGLE), SLASH_DOWN_DURATION).SetEase(Ease.OutQuint));
            m_AnimationSequence.Insert(SLASH_UP_DURATION + SLASH_DOWN_DURATION, visualBehaviourComponent.VisualContainer.transform.DOLocalRotate(new Vector3(0, 0, 0), SLASH_RESET_DURATION));
        }

        InteractiveObject otherObject = currentData.GetOtherObject(playingTransformComponent);
        VisualBehaviourComponent otherVisualBehavourComponent = otherObject.GetInteractiveComponent<VisualBehaviourComponent>();

        if (otherVisualBehavourComponent != null && m_SlashLineRendererCopy != null)
        {
            m_SlashLineRenderer = Instantiate(m_SlashLineRendererCopy, transform);

            float width = 2f;

            // Random tilt of the slash, between 0.25 and 0.75 in size with a random sign, for
            // example -0.5.
            float offsetY = Random.Range(0.25f, 0.75f) * (Random.value < 0.5f ? 1 : -1);

            Vector3[] linePositions = new Vector3[4];

            // The four points are mirrored through the other object's centre along its right and
            // up axes. With width 2 and offsetY 0.5 they sit at (+1 right, +0.5 up), (+0.5,
            // +0.25), (-0.5, -0.25) and (-1, -0.5), a straight diagonal through the centre.
            linePositions[0] = otherVisualBehavourComponent.InteractiveObject.transform.position + (width * 0.5f) * otherVisualBehavourComponent.InteractiveObject.transform.right + (offsetY * otherVisualBehavourComponent.InteractiveObject.transform.up);
            linePositions[1] = otherVisualBehavourComponent.InteractiveObject.transform.position + (width * 0.25f) * otherVisualBehavourComponent.InteractiveObject.transform.right + (offsetY * 0.5f * otherVisualBehavourComponent.InteractiveObject.transform.up);

            linePositions[2] = otherVisualBehavourComponent.InteractiveObject.transform.position + (width * 0.25f) * -otherVisualBehavourComponent.InteractiveObject.transform.right + (offsetY * 0.5f * -otherVisualBehavourComponent.InteractiveObject.transform.up);
            linePositions[3] = otherVisualBehavourComponent.InteractiveObject.transform.position + (width * 0.5f) * -otherVisualBehavourComponent.InteractiveObject.transform.right + (offsetY * -otherVisualBehavourComponent.InteractiveObject.transform.up);

            m_SlashLineRenderer.SetPositions(linePositions);

            // Tint alpha rises to 0.5 over the 0.3 s up-and-down swing, then drops to 0 over 1 s
            // from 0.3 s, so the sequence runs to 1.3 s. The clone is destroyed when the fade-out
            // ends.
            m_AnimationSequence.Insert(0, m_SlashLineRenderer.material.DOFade(0.5f, "_TintColor", SLASH_UP_DURATION + SLASH_DOWN_DURATION));
            m_AnimationSequence.Insert(SLASH_UP_DURATION + SLASH_DOWN_DURATION, m_SlashLineRenderer.material.DOFade(0f, "_TintColor", 1f).OnComplete(delegate { Destroy(m_SlashLineRenderer.gameObject); }));
        }

        m_AnimationSequence.OnComplete(CompleteSequence);

        // The drop timer runs for the 0.4 s swing, independent of the longer slash fade.
        m_SurfaceTimer.Start(GetSequenceLength());
    }

    public override float GetSequenceLength()
    {
        return SLASH_UP_DURATION + SLASH_DOWN_DURATION + SLASH_RESET_DURATION;
    }

    protected void TryPlaceToSurface()
    {
        // Acts only when the visual component is set, the service singleton exists, the object is
        // not held and no surface anchor is assigned.
        if (m_VisualBehaviourComponent != null &&
            GameServices.IsInstanceNull == false &&
            m_VisualBehaviourComponent.InteractiveObject.IsDragged == false &&
            m_VisualBehaviourComponent.InteractiveObject.SurfaceAnchor == null)
        {
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(m_VisualBehaviourComponent.InteractiveObject);
        }
    }

    private void StopAnimationSequence()
    {
        if (m_AnimationSequence != null)
        {
            m_AnimationSequence.Kill();
            m_AnimationSequence = null;
        }

        if (m_SlashLineRenderer != null)
        {
            Destroy(m_SlashLineRenderer.gameObject);

            m_SlashLineRenderer = null;
        }
    }
}
