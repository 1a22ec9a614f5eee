/*
 * Bathtub faucet that adds a handle animation to the base pour and stop behaviour: Pour opens the
 * handles and Stop closes them, each after the base call has run.
 */
using UnityEngine;

public class BathtubFaucetLiquidPourerComponent : FaucetLiquidPourerComponent
{
    #region Protected Consts
    const string HANDLES_ON = "HANDLES_ON";
    const string HANDLES_OFF = "HANDLES_OFF";
    #endregion

    #region Inspector Protected Fields
    [Header("Bathtub Faucet - Properties")]
    [SerializeField] protected Animator m_BathtubFaucetHandlesAnimator = null;
    #endregion

    #region Public Methods
    /// <summary>
    /// Only forwards to the base; no bathtub-specific setup.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
    }

    public override void Pour()
    {
        base.Pour();

        this.OpenFaucetHandles();
    }

    public override void Stop()
    {
        base.Stop();

        this.CloseFaucetHandles();
    }
    #endregion

    #region Protected Methods

    void OpenFaucetHandles()
    {
        this.ResetTriggers();
        this.m_BathtubFaucetHandlesAnimator.SetTrigger(HANDLES_ON);
    }

    void CloseFaucetHandles()
    {
        this.ResetTriggers();
        this.m_BathtubFaucetHandlesAnimator.SetTrigger(HANDLES_OFF);
    }

    /// <summary>
    /// Animator triggers stay set until a transition consumes them. Clearing both keeps a pending
    /// HANDLES_ON from firing after a quick Stop, and the reverse.
    /// </summary>
    void ResetTriggers()
    {
        this.m_BathtubFaucetHandlesAnimator.ResetTrigger(HANDLES_ON);
        this.m_BathtubFaucetHandlesAnimator.ResetTrigger(HANDLES_OFF);
    }
    #endregion
}
