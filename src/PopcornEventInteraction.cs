/*
 * Runs a character eating from a popcorn bucket held in both hands, one bite at a time, until the
 * bucket is used up. TryInitializeEventInteraction checks the bucket and builds two timers.
 * ProcessEventStarted takes the first bite at once, and each later bite comes when the eat timer
 * calls EatPopcorn. Every bite except the last restarts both timers, so the sound timer plays the
 * eating sound DELAY_TO_PLAY_SFX (0.75) seconds after each of those bites.
 */
using UnityEngine;

public class PopcornEventInteraction : ItemEventInteraction
{
    private const float DELAY_BETWEEN_BITES  = 3.0f;
    private const int   MAX_BITES            = 5;
    private const float DELAY_TO_PLAY_SFX    = 0.75f;

    /// <summary>
    /// Counts down from MAX_BITES: with 5, the bite at start leaves 4, and the fifth EatPopcorn
    /// call reaches 0 and finishes the bucket.
    /// </summary>
    private int   m_BitesLeft = MAX_BITES;
    private Timer m_EatTimer;
    private Timer m_SfxDelayTimer;

#region PUBLIC_AND_PROTECTED_FUNCTIONS
    public override bool TryInitializeEventInteraction(params System.Collections.Generic.KeyValuePair<string, object>[] parameters)
    {
        if (!base.TryInitializeEventInteraction(parameters))
            return false;

        // Only a held object with the POPCORN_BUCKET attribute and a non-empty popcorn container
        // can start the event.
        if (!InteractiveObjectHelper.HasAttribute(m_HeldObject, GameEnums.eAttributes.POPCORN_BUCKET))
            return false;

        PopcornLiquidContainerComponent popcornContainer = m_HeldObject.GetInteractiveComponent<PopcornLiquidContainerComponent>();
        if (popcornContainer == null || popcornContainer.IsEmpty)
            return false;

        // Refuses to start if the game services are gone or the character already takes part in
        // any event.
        if (GameServices.IsInstanceNull || GameServices.Instance.EventService.EventsContainingCharacter(m_CharacterComponent).Count > 0)
            return false;

        // Neither timer is started here; EatPopcorn starts both after each bite, and the eat
        // timer's done callback is EatPopcorn itself, which forms the bite loop.
        m_EatTimer = new Timer(MAX_BITES, false);
        m_EatTimer.IsHandlingPauseManager = true;
        m_EatTimer.m_OnDone += EatPopcorn;

        m_SfxDelayTimer = new Timer(DELAY_TO_PLAY_SFX, false);
        m_SfxDelayTimer.IsHandlingPauseManager = true;
        m_SfxDelayTimer.m_OnDone += PlayEatSFX;

        m_IsInitialized = true;

        return true;
    }

    /// <summary>
    /// Detaches the callbacks and drops both timers, so UpdateEvent, PauseEvent or ResumeEvent need
    /// a fresh initialization after this.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();

        m_EatTimer.Stop();
        m_EatTimer.m_OnDone -= EatPopcorn;
        m_EatTimer = null;

        m_SfxDelayTimer.Stop();
        m_SfxDelayTimer.m_OnDone -= PlayEatSFX;
        m_SfxDelayTimer = null;
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        m_EatTimer.Update();
        m_SfxDelayTimer.Update();
    }

    public override void ProcessObjectInHandsRemoved(string handModifiedKey, InteractiveObject characterObject)
    {
        base.ProcessObjectInHandsRemoved(handModifiedKey, characterObject);

        // Another object leaving the hands does not end the event; only the bucket itself no
        // longer being held (hand NONE) does.
        GameEnums.eCharacterHand handHoldingObject = m_CharacterComponent.CharacterHandsManager.GetHandHoldingObject(m_HeldObject);
        if (handHoldingObject == GameEnums.eCharacterHand.NONE)
            StopEvent();
    }

    public override void PauseEvent()
    {
        base.PauseEvent();
        m_EatTimer.Pause();
        m_SfxDelayTimer.Pause();
    }

    public override void ResumeEvent()
    {
        base.ResumeEvent();
        m_EatTimer.Resume();
        m_SfxDelayTimer.Resume();
    }
#endregion

#region PRIVATE_AND_PROTECTED_FUNCTIONS
    /// <summary>
    /// Takes the first bite immediately instead of waiting for the eat timer.
    /// </summary>
    protected override void ProcessEventStarted()
    {
        base.ProcessEventStarted();
        EatPopcorn();
    }

    protected override void ProcessEventStopped()
    {
        base.ProcessEventStopped();

        m_EatTimer.Stop();
        m_SfxDelayTimer.Stop();
    }

    private void EatPopcorn()
    {
        if (m_HeldObject != null)
        {
            PopcornLiquidContainerComponent popcornContainer = m_HeldObject.GetInteractiveComponent<PopcornLiquidContainerComponent>();
            // Ends the event when the bucket lacks a popcorn container, is empty, or the character
            // is in any event that is not a popcorn event; the lambda keeps popcorn events out of
            // that count so this one does not stop itself.
            if (popcornContainer == null || popcornContainer.IsEmpty ||
                GameServices.Instance.EventService.EventsContainingCharacter(m_CharacterComponent).FindAll(
                    m => !(m is PopcornEventInteraction)
                ).Count > 0)
            {
                StopEvent();
                return;
            }

            GameEnums.eCharacterHand handHoldingObject = m_CharacterComponent.CharacterHandsManager.GetHandHoldingObject(m_HeldObject);

            // A bite happens only while both hands hold the bucket; otherwise nothing is
            // decremented and no timer is restarted, so this call schedules no further bite.
            if (handHoldingObject == GameEnums.eCharacterHand.BOTH)
            {
                m_CharacterComponent.CharacterAnimationController.LowerRightArm();
    
                // Chooses the seated or standing eating animation by whether the sit layer is
                // active.
                if (m_CharacterComponent.CharacterAnimationController.IsSitAnimLayerActive)
                    m_CharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.EAT_POPCORN, true);
                else
                    m_CharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.EAT_POPCORN_STANDING, true);

                m_BitesLeft--;

                // The last bite hands completion to the container instead of restarting the
                // timers, so no more bites or sounds follow.
                if (m_BitesLeft <= 0)
                {
                    popcornContainer.AutoCompleteConsumption();
                }
                else
                {
                    m_EatTimer.Start();
                    m_SfxDelayTimer.Start();
                }
            }
        }
    }

    /// <summary>
    /// Plays the eating sound as a 3D effect placed under the character's transform.
    /// </summary>
    private void PlayEatSFX()
    {
        AudioManager.Instance.Play3DSFXUnderTransform(m_CharacterComponent.gameObject, AudioManager.eSfxType.SFX, m_CharacterComponent.transform, "BDH_FI_GenericEat");
    }
#endregion
}
