/*
 * Animates a store badge icon. Initialize picks the badge sprite from the pack id and resets the
 * icon, glow and ray transforms to their start state. PlaySequence moves and scales the icon from
 * m_InitialAnchor to m_FinalAnchor, starts endless glow-pulse and ray-spin tweens, and raises
 * OnSequenceCompleted when the move ends. PlayTransitionOutSequence then shrinks the icon to zero
 * while fading its alpha from 1 to 0. Each tween is kept in a field so a play method can destroy
 * the previous one before building a new one, and CleanUp, also run from OnDestroy, destroys them
 * and drops subscribers.
 */
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// Class that controls an animated icon that plays on the store.
/// </summary>
public class SSPAnimatedIconController : MonoBehaviour
{
    #region variables
    /// <summary>
    /// Sprite names given to the icon by SetSpriteIcon: the pack id "UnlockAll" gets the first, any
    /// other id gets the second.
    /// </summary>
    protected const string UNLOCK_ALL_SPRITE_NAME = "KeyBadge";
    protected const string SUBSCRIPTION_SPRITE_NAME = "VIPBadge";
    protected const float DEFAULT_ANIMATION_DURATION = 2f;
    protected const float DEFAULT_GLOW_EFFECT_SCALE_DURATION = 0.5f;
    /// <summary>
    /// Seconds for one step of m_RayEffectRotationSpeed; this is the default for
    /// m_RayEffectDurationPerRotation.
    /// </summary>
    protected const float RAY_EFFECT_ROTATION_DURATION = .5f;
    protected const float DEFAULT_TRANSITION_OUT_DURATION = 1f;
    /// <summary>
    /// Alpha values the transition-out fade runs between, from fully opaque to fully transparent.
    /// </summary>
    protected const float ICON_INITIAL_TRANSPARENCY = 1f;
    protected const float ICON_FADE_OUT_TRANSPARENCY = 0f;

    [Header( "Components" )]
    [SerializeField]
    protected AlriLix m_IconSprite;

    [SerializeField]
    protected Transform m_InitialAnchor;

    [SerializeField]
    protected Transform m_FinalAnchor;

    [Header( "Glow Effect Related" )]
    [SerializeField]
    protected Transform m_GlowEffectTransform;

    [Header( "Ray Effect Related" )]
    [SerializeField]
    protected Transform m_RayEffectTransform;


    /// <summary>
    /// Tween handles are kept so the play methods and CleanUp can destroy a running tween before it
    /// is replaced or the object goes away.
    /// </summary>
    protected Sequence m_AnimationSequence;
    protected Tweener m_GlowEffectTweener;
    protected Tweener m_RayEffectTweener;
    protected Sequence m_TransitionOutSequence;
    protected Action m_OnSequenceCompleted;

    [Header( "Parameters" )]
    [SerializeField]
    protected float m_AnimationDuration = DEFAULT_ANIMATION_DURATION;

    [SerializeField]
    protected Ease m_AnimationEaseType = Ease.Linear;

    [SerializeField]
    protected Vector3 m_GlowEffectInitialScale = Vector3.zero;

    [SerializeField]
    protected Vector3 m_GlowEffectFinalScale = Vector3.one;

    [SerializeField]
    protected float m_GlowEffectScaleDuration = DEFAULT_GLOW_EFFECT_SCALE_DURATION;

    /// <summary>
    /// Euler angles added to the ray transform on each loop. For example, (0,0,90) over 0.5 s turns
    /// the rays 90 degrees every half second, which is 180 degrees per second. The zero default
    /// gives no visible spin until it is set in the inspector.
    /// </summary>
    [SerializeField] protected Vector3 m_RayEffectRotationSpeed = Vector3.zero;
    [SerializeField] protected float m_RayEffectDurationPerRotation = RAY_EFFECT_ROTATION_DURATION;

    [SerializeField]
    [Header( "Transition Out Related" )]
    protected float m_TransitionOutDuration = DEFAULT_TRANSITION_OUT_DURATION;

    [SerializeField]
    protected float m_IconFadeOutDuration = DEFAULT_TRANSITION_OUT_DURATION;

    [SerializeField]
    protected Ease m_TransitionOutEaseType = Ease.InQuad;

    /// <summary>
    /// Current icon alpha. PlayTransitionOutSequence tweens it and UpdateIconTransparency pushes it
    /// to the sprite; Initialize and each transition-out reset it to 1.
    /// </summary>
    protected float m_IconSpriteTransparency = ICON_INITIAL_TRANSPARENCY;
    #endregion//variables

    #region events
    /// <summary>
    /// This event is triggered after the icon sequence has finished.
    /// No parameters.
    /// </summary>
    public event Action OnSequenceCompleted
    {
        add
        {
            // Removing before adding keeps a handler registered at most once, so subscribing twice
            // does not make it run twice.
            m_OnSequenceCompleted -= value;
            m_OnSequenceCompleted += value;
        }
        remove
        {
            m_OnSequenceCompleted -= value;
        }
    }
    #endregion//events


