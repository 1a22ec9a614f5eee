/*
 * Drives the bathtub water animator with two triggers: Fill and Drain each clear both triggers and
 * then set their own, so only the latest request can fire.
 */
using UnityEngine;

public class BathtubWaterComponent : BaseInteractiveComponent
{
    #region Protected Consts
    const string FILL_WATER_TRIGGER = "FILL_WATER";
    const string DRAIN_WATER_TRIGGER = "DRAIN_WATER";
    #endregion

    #region Inspector Protected Fields
    [Header("Bathtub - Parameters")]
    [SerializeField] protected Animator m_BathtubWaterAnimator = null;
    #endregion

    #region Public Methods
    public void Fill()
    {
        this.ResetTriggers();
        this.m_BathtubWaterAnimator.SetTrigger(FILL_WATER_TRIGGER);
    }

    public void Drain()
    {
        this.ResetTriggers();
        this.m_BathtubWaterAnimator.SetTrigger(DRAIN_WATER_TRIGGER);
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Without this reset, a Drain issued before a Fill trigger was consumed could leave both
    /// triggers pending.
    /// </summary>
    void ResetTriggers()
    {
        this.m_BathtubWaterAnimator.ResetTrigger(FILL_WATER_TRIGGER);
        this.m_BathtubWaterAnimator.ResetTrigger(DRAIN_WATER_TRIGGER);
    }
    #endregion
}
