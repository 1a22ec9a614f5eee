using UnityEngine;

/// <summary>
/// Transformation animation type that instantly goes to complete.
/// </summary>
public class InstantTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    /// <summary>
    /// Proceed to transformation animation with no play in it. It just finishes the animation.
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Base play.
        base.Play(currentData, playingTransformComponent);

        // Completion runs synchronously inside Play, right after the base setup, so listeners are
        // notified before Play returns.
        CompleteSequence();
    }
}
