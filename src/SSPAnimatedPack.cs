/*
 * Builds a pack visual from scene objects and flies it along a curved path to a final anchor.
 * Initialize parents every object in m_LoadedVisualObjects under m_PackVisualTransform and snaps
 * that transform to m_PackInitialAnchor. PlaySequence, using durations and eases from the caller,
 * then scales it, moves it along a Catmull-Rom path through the scale-up anchor and rotates it all
 * at once, raising OnSequenceCompleted at the end. TransitionOutPack moves it to
 * m_PackTransitionOutAnchor. The final anchor depends on the screen ratio; CleanUp, also run from
 * OnDestroy, destroys the tweens and the loaded objects and clears subscribers.
 */
using TelraTia.Extensions;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that controls the animation of a pack.
/// </summary>
public class SSPAnimatedPack : MonoBehaviour
{
    #region variables
    protected const float DEFAULT_TRANSITION_OUT_DURATION = 1.5f;

    [Header( "Parameters" )]
    [SerializeField]
    protected string m_PackId;

    [Header( "Components" )]
    [SerializeField]
    protected Transform m_PackVisualTransform;

    [SerializeField]
    protected Transform m_PackInitialAnchor;

    [SerializeField]
    protected Transform m_PackScaleUpAnchor;

    /// <summary>
    /// These are the two candidate final anchors; PackFinalAnchor picks one by screen ratio.
    /// </summary>
    [SerializeField]
    protected Transform m_PackFinalAnchorIpad;

    [SerializeField]
    protected Transform m_PackFinalAnchorIphone;

    /// <summary>
    /// These objects are parented into the pack visual by AssemblePackVisual and destroyed by
    /// DeleteVisuals during CleanUp.
    /// </summary>
    [SerializeField]
    protected List<GameObject> m_LoadedVisualObjects = new List<GameObject>();

    [SerializeField]
    [Header( "Transition Out Related" )]
    protected Transform m_PackTransitionOutAnchor;

    protected bool m_VisualAssembled = false;
    protected Action m_OnSequenceCompleted;
    Sequence m_AnimationSequence;
    protected Tweener m_TransitionOutTweener;

    [SerializeField]
    protected float m_TransitionOutDuration = DEFAULT_TRANSITION_OUT_DURATION;

    [SerializeField]
    protected Ease m_TransitionOutEaseType = Ease.InOutQuad;
    #endregion//variables


    #region events
    /// <summary>
    /// This event is triggered after the pack sequence has finished.
    /// No parameters.
    /// </summary>
    public event Action OnSequenceCompleted
    {
        add
        {
            // Removing before adding keeps each handler subscribed at most once.
            m_OnSequenceCompleted -= value;
            m_OnSequenceCompleted += value;
        }
        remove
        {
            m_OnSequenceCompleted -= value;
        }
    }
    #endregion//events


    #region properties
    Transform PackFinalAnchor
    {
        // The 4:3 and 3:2 ratios use m_PackFinalAnchorIpad and every other ratio uses
        // m_PackFinalAnchorIphone. The ratio is read on each access, so PlaySequence uses the
        // ratio current when it runs.
        get
        {
            // Workaround for the cube
            if ( GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.iPad_4_3 ||
                GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.iPhone_3_2 )
            {
                return m_PackFinalAnchorIpad;
            }
            else
            {
                return m_PackFinalAnchorIphone;
            }
        }
    }
    #endregion//properties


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
    public void Initialize()
    {
        // Order matters: the objects are parented first, then the assembled transform is placed at
        // the initial anchor.
        AssemblePackVisual();
        SetPackVisualToInitialAnchor();
    }

    /// <summary>
    /// Cleans up this instance.
    /// </summary>
    public void CleanUp()
    {
        // The tweens are destroyed before the objects they animate are deleted.
        m_AnimationSequence.Destroy();
        m_TransitionOutTweener.Destroy();
        DeleteVisuals();
        m_OnSequenceCompleted = null;
    }

