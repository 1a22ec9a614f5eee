using UnityEngine;

/// <summary>
/// Ball pit anchor: water effects, splash, drop and resurface-completed handling do nothing here.
/// Only the resurface animation is kept, using its own sit type.
/// </summary>
public class BallpitAnimationAnchorComponent : PoolAnimationAnchorComponent
{
    protected override void TriggerEnterPoolWaterEffects()
    {
        // for ballpit this should be empty, entering the pool is not splashing water effect.
    }

    protected override void TriggerExitPoolWaterEffects()
    {
        // for ballpit this should be empty.
    }

    protected override void PlaySplashAnimation()
    {
        // for the ballpit we should not play a splash animation.
    }

    protected override void PlayResurfaceAnimation(CharacterComponent characterComponent)
    {
        // The sit type float is set before the trigger fires, so the resurface transition reads
        // the new value.
        characterComponent.CharacterAnimationController.SetAnimatorFloat(GameEnums.eCharacterAnimationFloats.SIT_TYPE_INDEX, 3.0f);
        characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.SLIDE_RESURFACE, true);
    }
    
    protected override void OnCharacterResurfaceCompleted(CharacterComponent characterComponent)
    {
        // for ballpit we should not do anything here.
    }

    protected override void PlayDropAnimation(CharacterComponent characterComponent)
    {
        // no drop animation.
    }
}
