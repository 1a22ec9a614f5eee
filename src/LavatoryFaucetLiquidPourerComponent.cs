/*
 * Faucet that animates its handles and loops a 3D water sound while pouring, and turns itself off
 * when a timer runs out. Pour opens the handles and starts the timer; Stop closes the handles and
 * stops both the sound and the timer. Initialize subscribes Stop to the timer's done event, and
 * Update must tick the timer every frame. OnDestroy unsubscribes and stops any sound still
 * looping.
 */
using UnityEngine;

public class LavatoryFaucetLiquidPourerComponent : FaucetLiquidPourerComponent
{
	[Header("Lavatory FLPC")] [SerializeField] protected Animator m_LavatoryFaucetHandlesAnimator;
	
	private const string HANDLES_ON = "HANDLES_ON";
	private const string HANDLES_OFF = "HANDLES_OFF";
	
	/// <summary>
	/// Seconds of pouring before the timer calls Stop on its own.
	/// </summary>
	protected const float WAIT_BEFORE_CLOSING_DURATION = 120f;
	protected Timer m_WaitBeforeClosingTimer = new Timer(WAIT_BEFORE_CLOSING_DURATION, false);
	
	public void Update ()
	{
		this.m_WaitBeforeClosingTimer.Update();
		return;
	}
	
	public void OnDestroy ()
	{
		this.m_WaitBeforeClosingTimer.m_OnDone -= new Timer.OnDone(this.Stop);
		this.m_WaitBeforeClosingTimer.Stop();
		if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("LavatoryFaucetSFX", base.gameObject))
		{
			AudioManager.Instance.StopLooping3DSFX("LavatoryFaucetSFX", base.gameObject);
		}
		
		return;
	}
	
	public override void Initialize (InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		this.m_WaitBeforeClosingTimer.m_OnDone += new Timer.OnDone(this.Stop);
		this.m_WaitBeforeClosingTimer.IsHandlingPauseManager = true;
		return;
	}
	
	public override void Pour ()
	{
		base.Pour();
		this.OpenFaucetHandles();
		this.m_WaitBeforeClosingTimer.Start();
		return;
	}
	
	public override void Stop ()
	{
		base.Stop();
		this.CloseFaucetHandles();
		this.m_WaitBeforeClosingTimer.Stop();
		return;
	}
	
	private void OpenFaucetHandles ()
	{
		// Both triggers are cleared first, so a pending opposite trigger cannot fire after this
		// one.
		this.ResetTriggers();
		if (this.m_LavatoryFaucetHandlesAnimator != null)
		{
			this.m_LavatoryFaucetHandlesAnimator.SetTrigger("HANDLES_ON");
			// The sound starts only when an animator is assigned, and the playing check stops a
			// repeated Pour from starting a second loop.
			if (!AudioManager.Instance.IsLooping3DSFXPlaying("LavatoryFaucetSFX", base.gameObject))
			{
				AudioManager.Instance.Play3DLoopingSFXUnderTransform(base.gameObject, AudioManager.eSfxType.SFX, base.transform, "BDH_Kitch_Faucet_START", "BDH_Kitch_Faucet_LOOP", "BDH_Kitch_Faucet_END", "LavatoryFaucetSFX", AudioService.IN_GAME_3D_SFX_DATA);
			}
		}
		
		return;
	}
	
	private void CloseFaucetHandles ()
	{
		this.ResetTriggers();
		if (this.m_LavatoryFaucetHandlesAnimator != null)
		{
			this.m_LavatoryFaucetHandlesAnimator.SetTrigger("HANDLES_OFF");
			// This path also checks that the audio manager instance exists before querying it.
			if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("LavatoryFaucetSFX", base.gameObject))
			{
				AudioManager.Instance.StopLooping3DSFX("LavatoryFaucetSFX", base.gameObject);
			}
		}
		
		return;
	}
	
	private void ResetTriggers ()
	{
		if (this.m_LavatoryFaucetHandlesAnimator != null)
		{
			this.m_LavatoryFaucetHandlesAnimator.ResetTrigger("HANDLES_ON");
			this.m_LavatoryFaucetHandlesAnimator.ResetTrigger("HANDLES_OFF");
		}
		
		return;
	}
}
