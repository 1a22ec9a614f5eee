using UnityEngine;

/// <summary>
/// Transformation animation type that removes a mask prop from the character wearing it.
/// </summary>
public class MaskTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    #region Core
    /// <summary>
    /// Proceeds to transformation animation
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Base play.
        base.Play(currentData, playingTransformComponent);

        MaskCharacterCustomizationComponent cc = playingTransformComponent.InteractiveObject.GetInteractiveComponent<MaskCharacterCustomizationComponent>();
        // The mask is taken off only when a character wears it; completion is reported either way.
        if ((cc != null) && (cc.AttachedCharacterComponent != null))
        {
            cc.AttachedCharacterComponent.TryRemoveCustomization(playingTransformComponent.InteractiveObject, true);
        }
        CompleteSequence();
    }
    #endregion
}
