using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Handles display of both small and big clouds and icon.
/// Used especially for topic selection and topic cart listing.
/// </summary>
public class CharacterTopicSelectionHandler : BaseTopicDisplayHandler
{
    /// <summary>
    /// Amount of time for small cloud to show itself.
    /// </summary>
    protected const float SMALL_CLOUD_SHOW_DURATION = 0.25f;

    /// <summary>
    /// Amount of time for large cloud to show itself.
    /// </summary>
    protected const float LARGE_CLOUD_SHOW_DURATION = 0.25f;

    /// <summary>
    /// Amount of time for topic icon to show itself.
    /// </summary>
    protected const float TOPIC_ICON_SHOW_DURATION = 0.25f;

    /// <summary>
    /// Amount of time that will be shown in between showing small and large cloud.
    /// </summary>
    protected const float ICON_SHOWN_BETWEEN_DELAY_DURATION = 0.1f;

    /// <summary>
    /// Transparency of sprite if it is not visible.
    /// </summary>
    protected const float SPRITE_TRANSPARENCY_NOT_VISIBLE = 0f;

    /// <summary>
    /// Transparency of sprite if it is half visible.
    /// </summary>
    protected const float SPRITE_TRANSPARENCY_HALF_VISIBLE = 0.75f;

    /// <summary>
    /// Transparency of sprite if it is visible.
    /// </summary>
    protected const float SPRITE_TRANSPARENCY_FULL_VISIBLE = 1f;

    /// <summary>
    /// Animation duration of sprite transparency shoow.
    /// </summary>
    protected const float SPRITE_TRANSPARENCY_ANIMATION_DURATION = 0.15f;

    /// <summary>
    /// Large cloud and topic icon bounce duration.
    /// </summary>
    protected const float ON_SELECTED_BOUNCE_DURATION = 0.35f;

    /// <summary>
    /// Large cloud and topic icon bounce verbose.
    /// </summary>
    protected const int ON_SELECTED_BOUNCE_VERBOSE = 2;

    /// <summary>
    /// Large cloud and topic icon bounce elasticity.
    /// </summary>
    protected const float ON_SELECTED_BOUNCE_ELASTICITY = 1f;

    /// <summary>
    /// Overall delay before cloud and topic icon starts to move to the center.
    /// </summary>
    protected const float ON_SELECTED_ANIMATION_MOVE_TO_CENTER_DELAY = 0.1f;

    /// <summary>
    /// Amount of time for cloud sprites to move to te center and transform.
    /// </summary>
    protected const float SPRITE_MOVE_TO_CENTER_DURATION = 0.5f;

    /// <summary>
    /// Overall delay before shrinking down animation happens.
    /// </summary>
    protected const float ON_SELECTED_ANIMATION_SCALE_DOWN_DELAY = 0.35f;

    /// <summary>
    /// Overall delay before on animation done callback is invoked.
    /// </summary>
    protected const float ON_SELECTED_ANIMATION_DONE_DELAY_DURATION = 0.1f;

    /// <summary>
    /// The amount of punch on on selected animation.
    /// </summary>
    protected static readonly Vector3 ON_SELECTED_BOUNCE_AMOUNT = new Vector3(0.25f, 0.25f, 0f);

    /// <summary>
    /// Scale of the large cloud sprite on not selected animation.
    /// </summary>
    protected const float ON_NOT_SELECTED_LARGE_CLOUD_SCALE = 1.2f;

    [Header("CTSH - Components")]
    [SerializeField]
    #region Clouds
    private Transform m_LargeCloudTransform;

    [SerializeField]
    private Transform m_LargeCloudCenterTransform;

    [SerializeField]
    private AlriLix m_LargeCloudSprite;

    [SerializeField]
    private Transform m_SmallCloudTransform;

    [SerializeField]
    private AlriLix m_SmallCoudSprite;
    #endregion

    [SerializeField]
    private ParticleSystem m_DisappearParticles;

    [Header("CTSH - Animation Anchors")]
    [SerializeField]
    #region Anchors
    private Transform m_SmallCloudInitialAnchor;

