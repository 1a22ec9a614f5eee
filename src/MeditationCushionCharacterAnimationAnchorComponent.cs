/*
 * Drives idle animations for a character on the meditation cushion. When a character arrives, a
 * sound plays and a timer starts with a random 10 to 30 s delay. Each time the timer runs out, a
 * hand-moving trigger plays and the timer restarts while a character remains. Tapping plays a
 * wiggle. The timer advances only from Update, and its callback is attached in Initialize.
 */
using UnityEngine;

/// <summary>
/// CharacterAnimationAnchor component specific for the meditation cushion
/// </summary>
public class MeditationCushionCharacterAnimationAnchorComponent : CharacterAnimationAnchorComponent
{
    protected const float DELAY_MIN = 10f;
    protected const float DELAY_MAX = 30f;

    protected Timer m_Timer = new Timer();

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Timer.Stop();
        m_Timer.m_OnDone -= OnTimerDone;
    }

    protected override void Update()
    {
        base.Update();

        m_Timer.Update();
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_Timer.m_OnDone += OnTimerDone;
    }

    public void OnCharacterTapped()
    {
        if (m_Character != null)
        {
            m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.MEDITATION_WIGGLE);
        }
    }

    public override void OnCharacterRemoved()
    {
        base.OnCharacterRemoved();

        m_Timer.Stop();
    }

    protected void StartTimer()
    {
        // Random.Range with floats can return either bound, so a delay such as 17.3 s is possible.
        float delay = UnityEngine.Random.Range(DELAY_MIN, DELAY_MAX);
        m_Timer.Start(delay);
    }

    protected void OnTimerDone()
    {
        if (m_Character != null)
        {
            m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.MEDITATION_HAND_MOVING);
            // Restarts only while a character is present, so the loop ends by itself after
            // removal.
            StartTimer();
        }
    }

    protected override void OnCharacterAdded()
    {
        base.OnCharacterAdded();

        StartTimer();
        AudioManager.Instance.PlaySFX("BDH_Garden_Meditate");
    }
}