    #region general methods
    /// <summary>
    /// Destroys this instance when it gets unloaded.
    /// </summary>
    protected void OnDestroy()
    {
        CleanUp();
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Initialize( string packId )
    {
        SetSpriteIcon( packId );

        // The icon must start on the initial anchor because the DOMove and DOScale in PlaySequence
        // tween from the transform's current values.
        m_IconSprite.transform.position = m_InitialAnchor.position;
        m_IconSprite.transform.localScale = m_InitialAnchor.localScale;
        m_IconSpriteTransparency = ICON_INITIAL_TRANSPARENCY;
        UpdateIconTransparency();

        // The glow starts at its initial scale (zero by default) and the rays at no rotation, so
        // the looping tweens begin from the same state each time.
        m_GlowEffectTransform.localScale = m_GlowEffectInitialScale;
        m_RayEffectTransform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Cleans up this instance.
    /// </summary>
    public void CleanUp()
    {
        // Drops all subscribers, then destroys each tween this instance may have created.
        m_OnSequenceCompleted = null;
        m_AnimationSequence.Destroy();
        m_GlowEffectTweener.Destroy();
        m_RayEffectTweener.Destroy();
        m_TransitionOutSequence.Destroy();
    }

    /// <summary>
    /// Plays the pack animation sequence.
    /// </summary>
    public void PlaySequence()
    {
        // Stop any sequence, just in case.
        m_AnimationSequence.Destroy();

        m_AnimationSequence = DOTween.Sequence();

        // Move and scale are joined, so both run together over m_AnimationDuration with the same
        // ease. With the default 2 s, the icon reaches m_FinalAnchor's position and scale after 2
        // s.
        m_AnimationSequence.Append( m_IconSprite.transform.DOMove( m_FinalAnchor.position, m_AnimationDuration ).SetEase( m_AnimationEaseType ) );
        m_AnimationSequence.Join( m_IconSprite.transform.DOScale( m_FinalAnchor.localScale, m_AnimationDuration ).SetEase( m_AnimationEaseType ) );

        // Completion comes only from this move/scale sequence; the glow and ray tweens loop
        // endlessly and never complete.
        m_AnimationSequence.OnComplete( OnIconSpriteScaleSequenceComplete );

        // These are started outside the sequence, so they keep looping after it completes until
        // they are destroyed.
        PlayGlowEffectSprite();
        PlayRayEffectSprite();
    }

    /// <summary>
    /// Plays the transition out sequence.
    /// </summary>
    [ContextMenu( "PlayTransitionOutSequence" )]
    public void PlayTransitionOutSequence()
    {
        // Just in case.
        m_TransitionOutSequence.Destroy();

        // Reset to opaque first, so a transition that follows an earlier fade still starts from
        // full alpha.
        m_IconSpriteTransparency = ICON_INITIAL_TRANSPARENCY;
        UpdateIconTransparency();

        m_TransitionOutSequence = DOTween.Sequence();
        // Scale-to-zero and the alpha fade run in parallel with separate durations (both 1 s by
        // default). This sequence sets no completion callback.
        m_TransitionOutSequence.Append( m_IconSprite.transform.DOScale( Vector3.zero, m_TransitionOutDuration ).SetEase( m_TransitionOutEaseType ) );

        // DOTween.To tweens only the float field. OnUpdate copies each new value to the sprite;
        // without it the icon would not visibly fade.
        m_TransitionOutSequence.Join( DOTween.To( () => m_IconSpriteTransparency, ( x ) => m_IconSpriteTransparency = x, ICON_FADE_OUT_TRANSPARENCY, m_IconFadeOutDuration )
            .OnUpdate( UpdateIconTransparency ) );
    }

    /// <summary>
    /// Notifies listeners that the icon sequence has completed.
    /// </summary>
    protected void OnIconSpriteScaleSequenceComplete()
    {
        m_OnSequenceCompleted.SafeInvoke();
    }

    /// <summary>
    /// Sets the sprite icon.
    /// </summary>
    /// <param name="packId">Store pack identifier.</param>
    protected void SetSpriteIcon( string packId )
    {
        // This is an exact, case-sensitive match, so null or any other id falls through to the
        // subscription badge.
        if ( packId == "UnlockAll" )
        {
            m_IconSprite.CurrentSprite = UNLOCK_ALL_SPRITE_NAME;
        }
        else
        {
            m_IconSprite.CurrentSprite = SUBSCRIPTION_SPRITE_NAME;
        }
    }

    protected void PlayGlowEffectSprite()
    {
        m_GlowEffectTweener.Destroy();
        // A loop count of -1 repeats endlessly. Yoyo scales up to m_GlowEffectFinalScale and back
        // down, for example from 0 to 1 and back, taking 0.5 s each way by default.
        m_GlowEffectTweener = m_GlowEffectTransform.DOScale( m_GlowEffectFinalScale, m_GlowEffectScaleDuration ).SetLoops( -1, LoopType.Yoyo );
    }

    protected void PlayRayEffectSprite()
    {
        m_RayEffectTweener.Destroy();
        // A linear ease with Restart loops chains each added rotation into the next without
        // slowing, which gives a steady spin.
        m_RayEffectTweener = m_RayEffectTransform.DOLocalRotate( m_RayEffectRotationSpeed, m_RayEffectDurationPerRotation, RotateMode.LocalAxisAdd ).SetEase( Ease.Linear ).SetLoops( -1, LoopType.Restart );
    }

    protected void UpdateIconTransparency()
    {
        m_IconSprite.Alpha = m_IconSpriteTransparency;
    }
    #endregion//general methods
}