    /// <summary>
    /// Plays the pack animation sequence.
    /// </summary>
    /// <param name="movementDuration">Movement duration.</param>
    /// <param name="rotationDuration">Rotation duration.</param>
    /// <param name="scaleDuration">Scale duration.</param>
    /// <param name="movementEaseType">Movement ease type.</param>
    /// <param name="rotationEaseType">Rotation ease type.</param>
    /// <param name="scalingEaseType">Scaling ease type.</param>
    public void PlaySequence( float movementDuration, float rotationDuration, float scaleDuration,
                            Ease movementEaseType, Ease rotationEaseType, Ease scalingEaseType )
    {
        // Stop any sequence, just in case.
        m_AnimationSequence.Destroy();

        m_AnimationSequence = DOTween.Sequence();

        // Scale, path move and rotation all start at time 0 through Join, each with its own
        // duration, so the sequence ends when the longest one finishes. For example, 5, 5 and 5 s
        // gives a 5 s sequence.
        m_AnimationSequence.Append( m_PackVisualTransform.DOScale( PackFinalAnchor.localScale, scaleDuration ).SetEase( scalingEaseType ) );
        // Waypoints: the path starts at the initial anchor, where Initialize placed the visual,
        // curves through the scale-up anchor and ends at the chosen final anchor.
        Vector3[] packPath = new Vector3[] { m_PackInitialAnchor.position, m_PackScaleUpAnchor.position, PackFinalAnchor.position };
        // PathMode.Ignore keeps the path from changing orientation, which leaves rotation to the
        // DORotate joined below.
        m_AnimationSequence.Join( m_PackVisualTransform.DOPath( packPath, movementDuration, PathType.CatmullRom, PathMode.Ignore ).SetEase( movementEaseType ) );

        // RotateMode.Fast turns the shortest way to the final anchor's world rotation, so turns
        // beyond 360 degrees are not kept.
        m_AnimationSequence.Join( m_PackVisualTransform.DORotate( PackFinalAnchor.eulerAngles, rotationDuration, RotateMode.Fast ).SetEase( rotationEaseType ) );

        m_AnimationSequence.OnComplete( TriggerSequenceCompletionCallback );
    }

    /// <summary>
    /// Transitions out the pack.
    /// </summary>
    public void TransitionOutPack()
    {
        m_TransitionOutTweener.Destroy();
        // Only position is tweened; scale and rotation keep whatever the pack sequence left.
        m_TransitionOutTweener = m_PackVisualTransform.DOMove( m_PackTransitionOutAnchor.position, m_TransitionOutDuration ).SetEase( m_TransitionOutEaseType );
    }

    /// <summary>
    /// Assembles the pack visual.
    /// </summary>
    protected void AssemblePackVisual()
    {
        // The visual is detached from its parent while children are added, and reattached under
        // this object only inside the null check below.
        m_PackVisualTransform.parent = null;
        m_PackVisualTransform.ResetLocalValues();

        if ( m_LoadedVisualObjects != null )
        {
            for ( int i = 0; i < m_LoadedVisualObjects.Count; i++ )
            {
                GameObject visualObject = m_LoadedVisualObjects[ i ];

                // Each object is activated and set to zero local position and rotation, so all
                // pieces share the pack visual's origin. Their local scale is whatever reparenting
                // produced.
                visualObject.SetActive( true );
                visualObject.transform.parent = m_PackVisualTransform;
                visualObject.transform.localPosition = Vector3.zero;
                visualObject.transform.localEulerAngles = Vector3.zero;
            }
            m_PackVisualTransform.parent = transform;
        }
    }

    /// <summary>
    /// Deletes the visuals.
    /// </summary>
    protected void DeleteVisuals()
    {
        // Walks backward and skips null entries, which include objects Unity has already
        // destroyed. The list is then cleared, so a second CleanUp finds nothing to delete.
        for ( int i = ( m_LoadedVisualObjects.Count - 1 ); i >= 0; i-- )
        {
            if ( m_LoadedVisualObjects[ i ] != null )
            {
                // Destroy defers removal during play. DestroyImmediate is used when the game is
                // not playing, such as in the editor.
                if ( Application.isPlaying )
                {
                    Destroy( m_LoadedVisualObjects[ i ].gameObject );
                }
                else
                {
                    DestroyImmediate( m_LoadedVisualObjects[ i ].gameObject );
                }
            }
        }
        m_LoadedVisualObjects.Clear();
    }

    /// <summary>
    /// Sets the pack visual to initial anchor.
    /// </summary>
    protected void SetPackVisualToInitialAnchor()
    {
        // Copies world position, world rotation and local scale, so the path and scale tweens both
        // begin from the initial anchor.
        m_PackVisualTransform.position = m_PackInitialAnchor.position;
        m_PackVisualTransform.eulerAngles = m_PackInitialAnchor.eulerAngles;
        m_PackVisualTransform.localScale = m_PackInitialAnchor.localScale;
    }

    /// <summary>
    /// Triggers the sequence completion callback.
    /// </summary>
    protected void TriggerSequenceCompletionCallback()
    {
        m_OnSequenceCompleted.SafeInvoke();
    }
    #endregion//General methods
}
