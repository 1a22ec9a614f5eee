/*
 * Shows and hides a reaction icon on a character by swapping its sprite and tweening it between
 * two anchor points with DOTween. StartReactionSequence picks the sprite for the reaction type,
 * enables the renderer and grows the icon to full scale at the appear anchor. StopReactionSequence
 * shrinks it to zero at the disappear anchor and disables the renderer when done. Both first kill
 * the running sequence so that only one drives the icon, and either can snap instantly instead of
 * animating.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Handles the animations to swap out reaction sprite on the character
/// </summary>
public class CharacterReactionIconHandler : MonoBehaviour
{
    /// <summary>
    /// These strings must match sprite ids on the AlriLix exactly as written, including their
    /// spelling.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacterReactionType, string> REACTION_TYPE_TO_SPRITE_ID = new Dictionary<GameEnums.eCharacterReactionType, string>()
    {
        { GameEnums.eCharacterReactionType.CONFUSION, "Confusion" },
        { GameEnums.eCharacterReactionType.EXCITEMENT, "Excitement" },
        { GameEnums.eCharacterReactionType.FRUSTRATION, "Frustation" },
        { GameEnums.eCharacterReactionType.JOY, "Joy" },
        { GameEnums.eCharacterReactionType.LAUGHTER, "Laugther" },
        { GameEnums.eCharacterReactionType.LOVE, "Love" },
        { GameEnums.eCharacterReactionType.PANIC, "Panic" },
        { GameEnums.eCharacterReactionType.SURPRISE, "Surprise" },
        { GameEnums.eCharacterReactionType.DISGUST, "Disgust" },
        { GameEnums.eCharacterReactionType.THUMBS_UP, "ThumbsUp" }
    };

    /// <summary>
    /// Both the move and scale tweens use this in each direction, running in parallel over 0.35
    /// seconds.
    /// </summary>
    private const float ANIMATION_DURATION = 0.35f;
    private static readonly Vector3 REACTION_ICON_INITIAL_SCALE = Vector3.zero;
    private static readonly Vector3 REACTION_ICON_FINAL_SCALE = Vector3.one;

    [SerializeField]
    [Header( "CRIH - Properties" )]
    private Transform m_IconAppearAnchor;
    [SerializeField]
    private Transform m_IconDisappearAnchor;

    [SerializeField]
    [Header( "CRIH - Components" )]
    private Transform m_IconTransform;
    [SerializeField]
    private AlriLix m_IconSprite;

    private Sequence m_IconTweenSequence;
    /// <summary>
    /// Set as soon as a start or stop is called, not when the tween finishes, so it reads false
    /// while the icon is still shrinking.
    /// </summary>
    private bool m_IsReactionSequenceActive;

    #region Properties
    public bool IsReactionSequenceActive { get { return m_IsReactionSequenceActive; } }
    #endregion

    /// <summary>
    /// Kills any running animations
    /// </summary>
    private void OnDestroy()
    {
        // Killing here keeps the tween and its completion callback from touching the icon after
        // this object is gone.
        KillIconTweenSequence();
    }

    /// <summary>
    /// Initializes the handler
    /// </summary>
    public void Initialize()
    {
        // Snapping leaves the icon at zero scale on the disappear anchor with its renderer off,
        // ready for the first start.
        StopReactionSequence( true );
    }

    /// <summary>
    /// Starts the reaction sequence
    /// </summary>
    public void StartReactionSequence( GameEnums.eCharacterReactionType reactionType,
                                       bool snap = false )
    {
        // While video mode hides the UI the call returns before anything changes, leaving the icon
        // and IsReactionSequenceActive as they were.
        if ( !SingletonComponent<BDHVideoMode>.IsInstanceNull &&
             SingletonComponent<BDHVideoMode>.Instance.IsHidingUI )
        {
            return;
        }

        // A pending stop sequence is killed without completing, so its OnIconScaledDown callback
        // never runs and cannot hide the icon just shown.
        KillIconTweenSequence();
        m_IsReactionSequenceActive = true;

        // An unmapped type only logs an error, and the icon still appears with whatever sprite it
        // had before.
        UpdateReactionSprite( reactionType );
        if ( m_IconSprite != null &&
             m_IconSprite.MeshRenderer != null )
        {
            m_IconSprite.MeshRenderer.enabled = true;
        }

        if ( snap )
        {
            m_IconTransform.localScale = REACTION_ICON_FINAL_SCALE;
            m_IconTransform.localPosition = m_IconAppearAnchor.localPosition;
        }
        else
        {
            m_IconTweenSequence = DOTween.Sequence();
            // The tweens start from the icon's current position and scale, so a start during a
            // stop animation grows back from where the icon is.
            m_IconTweenSequence.Append( m_IconTransform.DOLocalMove( m_IconAppearAnchor.localPosition,
                                                                     ANIMATION_DURATION,
                                                                     false ).SetEase( Ease.OutBounce ) );
            // Join runs the scale alongside the move rather than after it.
            m_IconTweenSequence.Join( m_IconTransform.DOScale( REACTION_ICON_FINAL_SCALE,
                                                               ANIMATION_DURATION ).SetEase( Ease.OutBounce ) );
        }
    }

    /// <summary>
    /// Stops the reaction sequence
    /// </summary>
    public void StopReactionSequence( bool snap = false )
    {
        KillIconTweenSequence();
        m_IsReactionSequenceActive = false;

        // If any of these references is missing, only the tween kill and the flag reset take
        // effect.
        if ( m_IconTransform != null &&
             m_IconSprite != null &&
             m_IconDisappearAnchor != null )
        {
            if ( snap )
            {
                m_IconSprite.MeshRenderer.enabled = false;

                m_IconTransform.localScale = Vector3.zero;
                m_IconTransform.localPosition = m_IconDisappearAnchor.localPosition;
            }
            else
            {
                m_IconTweenSequence = DOTween.Sequence();
                m_IconTweenSequence.Append( m_IconTransform.DOLocalMove( m_IconDisappearAnchor.localPosition,
                                                                         ANIMATION_DURATION,
                                                                         false ) );
                // OnComplete is set on the sequence that Join returns, so the renderer is disabled
                // only after both the move and the scale finish.
                m_IconTweenSequence.Join( m_IconTransform.DOScale( REACTION_ICON_INITIAL_SCALE,
                                                                   ANIMATION_DURATION ) ).OnComplete( OnIconScaledDown );
            }
        }
    }

    /// <summary>
    /// Disable the render of the Icon
    /// </summary>
    protected void OnIconScaledDown()
    {
        m_IconSprite.MeshRenderer.enabled = false;
    }

    /// <summary>
    /// Updates the reaction sprite asset
    /// </summary>
    private void UpdateReactionSprite( GameEnums.eCharacterReactionType reactionType )
    {
        if ( REACTION_TYPE_TO_SPRITE_ID.ContainsKey( reactionType ) )
        {
            m_IconSprite.CurrentSprite = REACTION_TYPE_TO_SPRITE_ID[ reactionType ];
        }
        else
        {
            Debug.LogErrorFormat( "[Reaction Icon Handler] Reaction handler cannot find reaction type {0}", reactionType.ToString() );
        }
    }

    /// <summary>
    /// Kills the animation sequence
    /// </summary>
    private void KillIconTweenSequence()
    {
        if ( m_IconTweenSequence != null )
        {
            m_IconTweenSequence.Kill( false );
            // Clearing the field lets the null check here skip an already-killed sequence on later
            // calls.
            m_IconTweenSequence = null;
        }
    }
}