    [SerializeField]
    private Transform m_SmallCloundCenteredAnchor;

    [SerializeField]
    private Transform m_LargeCloudInitialAnchor;

    [SerializeField]
    private Transform m_LargeCloudCenteredAnchor;

    [SerializeField]
    private Transform m_TopicIconInitialAnchor;

    [SerializeField]
    private Transform m_TopicIconCenteredAnchor;
    #endregion

    /// <summary>
    /// Callback when on selected animation is done playing.
    /// </summary>
    private Action m_OnSelectedAnimationDone;

    /// <summary>
    /// Clears the pending selection callback so a sequence killed by the base class cannot call
    /// back into a listener after this object is gone.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_OnSelectedAnimationDone = null;
    }

    /// <summary>
    /// Plays selection animation.
    /// </summary>
    /// <param name="onSelectedAnimationDoneCallback"> Callback when on selected animation is done playing.</param>
    public void PlaySelectedAnimation(Action onSelectedAnimationDoneCallback)
    {
        // The previous show or hide sequence is killed first so two sequences never drive the same
        // transforms and alphas at once.
        KillAnimationSequence();
        // The button stays disabled from here on; only the show animation turns it back on, so a
        // topic cannot be picked twice during the animation.
        DisableUIButton();

        // Uses += so a second call before completion queues both callbacks; both run once in
        // OnSelectedAnimationDone, which then clears the list.
        m_OnSelectedAnimationDone += onSelectedAnimationDoneCallback;

        // Renderers may have been disabled by OnHidden or initialization, so they are turned back
        // on before the fade-in.
        m_SmallCoudSprite.MeshRenderer.enabled = true;
        m_LargeCloudSprite.MeshRenderer.enabled = true;

        m_AnimationSequence = DOTween.Sequence();

        /**
         * Show clouds
         */
        m_AnimationSequence.Append(
            DOTween.To(
                () => { return m_SmallCoudSprite.Alpha; },
                (x) => { m_SmallCoudSprite.Alpha = x; },
                SPRITE_TRANSPARENCY_FULL_VISIBLE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));
        // Join runs the large cloud fade alongside the small one, so the whole fade-in takes 0.15
        // seconds rather than 0.3.
        m_AnimationSequence.Join(
            DOTween.To(
                () => { return m_LargeCloudSprite.Alpha; },
                (x) => { m_LargeCloudSprite.Alpha = x; },
                SPRITE_TRANSPARENCY_FULL_VISIBLE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));

        /**
         * Perform bounce, scale up, and then move to center of the screen. Merge cloud to center Large Cloud.
         */
        //bounce
        m_AnimationSequence.Append(
            m_LargeCloudCenterTransform.DOPunchScale(
                ON_SELECTED_BOUNCE_AMOUNT,
                ON_SELECTED_BOUNCE_DURATION,
                ON_SELECTED_BOUNCE_VERBOSE,
                ON_SELECTED_BOUNCE_ELASTICITY));
        // The icon punches at the same time as the inner large-cloud transform, so they bounce
        // together while the outer large-cloud transform stays put for the move.
        m_AnimationSequence.Join(
            m_TopicIconTransform.DOPunchScale(
                ON_SELECTED_BOUNCE_AMOUNT,
                ON_SELECTED_BOUNCE_DURATION,
                ON_SELECTED_BOUNCE_VERBOSE,
                ON_SELECTED_BOUNCE_ELASTICITY));

        // With the 0.15 fade, 0.35 bounce and this 0.1 pause, the move to centre starts at 0.6
        // seconds.
        m_AnimationSequence.AppendInterval(ON_SELECTED_ANIMATION_MOVE_TO_CENTER_DELAY);

        //move to center
        m_AnimationSequence.Append(
            m_LargeCloudTransform.DOLocalMove(
                m_LargeCloudCenteredAnchor.localPosition,
                SPRITE_MOVE_TO_CENTER_DURATION,
                false));
        // All three parts move together over 0.5 seconds so the small cloud and icon settle onto
        // the large cloud at the centre.
        m_AnimationSequence.Join(
            m_SmallCloudTransform.DOLocalMove(
                m_SmallCloundCenteredAnchor.localPosition,
                SPRITE_MOVE_TO_CENTER_DURATION,
                false));
        m_AnimationSequence.Join(
            m_TopicIconTransform.DOLocalMove(
                m_TopicIconCenteredAnchor.localPosition,
                SPRITE_MOVE_TO_CENTER_DURATION,
                false));

        // Keeps the merged clouds at the centre for 0.35 seconds before shrinking, from 1.1 to
        // 1.45 seconds.
        m_AnimationSequence.AppendInterval(ON_SELECTED_ANIMATION_SCALE_DOWN_DELAY);

        //scale down
        m_AnimationSequence.Append(
            m_SmallCloudTransform.DOScale(
                CONTAINER_MIN_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));
        // The inner large-cloud transform is scaled here, not the outer one that was moved.
        m_AnimationSequence.Join(
            m_LargeCloudCenterTransform.DOScale(
                CONTAINER_MIN_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));
        m_AnimationSequence.Join(
            m_TopicIconTransform.DOScale(
                CONTAINER_MIN_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));

        // Total length is 0.15 + 0.35 + 0.1 + 0.5 + 0.35 + 0.15 + 0.1 = 1.7 seconds before the
        // callback runs.
        m_AnimationSequence.AppendInterval(ON_SELECTED_ANIMATION_DONE_DELAY_DURATION);

        // OnHidden is never called on this path, so the renderers stay enabled until the next
        // Reset-based show or initialization.
        m_AnimationSequence.OnComplete(OnSelectedAnimationDone);
    }

    /// <summary>
    /// Plays not selected animation.
    /// </summary>
    public void PlayNotSelectedAnimation()
    {
        // Also cancels any running show, so a topic that was never picked can leave while it is
        // still appearing.
        KillAnimationSequence();
        DisableUIButton();

        m_AnimationSequence = DOTween.Sequence();

        //Cloud and topic disappears = similar to Hide animation
        m_AnimationSequence.Append(
            m_SmallCloudTransform.DOScale(
                CONTAINER_MIN_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));
        // The large cloud grows to 1.2 instead of shrinking, which gives a puff effect while its
        // alpha fades out below.
        m_AnimationSequence.Join(
            m_LargeCloudCenterTransform.DOScale(
                ON_NOT_SELECTED_LARGE_CLOUD_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));
        m_AnimationSequence.Join(
            m_TopicIconTransform.DOScale(
                CONTAINER_MIN_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));

        // The callback runs only after the scale tweens end, so the particles start as the clouds
        // disappear.
        m_AnimationSequence.AppendCallback(() =>
        {
            m_DisappearParticles.Play();
        });
         
        // Join ties this fade to the callback's position, so it starts with the particles;
        // OnComplete sits on this tween, not on the sequence.
        m_AnimationSequence.Join(
            DOTween.To(
                () => { return m_LargeCloudSprite.Alpha; },
                (x) => { m_LargeCloudSprite.Alpha = x; },
                SPRITE_TRANSPARENCY_NOT_VISIBLE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION))
            .OnComplete(OnHidden);
    }

    /// <summary>
    /// Invoked when container is done hiding.
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();
        // Renderers go off after the fade so a fully transparent cloud is not drawn any longer.
        m_SmallCoudSprite.MeshRenderer.enabled = false;
        m_LargeCloudSprite.MeshRenderer.enabled = false;
    }

    /// <summary>
    /// Processes initialization.
    /// </summary>
    protected override void ProcessInitialization()
    {
        // Reset leaves everything at its starting anchors with minimum scale, and the renderers
        // are then hidden until a show.
        Reset();

        m_SmallCoudSprite.MeshRenderer.enabled = false;
        m_LargeCloudSprite.MeshRenderer.enabled = false;
    }

    /// <summary>
    /// Plays show animation.
    /// </summary>
    protected override void PlayShowAnimation()
    {
        // Reset also clears any pending selection callback from an earlier interrupted selection.
        Reset();

        m_SmallCoudSprite.MeshRenderer.enabled = true;
        m_LargeCloudSprite.MeshRenderer.enabled = true;

        // Clouds show at 0.75 alpha; selection later fades them up to full.
        m_LargeCloudSprite.Alpha = SPRITE_TRANSPARENCY_HALF_VISIBLE;
        m_SmallCoudSprite.Alpha = SPRITE_TRANSPARENCY_HALF_VISIBLE;

        m_AnimationSequence = DOTween.Sequence();
        // Order is small cloud, large cloud, then icon, with 0.1 seconds between each, for 0.95
        // seconds in all.
        m_AnimationSequence.Append(
            m_SmallCloudTransform.DOScale(
                CONTAINER_MAX_SCALE,
                SMALL_CLOUD_SHOW_DURATION));
        m_AnimationSequence.AppendInterval(ICON_SHOWN_BETWEEN_DELAY_DURATION);
        m_AnimationSequence.Append(
            m_LargeCloudTransform.DOScale(
                CONTAINER_MAX_SCALE,
                LARGE_CLOUD_SHOW_DURATION));
        m_AnimationSequence.AppendInterval(ICON_SHOWN_BETWEEN_DELAY_DURATION);
        m_AnimationSequence.Append(
            m_TopicIconTransform.DOScale(
                CONTAINER_MAX_SCALE,
                TOPIC_ICON_SHOW_DURATION));
        // The button is enabled only once the icon has fully appeared.
        m_AnimationSequence.OnComplete(EnableUIButton);
    }

    /// <summary>
    /// Plays hide animation.
    /// </summary>
    protected override void PlayHideAnimation()
    {
        // Unlike PlayNotSelectedAnimation, the earlier sequence is not killed here and the
        // renderers stay on after the shrink.
        m_AnimationSequence = DOTween.Sequence();
        //Cloud and topic disappears
        m_AnimationSequence.Append(
            m_SmallCloudTransform.DOScale(
                CONTAINER_MIN_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));
        m_AnimationSequence.Join(
            m_LargeCloudCenterTransform.DOScale(
                CONTAINER_MIN_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));
        m_AnimationSequence.Join(
            m_TopicIconTransform.DOScale(
                CONTAINER_MIN_SCALE,
                SPRITE_TRANSPARENCY_ANIMATION_DURATION));
    }

    /// <summary>
    /// Resets fields.
    /// </summary>
    private void Reset()
    {
        m_LargeCloudTransform.localScale = CONTAINER_MIN_SCALE;
        // The outer large-cloud transform starts at minimum while its inner centre stays at
        // maximum, because show scales the outer one and hide and selection scale the inner one.
        m_LargeCloudCenterTransform.localScale = CONTAINER_MAX_SCALE;
        m_SmallCloudTransform.localScale = CONTAINER_MIN_SCALE;
        m_TopicIconTransform.localScale = CONTAINER_MIN_SCALE;

        m_SmallCloudTransform.localPosition = m_SmallCloudInitialAnchor.localPosition;
        m_LargeCloudTransform.localPosition = m_LargeCloudInitialAnchor.localPosition;
        m_TopicIconTransform.localPosition = m_TopicIconInitialAnchor.localPosition;

        m_LargeCloudSprite.Alpha = SPRITE_TRANSPARENCY_FULL_VISIBLE;
        m_SmallCoudSprite.Alpha = SPRITE_TRANSPARENCY_FULL_VISIBLE;

        m_OnSelectedAnimationDone = null;
    }

    /// <summary>
    /// Invokes on selection animation done callback.
    /// Clears references to callback.
    /// </summary>
    private void OnSelectedAnimationDone()
    {
        // The null check allows the sequence to finish with no listener, for example after Reset
        // or OnDestroy cleared it.
        if (m_OnSelectedAnimationDone != null)
        {
            m_OnSelectedAnimationDone();
            // Cleared after the call so a reused sequence or later completion cannot run the same
            // listeners twice.
            m_OnSelectedAnimationDone = null;
        }
    }
}
