/*
 * Drives two confetti cannons. StartEffect fires both at once, while tapping either cannon fires
 * only that one through handlers subscribed in Awake.
 */
using UnityEngine;

/// <summary>
/// Handles confetti effect.
/// </summary>
public class StageConfettiEffectController : MonoBehaviour
{
    [SerializeField]
    protected StageConfettiCannon m_LeftStageConfettiCannon;
    [SerializeField]
    protected StageConfettiCannon m_RightStageConfettiCannon;
    [SerializeField]
    protected BaseTapComponent m_LeftCannonTapComponent;
    [SerializeField]
    protected BaseTapComponent m_RightCannonTapComponent;

    protected void Awake()
    {
        // Subscribing in Awake lets taps fire a cannon even if StartEffect is never called.
        m_LeftCannonTapComponent.m_OnTapped += OnLeftCannonTapped;
        m_RightCannonTapComponent.m_OnTapped += OnRightCannonTapped;
    }

    public void StartEffect()
    {
        m_LeftStageConfettiCannon.PlayParticles();
        m_RightStageConfettiCannon.PlayParticles();
    }

    public void StopEffect()
    {
        //No implementation. Effect is temporal without start/stop duration functionality
    }

    protected void OnLeftCannonTapped()
    {
        m_LeftStageConfettiCannon.PlayParticles();
    }

    protected void OnRightCannonTapped()
    {
        m_RightStageConfettiCannon.PlayParticles();
    }
}
