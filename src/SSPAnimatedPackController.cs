using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Class that represents a controller for the animation of store packs.
/// </summary>
public class SSPAnimatedPackController : MonoBehaviour
{
    #region variables
    protected Action m_OnPackSequenceCompleted;

    [SerializeField]
    [Header( "Components" )]
    protected List<SSPAnimatedPack> m_AnimatedPacks = new List<SSPAnimatedPack>();

    [SerializeField]
    [Header( "Parameters" )]
    protected float m_MovementDuration = 5;

    [SerializeField]
    protected float m_RotationDuration = 5;

    [SerializeField]
    protected float m_ScalingDuration = 5;

    [SerializeField]
    protected Ease m_MovementEaseType = Ease.InOutCubic;

    [SerializeField]
    protected Ease m_RotationEaseType = Ease.InOutCubic;

    [SerializeField]
    protected Ease m_ScalingEaseType = Ease.InOutCubic;
    #endregion//variables


    #region events
    /// <summary>
    /// This event is triggered after the initial pack sequence has finished.
    /// No parameters.
    /// </summary>
    public event Action OnPackSequenceCompleted
    {
        add
        {
            m_OnPackSequenceCompleted -= value;
            m_OnPackSequenceCompleted += value;
        }
        remove
        {
            m_OnPackSequenceCompleted -= value;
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
    public void Initialize()
    {
        for ( int i = 0; i < m_AnimatedPacks.Count; i++ )
        {
            m_AnimatedPacks[ i ].Initialize();
        }

        // Only the first pack reports completion, and all packs get the same durations, so with
        // equal settings its completion stands for the whole group. An empty list throws here.
        if ( m_AnimatedPacks[ 0 ] != null )
        {
            m_AnimatedPacks[ 0 ].OnSequenceCompleted += OnAnimatedPackSequenceComplete;
        }
    }

    /// <summary>
    /// Cleans up this instance.
    /// </summary>
    public void CleanUp()
    {
        // Unsubscribing mirrors Initialize, so the first pack keeps no reference back to this
        // controller.
        if ( m_AnimatedPacks[ 0 ] != null )
        {
            m_AnimatedPacks[ 0 ].OnSequenceCompleted -= OnAnimatedPackSequenceComplete;
        }

        for ( int i = 0; i < m_AnimatedPacks.Count; i++ )
        {
            m_AnimatedPacks[ i ].CleanUp();
        }
        m_OnPackSequenceCompleted = null;
    }

    /// <summary>
    /// Plays the animation sequence.
    /// </summary>
    public void PlaySequence()
    {
        for ( int i = 0; i < m_AnimatedPacks.Count; i++ )
        {
            // All packs start on the same frame with the same timings.
            m_AnimatedPacks[ i ].PlaySequence( m_MovementDuration, m_RotationDuration, m_ScalingDuration, m_MovementEaseType, m_RotationEaseType, m_ScalingEaseType );
        }
    }

    /// <summary>
    /// Plays the transition out sequence.
    /// </summary>
    public void PlayTransitionOutSequence()
    {
        for ( int i = 0; i < m_AnimatedPacks.Count; i++ )
        {
            m_AnimatedPacks[ i ].TransitionOutPack();
        }
    }

    /// <summary>
    /// Callback for the animation sequence completion.
    /// </summary>
    protected void OnAnimatedPackSequenceComplete()
    {
        // The notification raised when the first pack finishes, passed on to this controller's
        // listeners.
        m_OnPackSequenceCompleted.SafeInvoke();
    }
    #endregion//general methods
}
