using UnityEngine;

/// <summary>
/// Transformation animation type used when heating a prop on the stove top
/// </summary>
public class StoveTopTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    #region Constants
    private const float ANIMATION_DURATION = 2.0f;
    #endregion

    private bool m_IsPlaying = false;

    #region Core
    /// <summary>
    /// Proceeds to transformation animation, completing it once the animation duration has elapsed
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Base play.
        base.Play(currentData, playingTransformComponent);

        if (!m_IsPlaying)
        {
            m_IsPlaying = true;
            // The triggered component is flagged as transforming while heating. This code never
            // clears the flag.
            currentData.TriggeredTransformationComponent.IsCurrentlyTransforming = true;
            DelayCall.BySeconds(ANIMATION_DURATION, CompleteSequence);
        }
    }
    #endregion

    #region Getters
    public override float GetSequenceLength()
    {
        return ANIMATION_DURATION;
    }
    #endregion

    protected override void CompleteSequence()
    {
        base.CompleteSequence();
        // The flag is cleared after base completion, so a Play called from completion listeners is
        // ignored.
        m_IsPlaying = false;
    }
}
