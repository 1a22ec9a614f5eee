using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Context for the mixer, which contains all logic for mixing.
/// </summary>
public class MixerContext : ProcessorBaseContext
{
    #region Classes and Enumerators

    #endregion

    #region Public Static Properties

    #endregion

    #region Public Properties and Field

    #endregion

    #region Protected and Private Fields

    protected static readonly Vector3 MIXER_TOP_OPEN_ANGLE = new Vector3(75f, 0, 0);
    protected static readonly Vector3 MIXER_TOP_CLOSE_ANGLE = new Vector3(0, 352, 0);
    protected const float ANIMATION_DURATION = 0.5f;

    [Header("Mixer Context - Components")]
    [SerializeField, Tooltip("This is the transform of the mixer top. This contains rotation check logic.")]
    protected Transform m_MixerTopTransform;                // The actual mixer top.

    protected Tweener m_MixerTopOpenAnimationTweener = null;    // Tweener object for the opening animation.
    protected Tweener m_MixerTopCloseAnimationTweener = null;   // Tweener object for the closing animatino.

    protected List<TransformationComponent> m_ToBeTransformedList = new List<TransformationComponent>();    // The list of objects to be transformed.

    #endregion

    #region Events

    #endregion

    #region Public Properties and Methods

    /// <summary>
    /// Returns whether the mixer is open or not.
    /// </summary>
    public bool IsMixerOpen
    {
        // Any local rotation other than exactly the close angle counts as open, so a lid still
        // tweening shut reads as open until the tween lands on the close angle.
        get { return m_MixerTopTransform.localEulerAngles != MIXER_TOP_CLOSE_ANGLE; }
    }

    /// <summary>
    /// Returns whether the mixer is currently opening.
    /// </summary>
    protected bool IsOpening
    {
        // The open tweener is checked so a repeated open request does not restart the tween
        // part-way through.
        get { return (m_MixerTopOpenAnimationTweener != null && m_MixerTopOpenAnimationTweener.IsPlaying()) ? true : false; }
    }

    /// <summary>
    /// Returns whether the mixer is currently closing.
    /// </summary>
    protected bool IsClosing
    {
        get { return (m_MixerTopCloseAnimationTweener != null && m_MixerTopCloseAnimationTweener.IsPlaying()) ? true : false; }
    }

    /// <summary>
    /// Returns the list of components to be transformed.
    /// </summary>
    public List<TransformationComponent> ToBeTranformedList
    {
        get { return m_ToBeTransformedList; }
    }

    /// <summary>
    /// OnDestroy function for the context.
    /// </summary>
    public void OnDestroy()
    {
        // The list is cleared here, but the components it refers to are not destroyed.
        m_ToBeTransformedList.Clear();
    }

    /// <summary>
    /// Opens the mixer top.
    /// </summary>
    public void OpenMixerTop()
    {
        // Return if we are currently opening.
        if (IsOpening)
            return;

        // Kill any animation tweeners.
        KillMixerTopAnimationTweeners();

        // Rotate to the open angle.
        m_MixerTopOpenAnimationTweener = m_MixerTopTransform.DOLocalRotate(MIXER_TOP_OPEN_ANGLE, ANIMATION_DURATION);
    }

    /// <summary>
    /// Closes the mixer top.
    /// </summary>
    public void CloseMixerTop()
    {
        // Return if we are currently closing.
        if (IsClosing)
            return;

        // Kill any animation tweeners.
        KillMixerTopAnimationTweeners();

        // Rotate to the close angle.
        m_MixerTopCloseAnimationTweener = m_MixerTopTransform.DOLocalRotate(MIXER_TOP_CLOSE_ANGLE, ANIMATION_DURATION);
    }

    /// <summary>
    /// Adds the given component to the list of to-be-transformed components.
    /// </summary>
    /// <param name="m_TransformationComponent">The component to be added.</param>
    public void AddToToBeTransformed(TransformationComponent m_TransformationComponent)
    {
        // Duplicates are not checked, so adding the same component twice lists it twice.
        m_ToBeTransformedList.Add(m_TransformationComponent);
    }

    /// <summary>
    /// Tries to start the processing.
    /// </summary>
    public void TryBeginProcess()
    {
        // Only do this if our current state is idle.
        if (m_CurrentState.StateId == eProcessorStateID.IDLE)
        {
            // Requests made in any state other than idle are ignored, so repeated triggers cannot
            // restart a process that is already running.
            SetCurrentState(eProcessorStateID.BEGIN);
        }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Kills the mixer top animation tweeners.
    /// </summary>
    protected void KillMixerTopAnimationTweeners()
    {
        // Both tweeners are killed so an open and a close tween never drive the lid rotation at
        // the same time.
        if (m_MixerTopOpenAnimationTweener != null)
        {
            m_MixerTopOpenAnimationTweener.Kill();
            m_MixerTopOpenAnimationTweener = null;
        }

        if (m_MixerTopCloseAnimationTweener != null)
        {
            m_MixerTopCloseAnimationTweener.Kill();
            m_MixerTopCloseAnimationTweener = null;
        }
    }

    #endregion

    #region Interface Implementations

    #endregion

    #region Event Handling

    #endregion

    #region Coroutines

    #endregion
}
