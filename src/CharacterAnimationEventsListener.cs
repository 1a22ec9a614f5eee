using UnityEngine;

/// <summary>
/// Component used to listen to custom animation events.
/// </summary>
public class CharacterAnimationEventsListener : MonoBehaviour
{
    /// <summary>
    /// Reference to the controller for that animator.
    /// </summary>
    [SerializeField]
    protected CharacterAnimationController m_CharacterAnimationController;

    /// <summary>
    /// Event called when the idle animation starts.
    /// </summary>
    public void OnIdleAnimationStart()
    {
        // Each public method here is a target for an animation event; the name must match the
        // event's function name in the clip or the event finds no receiver.
        m_CharacterAnimationController.OnIdleAnimationStart();
    }

    /// <summary>
    /// Event called when the idle animation is done.
    /// </summary>
    public void OnIdleAnimationDone()
    {
        // Forwards with no null check; an unassigned controller throws when the event fires.
        m_CharacterAnimationController.OnIdleAnimationDone();
    }

    /// <summary>
    /// Event called when the shower idle cycle is done.
    /// </summary>
    public void OnShowerIdleAnimationDone()
    {
        // Forwarded as a separate event so shower cycles can be told apart from the general idle
        // end.
        m_CharacterAnimationController.OnShowerIdleAnimationDone();
    }

    /// <summary>
    /// Event called when the sit animation is done.
    /// </summary>
    public void OnSitAnimationDone()
    {
        // Relayed unchanged to the controller.
        m_CharacterAnimationController.OnSitAnimationDone();
    }

    /// <summary>
    /// Event called when the clothes payoff animation is done.
    /// </summary>
    public void OnClothesPayoffAnimationDone()
    {
        m_CharacterAnimationController.OnClothesPayoffAnimationDone();
    }

    /// <summary>
    /// Event called when the food consumption animation is done.
    /// </summary>
    public void OnFoodConsumptionAnimationDone()
    {
        m_CharacterAnimationController.OnFoodConsumptionAnimationDone();
    }
    /// <summary>
    /// Event called when the animation drink the water is start.
    /// </summary>
    public void OnDrinkAnimationStarted()
    {
        m_CharacterAnimationController.OnDrinkAnimationStarted();
    }
    /// <summary>
    /// Event called when the read animation is done.
    /// </summary>
    public void OnReadAnimationDone()
    {
        m_CharacterAnimationController.OnReadAnimationDone();
    }

    /// <summary>
    /// Event called to show cellphone.
    /// </summary>
    public void ShowCellPhone()
    {
        // Phone visibility follows the clip's timing because the clip itself raises these events.
        m_CharacterAnimationController.ShowCellPhone();
    }

    /// <summary>
    /// Event called to hide the cellphone.
    /// </summary>
    public void HideCellPhone()
    {
        m_CharacterAnimationController.HideCellPhone();
    }

    /// <summary>
    /// Event called when change outfit triggered animation is done or interrupted.
    /// </summary>
    public void OnNewWishReceivedAnimationDone()
    {
        // Fires both on completion and on interruption, per the summary, so the controller must
        // tolerate either.
        m_CharacterAnimationController.OnNewWishReceivedAnimationDone();
    }

    //pets events
    /// <summary>
    /// Event called when the eat in bowl loop is done.
    /// </summary>
    public void OnEatInBowlLoopDone()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).OnEatInBowlLoopDone();
    }

    /// <summary>
    /// Event called when the pet push feeder button interaction is done.
    /// </summary>
    public void OnPushFeederButtonDone()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).OnPushFeederButtonDone();
    }

    /// <summary>
    /// Event called when the pet pushed feeder button.
    /// </summary>
    public void OnFeederButtonPushed()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).OnFeederButtonPushed();
    }

    /// <summary>
    /// Event called to trigger eating particles.
    /// </summary>
    public void PlayEatingParticles()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).PlayEatingParticles();
    }

    /// <summary>
    /// Event called when the jump initiation has happened.
    /// </summary>
    public void OnJumpInitiationDone()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).OnJumpInitiationDone();
    }

    /// <summary>
    /// Event called when the object has been attached to the animal's mouth.
    /// </summary>
    public void OnMouthCatchObject()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).OnMouthCatchObject();
    }

    /// <summary>
    /// Event called when the jump start to fall is done.
    /// </summary>
    public void OnJumpCatchDone()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).OnJumpCatchDone();
    }

    /// <summary>
    /// Event called when the jump landing is done.
    /// </summary>
    public void OnJumpLandingDone()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).OnJumpLandingDone();
    }

    /// <summary>
    /// Event called when the object has been dropped.
    /// </summary>
    public void OnDropObjectDone()
    {
        ((m_CharacterAnimationController as AnimalCharacterAnimationController)).OnDropObjectDone();
    }

    /// <summary>
    /// Store events take no cast and reach the base controller, unlike the pet events above, which
    /// cast to the animal controller and throw on a non-animal character.
    /// </summary>
    public void OnStoreIdleDone()
    {
        m_CharacterAnimationController.OnStoreIdleDone();
    }

    public void OnStoreWaveDone()
    {
        m_CharacterAnimationController.OnStoreWaveDone();
    }

    /// <summary>
    /// Called by animation event, so renaming breaks the clip binding silently.
    /// </summary>
    public void OnStoreBuyReactionDone() // called by animation event
    {
        m_CharacterAnimationController.OnStoreBuyReactionDone();
    }
    
    /// <summary>
    /// The particle name is passed through as typed in the animation event.
    /// </summary>
    public void PlayParticle(string name)
    {
        m_CharacterAnimationController.OnPlayParticle(name);
    }

    public void TriggerCustomAnimationAction(string name)
    {
        // Generic hook: the string from the animation event selects the action in the controller.
        m_CharacterAnimationController.TriggerCustomAnimationAction(name);
    }
}
