using UnityEngine;

/// <summary>
/// Variation of tappable component that plays animation while waiting for tap event.
/// </summary>
public class TapAnimatedComponent : BaseTapComponent
{
    #region Fields

    /// <summary>
    /// The animator.
    /// </summary>
    [SerializeField]
    protected Animator m_Animator;
    /// <summary>
    /// The animation state to be played on interactive object's On Tap event.
    /// </summary>
    [SerializeField]
    protected string m_OnTapAnimationStateName;

    #endregion

    #region Public Methods

    public override void OnTapped()
    {
        base.OnTapped();
        PlayOnTapAnimation();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Plays the on tap animation.
    /// </summary>
    protected virtual void PlayOnTapAnimation()
    {
        // Play restarts the named state on every tap, even if it is already playing.
        m_Animator.Play(m_OnTapAnimationStateName);
    }

    #endregion
}
